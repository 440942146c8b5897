namespace pledit.CaseForm
{
    /// <summary>
    /// 底事件计算数据：名称、简名、条件序号与概率、寿命分布参数
    /// </summary>
    public struct BaseEvenData
    {
        /// <summary>
        /// 事件全名
        /// </summary>
        public string sWholeName;
        /// <summary>
        /// 事件简名，如 C0、C1
        /// </summary>
        public string sSimpleName;
        /// <summary>
        /// 条件序号（在事件表中的位置，从0起）
        /// </summary>
        public int nConIndex;
        /// <summary>
        /// 工作概率
        /// </summary>
        public double dProb;
        /// <summary>
        /// 休眠概率
        /// </summary>
        public double dDormProb;
        /// <summary>
        /// 分布函数：0 指数分布，1 正态分布
        /// </summary>
        public int nDistributeFun;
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
