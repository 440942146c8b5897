using System.Collections.Generic;

namespace pledit.CaseForm
{
    /// <summary>
    /// 割集求解过程中的一个割集
    /// </summary>
    public struct YtAnlyProOneSet
    {
        /// <summary>
        /// 割集在本层割集表中的序号
        /// </summary>
        public int nSetIndex;
        /// <summary>
        /// 向下展开标志
        /// </summary>
        public int nGoDownSign;
        /// <summary>
        /// 下次开始检查的成员位置
        /// </summary>
        public int nBeginIndex;
        /// <summary>
        /// 割集成员
        /// </summary>
        public List<YtProcessNode> lsCutNodeSet;
    }
}
