using System.Collections.Generic;

namespace pledit.CaseForm
{
    /// <summary>
    /// 模型语法警告判断标准
    /// </summary>
    public struct YtWarnData
    {
        /// <summary>
        /// 模型错误或警告涉及的节点编号链表
        /// </summary>
        public List<int> ltSrcNodeIndexList;
        /// <summary>
        /// 模型警告对应的原因编号
        /// </summary>
        public Constants.YtModelAdvProblem mapWarn;
        /// <summary>
        /// 错误信息备注
        /// </summary>
        public string sNote;
    };
}
