using System.Collections;

namespace pledit.CaseForm
{
    /// <summary>
    /// 备件数据：备件名称、休眠因子及其主件表
    /// </summary>
    public struct SparePartData
    {
        /// <summary>
        /// 备件（事件）名称
        /// </summary>
        public string sPartName;
        /// <summary>
        /// 休眠因子：冷备为 0，温备为休眠概率（或休眠λ）与工作概率（或λ）之比
        /// </summary>
        public double dSleepFactor;
        /// <summary>
        /// 主件表：主件名称 → 与备件相配的门类型
        /// </summary>
        public Hashtable htMainPartList;
    }
}
