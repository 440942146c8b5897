using System.Collections.Generic;

namespace pledit.CaseForm
{
    //模型语法错误判断标准
    public struct YtErrorData
    {
        //模型错误或警告涉及的节点编号链表
        public List<int> ltSrcNodeIndexList;
        //错误对应的原因编号
        public Constants.YtModelReqProblem mrpError;
        //错误信息备注
        public string sNote;
        //错误描述类型，FIXED 不可修改
        public Constants.YtProbStyle psStyle;
    };
}
