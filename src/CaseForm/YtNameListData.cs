using System.Collections.Generic;

namespace pledit.CaseForm
{
    /// <summary>
    /// 功能相关（FDEP）事件名称表及对应节点索引
    /// </summary>
    public struct YtNameListData
    {
        /// <summary>
        /// 事件名称
        /// </summary>
        public List<string> ltNameList;
        /// <summary>
        /// 节点索引，与 ltNameList 一一对应
        /// </summary>
        public List<int> ltNodeIndexList;
    }
}
