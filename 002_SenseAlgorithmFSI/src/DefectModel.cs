/*
 * Plain data holders for the inspection pipeline: a die model made of per-site (lens) models that
 * carry HALCON regions, variation models and reference images, plus per-region defect sets and the
 * serializable defect and site-location results built from them. The containers own their HALCON
 * objects. Disposing a DieModel walks each SiteModel and releases its regions, variation models
 * and images in turn. Defect results keep their HALCON members out of JSON, so only numeric fields
 * and raw image bytes are serialized.
 */
using HalconDotNet;

namespace Sense.Algorithm.FSI;

/// <summary>
/// 区域模型
/// </summary>
public class RegionModel
{
    /// <summary>
    /// 镜头号
    /// </summary>
    public int RegionModelIndex { get; set; }

    /// <summary>
    /// 区域
    /// </summary>
    public HRegion Region { get; set; } = new HRegion();
}

/// <summary>
/// 整颗晶粒定义模型
/// </summary>
public class DieModel : IDisposable
{
    /// <summary>
    /// 晶粒整图
    /// </summary>
    public HImage FullDieImage { get; set; } = new HImage();

    /// <summary>
    /// 镜头实体
    /// </summary>
    public List<SiteModel> SiteModels { get; set; } = new List<SiteModel>();
    /// <summary>
    /// Releases the whole-die image first, then every site model; null entries in SiteModels are
    /// skipped by the null-conditional call.
    /// </summary>
    public void Dispose()
    {
        FullDieImage?.Dispose();
        for(int i=0; i< SiteModels.Count; i++)
        {
            SiteModels[i]?.Dispose();
        }
    }
}

/// <summary>
/// 单个镜头(site)的检测模型
/// </summary>
public class SiteModel : IDisposable
{
    public int SiteIndex { get; set; }
    public int DieType { get; set; }
    public TransInfo transInfo { get; set; }
    public List<RegionModel> RegionModels { get; set; } = new List<RegionModel>();
    public List<RegionModel> NeedleRegionModels { get; set; } = new List<RegionModel>();
    public List<HVariationModel> VariationModelID { get; set; } = new List<HVariationModel>();
    public List<HImage> VarBrightImage { get; set; } = new List<HImage>();
    public List<HImage> VarDarkImage { get; set; } = new List<HImage>();
    public HRegion ignore { get; set; }
    public HImage ModelImage { get; set; }
    public HImage ModelMax { get; set; }
    public HImage ModelMin { get; set; }
    public HImage VarImage { get; set; }
    /// <summary>
    /// Disposes the HALCON region inside each RegionModel and NeedleRegionModel but leaves the
    /// lists and their RegionModel entries in place, so the lists keep their old counts after
    /// disposal. Every member is null-checked, so a partly filled model can be disposed.
    /// </summary>
    public void Dispose()
    {
        RegionModels?.ForEach(r => r?.Region?.Dispose());
        NeedleRegionModels?.ForEach(r => r?.Region?.Dispose());
        VariationModelID?.ForEach(v => v?.Dispose());
        VarBrightImage?.ForEach(i => i?.Dispose());
        VarDarkImage?.ForEach(i => i?.Dispose());
        transInfo?.Dispose();
        ignore?.Dispose();
        ModelImage?.Dispose();
        ModelMax?.Dispose();
        ModelMin?.Dispose();
        VarImage?.Dispose();
    }
}

public class RegionModelDefectNG : IDisposable
{
    public int SiteIndex { get; set; }
    public int RegionModelIndex { get; set; }
    public HRegion inspectRegion { get; set; }

    /// <summary>
    /// 缺陷区域
    /// </summary>
    public List<HRegion> DefectNGs { get; set; } = new List<HRegion>();

    /// <summary>
    /// 预处理缺陷区域
    /// </summary>
    public List<HRegion> PreDefectNGs { get; set; } = new List<HRegion>();

    /// <summary>
    /// Each region is disposed, its slot set to null, the list cleared and the property set to
    /// null. A second Dispose call therefore finds both lists null and skips them; inspectRegion is
    /// only disposed, not set to null.
    /// </summary>
    public void Dispose()
    {
        if (DefectNGs != null)
        {
            for (int i = 0; i < DefectNGs.Count; i++)
            {
                DefectNGs[i]?.Dispose();
                DefectNGs[i] = null;
            }
            DefectNGs.Clear();
            DefectNGs = null;
        }
        if (PreDefectNGs != null)
        {
            for (int i = 0; i < PreDefectNGs.Count; i++)
            {
                PreDefectNGs[i]?.Dispose();
                PreDefectNGs[i] = null;
            }
            PreDefectNGs.Clear();
            PreDefectNGs = null;
        }
        inspectRegion?.Dispose();
    }
}

public class DefectNGResult: IDisposable
{
    public double XReal { get; set; }
    public double YReal { get; set; }
    public double XSize { get; set; }
    public double YSize { get; set; }
    public double DefectArea { get; set; }
    public double DSize { get; set; }
    public int ClassNumber { get; set; }
    public string DefectRegionName { get; set; }
    public int SiteIndex { get; set; }
    public byte[] ImageData { get; set; }
    public int ImageWidth { get; set; }
    public int ImageHeight { get; set; }
    public int AoiCode {get; set;} 
    /// <summary>
    /// Both attributes are needed so that neither Newtonsoft.Json nor System.Text.Json writes the
    /// HALCON members. ImageData, ImageWidth and ImageHeight carry the image instead.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public HRegion defectNGRegion { get; set; }
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public FlawRegion flawRegion { get; set; } = new FlawRegion();
    /// <summary>
    /// Only defectNGRegion is released, then set to null, so a repeated call does nothing further.
    /// </summary>
    public void Dispose()
    {
        defectNGRegion?.Dispose();
        defectNGRegion = null;
    }
}


/// <summary>
/// Every field starts at zero, so a freshly created result describes no site and no defects until
/// it is filled in.
/// </summary>
public class SiteLocationResult
{
    public double X { get; set; } = 0;
    public double Y { get; set; } = 0;
    public int LabelX { get; set; } = 0;
    public int LabelY { get; set; } = 0;
    public int ImageIndex { get; set; } = 0;
    public int AI { get; set; } = 0;
    public int NGType { get; set; } = 0;
    public int ReverseredVal1 { get; set; } = 0;
    public int SiteIndex { get; set; } = 0;
    public int DefectsNum { get; set; } = 0;
    public int DieRow { get; set; } = 0;
    public int DieCol { get; set; } = 0;
    public int ReverseredVal2 { get; set; } = 0;
    public int ReverseredVal3 { get; set; } = 0;
    public int ReverseredVal4{ get; set; } = 0;
}
