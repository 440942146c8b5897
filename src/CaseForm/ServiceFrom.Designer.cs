namespace pledit.CaseForm
{
    partial class ServiceFrom
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceFrom));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.cbSimuMiddleEventMTBF = new System.Windows.Forms.CheckBox();
            this.lbVipCusNote = new System.Windows.Forms.Label();
            this.tbFaultRateTimePoint = new System.Windows.Forms.TextBox();
            this.lbFaultRateTimePoint = new System.Windows.Forms.Label();
            this.cbSimuSystemFaultRate = new System.Windows.Forms.CheckBox();
            this.cbSimuPatternImpoRate = new System.Windows.Forms.CheckBox();
            this.cbSimuUnitImpoRate = new System.Windows.Forms.CheckBox();
            this.cbSimuEventRelProbRate = new System.Windows.Forms.CheckBox();
            this.cbSimuEventProbRate = new System.Windows.Forms.CheckBox();
            this.cbSimuMiddleEventProb = new System.Windows.Forms.CheckBox();
            this.cbMiddleEventProb = new System.Windows.Forms.CheckBox();
            this.nudProbSimuCount = new System.Windows.Forms.NumericUpDown();
            this.lbProbSimuCount = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lbNote2 = new System.Windows.Forms.Label();
            this.cbFailureRateCurve = new System.Windows.Forms.CheckBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.cbMTTF = new System.Windows.Forms.CheckBox();
            this.lblSimuLackData = new System.Windows.Forms.Label();
            this.lblCompueLackData = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txTimePoint = new System.Windows.Forms.TextBox();
            this.lbTimePoint = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.nudSimuCount = new System.Windows.Forms.NumericUpDown();
            this.lbSimuCount = new System.Windows.Forms.Label();
            this.cbTopProbSimn = new System.Windows.Forms.CheckBox();
            this.cbRelProbImpo = new System.Windows.Forms.CheckBox();
            this.cbProbImpo = new System.Windows.Forms.CheckBox();
            this.cbStructImpo = new System.Windows.Forms.CheckBox();
            this.cbTopProb = new System.Windows.Forms.CheckBox();
            this.cbMinCut = new System.Windows.Forms.CheckBox();
            this.btCancel = new System.Windows.Forms.Button();
            this.btStartAnly = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.lbSimuNote = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudProbSimuCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSimuCount)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pictureBox5);
            this.groupBox1.Controls.Add(this.pictureBox4);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.pictureBox6);
            this.groupBox1.Controls.Add(this.cbSimuMiddleEventMTBF);
            this.groupBox1.Controls.Add(this.lbVipCusNote);
            this.groupBox1.Controls.Add(this.tbFaultRateTimePoint);
            this.groupBox1.Controls.Add(this.lbFaultRateTimePoint);
            this.groupBox1.Controls.Add(this.cbSimuSystemFaultRate);
            this.groupBox1.Controls.Add(this.cbSimuPatternImpoRate);
            this.groupBox1.Controls.Add(this.cbSimuUnitImpoRate);
            this.groupBox1.Controls.Add(this.cbSimuEventRelProbRate);
            this.groupBox1.Controls.Add(this.cbSimuEventProbRate);
            this.groupBox1.Controls.Add(this.cbSimuMiddleEventProb);
            this.groupBox1.Controls.Add(this.cbMiddleEventProb);
            this.groupBox1.Controls.Add(this.nudProbSimuCount);
            this.groupBox1.Controls.Add(this.lbProbSimuCount);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.lbNote2);
            this.groupBox1.Controls.Add(this.cbFailureRateCurve);
            this.groupBox1.Controls.Add(this.pictureBox3);
            this.groupBox1.Controls.Add(this.cbMTTF);
            this.groupBox1.Controls.Add(this.lblSimuLackData);
            this.groupBox1.Controls.Add(this.lblCompueLackData);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txTimePoint);
            this.groupBox1.Controls.Add(this.lbTimePoint);
            this.groupBox1.Controls.Add(this.pictureBox2);
            this.groupBox1.Controls.Add(this.nudSimuCount);
            this.groupBox1.Controls.Add(this.lbSimuCount);
            this.groupBox1.Controls.Add(this.cbTopProbSimn);
            this.groupBox1.Controls.Add(this.cbRelProbImpo);
            this.groupBox1.Controls.Add(this.cbProbImpo);
            this.groupBox1.Controls.Add(this.cbStructImpo);
            this.groupBox1.Controls.Add(this.cbTopProb);
            this.groupBox1.Controls.Add(this.cbMinCut);
            this.groupBox1.Location = new System.Drawing.Point(8, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(651, 492);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "服务内容";
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox5.InitialImage")));
            this.pictureBox5.Location = new System.Drawing.Point(13, 434);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(620, 5);
            this.pictureBox5.TabIndex = 47;
            this.pictureBox5.TabStop = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox4.InitialImage")));
            this.pictureBox4.Location = new System.Drawing.Point(320, 233);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(5, 200);
            this.pictureBox4.TabIndex = 46;
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.InitialImage")));
            this.pictureBox1.Location = new System.Drawing.Point(320, 48);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(5, 180);
            this.pictureBox1.TabIndex = 43;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
            this.pictureBox6.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox6.InitialImage")));
            this.pictureBox6.Location = new System.Drawing.Point(13, 263);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(620, 5);
            this.pictureBox6.TabIndex = 42;
            this.pictureBox6.TabStop = false;
            // 
            // cbSimuMiddleEventMTBF
            // 
            this.cbSimuMiddleEventMTBF.AutoSize = true;
            this.cbSimuMiddleEventMTBF.Location = new System.Drawing.Point(335, 331);
            this.cbSimuMiddleEventMTBF.Name = "cbSimuMiddleEventMTBF";
            this.cbSimuMiddleEventMTBF.Size = new System.Drawing.Size(306, 16);
            this.cbSimuMiddleEventMTBF.TabIndex = 41;
            this.cbSimuMiddleEventMTBF.Text = "15.中间事件平均发生时间/平均无故障时间/MTTF仿真";
            this.cbSimuMiddleEventMTBF.UseVisualStyleBackColor = true;
            this.cbSimuMiddleEventMTBF.Click += new System.EventHandler(this.cbSimuMiddleEventMTBF_OnClicked);
            // 
            // lbVipCusNote
            // 
            this.lbVipCusNote.AutoSize = true;
            this.lbVipCusNote.Enabled = false;
            this.lbVipCusNote.Location = new System.Drawing.Point(368, 378);
            this.lbVipCusNote.Name = "lbVipCusNote";
            this.lbVipCusNote.Size = new System.Drawing.Size(173, 12);
            this.lbVipCusNote.TabIndex = 40;
            this.lbVipCusNote.Text = "提示：此服务仅对老客户开放！";
            // 
            // tbFaultRateTimePoint
            // 
            this.tbFaultRateTimePoint.Location = new System.Drawing.Point(537, 354);
            this.tbFaultRateTimePoint.Name = "tbFaultRateTimePoint";
            this.tbFaultRateTimePoint.Size = new System.Drawing.Size(100, 21);
            this.tbFaultRateTimePoint.TabIndex = 39;
            this.tbFaultRateTimePoint.Visible = false;
            // 
            // lbFaultRateTimePoint
            // 
            this.lbFaultRateTimePoint.AutoSize = true;
            this.lbFaultRateTimePoint.Location = new System.Drawing.Point(494, 358);
            this.lbFaultRateTimePoint.Name = "lbFaultRateTimePoint";
            this.lbFaultRateTimePoint.Size = new System.Drawing.Size(41, 12);
            this.lbFaultRateTimePoint.TabIndex = 38;
            this.lbFaultRateTimePoint.Text = "时点：";
            this.lbFaultRateTimePoint.Visible = false;
            // 
            // cbSimuSystemFaultRate
            // 
            this.cbSimuSystemFaultRate.AutoSize = true;
            this.cbSimuSystemFaultRate.Enabled = false;
            this.cbSimuSystemFaultRate.Location = new System.Drawing.Point(335, 357);
            this.cbSimuSystemFaultRate.Name = "cbSimuSystemFaultRate";
            this.cbSimuSystemFaultRate.Size = new System.Drawing.Size(126, 16);
            this.cbSimuSystemFaultRate.TabIndex = 37;
            this.cbSimuSystemFaultRate.Text = "16.系统故障率仿真";
            this.cbSimuSystemFaultRate.UseVisualStyleBackColor = true;
            this.cbSimuSystemFaultRate.Click += new System.EventHandler(this.cbSimuSystemFaultRate_OnClicked);
            // 
            // cbSimuPatternImpoRate
            // 
            this.cbSimuPatternImpoRate.AutoSize = true;
            this.cbSimuPatternImpoRate.Enabled = false;
            this.cbSimuPatternImpoRate.Location = new System.Drawing.Point(12, 409);
            this.cbSimuPatternImpoRate.Name = "cbSimuPatternImpoRate";
            this.cbSimuPatternImpoRate.Size = new System.Drawing.Size(306, 16);
            this.cbSimuPatternImpoRate.TabIndex = 36;
            this.cbSimuPatternImpoRate.Text = "12.模式重要度/部件模式重要度/单元模式重要度仿真";
            this.cbSimuPatternImpoRate.UseVisualStyleBackColor = true;
            this.cbSimuPatternImpoRate.Click += new System.EventHandler(this.cbSimuPatternImpoRate_OnClicked);
            // 
            // cbSimuUnitImpoRate
            // 
            this.cbSimuUnitImpoRate.AutoSize = true;
            this.cbSimuUnitImpoRate.Enabled = false;
            this.cbSimuUnitImpoRate.Location = new System.Drawing.Point(12, 383);
            this.cbSimuUnitImpoRate.Name = "cbSimuUnitImpoRate";
            this.cbSimuUnitImpoRate.Size = new System.Drawing.Size(282, 16);
            this.cbSimuUnitImpoRate.TabIndex = 35;
            this.cbSimuUnitImpoRate.Text = "11.单元重要度/部件重要度/基本部件重要度仿真";
            this.cbSimuUnitImpoRate.UseVisualStyleBackColor = true;
            this.cbSimuUnitImpoRate.Click += new System.EventHandler(this.cbSimuUnitImpoRate_OnCliecked);
            // 
            // cbSimuEventRelProbRate
            // 
            this.cbSimuEventRelProbRate.AutoSize = true;
            this.cbSimuEventRelProbRate.Enabled = false;
            this.cbSimuEventRelProbRate.Location = new System.Drawing.Point(12, 357);
            this.cbSimuEventRelProbRate.Name = "cbSimuEventRelProbRate";
            this.cbSimuEventRelProbRate.Size = new System.Drawing.Size(282, 16);
            this.cbSimuEventRelProbRate.TabIndex = 33;
            this.cbSimuEventRelProbRate.Text = "10.相对概率重要度/关键重要度/临界重要度仿真";
            this.cbSimuEventRelProbRate.UseVisualStyleBackColor = true;
            this.cbSimuEventRelProbRate.Click += new System.EventHandler(this.cbSimuEventRelProbRate_OnClicked);
            // 
            // cbSimuEventProbRate
            // 
            this.cbSimuEventProbRate.AutoSize = true;
            this.cbSimuEventProbRate.Enabled = false;
            this.cbSimuEventProbRate.Location = new System.Drawing.Point(12, 331);
            this.cbSimuEventProbRate.Name = "cbSimuEventProbRate";
            this.cbSimuEventProbRate.Size = new System.Drawing.Size(120, 16);
            this.cbSimuEventProbRate.TabIndex = 32;
            this.cbSimuEventProbRate.Text = "9.概率重要度仿真";
            this.cbSimuEventProbRate.UseVisualStyleBackColor = true;
            this.cbSimuEventProbRate.Click += new System.EventHandler(this.cbSimuEventProbRate_OnClicked);
            // 
            // cbSimuMiddleEventProb
            // 
            this.cbSimuMiddleEventProb.AutoSize = true;
            this.cbSimuMiddleEventProb.Enabled = false;
            this.cbSimuMiddleEventProb.Location = new System.Drawing.Point(12, 305);
            this.cbSimuMiddleEventProb.Name = "cbSimuMiddleEventProb";
            this.cbSimuMiddleEventProb.Size = new System.Drawing.Size(156, 16);
            this.cbSimuMiddleEventProb.TabIndex = 30;
            this.cbSimuMiddleEventProb.Text = "8.中间事件发生概率仿真";
            this.cbSimuMiddleEventProb.UseVisualStyleBackColor = true;
            this.cbSimuMiddleEventProb.Click += new System.EventHandler(this.cbSimuMiddleEventProb_OnClicked);
            // 
            // cbMiddleEventProb
            // 
            this.cbMiddleEventProb.AutoSize = true;
            this.cbMiddleEventProb.Enabled = false;
            this.cbMiddleEventProb.Location = new System.Drawing.Point(335, 86);
            this.cbMiddleEventProb.Name = "cbMiddleEventProb";
            this.cbMiddleEventProb.Size = new System.Drawing.Size(132, 16);
            this.cbMiddleEventProb.TabIndex = 29;
            this.cbMiddleEventProb.Text = "4.中间事件发生概率";
            this.cbMiddleEventProb.UseVisualStyleBackColor = true;
            this.cbMiddleEventProb.Click += new System.EventHandler(this.cbMiddleEventProb_OnClicked);
            // 
            // nudProbSimuCount
            // 
            this.nudProbSimuCount.Increment = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nudProbSimuCount.Location = new System.Drawing.Point(133, 238);
            this.nudProbSimuCount.Maximum = new decimal(new int[] {
            8000000,
            0,
            0,
            0});
            this.nudProbSimuCount.Minimum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nudProbSimuCount.Name = "nudProbSimuCount";
            this.nudProbSimuCount.ReadOnly = true;
            this.nudProbSimuCount.Size = new System.Drawing.Size(85, 21);
            this.nudProbSimuCount.TabIndex = 27;
            this.nudProbSimuCount.Value = new decimal(new int[] {
            50000,
            0,
            0,
            0});
            this.nudProbSimuCount.Visible = false;
            // 
            // lbProbSimuCount
            // 
            this.lbProbSimuCount.AutoSize = true;
            this.lbProbSimuCount.Location = new System.Drawing.Point(41, 242);
            this.lbProbSimuCount.Name = "lbProbSimuCount";
            this.lbProbSimuCount.Size = new System.Drawing.Size(89, 12);
            this.lbProbSimuCount.TabIndex = 26;
            this.lbProbSimuCount.Text = "概率仿真次数：";
            this.lbProbSimuCount.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(4, 143);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(0, 12);
            this.label5.TabIndex = 25;
            this.label5.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.Location = new System.Drawing.Point(53, 164);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(83, 12);
            this.label4.TabIndex = 24;
            this.label4.Text = "选用此服务！";
            this.label4.Visible = false;
            // 
            // lbNote2
            // 
            this.lbNote2.AutoSize = true;
            this.lbNote2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbNote2.Location = new System.Drawing.Point(17, 142);
            this.lbNote2.Name = "lbNote2";
            this.lbNote2.Size = new System.Drawing.Size(278, 12);
            this.lbNote2.TabIndex = 22;
            this.lbNote2.Text = "提示：如底事件较多，建议先咨询客服人员后在";
            this.lbNote2.Visible = false;
            // 
            // cbFailureRateCurve
            // 
            this.cbFailureRateCurve.AutoSize = true;
            this.cbFailureRateCurve.Location = new System.Drawing.Point(335, 305);
            this.cbFailureRateCurve.Name = "cbFailureRateCurve";
            this.cbFailureRateCurve.Size = new System.Drawing.Size(234, 16);
            this.cbFailureRateCurve.TabIndex = 20;
            this.cbFailureRateCurve.Text = "14.系统不可靠度曲线仿真（十点数据）";
            this.cbFailureRateCurve.UseVisualStyleBackColor = true;
            this.cbFailureRateCurve.Click += new System.EventHandler(this.cbFailureRateCurve_Clicked);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox3.InitialImage")));
            this.pictureBox3.Location = new System.Drawing.Point(3, 42);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(645, 5);
            this.pictureBox3.TabIndex = 19;
            this.pictureBox3.TabStop = false;
            // 
            // cbMTTF
            // 
            this.cbMTTF.AutoSize = true;
            this.cbMTTF.Location = new System.Drawing.Point(335, 279);
            this.cbMTTF.Name = "cbMTTF";
            this.cbMTTF.Size = new System.Drawing.Size(294, 16);
            this.cbMTTF.TabIndex = 18;
            this.cbMTTF.Text = "13.顶事件平均发生时间/平均无故障时间/MTTF仿真";
            this.cbMTTF.UseVisualStyleBackColor = true;
            this.cbMTTF.Click += new System.EventHandler(this.cbMTBF_onClick);
            // 
            // lblSimuLackData
            // 
            this.lblSimuLackData.AutoSize = true;
            this.lblSimuLackData.Location = new System.Drawing.Point(168, 473);
            this.lblSimuLackData.Name = "lblSimuLackData";
            this.lblSimuLackData.Size = new System.Drawing.Size(221, 12);
            this.lblSimuLackData.TabIndex = 17;
            this.lblSimuLackData.Text = "提示：缺少基础数据，不能进行仿真分析";
            this.lblSimuLackData.Visible = false;
            // 
            // lblCompueLackData
            // 
            this.lblCompueLackData.AutoSize = true;
            this.lblCompueLackData.Location = new System.Drawing.Point(331, 187);
            this.lblCompueLackData.Name = "lblCompueLackData";
            this.lblCompueLackData.Size = new System.Drawing.Size(257, 12);
            this.lblCompueLackData.TabIndex = 16;
            this.lblCompueLackData.Text = "提示：缺少基础数据，不能计算顶事件发生概率";
            this.lblCompueLackData.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(357, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 12);
            this.label1.TabIndex = 15;
            this.label1.Visible = false;
            // 
            // txTimePoint
            // 
            this.txTimePoint.Location = new System.Drawing.Point(333, 15);
            this.txTimePoint.Name = "txTimePoint";
            this.txTimePoint.Size = new System.Drawing.Size(100, 21);
            this.txTimePoint.TabIndex = 14;
            this.txTimePoint.Visible = false;
            this.txTimePoint.TextChanged += new System.EventHandler(this.txTimePoint_onTexChanged);
            // 
            // lbTimePoint
            // 
            this.lbTimePoint.AutoSize = true;
            this.lbTimePoint.Location = new System.Drawing.Point(228, 18);
            this.lbTimePoint.Name = "lbTimePoint";
            this.lbTimePoint.Size = new System.Drawing.Size(101, 12);
            this.lbTimePoint.TabIndex = 13;
            this.lbTimePoint.Text = "概率时点(整数)：";
            this.lbTimePoint.Visible = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox2.InitialImage")));
            this.pictureBox2.Location = new System.Drawing.Point(2, 228);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(645, 5);
            this.pictureBox2.TabIndex = 12;
            this.pictureBox2.TabStop = false;
            // 
            // nudSimuCount
            // 
            this.nudSimuCount.Increment = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nudSimuCount.Location = new System.Drawing.Point(462, 239);
            this.nudSimuCount.Maximum = new decimal(new int[] {
            2000000,
            0,
            0,
            0});
            this.nudSimuCount.Minimum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nudSimuCount.Name = "nudSimuCount";
            this.nudSimuCount.ReadOnly = true;
            this.nudSimuCount.Size = new System.Drawing.Size(85, 21);
            this.nudSimuCount.TabIndex = 11;
            this.nudSimuCount.Value = new decimal(new int[] {
            50000,
            0,
            0,
            0});
            this.nudSimuCount.Visible = false;
            // 
            // lbSimuCount
            // 
            this.lbSimuCount.AutoSize = true;
            this.lbSimuCount.Location = new System.Drawing.Point(370, 243);
            this.lbSimuCount.Name = "lbSimuCount";
            this.lbSimuCount.Size = new System.Drawing.Size(89, 12);
            this.lbSimuCount.TabIndex = 10;
            this.lbSimuCount.Text = "时间仿真次数：";
            this.lbSimuCount.Visible = false;
            // 
            // cbTopProbSimn
            // 
            this.cbTopProbSimn.AutoSize = true;
            this.cbTopProbSimn.Enabled = false;
            this.cbTopProbSimn.Location = new System.Drawing.Point(12, 279);
            this.cbTopProbSimn.Name = "cbTopProbSimn";
            this.cbTopProbSimn.Size = new System.Drawing.Size(144, 16);
            this.cbTopProbSimn.TabIndex = 5;
            this.cbTopProbSimn.Text = "7.顶事件发生概率仿真";
            this.cbTopProbSimn.UseVisualStyleBackColor = true;
            this.cbTopProbSimn.Click += new System.EventHandler(this.cbTopProbSimu_onClick);
            // 
            // cbRelProbImpo
            // 
            this.cbRelProbImpo.AutoSize = true;
            this.cbRelProbImpo.Enabled = false;
            this.cbRelProbImpo.Location = new System.Drawing.Point(334, 140);
            this.cbRelProbImpo.Name = "cbRelProbImpo";
            this.cbRelProbImpo.Size = new System.Drawing.Size(252, 16);
            this.cbRelProbImpo.TabIndex = 4;
            this.cbRelProbImpo.Text = "6.相对概率重要度/关键重要度/临界重要度";
            this.cbRelProbImpo.UseVisualStyleBackColor = true;
            this.cbRelProbImpo.Click += new System.EventHandler(this.cbRelProbImpo_OnClick);
            // 
            // cbProbImpo
            // 
            this.cbProbImpo.AutoSize = true;
            this.cbProbImpo.Enabled = false;
            this.cbProbImpo.Location = new System.Drawing.Point(334, 113);
            this.cbProbImpo.Name = "cbProbImpo";
            this.cbProbImpo.Size = new System.Drawing.Size(96, 16);
            this.cbProbImpo.TabIndex = 3;
            this.cbProbImpo.Text = "5.概率重要度";
            this.cbProbImpo.UseVisualStyleBackColor = true;
            this.cbProbImpo.Click += new System.EventHandler(this.cbProbImpo_OnClick);
            // 
            // cbStructImpo
            // 
            this.cbStructImpo.AutoSize = true;
            this.cbStructImpo.Enabled = false;
            this.cbStructImpo.Location = new System.Drawing.Point(11, 86);
            this.cbStructImpo.Name = "cbStructImpo";
            this.cbStructImpo.Size = new System.Drawing.Size(186, 16);
            this.cbStructImpo.TabIndex = 2;
            this.cbStructImpo.Text = "2.结构重要度/结构重要度排名";
            this.cbStructImpo.UseVisualStyleBackColor = true;
            this.cbStructImpo.Click += new System.EventHandler(this.cbStrcutImpo_OnClick);
            // 
            // cbTopProb
            // 
            this.cbTopProb.AutoSize = true;
            this.cbTopProb.Enabled = false;
            this.cbTopProb.Location = new System.Drawing.Point(334, 59);
            this.cbTopProb.Name = "cbTopProb";
            this.cbTopProb.Size = new System.Drawing.Size(120, 16);
            this.cbTopProb.TabIndex = 1;
            this.cbTopProb.Text = "3.顶事件发生概率";
            this.cbTopProb.UseVisualStyleBackColor = true;
            this.cbTopProb.Click += new System.EventHandler(this.cbTopProb_onClick);
            // 
            // cbMinCut
            // 
            this.cbMinCut.AutoSize = true;
            this.cbMinCut.Location = new System.Drawing.Point(11, 59);
            this.cbMinCut.Name = "cbMinCut";
            this.cbMinCut.Size = new System.Drawing.Size(84, 16);
            this.cbMinCut.TabIndex = 0;
            this.cbMinCut.Text = "1.最小割集";
            this.cbMinCut.UseVisualStyleBackColor = true;
            this.cbMinCut.Click += new System.EventHandler(this.cbMinCut_onClick);
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point(405, 532);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 2;
            this.btCancel.Text = "取  消";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btStartAnly
            // 
            this.btStartAnly.Enabled = false;
            this.btStartAnly.Location = new System.Drawing.Point(324, 532);
            this.btStartAnly.Name = "btStartAnly";
            this.btStartAnly.Size = new System.Drawing.Size(75, 23);
            this.btStartAnly.TabIndex = 3;
            this.btStartAnly.Text = "开始分析";
            this.btStartAnly.UseVisualStyleBackColor = true;
            this.btStartAnly.Click += new System.EventHandler(this.btStartAnly_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 507);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(341, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "（说明：如需服务内容之外的分析服务，请同工作人员联系。）";
            // 
            // lbSimuNote
            // 
            this.lbSimuNote.AutoSize = true;
            this.lbSimuNote.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbSimuNote.Location = new System.Drawing.Point(147, 463);
            this.lbSimuNote.Name = "lbSimuNote";
            this.lbSimuNote.Size = new System.Drawing.Size(382, 12);
            this.lbSimuNote.TabIndex = 5;
            this.lbSimuNote.Text = "重要提示：仿真次数越大，越可能获取好的仿真效果。反之亦然。";
            this.lbSimuNote.Visible = false;
            // 
            // ServiceFrom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(661, 561);
            this.Controls.Add(this.lbSimuNote);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btStartAnly);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.groupBox1);
            this.MinimizeBox = false;
            this.Name = "ServiceFrom";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "故障树综合分析内容选择";
            this.Load += new System.EventHandler(this.ServiceFrom_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudProbSimuCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSimuCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbTopProb;
        private System.Windows.Forms.CheckBox cbMinCut;
        private System.Windows.Forms.CheckBox cbRelProbImpo;
        private System.Windows.Forms.CheckBox cbProbImpo;
        private System.Windows.Forms.CheckBox cbStructImpo;
        private System.Windows.Forms.CheckBox cbTopProbSimn;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Label lbSimuCount;
        private System.Windows.Forms.Button btStartAnly;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown nudSimuCount;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label lbTimePoint;
        private System.Windows.Forms.TextBox txTimePoint;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbSimuNote;
        private System.Windows.Forms.Label lblSimuLackData;
        private System.Windows.Forms.Label lblCompueLackData;
        private System.Windows.Forms.CheckBox cbMTTF;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.CheckBox cbFailureRateCurve;
        private System.Windows.Forms.Label lbNote2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown nudProbSimuCount;
        private System.Windows.Forms.Label lbProbSimuCount;
        private System.Windows.Forms.CheckBox cbMiddleEventProb;
        private System.Windows.Forms.CheckBox cbSimuMiddleEventProb;
        private System.Windows.Forms.CheckBox cbSimuEventRelProbRate;
        private System.Windows.Forms.CheckBox cbSimuEventProbRate;
        private System.Windows.Forms.CheckBox cbSimuUnitImpoRate;
        private System.Windows.Forms.CheckBox cbSimuPatternImpoRate;
        private System.Windows.Forms.CheckBox cbSimuSystemFaultRate;
        private System.Windows.Forms.TextBox tbFaultRateTimePoint;
        private System.Windows.Forms.Label lbFaultRateTimePoint;
        private System.Windows.Forms.Label lbVipCusNote;
        private System.Windows.Forms.CheckBox cbSimuMiddleEventMTBF;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox5;
    }
}
