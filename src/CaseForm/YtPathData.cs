using System.Collections.Generic;
using Alrerel.Graph;

namespace pledit.CaseForm
{
    /// <summary>
    /// 路径结构成员元素
    /// </summary>
    public struct YtPathData
    {
        //路径信息
        public List<Node> ltNodeList;
    }
}
