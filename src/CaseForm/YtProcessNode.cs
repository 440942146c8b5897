using System.Collections.Generic;

namespace pledit.CaseForm
{
    /// <summary>
    /// 割集求解过程中的割集成员节点
    /// </summary>
    public struct YtProcessNode
    {
        /// <summary>
        /// 节点索引：小于10000为故障树节点，10000起为虚节点（减去10000为虚节点序号）
        /// </summary>
        public ushort nNodeIndex;
        /// <summary>
        /// 节点状态：0 正常，1 取反（用 1-p）
        /// </summary>
        public int nState;
        /// <summary>
        /// 所在动态门的路径编码，"" 表示不在动态门下
        /// </summary>
        public string sPIndexStr;
        /// <summary>
        /// 在动态门输入中的序号，-1 表示无
        /// </summary>
        public short nPElemIndex;
        /// <summary>
        /// 所在动态门的输入总数
        /// </summary>
        public ushort nElemCount;
        /// <summary>
        /// 祖先动态门的路径键列表
        /// </summary>
        public List<YtPKeyData> ltAncePKeyList;
    }
}
