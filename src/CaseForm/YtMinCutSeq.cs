using System.Collections.Generic;

namespace pledit.CaseForm
{
    /// <summary>
    /// 最小割序列（蒙特卡罗动态仿真用）
    /// </summary>
    public struct YtMinCutSeq
    {
        /// <summary>
        /// 割序列序号（从1起）
        /// </summary>
        public int nSeq;
        /// <summary>
        /// 割序列中的事件名称，按发生顺序
        /// </summary>
        public List<string> ltEventList;
    }
}
