using System.Collections.Generic;

namespace pledit.CaseForm
{
    /// <summary>
    /// 重要度计算用的条件统计：某一条件（事件）在真值表各行中的计数与组合
    /// </summary>
    public struct ImpoProData
    {
        /// <summary>
        /// 条件序号
        /// </summary>
        public int nConIndex;
        /// <summary>
        /// 系统为真且该条件为真的行数
        /// </summary>
        public int nTTCount;
        /// <summary>
        /// 系统为真且该条件为假的行数
        /// </summary>
        public int nFTCount;
        /// <summary>
        /// 系统为假且该条件为真的行数
        /// </summary>
        public int nTFCount;
        /// <summary>
        /// 系统为假且该条件为假的行数
        /// </summary>
        public int nFFCount;
        /// <summary>
        /// 关键行数（该条件单独变假时系统变假）
        /// </summary>
        public int nStruCount;
        /// <summary>
        /// 关键行的条件组合
        /// </summary>
        public List<string> stlProbImpoCombinList;
        /// <summary>
        /// 系统为真且该条件为真的组合
        /// </summary>
        public List<string> ltTTCombinList;
        /// <summary>
        /// 系统为真且该条件为假的组合
        /// </summary>
        public List<string> ltFTCombinList;
    }
}
