namespace pledit.CaseForm
{
    /// <summary>
    /// 表达式条目-数据元
    /// </summary>
    public struct YtExpressionData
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
    }
}
