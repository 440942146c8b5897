namespace pledit.CaseForm
{
    /// <summary>
    /// 割序列事件表：一个动态割集拆分出的一条割序列
    /// </summary>
    public struct YtCutSeqEventList
    {
        /// <summary>
        /// 割序列在全部割序列中的序号（从0起）
        /// </summary>
        public int nIndex;
        /// <summary>
        /// 按 '&lt;' 分开的各步事件串，如 "a&lt;b;c" 分为 ["a","b;c"]
        /// </summary>
        public string[] asEventList;
        /// <summary>
        /// 所属割集的序号，-1 表示未指定
        /// </summary>
        public int nCutSetIndex;
    }
}
