using System.Collections;
using System.Collections.Generic;

namespace pledit.CaseForm
{
    /// <summary>
    /// 分割子树数据：以某中间事件为顶的子树
    /// </summary>
    public struct YtPartSonTreeData
    {
        /// <summary>
        /// 子树顶事件名称
        /// </summary>
        public string sEventName;
        /// <summary>
        /// 是否为动态子树
        /// </summary>
        public bool bIfDyn;
        /// <summary>
        /// 独立状态，-1 表示尚未求出
        /// </summary>
        public int nIndeState;
        /// <summary>
        /// 同名顶事件节点的索引
        /// </summary>
        public List<int> ltNodeIndexList;
        /// <summary>
        /// 子树下的底事件名称表
        /// </summary>
        public Hashtable htBotEventNameList;
    }
}
