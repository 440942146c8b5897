// Stand-in for the program's Markov-chain engine (MarkovChainDeal), which no file or package
// holds. Written from its callers: ComputeProb and QuantAnlyProcessForm.ComputeDynTreeTopEventProb,
// MengtekaluoForm.GetMinCutList.
using System;
using System.Collections;
using System.Collections.Generic;

namespace MarkovChainDeal
{
    /// <summary>
    /// 一个割序列 e1&lt;e2&lt;…&lt;en 的马尔科夫链：状态 k 为前 k 个事件已按序发生，状态 n 吸收。
    /// 第 k 步以 e_k 的失效率前进（休眠中的备件乘以休眠因子），以调用者算出的马尔科夫因子
    /// （该状态的总离开率，含破坏此顺序的其余事件）离开。结果为 m_dTimePoint 时刻处于状态 n 的概率。
    /// </summary>
    public class Markov
    {
        /// <summary>计算的时间点。</summary>
        public double m_dTimePoint;

        /// <summary>链中发生时仍处于休眠的备件：事件名 -> 休眠因子（调用者的 GetSSEventList）。</summary>
        public Hashtable m_ltSSEventList = new Hashtable();

        /// <summary>链中每一步的马尔科夫因子（总离开率），以链中的事件名为键（调用者的 GetMarcovFactor）。</summary>
        public Hashtable m_htFactorList;

        private Hashtable m_htLamdaList = new Hashtable();

        /// <summary>
        /// 事件名 -> 失效率，以不带 '@'、'$' 标记的事件名为键。休眠因子 α 已含在调用者给出的
        /// m_htFactorList 与 m_ltSSEventList 中，htAlphaList 不再另用。
        /// </summary>
        public void InitLamdaList(Hashtable htLamdaList, Hashtable htAlphaList)
        {
            m_htLamdaList = htLamdaList == null ? new Hashtable() : new Hashtable(htLamdaList);
        }

        /// <summary>
        /// 割序列（按发生先后的事件名）在 m_dTimePoint 时刻已按此顺序全部发生的概率。
        /// 经过各步的时间是离开率为 a_k 的指数时间之和，所以结果只与各步前进率之积和离开率的集合有关：
        /// P = Π r_k · Σ_k (1 - e^(-a_k t)) / (a_k · Π_{j≠k}(a_j - a_k))，这里由矩阵指数求出，离开率相同也可计算。
        /// 例：A&lt;B，α=1，a = {λA+λB, λB} 时 P = λA/(λA+λB)(1-e^(-(λA+λB)t)) - e^(-λB t)(1-e^(-λA t))。
        /// </summary>
        public double ComputeOneChainLiuDongResult(List<string> ltEventList)
        {
            int n = ltEventList == null ? 0 : ltEventList.Count;
            if (n == 0)
                return 0;

            double[] adRate = new double[n];     //各步前进率
            double[] adExit = new double[n];     //各步离开率
            for (int k = 0; k < n; k++)
            {
                string sEvent = ltEventList[k];
                double dLamda = Convert.ToDouble(m_htLamdaList[GetBaseName(sEvent)]);
                if (m_ltSSEventList != null && m_ltSSEventList.ContainsKey(sEvent))
                    dLamda *= Convert.ToDouble(m_ltSSEventList[sEvent]);
                adRate[k] = dLamda;
            }
            for (int k = 0; k < n; k++)
                adExit[k] = Convert.ToDouble(m_htFactorList[ltEventList[k]]);

            return GetAbsorbProb(adRate, adExit, m_dTimePoint);
        }

        private static string GetBaseName(string sEvent)
        {
            int nLen = sEvent.Length;
            if (nLen > 0 && (sEvent[nLen - 1] == '@' || sEvent[nLen - 1] == '$'))
                return sEvent.Substring(0, nLen - 1);
            return sEvent;
        }

        /// <summary>
        /// 纯生链 0→1→…→n（第 k 步前进率 adRate[k]、离开率 adExit[k]，状态 n 吸收）在 t 时刻到达 n 的概率，
        /// 即 exp(Q t) 的 (0, n) 元。用缩放与平方法：Q t / 2^s 的范数不大于 0.5 时取泰勒级数，再平方 s 次。
        /// </summary>
        private static double GetAbsorbProb(double[] adRate, double[] adExit, double dTime)
        {
            int n = adRate.Length;
            double dProduct = 1;
            foreach (double d in adRate)
                dProduct *= d;
            if (dProduct <= 0 || dTime <= 0)
                return 0;

            int nSize = n + 1;
            double[,] Q = new double[nSize, nSize];
            double dNorm = 0;
            for (int k = 0; k < n; k++)
            {
                Q[k, k] = -adExit[k] * dTime;
                Q[k, k + 1] = adRate[k] * dTime;
                dNorm = Math.Max(dNorm, Math.Abs(Q[k, k]) + Math.Abs(Q[k, k + 1]));
            }
            int nSquare = 0;
            while (dNorm > 0.5)
            {
                dNorm /= 2;
                nSquare++;
            }
            double dScale = Math.Pow(2, -nSquare);
            for (int i = 0; i < nSize; i++)
                for (int j = 0; j < nSize; j++)
                    Q[i, j] *= dScale;

            //泰勒级数 E = Σ Q^m / m!
            double[,] E = new double[nSize, nSize];
            double[,] T = new double[nSize, nSize];
            for (int i = 0; i < nSize; i++)
            {
                E[i, i] = 1;
                T[i, i] = 1;
            }
            for (int m = 1; m <= 30; m++)
            {
                T = Multiply(T, Q);
                double dMax = 0;
                for (int i = 0; i < nSize; i++)
                    for (int j = 0; j < nSize; j++)
                    {
                        T[i, j] /= m;
                        E[i, j] += T[i, j];
                        dMax = Math.Max(dMax, Math.Abs(T[i, j]));
                    }
                if (dMax < 1e-18)
                    break;
            }
            for (int s = 0; s < nSquare; s++)
                E = Multiply(E, E);

            return E[0, n];
        }

        private static double[,] Multiply(double[,] A, double[,] B)
        {
            int nSize = A.GetLength(0);
            double[,] C = new double[nSize, nSize];
            for (int i = 0; i < nSize; i++)
                for (int k = 0; k < nSize; k++)
                {
                    double a = A[i, k];
                    if (a == 0)
                        continue;
                    for (int j = 0; j < nSize; j++)
                        C[i, j] += a * B[k, j];
                }
            return C;
        }
    }
}
