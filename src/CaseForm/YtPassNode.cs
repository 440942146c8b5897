using Alrerel.Graph;

namespace pledit.CaseForm
{
    /// <summary>
    /// 通行节点结构体
    /// </summary>
    public struct YtPassNode
    {
        /// <summary>
        /// 通行节点的前置节点
        /// </summary>
        public Node ndPreNode;
        /// <summary>
        /// 通行节点
        /// </summary>
        public Node ndNode;
        /// <summary>
        /// 当前节点的分支编号
        /// </summary>
        public int nCurrBranchIndex;
        /// <summary>
        /// 生成器的通行节点所处的阶段
        /// </summary>
        public int nStage;
        /// <summary>
        /// 记录链路中经过当前节点的操作数赋值情况
        /// </summary>
        public System.Collections.Hashtable htAssignedOperantList;
    }
}
