/*
 * Holders for golden-sample training results. Per site, there are two variation models with their
 * mean and variance images, plus cropped and transformed sample images. Site samples are grouped
 * per die in DieGoldenSample, and VariationModel bundles one model with its mean and variance
 * images. Disposing a DieGoldenSample disposes each site sample in turn.
 */
using HalconDotNet;

namespace Sense.Algorithm.FSI;

public class SiteGoldenSample : IDisposable
{
    public int SiteIndex { get; set; }
    /// <summary>
    /// Unlike the second model, this one has no default instance and stays null until assigned;
    /// Dispose handles the null case.
    /// </summary>
    public HVariationModel ModelID1 { get; set; }
    public bool IsTrainDone { get; set; } = false;
    public HImage MeanImage1 { get; set; } = new HImage();
    public HImage VarImage1 { get; set; } = new HImage();
    public HVariationModel ModelID2 { get; set; } = new HVariationModel();
    public HImage MeanImage2 { get; set; } = new HImage();
    public HImage VarImage2 { get; set; } = new HImage();
    public List<HImage> CropImages { get; set; } = new List<HImage>();
    public List<SiteTempResult> CropTempResults= new List<SiteTempResult>();
    public List<HImage> OKTransImages { get; set; } = new List<HImage>();
    /// <summary>
    /// Releases the models and images, then empties CropImages and OKTransImages; CropTempResults
    /// is left as it is.
    /// </summary>
    public void Dispose()
    {
        ModelID1?.Dispose();
        MeanImage1?.Dispose();
        VarImage1?.Dispose();
        ModelID2?.Dispose();
        MeanImage2?.Dispose();
        VarImage2?.Dispose();
        if(CropImages != null && CropImages.Count > 0)
        {
            for(int i=0; i < CropImages.Count; i++)
            {
                CropImages[i]?.Dispose();
            }
            CropImages.Clear();
        }
        
        if (OKTransImages != null && OKTransImages.Count > 0)
        {
            for (int i = 0; i < OKTransImages.Count; i++)
            {
                OKTransImages[i]?.Dispose();
            }
            OKTransImages.Clear();
        }
    }
}

public class DieGoldenSample : IDisposable
{
    public int SitesNum { get; set; }
    public List<SiteGoldenSample> SitesGoldenSamples { get; set; } = new List<SiteGoldenSample>();
    /// <summary>
    /// After disposal the list property is null, but only when it held at least one sample; an
    /// empty list is kept.
    /// </summary>
    public void Dispose()
    {
        if(SitesGoldenSamples != null && SitesGoldenSamples.Count > 0)
        {
            for(int i=0; i < SitesGoldenSamples.Count; i++)
            {
                SitesGoldenSamples[i].Dispose();
            }
            SitesGoldenSamples.Clear();
            SitesGoldenSamples = null;
        }
    }
}

public class VariationModel : IDisposable
{
    /// <summary>
    /// 可变模型 能使用这个参数与图像作比较
    /// </summary>
    public HVariationModel modelID { get; set; } = new HVariationModel();
    /// <summary>
    /// 均值图
    /// </summary>
    public HImage meanImage { get; set; } = new HImage();
    /// <summary>
    /// 方差图
    /// </summary>
    public HImage varImage { get; set; } = new HImage();

    public void Dispose()
    {
        modelID?.Dispose();
        meanImage?.Dispose();
        varImage?.Dispose();
    }
}

/// <summary>
/// 差分模板训练次数：文件名 {site}{type}VariationModel.vam 中的 type
/// </summary>
public enum CompareStdType
{
    /// <summary>
    /// The explicit values make the cast to int count from 1, not 0.
    /// </summary>
    Train_Type1 = 1,
    Train_Type2 = 2
}
