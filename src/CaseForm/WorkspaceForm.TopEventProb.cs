/*
 * Computes a fault tree's top-event probability by walking upward from the bottom events one level
 * per recursive call, resolving a gate once each child event has a value. Gate results are cached
 * by gate index in m_htSimuNodeList and in the newest YtStepProbCompAuxData entry, and
 * middle-event results are cached by name in m_htMiddleEventProbList, which later levels read
 * back. GetTopEventProbByBTVT must run first: it clears these caches, pushes the step data that
 * the other methods read, and splits the work on FDEP triggers by calling itself. Dynamic gates
 * and dependent sub-trees go through a modal QuantAnlyProcessForm, which is shown on the UI
 * thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;
using Alrerel.Graph;

namespace pledit.CaseForm
{
    public partial class WorkspaceForm : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        #region private function 

        /**
		 * @func ComputeDynGateProb
		 *       compute the probability value of a dynamic gate (and, or) by reference the checked min cut set 
		 * @return double
		 */

        double ComputeDynGateProb(Hashtable htMinCurSet, Hashtable htSpareList)
        {
            // -1 is the unresolved result, and it is kept when the dialog ends without setting
            // m_bComplete. GetSpeGateNodeProb passes it on unchanged.
            double dProb = -1;
            QuantAnlyProcessForm quantAnylyPro = new QuantAnlyProcessForm();
            bool bComplete = false;

            quantAnylyPro.m_htMinCurSet = htMinCurSet;
            // This is the same cut-set type value that ComputSonPartTreeProb sets for a dynamic
            // tree. Here it is always set, because the cut sets come from a dynamic gate.
            quantAnylyPro.m_nCutSetType = 1;
            quantAnylyPro.m_nDataMode = m_nDataMode;
            quantAnylyPro.m_nFileIndex = m_nFileIndex;
            quantAnylyPro.m_wfCurrSpace = this;
            // The dialog receives this form's gate cache, so it can read probabilities already
            // found for other gates in the same pass.
            quantAnylyPro.m_htSimuNodeList = m_htSimuNodeList;
            quantAnylyPro.m_htSpareList = htSpareList;
            quantAnylyPro.m_dTimePoint = m_dTimePoint;

            // ShowDialog blocks until the progress dialog closes. Its result fields are read only
            // after that.
            // Shown on the UI thread: this runs on ParseTreeProcessForm's worker, and Mono can show a
            // form only on the thread that runs the windows.
            this.Invoke((MethodInvoker)delegate { quantAnylyPro.ShowDialog(); });
            // m_bComplete and m_dTopEventProb are the dialog's results. They are read only after
            // ShowDialog has returned on the UI thread.
            bComplete = quantAnylyPro.m_bComplete;
            if (bComplete)
            {
                dProb = quantAnylyPro.m_dTopEventProb;
            }

            return dProb;
        }

        /**
		 * @func GetSpeGateNodeProb
		 *       compute the probability value of a non_dynamic gate by links relationship
		 * @param Node ndCurrGate: the current gate node which need to be computed
		 * @param boolbStructureAux:true-use not but mode otherwise use or mode.
		 * @return double
		 */
        double GetSpeGateNodeProb(Node ndCurrGate, bool bStructureAux)
        {
            // -1 marks the gate as unresolved. Callers of GetNodeProb in this method treat any
            // value that is not above zero as unresolved, except for the NOT gate, which accepts
            // 0.
            double dProb = -1;
            // The gate's first in-link leads to the event the gate belongs to. That event's name
            // is later used to store the result on every event with the same name, and its place
            // in the tree decides whether dynamic gates may be computed.
            Link inLink = ndCurrGate.InLinks[0];
            Node ndParentEvent = inLink.Org;
            string sGateText = ndParentEvent.Text;
            int nGateIndex = ndCurrGate.Index;
            int i = 0;

            Node.LinksCollection OutLinks;
            Node ndTemp;
            double dTemp = 0;
            string sNumber;
            double dDecNumber;
            bool bIfAllChildNodeGetProb = false;
            int nChildNodeCount = 0;
            bool bIfStaticParent = false;
            Hashtable htMinCutSet = new Hashtable();
            Hashtable htSparePartList = new Hashtable();
            int nState = 0;
            List<double> ldChildNodeProbList = new List<double>();
            Hashtable htSimuNodeList = new Hashtable();
            int nStepAuxDataCount = m_ltStepAuxDataList.Count;
            YtStepProbCompAuxData stepAuxData = new YtStepProbCompAuxData();
            // The cache comes from the newest step entry. With no step entry, the lookup uses a
            // fresh empty table and so never finds a cached value.
            if (nStepAuxDataCount > 0)
            {
                stepAuxData = m_ltStepAuxDataList[nStepAuxDataCount - 1];
                htSimuNodeList = stepAuxData.htSimuNodeList;
            }
            // A cached gate returns at once. Keys are gate node indices, and the value is whatever
            // was stored, converted to double.
            if (htSimuNodeList.ContainsKey(nGateIndex))
            {
                dProb = Convert.ToDouble(htSimuNodeList[nGateIndex]);
                return dProb;
            }
            int GateType = Convert.ToInt32(ndCurrGate.Properties["GateType"].Value);
            switch (GateType)
            {
                // The AND result is the product of all children. For example, children 0.1 and 0.2
                // give 0.02. The first child that is not positive stops the loop and makes the
                // whole gate -1.
                case (int)Constants.YtLogicGateType.YTANDGATE:
                    {
                        dProb = 1;
                        bIfAllChildNodeGetProb = true;
                        OutLinks = ndCurrGate.OutLinks;
                        foreach (Link ndLink in OutLinks)
                        {
                            ndTemp = ndLink.Dst;
                            dTemp = GetNodeProb(ndTemp, bStructureAux);
                            if (dTemp > 0)
                            {
                                dProb *= dTemp;
                            }
                            else
                            {
                                bIfAllChildNodeGetProb = false;
                                dProb = -1;
                                break;
                            }
                        }
                        break;
                    }
                // All children must be positive before ComputeCombinProb combines the list. If a
                // child fails, or there are more than 12 children, dProb keeps its -1 start value.
                case (int)Constants.YtLogicGateType.YTORGATE:
                    {
                        bIfAllChildNodeGetProb = true;
                        OutLinks = ndCurrGate.OutLinks;
                        foreach (Link ndLink in OutLinks)
                        {
                            ndTemp = ndLink.Dst;
                            dTemp = GetNodeProb(ndTemp, bStructureAux);
                            if (dTemp > 0)
                            {
                                ldChildNodeProbList.Add(dTemp);
                            }
                            else
                            {
                                bIfAllChildNodeGetProb = false;
                                break;
                            }
                        }
                        if (bIfAllChildNodeGetProb)
                        {
                            nChildNodeCount = ldChildNodeProbList.Count;
                            if (nChildNodeCount <= 12)
                            {
                                dProb = ComputeCombinProb(ldChildNodeProbList);
                            }
                        }
                        break;
                    }
                case (int)Constants.YtLogicGateType.YTNOTGATE:
                    {
                        dProb = 1;
                        OutLinks = ndCurrGate.OutLinks;
                        // Only the first out link is used. The result is 1 minus that child's
                        // value; an unresolved child (-1) leaves -1.
                        Link ndOutLink = OutLinks[0];
                        ndTemp = ndOutLink.Dst;
                        dTemp = GetNodeProb(ndTemp, bStructureAux);
                        // Unlike the other gates, a child value of exactly 0 counts as resolved
                        // here and gives 1.
                        dProb = dTemp >= 0 ? 1 - dTemp : -1;
                        break;
                    }
                // Only a gate with exactly two counted children gets a value: p1(1-p2) + p2(1-p1).
                // For example, 0.1 and 0.2 give 0.08 + 0.18 = 0.26. Any other child count leaves
                // -1.
                case (int)Constants.YtLogicGateType.YTXORGATE:
                    {
                        bIfAllChildNodeGetProb = true;
                        // The first output, the gate's label 不同时发生, is left out.
                        foreach (Node ndSon in GetSonEventNodeListByGateNode(ndCurrGate))
                        {
                            dTemp = GetNodeProb(ndSon, bStructureAux);
                            if (dTemp > 0)
                            {
                                ldChildNodeProbList.Add(dTemp);
                            }
                            else
                            {
                                bIfAllChildNodeGetProb = false;
                                break;
                            }
                        }
                        if (bIfAllChildNodeGetProb)
                        {
                            nChildNodeCount = ldChildNodeProbList.Count;
                            if (nChildNodeCount == 2)
                            {
                                dProb = ldChildNodeProbList[0] * (1 - ldChildNodeProbList[1])
                                        + ldChildNodeProbList[1] * (1 - ldChildNodeProbList[0]);
                            }
                        }
                        break;
                    }
                // The first out-link's node is read straight from its "Prob" property instead of
                // through GetNodeProb. Each later child goes through GetNodeProb. All the values
                // are multiplied, and the first value that is not positive makes the gate -1.
                // GetSonEventNodeListByGateNode leaves this first node out of the readiness check.
                case (int)Constants.YtLogicGateType.YTFORBIDGATE:
                    {
                        // nState counts the links already handled. It is 0 only for the first
                        // out-link, which is the one read from its property.
                        nState = 0;
                        dProb = 1;
                        bIfAllChildNodeGetProb = true;
                        OutLinks = ndCurrGate.OutLinks;
                        foreach (Link ndLink in OutLinks)
                        {
                            ndTemp = ndLink.Dst;
                            if (nState == 0)
                            {
                                dTemp = Convert.ToDouble(ndTemp.Properties["Prob"].Value);
                            }
                            else
                            {
                                dTemp = GetNodeProb(ndTemp, bStructureAux);
                            }
                            if (dTemp > 0)
                            {
                                dProb *= dTemp;
                            }
                            else
                            {
                                bIfAllChildNodeGetProb = false;
                                dProb = -1;
                                break;
                            }
                            nState++;
                        }
                        break;
                    }
                // This is the same computation as the inhibit-type gate above: the first node's
                // "Prob" times the later children's values, or -1 on any value that is not
                // positive.
                case (int)Constants.YtLogicGateType.YTSEQANDGATE:
                    {
                        nState = 0;
                        dProb = 1;
                        bIfAllChildNodeGetProb = true;
                        OutLinks = ndCurrGate.OutLinks;
                        foreach (Link ndLink in OutLinks)
                        {
                            ndTemp = ndLink.Dst;
                            if (nState == 0)
                            {
                                dTemp = Convert.ToDouble(ndTemp.Properties["Prob"].Value);
                            }
                            else
                            {
                                dTemp = GetNodeProb(ndTemp, bStructureAux);
                            }
                            if (dTemp > 0)
                            {
                                dProb *= dTemp;
                            }
                            else
                            {
                                bIfAllChildNodeGetProb = false;
                                dProb = -1;
                                break;
                            }
                            nState++;
                        }
                        break;
                    }
                // DecConst is read as text, parsed as an int and kept as a double, so it can bound
                // the inner loop below. Every out-link is collected here, including the first one,
                // which GetSonEventNodeListByGateNode skips.
                case (int)Constants.YtLogicGateType.YTDECGATE:
                    {
                        dProb = 1;
                        sNumber = Convert.ToString(ndCurrGate.Properties["DecConst"].Value);
                        dDecNumber = Convert.ToInt32(sNumber);
                        bIfAllChildNodeGetProb = true;
                        OutLinks = ndCurrGate.OutLinks;
                        foreach (Link ndLink in OutLinks)
                        {
                            ndTemp = ndLink.Dst;
                            dTemp = GetNodeProb(ndTemp, bStructureAux);
                            if (dTemp > 0)
                            {
                                ldChildNodeProbList.Add(dTemp);
                            }
                            else
                            {
                                bIfAllChildNodeGetProb = false;
                                break;
                            }
                        }
                        if (bIfAllChildNodeGetProb == true)
                        {
                            // The child positions 0..n-1 are handed to GetCombinationList instead
                            // of the values, so each combination indexes into ldChildNodeProbList.
                            List<short> ldCurrList = new List<short>();
                            List<short> ldCurrSet = new List<short>();
                            int j = 0;
                            double dTempResult = 0;
                            double dOddResult = 0;
                            nChildNodeCount = ldChildNodeProbList.Count;
                            i = 0;
                            for (; i < nChildNodeCount; i++)
                            {
                                ldCurrList.Add((short)i);
                            }

                            List<List<short>> lldCombinResult = this.GetCombinationList<short>(ldCurrList, (int)dDecNumber);
                            List<double> ldCombinRsult = new List<double>();
                            double dCurrLevelResult = 0;
                            nChildNodeCount = lldCombinResult.Count;
                            // From here on, nChildNodeCount holds the number of combinations, not
                            // the number of children. With no combinations, the gate stays
                            // unresolved at -1.
                            if (nChildNodeCount > 0)
                            {
                            
                                i = 0;
                                // The first term is the sum, over the combinations, of the product
                                // of the first DecConst child values in each. Each combination
                                // must therefore hold at least DecConst entries.
                                for (; i < nChildNodeCount; i++)
                                {
                                    ldCurrSet = lldCombinResult[i];
                                    dTempResult = 1;
                                    j = 0;
                                    for (; j < dDecNumber; j++)
                                    {
                                        dTempResult *= ldChildNodeProbList[ldCurrSet[j]];
                                    }
                                    dOddResult += dTempResult;
                                }
                                // Levels 2 up to the combination count are added with sign
                                // (-1)^(i+1): level 2 is subtracted, level 3 is added, and so on.
                                // A level whose value is not positive is left out.
                                i = 2;
                                for (; i <= nChildNodeCount; i++)
                                {
                                    dCurrLevelResult = this.ComSpecLevStepValForDecGate(i, lldCombinResult, ldChildNodeProbList);
                                    if (dCurrLevelResult > 0)
                                    {
                                        dOddResult += (Math.Pow(-1, i + 1) * dCurrLevelResult);
                                    }
                                }
                                dProb = dOddResult;
                            }
                            else
                            {
                                dProb = -1;
                            }
                        }

                        break;
                    }
                // Unknown gate types are never computed here and return -1.
                default:
                    break;
                // These dynamic gates are computed only when the owning event's parent gate is
                // static, or when the owning event is a root. Otherwise dProb stays -1. Their
                // spare-part table stays empty.
                case (int)Constants.YtLogicGateType.YTDYNPRIANDGATE:
                case (int)Constants.YtLogicGateType.YTDYNHOTREPOGATE:
                    {
                        bIfStaticParent = IfStaticParentGate(ndParentEvent);
                        if (bIfStaticParent || (ndParentEvent.InLinks.Count == 0))
                        {
                            dProb = 1;
                            bIfAllChildNodeGetProb = true;
                            OutLinks = ndCurrGate.OutLinks;
                            // The one-level cut set is built from the owning event and the gate's
                            // out-links. The dialog then turns it into a probability.
                            htMinCutSet = this.GetOneLevelDynGateCutSet(ndParentEvent, OutLinks, GateType);
                            dProb = this.ComputeDynGateProb(htMinCutSet, htSparePartList);
                            
                        }
                        break;
                    }
                // The sequence-dependent gate is a cold spare of its outputs in order.
                case (int)Constants.YtLogicGateType.YTDYNSEQANDGATE:
                case (int)Constants.YtLogicGateType.YTDYNWARMREPOGATE:
                case (int)Constants.YtLogicGateType.YTDYNCOLDREPOGATE:
                    {
                        // This uses the same static-parent or root condition as the gates above.
                        // In addition, a spare-part table is built from this gate and passed to
                        // the dialog together with the cut set.
                        bIfStaticParent = IfStaticParentGate(ndParentEvent);
                        if (bIfStaticParent || (ndParentEvent.InLinks.Count == 0))
                        {
                            dProb = 1;
                            bIfAllChildNodeGetProb = true;
                            OutLinks = ndCurrGate.OutLinks;
                            htSparePartList = this.GetSpecDynGateSparePartList(ndCurrGate, GateType);
                            htMinCutSet = this.GetOneLevelDynGateCutSet(ndParentEvent, OutLinks, GateType);
                            dProb = this.ComputeDynGateProb(htMinCutSet, htSparePartList);
                        }
                        break;
                    }
                // Under the same static-parent or root condition, this result is the product of
                // all out-link children, as for AND. Any child that is not positive makes it -1.
                case (int)Constants.YtLogicGateType.YTDYNFUNCRELGATE:
                    {
                        bIfStaticParent = IfStaticParentGate(ndParentEvent);
                        if (bIfStaticParent || (ndParentEvent.InLinks.Count == 0))
                        {
                            dProb = 1;
                            bIfAllChildNodeGetProb = true;
                            OutLinks = ndCurrGate.OutLinks;
                            foreach (Link ndLink in OutLinks)
                            {
                                ndTemp = ndLink.Dst;
                                dTemp = GetNodeProb(ndTemp, bStructureAux);
                                if (dTemp > 0)
                                {
                                    dProb *= dTemp;
                                }
                                else
                                {
                                    bIfAllChildNodeGetProb = false;
                                    dProb = -1;
                                    break;
                                }
                            }
                        }
                        break;
                    }
            }
            // Only positive results are cached. Unresolved gates are tried again on a later visit.
            if (dProb > 0)
            {
                if (!htSimuNodeList.ContainsKey(nGateIndex))
                {
                    // Index 0 is the node that GetTopEventProbByBTVT takes as the top, so the gate
                    // of an event at index 0 is not stored here.
                    if (ndParentEvent.Index > 0)
                    {
                        List<Node> ltEventNodeList = this.GetNodeListWithSameName(sGateText);
                        foreach (Node ndEvent in ltEventNodeList)
                        {
                            // The copy of a middle event picked as an FDEP trigger has no gate, and
                            // a transfer event's gate stands for its target's.
                            if (ndEvent.OutLinks.Count == 0 || Convert.ToInt32(ndEvent.OutLinks[0].Dst.Properties["GateType"].Value) == (int)Constants.YtLogicGateType.YTTRANSITGATE) continue;
                            Node ndGateNode = ndEvent.OutLinks[0].Dst;
                            // Both tables receive the same key. Hashtable.Add throws on a key
                            // already present, so a same-named gate index must not already be
                            // stored in either table.
                            m_htSimuNodeList.Add(ndGateNode.Index, dProb);
                            htSimuNodeList.Add(ndGateNode.Index, dProb);
                         }
                        // The table is written back into the last slot of the list, which is the
                        // slot read at the start of the method, so later calls see the new
                        // entries.
                        stepAuxData.htSimuNodeList = htSimuNodeList;
                        m_ltStepAuxDataList[nStepAuxDataCount - 1] = stepAuxData;
                    }
                }
            }
            return dProb;
        }

        /// <summary>
        /// Returns true when both tables hold the same set of keys; values are not compared. For
        /// example, {3,5} against {5,3} is true, and {3,5} against {3,6} is false. Keys are
        /// enumerated as int, so a table with other key types throws. The pass uses this to tell
        /// whether a level made any progress.
        /// </summary>
        bool IfSameHashList(Hashtable htFirstList, Hashtable hSecondList)
        {
            bool bComplete = true;

            if (htFirstList.Count == hSecondList.Count)
            {
                foreach (int nIndex in htFirstList.Keys)
                {
                    if (!hSecondList.ContainsKey(nIndex))
                    {
                        bComplete = false;
                        break;
                    }
                }
            }
            else
            {
                bComplete = false;
            }

            return bComplete;
        }

        /**
		 * @func ComputSonPartTreeProb
		 *       Compute the dependent son tree by algorithm RMSOLT-DIFT in the side of normal ET.
		 * @param : string sSonTreeName: The indicated top event of sub tree need to compute
		 *          htMinCurSet:the list of checked min cut set.
		 *          htSimuNodeList : Simulate node list which have get the prob. value
		 *          bIfDynTree: true－a dynamic tree false：a static tree	
		 * @return double
		 */
        double ComputSonPartTreeProb(string sSonTreeName, Hashtable htMinCurSet, Hashtable htSimuNodeList, bool bIfDynTree, double dTimePoint, bool bStructureAux)
        {
            // The named sub-tree is sent to the quantitative analysis dialog with its cut sets and
            // the already known node probabilities. The method returns the dialog's top-event
            // probability, or -1 if the dialog did not complete.
            double dProb = -1;
            QuantAnlyProcessForm quantAnylyPro = new QuantAnlyProcessForm();
            double dTopEventProb = -1;
            string msg;
            int nLength;
            Hashtable htBottomNodeList = new Hashtable();
            List<string> ltRepeatCS_SimpNameList = new List<string>();
            List<string> ltRepeatCS_WholeNameList = new List<string>();
            string subMsg = "";
            int nIndex;
            int nHTCountAux = htSimuNodeList.Count;
            bool bComplete = false;
            List<SetEventSimpNameList> ltSimpNameCutSetList = new List<SetEventSimpNameList>();

            // The cut-set type is set only for a dynamic tree. A static tree keeps the dialog's
            // own setting.
            if (bIfDynTree)
            {
                quantAnylyPro.m_nCutSetType = 1;
            }
            quantAnylyPro.m_htMinCurSet = htMinCurSet;
            quantAnylyPro.m_nDataMode = m_nDataMode;
            quantAnylyPro.m_nFileIndex = m_nFileIndex;
            quantAnylyPro.m_wfCurrSpace = this;
            // This is the caller's table of known probabilities, not necessarily m_htSimuNodeList.
            // The pass passes m_htCondensedSonTreeProbList here.
            quantAnylyPro.m_htSimuNodeList = htSimuNodeList;
            quantAnylyPro.m_htMiddleEventProbList = m_htMiddleEventProbList;
            quantAnylyPro.m_htSpareList = m_htSparePartList;
            quantAnylyPro.m_bStructureAux = bStructureAux;
            // A time point that is not positive is not passed, and the dialog keeps its own value.
            if (dTimePoint > 0)
            {
                quantAnylyPro.m_dTimePoint = dTimePoint;
            }
            quantAnylyPro.m_ProbEventName = sSonTreeName;
            // Shown on the UI thread: this runs on ParseTreeProcessForm's worker, and Mono can show a
            // form only on the thread that runs the windows.
            this.Invoke((MethodInvoker)delegate { quantAnylyPro.ShowDialog(); });
            bComplete = quantAnylyPro.m_bComplete;
            // dTopEventProb keeps -1 unless the dialog reports completion, so a cancelled or
            // failed run returns -1.
            if (bComplete)
            {
                Hashtable htEventTable = quantAnylyPro.m_htEventTable;
                ltSimpNameCutSetList = quantAnylyPro.m_ltSimpNameCutSetList;
                List<string> ltWholeNameList = quantAnylyPro.m_ltWholeNameList;
                dTopEventProb = quantAnylyPro.m_dTopEventProb;
                msg = Convert.ToString(dTopEventProb);
                nLength = msg.Length;
                if (nLength > 8)
                {
                    nIndex = msg.IndexOf('E');
                    if (nIndex > 0)
                    {
                        subMsg = msg.Substring(nIndex, nLength - nIndex);
                    }
                    if ((nIndex > 8) || (nIndex < 0))
                    {
                        msg = msg.Substring(0, 8);
                    }
                    else
                    {
                        msg = msg.Substring(0, nIndex);
                    }
                    msg += subMsg;
                    subMsg = "";
                }
            }
            dProb = dTopEventProb;
            return dProb;
        }

        /// <summary>
        /// Returns the child events of a gate in out-link order. For the XOR, inhibit-type,
        /// sequence-AND and DEC gate types, the first out-link is skipped. For example, an XOR gate
        /// with three out-links yields only the last two.
        /// </summary>
        List<Node> GetSonEventNodeListByGateNode(Node ndCurrGateNode)
        {
            List<Node> ltSonEventNodeList = new List<Node>();
            Node ndTemp;
            int i = 0;
            int nGateType = Convert.ToInt32(ndCurrGateNode.Properties["GateType"].Value);
                      
            Node.LinksCollection OutLinks = ndCurrGateNode.OutLinks;
            foreach (Link ndLink in OutLinks)
            {
                ndTemp = ndLink.Dst;
                if (i == 0)
                {
                    if ((nGateType != (int)Constants.YtLogicGateType.YTXORGATE) && (nGateType != (int)Constants.YtLogicGateType.YTFORBIDGATE)
                        && (nGateType != (int)Constants.YtLogicGateType.YTSEQANDGATE) && (nGateType != (int)Constants.YtLogicGateType.YTDECGATE))
                    {
                        ndTemp = ndLink.Dst;
                        ltSonEventNodeList.Add(ndTemp);
                    }
                }
                else // i>0
                {
                    ndTemp = ndLink.Dst;
                    ltSonEventNodeList.Add(ndTemp);
                }

                i++;
            }

            return ltSonEventNodeList;
        }

        /// <summary>
        /// Returns true when every child event returned by GetSonEventNodeListByGateNode is known,
        /// either by node index in the bottom-event table or by name in the middle-event table. A
        /// gate with no counted children counts as ready. Bottom events are always in the bottom
        /// table, so only middle children can hold a gate back.
        /// </summary>
        bool IfSonNodeAllGetProb(Node ndCurrGateNode, Hashtable htBottomEventProbList, Hashtable htMiddleEventProbList, int nIndeState)
        {
            bool bComplete = true;

            Node.LinksCollection OutLinks = ndCurrGateNode.OutLinks;
            Node ndEvent;
            string sNodeName;

            List<Node> ltEventNodeList = GetSonEventNodeListByGateNode(ndCurrGateNode);
            foreach (Node ndTemp in ltEventNodeList)
            {
                sNodeName = ndTemp.Text;
                if (!htBottomEventProbList.ContainsKey(ndTemp.Index)
                 && (!htMiddleEventProbList.ContainsKey(sNodeName)))
                {
                    bComplete = false;
                    break;
                }
            }
          
            return bComplete;
        }

        /**
		 * @func PassThroughOneLevelNodeForBTVT
		 *       Pass Through the Whole Tree by algorithm RMSOLT-DIFT in the side of normal ET.
		 * @param : 
		 * @return double
		 */
        double PassThroughOneLevelNodeForBTVT(Hashtable htEventNodeList, Hashtable htBottomeEventNodeList, Hashtable htMultiCauseEventList, double dTimePoint, bool bStructureAux)
        {
            // Handles one level of events (keys are node indices) and builds the next level, then
            // calls itself on that level. For each event, it finds the parent gate and the event
            // above that gate, evaluates the gate when its children are ready, and moves the upper
            // event up a level. Events whose gate is not ready are queued again. The recursion
            // ends at the top, on an empty level, or when a level repeats unchanged.
            double dProb = -1;
            double dSonDataTempProb = -1;
            Node ndCurrEvent;
            int nTargetIndex = -1;
            Node.LinksCollection OutLinks;
            Link ndEdge;
            Node ndParentGateNode, ndTempNode;
            int nParentGateIndex;
            Hashtable htNextLevelList = new Hashtable();
            Link ndLink;
            string sGateNodeName = "";
            int nTempCount;
            bool bCanDelare = false;
            int nIndex = -1;
            YtStepProbCompAuxData stepAuxData = new YtStepProbCompAuxData();
            List<Node> ltNodeListWithSameName = new List<Node>();
            GetNodeListWithSameName(sGateNodeName);
            int nAuxDataCount = m_ltStepAuxDataList.Count;
            // At least one step entry must exist. GetTopEventProbByBTVT pushes it before the first
            // call. The gate, sub-tree and passed-gate tables read here belong to that entry.
            stepAuxData = m_ltStepAuxDataList[nAuxDataCount - 1];
            Hashtable htMiddleList = stepAuxData.htSimuNodeList;
            Hashtable htDependSonTreeList = stepAuxData.htDepentSonTreeNodeList;
            Hashtable htPassedGateNodeList = stepAuxData.htPassedGateNode;
            Node ndTopNode = stepAuxData.ndTopMode;
            string sTopNodeName = ndTopNode.Text;
            // Hashtable key order is not defined, so the order in which events of one level are
            // handled varies. A break anywhere below ends the whole level, not just one event.
            foreach (int nEventIndex in htEventNodeList.Keys)
            {
                ndCurrEvent = workspaceCaseFlow.Nodes[nEventIndex];
                string sEventName = ndCurrEvent.Text;
                bCanDelare = false;
                // With a target node set, the whole pass stops on reaching it, and only events
                // after the target may go upward. Without a target, every event goes upward.
                if (m_ndTargetNode != null)
                {
                    if (m_ndTargetNode.Index == ndCurrEvent.Index)
                    {
                        break;
                    }
                    bCanDelare = IfPostOfSpecNode(ndCurrEvent, m_ndTargetNode);
                }
                else
                {
                    bCanDelare = true;
                }

                if (bCanDelare)
                {
                    // Despite the variable's name, these are the event's in-links. The first
                    // in-link leads to the parent gate. A root event has no in-links and is passed
                    // over.
                    OutLinks = ndCurrEvent.InLinks;
                    nTempCount = OutLinks.Count;
                    if (nTempCount > 0)
                    {
                        ndEdge = OutLinks[0];
                        ndParentGateNode = ndEdge.Org;

                        nParentGateIndex = ndParentGateNode.Index;
                        // A gate already marked as passed is skipped, so an event that shares a
                        // gate with an earlier sibling adds nothing.
                        if (!htPassedGateNodeList.ContainsKey(nParentGateIndex))
                        {

                            // sGateNodeName and ndTempNode describe the event above the parent
                            // gate, not the gate itself. Both stay empty or null when the gate has
                            // no parent event.
                            sGateNodeName = "";
                            ndTempNode = null;
                            OutLinks = ndParentGateNode.InLinks;
                            nTempCount = OutLinks.Count;
                            if (nTempCount > 0)
                            {
                                ndEdge = OutLinks[0];
                                ndTempNode = ndEdge.Org;
                                sGateNodeName = ndTempNode.Text;
                            }
                            // If the parent event's name already has a middle probability, that
                            // event only moves up a level (a root other than the top, as the target
                            // of a transfer, has nowhere to go). If it is the top, the pass ends at
                            // once.
                            if (m_htMiddleEventProbList.ContainsKey(sGateNodeName))
                            {
                                dSonDataTempProb = (double)m_htMiddleEventProbList[sGateNodeName];
                                if (sGateNodeName != sTopNodeName)
                                {
                                    if (!htNextLevelList.ContainsKey(ndTempNode.Index) && ndTempNode.InLinks.Count > 0)
                                    {
                                        htNextLevelList.Add(ndTempNode.Index, ndTempNode);
                                    }
                                }
                                else
                                {
                                    htNextLevelList.Clear();
                                    break;
                                }
                                continue;
                            }

                            // The independence state decides the path. State 1 evaluates the gate
                            // directly. State 2 computes the parent event's sub-tree through the
                            // dialog. Any other state uses GetSpecMiddleEventProbByBTVT.
                            nIndex = GetSonTreeIndependentState(ndParentGateNode, htMultiCauseEventList);
                            // If the gate's children are not all known yet, the event goes to the
                            // next level (see the else branch below) and is tried again there.
                            bool bIfAllGetProb = IfSonNodeAllGetProb(ndParentGateNode, htBottomeEventNodeList, m_htMiddleEventProbList, nIndex);
                            if (bIfAllGetProb)
                            {
                                bool bInterventOrder = sGateNodeName == "T";
                                if (!htPassedGateNodeList.ContainsKey(nParentGateIndex))
                                {
                                    // The gate is marked before it is evaluated, so within one
                                    // step entry it is evaluated at most once, whatever the
                                    // result.
                                    htPassedGateNodeList.Add(nParentGateIndex, 1);
                                    stepAuxData.htPassedGateNode = htPassedGateNodeList;
                                    m_ltStepAuxDataList[nAuxDataCount - 1] = stepAuxData;
                                }
                                
                                if (nIndex == 1)
                                {
                                    // An unresolved gate puts the current event back on the next
                                    // level instead of moving up.
                                    dSonDataTempProb = GetSpeGateNodeProb(ndParentGateNode, bStructureAux);
                                    if (dSonDataTempProb < 0)
                                    {
                                        if (!htNextLevelList.ContainsKey(nEventIndex))
                                        {
                                            htNextLevelList.Add(nEventIndex, ndCurrEvent);
                                        }
                                        continue;
                                    }
                                    else 
                                    {
                                            if (sGateNodeName != "")
                                            {
                                                // While a sub-tree's probability is being found,
                                                // reaching that sub-tree's top event ends the pass.
                                                if (!m_bGettingSonTreeProb
                                                    || ndTempNode.Index != m_ndSonTreeTopNodeEvent.Index)
                                                {
                                                   
                                                    if (ndTempNode.InLinks.Count > 0)
                                                    {
                                                        nTargetIndex = ndTempNode.Index;
                                                        if (!htNextLevelList.ContainsKey(nTargetIndex))
                                                        {
                                                            // The next level stores the probability as the
                                                            // value, while other entries store a Node. Only the
                                                            // keys of a level are read, through
                                                            // workspaceCaseFlow.Nodes, so the mix does not
                                                            // matter.
                                                            htNextLevelList.Add(nTargetIndex, dSonDataTempProb);
                                                            sGateNodeName = ndTempNode.Text;
                                                            if (!m_htMiddleEventProbList.ContainsKey(sGateNodeName))
                                                            {
                                                                // A name keeps the first value stored for it. Later
                                                                // events with the same name do not overwrite it.
                                                                m_htMiddleEventProbList.Add(sGateNodeName, dSonDataTempProb);
                                                            }
                                                        }
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        // A root was reached, so its result is recorded. At
                                                        // the top the pass ends with an empty next level; a
                                                        // free-standing transfer target is read by name by its
                                                        // transfer events, and the pass goes on.
                                                        m_htMiddleEventProbList.Add(sGateNodeName, dSonDataTempProb);
                                                        if (sGateNodeName != sTopNodeName)
                                                        {
                                                            continue;
                                                        }
                                                        htNextLevelList.Clear();
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    htNextLevelList.Clear();
                                                    break;  // If top event node compute complete then break
                                                }
                                            }
                                            else  // normal node no father event return prob value
                                            {
                                                htNextLevelList.Clear();
                                                break;
                                            }
                                    }
                                }
                                else if (nIndex == 2)  // compute prob of son tree of PWR system
                                {
                                    if (sGateNodeName != "")
                                    {
                                        // OutLinks still holds the parent gate's in-links from
                                        // above, so ndTempNode is again the event above the gate.
                                        ndEdge = OutLinks[0];
                                        ndTempNode = ndEdge.Org;
                                        // m_ndSonPartTreeTopNode is set only for the span of the
                                        // cut-set and dialog calls, and cleared right after them.
                                        m_ndSonPartTreeTopNode = ndTempNode;
                                        GetMinCurrSetForActiveTree(false);
                                        dSonDataTempProb = ComputSonPartTreeProb(sGateNodeName, m_htLevelCutSet, m_htCondensedSonTreeProbList,
                                                m_bDynTree, dTimePoint, bStructureAux);
                                        m_ndSonPartTreeTopNode = null;
                                        if (sGateNodeName != sTopNodeName)
                                        {
                                            if (!m_bGettingSonTreeProb
                                                    || ndTempNode.Index != m_ndSonTreeTopNodeEvent.Index)
                                            {
                                                // The sub-tree result is copied to the gate of every
                                                // same-named event, in both the member cache and the
                                                // step cache, in the same way as GetSpeGateNodeProb
                                                // does.
                                                ltNodeListWithSameName = GetNodeListWithSameName(sGateNodeName);
                                                foreach (Node ndEvent in ltNodeListWithSameName)
                                                {
                                                    // The copy of a middle event picked as an FDEP trigger has no gate.
                                                    if (ndEvent.OutLinks.Count == 0) continue;
                                                    Node ndGateNode = ndEvent.OutLinks[0].Dst;
                                                    m_htSimuNodeList.Add(ndGateNode.Index, dSonDataTempProb);
                                                    htMiddleList.Add(ndGateNode.Index, dSonDataTempProb);
                                                }
                                                stepAuxData.htSimuNodeList = htMiddleList;
                                                m_ltStepAuxDataList[nAuxDataCount - 1] = stepAuxData;
                                            }
                                            if (!m_bGettingSonTreeProb
                                                    || ndTempNode.Index != m_ndSonTreeTopNodeEvent.Index)
                                            {
                                                // A non-root parent moves up with the new value. A
                                                // root other than the top ends the pass with an
                                                // empty next level.
                                                if (ndTempNode.InLinks.Count > 0)
                                                {
                                                    nTargetIndex = ndTempNode.Index;
                                                    if (!htNextLevelList.ContainsKey(nTargetIndex))
                                                    {
                                                        htNextLevelList.Add(nTargetIndex, dSonDataTempProb);
                                                        if (!m_htMiddleEventProbList.ContainsKey(sGateNodeName))
                                                        {
                                                            m_htMiddleEventProbList.Add(sGateNodeName, dSonDataTempProb);
                                                        }
                                                    }
                                                    continue;
                                                }
                                                else
                                                {
                                                    htNextLevelList.Clear();
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                htNextLevelList.Clear();
                                                break;
                                            }
                                        }
                                        else  // normal node no father event return prob value
                                        {
                                            htNextLevelList.Clear();
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        htNextLevelList.Clear();
                                        break;
                                    }
                                }
                                else // compute prob using BT/VT algorithm
                                {
                                    // The parent event's name is recorded once as a dependent
                                    // sub-tree in the step entry. The event itself goes to the
                                    // next level.
                                    if (!htDependSonTreeList.ContainsKey(ndTempNode.Text))
                                    {
                                        htDependSonTreeList.Add(ndTempNode.Text, 1);
                                        stepAuxData.htDepentSonTreeNodeList = htDependSonTreeList;
                                        m_ltStepAuxDataList[nAuxDataCount - 1] = stepAuxData;
                                    }
                                    nTargetIndex = ndTempNode.Index;
                                    if (!htNextLevelList.ContainsKey(nTargetIndex))
                                    {
                                        htNextLevelList.Add(nTargetIndex, ndTempNode);
                                    }
                                    // The member m_dTimePoint is used here, not the dTimePoint
                                    // parameter. GetTopEventProbByBTVT sets both to the same value
                                    // before the pass.
                                    dSonDataTempProb = GetSpecMiddleEventProbByBTVT(ndTempNode, m_dTimePoint);
                                    if (!m_htMiddleEventProbList.ContainsKey(sGateNodeName))
                                    {
                                        m_htMiddleEventProbList.Add(sGateNodeName, dSonDataTempProb);
                                    }
                                }
                               
                            }
                            else
                            {
                                if (!htNextLevelList.ContainsKey(nEventIndex))
                                {
                                    htNextLevelList.Add(nEventIndex, ndCurrEvent);
                                }
                                continue;
                            }
                        }
                    }
                }
            }
            nTempCount = htNextLevelList.Count;
            if (nTempCount > 0)
            {
                // If the next level holds exactly the same events as this one, no progress was
                // made, and the pass returns -1 instead of calling itself again. For example, a
                // level {5,7} that produces {5,7} again returns -1.
                bool bIfSameHashList = IfSameHashList(htNextLevelList, htEventNodeList);
                if (!bIfSameHashList)
                {
                    dProb = PassThroughOneLevelNodeForBTVT(htNextLevelList, htBottomeEventNodeList,
                                            htMultiCauseEventList, dTimePoint, bStructureAux);
                }
                else
                {
                    dProb = -1;
                }
            }
            else
            {
                // With nothing left to process, the result is the last value computed in this
                // level. It counts only if the top's name already has a middle probability, or if
                // the last parent event handled was the top. Otherwise the result is -1.
                if (m_htMiddleEventProbList.ContainsKey(sTopNodeName))
                {
                    dProb = dSonDataTempProb;
                }
                else
                {
                    if (sTopNodeName == sGateNodeName)
                    {
                        dProb = dSonDataTempProb;
                    }
                    else
                    {
                        dProb = -1;
                    }
                }
            }
            return dProb;
        }

        /// <summary>
        /// Maps each multi-appearing event index to a YtAnceNodeIndexListData entry. That entry
        /// holds every entry of m_htAllMiddleEventList that IfPostOfSpecNode accepts for this
        /// event, keyed by the other node's index with its text as the value. The event's own index
        /// is never paired with itself. The work grows with the product of the two tables' sizes.
        /// </summary>
        Hashtable GetMultiCauseAnceList(Hashtable htMultiCauseEventList)
        {
            Hashtable htMultiAncelist = new Hashtable();
            YtAnceNodeIndexListData nodeIndexListData;
            Hashtable htAnceNodeIndexList = new Hashtable();
            Node ndChild, ndFather;
            bool bIfGetProb = false;
            foreach (int nChildNodeIndex in htMultiCauseEventList.Keys)
            {
                nodeIndexListData = new YtAnceNodeIndexListData();
                ndChild = workspaceCaseFlow.Nodes[nChildNodeIndex];
                htAnceNodeIndexList = new Hashtable();
                foreach (int nFatherNodeIndex in m_htAllMiddleEventList.Keys)
                {
                    if (nFatherNodeIndex != nChildNodeIndex)
                    {
                        ndFather = workspaceCaseFlow.Nodes[nFatherNodeIndex];
                        bIfGetProb = IfPostOfSpecNode(ndChild, ndFather);
                        if (bIfGetProb)
                        {
                            if (!htAnceNodeIndexList.ContainsKey(nFatherNodeIndex))
                            {
                                htAnceNodeIndexList.Add(nFatherNodeIndex, ndFather.Text);
                            }
                        }
                    }
                }
                nodeIndexListData.htNodeIndexList = htAnceNodeIndexList;
                htMultiAncelist.Add(nChildNodeIndex, nodeIndexListData);
            }
            return htMultiAncelist;
        }

        #endregion

        #region Algorithm

        public double GetTopEventProbByBTVT(double dTimePoint, bool bStructureAux)
        {
            double dTopEventProb = -1;
            int nNodeType = -1;
            int nEventType = -1;
            string sEventName = "";
            Hashtable htMultiAppearEventNodeList = new Hashtable();
            Hashtable htMultiCauseAnceEventList = new Hashtable();
            Hashtable htBottomEventNodeList = new Hashtable();
            Hashtable htEventIndexList = new Hashtable();
            Hashtable htMultiSingleProbEventList = new Hashtable();
            int nCount = 0;
            int i;
            int nEventIndex = -1;
            Node ndEvent;
            int nTempIndex = -1;
            Hashtable htMultiCauseEventList = new Hashtable();
            bool bIfHaveFatherEvent = false;
            List<Node> ltNodeListWithSameName = new List<Node>();
            // All caches and step data are cleared at the start of each call, including the nested
            // calls made for FDEP triggers. The values from an earlier pass survive only through
            // the clones taken below.
            m_htSimuNodeList.Clear();
            m_htPassedGateNode.Clear();
            m_htDependentGateNodeList.Clear();
            m_htMiddleEventProbList.Clear();
            m_ltStepAuxDataList.Clear();
            GetFdepEventList();
            m_dTimePoint = dTimePoint;
            // A trigger of FDEP gates is one event shared by all it forces (and by the tree, where
            // it stands in it; a middle event picked as trigger fails there as a whole): P = p_E
            // P(T | E) + (1 - p_E) P(T | not E), and so each middle
            // event's. P is linear in the trigger's own probability, so (1 - p_E) P(T | not E) =
            // P(T) - p_E P(T | E, the forced events on their own), with no probability of 0 (an
            // unresolved value in the gate-by-gate path).
            string sTrigger = null;
            // The first FDEP trigger without a recorded state is chosen. When bStructureAux is
            // true, no trigger is chosen, and the tree is solved in a single pass.
            foreach (string sKey in m_htFdepTriggerEventList.Keys)
            {
                if (!bStructureAux && !m_htFdepTriggerStateList.ContainsKey(sKey))
                {
                    sTrigger = sKey;
                    break;
                }
            }
            if (sTrigger != null)
            {
                // State 1 gives the pass with the trigger failed, and state 2 gives the pass where
                // only the trigger's own events fail. Their difference is kept in dFailedTopProb.
                // State 0 is the plain pass, and it is the one whose middle values stay in place.
                // Each nested call handles the next trigger, so n triggers lead to 3^n base
                // passes, for example 9 for two triggers.
                m_htFdepTriggerStateList[sTrigger] = 1;
                double dFailedTopProb = GetTopEventProbByBTVT(dTimePoint, bStructureAux);
                Hashtable htFailedMiddleProb = (Hashtable)m_htMiddleEventProbList.Clone();
                m_htFdepTriggerStateList[sTrigger] = 2;
                dFailedTopProb -= GetTopEventProbByBTVT(dTimePoint, bStructureAux);
                Hashtable htOwnMiddleProb = (Hashtable)m_htMiddleEventProbList.Clone();
                m_htFdepTriggerStateList[sTrigger] = 0;
                dTopEventProb = GetTopEventProbByBTVT(dTimePoint, bStructureAux);
                // Removing the state lets a later top-level call choose this trigger again.
                m_htFdepTriggerStateList.Remove(sTrigger);
                // Read after the last pass, which gives a middle event as trigger its own value.
                double dTriggerProb = Math.Max(GetNodeProb(GetFirstNodeWithSpecName(sTrigger), false), 0);
                foreach (string sName in htFailedMiddleProb.Keys)
                {
                    m_htMiddleEventProbList[sName] = dTriggerProb * (Convert.ToDouble(htFailedMiddleProb[sName]) - Convert.ToDouble(htOwnMiddleProb[sName])) + Convert.ToDouble(m_htMiddleEventProbList[sName]);
                }
                return dTriggerProb * dFailedTopProb + dTopEventProb;
            }
            // With no target node, every event in the pass may move upward.
            m_ndTargetNode = null;
            nCount = WorkspaceCaseFlow.Nodes.Count;
            for (i = 0; i < nCount; i++)
            {
                ndEvent = WorkspaceCaseFlow.Nodes[i];
                if (ndEvent.Properties["NodeType"].Value != null)
                {
                    nNodeType = Convert.ToInt32(ndEvent.Properties["NodeType"].Value);
                    if (nNodeType == (int)Constants.YtNodeType.EVENTNODE)
                    {
                        nEventType = Convert.ToInt32(ndEvent.Properties["EventType"].Value);
                        nEventIndex = ndEvent.Index;
                        sEventName = ndEvent.Text;
                        // Bottom, unknown and sub-tree events form the starting level, and they
                        // are also the table that counts as known in the readiness checks.
                        if ((nEventType == (int)Constants.YtEventType.BOTTOMEVENT)
                                || (nEventType == (int)Constants.YtEventType.UNKNOWNEVENT)
                                || (nEventType == (int)Constants.YtEventType.SONTREEEVENT))
                        {
                            if (!htBottomEventNodeList.ContainsKey(nEventIndex))
                            {
                                htBottomEventNodeList.Add(nEventIndex, ndEvent);
                            }
                            // A sub-tree event takes its tree's top event probability, which
                            // GetNodeProb reads from the middle events. That tree's step data is
                            // dropped after it, or its cut sets for the importances
                            // (ComputeSpecTreeTopProb) would keep its middle events unexpanded.
                            if (nEventType == (int)Constants.YtEventType.SONTREEEVENT && !m_htMiddleEventProbList.ContainsKey(sEventName))
                            {
                                WorkspaceForm wfSonTree = pledit.FormToolUtils.FormUtils.GetWorkspaceByTreeName(sEventName);
                                m_htMiddleEventProbList.Add(sEventName, wfSonTree.GetTopEventProbByBTVT(dTimePoint, false));
                                wfSonTree.m_ltStepAuxDataList.Clear();
                            }
                            // The first event seen with a given name is kept. When another event
                            // with that name appears and IfHaveSameFatherEventName is false, every
                            // event with the name is recorded as multi-appearing.
                            if (!htEventIndexList.ContainsKey(sEventName))
                            {
                                htEventIndexList.Add(sEventName, nEventIndex);
                            }
                            else
                            {
                                nTempIndex = Convert.ToInt32(htEventIndexList[sEventName]);
                                if (!htMultiAppearEventNodeList.ContainsKey(nTempIndex))
                                {
                                    bIfHaveFatherEvent = IfHaveSameFatherEventName(nTempIndex, nEventIndex);
                                    if (!bIfHaveFatherEvent)
                                    {
                                        ltNodeListWithSameName = GetNodeListWithSameName(sEventName);
                                        foreach (Node ndTemp in ltNodeListWithSameName)
                                        {
                                            htMultiAppearEventNodeList.Add(ndTemp.Index, sEventName);
                                        }
                                    }
                                }
                            }
                        }
                        else if (nEventType == (int)Constants.YtEventType.BASICEVENT || nEventType == 8) // 8: a transfer event, named as its target
                        {
                            if (!htEventIndexList.ContainsKey(sEventName))
                            {
                                htEventIndexList.Add(sEventName, nEventIndex);
                            }
                            else
                            {
                                nTempIndex = Convert.ToInt32(htEventIndexList[sEventName]);
                                if (!htMultiAppearEventNodeList.ContainsKey(nTempIndex))
                                {
                                    bIfHaveFatherEvent = IfHaveSameFatherEventName(nTempIndex, nEventIndex);
                                    if (!bIfHaveFatherEvent)
                                    {
                                        ltNodeListWithSameName = GetNodeListWithSameName(sEventName);
                                        foreach (Node ndTemp in ltNodeListWithSameName)
                                        {
                                            htMultiAppearEventNodeList.Add(ndTemp.Index, sEventName);
                                        }
                                    }
                                }
                            }
                            // Events of these two types go into m_htAllMiddleEventList, which
                            // GetMultiCauseAnceList scans as candidate ancestors.
                            if (!m_htAllMiddleEventList.ContainsKey(nEventIndex))
                            {
                                m_htAllMiddleEventList.Add(nEventIndex, sEventName);
                            }
                        }
                    }
                }
            }
            htMultiCauseAnceEventList = GetMultiCauseAnceList(htMultiAppearEventNodeList);
            YtStepProbCompAuxData stepAuxData = new YtStepProbCompAuxData();
            stepAuxData.htSimuNodeList = new Hashtable();
            stepAuxData.htDepentSonTreeNodeList = new Hashtable();
            // Node 0 is taken as the top event. The pass compares names against it to know when to
            // stop.
            stepAuxData.ndTopMode = WorkspaceCaseFlow.Nodes[0];
            stepAuxData.htPassedGateNode = new Hashtable();
            stepAuxData.htOrSimuNodeList = new Hashtable();
            stepAuxData.htMultiCauseAnceEventList = htMultiCauseAnceEventList;
            m_ltStepAuxDataList.Add(stepAuxData);
            // The bottom-event table is passed twice: once as the first level to process, and once
            // as the table of events that count as known.
            dTopEventProb = PassThroughOneLevelNodeForBTVT(htBottomEventNodeList, htBottomEventNodeList, htMultiCauseAnceEventList, dTimePoint, bStructureAux);
            return dTopEventProb;
        }

        /**
		 * @func GetActualMinCurrSetForActiveTree
		 * @param: bLimitEventCount:used for high efficency mode
		 * @return null
		 */
        public void GetActualMinCurrSetForActiveTree(bool bLimitEventCount)
        {
            // The caches are cleared first, so the cut-set search does not reuse probabilities
            // left over from an earlier pass. m_bGetActualCutSet stays true after this call,
            // because this method does not reset it.
            m_htSimuNodeList.Clear();
            m_ltStepAuxDataList.Clear();
            m_bGetActualCutSet = true;
            GetMinCurrSetForActiveTree(bLimitEventCount);
        }

        #endregion

        #region Common Function

        /**
		 * @func ExtractMultiAppearEventNodeInTree
		 *       Extract all the multi appear event node in the active Fault Tree by node text
		 * @return Hashtable : Multi appear event node list,Key:eventNodeIndex Element:eventText
		 */

        Hashtable ExtractMultiAppearEventNodeInTree()
        {
            // Returns an index→1 entry for every bottom, unknown, sub-tree or basic event whose
            // name occurs more than once among those types. Both groups share one name table, so a
            // bottom event and a basic event with the same name both count. For example, A at 3, B
            // at 5 and A at 9 give {3:1, 9:1}.
            Node ndEvent;
            int nNodeType;
            int nEventType;
            int nCount = WorkspaceCaseFlow.Nodes.Count;
            int i;

            Hashtable htTempList = new Hashtable();
            Hashtable htResultList = new Hashtable();
            string sEventName;
            int nEventIndex = -1;
            int nText = -1;
            for (int n = 0; n < nCount; n++)
            {
                ndEvent = WorkspaceCaseFlow.Nodes[n];
                if (ndEvent.Properties["NodeType"].Value != null)
                {
                    nNodeType = Convert.ToInt32(ndEvent.Properties["NodeType"].Value);
                    if (nNodeType == (int)Constants.YtNodeType.EVENTNODE)
                    {
                        nEventType = Convert.ToInt32(ndEvent.Properties["EventType"].Value);
                        if ((nEventType == (int)Constants.YtEventType.BOTTOMEVENT)
                                || (nEventType == (int)Constants.YtEventType.UNKNOWNEVENT)
                                || (nEventType == (int)Constants.YtEventType.SONTREEEVENT))
                        {
                            sEventName = ndEvent.Text;
                            nEventIndex = ndEvent.Index;
                            if (!htTempList.ContainsKey(sEventName))
                            {
                                htTempList.Add(sEventName, nEventIndex);
                            }
                            else
                            {
                                // A later copy's index is always new to the result. The first
                                // copy's index is added only once, however many copies follow.
                                htResultList.Add(nEventIndex, 1);
                                nText = Convert.ToInt32(htTempList[sEventName]);
                                if (!htResultList.ContainsKey(nText))
                                {
                                    htResultList.Add(nText, 1);
                                }
                            }
                        }
                        else if (nEventType == (int)Constants.YtEventType.BASICEVENT)
                        {
                            sEventName = ndEvent.Text;
                            nEventIndex = ndEvent.Index;
                            if (!htTempList.ContainsKey(sEventName))
                            {
                                htTempList.Add(sEventName, nEventIndex);
                            }
                            else
                            {
                                htResultList.Add(nEventIndex, 1);
                                nText = Convert.ToInt32(htTempList[sEventName]);
                                if (!htResultList.ContainsKey(nText))
                                {
                                    htResultList.Add(nText, 1);
                                }
                            }
                        }
                    }
                }
            }
            return htResultList;
        }
        #endregion
    }
}
