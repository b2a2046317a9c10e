/*
 * Holds the defect-inspection settings as plain properties with default values, and groups them
 * under one category for display and editing in a property grid through the System.ComponentModel
 * attributes.
 */
using System.ComponentModel;

namespace Sense.Algorithm.FSI
{

    /// <summary>
    /// The setters do no checks, so any value assigned, including zero or negative sizes, is kept
    /// as given.
    /// </summary>
    public class InspectDefectInfo
    {
        [Category("缺陷检测算法参数")]
        [Description("DemoPath：用于InspectDefect算法读取本地模板参数测试")]
        [DisplayName("DemoPath")]
        [Browsable(true)]
        public string DemoPath { get; set; } = @"D:\BELRONIX\DemoTest";

        [Category("缺陷检测算法参数")]
        [Description("RegionModel个数")]
        [DisplayName("检测区域个数")]
        [Browsable(true)]
        public int RegionModelsNum { get; set; } = 6;

        [Category("缺陷检测算法参数")]
        [Description("ShapeModel匹配最低分数")]
        [DisplayName("最低分数")]
        [Browsable(true)]
        public double MinScore { get; set; } = 0.7;

        /// <summary>
        /// With the default start of -0.005 and the extent of 0.01, the match range runs from
        /// -0.005 to +0.005, centred on zero.
        /// </summary>
        [Category("缺陷检测算法参数")]
        [Description("ShapeModel匹配起始角度")]
        [DisplayName("起始角度")]
        [Browsable(true)]
        public double AngleStart { get; set; } = -0.005;

        [Category("缺陷检测算法参数")]
        [Description("ShapeModel匹配拓展角度")]
        [DisplayName("拓展角度")]
        [Browsable(true)]
        public double AngleExtent { get; set; } = 0.01;

        [Category("缺陷检测算法参数")]
        [Description("区域文件的后缀（如.tif,.hobj）")]
        [DisplayName("区域文件后缀")]
        [Browsable(true)]
        public string RegionFileExp { get; set; } = ".tif";

        /// <summary>
        /// The image size defaults to 4096 by 3072.
        /// </summary>
        [Category("缺陷检测算法参数")]
        [Description("检测相机一次拍摄的图片宽度")]
        [DisplayName("图片宽度")]
        [Browsable(true)]
        public int ImageWidth { get; set; } = 4096;

        [Category("缺陷检测算法参数")]
        [Description("检测相机一次拍摄的图片高度")]
        [DisplayName("图片高度")]
        [Browsable(true)]
        public int ImageHeight { get; set; } = 3072;

        /// <summary>
        /// The default 400 by 400 crop fits inside that default image size.
        /// </summary>
        [Category("缺陷检测算法参数")]
        [Description("检测到缺陷后，裁剪缺陷图片的宽度")]
        [DisplayName("缺陷图片宽度")]
        [Browsable(true)]
        public int DefectCropWidth { get; set; } = 400;

        [Category("缺陷检测算法参数")]
        [Description("检测到缺陷后，裁剪缺陷图片的高度")]
        [DisplayName("缺陷图片高度")]
        [Browsable(true)]
        public int DefectCropHeight { get; set; } = 400;
    }
}
