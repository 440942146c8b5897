namespace pledit.CaseForm
{
    //连接数据元
    public struct YtLinkData
    {
        //源节点索引
        public int nSrcNodeIndex;
        //目标节点索引
        public int nDstNodeIndex;
        //连接数据索引
        public int nIndex;
    };
}
