using System.Collections;

namespace pledit.CaseForm
{
    /// <summary>
    /// 转移门符号数据
    /// </summary>
    public struct YtTransitData
    {
        /// <summary>
        /// 节点名称 → 转移符号（A、B、C…）；尚无转移门时为 null
        /// </summary>
        public Hashtable htTransitNameSignList;
        /// <summary>
        /// 当前已用到的最大符号
        /// </summary>
        public string sCurrSign;
    }
}
