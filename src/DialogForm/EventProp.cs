/*
 * Edits the properties of one fault-tree event in a Windows Forms dialog and passes the results
 * back through public fields. Before the form loads, the caller fills fields such as the name, the
 * tree event count, the parent gate code, the sibling count and the data mode. EventProp_Load
 * reads these to decide which event kinds, gate types and distribution inputs to offer. Change
 * handlers on the radio buttons, the gate combo box and the distribution tabs then show, hide or
 * enable the matching inputs. On OK, btnOK_Click checks each text field with the number grammars
 * below, stores the parsed values, marks the dialog confirmed and closes it; Cancel disposes the
 * form without setting m_bConfirmed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using pledit.CaseForm;

using static pledit.Constants;

namespace pledit.DialogForm
{
    /// <summary>
    /// Most public m_ fields serve as both input and output. Load reads some of them, and
    /// btnOK_Click overwrites only those on the validation path it takes, so fields on branches
    /// that are not taken keep whatever values the caller gave them.
    /// </summary>
    public class EventProp : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shown in tbName on load and replaced by the typed name on OK. For a same-transfer gate
        /// (index 7), OK overwrites it with the target node name.
        /// </summary>
        public string m_sEventName = string.Empty;
        public string m_sNote = string.Empty;
        /// <summary>
        /// Zero makes EventProp_Load treat the event as the top event and lock the other kinds; any
        /// other value lets the parent gate code decide.
        /// </summary>
        public int m_nTreeEventCount;
        /// <summary>
        /// Set to 1 only when OK passes every check; nothing shown here resets it.
        /// </summary>
        public int m_nFormState;
        /// <summary>
        /// Taken from the first checked event-kind radio button. When none of the first four is
        /// checked, OK falls back to SONTREEEVENT.
        /// </summary>
        public YtEventType m_emEventType;
        /// <summary>
        /// Mapped from the combo index in btnOK_Click. Index -1, which the bottom, rdUnKnown and
        /// subtree choices set, lands in the default case and stores the AND gate.
        /// </summary>
        public YtLogicGateType m_emLogicGateType;
        /// <summary>
        /// Active-state failure probability, or the failure rate when m_nDataMode is not 0, parsed
        /// from txHappenProb.
        /// </summary>
        public double m_dProb;
        /// <summary>
        /// Trigger probability for YTFORBIDGATE and YTSEQANDGATE, limited by IfValidProb to the
        /// open interval (0, 1).
        /// </summary>
        public double m_dConNodeProb;
        public string m_sConNodeName = "";
        /// <summary>
        /// Voting constant for YTDECGATE; it stays -1 unless OK parses a whole number from 1 to
        /// 100.
        /// </summary>
        public int m_nDecConst = -1;
        /// <summary>
        /// Index of the node picked in the target selection dialog; -1 until btnSelNode_Click gets
        /// a selection.
        /// </summary>
        public int m_nSelNodeIndex = -1;
        /// <summary>
        /// Gate code of the parent node, compared against Constants values such as
        /// YT_GATE_WARMSTANDBY, YT_GATE_SPARESPARE, YT_GATE_HOTSTANDBY and YT_GATE_FDEP.
        /// </summary>
        public int m_nParentGateType = -1;
        /// <summary>
        /// These four normal-distribution values start at -1 and are overwritten only when their
        /// text box is non-empty and valid. The dormant-mean check uses m_dLifeAverage &gt;= 0 to
        /// tell whether an active mean was entered.
        /// </summary>
        public double m_dLifeAverage = -1;
        public double m_dLifeFangCha = -1;
        public double m_dLifeSleepAverage = -1;
        public double m_dLifeSleepFangCha = -1;
        /// <summary>
        /// Filled from the alias selection dialog when a similar-transfer target is picked; null
        /// until then.
        /// </summary>
        public System.Collections.Generic.List<YtAliasNameData> m_htAliasNameList;

        //表明故障树是否被修改  
        public bool m_bConfirmed;

        public string m_NewNodeName = "";

        /// <summary>
        /// Count of existing siblings under the parent. Only when it is above zero does a
        /// warm-standby parent turn on the dormant-state inputs and checks.
        /// </summary>
        public int m_nOldBrotherCount;

        /// <summary>
        /// 0 means values are failure probabilities checked with IfValidProb; any other value means
        /// failure rates checked with IfValidFaultRate. Only the value 2 lets the
        /// normal-distribution tab be chosen and enables the dormant life fields.
        /// </summary>
        public int m_nDataMode;
        /// <summary>
        /// Set to 0 on OK for the exponential choice and 1 for the normal choice; left unchanged
        /// when neither distribution radio button is checked.
        /// </summary>
        public int m_nDistribteFun = 0;
        /// <summary>
        /// Failure rate copied from txHappenProb only when m_nDataMode is not 0; a warm spare's
        /// dormant rate must stay below it.
        /// </summary>
        public double m_dLamda = 0;
        /// <summary>
        /// Dormant-state rate and probability for a warm spare, each required to be strictly less
        /// than its active counterpart.
        /// </summary>
        public double m_dDormLamda = 0;
        public double m_dDormProb = 0;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelEventName;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radioTopEvent;
        private System.Windows.Forms.RadioButton radioBaseEvent;
        private System.Windows.Forms.RadioButton radioBottomEvent;
        private System.Windows.Forms.Label lblGate;
        private System.Windows.Forms.ComboBox cbGateType;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbNote;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lbConName;
        private System.Windows.Forms.TextBox txConNodeName;
        private System.Windows.Forms.TextBox txConNodeProb;
        private System.Windows.Forms.Label lbConNodeProb;
        private System.Windows.Forms.Label lbDecConst;
        private System.Windows.Forms.TextBox tbDecConst;
        private System.Windows.Forms.Button btnSelNode;
        private System.Windows.Forms.RadioButton rdSonTree;
        private System.Windows.Forms.RadioButton rdUnKnown;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.RadioButton rbNormalFun;
        private System.Windows.Forms.RadioButton rbExpoFun;
        private System.Windows.Forms.TabControl tabFunSel;
        private System.Windows.Forms.TabPage tabPage1;
        internal System.Windows.Forms.TextBox txHappenProb;
        internal System.Windows.Forms.Label lblHappenProb;
        internal System.Windows.Forms.TextBox txDormProb;
        internal System.Windows.Forms.Label lblDormProb;
        private System.Windows.Forms.TabPage tabPage2;
        internal System.Windows.Forms.TextBox tbLifeInSleepAverage;
        internal System.Windows.Forms.Label lblSleepAverage;
        internal System.Windows.Forms.TextBox tbLifeInSleepFangCha;
        internal System.Windows.Forms.Label lblSleepFangCha;
        internal System.Windows.Forms.TextBox tbLifeAverage;
        internal System.Windows.Forms.Label label7;
        internal System.Windows.Forms.TextBox tbLifeFangCha;
        internal System.Windows.Forms.Label label8;
        internal System.Windows.Forms.Label lblDistFun;
        private System.Windows.Forms.GroupBox gbDistFun;

        /// <summary>
        /// The designer layout is built before anything else. m_nTreeEventCount starts at 0, so a
        /// dialog the caller has not configured opens as a top-event editor.
        /// </summary>
        public EventProp()
        {
            this.InitializeComponent();
            this.m_nTreeEventCount = 0;
        }

        /// <summary>
        /// True only when there is no '.' and every character is 1 to 9. "123" passes and "105"
        /// fails on the 0; an empty string passes because the loop never runs.
        /// </summary>
        bool IfNoZeroIntNumber(string sInfo)
        {
            bool bRet = true;
            char chCh = '1';
            int iRet = -1;

            iRet = sInfo.IndexOf('.');
            if (iRet >= 0)
            {
                bRet = false;
            }
            else
            {
                int nLen = sInfo.Length;
                for (int i = 0; i < nLen; i++)
                {
                    chCh = sInfo[i];
                    if (chCh < '1' || chCh > '9')
                    {
                        bRet = false;
                    }
                }
            }

            return bRet;
        }

        //在禁门或顺序与门的控制条件中只能输入整数  
        bool IfAllDightStr(string sInfo)
        {
            // Same scan as IfNoZeroIntNumber but accepting 0 to 9. "007" passes, while "-1" and
            // "1.5" fail. An empty string passes, so a trailing dot with no fraction digits, as in
            // "5.", still clears the digit test in the number checks below.
            bool bRet = true;
            char chCh = '1';
            int iRet = -1;

            iRet = sInfo.IndexOf('.');
            if (iRet >= 0)
            {
                bRet = false;
            }
            else
            {
                int nLen = sInfo.Length;
                for (int i = 0; i < nLen; i++)
                {
                    chCh = sInfo[i];
                    if (chCh < '0' || chCh > '9')
                    {
                        bRet = false;
                    }
                }
            }
            return bRet;
        }

        //在触发概率时检查输入的单精度的实数  
        bool IfValidProb(string sInfo)
        {
            // Accepts a decimal that must contain a point, optionally followed by an uppercase E
            // exponent, or a mantissa without a point when an exponent is present. The parsed
            // value must then lie strictly between 0 and 1. Traces: "0.5" splits into "0" and "5",
            // both digits, value 0.5, true. "5E-1" gives front "5" and exponent "1" after the
            // minus, value 0.5, true. "1", ".5" and "1.5" return false.
            bool bRet = false;
            int iRet = -1;
            int iLen = sInfo.Length;
            bool bRT = true;
            string sIntPart = "";
            string sFloatPart = "";
            string sFront = "";
            string sIndexPart = "";
            double dValue = 0.0;

            // Only an uppercase E after at least one character starts an exponent. A lowercase e
            // falls to the no-exponent branch, where it makes the string fail.
            iRet = sInfo.IndexOf('E');
            if (iRet > 0)
            {
                //有指数部分  
                sIndexPart = sInfo.Substring(iRet + 1, iLen - iRet - 1);
                sFront = sInfo.Substring(0, iRet);
                iRet = sFront.IndexOf('.');
                if (iRet > 0)
                {
                    //有小数点  
                    sIntPart = sFront.Substring(0, iRet);
                    sFloatPart = sFront.Substring(iRet + 1, sFront.Length - iRet - 1);
                    bRT = IfAllDightStr(sIntPart);
                    if (bRT)
                    {
                        bRT = IfAllDightStr(sFloatPart);
                        if (bRT)
                        {
                            iLen = sIndexPart.Length;
                            if (iLen > 0)
                            {
                                // Only a single leading minus is stripped; a plus sign stays and
                                // fails the digit test, so "1E+2" is rejected.
                                if (sIndexPart[0] == '-')
                                {
                                    sIndexPart = sIndexPart.Substring(1, iLen - 1);
                                }

                                // The length check stops "1E-" from passing, because IfAllDightStr
                                // accepts the empty string left after the minus.
                                bRT = sIndexPart.Length > 0 && IfAllDightStr(sIndexPart);
                                if (bRT)
                                {
                                    dValue = Convert.ToDouble(sInfo);
                                    if (dValue > 0 && dValue < 1)
                                    {
                                        bRet = true;
                                    }
                                }
                            }
                            else
                            {
                                bRet = false;
                            }
                        }
                        else
                        {
                            bRet = false;
                        }
                    }
                    else
                    {
                        bRet = false;
                    }
                }
                else
                {
                    //无小数点  
                    bRT = IfAllDightStr(sFront);
                    if (bRT)
                    {
                        iLen = sIndexPart.Length;
                        if (iLen > 0)
                        {
                            if (sIndexPart[0] == '-')
                            {
                                sIndexPart = sIndexPart.Substring(1, iLen - 1);
                            }

                            bRT = sIndexPart.Length > 0 && IfAllDightStr(sIndexPart);
                            if (bRT)
                            {
                                // The upper bound is open: "1E-0" gets through the grammar, parses
                                // to 1 and is rejected.
                                dValue = Convert.ToDouble(sInfo);
                                if (dValue > 0 && dValue < 1)
                                {
                                    bRet = true;
                                }
                            }
                        }
                        else
                        {
                            bRet = false;
                        }
                    }
                }

            }
            else
            {
                //无指数部分  
                iRet = sInfo.IndexOf('.');
                // Without an exponent, a point after at least one digit is required, so whole
                // numbers such as "0" or "1" are never valid probabilities.
                if (iRet > 0)
                {
                    //有小数点  
                    sIntPart = sInfo.Substring(0, iRet);
                    sFloatPart = sInfo.Substring(iRet + 1, iLen - iRet - 1);
                    bRT = IfAllDightStr(sIntPart);
                    if (bRT)
                    {
                        bRT = IfAllDightStr(sFloatPart);
                        if (bRT)
                        {
                            dValue = Convert.ToDouble(sInfo);
                            if (dValue > 0 && dValue < 1)
                            {
                                bRet = true;
                            }
                        }
                    }
                }
                else
                {

                    bRet = false;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Returns 0 when the name is usable, 1 when it is empty, and 2 to 6 for the first
        /// forbidden character found, in the order '[', '@', '$', '!', '~'. A message box is shown
        /// before every nonzero return. The do/while(false) block lets each test exit with break to
        /// the single return.
        /// </summary>
        int CheckEventName(string sName)
        {
            int iRet = 0;
            int iLen = sName.Length;

            do
            {
                if (iLen == 0)
                {
                    System.Windows.Forms.MessageBox.Show("事件名称不能为空！");
                    iRet = 1;
                    break;
                }

                iRet = sName.IndexOf('[');
                if (iRet >= 0)
                {
                    System.Windows.Forms.MessageBox.Show("事件名称中不能包含[,],@,$,!,~等特殊字符！");
                    iRet = 2;
                    break;
                }

                iRet = sName.IndexOf('@');
                if (iRet >= 0)
                {
                    System.Windows.Forms.MessageBox.Show("事件名称中不能包含[,],@,$,!,~等特殊字符！");
                    iRet = 3;
                    break;
                }

                iRet = sName.IndexOf('$');
                if (iRet >= 0)
                {
                    System.Windows.Forms.MessageBox.Show("事件名称中不能包含[,],@,$,!,~等特殊字符！");
                    iRet = 4;
                    break;
                }

                iRet = sName.IndexOf('!');
                if (iRet >= 0)
                {
                    System.Windows.Forms.MessageBox.Show("事件名称中不能包含[,],@,$,!,~等特殊字符！");
                    iRet = 5;
                    break;
                }

                iRet = sName.IndexOf('~');
                if (iRet >= 0)
                {
                    System.Windows.Forms.MessageBox.Show("事件名称中不能包含[,],@,$,!,~等特殊字符！");
                    iRet = 6;
                    break;
                }
                // 各项检查均通过：名称可用
                iRet = 0;
            }
            while (false);

            return iRet;
        }

        /// <summary>
        /// Same grammar as IfValidProb but with no range test. A string with neither E nor a point
        /// is accepted when it is all digits, so "3", "0" and "2.5E-4" pass while "-3" fails. An
        /// empty string also returns true, so callers check the length first.
        /// </summary>
        bool IfValidFaultRate(string sInfo)
        {
            bool bRet = false;
            int iRet = -1;
            int iLen = sInfo.Length;
            bool bRT = true;
            string sIntPart = "";
            string sFloatPart = "";
            string sFront = "";
            string sIndexPart = "";

            iRet = sInfo.IndexOf('E');
            if (iRet > 0)
            {
                //有指数部分  
                sIndexPart = sInfo.Substring(iRet + 1, iLen - iRet - 1);
                sFront = sInfo.Substring(0, iRet);
                iRet = sFront.IndexOf('.');
                if (iRet > 0)
                {
                    //有小数点  
                    sIntPart = sFront.Substring(0, iRet);
                    sFloatPart = sFront.Substring(iRet + 1, sFront.Length - iRet - 1);
                    bRT = IfAllDightStr(sIntPart);
                    if (bRT)
                    {
                        bRT = IfAllDightStr(sFloatPart);
                        if (bRT)
                        {
                            iLen = sIndexPart.Length;
                            if (iLen > 0)
                            {
                                if (sIndexPart[0] == '-')
                                {
                                    sIndexPart = sIndexPart.Substring(1, iLen - 1);
                                }

                                bRT = sIndexPart.Length > 0 && IfAllDightStr(sIndexPart);
                                if (bRT)
                                {
                                    bRet = true;
                                }
                            }
                            else
                            {
                                bRet = false;
                            }
                        }
                        else
                        {
                            bRet = false;
                        }
                    }
                    else
                    {
                        bRet = false;
                    }
                }
                else
                {
                    //无小数点  
                    bRT = IfAllDightStr(sFront);
                    if (bRT)
                    {
                        iLen = sIndexPart.Length;
                        if (iLen > 0)
                        {
                            if (sIndexPart[0] == '-')
                            {
                                sIndexPart = sIndexPart.Substring(1, iLen - 1);
                            }

                            bRT = sIndexPart.Length > 0 && IfAllDightStr(sIndexPart);
                            if (bRT)
                            {
                                bRet = true;
                            }
                        }
                        else
                        {
                            bRet = false;
                        }
                    }
                }
            }
            else
            {
                //无指数部分  
                iRet = sInfo.IndexOf('.');
                if (iRet > 0)
                {
                    //有小数点  
                    sIntPart = sInfo.Substring(0, iRet);
                    sFloatPart = sInfo.Substring(iRet + 1, iLen - iRet - 1);
                    bRT = IfAllDightStr(sIntPart);
                    if (bRT)
                    {
                        bRT = IfAllDightStr(sFloatPart);
                        if (bRT)
                        {
                            bRet = true;
                        }
                    }
                    else
                    {
                        bRet = false;
                    }
                }
                else
                {
                    bRet = IfAllDightStr(sInfo);
                }
            }

            return bRet;
        }

        /// <summary>
        /// Validates the form in a fixed order: name, event kind, gate type with its gate-specific
        /// inputs, then the distribution values. Each field is stored as soon as its check passes.
        /// Any failure shows a message and leaves through return or break with the dialog still
        /// open, so fields set before the failing check keep their new values. Only a full pass
        /// sets m_bConfirmed and m_nFormState and closes the form.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            int iRet;
            int iLen = 0;
            string sTemp = "";
            bool bRet = false;
            bool bRT = false;

            do
            {
                if (this.tbName.Text == null)
                {
                    System.Windows.Forms.MessageBox.Show("请输入事件名称!");
                    return;
                }

                this.m_sEventName = this.tbName.Text;
                // CheckEventName has already shown the reason, so a nonzero code just ends the
                // handler.
                iRet = this.CheckEventName(this.m_sEventName);
                if (iRet != 0)
                {
                    break;
                }

                this.m_sNote = this.tbNote.Text;
                if (this.radioTopEvent.Checked)
                {
                    this.m_emEventType = YtEventType.TOPEVENT;
                }
                else
                {
                    if (this.radioBaseEvent.Checked)
                    {
                        this.m_emEventType = YtEventType.BASICEVENT;
                    }
                    else
                    {
                        if (this.radioBottomEvent.Checked)
                        {
                            this.m_emEventType = YtEventType.BOTTOMEVENT;
                        }
                        else
                        {
                            if (this.rdUnKnown.Checked)
                            {
                                this.m_emEventType = YtEventType.UNKNOWNEVENT;
                            }
                            else
                            {
                                this.m_emEventType = YtEventType.SONTREEEVENT;
                            }
                        }
                    }
                }

                // Indices follow the order in which EventProp_Load adds the items, so inserting or
                // reordering combo items there shifts every case here.
                iRet = this.cbGateType.SelectedIndex;
                switch (iRet)
                {
                    case 0:
                        {
                            this.m_emLogicGateType = YtLogicGateType.YTANDGATE;
                            break;
                        }
                    case 1:
                        {
                            this.m_emLogicGateType = YtLogicGateType.YTORGATE;
                            break;
                        }
                    case 2:
                        {
                            this.m_emLogicGateType = YtLogicGateType.YTNOTGATE;
                            break;
                        }
                    case 3:
                        {
                            this.m_emLogicGateType = YtLogicGateType.YTXORGATE;
                            break;
                        }

                    case 4:
                        {
                            this.m_emLogicGateType = YtLogicGateType.YTFORBIDGATE;
                            break;
                        }

                    case 5:
                        {
                            this.m_emLogicGateType = YtLogicGateType.YTSEQANDGATE;
                            break;
                        }
                    case 6:
                        {
                            this.m_emLogicGateType = YtLogicGateType.YTDECGATE;
                            break;
                        }
                    case 7:
                        {
                            this.m_emLogicGateType = YtLogicGateType.YTTRANSITGATE;
                            break;
                        }
                    case 8:
                        {
                            this.m_emLogicGateType = YtLogicGateType.YTALIKETRANSITGATE;
                            break;
                        }
                    case 9:
                        {
                            this.m_emLogicGateType = YtLogicGateType.YTDYNPRIANDGATE;
                            break;
                        }
                    case 10:
                        {
                            this.m_emLogicGateType = YtLogicGateType.YTDYNSEQANDGATE;
                            break;
                        }
                    case 11:
                        {
                            this.m_emLogicGateType = YtLogicGateType.YTDYNCOLDREPOGATE;
                            break;
                        }

                    case 12:
                        {
                            this.m_emLogicGateType = YtLogicGateType.YTDYNWARMREPOGATE;
                            break;
                        }

                    case 13:
                        {
                            this.m_emLogicGateType = YtLogicGateType.YTDYNHOTREPOGATE;
                            break;
                        }

                    default:
                        {
                            this.m_emLogicGateType = YtLogicGateType.YTANDGATE;
                            break;
                        }
                }

                // For YTFORBIDGATE and YTSEQANDGATE, both the trigger node name and the trigger
                // probability are required, and the probability must be in (0, 1).
                if (this.m_emLogicGateType == YtLogicGateType.YTFORBIDGATE || this.m_emLogicGateType == YtLogicGateType.YTSEQANDGATE || this.m_emLogicGateType == YtLogicGateType.YTDYNFUNCRELGATE)
                {
                    if (this.txConNodeName.Text == null)
                    {
                        System.Windows.Forms.MessageBox.Show("发生概率不能为空");
                        return;
                    }
                    if (this.txConNodeProb.Text != null)
                    {
                        sTemp = this.txConNodeName.Text;
                        iLen = sTemp.Length;
                        if (iLen == 0)
                        {
                            System.Windows.Forms.MessageBox.Show("触发条件不能为空");
                            return;
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("触发条件不能为空");
                        return;
                    }
                    if (this.txConNodeProb.Text != null)
                    {
                        sTemp = this.txConNodeProb.Text;
                        iLen = sTemp.Length;
                        if (iLen == 0)
                        {
                            System.Windows.Forms.MessageBox.Show("触发概率不能为空");
                            // break leaves the do/while without reaching Close, which has the same
                            // effect as return here.
                            break;
                        }

                        bRet = this.IfValidProb(sTemp);
                        if (!bRet)
                        {
                            System.Windows.Forms.MessageBox.Show("触发概率数据不正确！");
                            return;
                        }
                        this.m_dConNodeProb = Convert.ToDouble(sTemp);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("触发概率不能为空");
                        break;
                    }
                    this.m_sConNodeName = txConNodeName.Text;
                    this.m_dConNodeProb = Convert.ToDouble(this.txConNodeProb.Text);
                }
                else
                {
                    // An empty voting constant is accepted and leaves m_nDecConst unchanged. A
                    // non-empty one must be digits only and between 1 and 100: "0" and "101" are
                    // refused, while "3" is stored.
                    if (this.m_emLogicGateType == YtLogicGateType.YTDECGATE)
                    {
                        if (this.tbDecConst.Text != null)
                        {
                            sTemp = this.tbDecConst.Text;
                            iLen = sTemp.Length;
                            if (iLen > 0)
                            {
                                bRet = this.IfAllDightStr(sTemp);
                                if (bRet)
                                {
                                    iRet = Convert.ToInt32(sTemp);
                                    if (iRet <= 0)
                                    {
                                        System.Windows.Forms.MessageBox.Show("决策常数为大于0的整数！");
                                        return;
                                    }

                                    if (iRet > 100)
                                    {
                                        System.Windows.Forms.MessageBox.Show("决策常数不应过大！");
                                        return;
                                    }

                                    this.m_nDecConst = iRet;
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show("决策常数应该为正整数！");
                                    return;
                                }
                            }
                        }
                    }

                    else
                    {
                        // For the same-transfer gate the event takes the target node's name,
                        // matching the gate-change handler hiding tbName for index 7. Workspaces
                        // that are active, or whose caption matches the active tree name, then
                        // refresh their transfer target list with this name.
                        if (this.m_emLogicGateType == YtLogicGateType.YTTRANSITGATE)
                        {
                            this.m_sConNodeName = txConNodeName.Text;
                            iLen = this.m_sConNodeName.Length;
                            if (iLen == 0)
                            {
                                System.Windows.Forms.MessageBox.Show("转移门的目标结点不能为空！");
                                return;
                            }
                            this.m_sEventName = this.m_sConNodeName;
                            string sNowTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
                            foreach (WorkspaceForm workspaceInProject in ProjectInfo.Instance.workspaceList)
                            {
                                if (workspaceInProject.IsActivated || sNowTreeName == workspaceInProject.Text)
                                {
                                    workspaceInProject.RefreshTransitDstList(m_sConNodeName);
                                }
                            }
                        }
                        else
                        {
                            // The similar-transfer gate keeps the typed event name and only
                            // records and broadcasts the target.
                            if (this.m_emLogicGateType == YtLogicGateType.YTALIKETRANSITGATE)
                            {
                                this.m_sConNodeName = txConNodeName.Text;
                                iLen = this.m_sConNodeName.Length;
                                if (iLen == 0)
                                {
                                    System.Windows.Forms.MessageBox.Show("转移门的目标结点不能为空！");
                                    return;
                                }
                                string sNowTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
                                foreach (WorkspaceForm workspaceInProject in ProjectInfo.Instance.workspaceList)
                                {
                                    if (workspaceInProject.IsActivated || sNowTreeName == workspaceInProject.Text)
                                    {
                                        workspaceInProject.RefreshTransitDstList(m_sConNodeName);
                                    }
                                }
                            }
                        }
                    }
                }

                string sdata = "";

                // rbExpoFun and rbNormalFun are disabled in the designer and are checked only from
                // code, by the event-kind and tab handlers. This branch therefore follows the tab
                // or event kind last chosen, not a direct click.
                if (this.rbExpoFun.Checked)
                {
                    sdata = this.txHappenProb.Text;
                    iLen = sdata.Length;
                    // An empty value is accepted and skips every check in this block, including
                    // the warm-standby dormant checks nested inside.
                    if (iLen > 0)
                    {
                        if (this.m_nDataMode == 0)
                        {
                            if (sdata.Length > 0)
                            {
                                bRet = this.IfValidProb(sdata);
                                if (!bRet)
                                {
                                    System.Windows.Forms.MessageBox.Show("事件发生概率数据不正确！");
                                    return;
                                }
                                this.m_dProb = Convert.ToDouble(sdata);
                            }
                        }
                        else
                        {
                            if (sdata.Length > 0)
                            {
                                bRet = this.IfValidFaultRate(sdata);
                                if (!bRet)
                                {
                                    System.Windows.Forms.MessageBox.Show("事件故障率数据不正确！");
                                    return;
                                }
                                this.m_dProb = Convert.ToDouble(sdata);
                                this.m_dLamda = Convert.ToDouble(sdata);
                            }
                        }

                        // A warm-standby parent with existing siblings makes the dormant value
                        // mandatory and strictly below the active one. With an active rate of
                        // 0.002 and a dormant rate of 0.001, OK continues; a dormant 0.002 is
                        // refused.
                        if (this.m_nParentGateType == Constants.YT_GATE_WARMSTANDBY && this.m_nOldBrotherCount > 0)
                        {
                            sdata = this.txDormProb.Text;
                            iLen = sdata.Length;
                            if (this.m_nDataMode != 0)//故障率
                            {
                                if (iLen == 0)
                                {
                                    System.Windows.Forms.MessageBox.Show("温备件休眠态失效率不能为空！");
                                    return;
                                }
                                bRet = this.IfValidFaultRate(sdata);
                                if (!bRet)
                                {
                                    System.Windows.Forms.MessageBox.Show("休眠态失效率数据不正确！");
                                    return;
                                }
                                this.m_dDormLamda = Convert.ToDouble(sdata);
                                if (this.m_dDormLamda >= this.m_dLamda)
                                {
                                    System.Windows.Forms.MessageBox.Show("休眠态失效率要小于激活态失效概率！");
                                    return;
                                }
                            }
                            else if (this.m_nDataMode == 0)
                            {
                                if (iLen == 0)
                                {
                                    System.Windows.Forms.MessageBox.Show("温备件休眠态失效概率不能为空！");
                                    return;
                                }
                                bRet = this.IfValidProb(sdata);
                                if (!bRet)
                                {
                                    System.Windows.Forms.MessageBox.Show("休眠态失效概率数据不正确！");
                                    return;
                                }
                                this.m_dDormProb = Convert.ToDouble(sdata);
                                if (this.m_dDormProb >= m_dProb)
                                {
                                    System.Windows.Forms.MessageBox.Show("休眠态失效概率要小于激活态失效概率！");
                                    return;
                                }
                            }
                        }
                    }
                    m_nDistribteFun = 0;
                }
                else if (this.rbNormalFun.Checked)
                {
                    //正态分布  
                    sdata = this.tbLifeAverage.Text;
                    iLen = sdata.Length;
                    if (iLen > 0)
                    {
                        bRet = this.IfValidFaultRate(sdata);
                        if (!bRet)
                        {
                            System.Windows.Forms.MessageBox.Show("寿命均值数据不正确！");
                            return;
                        }
                        this.m_dLifeAverage = Convert.ToDouble(sdata);
                    }

                    sdata = this.tbLifeFangCha.Text;
                    iLen = sdata.Length;
                    if (iLen > 0)
                    {
                        bRet = this.IfValidFaultRate(sdata);
                        if (!bRet)
                        {
                            System.Windows.Forms.MessageBox.Show("寿命方差数据不正确！");
                            return;
                        }
                        this.m_dLifeFangCha = Convert.ToDouble(sdata);
                    }
                    //休眠态寿命均值、寿命方差  
                    if (this.m_nParentGateType == Constants.YT_GATE_WARMSTANDBY && this.m_nOldBrotherCount > 0)
                    {
                        sdata = tbLifeInSleepAverage.Text;
                        iLen = sdata.Length;
                        if (iLen > 0)
                        {
                            bRet = this.IfValidFaultRate(sdata);
                            if (!bRet)
                            {
                                System.Windows.Forms.MessageBox.Show("休眠态寿命均值数据不正确！");
                                return;
                            }
                            this.m_dLifeSleepAverage = Convert.ToDouble(sdata);
                            // An active mean still at its initial -1 skips this comparison.
                            // Otherwise the dormant mean must be at least the active one: with an
                            // active mean of 400, a dormant 300 is refused and 500 passes.
                            if (this.m_dLifeAverage >= 0 && this.m_dLifeSleepAverage < this.m_dLifeAverage)
                            {
                                System.Windows.Forms.MessageBox.Show("休眠态寿命均值要不小于激活态寿命均值！");
                                return;
                            }
                        }

                        sdata = this.tbLifeInSleepFangCha.Text;
                        iLen = sdata.Length;
                        if (iLen > 0)
                        {
                            bRet = this.IfValidFaultRate(sdata);
                            if (!bRet)
                            {
                                System.Windows.Forms.MessageBox.Show("休眠态寿命方差数据不正确！");
                                return;
                            }
                            this.m_dLifeSleepFangCha = Convert.ToDouble(sdata);
                        }
                    }

                    m_nDistribteFun = 1;
                }

                // Reached only after all checks pass. These two flags are the only marks of a
                // confirmed edit, since Cancel sets neither.
                this.m_bConfirmed = true;
                this.m_nFormState = 1;
                this.Close();
            }
            while (false);
        }

        /// <summary>
        /// Disposes the form directly instead of closing it, leaving m_bConfirmed and m_nFormState
        /// untouched.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Dispose();
        }

        /// <summary>
        /// Builds the gate list, then sets up the event-kind choices from m_nTreeEventCount,
        /// m_nParentGateType, m_nOldBrotherCount and m_nDataMode, so these must be set before the
        /// form is shown. Setting Checked or SelectedIndex here fires the change handlers, which do
        /// part of the setup.
        /// </summary>
        private void EventProp_Load(object sender, System.EventArgs e)
        {
            this.tbName.Text = this.m_sEventName;
            // The order of these fourteen items defines the indices 0 to 13 that btnOK_Click,
            // EventPropGateType_Change and btnSelNode_Click rely on.
            this.cbGateType.Items.Add("与门");
            this.cbGateType.Items.Add("或门");
            this.cbGateType.Items.Add("非门");
            this.cbGateType.Items.Add("异或门");
            this.cbGateType.Items.Add("禁门");
            this.cbGateType.Items.Add("顺序与门");
            this.cbGateType.Items.Add("表决门");
            this.cbGateType.Items.Add("相同转移门");
            this.cbGateType.Items.Add("相似转移门");
            this.cbGateType.Items.Add("（动态）优先与门");
            this.cbGateType.Items.Add("（动态）顺序相关门");
            this.cbGateType.Items.Add("（动态）冷备件门");
            this.cbGateType.Items.Add("（动态）温备件门");
            this.cbGateType.Items.Add("（动态）热备件门");

            // Fires EventPropGateType_Change for the AND gate, which hides every gate-specific
            // input.
            this.cbGateType.SelectedIndex = 0;
            //此处增加判断  
            if (m_nDataMode == 0)
            {
                lblHappenProb.Text = "失效概率：";
            }
            else
            {
                lblHappenProb.Text = "故障率：";
            }

            // A tree with no events yet can only get its top event, so every other kind is
            // disabled and the distribution inputs are hidden.
            if (this.m_nTreeEventCount == 0)
            {
                //当为顶事件时  
                radioTopEvent.Checked = true;
                radioBaseEvent.Enabled = false;
                radioBottomEvent.Enabled = false;
                rdUnKnown.Enabled = false;
                rdSonTree.Enabled = false;

                lblDistFun.Visible = false;
                rbExpoFun.Visible = false;
                rbNormalFun.Visible = false;
                tabFunSel.Visible = false;
                gbDistFun.Visible = false;
            }
            else if (m_nParentGateType == Constants.YT_GATE_SPARESPARE || m_nParentGateType == Constants.YT_GATE_HOTSTANDBY)
            {
                //冷、热备件  
                cbGateType.SelectedIndex = -1;
                // Checking the bottom-event button runs radioBottomEvent_CheckedChanged, which
                // clears the gate again and shows the distribution inputs. The subtree choice
                // stays enabled here but not under a warm-standby parent.
                radioBottomEvent.Checked = true;
                radioTopEvent.Enabled = false;
                radioBaseEvent.Enabled = false;
                radioBottomEvent.Enabled = true;
                rdUnKnown.Enabled = false;
                rdSonTree.Enabled = true;
                this.cbGateType.Enabled = false;
            }
            else if (m_nParentGateType == Constants.YT_GATE_WARMSTANDBY && m_nOldBrotherCount > 0)
            {
                //温备件  
                cbGateType.SelectedIndex = -1;
                radioBottomEvent.Checked = true;
                radioTopEvent.Enabled = false;
                radioBaseEvent.Enabled = false;
                radioBottomEvent.Enabled = true;
                rdSonTree.Enabled = false;
                rdUnKnown.Enabled = false;

                this.cbGateType.Enabled = false;

                if (m_nDataMode == 0)
                {
                    lblHappenProb.Text = "激活态失效概率：";
                    lblDormProb.Text = "休眠态失效概率：";
                }
                else
                {
                    lblHappenProb.Text = "激活态故障率：";
                    // In this branch only, the active-rate label is moved 35 pixels left next to
                    // its longer text.
                    lblHappenProb.Left = lblHappenProb.Left - 35;
                    lblDormProb.Text = "休眠态故障率：";
                }
                lblDormProb.Visible = true;
                txDormProb.Visible = true;
                tbLifeInSleepAverage.Visible = true;
                tbLifeInSleepFangCha.Visible = true;
                lblSleepAverage.Visible = true;
                lblSleepFangCha.Visible = true;

                // The dormant life mean and variance accept input only in data mode 2, the one
                // mode in which the normal-distribution tab can be selected.
                if (m_nDataMode == 2)
                {
                    tbLifeInSleepAverage.Enabled = true;
                    tbLifeInSleepFangCha.Enabled = true;
                }
                else
                {
                    tbLifeInSleepAverage.Enabled = false;
                    tbLifeInSleepFangCha.Enabled = false;
                }
            }
            else
            {
                //中间事件和基本事件  
                radioBaseEvent.Checked = true;
                radioTopEvent.Enabled = false;
                // Under a parent whose code is YT_GATE_FDEP, the intermediate kind is disabled and
                // the event is switched to a bottom event.
                if (m_nParentGateType == Constants.YT_GATE_FDEP)
                {
                    radioBaseEvent.Enabled = false;
                    radioBaseEvent.Checked = false;
                    radioBottomEvent.Checked = true;
                }
                radioBottomEvent.Enabled = true;
                rdUnKnown.Enabled = true;
            }

            tbName.Select();

            lblDistFun.Enabled = false;
        }

        /// <summary>
        /// Hides every gate-specific control and restores the name controls, then shows only the
        /// set for the new index. Indices 4 and 5 get the trigger name and probability, 6 gets the
        /// voting constant, and 7 and 8 get the target name with its picker button.
        /// </summary>
        private void EventPropGateType_Change(object sender, System.EventArgs e)
        {
            int iRet = cbGateType.SelectedIndex;

            txConNodeName.Visible = false;
            txConNodeProb.Visible = false;
            lbConName.Visible = false;
            lbConNodeProb.Visible = false;
            tbDecConst.Visible = false;
            lbDecConst.Visible = false;
            btnSelNode.Visible = false;

            // Re-enabled and shown on every change because the transfer gates disable it and the
            // same-transfer gate hides the name below.
            this.txConNodeName.Enabled = true;
            labelEventName.Visible = true;
            tbName.Visible = true;
            //顶事件  
            if (this.radioTopEvent.Checked)
            {
                // The selection goes back to the AND gate, so OK cannot map a refused index.
                if (iRet == 2 || iRet == 7 || iRet == 8)//非门、转移门和相似转移门  
                {
                    System.Windows.Forms.MessageBox.Show("顶事件不能选用非门、转移门！");
                    // Assigning the index re-enters this handler with 0, which rebuilds the
                    // control visibility for the AND gate before this call returns.
                    cbGateType.SelectedIndex = 0;
                    return;
                }
            }

            if (iRet == 4 || iRet == 5)//禁门 或 顺序与门  
            {
                txConNodeName.Visible = true;
                txConNodeProb.Visible = true;
                lbConName.Visible = true;
                lbConNodeProb.Visible = true;

                //焦点设置在截止事件文本控件中  

                txConNodeName.Select();
            }

            //表决  
            if (iRet == 6)
            {
                tbDecConst.Visible = true;
                lbDecConst.Visible = true;
                tbDecConst.Select();
            }

            //转移门  
            if (iRet == 7 || iRet == 8)
            {
                // The same-transfer gate hides the event name because OK replaces it with the
                // target name; the similar-transfer gate keeps it.
                if (iRet == 7)
                {
                    labelEventName.Visible = false;
                    tbName.Visible = false;
                }
                txConNodeName.Visible = true;
                // Disabled so the target can only be filled through btnSelNode_Click.
                this.txConNodeName.Enabled = false;
                lbConName.Visible = true;
                btnSelNode.Visible = true;
                lbConName.Text = "目标事件";
            }
        }

        /// <summary>
        /// CheckedChanged fires on both checking and unchecking, so this also runs when another
        /// kind replaces the intermediate event. It resets the gate to AND, which fires the
        /// gate-change handler, and hides the distribution inputs.
        /// </summary>
        private void radioBaseEvent_CheckedChanged(object sender, EventArgs e)
        {
            radioTopEvent.Checked = false;
            radioBaseEvent.Enabled = true;
            radioBottomEvent.Enabled = true;
            cbGateType.Enabled = true;
            cbGateType.SelectedIndex = 0;
            lblGate.Visible = true;
            cbGateType.Visible = true;

            lblDistFun.Visible = false;
            rbExpoFun.Visible = false;
            rbNormalFun.Visible = false;
            tabFunSel.Visible = false;
            gbDistFun.Visible = false;
        }

        /// <summary>
        /// The combo is cleared to -1, which btnOK_Click maps to the AND gate and which makes the
        /// gate-change handler hide the gate-specific inputs. The distribution inputs are then
        /// shown with the exponential tab and radio button selected.
        /// </summary>
        private void radioBottomEvent_CheckedChanged(object sender, EventArgs e)
        {
            radioTopEvent.Checked = false;
            radioBaseEvent.Enabled = true;
            radioBottomEvent.Enabled = true;
            cbGateType.Enabled = false;
            lblGate.Visible = false;
            cbGateType.Visible = false;
            cbGateType.SelectedIndex = -1;

            lblDistFun.Visible = true;
            rbExpoFun.Visible = true;
            rbNormalFun.Visible = true;
            tabFunSel.Visible = true;
            tabFunSel.SelectedIndex = 0;
            rbExpoFun.Checked = true;
            gbDistFun.Visible = true;
        }

        /// <summary>
        /// Same setup as radioBottomEvent_CheckedChanged, applied when the rdUnKnown kind changes
        /// state.
        /// </summary>
        private void rbUnKnown_CheckedChanged(object sender, EventArgs e)
        {
            radioTopEvent.Checked = false;
            radioBaseEvent.Enabled = true;
            radioBottomEvent.Enabled = true;
            cbGateType.Enabled = false;
            cbGateType.SelectedIndex = -1;
            lblGate.Visible = false;
            cbGateType.Visible = false;

            lblDistFun.Visible = true;
            rbExpoFun.Visible = true;
            rbNormalFun.Visible = true;
            tabFunSel.Visible = true;
            tabFunSel.SelectedIndex = 0;
            rbExpoFun.Checked = true;
            gbDistFun.Visible = true;
        }

        /// <summary>
        /// Index 7 picks a node with frmNodeTree. Any other index uses NodeTreeAndNameAliasForm at
        /// stage 0 and also takes its alias list; in practice that is 8, since the button is shown
        /// only for 7 and 8. Nothing changes when the picker closes without a selection.
        /// </summary>
        private void btnSelNode_Click(object sender, EventArgs e)
        {
            int iRet;
            iRet = this.cbGateType.SelectedIndex;
            if (iRet == 7)//转移门  
            {
                frmNodeTree frmTree = new frmNodeTree();
                frmTree.ShowDialog();
                if (frmTree.m_bSelNode)
                {
                    txConNodeName.Text = frmTree.m_sSelNodeName;
                    m_nSelNodeIndex = frmTree.m_nSelNodeIndex;
                }
            }
            //相似转移门  
            else
            {
                NodeTreeAndNameAliasForm frmTree = new NodeTreeAndNameAliasForm();
                frmTree.m_nStage = 0;
                frmTree.ShowDialog();
                if (frmTree.m_bSelNode)
                {
                    txConNodeName.Text = frmTree.m_sSelNodeName;
                    m_nSelNodeIndex = frmTree.m_nSelNodeIndex;
                    m_htAliasNameList = frmTree.m_htNameAliasList;
                }
            }
        }

        /// <summary>
        /// Only disables and clears the gate; unlike the bottom and rdUnKnown handlers, it leaves
        /// the visibility of the gate and distribution controls as it was.
        /// </summary>
        private void rdSonTree_CheckedChanged(object sender, EventArgs e)
        {
            radioTopEvent.Checked = false;
            radioBaseEvent.Enabled = true;
            radioBottomEvent.Enabled = true;
            rdUnKnown.Enabled = true;
            cbGateType.Enabled = false;
            cbGateType.SelectedIndex = -1;
        }

        /// <summary>
        /// Keeps the disabled distribution radio buttons in step with the tab, since btnOK_Click
        /// reads the radio buttons. Outside data mode 2 the normal tab is refused: resetting the
        /// index to 0 re-enters this handler and checks the exponential button.
        /// </summary>
        private void tabFunSel_onSelIndexChanged(object sender, EventArgs e)
        {
            int iIndex = tabFunSel.SelectedIndex;
            if (iIndex == 0)
            {//选中指数分布  
                rbExpoFun.Checked = true;
            }
            else if (iIndex == 1)
            {
                if (m_nDataMode != 2)
                {
                    System.Windows.Forms.MessageBox.Show("当前工程在创建时已将寿命分布函数设定为《全指数分布》,因此底事件的寿命分布不允许选用《正态分布》！");
                    tabFunSel.SelectedIndex = 0;
                    return;
                }
                //选中正态分布  
                rbNormalFun.Checked = true;
            }

        }

        /// <summary>
        /// Releases the designer container when disposing; btnCancel_Click reaches this path
        /// through Dispose().
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: creates and positions the controls and wires the Click, CheckedChanged,
        /// SelectedIndexChanged and Load handlers used above. rbExpoFun and rbNormalFun are created
        /// disabled, and the gate-specific and dormant-state controls start hidden until the
        /// handlers reveal them.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelEventName = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.radioTopEvent = new System.Windows.Forms.RadioButton();
            this.radioBaseEvent = new System.Windows.Forms.RadioButton();
            this.radioBottomEvent = new System.Windows.Forms.RadioButton();
            this.lblGate = new System.Windows.Forms.Label();
            this.cbGateType = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbNote = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lbConName = new System.Windows.Forms.Label();
            this.txConNodeName = new System.Windows.Forms.TextBox();
            this.txConNodeProb = new System.Windows.Forms.TextBox();
            this.lbConNodeProb = new System.Windows.Forms.Label();
            this.lbDecConst = new System.Windows.Forms.Label();
            this.tbDecConst = new System.Windows.Forms.TextBox();
            this.btnSelNode = new System.Windows.Forms.Button();
            this.rdSonTree = new System.Windows.Forms.RadioButton();
            this.rdUnKnown = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.rbNormalFun = new System.Windows.Forms.RadioButton();
            this.rbExpoFun = new System.Windows.Forms.RadioButton();
            this.tabFunSel = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.txHappenProb = new System.Windows.Forms.TextBox();
            this.lblHappenProb = new System.Windows.Forms.Label();
            this.txDormProb = new System.Windows.Forms.TextBox();
            this.lblDormProb = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tbLifeInSleepAverage = new System.Windows.Forms.TextBox();
            this.lblSleepAverage = new System.Windows.Forms.Label();
            this.tbLifeInSleepFangCha = new System.Windows.Forms.TextBox();
            this.lblSleepFangCha = new System.Windows.Forms.Label();
            this.tbLifeAverage = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbLifeFangCha = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.lblDistFun = new System.Windows.Forms.Label();
            this.gbDistFun = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabFunSel.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.gbDistFun.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelEventName
            // 
            this.labelEventName.AutoSize = true;
            this.labelEventName.Location = new System.Drawing.Point(62, 64);
            this.labelEventName.Name = "labelEventName";
            this.labelEventName.Size = new System.Drawing.Size(65, 12);
            this.labelEventName.TabIndex = 0;
            this.labelEventName.Text = "事件名称：";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(127, 61);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(416, 21);
            this.tbName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(61, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "事件类型：";
            // 
            // radioTopEvent
            // 
            this.radioTopEvent.AutoSize = true;
            this.radioTopEvent.Location = new System.Drawing.Point(127, 26);
            this.radioTopEvent.Name = "radioTopEvent";
            this.radioTopEvent.Size = new System.Drawing.Size(59, 16);
            this.radioTopEvent.TabIndex = 3;
            this.radioTopEvent.TabStop = true;
            this.radioTopEvent.Text = "顶事件";
            this.radioTopEvent.UseVisualStyleBackColor = true;
            // 
            // radioBaseEvent
            // 
            this.radioBaseEvent.AutoSize = true;
            this.radioBaseEvent.Location = new System.Drawing.Point(193, 26);
            this.radioBaseEvent.Name = "radioBaseEvent";
            this.radioBaseEvent.Size = new System.Drawing.Size(71, 16);
            this.radioBaseEvent.TabIndex = 4;
            this.radioBaseEvent.TabStop = true;
            this.radioBaseEvent.Text = "中间事件";
            this.radioBaseEvent.UseVisualStyleBackColor = true;
            this.radioBaseEvent.CheckedChanged += new System.EventHandler(this.radioBaseEvent_CheckedChanged);
            // 
            // radioBottomEvent
            // 
            this.radioBottomEvent.AutoSize = true;
            this.radioBottomEvent.Location = new System.Drawing.Point(275, 27);
            this.radioBottomEvent.Name = "radioBottomEvent";
            this.radioBottomEvent.Size = new System.Drawing.Size(71, 16);
            this.radioBottomEvent.TabIndex = 5;
            this.radioBottomEvent.TabStop = true;
            this.radioBottomEvent.Text = "基本事件";
            this.radioBottomEvent.UseVisualStyleBackColor = true;
            this.radioBottomEvent.CheckedChanged += new System.EventHandler(this.radioBottomEvent_CheckedChanged);
            // 
            // lblGate
            // 
            this.lblGate.AutoSize = true;
            this.lblGate.Location = new System.Drawing.Point(51, 202);
            this.lblGate.Name = "lblGate";
            this.lblGate.Size = new System.Drawing.Size(77, 12);
            this.lblGate.TabIndex = 7;
            this.lblGate.Text = "逻辑门类型：";
            // 
            // cbGateType
            // 
            this.cbGateType.FormattingEnabled = true;
            this.cbGateType.Location = new System.Drawing.Point(126, 199);
            this.cbGateType.Name = "cbGateType";
            this.cbGateType.Size = new System.Drawing.Size(207, 20);
            this.cbGateType.TabIndex = 8;
            this.cbGateType.SelectedIndexChanged += new System.EventHandler(this.EventPropGateType_Change);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(62, 98);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 11;
            this.label5.Text = "事件说明：";
            // 
            // tbNote
            // 
            this.tbNote.Location = new System.Drawing.Point(126, 98);
            this.tbNote.Multiline = true;
            this.tbNote.Name = "tbNote";
            this.tbNote.Size = new System.Drawing.Size(417, 87);
            this.tbNote.TabIndex = 12;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(470, 486);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(392, 486);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 15;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lbConName
            // 
            this.lbConName.AutoSize = true;
            this.lbConName.Location = new System.Drawing.Point(60, 229);
            this.lbConName.Name = "lbConName";
            this.lbConName.Size = new System.Drawing.Size(65, 12);
            this.lbConName.TabIndex = 18;
            this.lbConName.Text = "触发条件：";
            this.lbConName.Visible = false;
            // 
            // txConNodeName
            // 
            this.txConNodeName.Location = new System.Drawing.Point(125, 225);
            this.txConNodeName.Name = "txConNodeName";
            this.txConNodeName.Size = new System.Drawing.Size(416, 21);
            this.txConNodeName.TabIndex = 19;
            this.txConNodeName.Visible = false;
            // 
            // txConNodeProb
            // 
            this.txConNodeProb.Location = new System.Drawing.Point(126, 252);
            this.txConNodeProb.Name = "txConNodeProb";
            this.txConNodeProb.Size = new System.Drawing.Size(207, 21);
            this.txConNodeProb.TabIndex = 23;
            this.txConNodeProb.Visible = false;
            // 
            // lbConNodeProb
            // 
            this.lbConNodeProb.AutoSize = true;
            this.lbConNodeProb.Location = new System.Drawing.Point(60, 255);
            this.lbConNodeProb.Name = "lbConNodeProb";
            this.lbConNodeProb.Size = new System.Drawing.Size(65, 12);
            this.lbConNodeProb.TabIndex = 22;
            this.lbConNodeProb.Text = "触发概率：";
            this.lbConNodeProb.Visible = false;
            // 
            // lbDecConst
            // 
            this.lbDecConst.AutoSize = true;
            this.lbDecConst.Location = new System.Drawing.Point(340, 202);
            this.lbDecConst.Name = "lbDecConst";
            this.lbDecConst.Size = new System.Drawing.Size(65, 12);
            this.lbDecConst.TabIndex = 24;
            this.lbDecConst.Text = "表决常数：";
            this.lbDecConst.Visible = false;
            // 
            // tbDecConst
            // 
            this.tbDecConst.Location = new System.Drawing.Point(408, 198);
            this.tbDecConst.Name = "tbDecConst";
            this.tbDecConst.Size = new System.Drawing.Size(135, 21);
            this.tbDecConst.TabIndex = 25;
            this.tbDecConst.Visible = false;
            // 
            // btnSelNode
            // 
            this.btnSelNode.Font = new System.Drawing.Font("Humnst777 BlkCn BT", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelNode.Location = new System.Drawing.Point(543, 231);
            this.btnSelNode.Name = "btnSelNode";
            this.btnSelNode.Size = new System.Drawing.Size(26, 21);
            this.btnSelNode.TabIndex = 26;
            this.btnSelNode.Text = "...";
            this.btnSelNode.UseVisualStyleBackColor = true;
            this.btnSelNode.Visible = false;
            this.btnSelNode.Click += new System.EventHandler(this.btnSelNode_Click);
            // 
            // rdSonTree
            // 
            this.rdSonTree.AutoSize = true;
            this.rdSonTree.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rdSonTree.Location = new System.Drawing.Point(453, 27);
            this.rdSonTree.Name = "rdSonTree";
            this.rdSonTree.Size = new System.Drawing.Size(101, 16);
            this.rdSonTree.TabIndex = 27;
            this.rdSonTree.TabStop = true;
            this.rdSonTree.Text = "子树（扩展）";
            this.rdSonTree.UseVisualStyleBackColor = true;
            this.rdSonTree.CheckedChanged += new System.EventHandler(this.rdSonTree_CheckedChanged);
            // 
            // rdUnKnown
            // 
            this.rdUnKnown.AutoSize = true;
            this.rdUnKnown.Location = new System.Drawing.Point(353, 27);
            this.rdUnKnown.Name = "rdUnKnown";
            this.rdUnKnown.Size = new System.Drawing.Size(83, 16);
            this.rdUnKnown.TabIndex = 17;
            this.rdUnKnown.TabStop = true;
            this.rdUnKnown.Text = "未探明事件";
            this.rdUnKnown.UseVisualStyleBackColor = true;
            this.rdUnKnown.CheckedChanged += new System.EventHandler(this.rbUnKnown_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(325, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(44, 12);
            this.label3.TabIndex = 33;
            this.label3.Text = "底事件";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(414, 252);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(0, 12);
            this.label6.TabIndex = 36;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.pictureBox4.Location = new System.Drawing.Point(269, 47);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(173, 2);
            this.pictureBox4.TabIndex = 32;
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.pictureBox3.Location = new System.Drawing.Point(269, 18);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(173, 2);
            this.pictureBox3.TabIndex = 31;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.pictureBox2.Location = new System.Drawing.Point(440, 19);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(2, 28);
            this.pictureBox2.TabIndex = 30;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.pictureBox1.Location = new System.Drawing.Point(269, 19);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(2, 28);
            this.pictureBox1.TabIndex = 29;
            this.pictureBox1.TabStop = false;
            // 
            // rbNormalFun
            // 
            this.rbNormalFun.AutoSize = true;
            this.rbNormalFun.Enabled = false;
            this.rbNormalFun.Location = new System.Drawing.Point(108, 9);
            this.rbNormalFun.Name = "rbNormalFun";
            this.rbNormalFun.Size = new System.Drawing.Size(71, 16);
            this.rbNormalFun.TabIndex = 40;
            this.rbNormalFun.TabStop = true;
            this.rbNormalFun.Text = "正态分布";
            this.rbNormalFun.UseVisualStyleBackColor = true;
            // 
            // rbExpoFun
            // 
            this.rbExpoFun.AutoSize = true;
            this.rbExpoFun.Enabled = false;
            this.rbExpoFun.Location = new System.Drawing.Point(31, 10);
            this.rbExpoFun.Name = "rbExpoFun";
            this.rbExpoFun.Size = new System.Drawing.Size(71, 16);
            this.rbExpoFun.TabIndex = 39;
            this.rbExpoFun.TabStop = true;
            this.rbExpoFun.Text = "指数分布";
            this.rbExpoFun.UseVisualStyleBackColor = true;
            // 
            // tabFunSel
            // 
            this.tabFunSel.Controls.Add(this.tabPage1);
            this.tabFunSel.Controls.Add(this.tabPage2);
            this.tabFunSel.Location = new System.Drawing.Point(13, 311);
            this.tabFunSel.Name = "tabFunSel";
            this.tabFunSel.SelectedIndex = 0;
            this.tabFunSel.Size = new System.Drawing.Size(530, 147);
            this.tabFunSel.TabIndex = 38;
            this.tabFunSel.SelectedIndexChanged += new System.EventHandler(this.tabFunSel_onSelIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.txHappenProb);
            this.tabPage1.Controls.Add(this.lblHappenProb);
            this.tabPage1.Controls.Add(this.txDormProb);
            this.tabPage1.Controls.Add(this.lblDormProb);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(522, 121);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "指数分布数据";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // txHappenProb
            // 
            this.txHappenProb.Location = new System.Drawing.Point(112, 12);
            this.txHappenProb.Name = "txHappenProb";
            this.txHappenProb.Size = new System.Drawing.Size(215, 21);
            this.txHappenProb.TabIndex = 24;
            // 
            // lblHappenProb
            // 
            this.lblHappenProb.AutoSize = true;
            this.lblHappenProb.Location = new System.Drawing.Point(44, 12);
            this.lblHappenProb.Name = "lblHappenProb";
            this.lblHappenProb.Size = new System.Drawing.Size(65, 12);
            this.lblHappenProb.TabIndex = 23;
            this.lblHappenProb.Text = "发生概率：";
            // 
            // txDormProb
            // 
            this.txDormProb.Location = new System.Drawing.Point(111, 39);
            this.txDormProb.Name = "txDormProb";
            this.txDormProb.Size = new System.Drawing.Size(215, 21);
            this.txDormProb.TabIndex = 27;
            this.txDormProb.Visible = false;
            // 
            // lblDormProb
            // 
            this.lblDormProb.AutoSize = true;
            this.lblDormProb.Location = new System.Drawing.Point(7, 41);
            this.lblDormProb.Name = "lblDormProb";
            this.lblDormProb.Size = new System.Drawing.Size(101, 12);
            this.lblDormProb.TabIndex = 26;
            this.lblDormProb.Text = "休眠态失效概率：";
            this.lblDormProb.Visible = false;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.tbLifeInSleepAverage);
            this.tabPage2.Controls.Add(this.lblSleepAverage);
            this.tabPage2.Controls.Add(this.tbLifeInSleepFangCha);
            this.tabPage2.Controls.Add(this.lblSleepFangCha);
            this.tabPage2.Controls.Add(this.tbLifeAverage);
            this.tabPage2.Controls.Add(this.label7);
            this.tabPage2.Controls.Add(this.tbLifeFangCha);
            this.tabPage2.Controls.Add(this.label8);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(522, 121);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "正态分布数据";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tbLifeInSleepAverage
            // 
            this.tbLifeInSleepAverage.Location = new System.Drawing.Point(111, 64);
            this.tbLifeInSleepAverage.Name = "tbLifeInSleepAverage";
            this.tbLifeInSleepAverage.Size = new System.Drawing.Size(215, 21);
            this.tbLifeInSleepAverage.TabIndex = 33;
            this.tbLifeInSleepAverage.Visible = false;
            // 
            // lblSleepAverage
            // 
            this.lblSleepAverage.AutoSize = true;
            this.lblSleepAverage.Location = new System.Drawing.Point(10, 66);
            this.lblSleepAverage.Name = "lblSleepAverage";
            this.lblSleepAverage.Size = new System.Drawing.Size(101, 12);
            this.lblSleepAverage.TabIndex = 32;
            this.lblSleepAverage.Text = "休眠态寿命均值：";
            this.lblSleepAverage.Visible = false;
            // 
            // tbLifeInSleepFangCha
            // 
            this.tbLifeInSleepFangCha.Location = new System.Drawing.Point(110, 91);
            this.tbLifeInSleepFangCha.Name = "tbLifeInSleepFangCha";
            this.tbLifeInSleepFangCha.Size = new System.Drawing.Size(215, 21);
            this.tbLifeInSleepFangCha.TabIndex = 35;
            this.tbLifeInSleepFangCha.Visible = false;
            // 
            // lblSleepFangCha
            // 
            this.lblSleepFangCha.AutoSize = true;
            this.lblSleepFangCha.Location = new System.Drawing.Point(10, 95);
            this.lblSleepFangCha.Name = "lblSleepFangCha";
            this.lblSleepFangCha.Size = new System.Drawing.Size(101, 12);
            this.lblSleepFangCha.TabIndex = 34;
            this.lblSleepFangCha.Text = "休眠态寿命方差：";
            this.lblSleepFangCha.Visible = false;
            // 
            // tbLifeAverage
            // 
            this.tbLifeAverage.Location = new System.Drawing.Point(112, 9);
            this.tbLifeAverage.Name = "tbLifeAverage";
            this.tbLifeAverage.Size = new System.Drawing.Size(215, 21);
            this.tbLifeAverage.TabIndex = 29;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(46, 11);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 12);
            this.label7.TabIndex = 28;
            this.label7.Text = "寿命均值：";
            // 
            // tbLifeFangCha
            // 
            this.tbLifeFangCha.Location = new System.Drawing.Point(111, 36);
            this.tbLifeFangCha.Name = "tbLifeFangCha";
            this.tbLifeFangCha.Size = new System.Drawing.Size(215, 21);
            this.tbLifeFangCha.TabIndex = 31;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(46, 40);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 30;
            this.label8.Text = "寿命方差：";
            // 
            // lblDistFun
            // 
            this.lblDistFun.AutoSize = true;
            this.lblDistFun.Location = new System.Drawing.Point(15, 291);
            this.lblDistFun.Name = "lblDistFun";
            this.lblDistFun.Size = new System.Drawing.Size(113, 12);
            this.lblDistFun.TabIndex = 37;
            this.lblDistFun.Text = "当前寿命分布函数：";
            // 
            // gbDistFun
            // 
            this.gbDistFun.Controls.Add(this.rbNormalFun);
            this.gbDistFun.Controls.Add(this.rbExpoFun);
            this.gbDistFun.Location = new System.Drawing.Point(126, 279);
            this.gbDistFun.Name = "gbDistFun";
            this.gbDistFun.Size = new System.Drawing.Size(208, 33);
            this.gbDistFun.TabIndex = 41;
            this.gbDistFun.TabStop = false;
            // 
            // EventProp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(582, 513);
            this.Controls.Add(this.gbDistFun);
            this.Controls.Add(this.tabFunSel);
            this.Controls.Add(this.lblDistFun);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.rdUnKnown);
            this.Controls.Add(this.radioBottomEvent);
            this.Controls.Add(this.rdSonTree);
            this.Controls.Add(this.btnSelNode);
            this.Controls.Add(this.tbDecConst);
            this.Controls.Add(this.lbDecConst);
            this.Controls.Add(this.txConNodeProb);
            this.Controls.Add(this.lbConNodeProb);
            this.Controls.Add(this.txConNodeName);
            this.Controls.Add(this.lbConName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tbNote);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cbGateType);
            this.Controls.Add(this.lblGate);
            this.Controls.Add(this.radioBaseEvent);
            this.Controls.Add(this.radioTopEvent);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.labelEventName);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "EventProp";
            this.Text = "事件属性设置";
            this.Load += new System.EventHandler(this.EventProp_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabFunSel.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.gbDistFun.ResumeLayout(false);
            this.gbDistFun.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
