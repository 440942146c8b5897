/*
 * Holds one node's index with its Tarjan DFN and Low values.
 */
using Alrerel.Graph;

namespace pledit.CaseForm
{
    //tarjan点索引、DFN、Low数据项
    public struct YTNodeTarJanData
    {
        public int nNodeIndex;
        public int nDfn;
        public int nLow;
    }
}
