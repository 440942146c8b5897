using System;

namespace pledit.Config
{
    /// <summary>
    /// 表达式工程配置：工程文件（project 元素的 path、name、mode）的内容
    /// </summary>
    public class ExpProjectConfig
    {
        /// <summary>
        /// 工程所在的上级目录（工程目录为 Path\Name）
        /// </summary>
        public string Path { get; set; } = String.Empty;
        /// <summary>
        /// 工程名称
        /// </summary>
        public string Name { get; set; } = String.Empty;
        /// <summary>
        /// 数据模式：0 概率，1 寿命分布
        /// </summary>
        public int DataMode { get; set; }
        /// <summary>
        /// 工程文件实际所在的目录
        /// </summary>
        public string PrjFolder { get; set; } = String.Empty;
        /// <summary>
        /// 工程文件全路径
        /// </summary>
        public string PrjFullPath { get; set; } = String.Empty;
    }
}
