/*
 * Runs one Monte Carlo trial of a fault tree. The workspace whose Text equals m_sCurrTreeName
 * supplies the basic events. SetEventRates turns each event's data into a rate, each event gets
 * one uniform draw, that draw becomes an occurrence time, and the event is in state 1 when the
 * time is at or before m_dTimePoint. The static and dynamic entry points follow the same order of
 * calls; the dynamic one first times ordinary events, then times spare events from the times of
 * their main parts. The states and times are stored in the fields and passed, with
 * m_htSparePartList, to the workspace's GetTopEnventState for the top event's state and time.
 */
using System;
using System.Collections;
using SCG = System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
namespace pledit.CaseForm
{
    /// <summary>
    /// Keeps the per-trial results in public fields, so a caller sets m_sCurrTreeName, m_dTimePoint
    /// and, for dynamic trees, m_htSparePartList before each run and reads m_htEventStateList and
    /// m_htEventHappenTimeList afterwards.
    /// </summary>
    class SimulateEventHappenOnce
    {
        #region//相关属性
        //单次仿真计算结果存储
        public String m_sCurrTreeName = "";
        /// <summary>
        /// Mission time of the trial. An event whose occurrence time is less than or equal to this
        /// value is in state 1, and any later event is in state 0.
        /// </summary>
        public double m_dTimePoint;
        /// <summary>
        /// Probability mode: the time point the probabilities belong to, when it is not
        /// m_dTimePoint (a life-time run evaluates at a far time point). 0: m_dTimePoint.
        /// </summary>
        public double m_dProbTimePoint = 0;

        //指数分布的随机参数
        public Hashtable m_htEventHappenTimeList = new Hashtable();
        /// <summary>
        /// The basic events' states of the last trial.
        /// </summary>
        public Hashtable m_htEventStateList = new Hashtable();
        /// <summary>
        /// Maps a spare event's name to its SparePartData. It is not created here, so it must be
        /// assigned before SimulateDynTreeByEventDrivern runs, because the dynamic pass calls
        /// ContainsKey on it. The static path only passes it along to GetTopEnventState.
        /// </summary>
        public Hashtable m_htSparePartList;

        //工作空间子部件备件样本
        private Hashtable m_htWspSparePartSampleStateList = new Hashtable();
        #endregion  
        #region//随机变量转换成事件状态
               
        /// <summary>
        /// Returns a uniform draw in the open interval (0,1). Zero is retried because the callers
        /// treat a value of 0 or below as "no rate", and because the normal-life draw takes its
        /// logarithm.
        /// </summary>
        public double GetARandVal(double lam)
        {
            // Each call builds a new generator seeded from a fresh Guid's hash rather than from
            // the clock, so calls made in quick succession still give different values.
            Random rand = new System.Random(Guid.NewGuid().GetHashCode());  
            double value = rand.NextDouble();
            while (value == 0)
            {
                value = rand.NextDouble(); 
            }
            return value;
        }

        /// <summary>
        /// Returns nCount independent draws in order. Position i is meant for the event at index i.
        /// </summary>
        private SCG.List<double> GenerateRandList(int nCount)
        {
            SCG.List<double> m_randList = new SCG.List<double>();
            for (int i = 0; i < nCount; ++i)
            {
                double randV = GetARandVal(0);
                m_randList.Add(randV);
            }
            return m_randList;
        }


        //生成事件树的基本事件随机概率值
        private Hashtable GenTreeEventRandProbList(ArrayList alEvntList)
        {
            // Maps each event's whole name to its draw, or to -1 when its rate (already set by
            // SetEventRates) is 0 or below. The -1 later sends that event to
            // SimuSpecTreeHapStateAndOccTime.
            Hashtable htEvntList = new Hashtable();
            int i = 0;
            int nCountEvnt = alEvntList.Count;

            SCG.List<double> m_randList = null;
            //生成和基本事件数目相等的随机数的数组
            m_randList = GenerateRandList(nCountEvnt);
            //确定事件的状态
            for (i = 0; i < nCountEvnt; ++i)
            {
                BaseEvenData eventdata = (BaseEvenData)alEvntList[i];
                String name = eventdata.sWholeName;
                if (eventdata.dProb <= 0)
                {
                    // Hashtable.Add throws on a repeated key, so two events with the same
                    // sWholeName stop the trial with an exception.
                    htEvntList.Add(name, -1);
                    continue;
                }
                double randv = m_randList[i];
                htEvntList.Add(name, randv);
            }
            return htEvntList;
        }


        /// <summary>
        /// 生成事件状态和事件的发生时间并作为信息存储
        /// </summary>
        /// <param name="htProbList"></param>
        /// <param name="alEvent"></param>
        /// <returns></returns>
        private Hashtable GenStaticTreeEventStateListByOccTime(Hashtable htProbList, ArrayList alEvent)
        {
            // Static tree: every event is handled independently, and its state and time are
            // written under the same name.
            Hashtable htEvntStateList = new Hashtable();
            int i = 0;
            int nEventCount = alEvent.Count;
            // Times from the previous trial are removed before this trial's times are added, since
            // Add would throw on an existing name.
            m_htEventHappenTimeList.Clear();
            for (i = 0; i < nEventCount; ++i)
            {
                BaseEvenData eventdata = (BaseEvenData)alEvent[i];
                String name = eventdata.sWholeName;
                double lam = eventdata.dProb;

                #region//计算基本事件的发生时间
                if (htProbList.ContainsKey(name))
                {
                    double dprob = Convert.ToDouble(htProbList[name]);
                    double dHappenTime = 0;
                    int state = 0;

                    if (dprob > 0)
                    {
                        // Example: with a draw of 0.5 and a rate of 0.001 the time is about 693.1.
                        // With m_dTimePoint 1000 that is at or before the mission time, so the
                        // state is 1.
                        dHappenTime = GetOwnHappenTime(eventdata, dprob);
                        if (dHappenTime <= m_dTimePoint)
                        {
                            state = 1;
                        }
                        else
                        {
                            state = 0;
                        }
                    }
                    else
                    {
                        // Events with no rate, such as sub-tree events, get both their state and
                        // their time from the shared helper. The time comes back through the ref
                        // argument.
                        state = pledit.FormToolUtils.MenuStripAndToolbarUtils.SimuSpecTreeHapStateAndOccTime(name, m_dTimePoint, m_dProbTimePoint, ref dHappenTime);
                    }

                    htEvntStateList.Add(name, state);
                    m_htEventHappenTimeList.Add(name, dHappenTime);
                }
                else
                {
                    // A missing name empties the result. The caller then sees a count different
                    // from the event count and returns -1 without evaluating the top event.
                    htEvntStateList.Clear();
                    break;
                }
                #endregion
            }
            return htEvntStateList;
        }

        //区分门上部件和门树模块的状态
        public int SimulateStaticTreeByEventDrivernOnce(ref double dHappenTime)
        {
            // Stays -1 unless a matching workspace is found and every event received a state.
            int result = -1;
            ArrayList alEventList = new ArrayList();

            Hashtable htRandProList = null;
            Hashtable htEventStateList = null;
            Hashtable htHapTimeList = null;
            foreach (WorkspaceForm wsp in ProjectInfo.Instance.workspaceList)
            {
                if (m_sCurrTreeName == wsp.Text)
                {
                    // Order matters: rates must be set before the draws, because
                    // GenTreeEventRandProbList reads the converted dProb to decide between a draw
                    // and -1.
                    alEventList = wsp.GetCurrFtaBaseEventArray();
                    SetEventRates(alEventList, wsp.m_nDataMode);
                    htRandProList = GenTreeEventRandProbList(alEventList);
                    htEventStateList = GenStaticTreeEventStateListByOccTime(htRandProList, alEventList);
                    // Stored even when incomplete, so the caller can inspect the last trial.
                    m_htEventStateList = htEventStateList;
                    if (htEventStateList.Count != alEventList.Count)
                        break;
                    htHapTimeList = m_htEventHappenTimeList;
                    // The top event's state is the return value, and its time comes back through
                    // dHappenTime.
                    result = wsp.GetTopEnventState(htEventStateList,htHapTimeList,m_htSparePartList,m_dTimePoint,ref dHappenTime);
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// An event's own time for the draw dprob: inverse of the exponential CDF (a draw of 0.5
        /// with rate 0.001 gives -ln(0.5)/0.001 ≈ 693.1); a normal life distribution (rate mode,
        /// nDistributeFun 1) takes its life mean plus its deviation times a standard normal draw
        /// (Box-Muller), drawn again until it is above 0.
        /// </summary>
        private double GetOwnHappenTime(BaseEvenData eventdata, double dprob)
        {
            // Any distribution other than 1, or a normal life with a mean of 0 or below, uses the
            // exponential inverse. In rate mode such events carry 1 / life mean or dLamda as
            // dProb.
            if (eventdata.nDistributeFun != 1 || eventdata.dLifeAverage <= 0)
            {
                return -Math.Log(1 - dprob) / eventdata.dProb;
            }
            double dHappenTime = 0;
            while (dHappenTime <= 0)
            {
                // The square root covers the product, so the normal draw is scaled by the square
                // root of dLifeFangCha. Example: mean 1000, dLifeFangCha 10000, first draw e^-0.5
                // ≈ 0.6065 and a second draw near 0 give 1000 + 100 × 1 = 1100. A negative
                // dLifeFangCha is clamped to 0, which yields exactly the mean.
                dHappenTime = eventdata.dLifeAverage + Math.Sqrt(Math.Max(eventdata.dLifeFangCha, 0.0) * -2.0 * Math.Log(dprob)) * Math.Cos(2.0 * Math.PI * GetARandVal(0));
                // A new first factor is drawn before any retry, so a non-positive result is not
                // simply repeated.
                dprob = GetARandVal(0);
            }
            return dHappenTime;
        }

        /// <summary>
        /// The draws take each event's rate from dProb and its dormant rate from dDormProb. In rate
        /// mode these are the failure rates; in probability mode, the rates that give the
        /// probabilities at the probability time point, as in every mode for the condition event of
        /// a 禁门 or 顺序与门 (dLamda -100, its 触发概率 in dProb); a normal life distribution takes
        /// 1 / life mean (its own time is drawn by GetOwnHappenTime). An event with no rate
        /// (sub-tree events) is left at 0 or below and goes to SimuSpecTreeHapStateAndOccTime.
        /// </summary>
        private void SetEventRates(ArrayList alEvent, int nDataMode)
        {
            // Uses the separate probability time point when it is set, otherwise the mission time.
            double dProbTimePoint = (m_dProbTimePoint > 0) ? m_dProbTimePoint : m_dTimePoint;
            for (int i = 0; i < alEvent.Count; ++i)
            {
                BaseEvenData eventdata = (BaseEvenData)alEvent[i];
                if (nDataMode == 0 || eventdata.dLamda == -100)
                {
                    // Probability p at time T becomes the rate -ln(1 - p) / T. Example: p 0.5 at T
                    // 1000 gives about 0.000693. A p of 0 gives rate 0, and the event is then
                    // marked -1.
                    eventdata.dProb = -Math.Log(1 - eventdata.dProb) / dProbTimePoint;
                    eventdata.dDormProb = -Math.Log(1 - eventdata.dDormProb) / dProbTimePoint;
                }
                else
                {
                    // In rate mode dDormProb is left as it is and taken as a rate already.
                    // Example: a life mean of 2000 gives 0.0005.
                    eventdata.dProb = (eventdata.nDistributeFun == 0) ? eventdata.dLamda : (eventdata.dLifeAverage > 0 ? 1 / eventdata.dLifeAverage : 0);
                }
                // Writes the converted item back into position i, so the later steps read the
                // rates rather than the original values.
                alEvent[i] = eventdata;
            }
        }

        /// <summary>
        /// The time a spare's main part fails in this trial: its own drawn time, or for a middle
        /// event its gate's, from its inputs' times (OR the earliest, voting the k-th, otherwise the
        /// latest), so that the spares of a middle-event main part start when its sub-tree fails.
        /// </summary>
        private double GetMainPartHappenTime(WorkspaceForm wsp, string sPartName)
        {
            Alrerel.Graph.Node ndPart = wsp.GetFirstNodeWithSpecName(sPartName);
            if (m_htEventHappenTimeList.ContainsKey(sPartName) || ndPart.OutLinks.Count == 0)
            {
                return Convert.ToDouble(m_htEventHappenTimeList[sPartName]);
            }
            // The part's first outgoing link leads to the gate that produces it, and the gate's
            // outgoing links lead to its inputs, which are timed recursively.
            Alrerel.Graph.Node ndGate = ndPart.OutLinks[0].Dst;
            SCG.List<double> ltInputTimes = ndGate.OutLinks.Cast<Alrerel.Graph.Link>().Select(lk => GetMainPartHappenTime(wsp, lk.Dst.Text)).OrderBy(t => t).ToList();
            int nGateType = Convert.ToInt32(ndGate.Properties["GateType"].Value);
            if (nGateType == (int)Constants.YtLogicGateType.YTORGATE)
            {
                return ltInputTimes[0];
            }
            if (nGateType == (int)Constants.YtLogicGateType.YTDECGATE)
            {
                // Times are sorted ascending, so DecConst k selects the k-th earliest input.
                // Example: inputs at 100, 300 and 500 with k 2 give 300. A k outside 1 to the
                // input count throws.
                return ltInputTimes[Convert.ToInt32(ndGate.Properties["DecConst"].Value) - 1];
            }
            // Any other gate type, including AND, fails with its last input.
            return ltInputTimes[ltInputTimes.Count - 1];
        }

        private Hashtable GenDynTreeEventStateListByOccTime(WorkspaceForm wsp, Hashtable htProbList, ArrayList alEvent)
        {
            Hashtable htEvntStateList = new Hashtable();
            int i = 0, k = 0;
            int nEventCount = alEvent.Count;
            // The first pass times only non-spare events. This way the main parts a spare depends
            // on are already in m_htEventHappenTimeList when the second pass reads them.
            m_htEventHappenTimeList.Clear();
            for (i = 0; i < nEventCount; ++i)
            {
                BaseEvenData eventdata = (BaseEvenData)alEvent[i];
                String name = eventdata.sWholeName;
                double lam = eventdata.dProb;
                #region//处理事件概率的合理性
                if (htProbList.ContainsKey(name))
                {
                    double dprob = Convert.ToDouble(htProbList[name]);
                    double dHappenTime = 0;
                    if (dprob > 0)
                    {
                        // Spare events with a positive draw are skipped here and get their state
                        // only in the second pass.
                        if (!m_htSparePartList.ContainsKey(name))
                        {
                            dHappenTime = GetOwnHappenTime(eventdata, dprob);
                            // Strictly greater means a time equal to m_dTimePoint counts as
                            // happened, matching the static path.
                            if (dHappenTime>m_dTimePoint)
                                k = 0;
                            else
                            k = 1;
                            htEvntStateList.Add(name,k);
                            m_htEventHappenTimeList.Add(name, dHappenTime);
                        }
                        
                    }
                    else
                    {
                        k = pledit.FormToolUtils.MenuStripAndToolbarUtils.SimuSpecTreeHapStateAndOccTime(name, m_dTimePoint, m_dProbTimePoint, ref dHappenTime);
                        htEvntStateList.Add(name, k);
                        m_htEventHappenTimeList.Add(name, dHappenTime);
                    }

                }
                else
                {
                    htEvntStateList.Clear();
                    break;
                }
                #endregion
            }

            // The second pass handles only spare events. htMainPartList maps each main part's name
            // to a code (9 to 13) that selects how the spare's time is built.
            for (i = 0; i < nEventCount; ++i)
            {
                BaseEvenData eventdata = (BaseEvenData)alEvent[i];
                String name = eventdata.sWholeName;
                double lam = eventdata.dProb;
                //处理备件部件的发生时取值
                #region//处理门上部件对应的状态取值
                if (htProbList.ContainsKey(name))
                {
                    double dprob = Convert.ToDouble(htProbList[name]); 
                    double dHappenTime = 0;
                    if (m_htSparePartList.ContainsKey(name))
                    {
                        
                        SparePartData mData = (SparePartData)m_htSparePartList[name];
                        Hashtable htSubPartList = mData.htMainPartList;
                        int htSize = htSubPartList.Count;                                               
                        double dentireHapTime = 0;
                        double dsubHapTime=0;
                        double dtemp = 0;
                        double dMTTRB, dMTTRA;
                        double dMTTRB_avail, dMTTRA_avail;
                        double dCurState, dCurState_avail;
                        char cSignal=' ';
                        int nLenth=0;
                        string sSparePartName;
                        double dSpacePartLam = 0;
                        double dLam = 0;
                        #region//当门上只有唯一备件的情况,精确求取门树模块事件的发生时间
                        // A single main part: the spare's time is computed directly from that
                        // part's time.
                        if (htSize == 1)
                        {
                            foreach (String key in htSubPartList.Keys)
                            {
                                k = (int)(htSubPartList[key]);
                                if (k == 10)
                                {
                                    // The spare's own exponential time starts when the main part
                                    // fails. Example: a draw of 0.5 at rate 0.001 (693.1) after a
                                    // main part at 400 gives 1093.1.
                                    dMTTRB = Convert.ToDouble(-Math.Log(1 - dprob) / lam);
                                    dsubHapTime = GetMainPartHappenTime(wsp, key);
                                    dHappenTime = dMTTRB + dsubHapTime;
                                }
                                else if (k == 11)
                                {
                                    dMTTRB = Convert.ToDouble(-Math.Log(1 - dprob) / lam);
                                    dsubHapTime = GetMainPartHappenTime(wsp, key);
                                    dHappenTime = dMTTRB + dsubHapTime;
                                }
                                else if (k == 12)
                                {
                                    dsubHapTime = GetMainPartHappenTime(wsp, key); 
                                    dLam = eventdata.dDormProb;
                                    // Ratio of the dormant rate to the active rate. This ratio
                                    // turns the same draw into a dormant time and into the
                                    // conditional active time below.
                                    dSpacePartLam = dLam / lam;

                                    // The dormant draw, -ln(1 - draw) / dormant rate. Example: draw 0.5
                                    // and ratio 0.5 give 1 - 0.5^2 = 0.75, then -ln(0.25)/0.001 ≈ 1386.3.
                                    dCurState_avail = 1 - Math.Pow((1 - dprob), 1 / dSpacePartLam);
                                    dMTTRA = Convert.ToDouble(-Math.Log(1 - dCurState_avail) / lam);
                                    // If the spare fails while still dormant, before its main
                                    // part, that dormant time is its time.
                                    if (dMTTRA < dsubHapTime)
                                    {
                                        dHappenTime = dMTTRA;
                                    }
                                    else
                                    {
                                        // Otherwise the draw is carried past the main part's time
                                        // t. Example: rate 0.001, ratio 0.5, t 693.1 and draw 0.5
                                        // give 0.2929, 0.7071, 0.9142 and, after dividing by
                                        // 1.4142, 0.6464, which is a time of about 1039.7.
                                        dMTTRA_avail = 1 - Math.Pow(Math.Exp(0 - lam * dsubHapTime), dSpacePartLam);
                                        dMTTRB_avail = (1 - Math.Exp(0 - dsubHapTime * lam)) * Math.Pow(Math.Exp(0 - dsubHapTime * lam), (dSpacePartLam - 1));
                                        dCurState_avail = dprob + dMTTRB_avail - dMTTRA_avail;
                                        dtemp = Math.Pow(Math.Exp(0 - dsubHapTime * lam), dSpacePartLam-1);
                                        dCurState = dCurState_avail / dtemp;

                                        dHappenTime = Convert.ToDouble(-Math.Log(1 - dCurState) / lam);                                      
                                    }
                                }
                                else if (k == 13 || k == 9)
                                {
                                    // Hot spare and priority-AND input: only the gate's own draw
                                    // counts here; the sub-part's time is not used.
                                    dHappenTime = Convert.ToDouble(-Math.Log(1 - dprob) / lam);
                                }
                            }
                            // A spare whose time comes out at 0 or below is not added. The list is
                            // then shorter than the event list, and the caller returns -1.
                            if (dHappenTime > 0)
                            {
                                if (dHappenTime > m_dTimePoint)
                                {
                                    k = 0;
                                }
                                else
                                {
                                    k = 1;
                                }
                                nLenth = name.Length;
                                cSignal = name[nLenth - 1];
                                // In this single-main-part case only, a trailing '@' or '$' is
                                // removed from the name before the state and time are stored.
                                if (cSignal == '@' || cSignal == '$')
                                {
                                    sSparePartName = name.Substring(0, nLenth - 1);
                                }
                                else
                                {
                                    sSparePartName = name;
                                }
                                htEvntStateList.Add(sSparePartName, k);
                                m_htEventHappenTimeList.Add(sSparePartName, dHappenTime);
                            }
                        }
                        #endregion
                        else
                        {
                            // Several main parts: the spare's own exponential time is computed
                            // once and added to the combined main-part time chosen below.
                            dMTTRB = Convert.ToDouble(-Math.Log(1 - dprob) / lam);
                            
                            foreach (String key in htSubPartList.Keys)
                            {
                                k = (int)(htSubPartList[key]);
                                if (k == 10)
                                {
                                    dsubHapTime = GetMainPartHappenTime(wsp, key);
                                    // Code 10 keeps the latest main-part time, with 0 meaning not
                                    // yet set. Example: main parts at 300 and 500 with an own time
                                    // of 693.1 give 1193.1.
                                    if (dentireHapTime == 0 || dsubHapTime > dentireHapTime)
                                    {
                                        dentireHapTime = dsubHapTime;
                                    }
                                }
                                else if (k == 11)
                                {
                                    dsubHapTime = GetMainPartHappenTime(wsp, key);

                                    // Codes 11 and 12 keep the earliest main-part time in dtemp.
                                    // With 300 and 500 and code 11 the result is 300 + 693.1 =
                                    // 993.1.
                                    if (dtemp == 0 || dsubHapTime < dtemp)
                                    {
                                        dtemp = dsubHapTime;
                                    }
                                }
                                else if (k == 12)
                                {
                                    dsubHapTime = GetMainPartHappenTime(wsp, key);
                                    if (dtemp == 0 || dsubHapTime < dtemp)
                                    {
                                        dtemp = dsubHapTime;
                                    }
                                }
                                else if (k == 13)
                                {
                                    break;
                                }
                            }
                            // After the loop, k holds the code of the last key visited (or 13 if
                            // the loop stopped there), and that one code picks the branch.
                            // Hashtable key order is not defined.
                            if (k == 11 && dtemp > 0)
                            {
                                dHappenTime = dtemp + dMTTRB;
                            }
                            else if (k == 10 && dentireHapTime > 0)
                            {
                                dHappenTime = dentireHapTime + dMTTRB;
                            }
                            else if (k == 12 && dtemp > 0)
                            {
                                // Same dormant-and-active calculation as the single case, using
                                // the earliest main-part time. dtemp is then reused as the
                                // divisor.
                                dsubHapTime = dtemp;
                                dLam = eventdata.dDormProb;
                                dSpacePartLam = dLam / lam;

                                dCurState_avail = 1 - Math.Pow((1 - dprob), 1 / dSpacePartLam);
                                dMTTRA = Convert.ToDouble(-Math.Log(1 - dCurState_avail) / lam);
                                if (dMTTRA < dsubHapTime)
                                {
                                    dHappenTime = dMTTRA;
                                }
                                else
                                {
                                    dMTTRA_avail = 1 - Math.Pow(Math.Exp(0 - lam * dsubHapTime), dSpacePartLam);
                                    dMTTRB_avail = (1 - Math.Exp(0 - dsubHapTime * lam)) * Math.Pow(Math.Exp(0 - dsubHapTime * lam), (dSpacePartLam - 1));
                                    dCurState_avail = dprob + dMTTRB_avail - dMTTRA_avail;
                                    dtemp = Math.Pow(Math.Exp(0 - dsubHapTime * lam), dSpacePartLam - 1);
                                    dCurState = dCurState_avail / dtemp;

                                    dHappenTime = Convert.ToDouble(-Math.Log(1 - dCurState) / lam);                                   
                                }
                            }
                            else if (k == 13 || k == 9)
                            {
                                dHappenTime = Convert.ToDouble(-Math.Log(1 - dprob) / lam);
                            }
                            if (dHappenTime > 0)
                            {
                                if (dHappenTime > m_dTimePoint)
                                {
                                    k = 0;
                                }
                                else
                                {
                                    k = 1;
                                }
                                // In this case the name is stored as it is, without removing a
                                // trailing character.
                                htEvntStateList.Add(name, k);
                                m_htEventHappenTimeList.Add(name, dHappenTime);
                            }
                        }

                    }
                }
                else
                {
                    htEvntStateList.Clear();
                    break;
                }
                #endregion

                

            }
                return htEvntStateList;
           
        }

        public int SimulateDynTreeByEventDrivern(ref double dHappenTime)
        {
            int result = -1;
            ArrayList alEventList = new ArrayList();

            Hashtable htRandProList = null;
            Hashtable htEventStateList = null;
            Hashtable htHapTimeList = null;

            foreach (WorkspaceForm wsp in ProjectInfo.Instance.workspaceList)
            {
                if (m_sCurrTreeName == wsp.Text)
                {
                    alEventList = wsp.GetCurrFtaBaseEventArray();
                    SetEventRates(alEventList, wsp.m_nDataMode);
                    htRandProList = GenTreeEventRandProbList(alEventList);
                    // Cleared at the start of each dynamic trial.
                    m_htWspSparePartSampleStateList.Clear();
                    // The workspace is passed so that spare timing can walk its graph to find
                    // main-part times.
                    htEventStateList = GenDynTreeEventStateListByOccTime(wsp, htRandProList, alEventList);
                    m_htEventStateList = htEventStateList;
                    if (htEventStateList.Count != alEventList.Count)
                        break;
                    htHapTimeList = m_htEventHappenTimeList;                    
                    // Same hand-off as the static run, except that spare events' times here
                    // already include their main parts' times.
                    result = wsp.GetTopEnventState(htEventStateList, htHapTimeList, m_htSparePartList, m_dTimePoint, ref dHappenTime);
                    break;
                }
            }
            return result;
        }
        
        #endregion 
    }
}
