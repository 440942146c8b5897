using Alrerel.Graph;

namespace pledit.CaseForm
{
    /// <summary>
    /// 节点对：左右两侧最近的节点及其顶部节点（Tag 为 -1 表示未找到）
    /// </summary>
    public struct NodePair
    {
        /// <summary>
        /// 第一个（左侧）节点
        /// </summary>
        public Node ndFirst;
        /// <summary>
        /// 第二个（右侧）节点
        /// </summary>
        public Node ndSecond;
        /// <summary>
        /// 第一个节点的顶部节点
        /// </summary>
        public Node ndTopFirst;
        /// <summary>
        /// 第二个节点的顶部节点
        /// </summary>
        public Node ndTopSecond;
    }
}
