using System.Collections.Generic;

namespace pledit.CaseForm
{
    /// <summary>
    /// 割集求解过程中的一层割集（值类型：从 Hashtable 取出后修改须写回）
    /// </summary>
    public struct YtAnlyProLevelNodeSet
    {
        /// <summary>
        /// 层号
        /// </summary>
        public int nLevel;
        /// <summary>
        /// 本层全部割集
        /// </summary>
        public List<YtAnlyProOneSet> lsProcessCutSetList;
    }
}
