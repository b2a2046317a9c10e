/*
 * TransInfo stores a model pose and a matched pose, each as row, column and angle. Dispose does
 * nothing because every member is a double.
 */
using HalconDotNet;
using System;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// Site位置转换信息
    /// </summary>
    public class TransInfo:IDisposable
    {
        public double ModelRow { get; set; }
        public double ModelCol { get; set; }
        public double ModelAngle { get; set; }
        public double MatchRow { get; set; }
        public double MatchCol { get; set; }
        public double MatchAngle { get; set; }
        public void Dispose()
        {
        }
    }
}
