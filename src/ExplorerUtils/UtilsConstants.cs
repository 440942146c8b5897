namespace pledit.ExplorerUtils
{
    /// <summary>
    /// 文件、目录操作的返回码
    /// </summary>
    public static class UtilsConstants
    {
        /// <summary>
        /// 成功
        /// </summary>
        public const int SUCC = 0;
        /// <summary>
        /// 操作失败（源不存在、目标已存在或读写出错）
        /// </summary>
        public const int ERROR = -1;
        /// <summary>
        /// 参数（路径）不合法
        /// </summary>
        public const int PARAMERROR = -2;
        /// <summary>
        /// 目录已存在
        /// </summary>
        public const int DIRECTORYEXIST = -3;
        /// <summary>
        /// 文件已存在
        /// </summary>
        public const int FILEEXIST = -4;
    }
}
