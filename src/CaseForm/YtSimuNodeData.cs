namespace pledit.CaseForm
{
    /// <summary>
    /// 虚节点数据：合并独立兄弟事件或子树后得到的虚事件
    /// </summary>
    public struct YtSimuNodeData
    {
        /// <summary>
        /// 虚节点序号（从1起，节点索引为10000加此序号）
        /// </summary>
        public int nIndex;
        /// <summary>
        /// 虚节点所在层
        /// </summary>
        public int nLevel;
        /// <summary>
        /// 虚事件名称
        /// </summary>
        public string sName;
        /// <summary>
        /// 虚事件发生概率
        /// </summary>
        public double dProb;
    }
}
