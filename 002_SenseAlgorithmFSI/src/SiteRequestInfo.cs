using HalconDotNet;

namespace Sense.Algorithm.FSI;

/// <summary>
/// Plain settable holder with no checks, so any field may be unset. trans and needleMark stay null
/// until assigned.
/// </summary>
public class SiteRequestInfo
{
    /// <summary>
    /// Site的坐标序号[列，行]
    /// 能纳米针pad坐标
    /// </summary>
    public int siteIndex { get; set; }

    /// <summary>
    /// siteCentre的row值(um)
    /// </summary>
    public double siteCenterRow { get; set; }

    /// <summary>
    /// siteCentre的col值(um)
    /// </summary>
    public double siteCenterCol { get; set; }

    /// <summary>
    /// MapSorting中用到
    /// PR图坐标系统
    /// </summary>
    public double rowSta { get; set; }

    /// <summary>
    /// MapSorting中用到
    /// PR图坐标系统
    /// </summary>
    public double colSta { get; set; }

    /// <summary>
    /// Backside Alignment中用到
    /// PR图坐标系统到机械坐标（左下角到右上角）的
    /// </summary>
    public HHomMat2D trans { get; set; }

    /// <summary>
    ///  坏die的类型-以及topPr位置
    /// </summary>
    public int dieType { get; set; }

    /// <summary>
    ///  是否作为训练图
    /// </summary>
    public bool isTrain { get; set; }

    /// <summary>
    /// Probe marks found for this site; null when none were set.
    /// </summary>
    public NeedleMarks needleMark { get; set; }

    public override string ToString()
    {
        // The text covers only the scalar fields; trans and needleMark are left out, so log lines
        // built from it never show the transform or the probe marks.
        return $"siteIndex:{siteIndex}," +
               $"siteCenterRow:{siteCenterRow}," +
               $"siteCenterCol:{siteCenterCol}," +
               $"rowSta:{rowSta}," +
               $"colSta:{colSta}," +
               $"dieType:{dieType}," +
               $"isTrain:{isTrain}";
    }
}
