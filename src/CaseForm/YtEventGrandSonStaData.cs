using System.Collections;

namespace pledit.CaseForm
{
    /// <summary>
    /// 父事件下各子事件的底事件个数统计
    /// </summary>
    public struct YtEventGrandSonStaData
    {
        /// <summary>
        /// 底事件个数 → 出现次数
        /// </summary>
        public Hashtable htSonCountTable;
    }
}
