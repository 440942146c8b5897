namespace pledit.CaseForm
{
    //变量和使用数据的结构
    public struct YtVarUseData
    {
        //名称
        public string sDataName;
        //操作数
        public string sOperand;
        //变量数据元
        public YtVariantData vdVar;
    }
}
