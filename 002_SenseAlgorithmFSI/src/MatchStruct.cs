namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// 锡珠缺陷条件
    /// </summary>
    public enum ConditionType
    {
        /// <summary>
        ///       "满足任意一个"
        /// </summary>
        满足任意一个,
        /// <summary>
        /// "全部满足"
        /// </summary>
        满足所有,
        /// <summary>
        /// "关闭"
        /// </summary>
        关闭
    }

    public enum RegionType
    {
        检测区域,
        训练区域,
        屏蔽区域,
        其他区域,
        针迹区域
    }

    /// <summary>
    /// 通过鼠标选择图像通道
    /// </summary>
    public enum ImageSpace
    {
        原始,
        红,
        绿,
        蓝
    }

    /// <summary>
    /// Values match the channel count.
    /// </summary>
    public enum ImageType
    {
        Gray = 1,
        RGB = 3,

    }

    /// <summary>
    /// 跑胶不均
    /// </summary>
    public enum NeedleMarks
    {
        /// <summary>
        /// Numeric values are fixed explicitly, so keep them unchanged when adding members.
        /// </summary>
        NoNeedle = 0,
        NeedleNotInspect = 1,
        NeedleAndInspect = 2
    }
    /// <summary>
    /// 图像处理完毕事件
    /// </summary>
    /// <param name="result"></param>
    public delegate void ImageProcDoneHandler(ImageResult result);
    /// <summary>
    /// Die图像处理完毕事件
    /// </summary>
    /// <param name="result"></param>
    public delegate void PosImageProcDoneHandler(ImageResult result);

    /// <summary>
    /// Die上料类型变更事件
    /// </summary>
    public delegate void DiaTypeChanged();
    /// <summary>
    /// Raised once for each die-type match result.
    /// </summary>
    public delegate void DieTypeDoneHandler(MatchResult result);

    /// <summary>
    /// 缺陷类型
    /// </summary>
    public enum NeedleDefects
    {
        /// <summary>
        /// Explicit codes; Other is set apart at 100.
        /// </summary>
        NeedleOK = 0,
        NeedleStocky = 1,
        NoNeedle = 2,
        MultiNeedle = 3,
        NeedleOffset = 4,
        NeedleLarge = 5,

        Other = 100
    }

    /// <summary>
    /// 测量类型
    /// </summary>
    public enum MeasureType
    {
        直径测量工具,
        平行线距离测量工具
    }

    /// <summary>
    /// 光线类型
    /// </summary>
    public enum PolarityType
    {
        /// <summary>
        /// Maps to the "positive" and "negative" edge polarity of the caliper.
        /// </summary>
        黑到白,
        白到黑
    }
    /// <summary>
    /// 筛选类型
    /// </summary>
    public enum SelectType
    {
        /// <summary>
        /// Maps to "first" and "last" when a caliper finds several edges.
        /// </summary>
        第一个,
        最后一个

    }
    /// <summary>
    /// 瑕疵类型
    /// </summary>
    public enum DefectContrast
    {
        暗瑕疵,
        亮瑕疵
    }

    public enum Pos
    {
        /// <summary>
        /// Site values run from 1 to 16 in order after Pattern = 0.
        /// </summary>
        Pattern = 0,
        Site_1 = 1, Site_2,
        Site_3, Site_4,
        Site_5, Site_6,
        Site_7, Site_8,
        Site_9, Site_10,
        Site_11, Site_12,
        Site_13, Site_14,
        Site_15, Site_16,
    }

    public enum FunType
    {
        Mean = 0,// 均值
        Median = 1,// 中位值
        Gray = 2,
        Standard = 3, //标准差
        Average = 4,//平均差
    }

    public enum NeedleOffsetType
    {
        可接受 = 0,
        最佳 = 1
    }

    public interface ISiteInfo
    {
        /// <summary>
        /// 第几列
        /// </summary>
        ushort DieCol { get; set; }
        /// <summary>
        /// 第几行
        /// </summary>
        ushort DieRow { get; set; }
        /// <summary>
        /// 左上角X坐标
        /// </summary>
        ushort LeftTopPixelX { get; set; }
        /// <summary>
        /// 左上角Y坐标
        /// </summary>
        ushort LeftTopPixelY { get; set; }
        /// <summary>
        /// 芯片类型：正常Die、空位
        /// </summary>
        ushort DieType { get; set; }
        /// <summary>
        /// 芯片宽度
        /// </summary>
        ushort PixelWidth { get; set; }
        /// <summary>
        /// 芯片高度
        /// </summary>
        ushort PixelHeight { get; set; }

    }
}
