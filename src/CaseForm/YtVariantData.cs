using System.Collections.Generic;

namespace pledit.CaseForm
{
    /// <summary>
    /// 变量数据元结构：（用于规定模型之间传递的参数类型、结构）
    /// </summary>
    public struct YtVariantData
    {
        /// <summary>
        /// 变量名称
        /// </summary>
        public string sName;
        /// <summary>
        /// 变量类型
        /// </summary>
        public string sType;
        /// <summary>
        /// 标记
        /// </summary>
        public string sPrefix;
        /// <summary>
        /// 边界
        /// </summary>
        public List<int> stlBoundList;
        /// <summary>
        /// 缺省值
        /// </summary>
        public string sDefaultVal;
        /// <summary>
        /// 使用范围:0 用户自定义变量 1系统提供变量,变量类型结构只能为系统提供
        /// </summary>
        public int nScopeType;
        ///系统说明
        public string sNote;
    }
}
