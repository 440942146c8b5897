using System.Collections.Generic;

namespace pledit.CaseForm
{
    //流程图元素的数据
    public struct YtProcessElemData
    {
        //模型的变量数据链表
        public List<YtVariantData> ltVarDefList;
        //模型的表达式数据链表
        public List<YtExpressionData> ltExpDataList;
    };
}
