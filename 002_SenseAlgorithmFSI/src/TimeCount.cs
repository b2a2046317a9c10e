/*
 * Measures elapsed time with HALCON's CountSeconds clock. Construction or Reset records a start,
 * and GetTime returns the milliseconds since then rounded to one decimal; for example, 0.01234 s
 * gives 12.3.
 */
using System;
using HalconDotNet;

namespace Sense.Algorithm.FSI
{
    public class TimeCount
    {
        double _startTime;
        //初始先Reset刷新一次
        public TimeCount()
        {
            Reset();
        }
        //刷新起始时间
        public void Reset()
        {
            _startTime = HSystem.CountSeconds();
        }
        //计算时间耗时
        public double GetTime()
        {
            return Math.Round((HSystem.CountSeconds() - _startTime) * 1000, 1);
        }
    }
}
