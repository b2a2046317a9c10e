namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// Process-wide mutable state with no locking; every reader sees the last value assigned. The
    /// value types start at 0 and the references start at null until set.
    /// </summary>
    public static class Params
    {
        /// <summary>
        /// 变异模型存储路径
        /// </summary>
        public static string VariationModelPath { get; set; }
        /// <summary>
        /// 图像查成宽度
        /// </summary>
        public static int ImageWidth { get; set; }
        /// <summary>
        /// 图像插成高度
        /// </summary>
        public static int ImageHeight { get; set; }
        /// <summary>
        /// 检测缺陷区域裁剪宽度
        /// </summary>
        public static int DefectCropWidth { get; set; }
        /// <summary>
        /// 检测缺陷区域裁剪高度
        /// </summary>
        public static int DefectCropHeight { get; set; }
        /// <summary>
        /// 芯片模型
        /// </summary>
        public static Sense.Algorithm.FSI.DieModel DieModel { get; set; }

    }
}
