namespace pledit.CaseForm
{
    /// <summary>
    /// 动态门路径键：门的路径编码及当前输入在门中的位置
    /// </summary>
    public struct YtPKeyData
    {
        /// <summary>
        /// 路径编码（时间串加序号，备件门前缀 YT_WSP_）
        /// </summary>
        public string sKeyStr;
        /// <summary>
        /// 输入在门中的序号（从0起）
        /// </summary>
        public short nIndex;
        /// <summary>
        /// 门的输入总数
        /// </summary>
        public short nElemCount;
    }
}
