namespace pledit.CaseForm
{
    /// <summary>
    /// 一次仿真试验的结果
    /// </summary>
    public struct YtExprimentData
    {
        /// <summary>
        /// 各事件状态组合串，每个事件一位 'T' 或 'F'
        /// </summary>
        public string sCombinStr;
        /// <summary>
        /// 试验结果：1 顶事件发生，0 未发生
        /// </summary>
        public int nResult;
    }
}
