namespace pledit.CaseForm
{
    /// <summary>
    /// 结果显示用的割集数据
    /// </summary>
    public struct YtCutSetData
    {
        /// <summary>
        /// 割集（割序）字符串
        /// </summary>
        public string sCutSetStr;
        /// <summary>
        /// 割集概率字符串
        /// </summary>
        public string sProbStr;
    }
}
