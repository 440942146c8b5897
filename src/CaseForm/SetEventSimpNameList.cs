using System.Collections.Generic;

namespace pledit.CaseForm
{
    /// <summary>
    /// 一个割集的事件简名表（如 C0、!C1）
    /// </summary>
    public struct SetEventSimpNameList
    {
        /// <summary>
        /// 割集中各事件的简名
        /// </summary>
        public List<string> stlNameList;
    }
}
