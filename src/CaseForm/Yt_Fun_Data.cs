using System.Collections.Generic;

namespace pledit.CaseForm
{
    //接口函数数据元
    public struct Yt_Fun_Data
    {
        //函数原型名称
        public string sName;
        //接口函数描述
        public string sNote;
        //入参列表
        public List<YtVariantData> ltInDataList;
        //返回值类型
        public string sRetTypeStr;
        //出参
        public YtVariantData vdOutData;
        //函数有效性验证结果
        public int nValidateState;
    };
}
