/*
 * Lets the user choose the largest number of basic events (23 to 31) allowed when probability
 * importance is computed by the truth-table method, and stores it in two places. On load, the
 * current value comes from the main form registered in ProjectInfo.Instance. On OK, the value is
 * first written into the ability.data XML file under the startup folder and only then copied back
 * into the main form. If writing fails, an error box is shown, the main form keeps its old value
 * and the dialog stays open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace pledit.CaseForm
{
    /// <summary>
    /// 基础设置。编辑主窗体启动时从 auxfiles\ability.data 读取的设置：
    /// ProbRateEventCount（真值表法计算概率重要度时允许的最多底事件数，23~31）。
    /// 确定后写回该文件，并立即更新主窗体的 m_nProbRateEventCount。
    /// </summary>
    public class BasicConfigForm : Form
    {
        /// <summary>
        /// These two bounds drive both the clamp in BasicConfigForm_Load and the NumericUpDown
        /// Minimum and Maximum, so changing them moves both.
        /// </summary>
        private const int YT_MIN_PROB_RATE_EVENT_COUNT = 23;
        private const int YT_MAX_PROB_RATE_EVENT_COUNT = 31;

        private System.ComponentModel.IContainer components = null;
        private Label lblProbRateEventCount;
        private NumericUpDown nudProbRateEventCount;
        private Label lblNote;
        private Button btnOK;
        private Button btnCancel;

        public BasicConfigForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 与主窗体 GetAnlyAbilityData 读取的是同一个文件夹中的同一个文件。
        /// </summary>
        private static string AuxFilesFolderPath
        {
            get { return Application.StartupPath + "\\examples\\poweroff\\auxfiles"; }
        }

        private void BasicConfigForm_Load(object sender, EventArgs e)
        {
            // With no main form registered, the dialog starts at the minimum.
            int nCount = YT_MIN_PROB_RATE_EVENT_COUNT;
            Mainform mainForm = ProjectInfo.Instance.mainForm;
            if (mainForm != null)
            {
                nCount = mainForm.m_nProbRateEventCount;
            }
            // Setting NumericUpDown.Value outside Minimum..Maximum throws, so any out-of-range
            // stored value falls back to the minimum. For example, both 40 and 0 become 23, not
            // 31.
            if (nCount < YT_MIN_PROB_RATE_EVENT_COUNT || nCount > YT_MAX_PROB_RATE_EVENT_COUNT)
            {
                nCount = YT_MIN_PROB_RATE_EVENT_COUNT;
            }
            nudProbRateEventCount.Value = nCount;
        }

        /// <summary>
        /// 写入 &lt;Ability&gt;&lt;ProbRateEventCount&gt;n&lt;/ProbRateEventCount&gt;&lt;/Ability&gt;，
        /// 保留文件中其它节点。
        /// </summary>
        private void SaveAbilityData(int nProbRateEventCount)
        {
            string sFilePath = AuxFilesFolderPath + "\\ability.data";
            XmlDocument myDoc = new XmlDocument();
            // With no resolver, the document does not fetch external DTDs or entities while
            // loading.
            myDoc.XmlResolver = null;
            XmlElement abilityElement = null;

            if (File.Exists(sFilePath))
            {
                try
                {
                    myDoc.Load(sFilePath);
                    // Matches only a root element named Ability. Any other root leaves
                    // abilityElement null, which leads to the creation branch below.
                    abilityElement = (XmlElement)myDoc.SelectSingleNode("Ability");
                }
                catch (XmlException)
                {
                    // 文件内容损坏时重新生成。
                    myDoc = new XmlDocument();
                    myDoc.XmlResolver = null;
                    // A document that fails to parse is discarded, so Save later replaces the file
                    // with just the Ability element.
                    abilityElement = null;
                }
            }
            else if (!Directory.Exists(AuxFilesFolderPath))
            {
                Directory.CreateDirectory(AuxFilesFolderPath);
            }

            if (abilityElement == null)
            {
                abilityElement = (XmlElement)myDoc.AppendChild(myDoc.CreateElement("Ability"));
            }
            // An existing ProbRateEventCount node is reused, so other children of Ability stay in
            // the saved file.
            XmlNode countNode = abilityElement.SelectSingleNode("ProbRateEventCount");
            if (countNode == null)
            {
                countNode = abilityElement.AppendChild(myDoc.CreateElement("ProbRateEventCount"));
            }
            countNode.InnerText = Convert.ToString(nProbRateEventCount);
            myDoc.Save(sFilePath);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // ReadOnly limits input to the spin arrows, and the bounds keep the decimal within 23
            // to 31, so the conversion cannot overflow.
            int nCount = Convert.ToInt32(nudProbRateEventCount.Value);
            try
            {
                SaveAbilityData(nCount);
            }
            catch (Exception ex)
            {
                MessageBox.Show("保存设置失败：" + ex.Message);
                return;
            }
            Mainform mainForm = ProjectInfo.Instance.mainForm;
            if (mainForm != null)
            {
                // Updating the running main form lets the new limit take effect without reloading
                // ability.data.
                mainForm.m_nProbRateEventCount = nCount;
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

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
            this.lblProbRateEventCount = new System.Windows.Forms.Label();
            this.nudProbRateEventCount = new System.Windows.Forms.NumericUpDown();
            this.lblNote = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudProbRateEventCount)).BeginInit();
            this.SuspendLayout();
            // lblProbRateEventCount
            this.lblProbRateEventCount.AutoSize = true;
            this.lblProbRateEventCount.Location = new System.Drawing.Point(14, 22);
            this.lblProbRateEventCount.Name = "lblProbRateEventCount";
            this.lblProbRateEventCount.TabIndex = 0;
            this.lblProbRateEventCount.Text = "概率重要度计算的最多底事件数：";
            // nudProbRateEventCount
            this.nudProbRateEventCount.Location = new System.Drawing.Point(206, 18);
            this.nudProbRateEventCount.Maximum = new decimal(new int[] { YT_MAX_PROB_RATE_EVENT_COUNT, 0, 0, 0 });
            this.nudProbRateEventCount.Minimum = new decimal(new int[] { YT_MIN_PROB_RATE_EVENT_COUNT, 0, 0, 0 });
            this.nudProbRateEventCount.Name = "nudProbRateEventCount";
            this.nudProbRateEventCount.ReadOnly = true;
            this.nudProbRateEventCount.Size = new System.Drawing.Size(80, 21);
            this.nudProbRateEventCount.TabIndex = 1;
            this.nudProbRateEventCount.Value = new decimal(new int[] { YT_MIN_PROB_RATE_EVENT_COUNT, 0, 0, 0 });
            // lblNote
            this.lblNote.AutoSize = true;
            this.lblNote.Location = new System.Drawing.Point(14, 52);
            this.lblNote.Name = "lblNote";
            this.lblNote.TabIndex = 2;
            this.lblNote.Text = "说明：取值范围23~31。数值越大，可计算重要度的故障树越大，\r\n      但计算所需的时间和内存也越多。";
            // btnOK
            this.btnOK.Location = new System.Drawing.Point(210, 94);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // btnCancel
            this.btnCancel.Location = new System.Drawing.Point(291, 94);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // BasicConfigForm
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(382, 130);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.nudProbRateEventCount);
            this.Controls.Add(this.lblProbRateEventCount);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BasicConfigForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "基础设置";
            this.Load += new System.EventHandler(this.BasicConfigForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudProbRateEventCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
