namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// Each member's value equals its magnification, so casting to int yields the factor, e.g.
    /// Lens10X gives 10.
    /// </summary>
    public enum Lens
    {
        Lens2X=2,
        Lens5X=5,
        Lens10X=10,
        Lens25X=25,
        Lens50X=50
    }
    /// <summary>
    /// Thresholds for one inspection region. The Pix fields are not computed here; they stay 0
    /// until set from the matching Um fields.
    /// </summary>
    public class DefectRegionData
    {
        /// <summary>
        /// 检测区域的编号
        /// </summary>
        public int RegionIndex { get; set; }
        /// <summary>
        /// 检测区域名称
        /// </summary>
        public string RegionName { get; set; }
        /// <summary>
        /// 亮缺陷全局灰度值
        /// </summary>
        public double BrightGrayDelta { get; set; }
        /// <summary>
        /// 暗缺陷全局灰度值
        /// </summary>
        public double DarkGrayDelta { get; set; }

        /// <summary>
        /// 亮缺陷梯度灰度值（默认为1，既亮缺陷全局灰度值等于亮缺陷梯度灰度值）
        /// </summary>
        public double BrightGrayFactor { get; set; }
        /// <summary>
        /// 暗缺陷梯度灰度值（默认为1，既暗缺陷全局灰度值等于暗缺陷梯度灰度值）
        /// </summary>
        public double DarkGrayFactor { get; set; }
        /// <summary>
        /// 所有缺陷的判断标准（0：面积大于等于最小缺陷面积；1：长和宽都大于等于图片的最小缺陷长宽；2：宽或长大于等于最小缺陷长宽）
        /// </summary>
        public int JudgeStandard { get; set; } = 2;
        /// <summary>
        /// 所有缺陷的最小面积（注意单位：μm,若要进行jugde，需要转换为像素）
        /// </summary>
        public double MinDefectAreaUm { get; set; }
        /// <summary>
        /// 所有缺陷的最小面积（需要从MinDefectAreaUm转换得到）
        /// </summary>
        public double MinDefectAreaPix { get; set; }
        /// <summary>
        /// 所有缺陷的最小宽度（注意单位：μm,若要进行jugde，需要转换为像素）
        /// </summary>
        public double MinDefectWidthUm { get; set; }
        /// <summary>
        /// 所有缺陷的最小宽度（需要从MinDefectWidthUm转换得到）
        /// </summary>
        public double MinDefectWidthPix { get; set; }
        /// <summary>
        /// 所有缺陷的最小长度（注意单位：μm,若要进行jugde，需要转换为像素）
        /// </summary>
        public double MinDefectLengthUm { get; set; }
        /// <summary>
        /// 所有缺陷的最小长度（需要从MinDefectLengthUm转换得到）
        /// </summary>
        public double MinDefectLengthPix { get; set; }
        /// <summary>
        /// 像素当量（如何用物理值表示一个像素点）
        /// </summary>
        public double PixelValue { get; set; } = 2.75;

        /// <summary>
        /// 此检测区域上允许最大的缺陷个数（大于此数量，视为过杀，算法报错，当前mapping置为5）
        /// </summary>
        public int OneRegionMaxDefectsNum { get; set; } = 10;



    }
}
