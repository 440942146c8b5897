namespace pledit.CaseForm
{
    /// <summary>
    /// 事件属性数据：新建或修改事件时由属性窗体传给节点
    /// </summary>
    public struct YtEventBaseData
    {
        /// <summary>
        /// 事件全名
        /// </summary>
        public string sFullEventName;
        /// <summary>
        /// 备注
        /// </summary>
        public string sNote;
        /// <summary>
        /// 分布函数：0 指数分布，1 正态分布
        /// </summary>
        public int nDistributeFun;
        /// <summary>
        /// 工作概率
        /// </summary>
        public double dProb;
        /// <summary>
        /// 休眠概率
        /// </summary>
        public double dDormProb;
        /// <summary>
        /// 工作失效率λ
        /// </summary>
        public double dLamda;
        /// <summary>
        /// 休眠失效率λ
        /// </summary>
        public double dDormLamda;
        /// <summary>
        /// 寿命均值
        /// </summary>
        public double dLifeAverage;
        /// <summary>
        /// 寿命方差
        /// </summary>
        public double dLifeFangCha;
        /// <summary>
        /// 休眠寿命均值
        /// </summary>
        public double dDormLifeAverage;
        /// <summary>
        /// 休眠寿命方差
        /// </summary>
        public double dDormLifeFangCha;
    }
}
