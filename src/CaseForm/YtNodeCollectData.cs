using Alrerel.Graph;

namespace pledit.CaseForm
{
    //节点统计数据元结构
    public struct YtNodeCollectData
    {
        //节点列表
        public System.Collections.Hashtable ltNodeList;
    }
}
