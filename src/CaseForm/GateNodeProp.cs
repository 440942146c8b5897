/*
 * A dialog for editing one logic-gate node of the graph. The caller sets Node, and m_sDstNodeName
 * for transit gates, before showing it. GateNodeProp_Load fills the gate list and prefills fields
 * from the node's properties, and cbGateType_SelectedIndexChanged shows only the inputs the chosen
 * gate type needs. Pressing OK runs button1_Click, which maps the list index to a
 * Constants.YtLogicGateType, checks the visible inputs with IfValidProb and IfAllDightStr, and
 * copies the results into the public fields. A failed check shows a message and keeps the dialog
 * open; on success m_bConfirmed becomes true and the form closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Alrerel.Graph;

namespace pledit.CaseForm
{
    public partial class GateNodeProp : Form
    {
        /// <summary>
        /// The graph node being edited; GateNodeProp_Load and cbGateType_SelectedIndexChanged read
        /// its properties and links, so it must be assigned before the form loads.
        /// </summary>
        private Node m_node;
        /// <summary>
        /// Raw list index of the chosen gate, written by the OK handler before validation, so a
        /// rejected attempt still updates it; -1 until OK is pressed once.
        /// </summary>
        public int m_nGateIndex = -1;
        public Constants.YtLogicGateType m_emLogicGateType;
        public string m_sNote;
        /// <summary>
        /// Condition node name and its probability, written only for the gate types that show the
        /// condition fields and only after the probability passes IfValidProb.
        /// </summary>
        public string m_sConNodeName = "";
        public double m_dConNodeProb;
        /// <summary>
        /// Stays -1 when the voting-constant box is left empty, because the OK handler only parses
        /// a non-empty box.
        /// </summary>
        public int m_nDecGateConst = -1;
        /// <summary>
        /// Index reported by whichever node picker btnSelNode_Click opened; it remains -1 if the
        /// picker is closed without a selection.
        /// </summary>
        public int m_nSelNodeIndex = -1;
        /// <summary>
        /// Serves both ways: Load copies it into the target box for transit gates, and OK
        /// overwrites it with that box's text.
        /// </summary>
        public string m_sDstNodeName = "";
        /// <summary>
        /// Stays null unless the alias picker for gate index 8 returns a selection.
        /// </summary>
        public List<YtAliasNameData> m_htAliasNameList ;
        /// <summary>
        /// Set only on the successful path through the OK handler, so the caller can use it to tell
        /// OK from cancel.
        /// </summary>
        public bool m_bConfirmed;

        /// <summary>
        /// Plain wrapper over m_node; assign it before Show or ShowDialog, since Load dereferences
        /// it immediately.
        /// </summary>
        internal Node Node
        {
            get { return m_node; }
            set { m_node = value; }
        }

        public GateNodeProp()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Accepts a string only if it has no '.' and every character is in '0'..'9'. An empty
        /// string passes because the loop never runs. For example, "12" gives true, while "-3",
        /// "1.5" and "1a" give false. A sign is rejected, so callers strip a leading '-'
        /// themselves.
        /// </summary>
        private bool IfAllDightStr(string sInfo)
        {
            bool bValid = true;
            char chValue = '1';
            int nIndex = -1;
            nIndex = sInfo.IndexOf('.');
            if (nIndex >= 0)
            {
                bValid = false;
            }
            else
            {
                int nLength = sInfo.Length;
                int index;

                for (index = 0; index < nLength; index++)
                {
                    chValue = sInfo[index];
                    if (chValue < '0' || chValue > '9')
                    {
                        bValid = false;
                    }
                }
            }
            return bValid;
        }

        private bool IfValidProb(string sInfo)
        {
            // Starts false, so any path that does not explicitly accept the text rejects it.
            bool bValid = false;
            int nIndex = -1;
            int nLength = sInfo.Length;
            bool subVali = false;
            string sInt = "";
            string sFloat = "";
            string sRetInfo = "";
            string sRetIndex = "";
            double dValue = 0;
            //首先看数据包含不包含科学计算
            nIndex = sFloat.IndexOf('E');
            if (nIndex > 0)
            {
                //包含数据！
                sRetIndex = sInfo.Substring(nIndex + 1, nLength - nIndex - 1);
                sRetInfo = sInfo.Substring(0, nIndex);
                //找出分隔符'.'
                nIndex = sRetInfo.IndexOf('.');
                if (nIndex > 0)
                {
                    sInt = sRetInfo.Substring(0, nIndex);
                    sFloat = sRetInfo.Substring(nIndex + 1, nLength - nIndex - 1);
                    subVali = IfAllDightStr(sInt);
                    if (subVali)
                    {
                        subVali = IfAllDightStr(sFloat);
                        if (subVali)
                        {
                            nLength = sRetIndex.Length;
                            if (nLength > 0)
                            {
                                if (sRetIndex[0] == '-')
                                {
                                    sRetIndex = sRetIndex.Substring(1, nLength - 1);
                                }
                                subVali = IfAllDightStr(sRetIndex);
                                if (subVali)
                                {
                                    dValue = Convert.ToDouble(sInfo);
                                    if (dValue > 0 && dValue < 1)
                                    {
                                        bValid = true;
                                    }
                                }
                            }
                            else
                            {
                                bValid = false;
                            }
                        }
                        else
                        {
                            bValid = false;
                        }
                    }
                    else
                    {
                        bValid = false;
                    }
                }
                else
                {
                    //没有'.'说明只有整数
                    subVali = IfAllDightStr(sRetInfo);
                    if (subVali)
                    {
                        nLength = sRetIndex.Length;
                        if (nLength > 0)
                        {
                            if (sRetIndex[0] == '-')
                            {
                                sRetIndex = sRetIndex.Substring(1, nLength - 1);
                            }
                            subVali = IfAllDightStr(sRetIndex);
                            if (subVali)
                            {
                                dValue = Convert.ToDouble(sInfo);
                                if (dValue > 0 && dValue < 1)
                                {
                                    bValid = true;
                                }
                            }
                        }
                        else
                        {
                            bValid = false;
                        }
                    }
                }
            }
            else
            {
                //不包含科学计算
                nIndex = sInfo.IndexOf('.');
                // Plain decimal form: the text must have a '.' after at least one character, so
                // ".5" is rejected by nIndex > 0. Both sides of the first '.' must pass
                // IfAllDightStr, which also rejects a second '.', as in "0.1.2". The parsed value
                // must then lie strictly between 0 and 1. Example: "0.25" splits into "0" and
                // "25", parses to 0.25 and is accepted. "1.0" parses to 1 and fails the range
                // test, and "0." parses to 0 and fails the range test as well.
                if (nIndex > 0)
                {
                    sInt = sInfo.Substring(0, nIndex);
                    sFloat = sInfo.Substring(nIndex + 1, nLength - nIndex - 1);
                    subVali = IfAllDightStr(sInt);
                    if (subVali)
                    {
                        subVali = IfAllDightStr(sFloat);
                        if (subVali)
                        {
                            dValue = Convert.ToDouble(sInfo);
                            if (dValue > 0 && dValue < 1)
                            {
                                bValid = true;
                            }
                        }
                    }
                }
                else
                {
                    //没有'.'，那就肯定无效了!
                    bValid = false;
                }
            }
            return bValid;
        }

        /// <summary>
        /// Carries the same validation as button1_Click. The one difference is in the mapping: here
        /// index 11 maps to YTDYNFUNCRELGATE, which then requires the condition-node fields.
        /// </summary>
        private void buttonConfirm_Click(object sender, EventArgs e)
        {
            int nGateType = cbGateType.SelectedIndex;
            String sInfo = "";
            int nLength = 0;
            bool bValid = false;

            m_nGateIndex = nGateType;
            switch (nGateType)
            {
                case 0:
                    m_emLogicGateType = Constants.YtLogicGateType.YTANDGATE;
                    break;
                case 1:
                    m_emLogicGateType = Constants.YtLogicGateType.YTORGATE;
                    break;
                case 2:
                    m_emLogicGateType = Constants.YtLogicGateType.YTNOTGATE;
                    break;
                case 3:
                    m_emLogicGateType = Constants.YtLogicGateType.YTXORGATE;
                    break;
                case 4:
                    m_emLogicGateType = Constants.YtLogicGateType.YTFORBIDGATE;
                    break;
                case 5:
                    m_emLogicGateType = Constants.YtLogicGateType.YTSEQANDGATE;
                    break;
                case 6:
                    m_emLogicGateType = Constants.YtLogicGateType.YTDECGATE;
                    break;
                case 7:
                    m_emLogicGateType = Constants.YtLogicGateType.YTTRANSITGATE;
                    break;
                case 8:
                    m_emLogicGateType = Constants.YtLogicGateType.YTALIKETRANSITGATE;
                    break;
                case 9:
                    m_emLogicGateType = Constants.YtLogicGateType.YTDYNPRIANDGATE;
                    break;
                case 10:
                    m_emLogicGateType = Constants.YtLogicGateType.YTDYNSEQANDGATE;
                    break;
                case 11:
                    m_emLogicGateType = Constants.YtLogicGateType.YTDYNFUNCRELGATE;
                    break;
                default:
                    m_emLogicGateType = Constants.YtLogicGateType.YTANDGATE;
                    break;
            }

            // For these gate types, the condition name and probability are both required, and the
            // probability must satisfy IfValidProb before either value is stored.
            if (m_emLogicGateType == Constants.YtLogicGateType.YTFORBIDGATE || m_emLogicGateType == Constants.YtLogicGateType.YTSEQANDGATE || m_emLogicGateType == Constants.YtLogicGateType.YTDYNFUNCRELGATE)
            {
                if (txConNodeName.Text == null)
                {
                    MessageBox.Show("发生概率不能为空");
                    return;
                }
                if (txConNodeProb.Text == null)
                {
                    MessageBox.Show("触发条件不能为空");
                    return;
                }
                sInfo = txConNodeName.Text;
                nLength = sInfo.Length;
                if (nLength == 0)
                {
                    MessageBox.Show("触发条件不能为空");
                    return;
                }
                sInfo = txConNodeProb.Text;
                nLength = sInfo.Length;
                if (nLength == 0)
                {
                    MessageBox.Show("发生概率不能为空");
                    return;
                }
                bValid = IfValidProb(sInfo);
                if (!bValid)
                {
                    MessageBox.Show("触发概率数据应该是0到1之间的小数！");
                    return;
                }
                m_sConNodeName = txConNodeName.Text;
                m_dConNodeProb = Convert.ToDouble(txConNodeProb.Text);
            }
            // For the voting gate, the constant is checked only when text is present. It must pass
            // IfAllDightStr and then fall in 1..100. Convert.ToInt32 runs before the range test,
            // so a rejected value such as 150 is still left in m_nDecGateConst.
            if (m_emLogicGateType == Constants.YtLogicGateType.YTDECGATE)
            {
                sInfo = tbDecConst.Text;
                nLength = sInfo.Length;
                if (nLength > 0)
                {
                    bValid = IfAllDightStr(sInfo);
                    if (bValid)
                    {
                        m_nDecGateConst = Convert.ToInt32(sInfo);
                        if (m_nDecGateConst <= 0)
                        {
                            MessageBox.Show("表决常数要大于0");
                            return;
                        }
                        if (m_nDecGateConst > 100)
                        {
                            MessageBox.Show("表决常数不能过大");
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("表决常数应该是正整数！");
                        return;
                    }
                }
            }
            else if (m_emLogicGateType == Constants.YtLogicGateType.YTTRANSITGATE || m_emLogicGateType == Constants.YtLogicGateType.YTALIKETRANSITGATE)
            {
                m_sDstNodeName = txConNodeName.Text;
                nLength = m_sDstNodeName.Length;
                if (nLength == 0)
                {
                    MessageBox.Show("转移门的目标节点不能为空!");
                    return;
                }
                // Each workspace that is activated, or whose title matches the current tree name,
                // gets the new target. A single if is used, so a workspace matching both tests is
                // refreshed once.
                string sTabName = ProjectInfo.Instance.m_sCurrActivedTreeName;
                foreach (WorkspaceForm cn in ProjectInfo.Instance.workspaceList)
                {
                    if (cn.IsActivated || sTabName == cn.Text)
                    {
                        cn.RefreshTransitDstList(m_sDstNodeName);
                    }
                }
            }
            // Reached only when every check for the chosen type passed; the note is copied
            // unvalidated.
            m_sNote = tbNote.Text;
            m_bConfirmed = true;
            Close();
        }
        /// <summary>
        /// Fills the 14 gate names in index order, since every handler maps the index, not the
        /// text, to a gate type. Assigning SelectedIndex raises cbGateType_SelectedIndexChanged
        /// before the visibility block below runs. That block then resets the fields and prefills
        /// them from the stored node.
        /// </summary>
        private void GateNodeProp_Load(object sender, EventArgs e)
        {
            int nGateType = 0;
            cbGateType.Items.Add("与门");
            cbGateType.Items.Add("或门");
            cbGateType.Items.Add("非门");
            cbGateType.Items.Add("异或门");
            cbGateType.Items.Add("禁门");
            cbGateType.Items.Add("顺序与门");
            cbGateType.Items.Add("表决门");
            cbGateType.Items.Add("相同转移门");
            cbGateType.Items.Add("相似转移门");
            cbGateType.Items.Add("(动态)优先与门");
            cbGateType.Items.Add("(动态)顺序相关门");
            cbGateType.Items.Add("(动态)冷备件门");
            cbGateType.Items.Add("(动态)温备件门");
            cbGateType.Items.Add("(动态)热备件门");

            // Reads the "Tooltip" property unguarded, so the node is expected to carry that
            // property.
            tbNote.Text = Convert.ToString(this.m_node.Properties["Tooltip"].Value);

            // A node with no stored GateType opens as index 0, and nGateType stays 0, so none of
            // the extra fields are prefilled.
            if (this.m_node.Properties["GateType"] != null && this.m_node.Properties["GateType"].Value != null)
            {
                nGateType = Convert.ToInt32(this.m_node.Properties["GateType"].Value);
                cbGateType.SelectedIndex = nGateType;
            }
            else
            {
                cbGateType.SelectedIndex = 0;
            }

            lbConName.Visible = false;
            lbConNodeProb.Visible = false;
            txConNodeName.Visible = false;
            txConNodeProb.Visible = false;
            lbDecConst.Visible = false;
            tbDecConst.Visible = false;
            if (nGateType == 4 || nGateType == 5)//禁门或顺序与门
            {
                lbConName.Visible = true;
                lbConNodeProb.Visible = true;
                txConNodeName.Visible = true;
                txConNodeProb.Visible = true;
                // The condition node is taken to be the destination of the gate's first outgoing
                // link, so a gate of type 4 or 5 needs at least one out-link. That node's text and
                // "Prob" property fill the two boxes.
                Link tmpLink = m_node.OutLinks[0];
                Node tmpNode = tmpLink.Dst;
                txConNodeName.Text = Convert.ToString(tmpNode.Text);
                txConNodeProb.Text = Convert.ToString(tmpNode.Properties["Prob"].Value);
            }
            else if (nGateType == 6)//表决门
            {
                lbDecConst.Visible = true;
                tbDecConst.Visible = true;
                if (this.m_node.Properties["DecConst"].Value!=null)
                {
                    tbDecConst.Text = Convert.ToString(this.m_node.Properties["DecConst"].Value);
                }
            }
            else if (nGateType == 7 || nGateType == 8)//相同转移门或相似转移门
            {
                lbConName.Visible = true;
                txConNodeName.Visible = true;
                lbConName.Text = "转移目标：";
                // Shows the target passed in by the caller through m_sDstNodeName. The label text
                // set here replaces the one set by the selection handler.
                txConNodeName.Text = m_sDstNodeName;
            }
        }

        /// <summary>
        /// Hides every optional field first, then shows the set needed by the new index. The parent
        /// is the origin of the node's first in-link, so the node must have one. nEventType stays
        /// -1 when the parent has no EventType value, which lifts both restrictions below.
        /// </summary>
        private void cbGateType_SelectedIndexChanged(object sender, EventArgs e)
        {
            int nGateType = cbGateType.SelectedIndex;
            Node parentNode = this.m_node.InLinks[0].Org;
            int nEventType = -1;

            txConNodeName.Visible = false;
            txConNodeProb.Visible = false;
            lbConName.Visible = false;
            lbConNodeProb.Visible = false;
            lbDecConst.Visible = false;
            tbDecConst.Visible = false;
            btnSelNode.Visible = false;
            txConNodeName.Enabled = true;
            
            if(parentNode!=null && parentNode.Properties["EventType"].Value!=null)
            {
                nEventType = Convert.ToInt32(parentNode.Properties["EventType"].Value);
            }
            if (nGateType == 2)//非门
            {
                if (nEventType == 0)
                {
                    MessageBox.Show("顶事件不能应用非门！");
                    // Under a parent whose EventType is 0, the NOT gate is refused by jumping back
                    // to index 0. That assignment re-enters this handler with index 0, which
                    // leaves all optional fields hidden.
                    cbGateType.SelectedIndex = 0;
                    return;
                }
            }
            else if (nGateType == 4 || nGateType == 5)//禁门或顺序与门
            {
                txConNodeName.Visible = true;
                txConNodeProb.Visible = true;
                lbConName.Visible = true;
                lbConNodeProb.Visible = true;
            }
            else if (nGateType == 6)//表决门
            {
                lbDecConst.Visible = true;
                tbDecConst.Visible = true;
            }
            else if (nGateType == 7 || nGateType == 8)//相同转移门或相似转移门
            {
                // Transit gates are refused under the same parent condition as the NOT gate, and
                // the selection also falls back to index 0.
                if(nEventType == 0)
                {
                    MessageBox.Show("顶事件不能应用转移门！");
                    cbGateType.SelectedIndex = 0;
                    return ;
                }
                txConNodeName.Visible = true;
                lbConName.Visible = true;
                // Sets the only path that makes the picker button visible, so btnSelNode_Click
                // runs only for indexes 7 and 8.
                btnSelNode.Visible = true;
                lbConName.Text = "目标事件";
            }
        }

        /// <summary>
        /// Index 7 uses the plain node tree picker; any other index, in practice 8, uses the picker
        /// that also returns the alias list with m_nStage set to 0. The results are copied only
        /// when the picker reports a selection, so cancelling keeps the current text.
        /// </summary>
        private void btnSelNode_Click(object sender, EventArgs e)
        {
            int nGateType = cbGateType.SelectedIndex;
            if (nGateType == 7)//转移门
            {
                frmNodeTree nodetree = new frmNodeTree();
                nodetree.ShowDialog();
                if (nodetree.m_bSelNode)
                {
                    txConNodeName.Text = nodetree.m_sSelNodeName;
                    m_nSelNodeIndex = nodetree.m_nSelNodeIndex;
                }
            }
            else
            {
                NodeTreeAndNameAliasForm nodetree = new NodeTreeAndNameAliasForm();
                nodetree.m_nStage = 0;
                nodetree.ShowDialog();
                if (nodetree.m_bSelNode)
                {
                    txConNodeName.Text = nodetree.m_sSelNodeName;
                    m_nSelNodeIndex = nodetree.m_nSelNodeIndex;
                    m_htAliasNameList = nodetree.m_htNameAliasList;
                }
            }


        }

        /// <summary>
        /// Handler for the OK button. Indexes 0..10 map one-to-one to gate types. Indexes 11 to 13
        /// fall to the default and are stored as YTANDGATE, so m_nGateIndex, not m_emLogicGateType,
        /// tells those three apart. Example: choosing index 12 gives m_nGateIndex 12 and type
        /// YTANDGATE, and no extra field is validated.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            int nGateType = cbGateType.SelectedIndex;
            String sInfo = "";
            int nLength = 0;
            bool bValid = false;

            m_nGateIndex = nGateType;
            switch (nGateType)//0为与门，1为或门，2为非门，3为异或门，4为禁门，5为顺序与门，6为表决门，7为转移门，8为相似转移门, 9为(动态)优先与门，10为(动态)顺序相关门，11为(动态)冷备件门，12为(动态)温备件门，13为(动态)热备件门
            {
                case 0:
                    m_emLogicGateType = Constants.YtLogicGateType.YTANDGATE;
                    break;
                case 1:
                    m_emLogicGateType = Constants.YtLogicGateType.YTORGATE;
                    break;
                case 2:
                    m_emLogicGateType = Constants.YtLogicGateType.YTNOTGATE;
                    break;
                case 3:
                    m_emLogicGateType = Constants.YtLogicGateType.YTXORGATE;
                    break;
                case 4:
                    m_emLogicGateType = Constants.YtLogicGateType.YTFORBIDGATE;
                    break;
                case 5:
                    m_emLogicGateType = Constants.YtLogicGateType.YTSEQANDGATE;
                    break;
                case 6:
                    m_emLogicGateType = Constants.YtLogicGateType.YTDECGATE;
                    break;
                case 7:
                    m_emLogicGateType = Constants.YtLogicGateType.YTTRANSITGATE;
                    break;
                case 8:
                    m_emLogicGateType = Constants.YtLogicGateType.YTALIKETRANSITGATE;
                    break;
                case 9:
                    m_emLogicGateType = Constants.YtLogicGateType.YTDYNPRIANDGATE;
                    break;
                case 10:
                    m_emLogicGateType = Constants.YtLogicGateType.YTDYNSEQANDGATE;
                    break;
                default:
                    m_emLogicGateType = Constants.YtLogicGateType.YTANDGATE;
                    break;
            }

            // This branch only ever sees types 4 and 5 here, since the switch above never produces
            // YTDYNFUNCRELGATE.
            if (m_emLogicGateType == Constants.YtLogicGateType.YTFORBIDGATE || m_emLogicGateType == Constants.YtLogicGateType.YTSEQANDGATE || m_emLogicGateType == Constants.YtLogicGateType.YTDYNFUNCRELGATE)
            {//禁门或顺序与门
                if (txConNodeName.Text == null)//触发条件节点
                {
                    MessageBox.Show("发生概率不能为空");
                    return;
                }
                if (txConNodeProb.Text == null)//发生概率（需与触发条件节点相关联）
                {
                    MessageBox.Show("触发条件不能为空");
                    return;
                }
                sInfo = txConNodeName.Text;
                nLength = sInfo.Length;
                if (nLength == 0)
                {
                    MessageBox.Show("触发条件不能为空");
                    return;
                }
                sInfo = txConNodeProb.Text;
                nLength = sInfo.Length;
                if (nLength == 0)
                {
                    MessageBox.Show("发生概率不能为空");
                    return;
                }
                bValid = IfValidProb(sInfo);
                if (!bValid)
                {
                    MessageBox.Show("触发概率数据应该是0到1之间的小数！");
                    return;
                }
                m_sConNodeName = txConNodeName.Text;
                m_dConNodeProb = Convert.ToDouble(txConNodeProb.Text);
            }
            if (m_emLogicGateType == Constants.YtLogicGateType.YTDECGATE)//表决门
            {
                sInfo = tbDecConst.Text;
                nLength = sInfo.Length;
                // An empty box skips every check, and OK succeeds with m_nDecGateConst left at its
                // previous value, initially -1.
                if (nLength > 0)
                {
                    bValid = IfAllDightStr(sInfo);
                    if (bValid)
                    {
                        m_nDecGateConst = Convert.ToInt32(sInfo);
                        if (m_nDecGateConst <= 0)
                        {
                            MessageBox.Show("表决常数要大于0");
                            return;
                        }
                        if (m_nDecGateConst > 100)
                        {
                            MessageBox.Show("表决常数不能过大");
                            return;
                        }

                    }
                    else
                    {
                        MessageBox.Show("表决常数应该是正整数！");
                        return;
                    }
                }
            }
            else if (m_emLogicGateType == Constants.YtLogicGateType.YTTRANSITGATE || m_emLogicGateType == Constants.YtLogicGateType.YTALIKETRANSITGATE)
            {//相似转移门或转移门
                //注意：目标已经保存到了txConNodeName号中去!
                m_sDstNodeName = txConNodeName.Text;
                // Only emptiness is checked; the target name is not compared against existing
                // nodes here.
                nLength = m_sDstNodeName.Length;
                if (nLength == 0)
                {
                    MessageBox.Show("转移门的目标节点不能为空!");
                    return ;
                }
                //刷新TransitGateList
                string sTabName = ProjectInfo.Instance.m_sCurrActivedTreeName;
                foreach (WorkspaceForm cn in ProjectInfo.Instance.workspaceList)
                {
                    if (cn.IsActivated || sTabName == cn.Text)
                    {
                        cn.RefreshTransitDstList(m_sDstNodeName);
                    }
                }

            }
            // On success, the note is captured and m_bConfirmed is set just before Close, so the
            // caller sees a consistent set of fields.
            m_sNote = tbNote.Text;
            m_bConfirmed = true;
            Close();
        }
    }
}
