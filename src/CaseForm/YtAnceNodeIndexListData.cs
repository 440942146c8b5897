using System.Collections;

namespace pledit.CaseForm
{
    /// <summary>
    /// 多因事件的祖先中间事件表
    /// </summary>
    public struct YtAnceNodeIndexListData
    {
        /// <summary>
        /// 祖先节点索引 → 节点名称
        /// </summary>
        public Hashtable htNodeIndexList;
    }
}
