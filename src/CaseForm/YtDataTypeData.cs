using System.Collections.Generic;

namespace pledit.CaseForm
{
    /// <summary>
    /// 类型数据元结构
    /// </summary>
    public struct YtDataTypeData
    {
        /// <summary>
        ///类型名称
        /// </summary>
        public string sName;
        /// <summary>
        /// 类型标记 0 系统类型 1 用户自定义类型
        /// </summary>
        public int nStyle;
        /// <summary>
        /// 成员变量链表
        /// </summary>
        public List<YtVariantData> ltMemberList;
    };
}
