using System.Collections.Generic;
using Lassalle.Flow;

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
