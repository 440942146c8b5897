/*
 * Shows a dialog that edits one graph node's name, tooltip and failure data, and leaves the
 * validated numbers in the public m_ fields; nothing in this form writes back to the node. Before
 * showing it, the caller assigns Node, m_nDataMode and m_bIfWspSparePart, because the Load handler
 * reads all three to choose the labels, property keys and visible boxes. The tab control holds two
 * pages: exponential inputs (one value plus a dormant value) and normal inputs
 * (LifeAverage/LifeFangCha plus dormant counterparts). The selected page keeps the disabled radio
 * buttons in step. On OK the name is checked first, then the active page's text is checked by
 * hand-written digit parsers and converted. Only then is m_bConfirmed set and the form closed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace pledit.CaseForm
{
    /// <summary>
    /// Summary description for NodeData.
    /// </summary>
    public class NodeData : System.Windows.Forms.Form
    {
        #region member variable defined
        
        /// <summary>
        /// Read only by the Load handler, which dereferences it without a null check, so Node must
        /// be assigned before the form is shown.
        /// </summary>
        private Alrerel.Graph.Node m_node;

        /// <summary>
        /// The -1 start value marks "not entered": btnOK_Click overwrites these only when the
        /// matching box is non-empty. The dormant-average check is skipped while m_dLifeAverage is
        /// still negative.
        /// </summary>
        public double m_dLifeAverage = -1;
        public double m_dLifeFangCha = -1;
        public double m_dLifeSleepAverage = -1;
        public double m_dLifeSleepFangCha = -1;
        
        //是否确认了
        public bool m_bConfirmed;
        
        //是否温备件
        public bool m_bIfWspSparePart;

        //数据模式，取值分别为0和1
        public int m_nDataMode;

        //发生概率
        public double m_dProb;

        //寿命分布方式，为"0”则为指数分布，为“1”则为正态分布
        public int m_nDistributeFun;

        //激活态故障率数据
        public double m_dLamda;
        
        //休眠态故障率数据
        public double m_dDormLamda;

        //休眠概率
        public double m_dDormProb;

        #endregion

        #region some win components

        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.Button buttonCancel;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.TextBox textBoxName;
        internal System.Windows.Forms.Label label_prob;
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.TextBox tbProb;
        internal System.Windows.Forms.TextBox TextBoxComment;
        private Button btnOK;
        /// <summary>
        /// Shared by both data modes: it holds the dormant probability when m_nDataMode is 0 and
        /// the dormant rate otherwise. It stays hidden unless the node is a spare part.
        /// </summary>
        internal TextBox txDormProb;
        internal Label labelDormProb;
        internal Label lblDistributeFun;
        /// <summary>
        /// Page 0 holds the exponential inputs and page 1 the normal inputs. Its
        /// SelectedIndexChanged handler keeps rbExpoFun/rbNormalFun matching the page.
        /// </summary>
        private TabControl tabFunSel;
        private TabPage tabPage1;
        private TabPage tabPage2;
        internal TextBox tbLifeAverage;
        internal Label lblLifeAverage;
        internal TextBox tbLifeFangCha;
        internal Label lblLifeFangCha;
        internal TextBox tbDormLifeAverage;
        internal Label lblSleepAverage;
        internal TextBox tbDormLifeFangCha;
        internal Label lblSleepFangCha;
        /// <summary>
        /// Disabled in the designer, so only code checks it. btnOK_Click reads these two buttons,
        /// not the tab, to decide which page to validate.
        /// </summary>
        private RadioButton rbExpoFun;
        private RadioButton rbNormalFun;

        #endregion

        #region method defined

        /// <summary>
        /// Only builds the controls; node data is filled in later by NodeData_Load, once the form
        /// loads.
        /// </summary>
        public NodeData()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
        /// The setter only stores the reference, so a node assigned after Load has run is not
        /// shown.
        /// </summary>
        internal Alrerel.Graph.Node Node
        {
            get
            {
                return m_node;
            }
            set
            {
                m_node = value;
            }
        }

        /// <summary>
        /// Pie and UpArrow shapes get only the name and comment boxes. Other shapes read
        /// DistributeFun and fill either the exponential or the normal page. The page's labels are
        /// switched to active/dormant wording for spare parts.
        /// </summary>
        private void NodeData_Load(object sender, System.EventArgs e)
        {
            string sLamdaString = "";
            string sDormLamdaString = "";

            // The cast throws if the node's Text value is a non-string object.
            textBoxName.Text = (string)m_node.Properties["Text"].Value;
            TextBoxComment.Text = (string)m_node.Properties["Tooltip"].Value;
            // Hiding tabFunSel also hides tbProb, which lives on its first page; the separate hide
            // of tbProb and label_prob is redundant but harmless.
            if (m_node.Shape.Style == Alrerel.Graph.ShapeStyle.Pie ||
                m_node.Shape.Style == Alrerel.Graph.ShapeStyle.UpArrow)
            {
                tbProb.Visible = false;
                label_prob.Visible = false;

                this.lblDistributeFun.Visible = false;
                this.rbExpoFun.Visible = false;
                this.rbNormalFun.Visible = false;
                this.tabFunSel.Visible = false;
            }
            else
            {
                this.lblDistributeFun.Visible = true;
                this.rbExpoFun.Visible = true;
                this.rbNormalFun.Visible = true;
                this.tabFunSel.Visible = true;

                // Convert.ToString turns a null value into an empty string, so the length test
                // below guards the conversion. A non-numeric string would still throw
                // FormatException.
                string s = System.Convert.ToString(m_node.Properties["DistributeFun"].Value);
                int nLen = s.Length;

                // An empty DistributeFun keeps whatever m_nDistributeFun already holds, which is 0
                // unless the caller set it.
                if (nLen > 0)
                {
                    m_nDistributeFun = System.Convert.ToInt16(s);
                }
                // Any value other than 0 or 1 leaves the tabs at their designer default and
                // neither radio button checked.
                if (m_nDistributeFun == 0)
                {
                    this.tabFunSel.SelectedIndex = 0;
                    // Data mode 0 shows the node's "Prob" value as a failure probability; any
                    // other mode shows "Lamda" as a failure rate. The dormant box follows the same
                    // split ("DormProb" vs "DormLamda").
                    if (m_nDataMode == 0)
                    {
                        label_prob.Text = "失效概率：";

                        tbProb.Text = System.Convert.ToString(m_node.Properties["Prob"].Value);
                        // The dormant box and label are hidden by the designer and are revealed
                        // only here, for spare parts.
                        if (m_bIfWspSparePart)
                        {
                            this.label_prob.Text = "激活态失效概率：";
                            this.labelDormProb.Text = "休眠态失效概率：";
                            sLamdaString = System.Convert.ToString(m_node.Properties["DormProb"].Value);
                            txDormProb.Text = sLamdaString;
                            txDormProb.Visible = true;
                            labelDormProb.Visible = true;
                        }
                    }
                    else
                    {
                        label_prob.Text = "故障率：";
                        tbProb.Text = System.Convert.ToString(m_node.Properties["Lamda"].Value);
                        if (m_bIfWspSparePart)
                        {
                            this.label_prob.Text = "激活态失效率：";
                            this.labelDormProb.Text = "休眠态失效率：";
                            sDormLamdaString = System.Convert.ToString(m_node.Properties["DormLamda"].Value);
                            txDormProb.Text = sDormLamdaString;
                            txDormProb.Visible = true;
                            labelDormProb.Visible = true;
                        }
                    }

                    this.rbExpoFun.Checked = true;
                }
                else if (m_nDistributeFun == 1)
                {
                    // Setting page 1 raises tabFunSeq_onSelIndexChanged. With m_nDataMode 0, that
                    // handler shows a warning and switches back to page 0.
                    this.tabFunSel.SelectedIndex = 1;
                    this.rbNormalFun.Checked = true;

                    // The normal page's values come from LifeAverage and LifeFangCha; the dormant
                    // pair is read only for spare parts.
                    tbLifeAverage.Text = System.Convert.ToString(m_node.Properties["LifeAverage"].Value);
                    tbLifeFangCha.Text = System.Convert.ToString(m_node.Properties["LifeFangCha"].Value);
                    if (m_bIfWspSparePart)
                    {
                        this.lblLifeAverage.Text = "激活态寿命均值";
                        this.lblLifeFangCha.Text = "激活态寿命方差";
                        this.lblSleepAverage.Text = "休眠态寿命均值";
                        this.lblSleepFangCha.Text = "休眠态寿命方差";
                        tbDormLifeAverage.Visible = true;
                        lblSleepAverage.Visible = true;
                        tbDormLifeFangCha.Visible = true;
                        lblSleepFangCha.Visible = true;

                        tbDormLifeAverage.Text = System.Convert.ToString(m_node.Properties["DormLifeAverage"].Value);
                        tbDormLifeFangCha.Text = System.Convert.ToString(m_node.Properties["DormLifeFangCha"].Value);                     
                    }
                }
            }            
        }

        /// <summary>
        /// True when every character is an ASCII digit and there is no '.'. "12" gives true, while
        /// "1.2" and "-3" give false. An empty string gives true because the loop never runs; the
        /// parsers below rely on this, so "0." passes as "0" plus "".
        /// </summary>
        private bool IfAllDightStr(string sInfo)
        {
            bool bTrue = true;
            char a = '1';
            int nIndexDot = -1;

            nIndexDot = sInfo.IndexOf('.');
            if (nIndexDot < 0)
            {
                int nLen = sInfo.Length;
                int i;
                for (i = 0; i < nLen; i++)
                {
                    a = sInfo[i];
                    if (a < '0' || a > '9')
                    {
                        bTrue = false;
                    }
                }

            }
            else
            {
                bTrue = false;
            }
            
            return bTrue;
        }

        /// <summary>
        /// Accepts either "digits.digits" or a mantissa, an uppercase 'E' and an optionally
        /// '-'-signed integer exponent, and then requires the parsed value to be strictly between 0
        /// and 1. "0.5" → true; "5E-3" → s3 "5", s4 "3" → 0.005 → true; ".5" and "1" → false;
        /// "5e-3" → false, since lowercase 'e' is not searched for and no dot is found.
        /// </summary>
        private bool IfValidProb(string sInfo)
        {
            bool bTrue = false;
            int nIndexDot = -1;
            int nLen = sInfo.Length;
            bool bTrue1 = true;
            string s1 = "";
            string s2 = "";
            string s3 = "";
            string s4 = "";
            double dblProb = 0;

            nIndexDot = sInfo.IndexOf('E');
            // Only an 'E' after the first character counts; a leading 'E' falls through to the
            // plain-decimal branch.
            if (nIndexDot > 0)
            {
                s4 = sInfo.Substring(nIndexDot + 1, nLen - nIndexDot - 1);
                s3 = sInfo.Substring(0, nIndexDot);
                nIndexDot = s3.IndexOf('.');
                // The mantissa's dot must also come after its first character; otherwise the whole
                // mantissa must be digits.
                if (nIndexDot > 0)
                {
                    int nLen1 = s3.Length;
                    s1 = s3.Substring(0, nIndexDot);
                    s2 = s3.Substring(nIndexDot + 1, nLen1 - nIndexDot - 1);
                    bTrue1 = IfAllDightStr(s1);
                    if (bTrue1)
                    {
                        bTrue1 = IfAllDightStr(s2);
                        if (bTrue1)
                        {
                            nLen = s4.Length;
                            if (nLen > 0)
                            { 
                                if (s4[0] =='-')
                                {
                                    s4 = s4.Substring(1,nLen -1);
                                }
                                // After one leading '-' is dropped, the exponent must still be
                                // non-empty digits, so "5E-" and "5E+3" fail here.
                                bTrue1 = s4.Length > 0 && IfAllDightStr(s4);
                                if (bTrue1)
                                { 
                                    dblProb = System.Convert.ToDouble(sInfo);
                                    // Both bounds are exclusive, so "0.0", "1.0" and "1E0" are
                                    // rejected.
                                    if (dblProb > 0 && dblProb < 1)
                                    {
                                        bTrue = true;
                                    }
                                }
                            }
                            else
                            {
                                bTrue = false;
                            }
                        }
                        else
                        { 
                            bTrue = false;
                        }
                    }
                    else
                    { 
                        bTrue = false;
                    }
                }
                else
                {
                    bTrue1 = IfAllDightStr(s3);
                    if (bTrue1)
                    {
                        nLen = s4.Length;
                        if (nLen > 0)
                        {
                            if (s4[0] == '-')
                            {
                                s4 = s4.Substring(1, nLen - 1);
                            }
                            bTrue1 = s4.Length > 0 && IfAllDightStr(s4);
                            if (bTrue1)
                            {
                                dblProb = System.Convert.ToDouble(sInfo);
                                if (dblProb > 0 && dblProb < 1)
                                {
                                    bTrue = true;
                                }
                            }
                        }
                        else
                        {
                            bTrue = false;
                        }
                    }
                }

            }
            else
            {
                // Without an exponent a dot is mandatory, so bare integers never pass this
                // validator.
                nIndexDot = sInfo.IndexOf('.');
                if (nIndexDot > 0)
                {
                    s1 = sInfo.Substring(0, nIndexDot);
                    s2 = sInfo.Substring(nIndexDot + 1, nLen - nIndexDot - 1);
                    bTrue1 = IfAllDightStr(s1);
                    if (bTrue1)
                    {
                        bTrue1 = IfAllDightStr(s2);
                        if (bTrue1)
                        {                        
                            dblProb = System.Convert.ToDouble(sInfo);
                            if (dblProb > 0 && dblProb < 1)
                            {
                                bTrue = true;
                            }
                        }
                    }
                }
                else
                {
                    bTrue = false;
                }
            }
            

            return bTrue;
        }

        /// <summary>
        /// Checks tbProb with IfValidProb in both data modes and does nothing when the box is
        /// empty. Only a valid value in data mode 0 closes the form; in other modes the form stays
        /// open either way.
        /// </summary>
        private void buttonConfirm_Click(object sender, System.EventArgs e)
        {
            string s = tbProb.Text;
            int nLen = s.Length;
            if (nLen > 0)
            {
                if (m_nDataMode == 0)
                {
                    bool bIfValidProb = IfValidProb(s);
                    if (!bIfValidProb)
                    {
                        MessageBox.Show("发生概率数据应该是0到1之间的小数！");
                        m_bConfirmed = true;
                    }
                    else
                    {
                        m_bConfirmed = true;
                        Close();
                    }
                }
                else
                {
                    bool bIfValid = IfValidProb(s);
                    if (!bIfValid)
                    {
                        MessageBox.Show("故障率数据应该是数字！");
                        m_bConfirmed = true;
                    }
                    else
                    {
                        m_bConfirmed = true;
                    }
                }
            }
        }

        /// <summary>
        /// The button's DialogResult of Cancel, set in InitializeComponent, dismisses a modally
        /// shown dialog. m_bConfirmed keeps its previous value.
        /// </summary>
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {

        }


        //校验是否可以作为事件节点的名字
        private int CheckEventName(string sName)
        {
            // Returns 0 for an acceptable name, otherwise a code from 1 to 6 for the first failed
            // check in this order: empty, '[' or ']', '@', '$', '!', '~'. Every failure also shows
            // a message. "a$b!" returns 4 because '$' is tested before '!'.
            int nRetCode = 0;
            int nLen;
            int nIndex;
            nLen = sName.Length;
            if (nLen == 0)
            {
                MessageBox.Show("事件名称不能为空！");
                nRetCode = 1;

            }
            else
            {
                // Both brackets share code 2.
                nIndex = sName.IndexOfAny(new char[] { '[', ']' });
                if (nIndex >= 0)
                {
                    MessageBox.Show("事件名称中不能包含[,],@,$,!,~等特殊字符！");
                    nRetCode = 2;
                }
                else
                {
                    nIndex = sName.IndexOf('@');
                    if (nIndex >= 0)
                    {
                        MessageBox.Show("事件名称中不能包含[,],@,$,!,~等特殊字符！");
                        nRetCode = 3;
                    }
                    else
                    {
                        nIndex = sName.IndexOf('$');
                        if (nIndex >= 0)
                        {
                            MessageBox.Show("事件名称中不能包含[,],@,$,!,~等特殊字符！");
                            nRetCode = 4;
                        }
                        else
                        {
                            nIndex = sName.IndexOf('!');
                            if (nIndex >= 0)
                            {
                                MessageBox.Show("事件名称中不能包含[,],@,$,!,~等特殊字符！");
                                nRetCode = 5;
                            }
                            else
                            {
                                nIndex = sName.IndexOf('~');
                                if (nIndex >= 0)
                                {
                                    MessageBox.Show("事件名称中不能包含[,],@,$,!,~等特殊字符！");
                                    nRetCode = 6;
                                }
                            }
                        }
                    }
                }
            }

            return nRetCode;
        }

        /// <summary>
        /// Uses the same grammar as IfValidProb but has no range check, and it also accepts a bare
        /// integer. "3", "0.002", "0" and "2E-4" pass; "-1" and "1,5" fail. An empty string returns
        /// true through IfAllDightStr, so callers test for empty text first.
        /// </summary>
        private bool IfValidFaultRate(string sInfo)
        {
            bool bTrue = false;
            int nIndexDot = -1;
            int nLen = sInfo.Length;
            bool bTrue1 = true;
            string s1 = "";
            string s2 = "";
            string s3 = "";
            string s4 = "";

            nIndexDot = sInfo.IndexOf('E');
            // A mantissa that starts with 'E' is not treated as exponent form and falls through to
            // the decimal branch.
            if (nIndexDot > 0)
            {
                s4 = sInfo.Substring(nIndexDot + 1, nLen - nIndexDot - 1);
                s3 = sInfo.Substring(0, nIndexDot);
                nIndexDot = s3.IndexOf('.');
                if (nIndexDot > 0)
                {                 
                    s1 = s3.Substring(0, nIndexDot);
                    nLen = s3.Length;
                    s2 = s3.Substring(nIndexDot + 1, nLen - nIndexDot - 1);
                    bTrue1 = IfAllDightStr(s1);
                    if (bTrue1)
                    {
                        bTrue1 = IfAllDightStr(s2);
                        if (bTrue1)
                        {
                            nLen = s4.Length;
                            if (nLen > 0)
                            {
                                if (s4[0] == '-')
                                {
                                    s4 = s4.Substring(1, nLen - 1);
                                }
                                // A single '-' is allowed only at the start of the exponent; the
                                // mantissa itself never takes a sign, so rates can't be negative.
                                bTrue = s4.Length > 0 && IfAllDightStr(s4);

                            }
                            else
                            {
                                bTrue = false;
                            }
                        }
                        else
                        {
                            bTrue = false;
                        }
                    }
                    else
                    {
                        bTrue = false;
                    }
                }
                else
                {
                    bTrue1 = IfAllDightStr(s3);
                    if (bTrue1)
                    {
                        nLen = s4.Length;
                        if (nLen > 0)
                        {
                            if (s4[0] == '-')
                            {
                                s4 = s4.Substring(1, nLen - 1);
                            }
                            bTrue = s4.Length > 0 && IfAllDightStr(s4);
                        }
                        else
                        {
                            bTrue = false;
                        }
                    }
                }

            }
            else
            {
                nIndexDot = sInfo.IndexOf('.');
                if (nIndexDot > 0)
                {
                    s1 = sInfo.Substring(0, nIndexDot);
                    s2 = sInfo.Substring(nIndexDot + 1, nLen - nIndexDot - 1);
                    bTrue1 = IfAllDightStr(s1);
                    if (bTrue1)
                    {
                        bTrue = IfAllDightStr(s2);

                    }
                    else
                    {
                        bTrue = false;
                    }
                }
                else
                {
                    // No 'E' and no dot after the first character: the whole string must be
                    // digits. ".5" fails here because of its dot.
                    bTrue = IfAllDightStr(sInfo);
                }
            }

            return bTrue;
        }

        /// <summary>
        /// Runs the name check, then validates the page chosen by the radio buttons. Any failure
        /// shows a message and returns with the form still open. Fields parsed before a later
        /// failure keep their new values.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            string s = tbProb.Text;
            int nLen = s.Length;
            string sEventName = textBoxName.Text;

            int iRetCode = CheckEventName(sEventName);
            if (iRetCode == 0)
            {
                //OK
                string s1="";
                bool bProb=false;
                // If tbProb is empty, the exponential branch skips all value and dormant checks
                // but still records m_nDistributeFun 0 and closes.
                if (this.rbExpoFun.Checked == true)
                {
                    s1 = tbProb.Text;
                    nLen = s1.Length;
                    if (nLen > 0)
                    {
                        if (s1.Length > 0)
                        {
                            // Data mode 0 stores a probability in m_dProb; other modes store a
                            // rate in m_dLamda.
                            if (m_nDataMode == 0)
                            {
                                bProb = IfValidProb(s1);
                                if (!bProb)
                                {
                                    MessageBox.Show("事件发生概率数据不正确！");
                                    return;
                                }
                                else
                                {
                                    m_dProb = System.Convert.ToDouble(s1);
                                }
                            }
                            else
                            {
                                bProb = IfValidFaultRate(s1);
                                if (!bProb)
                                {
                                    MessageBox.Show("事件故障率数据不正确！");
                                    return;
                                }
                                else
                                {
                                    m_dLamda = System.Convert.ToDouble(s1);
                                }
                            }
                            // A spare part's dormant value is mandatory, must pass the mode's
                            // validator and must be strictly below the active value just parsed.
                            // In rate mode, an active 0.002 with dormant 0.001 passes, while a
                            // dormant 0.002 is rejected.
                            if (m_bIfWspSparePart)
                            {
                                s1 = txDormProb.Text;
                                nLen = s1.Length;
                                if (m_nDataMode != 0)
                                {
                                    if (nLen == 0)
                                    {
                                        MessageBox.Show("温备件休眠态失效率不能为空！");
                                        return;
                                    }
                                    bProb = IfValidFaultRate(s1);
                                    if (!bProb)
                                    {
                                        MessageBox.Show("休眠态失效率数据不正确！");
                                        return;
                                    }
                                    else
                                    {
                                        m_dDormLamda = System.Convert.ToDouble(s1);
                                        if (m_dDormLamda >= m_dLamda)
                                        {
                                            MessageBox.Show("休眠态失效率要小于激活态失效概率！");
                                            return;
                                        }
                                    }
                                }
                                else if (m_nDataMode == 0)
                                {
                                    if (nLen == 0)
                                    {
                                        MessageBox.Show("温备件休眠态失效概率不能为空！");
                                        return;
                                    }
                                    bProb = IfValidProb(s1);
                                    if (!bProb)
                                    {
                                        MessageBox.Show("休眠态失效概率数据不正确！");
                                        return;
                                    }
                                    else
                                    {
                                        m_dDormProb = System.Convert.ToDouble(s1);
                                        if (m_dDormProb >= m_dProb)
                                        {
                                            MessageBox.Show("休眠态失效概率要小于激活态失效概率！");
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    m_nDistributeFun = 0;
                }
                else if (this.rbNormalFun.Checked == true)
                {
                    // Blank normal-page boxes are skipped, leaving their fields at earlier values
                    // (-1 at first). Filled boxes use the fault-rate grammar, so any non-negative
                    // number is allowed.
                    s1 = tbLifeAverage.Text;
                    nLen = s1.Length;
                    if (nLen > 0)
                    {
                        bProb = IfValidFaultRate(s1);
                        if (!bProb)
                        {
                            MessageBox.Show("寿命均值数据不正确！");
                            return;
                        }
                        else
                        {
                            m_dLifeAverage = System.Convert.ToDouble(s1);
                        }
                    }

                    s1 = tbLifeFangCha.Text;
                    nLen = s1.Length;
                    if (nLen > 0)
                    {
                        bProb = IfValidFaultRate(s1);
                        if (!bProb)
                        {
                            MessageBox.Show("寿命方差数据不正确！");
                            return;
                        }
                        else
                        {
                            m_dLifeFangCha = System.Convert.ToDouble(s1);
                        }
                    }

                    if (m_bIfWspSparePart)
                    {
                        s1 = tbDormLifeAverage.Text;
                        nLen = s1.Length;
                        if (nLen > 0)
                        {
                            bProb = IfValidFaultRate(s1);
                            if (!bProb)
                            {
                                MessageBox.Show("休眠态寿命均值数据不正确！");
                                return;
                            }
                            else
                            {
                                m_dLifeSleepAverage = System.Convert.ToDouble(s1);
                                // The dormant average is compared only when an active average is
                                // known. It must not be smaller, which is the reverse of the
                                // exponential rule: active 1000 with dormant 800 is rejected, 1200
                                // passes.
                                if (m_dLifeAverage >= 0)
                                {
                                    if (m_dLifeSleepAverage < m_dLifeAverage)
                                    {
                                        MessageBox.Show("休眠态寿命均值要不小于激活态寿命均值！");
                                        return;
                                    }
                                }
                            }
                        }

                        s1 = tbDormLifeFangCha.Text;
                        nLen = s1.Length;
                        if (nLen > 0)
                        {
                            bProb = IfValidFaultRate(s1);
                            if (!bProb)
                            {
                                MessageBox.Show("休眠态寿命方差数据不正确！");
                                return;
                            }
                            else
                            {
                                m_dLifeSleepFangCha = System.Convert.ToDouble(s1);
                            }
                        }
                    }

                    m_nDistributeFun = 1;
                }                
            }
            else
            {
                // CheckEventName has already shown the reason, so the dialog simply stays open.
                return;
            }
            // Reached only after the name and the active page's values pass every check.
            m_bConfirmed = true;
            Close();
        }

        private void tabFunSeq_onIndexChanged(object sender, System.EventArgs e)
        {
            int nSelIndex = this.tabFunSel.TabIndex;
            if (nSelIndex == 0)
            {
                this.rbExpoFun.Checked = true;
            }
            else if (nSelIndex == 1)
            {
                this.rbNormalFun.Checked = true;
            }
        }

        /// <summary>
        /// Keeps the radio buttons matching the visible page. Page 1 is refused in data mode 0:
        /// after the message, resetting SelectedIndex to 0 re-enters this handler, which checks
        /// rbExpoFun.
        /// </summary>
        private void tabFunSeq_onSelIndexChanged(object sender, System.EventArgs e)
        {
            int n = this.tabFunSel.SelectedIndex;
            if (n == 0)
            {
                this.rbExpoFun.Checked = true;
            }
            else if (n == 1)
            {
                if (m_nDataMode == 0)
                {
                    MessageBox.Show("当前工程在创建时已将寿命分布函数设定为《全指数分布》,因此底事件的寿命分布不允许选用《正态分布》！");
                    this.tabFunSel.SelectedIndex = 0;
                    return;
                }
                else
                {
                    this.rbNormalFun.Checked = true;
                }
            }
        }
        #endregion

        #region win defined

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
            // Owned components are released only on an explicit Dispose, not during finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.buttonCancel = new System.Windows.Forms.Button();
            this.Label1 = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.label_prob = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbProb = new System.Windows.Forms.TextBox();
            this.TextBoxComment = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.txDormProb = new System.Windows.Forms.TextBox();
            this.labelDormProb = new System.Windows.Forms.Label();
            this.lblDistributeFun = new System.Windows.Forms.Label();
            this.tabFunSel = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tbDormLifeAverage = new System.Windows.Forms.TextBox();
            this.lblSleepAverage = new System.Windows.Forms.Label();
            this.tbDormLifeFangCha = new System.Windows.Forms.TextBox();
            this.lblSleepFangCha = new System.Windows.Forms.Label();
            this.tbLifeAverage = new System.Windows.Forms.TextBox();
            this.lblLifeAverage = new System.Windows.Forms.Label();
            this.tbLifeFangCha = new System.Windows.Forms.TextBox();
            this.lblLifeFangCha = new System.Windows.Forms.Label();
            this.rbExpoFun = new System.Windows.Forms.RadioButton();
            this.rbNormalFun = new System.Windows.Forms.RadioButton();
            this.tabFunSel.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(264, 315);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 21);
            this.buttonCancel.TabIndex = 19;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.Location = new System.Drawing.Point(81, 63);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(41, 12);
            this.Label1.TabIndex = 22;
            this.Label1.Text = "说明：";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(129, 22);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(215, 21);
            this.textBoxName.TabIndex = 17;
            // 
            // label_prob
            // 
            this.label_prob.AutoSize = true;
            this.label_prob.Location = new System.Drawing.Point(47, 12);
            this.label_prob.Name = "label_prob";
            this.label_prob.Size = new System.Drawing.Size(65, 12);
            this.label_prob.TabIndex = 23;
            this.label_prob.Text = "发生概率：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(58, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 20;
            this.label2.Text = "事件名称：";
            // 
            // tbProb
            // 
            this.tbProb.Location = new System.Drawing.Point(118, 12);
            this.tbProb.Name = "tbProb";
            this.tbProb.Size = new System.Drawing.Size(215, 21);
            this.tbProb.TabIndex = 24;
            // 
            // TextBoxComment
            // 
            this.TextBoxComment.Location = new System.Drawing.Point(129, 63);
            this.TextBoxComment.Multiline = true;
            this.TextBoxComment.Name = "TextBoxComment";
            this.TextBoxComment.Size = new System.Drawing.Size(213, 63);
            this.TextBoxComment.TabIndex = 21;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(183, 313);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 25;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txDormProb
            // 
            this.txDormProb.Location = new System.Drawing.Point(117, 39);
            this.txDormProb.Name = "txDormProb";
            this.txDormProb.Size = new System.Drawing.Size(215, 21);
            this.txDormProb.TabIndex = 27;
            this.txDormProb.Visible = false;
            // 
            // labelDormProb
            // 
            this.labelDormProb.AutoSize = true;
            this.labelDormProb.Location = new System.Drawing.Point(10, 41);
            this.labelDormProb.Name = "labelDormProb";
            this.labelDormProb.Size = new System.Drawing.Size(101, 12);
            this.labelDormProb.TabIndex = 26;
            this.labelDormProb.Text = "休眠态失效概率：";
            this.labelDormProb.Visible = false;
            // 
            // lblDistributeFun
            // 
            this.lblDistributeFun.AutoSize = true;
            this.lblDistributeFun.Enabled = false;
            this.lblDistributeFun.Location = new System.Drawing.Point(10, 140);
            this.lblDistributeFun.Name = "lblDistributeFun";
            this.lblDistributeFun.Size = new System.Drawing.Size(113, 12);
            this.lblDistributeFun.TabIndex = 29;
            this.lblDistributeFun.Text = "当前寿命分布函数：";
            // 
            // tabFunSel
            // 
            this.tabFunSel.Controls.Add(this.tabPage1);
            this.tabFunSel.Controls.Add(this.tabPage2);
            this.tabFunSel.Location = new System.Drawing.Point(4, 160);
            this.tabFunSel.Name = "tabFunSel";
            this.tabFunSel.SelectedIndex = 0;
            this.tabFunSel.Size = new System.Drawing.Size(351, 147);
            this.tabFunSel.TabIndex = 30;
            this.tabFunSel.SelectedIndexChanged += new System.EventHandler(this.tabFunSeq_onSelIndexChanged);
            this.tabFunSel.TabIndexChanged += new System.EventHandler(this.tabFunSeq_onIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.tbProb);
            this.tabPage1.Controls.Add(this.label_prob);
            this.tabPage1.Controls.Add(this.txDormProb);
            this.tabPage1.Controls.Add(this.labelDormProb);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(343, 121);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "指数分布数据";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.tbDormLifeAverage);
            this.tabPage2.Controls.Add(this.lblSleepAverage);
            this.tabPage2.Controls.Add(this.tbDormLifeFangCha);
            this.tabPage2.Controls.Add(this.lblSleepFangCha);
            this.tabPage2.Controls.Add(this.tbLifeAverage);
            this.tabPage2.Controls.Add(this.lblLifeAverage);
            this.tabPage2.Controls.Add(this.tbLifeFangCha);
            this.tabPage2.Controls.Add(this.lblLifeFangCha);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(343, 121);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "正态分布数据";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tbDormLifeAverage
            // 
            this.tbDormLifeAverage.Location = new System.Drawing.Point(117, 66);
            this.tbDormLifeAverage.Name = "tbDormLifeAverage";
            this.tbDormLifeAverage.Size = new System.Drawing.Size(215, 21);
            this.tbDormLifeAverage.TabIndex = 33;
            this.tbDormLifeAverage.Visible = false;
            // 
            // lblSleepAverage
            // 
            this.lblSleepAverage.AutoSize = true;
            this.lblSleepAverage.Location = new System.Drawing.Point(11, 66);
            this.lblSleepAverage.Name = "lblSleepAverage";
            this.lblSleepAverage.Size = new System.Drawing.Size(101, 12);
            this.lblSleepAverage.TabIndex = 32;
            this.lblSleepAverage.Text = "休眠态寿命均值：";
            this.lblSleepAverage.Visible = false;
            // 
            // tbDormLifeFangCha
            // 
            this.tbDormLifeFangCha.Location = new System.Drawing.Point(116, 93);
            this.tbDormLifeFangCha.Name = "tbDormLifeFangCha";
            this.tbDormLifeFangCha.Size = new System.Drawing.Size(215, 21);
            this.tbDormLifeFangCha.TabIndex = 35;
            this.tbDormLifeFangCha.Visible = false;
            // 
            // lblSleepFangCha
            // 
            this.lblSleepFangCha.AutoSize = true;
            this.lblSleepFangCha.Location = new System.Drawing.Point(11, 95);
            this.lblSleepFangCha.Name = "lblSleepFangCha";
            this.lblSleepFangCha.Size = new System.Drawing.Size(101, 12);
            this.lblSleepFangCha.TabIndex = 34;
            this.lblSleepFangCha.Text = "休眠态寿命方差：";
            this.lblSleepFangCha.Visible = false;
            // 
            // tbLifeAverage
            // 
            this.tbLifeAverage.Location = new System.Drawing.Point(118, 11);
            this.tbLifeAverage.Name = "tbLifeAverage";
            this.tbLifeAverage.Size = new System.Drawing.Size(215, 21);
            this.tbLifeAverage.TabIndex = 29;
            // 
            // lblLifeAverage
            // 
            this.lblLifeAverage.AutoSize = true;
            this.lblLifeAverage.Location = new System.Drawing.Point(47, 11);
            this.lblLifeAverage.Name = "lblLifeAverage";
            this.lblLifeAverage.Size = new System.Drawing.Size(65, 12);
            this.lblLifeAverage.TabIndex = 28;
            this.lblLifeAverage.Text = "寿命均值：";
            // 
            // tbLifeFangCha
            // 
            this.tbLifeFangCha.Location = new System.Drawing.Point(117, 38);
            this.tbLifeFangCha.Name = "tbLifeFangCha";
            this.tbLifeFangCha.Size = new System.Drawing.Size(215, 21);
            this.tbLifeFangCha.TabIndex = 31;
            // 
            // lblLifeFangCha
            // 
            this.lblLifeFangCha.AutoSize = true;
            this.lblLifeFangCha.Location = new System.Drawing.Point(47, 40);
            this.lblLifeFangCha.Name = "lblLifeFangCha";
            this.lblLifeFangCha.Size = new System.Drawing.Size(65, 12);
            this.lblLifeFangCha.TabIndex = 30;
            this.lblLifeFangCha.Text = "寿命方差：";
            // 
            // rbExpoFun
            // 
            this.rbExpoFun.AutoSize = true;
            this.rbExpoFun.Enabled = false;
            this.rbExpoFun.Location = new System.Drawing.Point(129, 138);
            this.rbExpoFun.Name = "rbExpoFun";
            this.rbExpoFun.Size = new System.Drawing.Size(71, 16);
            this.rbExpoFun.TabIndex = 31;
            this.rbExpoFun.TabStop = true;
            this.rbExpoFun.Text = "指数分布";
            this.rbExpoFun.UseVisualStyleBackColor = true;
            // 
            // rbNormalFun
            // 
            this.rbNormalFun.AutoSize = true;
            this.rbNormalFun.Enabled = false;
            this.rbNormalFun.Location = new System.Drawing.Point(207, 140);
            this.rbNormalFun.Name = "rbNormalFun";
            this.rbNormalFun.Size = new System.Drawing.Size(71, 16);
            this.rbNormalFun.TabIndex = 32;
            this.rbNormalFun.TabStop = true;
            this.rbNormalFun.Text = "正态分布";
            this.rbNormalFun.UseVisualStyleBackColor = true;
            // 
            // NodeData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(367, 343);
            this.Controls.Add(this.rbNormalFun);
            this.Controls.Add(this.rbExpoFun);
            this.Controls.Add(this.tabFunSel);
            this.Controls.Add(this.lblDistributeFun);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.TextBoxComment);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NodeData";
            this.Text = "节点信息";
            this.Load += new System.EventHandler(this.NodeData_Load);
            this.tabFunSel.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
        #endregion
    }
}
