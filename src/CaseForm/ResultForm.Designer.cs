using System.Windows.Forms;

namespace pledit.CaseForm
{
    partial class ResultForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.rtResultInfo = new System.Windows.Forms.RichTextBox();
            this.btCancel = new System.Windows.Forms.Button();
            this.lbResultStyle = new System.Windows.Forms.Label();
            this.btnOutput = new System.Windows.Forms.Button();
            this.lblNote = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // rtResultInfo
            // 
            this.rtResultInfo.Location = new System.Drawing.Point(12, 25);
            this.rtResultInfo.Name = "rtResultInfo";
            this.rtResultInfo.ReadOnly = true;
            this.rtResultInfo.Size = new System.Drawing.Size(768, 491);
            this.rtResultInfo.TabIndex = 0;
            this.rtResultInfo.Text = "";
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point(704, 522);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 1;
            this.btCancel.Text = "关  闭";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // lbResultStyle
            // 
            this.lbResultStyle.AutoSize = true;
            this.lbResultStyle.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbResultStyle.Location = new System.Drawing.Point(298, 4);
            this.lbResultStyle.Name = "lbResultStyle";
            this.lbResultStyle.Size = new System.Drawing.Size(129, 19);
            this.lbResultStyle.TabIndex = 2;
            this.lbResultStyle.Text = "分析结果预览";
            // 
            // btnOutput
            // 
            this.btnOutput.Location = new System.Drawing.Point(624, 522);
            this.btnOutput.Name = "btnOutput";
            this.btnOutput.Size = new System.Drawing.Size(75, 23);
            this.btnOutput.TabIndex = 3;
            this.btnOutput.Text = "输  出";
            this.btnOutput.UseVisualStyleBackColor = true;
            this.btnOutput.Click += new System.EventHandler(this.btnOutput_Click);
            // 
            // lblNote
            // 
            this.lblNote.AutoSize = true;
            this.lblNote.Location = new System.Drawing.Point(12, 522);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(425, 12);
            this.lblNote.TabIndex = 4;
            this.lblNote.Text = "（说明：可直接选中报告内容并粘贴到其它文件中，也可点击“输出”按钮）。";
            // 
            // ResultForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(791, 550);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.btnOutput);
            this.Controls.Add(this.lbResultStyle);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.rtResultInfo);
            this.MinimizeBox = false;
            this.Name = "ResultForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "分析结果";
            this.Load += new System.EventHandler(this.ResultForm_Load);
            this.Resize += new System.EventHandler(this.OnResultResize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region 成员变量
        private System.Collections.Generic.List<YtCutSetData> m_ltAllCutsetDataList;
        private System.Collections.Hashtable m_htStructImpoList = new System.Collections.Hashtable();
        private System.Collections.Hashtable m_htProbImpoList;
        private System.Collections.Hashtable m_htRelProbImpoList;

        private string m_sTopEventProbStr = "";
        private string m_sSimuTopEventProbStr = "";
        private string m_sSimuTopEventMTBFStr = "";
        public System.Collections.Generic.List<string> m_ltWholeNameList;
        public int m_nSimuProbCount;
        public bool m_bIfDynTree;
        private System.Collections.Hashtable m_htSimuProbImpoList;
        private System.Collections.Hashtable m_htSimuRelProbImpoList;
        public bool m_bExtractMinCutSet;
        public bool m_bComputeTopEventProb;
        public bool m_bSimuTopEventProb;
        public int m_nResultStyle;
        public int m_nDataMode;
        public double m_dXUnitSpace;
        public bool m_bComputeStrcutImpo;
        public bool m_bStaDynTree;
        public int m_nState;
        public int m_nAnlyProcStyle;
        public bool m_bGetProbRate;
        public bool m_bGetRelProbRate;
        public string m_sTopEventName = "";
        public System.Collections.Generic.List<double> m_ltSampleProbList = new System.Collections.Generic.List<double>();
        /// <summary>
        /// 保存精简树出口事件的概率或数字
        /// </summary>
        public System.Collections.Hashtable m_htCondensedSonTreeProbList = new System.Collections.Hashtable();
        public int m_nSimuMTBFCount;
        public System.Collections.Hashtable m_htMiddleEvetnList = new System.Collections.Hashtable();
        public string m_sPrjName = "";
        public string m_sFtaModelName = "";
        /// <summary> 中间事件发生概率列表 </summary>
        public System.Collections.Hashtable m_htMiddleEventProbList = new System.Collections.Hashtable();
        /// <summary> 仿真中间事件发生概率列表 </summary>
        public System.Collections.Hashtable m_htSimuMiddleEventProbList = new System.Collections.Hashtable();
        /// <summary> 是否计算中间事件概率 </summary>
        public bool m_bComputeMiddleEventProb = false;

        public bool m_bSimuMiddleEventProb = false;
        public int m_nBottomEventCount;
        public bool m_bSimuProbImpoRate = false;
        public bool m_bSimuRelProbImpoRate = false;
        public bool m_bSimuCurve = false;
        public bool m_bSimuUnitImpoRate = false;
        public bool m_bSimuPatternImpoRate = false;
        public bool m_bSimuSystemFaultRate = false;
        public double m_dSystemFaultRate = -1;
        public double m_dFaultRateTimePoint;
        public bool m_bSimuMiddleEventMTBF = false;

        /// <summary> 是否必须要用结构树的结构重要度算法求解模式重要度 </summary>
        public bool m_bUseStruProbPattern = false;

        /// <summary> 仿真单元重要度队列 </summary>
        public System.Collections.Hashtable m_htSimuUnitImpoList = new System.Collections.Hashtable();
        /// <summary> 仿真模式重要度队列 </summary>
        public System.Collections.Hashtable m_htSimuPatternImpoList = new System.Collections.Hashtable();
        /// <summary> 仿真中间事件发生时间列表 </summary>
        public System.Collections.Hashtable m_htSimuMiddleEventHappenTimeList = new System.Collections.Hashtable();
        /// <summary> 直接进行结构重要度排序的队列 </summary>
        public System.Collections.Hashtable m_htStruEventSeqList = new System.Collections.Hashtable();
        #endregion

        private System.Windows.Forms.RichTextBox rtResultInfo;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Label lbResultStyle;
        private System.Windows.Forms.Button btnOutput;
        private System.Windows.Forms.Label lblNote;
    }
}
