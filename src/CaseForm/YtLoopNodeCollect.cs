namespace pledit.CaseForm
{
    //环节点对象集合结构
    public struct YtLoopNodeCollect
    {
        //成员基本节点集合
        public System.Collections.Hashtable htNodeList;
        //环头节点
        public int nHeadNodeIndex;
        //判断节点
        public int nLoopJudgeNodeIndex;
        //环外节点
        public int nOutNodeIndex;
        //Break转义节点索引集合
        public System.Collections.Hashtable htBreakList;
        //Return转义节点索引集合
        public System.Collections.Hashtable htReturnList;
        //Continue转义的节点索引集合
        public System.Collections.Hashtable htContinueList;
        //扩展节点集合——以OUT直接结尾的扩展到末节点
        public System.Collections.Hashtable htLoopExtNodeList;
    }
}
