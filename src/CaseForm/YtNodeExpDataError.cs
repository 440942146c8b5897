using Alrerel.Graph;

namespace pledit.CaseForm
{
    //节点关联错误表达式提示信息数据元结构
    public struct YtNodeExpDataError
    {
        //节点关联错误表达式集合 所有者节点的索引，列表中包含所有错误表达式memo_code 操作数，错误描述
        public System.Collections.Hashtable htErrorList;
    }
}
