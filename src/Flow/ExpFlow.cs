/*
 * Edits an expression tree drawn on a TalGraph canvas. Operator nodes (Type "0", with the operator
 * kind in EnumIndex) point through their ordered out-links to operand or sub-operator children. A
 * double-click opens a dialog that edits either an operand or a function call; the variables
 * offered are taken from the main form's list and filtered by the parent operator's kind.
 * GenExpByDft walks the same links to turn the tree back into expression text, and DelSubTree
 * removes a node with everything under it. The XML handlers save and load the extra node
 * properties Level, Type, EnumIndex and Style. ExpMyTask snapshots those properties so an edit can
 * be undone or redone by swapping values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Alrerel.Graph;
using pledit.CaseForm;
using Constants = pledit.Constants;
using System.Collections;
using pledit.ExpUtil;
using pledit.FormToolUtils;


namespace pledit.Flow
{
    /// <summary>
    /// Graph control for one expression tree. A node's first in-link comes from its parent, and the
    /// order of its out-links is the operand order. That order is used when finding the left
    /// operand, when reading function parameters and when building expression text.
    /// </summary>
    public class ExpFlow : TalGraph
    {
        private IContainer components;
        public LineStyle m_lsLineType;
        /// <summary>
        /// Map from variable name to YtVariantData, cast back on every read. ModifyOperantVal and
        /// the double-click handler point this field at the main form's table, so after that both
        /// refer to the same Hashtable instance.
        /// </summary>
        public Hashtable m_htWholeVarList = new Hashtable();

        /// <summary>
        /// Sets up a snapped dotted grid and manual link creation, and turns off node drawing and
        /// multi-selection. It also hooks the link, stretch, double-click, mouse-click and
        /// XML-extra-data events, so every editing path in this class runs through those handlers.
        /// </summary>
        public ExpFlow()
        {
            this.AllowDrop = true;
            this.BackColor = Color.Gray;

            this.Grid.Draw = true;
            this.Grid.Style = GridStyle.Doted2;
            this.Grid.Snap = true;
            this.Grid.Color = Color.Gray;

            this.OwnerDraw = false;//有拥有人绘画的Link、Node权利
            this.CanDrawNode = false;//不再画Node节点，对于复选满足外部图形也重载Node节点
            this.LinkCreationMode = LinkCreationMode.Manual;
            this.LinkHandleSize = HandleSize.Large;

            //注册事件处理
            this.AfterAddLink += new TalGraph.AfterAddLinkEventHandler(CaseFlow_AfterAddLink);
            this.AfterStretch += new TalGraph.AfterStretchEventHandler(CaseFlow_AfterStretch);

            this.LinkOwnerDraw += new TalGraph.LinkOwnerDrawEventHandler(CaseFlow_LinkOwnerDraw);
            this.DoubleClick += new EventHandler(CaseFlow_DoubleClick);
            this.ReadXMLNodeExtraData += new TalGraph.ReadXMLNodeExtraDataEventHandler(CaseFlow_ReadXMLNodeExtraData);
            this.WriteXMLNodeExtraData += new TalGraph.WriteXMLNodeExtraDataEventHandler(CaseFlow_WriteXMLNodeExtraData);
            this.MouseClick += new MouseEventHandler(CaseFlow_MouseClick);
            this.MultiSel = false;//不允许多选
        }

        void CaseFlow_LinkOwnerDraw(object sender, LinkOwnerDrawEventArgs e)
        {
            MessageBox.Show("xxxxxx!");
        }

        void CaseFlow_AfterStretch(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Checks each new link by casting the Tag of both endpoints to Constants.NodeTag. If
        /// either cast throws, the graph's Undo removes the link that was just added, so the
        /// exception never leaves the handler.
        /// </summary>
        void CaseFlow_AfterAddLink(object sender, AfterAddLinkEventArgs e)
        {
            try
            {
                Constants.NodeTag nbtOrg = (Constants.NodeTag)(e.Link.Org.Tag);
                Constants.NodeTag nbtDst = (Constants.NodeTag)(e.Link.Dst.Tag);
            }
            catch (Exception ex)
            {
                Undo();
            }
        }

        //清除某节点及其以后的节点(递归实现)
        private void ClearAllPostNode(Node ndCurrNode)
        {
            // Calls DelSubTree on the destination of each outgoing link, which removes that child
            // and everything under it from Nodes.
            foreach (Link ktemp in ndCurrNode.OutLinks)
            {
                Node next = ktemp.Dst;
                DelSubTree(next);
            }
            // Clearing the out-links after the loop leaves the current node in place, now with no
            // children.
            ndCurrNode.OutLinks.Clear();
        }

        //获取测试语句各个子集表达式字符串:第1个字符串为一对花括号内表达式，第2个字符串为两对花括号内表达式
        private static string GetSubAliasStr(string sWholeStr)
        {
            string str = "";
            int nIndex = -1;
            string sLeft = "";
            int sLength = 0;
            int iIndex = -1;
            string sRules = "";
            string sEvents = "";

            // Example: "a==R1&&b==E2". "&&" sits at index 5, so sLeft is "a==R1" and the rules
            // part is "R1". The last "==" in the whole string gives the events part "E2". The
            // result is "R1\r\n---\r\nE2". A leading "&&" at index 0 counts as no "&&" at all.
            nIndex = sWholeStr.IndexOf("&&");
            if (nIndex > 0)
            {
                sLeft = sWholeStr.Substring(0, nIndex);
            }
            else
            {
                sLeft = sWholeStr;
            }
            // If the left part has no "==", IndexOf returns -1. The substring then starts at index
            // 1 and only drops the first character.
            iIndex = sLeft.IndexOf("==");
            sLength = sLeft.Length;
            sRules = sLeft.Substring(iIndex + 2, sLength - iIndex - 2);

            if (nIndex > 0)
            {
                // The events part starts after the last "==" in the whole string. With several
                // "&&" clauses, only the final clause's right side is kept.
                iIndex = sWholeStr.LastIndexOf("==");
                sLength = sWholeStr.Length;
                sEvents = sWholeStr.Substring(iIndex + 2, sLength - iIndex - 2);
                str = sRules + "\r\n---\r\n" + sEvents;
            }
            else
            {
                str = sRules;
            }
            return str;
        }

        //设置具有相同名称操作数的概率
        private List<Node> UpdateAllBottomNodeListWithSameName(string sName, int nCurrNodeIndex, string sProbStr)
        {
            List<Node> ltBottomNodeList = new List<Node>();
            string sNodeName;

            // Copies sProbStr into the "Prob" property of every node whose text equals sName,
            // except the node whose Index is nCurrNodeIndex. Matching is exact and case-sensitive.
            foreach (Node node in Nodes)
            {
                sNodeName = node.Text;
                if (sNodeName == sName && node.Index != nCurrNodeIndex)
                {
                    node.Properties["Prob"].Value = sProbStr;
                }
            }
            return ltBottomNodeList;
        }

        //修改当前所选节点是操作数节点还是函数名称节点
        public void ModifySelNode()
        {
            Node ndCurrNode;

            //1.The current selected item is a operator node
            //这样判断比较是否是Node类的对象类型
            if (SelectedItem as Node != null)
            {
                ndCurrNode = (Node)SelectedItem;
            }
        }

        //修改当前所选节点的操作数的值
        private void ModifyOperantVal(Node ndCurr, Node ndParent)
        {
            int ctCount = 0;
            Constants.YtFuHaoType ytType = Constants.YtFuHaoType.YT_ASSIGN_OPERATOR;
            int nTemp;
            bool bVarOnly = false;
            Node ndChild = null;

            Convert.ToInt32(ndParent.Properties["Type"].Value);
            // The operator kind comes from the parent's EnumIndex. That kind decides both whether
            // the node is a left operand and which variables the dialog may offer.
            nTemp = Convert.ToInt32(ndParent.Properties["EnumIndex"].Value);
            ytType = (Constants.YtFuHaoType)nTemp;
            Node.LinksCollection lnksOut = ndParent.OutLinks;
            //再判断位于赋值符号左边的节点是否被选定
            ctCount = lnksOut.Count;
            // For assignment and element operators, the first out-link holds the left operand or
            // array. Editing that node sets bVarOnly. The parent must have at least one out-link
            // here, because index 0 is read without a count check.
            if (ytType == Constants.YtFuHaoType.YT_ASSIGN_OPERATOR || ytType == Constants.YtFuHaoType.YT_ELEM_OPERATOR)
            {
                ndChild = lnksOut[0].Dst;
                if (Object.Equals(ndChild, ndCurr))
                {
                    bVarOnly = true;
                }
            }

            //有出连接边则得到出连接边的目的节点类型
            string sTypeStr = "";
            // The data type of the parent's first child is given to the dialog as the left
            // operand's type. It stays empty when the parent has no children.
            if (ctCount > 0)
            {
                //只含有一个孩子结点
                Link lk = ndParent.OutLinks[0];
                Node ndTemp = lk.Dst;
                sTypeStr = ExpMenuStripAndToolbarUtils.GetCurrWfSpecNodeDataType(ndTemp);
            }

            OperantForm fmOpe = new OperantForm();

            //根据不同类型修改操作数数据
            Hashtable htFinalVarList = new Hashtable();
            // Reloaded from the main form on every edit, so the filters below always work on the
            // current project variables.
            m_htWholeVarList = pledit.ExpProjectInfo.Instance.mainForm.m_htWholeVarList;
            fmOpe.m_sLeftOperantDataType = sTypeStr;
            // The left side of an assignment may be any variable except a parameter-scope one.
            // Each key is added once, because the keys come from another Hashtable and Add
            // therefore never sees a duplicate.
            if (ytType == Constants.YtFuHaoType.YT_ASSIGN_OPERATOR && bVarOnly != false)
            {
                foreach (string sKey in m_htWholeVarList.Keys)
                {
                    YtVariantData ytVarData = (YtVariantData)m_htWholeVarList[sKey];
                    Constants.YtScopeType st = (Constants.YtScopeType)ytVarData.nScopeType;
                    if (st == Constants.YtScopeType.YT_PARAM_SCOPE)
                    {
                        continue;
                    }
                    htFinalVarList.Add(sKey, ytVarData);
                }
                fmOpe.m_htWholeVarList = htFinalVarList;
            }
            else if (ytType == Constants.YtFuHaoType.YT_ELEM_OPERATOR && bVarOnly != false)
            {
                foreach (string sKey in m_htWholeVarList.Keys)
                {
                    YtVariantData ytVarData = (YtVariantData)m_htWholeVarList[sKey];
                    sTypeStr = ytVarData.sType;
                    nTemp = sTypeStr.IndexOf('[');
                    if (nTemp > 0)
                    {
                        htFinalVarList.Add(sKey, ytVarData);
                    }
                }
                fmOpe.m_htWholeVarList = htFinalVarList;
            }
            else if (ytType == Constants.YtFuHaoType.YT_ELEM_OPERATOR)
            {
                foreach (string sKey in m_htWholeVarList.Keys)
                {
                    YtVariantData ytVarData = (YtVariantData)m_htWholeVarList[sKey];
                    sTypeStr = ytVarData.sType;
                    if (!sTypeStr.Equals(Constants.YT_STR_BASE_TYPE_INT))
                    {
                        continue;
                    }
                    htFinalVarList.Add(sKey, ytVarData);
                }
                fmOpe.m_htWholeVarList = htFinalVarList;
            }
            else
            {
                // Arithmetic parents drop logic, char and string variables, and logic parents drop
                // int, char and float variables. An operator that is neither gets the unfiltered
                // table.
                bool bAriOpe = DataUtil.IfArithOperator(ytType);
                bool bLogOpe = DataUtil.IfLogicOperator(ytType);
                if (bAriOpe)
                {
                    foreach (string sKey in m_htWholeVarList.Keys)
                    {
                        YtVariantData ytVarData = (YtVariantData)m_htWholeVarList[sKey];
                        sTypeStr = ytVarData.sType;
                        if (sTypeStr.Equals(Constants.YT_STR_BASE_TYPE_LOGIC)
                            || sTypeStr.Equals(Constants.YT_STR_BASE_TYPE_CHAR)
                            || sTypeStr.Equals(Constants.YT_STR_BASE_TYPE_STRING))
                        {
                            continue;
                        }
                        htFinalVarList.Add(sKey, ytVarData);
                    }
                    fmOpe.m_htWholeVarList = htFinalVarList;
                }
                else if (bLogOpe)
                {
                    foreach (string sKey in m_htWholeVarList.Keys)
                    {
                        YtVariantData ytVarData = (YtVariantData)m_htWholeVarList[sKey];
                        sTypeStr = ytVarData.sType;
                        if (sTypeStr.Equals(Constants.YT_STR_BASE_TYPE_INT)
                            || sTypeStr.Equals(Constants.YT_STR_BASE_TYPE_CHAR)
                            || sTypeStr.Equals(Constants.YT_STR_BASE_TYPE_FLOAT))
                        {
                            continue;
                        }
                        htFinalVarList.Add(sKey, ytVarData);
                    }
                    fmOpe.m_htWholeVarList = htFinalVarList;
                }
                else
                {
                    fmOpe.m_htWholeVarList = m_htWholeVarList;
                }
            }
            fmOpe.m_bVarOnly = bVarOnly;
            fmOpe.m_sVarOnlyStr = "赋值操作符左操作数只能是可变数据！";
            fmOpe.m_emFatherOperator = ytType;
            // ShowDialog is modal, so m_bConfirm and the chosen operand are read only after the
            // user closes the form.
            fmOpe.ShowDialog();
            if (fmOpe.m_bConfirm)
            {
                string opeStr = fmOpe.m_sOperantStr;
                Constants.YtOperantType opeType = fmOpe.m_otOperantType;
                bool bOk = true;

                //如果父操作符为可变操作符，则检查当前修改节点是否影响语句合法性
                if (ytType == Constants.YtFuHaoType.YT_ASSIGN_OPERATOR && !bVarOnly)
                {
                    lnksOut = ndParent.OutLinks;
                    Node ndOtherViceSon = lnksOut[0].Dst;
                    string sOtherVarName = ndOtherViceSon.Text;
                    if (sOtherVarName == opeStr)
                    {
                        MessageBox.Show("赋值表达式左右两侧不能是相同的操作数！");
                        bOk = false;
                    }
                }
                if (bOk)
                {
                    // The node text becomes the operand string, and Style stores the operand
                    // type's numeric value as a string. Example: an operand type of 2 is stored as
                    // "2", which is the form WriteXMLNodeExtraData casts back to string.
                    ndCurr.Text = opeStr;
                    int nOpeType = Convert.ToInt16(opeType);
                    ndCurr.Properties["Style"].Value = Convert.ToString(nOpeType);
                }
            }
        }

        //修改当前所选节点的函数调用的函数名称
        private void ModifyFunUseNode(Node ndCurrNode, string sOriFunName, List<string> ltParamList, Node ndFatherNode)
        {//函数名称和其各参数的名称
            // Edits a function-call node. The dialog is filled with the project's function list,
            // the current name, the parameter texts and each parameter's Style code. The variable
            // table passed is the one the double-click handler loaded.
            FunSelForm fmFunSel = new FunSelForm();
            fmFunSel.m_htSelfFunList = pledit.ExpProjectInfo.Instance.mainForm.m_htFunList;
            fmFunSel.m_sSelFunName = sOriFunName;
            fmFunSel.m_ltParamDataList = ltParamList;
            // One Style code is added per out-link, in link order, so index i of the style list
            // matches index i of ltParamList built by the caller.
            foreach (Link kTemp in ndCurrNode.OutLinks)
            {
                fmFunSel.m_ltParamDataStyleList.Add(Convert.ToInt32(kTemp.Dst.Properties["Style"].Value));
            }
            fmFunSel.m_htWholeVarList = m_htWholeVarList;
            fmFunSel.ShowDialog();
            if (fmFunSel.m_bConfirm)
            {
                // On confirm, ExpMenuStripAndToolbarUtils.Delete(false) runs first and the parent
                // node is then marked selected. CreateFunUseNode receives no node argument, only
                // the new name, the parameters and their style codes.
                ExpMenuStripAndToolbarUtils.Delete(false);
                ndFatherNode.Selected = true;
                string sNewFunName = fmFunSel.m_sSelFunName;
                List<string> ltNewParamList = fmFunSel.m_ltParamDataList;
                List<int> ltParamTypeList = fmFunSel.m_ltParamDataStyleList;
                ExpMenuStripAndToolbarUtils.CreateFunUseNode(sNewFunName, ltNewParamList, ltParamTypeList);
            }
        }

        //双击事件
        private void CaseFlow_DoubleClick(Object sender, System.EventArgs e)
        {
            // Only nodes with at least one in-link are edited, so a double-click on the root or on
            // empty canvas does nothing. The first in-link's origin is used as the parent.
            Item itSel = SelectedItem;

            {
                if (itSel is Node)
                {
                    Node ndCurr = (Node)itSel;
                    Node.LinksCollection lnksInLinks = ndCurr.InLinks;
                    if (lnksInLinks.Count > 0)
                    {
                        Link lk = lnksInLinks[0];
                        Node ndFather = lk.Org;
                        int nType = Convert.ToInt32(ndCurr.Properties["Type"].Value);

                        //填写及修改当前节点的属性
                        if (m_htWholeVarList.Count == 0)
                        {
                            m_htWholeVarList = pledit.ExpProjectInfo.Instance.mainForm.m_htWholeVarList;
                        }

                        // Type 0 marks an operator node, and any other Type marks an operand,
                        // which goes to ModifyOperantVal together with its parent.
                        if (nType == 0)
                        {
                            int nTemp = Convert.ToInt32(ndCurr.Properties["EnumIndex"].Value);
                            Constants.YtFuHaoType ytType = (Constants.YtFuHaoType)nTemp;

                            // Of the operator nodes, only function calls can be edited. Their
                            // parameter texts are collected in out-link order. Double-clicking any
                            // other operator does nothing.
                            if (ytType == Constants.YtFuHaoType.YT_FUNCALL_OPERATOR)
                            {
                                string sFunName = ndCurr.Text;
                                Node.LinksCollection OutLinks = ndCurr.OutLinks;
                                Node ndCuSon;
                                List<string> ltParamList = new List<string>();

                                foreach (Link kTemp in OutLinks)
                                {
                                    ndCuSon = kTemp.Dst;
                                    ltParamList.Add(ndCuSon.Text);
                                }
                                ModifyFunUseNode(ndCurr, sFunName, ltParamList, ndFather);
                            }
                        }
                        else
                        {
                            ModifyOperantVal(ndCurr, ndFather);
                        }
                    }
                }
            }
        }

        //向XML保存新加的属性
        private void CaseFlow_WriteXMLNodeExtraData(Object sender, WriteXMLNodeExtraDataEventArgs e)
        {
            // Writes the extra node properties as child elements named after the properties. Each
            // value is cast to string, so these properties must hold strings. The Style assignment
            // in ModifyOperantVal and ExpMyTask.Undo both store strings.
            string str = null;

            if (e.Node.Properties["Level"].Value != null)
            {
                str = (string)e.Node.Properties["Level"].Value;
                int len = str.Length;
                // Level is written only when it is non-empty. Type, EnumIndex and Style are
                // written whenever they are non-null, even when empty.
                if (len > 0)
                {
                    e.Writer.WriteElementString("Level", str);
                }
            }

            if (e.Node.Properties["Type"].Value != null)
            {
                str = (string)e.Node.Properties["Type"].Value;
                e.Writer.WriteElementString("Type", str);
            }

            if (e.Node.Properties["EnumIndex"].Value != null)
            {
                str = (string)e.Node.Properties["EnumIndex"].Value;
                e.Writer.WriteElementString("EnumIndex", str);
            }

            if (e.Node.Properties["Style"].Value != null)
            {
                str = (string)e.Node.Properties["Style"].Value;
                e.Writer.WriteElementString("Style", str);
            }
        }

        //从XML 中装载新加的属性
        private void CaseFlow_ReadXMLNodeExtraData(Object sender, ReadXMLNodeExtraDataEventArgs e)
        {
            // Handles one element per call. It matches the reader's current element name against
            // the four names the writer uses, and ReadElementContentAsString moves the reader past
            // that element. Any other element name is left for the reader's caller.
            if (e.Reader.Name == "Level")
            {
                e.Node.Properties["Level"].Value = e.Reader.ReadElementContentAsString();
                return;
            }

            if (e.Reader.Name == "Type")
            {
                e.Node.Properties["Type"].Value = e.Reader.ReadElementContentAsString();
                return;
            }

            if (e.Reader.Name == "EnumIndex")
            {
                e.Node.Properties["EnumIndex"].Value = e.Reader.ReadElementContentAsString();
                return;
            }

            if (e.Reader.Name == "Style")
            {
                e.Node.Properties["Style"].Value = e.Reader.ReadElementContentAsString();
            }
        }

        //获取指定坐标的节点
        private Node GetNodeAtSpecPoint(Point ptPoint)
        {
            // Returns the first node, in Nodes order, whose rectangle contains the point. Returns
            // null when no node does. Overlapping nodes resolve to whichever comes first in the
            // collection.
            Node ndRet = null;
            foreach (Node node in Nodes)
            {
                RectangleF ret = node.Rect;
                if (ret.Contains(ptPoint))
                {
                    ndRet = node;
                    break;
                }
            }
            return ndRet;
        }

        //单击事件
        private void CaseFlow_Click(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                MessageBox.Show("Right");
            }
            else
            {
                MessageBox.Show("Left");
            }
        }

        //鼠标点击事件
        private void CaseFlow_MouseClick(object sender, MouseEventArgs e)
        {
            Point ptTemp = new Point();
            ptTemp.X = e.X;
            ptTemp.Y = e.Y;

            PointToClient(ptTemp);
            // Only left clicks change state. A click that leaves a node selected activates the
            // node menus with value 1.
            if (e.Button == MouseButtons.Left)
            {
                Item itTemp = this.SelectedItem;
                if (itTemp as Node != null)
                {
                    pledit.ExpProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTACTIVATETREENODE, 1);
                }
                else
                {
                    // A left click that leaves no node selected clears the selection and removes
                    // the context menu, then resets the menus with YTSELECTTREE and value 0.
                    this.SelectedItems.Clear();
                    this.ContextMenuStrip = null;
                    pledit.ExpProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTSELECTTREE, 0);
                }
            }
        }

        //删除指定节点及其之后节点
        //考虑删除节点: 若是孤立的表达式为应用类型的节点;否则为根节点、复杂命令节点、最外层操作符节点等结构。
        public void DelSubTree(Node ndCurrNode)
        {
            // Removes a node and everything reachable through its out-links, depth first, so the
            // children are gone before their parent. The node's Children are also removed from
            // Nodes. Leaf nodes take the else branch, which does the same without recursing.
            Node.LinksCollection lnkOuts = ndCurrNode.OutLinks;
            Node ndCuSon;
            int nCount = lnkOuts.Count;
            int nChildCt = ndCurrNode.Children.Count;
            var chIts = ndCurrNode.Children;
            List<Node> ltChildsTemp = new List<Node>();

            if (nCount > 0)
            {
                List<Node> ltSonsTemp = new List<Node>();
                // The destinations are copied first, so the recursion, which removes nodes, works
                // from a fixed list rather than from the live link collection those removals may
                // touch.
                foreach (Link kt in lnkOuts)
                {
                    ltSonsTemp.Add(kt.Dst);
                }
                foreach (Node ndSon in ltSonsTemp)
                {
                    ndCuSon = ndSon;
                    DelSubTree(ndCuSon);
                }

                // The Children collection is copied the same way before removal, so Nodes.Remove
                // never runs while that collection is being enumerated.
                foreach (Node item in ndCurrNode.Children)
                {
                    ltChildsTemp.Add(item);
                }

                foreach (Node item in ltChildsTemp)
                {
                    Nodes.Remove(item);
                }
                Nodes.Remove(ndCurrNode);
            }
            else
            {
                foreach (Node item in ndCurrNode.Children)
                {
                    ltChildsTemp.Add(item);
                }

                foreach (Node item in ltChildsTemp)
                {
                    Nodes.Remove(item);
                }
                Nodes.Remove(ndCurrNode);
            }
        }

        //获取树中所有节点的个数
        public int GetNodesCountInTree()
        {
            // Counts the nodes that have any value in EventType. Nodes with no EventType value are
            // never counted, and an empty graph returns 0.
            int nCount = 0;
            int nTemp = -1;
            foreach (Node node in Nodes)
            {
                if (node.Properties["EventType"].Value != null)
                {
                    nTemp = Convert.ToInt32(node.Properties["EventType"].Value != null);
                    if (nTemp >= 0)
                    {
                        nCount++;
                    }
                }
            }
            return nCount;
        }

        //修改节点菜单响应事件
        private void ModifyNode_Click(object sender, EventArgs e)
        {
            ModifySelNode();
        }

        void InitializeComponent()
        {
            SuspendLayout();
            MultiSel = false;
            Name = "ExpFlow";
            BeforeRemoveNode += new TalGraph.BeforeRemoveNodeEventHandler(ExpFlow_BeforRemoveNode);
            ResumeLayout(false);

        }

        //对某一对象进行深度拷贝
        public object CloneObject(object o)
        {
            // Builds a new object of the same runtime type by reflection and copies its public
            // properties. The type needs a public parameterless constructor, or InvokeMember
            // throws.
            Type t = o.GetType();
            System.Reflection.PropertyInfo[] properties = t.GetProperties();

            object p = t.InvokeMember("", System.Reflection.BindingFlags.CreateInstance, null, o, null);

            foreach (System.Reflection.PropertyInfo pi in properties)
            {
                // Only writable properties are copied, and each value is assigned as is.
                // Reference-typed values therefore end up shared between the source and the new
                // object, and read-only state is not copied.
                if (pi.CanWrite)
                {
                    object value = pi.GetValue(o, null);
                    pi.SetValue(p, value, null);
                }
            }
            return p;
        }

        //根据缺省规则生成表达式字符串
        public string GenExpByDft(Node ndCurrNode, int nLevel)
        {
            // Recursively turns the subtree under a node into expression text. nLevel is 0 for the
            // starting node and grows by one per recursion. Operand nodes return their text, and
            // operator nodes build text from their children in out-link order.
            string strRet = "";
            string strTemp = "";
            string strTemp2 = "";
            string sOpeate;

            int nType = Convert.ToInt16(ndCurrNode.Properties["Type"].Value);
            //1.运算符节点情况
            if (nType == 0)
            {
                int nTemp = Convert.ToInt16(ndCurrNode.Properties["EnumIndex"].Value);
                Constants.YtFuHaoType ytType = (Constants.YtFuHaoType)nTemp;

                int nCount = 0;
                bool bSingle = false;

                //函数调用
                if (ytType == Constants.YtFuHaoType.YT_FUNCALL_OPERATOR)
                {
                    strTemp = "";
                    string strName = ndCurrNode.Text;
                    Node.LinksCollection lnksOut = ndCurrNode.OutLinks;
                    int nTemp2 = lnksOut.Count;
                    // A call with no parameter links produces "name()". Example: a node with text
                    // "init" and no children gives "init()".
                    if (nTemp2 == 0)
                    {
                        strRet = (strName + "()");
                    }
                    else
                    {
                        // Parameters are taken as the children's raw text joined by commas,
                        // without recursing. Example: "max" with children "a" and "b" gives
                        // "max(a,b)".
                        foreach (Link kTemp in lnksOut)
                        {
                            Node ndTemp = kTemp.Dst;
                            strTemp = ndTemp.Text;
                            if (nCount == 0)
                            {
                                strTemp2 = strTemp;
                            }
                            else
                            {//说明有两个孩子
                                strTemp2 += "," + strTemp;
                            }
                            nCount++;
                        }
                        strRet = strName + '(' + strTemp2 + ')';
                    }
                }
                //数组元素运算符
                else if (ytType == Constants.YtFuHaoType.YT_ELEM_OPERATOR)
                {
                    // The first child gives the array text and each later child is appended in
                    // brackets. Example: children "arr" and "i" give "arr[i]". Children "m", "i"
                    // and "j" give "m[i][j]".
                    Node.LinksCollection lnksOut = ndCurrNode.OutLinks;
                    foreach (Link kTemp in lnksOut)
                    {
                        Node ndTemp = kTemp.Dst;
                        strTemp = GenExpByDft(ndTemp, nLevel + 1);
                        if (nCount == 0)
                        {
                            strRet = strTemp;
                        }
                        else
                        {
                            strRet += '[' + strTemp + ']';
                        }
                        nCount++;
                    }
                }
                //强制转换算符
                else if (ytType == Constants.YtFuHaoType.YT_CAST_OPERATOR)
                {
                    // Each child's text is wrapped in parentheses and the pieces are joined
                    // without separators. Example: children "int" and "x" give "(int)(x)".
                    Node.LinksCollection lnksOut = ndCurrNode.OutLinks;

                    foreach (Link kTemp in lnksOut)
                    {
                        Node ndTemp = kTemp.Dst;
                        if (nCount == 0)
                        {
                            strRet = '(' + ndTemp.Text + ')';
                        }
                        else
                        {
                            strRet += '(' + ndTemp.Text + ')';
                        }
                        nCount++;
                    }
                }
                else
                {

                    sOpeate = ndCurrNode.Text;
                    Node.LinksCollection lnksOut = ndCurrNode.OutLinks;
                    int nOutCount = lnksOut.Count;
                    if (nOutCount > 0)
                    {
                        foreach (Link kTemp in lnksOut)
                        {
                            Node ndTemp = kTemp.Dst;
                            strTemp = GenExpByDft(ndTemp, nLevel + 1);
                            if (nCount == 0)
                            {
                                // With exactly one child, a single-operand operator goes in front
                                // with no space, as in "-a". Any other operator goes after with a
                                // space, as in "a ++".
                                if (nOutCount == 1)
                                {
                                    bSingle = TypeOper.IfSingleOperantOperator(ytType);
                                    if (bSingle)
                                    {
                                        strRet = sOpeate + strTemp;
                                    }
                                    else
                                    {
                                        strRet = strTemp + " " + sOpeate;
                                    }
                                }
                                else
                                {
                                    strRet = strTemp;
                                }
                            }
                            else
                            {
                                // With two or more children, the operator text is placed between
                                // each pair. Example: "+" with children a, b and c gives "a + b +
                                // c". An operator with no children returns just its own text.
                                strRet += " " + sOpeate + " " + strTemp;
                            }
                            nCount++;
                        }
                    }
                    else
                    {
                        strRet = sOpeate;
                    }
                }

                //嵌套非最高优先级子表达式的表达式要用括号()括起来
                if (nLevel > 0)
                {
                    // Any operator below the starting node is wrapped in parentheses. Example: "*"
                    // at level 0 over "+"(a, b) and c gives "(a + b) * c". A nested function call
                    // also gets parentheses, as in "(max(a,b))".
                    strRet = "(" + strRet + ")";
                }
            }
            //2.应用的操作数节点情况
            else
            {
                // Operand nodes give their text unchanged, and nothing is added at any level.
                strTemp2 = ndCurrNode.Text;
                strRet = strTemp2;
            }
            return strRet;
        }

        private void ExpFlow_BeforRemoveNode(object sender, BeforeRemoveNodeEventArgs e)
        {
        }
    }

    //ExpMyTask 需要从Task派生
    internal class ExpMyTask : Task
    {
        /// <summary>
        /// Action code written into Code so the task can be identified as a node modification.
        /// ExpMyTask records the node's Text, Tooltip, Level, Type, EnumIndex and Style, so one
        /// task can switch the node between two states.
        /// </summary>
        private const int ACTION_MODIFY_NODE = 1001;

        //变量不设定初值，而是在构造函数里赋值
        private Node m_node;
        private string m_oldName;
        private string m_oldComment;
        /// <summary>
        /// -1 stands for a property that had no value when the snapshot was taken.
        /// </summary>
        private int m_nOldType = -1;
        private int m_nOldLevel = -1;
        private int m_nOldEnumIndex = -1;
        private int m_nOldStyle = -1;

        //下面这个构造函数是类外不可调用的，只有类自身可以调用: 访问限制是private
        private ExpMyTask()
        {

        }

        //如下构造函数有访问限制: internal
        internal ExpMyTask(Node node)
        {
            // Takes the snapshot at construction, so the task must be created before the node is
            // changed for Undo to restore the earlier values. Text and Tooltip are cast to string
            // and keep a null as null.
            Code = (Alrerel.Graph.Action)ACTION_MODIFY_NODE;
            m_node = node;
            m_oldName = (string)node.Properties["Text"].Value;
            m_oldComment = (string)node.Properties["Tooltip"].Value;
            if (node.Properties["Level"].Value != null)
            {
                m_nOldLevel = Convert.ToInt32(node.Properties["Level"].Value);
            }
            if (node.Properties["Type"].Value != null)
            {
                m_nOldType = Convert.ToInt32(node.Properties["Type"].Value);
            }
            if (node.Properties["EnumIndex"].Value != null)
            {
                m_nOldEnumIndex = Convert.ToInt32(node.Properties["EnumIndex"].Value);
            }
            if (node.Properties["Style"].Value != null)
            {
                m_nOldStyle = Convert.ToInt32(node.Properties["Style"].Value);
            }
        }

        //Different versions of redo
        public override void Redo()
        {
            // Undo swaps the saved values with the current ones, so calling it again moves the
            // node back to the other state. Redo therefore reuses it.
            Undo();
        }

        //Different versions of undo
        public override void Undo()
        {
            // The current values are read first, using Convert.ToString for Text and Tooltip,
            // which turns a null into an empty string. The numeric properties use -1 when they
            // have no value.
            string newName = Convert.ToString(m_node.Properties["Text"].Value);
            string newComment = Convert.ToString(m_node.Properties["Tooltip"].Value);
            int nNewType = -1;
            int nNewLevel = -1;
            int nNewEnumIndex = -1;
            int nNewStyle = -1;
            if (m_node.Properties["Type"].Value != null)
            {
                nNewType = Convert.ToInt32(m_node.Properties["Type"].Value);
            }
            if (m_node.Properties["Level"].Value != null)
            {
                nNewLevel = Convert.ToInt32(m_node.Properties["Level"].Value);
            }
            if (m_node.Properties["EnumIndex"].Value != null)
            {
                nNewEnumIndex = Convert.ToInt32(m_node.Properties["EnumIndex"].Value);
            }
            if (m_node.Properties["Style"].Value != null)
            {
                nNewStyle = Convert.ToInt32(m_node.Properties["Style"].Value);
            }

            // The saved values are written back as strings. A property that had no value at
            // snapshot time comes back as "-1", not as null, and WriteXMLNodeExtraData will then
            // save it.
            m_node.Properties["Text"].Value = m_oldName;
            m_node.Properties["Tooltip"].Value = m_oldComment;
            m_node.Properties["Type"].Value = Convert.ToString(m_nOldType);
            m_node.Properties["Level"].Value = Convert.ToString(m_nOldLevel);
            m_node.Properties["EnumIndex"].Value = Convert.ToString(m_nOldEnumIndex);
            m_node.Properties["Style"].Value = Convert.ToString(m_nOldStyle);
            // Storing the values read above as the new snapshot lets the next Undo or Redo restore
            // the state this call replaced.
            m_oldName = newName;
            m_oldComment = newComment;
            m_nOldType = nNewType;
            m_nOldLevel = nNewLevel;
            m_nOldEnumIndex = nNewEnumIndex;
            m_nOldStyle = nNewStyle;
        }
    }
}
