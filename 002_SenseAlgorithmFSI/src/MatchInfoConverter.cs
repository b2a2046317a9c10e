/*
 * Describes a template-matching search: the angle range, minimum score, overlap, pyramid levels,
 * greediness, contrast and image space are held as observable properties, each of which raises
 * change notifications through SetProperty. The TypeConverter attribute on MatchInfo ties it to
 * MatchInfoConverter, which a property grid uses to show a MatchInfo-valued property as one
 * collapsed row with a fixed label that can be expanded into its child properties. Any conversion
 * the converter does not handle itself goes to ExpandableObjectConverter. GoldenSampleInfo is a
 * separate holder of four VariationModel parameters with plain auto-properties and no change
 * notification.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// 匹配模板的信息
    /// </summary>
    [TypeConverter(typeof(MatchInfoConverter))]
    public class MatchInfo : ObservableObject
    {
        /// <summary>
        /// 匹配范围起始角度
        /// 目前仅支持 顺时针角度
        /// </summary>
        private double angleStart = -10;

        /// <summary>
        /// 匹配范围终止角度
        /// </summary>
        private double angleEnd = 20;

        /// <summary>
        /// 匹配分数最小值【默认】
        /// </summary>
        private double minScore = 75;

        /// <summary>
        /// 返回实例不重叠， 0~1
        /// </summary>
        private double overLap = 0.5;

        /// <summary>
        /// 金字塔层数，使用0、2可以平衡速度以及准确率
        /// </summary>
        private double numLevels = 0;

        /// <summary>
        /// 0~1,越小越容易匹配到，越耗时
        /// </summary>
        private double greediness = 0.9;

        /// <summary>
        /// 对比度，1~20,越小越容易匹配到，越耗时
        /// </summary>
        private double contrast = 5;

        /// <summary>
        /// 匹配的空间
        /// </summary>
        private ImageSpace imgspace = ImageSpace.原始;

        /// <summary>
        /// 匹配范围起始角度
        /// </summary>
        [Category("参数信息")]
        [Description("匹配查找范围")]
        [DisplayName("起始角度")]
        [Browsable(true)]
        public double AngleStart { get => angleStart; set => this.SetProperty(ref angleStart, value); }

        /// <summary>
        /// 匹配范围终止角度
        /// </summary>
        [Category("参数信息")]
        [Description("匹配查找范围")]
        [DisplayName("角度范围")]
        public double AngleEnd { get => angleEnd; set => this.SetProperty(ref angleEnd, value); }

        /// <summary>
        /// 匹配分数最小值【默认】
        /// </summary>
        [Category("参数信息")]
        [Description("匹配最小相似度")]
        [DisplayName("最小分数")]
        [Browsable(true)]
        public double MinScore { get => minScore; set => this.SetProperty(ref minScore, value); }

        /// <summary>
        /// 重叠度, 0.5 -> 50%
        /// </summary>
        [Category("参数信息")]
        [Description("0~1，0-返回实例不重叠，1-返回所有实例")]
        [DisplayName("重叠度")]
        [Browsable(true)]
        public double OverLap { get => overLap; set => this.SetProperty(ref overLap, value); }

        /// <summary>
        /// 0~10，0-创建时数值金字塔层数，使用0、2可以平衡速度以及准确率
        /// </summary>
        [Category("参数信息")]
        [Description("0~10，0-自动使用模板创建时数值，可设置为比自动值稍低")]
        [DisplayName("金字塔层数")]
        [Browsable(true)]
        public double NumLevels { get => numLevels; set => this.SetProperty(ref numLevels, value); }

        /// <summary>
        /// 0~1,越小越容易匹配到，越耗时
        /// </summary>
        [Category("参数信息")]
        [Description("0~1,越小越容易匹配到，越耗时")]
        [DisplayName("贪婪度")]
        [Browsable(true)]
        public double Greediness { get => greediness; set => this.SetProperty(ref greediness, value); }

        /// <summary>
        /// 对比度，1~20,越小越容易匹配到，越耗时
        /// </summary>
        [Category("参数信息")]
        [Description("1~20,越小越容易匹配到，越耗时")]
        [DisplayName("对比度")]
        [Browsable(true)]
        public double Contrast { get => contrast; set => this.SetProperty(ref contrast, value); }

        /// <summary>
        /// 匹配的空间
        /// </summary>
        [Category("参数信息")]
        [Description("匹配定位的图片空间")]
        [DisplayName("匹配空间")]
        [Browsable(false)]
        public ImageSpace Imgspace { get => imgspace; set => this.SetProperty(ref imgspace, value); }
    }

    /// <summary>
    /// Deriving from ExpandableObjectConverter is what makes the grid list MatchInfo's child
    /// properties under the collapsed row; the overrides below only adjust the label and the
    /// conversion checks.
    /// </summary>
    public class MatchInfoConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Conversion to string needs no case here, because the base converter already reports that
        /// it can convert to string.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Declaring MatchInfo as a valid target pairs with the identity branch in ConvertTo.
            if (destinationType == typeof(MatchInfo))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Every MatchInfo shows the same fixed label in the collapsed grid row, whatever its
        /// values.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Both the target type and the runtime type are checked, so null or a value of another
            // type falls through to the base converter.
            if (destinationType == typeof(string) && value is MatchInfo)
            {
                return "匹配信息";
            }
            // Converting a MatchInfo to MatchInfo returns the same instance, not a copy, so edits
            // made through the result change the original.
            if (destinationType == typeof(MatchInfo) && value is MatchInfo)
                return value;
            // Remaining cases, such as a non-MatchInfo value to string, get the base behavior.
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Reporting string as a source tells the grid that the row's text may be typed in, but the
        /// text is not parsed here.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// The base converter builds an object only from an InstanceDescriptor and throws
        /// NotSupportedException for a plain string, so values change only through the expanded
        /// child properties.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Only the last three properties carry grid attributes; BrightGrayDelta has none, so the grid
    /// applies its defaults to it.
    /// </summary>
    public class GoldenSampleInfo
    {
        /// <summary>
        /// VariationModel的亮区相对灰度
        /// </summary>
        public double BrightGrayDelta { get; set; } = 50;

        /// <summary>
        /// VariationModel的暗区相对灰度
        /// </summary>
        [Category("训练模板算法参数")]
        [Description("VariationModel的暗区相对灰度")]
        [DisplayName("暗区相对灰度")]
        [Browsable(true)]
        public double DarkGrayDelta { get; set; } = 50;

        /// <summary>
        /// VariationModel的亮区因子
        /// </summary>
        [Category("训练模板算法参数")]
        [Description("VariationModel的亮区因子")]
        [DisplayName("亮区因子")]
        [Browsable(true)]
        public double BrightGrayFactor { get; set; } = 3;

        /// <summary>
        /// VariationModel的暗区因子
        /// </summary>
        [Category("训练模板算法参数")]
        [Description("VariationModel的暗区因子")]
        [DisplayName("暗区因子")]
        [Browsable(true)]
        public double DarkGrayFactor { get; set; } = 3;
    }
}
