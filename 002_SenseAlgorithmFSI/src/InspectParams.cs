using HalconDotNet;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// 控制器参数结构
    /// </summary>
    public class InspectParams { 
        /// <summary>
        /// 判定图路径，计算其质量参数
        /// </summary>
        public string VariationModelPath { get; set; }

        #region 输入图片基本信息
        /// <summary>
        /// 输入图片阔
        /// </summary>
        public int ImageWidth { get; set; } = 4096;


        /// <summary>
        /// 输入图片高
        /// </summary>
        public int ImageHeight { get; set; } = 3072;
        #endregion
        #region 输出缺陷大图信息
        /// <summary>
        /// 缺陷小图宽度
        /// </summary>
        public int DefectCropWidth { get; set; } = 400;

        /// <summary>
        /// 缺陷小图高度
        /// </summary>
        public int DefectCropHeight { get; set; } = 400;
        #endregion




    }
}
