using System.Collections.Generic;

namespace pledit.CaseForm
{
    //节点关联操作数集合
    public struct YtNodeUseDataCollect
    {
        //节点数据所有者
        public int nNodeIndex;
        //数据所有者下的所有表达式eg:<操作数,描述>
        public Dictionary<int, System.Collections.Hashtable> htExpAssOperandList;
        //数据所有者下的所有表达式引用源列表 类似htExpAssOperandList类型，方便快速生成依附表达式列表
        public Dictionary<int, System.Collections.Hashtable> htExpRefOperandList;
    };
}
