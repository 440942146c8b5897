using System.Collections.Generic;

namespace pledit.CaseForm
{
    //流程图单个模型的错误警告信息总和
    public struct YtFunBugData
    {
        //错误条目链表
        public List<YtErrorData> ltErrorList;
        //警告条目链表
        public List<YtWarnData> ltWarnList;
    }
}
