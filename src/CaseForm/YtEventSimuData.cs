namespace pledit.CaseForm
{
    /// <summary>
    /// 蒙特卡罗仿真得到的事件重要度
    /// </summary>
    public struct YtEventSimuData
    {
        /// <summary>
        /// 事件名称
        /// </summary>
        public string sEventName;
        /// <summary>
        /// 概率重要度
        /// </summary>
        public double dProbImpoRateData;
        /// <summary>
        /// 相对概率重要度
        /// </summary>
        public double dRelProbImpoRate;
        /// <summary>
        /// 单元重要度
        /// </summary>
        public double dUnitProbImpoRate;
        /// <summary>
        /// 模式重要度
        /// </summary>
        public double dUnitPattenImpoRate;
    }
}
