using HalconDotNet;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// Probe-mark result for one pad. It disposes each NeedleLocation, which frees that location's
    /// NeedleRegion. PadRegion is not disposed here and must be freed by whoever set it.
    /// </summary>
    public class NeedleResult : IDisposable
    {
        public void Dispose()
        {
            // A null or empty list is a valid state and simply means no marks were measured.
            if (NeedleLocs != null && NeedleLocs.Count > 0)
            {
                foreach (var result in NeedleLocs)
                {
                    if (result != null)
                        result.Dispose();
                }
            }
        }
        /// <summary>
        /// 大类 0 电极; 
        /// </summary>
        public int ClassNumber { get; set; }
        /// <summary>
        /// 缺陷分类
        /// </summary>
        public NeedleDefects NeedleDefect { get; set; } = NeedleDefects.Other;
        /// <summary>
        /// 缺陷Code
        /// </summary>
        public int AoiCode { get; set; } = -1;
        /// <summary>
        /// 电极区域
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        [DisplayName("电极区域")]
        public HRegion PadRegion { get; set; }
        /// <summary>
        /// 电极位置
        /// </summary>
        public double PadRow1 { get; set; }
        /// <summary>
        /// 电极位置
        /// </summary>
        public double PadCol1 { get; set; }
        /// <summary>
        /// 电极位置
        /// </summary>
        public double PadRow2 { get; set; }
        /// <summary>
        /// 电极位置
        /// </summary>
        public double PadCol2 { get; set; }
        /// <summary>
        /// 针痕位置坐标信息
        /// </summary>
        public List<NeedleLocation> NeedleLocs { get; set; } = new List<NeedleLocation>();

        /// <summary>
        /// 针痕检测区域MARK
        /// </summary>
        public string DefectRegionName { get; set; } = "";


    }


    /// <summary>
    /// One measured probe mark. Offsets, centre, size, gray level and area are plain values that
    /// get serialized. The HALCON region is excluded from serialization and freed on Dispose.
    /// </summary>
    public class NeedleLocation : IDisposable
    {
        /// <summary>
        /// 行边距
        /// </summary>
        [DisplayName("行边距")]
        public double RowOffset { get; set; }
        /// <summary>
        /// 列边距
        /// </summary>
        [DisplayName("列边距")]
        public double ColOffset { get; set; }
        /// <summary>
        /// 中心坐标行
        /// </summary>
        [DisplayName("针迹中心Y")]
        public double Row { get; set; }
        /// <summary>
        /// 中心坐标列
        /// </summary>
        [DisplayName("针迹中心X")]
        public double Column { get; set; }
        /// <summary>
        /// 针状宽度
        /// </summary>
        [DisplayName("针迹宽度")]
        public double NeedleWidth { get; set; }
        /// <summary>
        /// 针状长度
        /// </summary>
        [DisplayName("针迹长度")]
        public double NeedleLength { get; set; }
        /// <summary>
        /// 针迹灰度
        /// </summary>
        [DisplayName("针迹灰度")]
        public double NeedleGray { get; set; }
        /// <summary>
        /// 针迹面积
        /// </summary>
        [DisplayName("针迹面积")]
        public double NeedleArea { get; set; }
        /// <summary>
        /// 针迹区域
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        [DisplayName("针迹区域")]
        public HRegion NeedleRegion { get; set; }
        /// <summary>
        /// 缺陷分类
        /// </summary>
        public NeedleDefects NeedleDefect { get; set; } = NeedleDefects.Other;
        /// <summary>
        /// 缺陷Code
        /// </summary>
        public int AoiCode { get; set; } = -1;
        /// <summary>
        /// A second call is harmless, because HALCON objects tolerate repeated Dispose.
        /// </summary>
        public void Dispose()
        {
            NeedleRegion?.Dispose();
        }
    }
}
