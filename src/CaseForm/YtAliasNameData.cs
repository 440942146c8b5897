namespace pledit.CaseForm
{
    /// <summary>
    /// 相似转移门的名称对照：原名与别名
    /// </summary>
    public struct YtAliasNameData
    {
        /// <summary>
        /// 原事件名称
        /// </summary>
        public string sOriName;
        /// <summary>
        /// 别名
        /// </summary>
        public string sAliasName;
    }
}
