using System.Collections;
using Alrerel.Graph;

namespace pledit.CaseForm
{
    /// <summary>
    /// 逐层概率计算的辅助数据，每次（子树）计算压入一份
    /// </summary>
    public struct YtStepProbCompAuxData
    {
        /// <summary>
        /// 已算出概率的中间（门）节点：节点索引 → 概率
        /// </summary>
        public Hashtable htSimuNodeList;
        /// <summary>
        /// 或门下合并独立兄弟得到的虚节点：序号 → YtSimuNodeData
        /// </summary>
        public Hashtable htOrSimuNodeList;
        /// <summary>
        /// 多因事件的祖先节点表：事件节点索引 → YtAnceNodeIndexListData
        /// </summary>
        public Hashtable htMultiCauseAnceEventList;
        /// <summary>
        /// 相关子树：事件名称 → 1
        /// </summary>
        public Hashtable htDepentSonTreeNodeList;
        /// <summary>
        /// 已经过的条件门：门节点索引 → 1
        /// </summary>
        public Hashtable htPassedGateNode;
        /// <summary>
        /// 本次计算的顶节点
        /// </summary>
        public Node ndTopMode;
    }
}
