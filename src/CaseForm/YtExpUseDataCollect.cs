namespace pledit.CaseForm
{
    //表达式对应的所有操作数元素的集合
    public struct YtExpUseDataCollect
    {
        //表达式所有者编号
        public int nExpIndex;
        //操作数对象集合
        public System.Collections.Hashtable htOperandList;
    }
}
