namespace pledit.CaseForm
{
    //表达式数据元结构体
    public struct YtExpData
    {
        //表达式名称
        public string sName;
        //表达式编号
        public int nIndex;
        //表达式中缀表达文本
        public string sMidFixStr;
        //表达式计算类型
        public int nStyle;
        //备注属性
        public string sNote;
    };
}
