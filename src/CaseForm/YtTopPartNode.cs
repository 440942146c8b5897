using Alrerel.Graph;

namespace pledit.CaseForm
{
    /// <summary>
    /// 节点相对于顶部逻辑门的位置
    /// </summary>
    public struct YtTopPartNode
    {
        /// <summary>
        /// 所在一侧：0 左边，1 右边，-1 不在其下
        /// </summary>
        public int nPart;
        /// <summary>
        /// 对应的节点
        /// </summary>
        public Node ndNode;
    }
}
