/*
 * Holds the tuning parameters for one inspection region as a plain data object with no methods or
 * logic of its own. Every value is a public auto-property with a public setter, so other code
 * reads and writes them directly. The System.ComponentModel attributes give editors such as a
 * property grid a group, label and help text for each value. Browsable(false) hides a property
 * from such editors, and ReadOnly(true) blocks editing there only, not in code. The leading digits
 * in category names set their order when a grid sorts categories alphabetically.
 */
using System.ComponentModel;

namespace Sense.Algorithm.FSI;

/// <summary>
/// Properties without an initializer start at their type defaults: 0, false, or the enum member
/// with value 0 for contrast and funtype. The properties whose descriptions mention both pixels and
/// microns are only stored here, and nothing in this class recomputes the pixel values from the
/// micron values. For example, PixelValue 2.75 and MinDefectAreaUm 16 would give 16 / (2.75 × 2.75)
/// ≈ 2.12 pixels by the described formula, yet MinDefectAreaPix still starts at 16. A caller that
/// wants the described relation must set the pixel properties itself after changing PixelValue or
/// the micron values.
/// </summary>
public class RegionInfo
{
    /// <summary>
    /// 缺陷序号，只读且唯一
    /// </summary>
    [Category("7Blob检测"), Description("缺陷序号，只读且唯一"), DisplayName("序号"), ReadOnly(true), Browsable(true)]
    public int id { get; set; }

    /// <summary>
    /// 启用静态，是否使用绝对灰度方式检测
    /// </summary>
    [Category("7Blob检测"), Description("启用静态，是否使用绝对灰度方式检测"), DisplayName("启用静态"), Browsable(true)]
    public bool enabled { get; set; }

    /// <summary>
    /// 缺陷种类，暗缺陷或亮缺陷
    /// </summary>
    [Category("7Blob检测"), Description("要检测的缺陷是暗或亮"), DisplayName("缺陷对比"), Browsable(true)]
    public DefectContrast contrast { get; set; }

    /// <summary>
    /// 低阈值
    /// </summary>
    [Category("7Blob检测"), Description("灰度下限"), DisplayName("静态阈值"), Browsable(false)]
    public long threshold { get; set; }

    /// <summary>
    /// 静态和动态方法中的面积
    /// </summary>
    [Category("2静态方法"), Description("面积大于此值被选出,负值不启用"), DisplayName("面积下限"), Browsable(true)]
    public double area { get; set; }

    /// <summary>
    /// 静态和动态方法中缺陷数量
    /// </summary>
    [Category("7Blob检测"), Description("缺陷数量大于此值被选出,0不启用"), DisplayName("最小数量"), Browsable(true)]
    public int num1 { get; set; }

    /// <summary>
    /// 区域缩进，防止误判
    /// </summary>
    [Category("7Blob检测"), Description("区域边缘缩进，防止误判"), DisplayName("缩进"), Browsable(true)]
    public int erovalue1 { get; set; }

    /// <summary>
    /// 动态功能启用，是否使用动态算法
    /// </summary>
    [Category("7Blob检测"), Description("是否开启动态检测(耗时)"), DisplayName("启用动态"), Browsable(true)]
    public bool funenable { get; set; }

    /// <summary>
    /// 动态阈值的类型
    /// </summary>
    [Category("7Blob检测"), Description("动态方法的类型，Mean—均值法，Median—中值法，Gray—灰度形态法，Standard—标准差法"), DisplayName("方法类型"), Browsable(true)]
    public FunType funtype { get; set; }

    /// <summary>
    /// 滤波器的宽度
    /// </summary>
    [Category("7Blob检测"), Description("预处理滤波器宽度"), DisplayName("矩阵宽度"), Browsable(true)]
    public int matrixwidth { get; set; }

    /// <summary>
    /// 滤波器的高度
    /// </summary>
    [Category("7Blob检测"), Description("预处理滤波器高度"), DisplayName("矩阵高度"), Browsable(true)]
    public int matrixheight { get; set; }

    /// <summary>
    /// 动态阈值被选出的缺陷宽度
    /// </summary>
    [Category("7Blob检测"), Description("缺陷宽度大于此值被选出"), DisplayName("宽度"), Browsable(false)]
    public double widthfun { get; set; }

    /// <summary>
    /// 动态阈值被选出的缺陷高度
    /// </summary>
    [Category("7Blob检测"), Description("缺陷高度大于此值被选出"), DisplayName("高度"), Browsable(false)]
    public double heightfun { get; set; }

    /// <summary>
    /// 动态阈值被选出的面积
    /// </summary>
    [Category("7Blob检测"), Description("缺陷面积大于此值被选出"), DisplayName("面积下限"), Browsable(true)]
    public double areafun { get; set; }

    /// <summary>
    /// 动态阈值被选出的缺陷数量
    /// </summary>
    [Category("7Blob检测"), Description("缺陷个数大于此值被选出"), DisplayName("最小数量"), Browsable(true)]
    public int num2 { get; set; }

    /// <summary>
    /// 区域缩进，防止误判
    /// </summary>
    [Category("7Blob检测"), Description("区域边缘缩进，防止误判"), DisplayName("缩进"), Browsable(true)]
    public int erovalue2 { get; set; }

    /// <summary>
    /// 是否将检测区域的周围区域填充为平均灰度
    /// </summary>
    [Category("7Blob检测"), Description("是否将检测区域的周围区域填充为平均灰度"), DisplayName("是否填充"), Browsable(false)]
    public bool isfill { get; set; }

    /// <summary>
    /// 缺陷连接的偏差值
    /// </summary>
    [Category("7Blob检测"), Description("按此像素大小对相邻缺陷连接"), DisplayName("缺陷连接"), Browsable(true)]
    public double closevalue { get; set; }

    /// <summary>
    /// 缺陷断开的偏差值
    /// </summary>
    [Category("7Blob检测"), Description("按此像素大小对相邻缺陷断开"), DisplayName("缺陷断开"), Browsable(true)]
    public double openvalue { get; set; }

    /// <summary>
    /// 检测区域的ID
    /// </summary>
    [Category("0检测区域信息"), Description("检测区域序号,只读且唯一(0,1,2,3......)"), DisplayName("检测区域ID"), ReadOnly(true), Browsable(true)]
    public int ID { get; set; } = 0;

    /// <summary>
    /// 检测区域类型
    /// </summary>
    [Category("0检测区域信息"), Description("默认普通，训练区域-ScanArea，屏蔽区域-ExcludedArea"), DisplayName("区域类型"), ReadOnly(false), Browsable(true)]
    public RegionType RegionType { get; set; } = RegionType.检测区域;

    /// <summary>
    /// 检测区域是否屏蔽
    /// </summary>
    [Category("0检测区域信息"), Description("是否屏蔽前序检测区域"), DisplayName("是否屏蔽"), ReadOnly(false), Browsable(true)]
    public bool Ignore { get; set; } = false;

    /// <summary>
    /// 检测区域是否启用
    /// </summary>
    [Category("0检测区域信息"), Description("是否启用当前检测区域输出"), DisplayName("是否启用"), ReadOnly(false), Browsable(true)]
    public bool Enabled { get; set; } = true;

    /// <summary>
    /// 检测区域名
    /// </summary>
    [Category("0检测区域信息"), Description("检测区域名（如XianQuan，JingMian，PAD等）"), DisplayName("检测区域名"), ReadOnly(false), Browsable(true)]
    public string RegionName { get; set; } = "ScanArea";

    /// <summary>
    /// AI复判检测区域名
    /// </summary>
    [Category("0检测区域信息"), Description("AI复判检测区域名"), DisplayName("AI复判检测区域名"), ReadOnly(false), Browsable(true)]
    public string AIJudgeRegionName { get; set; } = "线圈";

    /// <summary>
    /// 是否进行AI复判
    /// </summary>
    [Category("0检测区域信息"), Description("是否启用AI复判"), DisplayName("启用AI复判"), ReadOnly(false), Browsable(true)]
    public bool AIAdjust { get; set; } = false;

    /// <summary>
    /// 缺陷判断条件数
    /// </summary>
    [Category("0检测区域信息"), Description("检测区域缺陷判断条件数（如=2，则Area，Width，Height有2个超过阈值则为缺陷）"), DisplayName("缺陷判断条件数"), ReadOnly(false), Browsable(true)]
    public int JudgeStandard { get; set; } = 2;

    /// <summary>
    /// 单像素代表的实际值（默认2倍为2.72um,5倍1.1um,10倍0.55um）
    /// </summary>
    [Category("0检测区域信息"), Description("像素比率（单像素代表的实际值,默认2倍为2.72um,5倍1.1um,10倍0.55um）"), DisplayName("像素比率"), ReadOnly(false), Browsable(true)]
    public double PixelValue { get; set; } = 2.75;

    /// <summary>
    /// 一个检测区域内最小缺陷数，大于0时启用
    /// </summary>
    [Category("0检测区域信息"), Description("完整Die区域内最小缺陷数，大于0为启用，适用于大Die多Site区分真伪缺陷"), DisplayName("最小缺陷数"), ReadOnly(false), Browsable(true)]
    public int OneRegionMinDefectsNum { get; set; } = 0;

    /// <summary>
    /// 一个检测区域内最大缺陷数，防止脏数据对Defect总数干扰
    /// </summary>
    [Category("0检测区域信息"), Description("一个检测区域内最大缺陷数，防止脏数据对Defect总数干扰"), DisplayName("最大缺陷数"), ReadOnly(false), Browsable(true)]
    public int OneRegionMaxDefectsNum { get; set; } = 2;

    /// <summary>
    /// 当前Site区域内缺陷数量，筛选真缺陷，与长宽面积同时使用(大于此值则为NG)
    /// </summary>
    [Category("0检测区域信息"), Description("当前Site区域内缺陷数量，筛选真缺陷，与长宽面积同时使用(大于此值则为NG)"), DisplayName("单Site最小缺陷数"), ReadOnly(false), Browsable(true)]
    public int SiteRegionMinDefectsNum { get; set; } = 0;

    /// <summary>
    /// 是否进行自动分割
    /// </summary>
    [Category("0检测区域信息"), Description("是否进行自动阈值分割（目前只支持MMC082-PAD圆形）"), DisplayName("自动分割"), ReadOnly(false), Browsable(true)]
    public bool AutoSeg { get; set; } = false;

    /// <summary>
    /// 亮缺陷灰度阈值
    /// </summary>
    [Category("0检测区域信息"), Description("亮缺陷灰度阈值，超过阈值为亮缺陷(默认值30，建议值5, 10, 15, 20, 30, 40, 50)"), DisplayName("亮缺陷灰度阈值"), ReadOnly(false), Browsable(true)]
    public double BrightGrayDelta { get; set; } = 30;

    /// <summary>
    /// 暗缺陷灰度阈值
    /// </summary>
    [Category("0检测区域信息"), Description("暗缺陷灰度阈值，低于阈值为暗缺陷(默认值30，建议值5, 10, 15, 20, 30, 40, 50)"), DisplayName("暗缺陷灰度阈值"), ReadOnly(false), Browsable(true)]
    public double DarkGrayDelta { get; set; } = 30;

    /// <summary>
    /// 亮缺陷灰度因子
    /// </summary>
    [Category("0检测区域信息"), Description("亮缺陷灰度因子(默认值3，建议值 1, 1.5, 2, 2.5, 3, 3.5, 4, 4.5, 5)"), DisplayName("亮缺陷灰度因子"), ReadOnly(false), Browsable(true)]
    public double BrightGrayFactor { get; set; } = 3;

    /// <summary>
    /// 暗缺陷灰度因子
    /// </summary>
    [Category("0检测区域信息"), Description("暗缺陷灰度因子(默认值3，建议值 1, 1.5, 2, 2.5, 3, 3.5, 4, 4.5, 5)"), DisplayName("暗缺陷灰度因子"), ReadOnly(false), Browsable(true)]
    public double DarkGrayFactor { get; set; } = 3;

    /// <summary>
    /// 大于此面积的点会做计数
    /// </summary>
    [Category("0检测区域信息"), Description("大于此面积的差分缺陷会进行计数"), DisplayName("缺陷面积筛选"), ReadOnly(false), Browsable(true)]
    public double DefectAreaSelect { get; set; } = 5;

    /// <summary>
    /// 计数个数大于此设置，会做为异常料，跳过边缘过滤
    /// </summary>
    [Category("0检测区域信息"), Description("计数个数大于此设置，会做为异常料，跳过边缘过滤"), DisplayName("缺陷个数筛选"), ReadOnly(false), Browsable(true)]
    public int DefectCountSelect { get; set; } = 100;

    /// <summary>
    /// 缺陷最小面积（单位微米，超过即为缺陷）
    /// </summary>
    [Category("0检测区域信息"), Description("缺陷最小面积（单位微米，值为客户指定，超过即为缺陷）"), DisplayName("缺陷最小面积(微米)"), ReadOnly(false), Browsable(true)]
    public double MinDefectAreaUm { get; set; } = 16;

    /// <summary>
    /// 缺陷最小面积（单位像素，用MinDefectAreaUm/(Pixel*Pixel)）计算得到
    /// </summary>
    [Category("0检测区域信息"), Description("缺陷最小面积（单位像素，用MinDefectAreaUm/(Pixel*Pixel)）计算得到"), DisplayName("缺陷最小面积(像素数)"), ReadOnly(false), Browsable(false)]
    public double MinDefectAreaPix { get; set; } = 16;

    /// <summary>
    /// 缺陷最小宽度（单位微米，超过即为缺陷）
    /// </summary>
    [Category("0检测区域信息"), Description("缺陷最小宽度（单位微米，值为客户指定，超过即为缺陷）"), DisplayName("缺陷最小宽度(微米)"), ReadOnly(false), Browsable(true)]
    public double MinDefectWidthUm { get; set; } = 4;

    /// <summary>
    /// 缺陷最小宽度（单位像素，用MinDefectWidthUm/(Pixel)计算得到
    /// </summary>
    [Category("0检测区域信息"), Description("缺陷最小宽度（单位像素，用MinDefectWidthUm/(Pixel)计算得到"), DisplayName("缺陷最小宽度(像素数)"), ReadOnly(false), Browsable(false)]
    public double MinDefectWidthPix { get; set; } = 4;

    /// <summary>
    /// 缺陷最小长度（单位微米，超过即为缺陷）
    /// </summary>
    [Category("0检测区域信息"), Description("缺陷最小长度（单位微米，值为客户指定，超过即为缺陷）"), DisplayName("缺陷最小长度(微米)"), ReadOnly(false), Browsable(true)]
    public double MinDefectLengthUm { get; set; } = 4;

    /// <summary>
    /// 缺陷最小长度（单位像素，MinDefectLengthUm/(Pixel)计算得到
    /// </summary>
    [Category("0检测区域信息"), Description("缺陷最小长度（单位像素，MinDefectLengthUm/(Pixel)计算得到"), DisplayName("缺陷最小长度(像素数)"), ReadOnly(false), Browsable(false)]
    public double MinDefectLengthPix { get; set; } = 4;

    /// <summary>
    /// 过检区域宽度阈值(低于此值区域为过检，默认为1)
    /// </summary>
    [Category("0检测区域信息"), Description("过检区域宽度阈值(低于此值区域为过检，默认为1)"), DisplayName("过检区域宽度阈值"), ReadOnly(false), Browsable(true)]
    public double OverDetectRegionWidth { get; set; } = 1;

    /// <summary>
    /// 膨胀范围
    /// </summary>
    [Category("1边缘过滤参数"), Description("膨胀范围"), DisplayName("膨胀范围"), ReadOnly(false), Browsable(true)]
    public double DilaRadius { get; set; } = 10;

    /// <summary>
    /// 采样个数
    /// </summary>
    [Category("1边缘过滤参数"), Description("采样个数"), DisplayName("采样个数"), ReadOnly(false), Browsable(true)]
    public int StdCount { get; set; } = 100;

    /// <summary>
    /// 最小过滤面积
    /// </summary>
    [Category("1边缘过滤参数"), Description("最小过滤面积"), DisplayName("最小过滤面积"), ReadOnly(false), Browsable(true)]
    public int Area { get; set; } = 2;

    /// <summary>
    /// 开运算
    /// </summary>
    [Category("1边缘过滤参数"), Description("开运算"), DisplayName("开运算"), ReadOnly(false), Browsable(true)]
    public double Opening { get; set; } = 1.1;

    /// <summary>
    /// 最大制程波动
    /// </summary>
    [Category("1边缘过滤参数"), Description("最大制程波动"), DisplayName("最大制程波动"), ReadOnly(false), Browsable(true)]
    public double ChangeDist { get; set; } = 4;

    /// <summary>
    /// 最大容忍缺陷
    /// </summary>
    [Category("1边缘过滤参数"), Description("最大容忍缺陷"), DisplayName("最大容忍缺陷"), ReadOnly(false), Browsable(true)]
    public double MaxDist { get; set; } = 1;

    #region 2边缘过滤SobelAmp

    /// <summary>
    /// 边缘过滤SobelAmp是否开启
    /// </summary>
    [Category("2边缘过滤SobelAmp"), Description("边缘过滤SobelAmp是否开启（降低边缘区域误检）"), DisplayName("SobelAmp是否开启"), ReadOnly(false), Browsable(true)]
    public bool EdgeFilterSobelAmp { get; set; } = false;

    /// <summary>
    /// 边缘过滤SobelAmp掩膜尺寸
    /// </summary>
    [Category("2边缘过滤SobelAmp"), Description("边缘过滤SobelAmp掩膜尺寸(默认值：3；建议值：3, 5, 7, 9, 11)"), DisplayName("掩膜尺寸"), ReadOnly(false), Browsable(true)]
    public int SobelAmpSize { get; set; } = 3;

    /// <summary>
    /// 边缘过滤SobelAmp灰度低阈值
    /// </summary>
    [Category("2边缘过滤SobelAmp"), Description("边缘过滤SobelAmp灰度低阈值(默认值：80)"), DisplayName("灰度低阈值"), ReadOnly(false), Browsable(true)]
    public double SobelAmpLowGray { get; set; } = 80;

    /// <summary>
    /// 边缘过滤SobelAmp灰度高阈值
    /// </summary>
    [Category("2边缘过滤SobelAmp"), Description("边缘过滤SobelAmp灰度高阈值(默认值：255)"), DisplayName("灰度高阈值"), ReadOnly(false), Browsable(true)]
    public double SobelAmpHighGray { get; set; } = 255;

    /// <summary>
    /// 边缘过滤SobelAmp膨胀半径
    /// </summary>
    [Category("2边缘过滤SobelAmp"), Description("边缘过滤SobelAmp膨胀半径(默认值：1.5)"), DisplayName("膨胀半径"), ReadOnly(false), Browsable(true)]
    public double SobelAmpDilationVal { get; set; } = 1.5;

    #endregion

    #region 3边缘过滤CannyEdge

    /// <summary>
    /// 边缘过滤CannyEdge是否开启
    /// </summary>
    [Category("3边缘过滤CannyEdge"), Description("边缘过滤CannyEdge是否开启（降低边缘区域误检）"), DisplayName("CannyEdge是否开启"), ReadOnly(false), Browsable(true)]
    public bool EdgeFilterCannyEdge { get; set; } = false;

    /// <summary>
    /// 边缘过滤CannyAlpha
    /// </summary>
    [Category("3边缘过滤CannyEdge"), Description("边缘过滤CannyEdgeAlpha"), DisplayName("CannyAlpha"), ReadOnly(false), Browsable(true)]
    public double CannyEdgeAlpha { get; set; } = 1.0;

    /// <summary>
    /// 边缘过滤CannyEdgeLow
    /// </summary>
    [Category("3边缘过滤CannyEdge"), Description("边缘过滤CannyEdgeLow"), DisplayName("CannyLow"), ReadOnly(false), Browsable(true)]
    public int CannyEdgeLow { get; set; } = 20;

    /// <summary>
    /// 边缘过滤CannyEdgeHigh
    /// </summary>
    [Category("3边缘过滤CannyEdge"), Description("边缘过滤CannyEdgeHigh"), DisplayName("CannyHigh"), ReadOnly(false), Browsable(true)]
    public int CannyEdgeHigh { get; set; } = 40;

    /// <summary>
    /// 边缘过滤EdgeToRegion轮廓筛选最小长度
    /// </summary>
    [Category("3边缘过滤CannyEdge"), Description("边缘过滤EdgeToRegion轮廓筛选最小长度(默认值：5)"), DisplayName("轮廓筛选最小长度"), ReadOnly(false), Browsable(true)]
    public int CannyEdgeMinLength { get; set; } = 5;

    /// <summary>
    /// 边缘过滤CannyEdge膨胀半径
    /// </summary>
    [Category("3边缘过滤CannyEdge"), Description("边缘过滤CannyEdge膨胀半径(默认值：1.5)"), DisplayName("膨胀半径"), ReadOnly(false), Browsable(true)]
    public double CannyEdgeDilationVal { get; set; } = 1.5;

    #endregion

    #region 4高对比度检测

    /// <summary>
    /// 在前面亮缺陷灰度因子的基础上再加上本参数进行高对比度检测
    /// </summary>
    [Category("4高对比度检测"), Description("在前面亮缺陷灰度因子的基础上再加上本参数进行高对比度检测"), DisplayName("高亮缺陷灰度因子+"), ReadOnly(false), Browsable(true)]
    public double BrightGrayFactorAdd { get; set; } = 0.1;

    /// <summary>
    /// 在前面暗缺陷灰度因子的基础上再加上本参数进行高对比度检测
    /// </summary>
    [Category("4高对比度检测"), Description("在前面暗缺陷灰度因子的基础上再加上本参数进行高对比度检测"), DisplayName("高暗缺陷灰度因子+"), ReadOnly(false), Browsable(true)]
    public double DarkGrayFactorAdd { get; set; } = 0.1;

    /// <summary>
    /// 在前面亮缺陷灰度阈值的基础上再加上本参数进行高对比度检测
    /// </summary>
    [Category("4高对比度检测"), Description("在前面亮缺陷灰度阈值的基础上再加上本参数进行高对比度检测"), DisplayName("高亮缺陷灰度阈值+"), ReadOnly(false), Browsable(true)]
    public int BrightGrayDeltaAdd { get; set; } = 15;

    /// <summary>
    /// 在前面暗缺陷灰度阈值的基础上再加上本参数进行高对比度检测
    /// </summary>
    [Category("4高对比度检测"), Description("在前面暗缺陷灰度阈值的基础上再加上本参数进行高对比度检测"), DisplayName("高暗缺陷灰度阈值+"), ReadOnly(false), Browsable(true)]
    public int DarkGrayDeltaAdd { get; set; } = 15;

    #endregion

    #region 5边缘过滤区域

    /// <summary>
    /// 边缘过滤区域开运算半径
    /// </summary>
    [Category("5边缘过滤区域"), Description("边缘过滤区域开运算半径(默认值：1.5)"), DisplayName("开运算半径"), ReadOnly(false), Browsable(true)]
    public double EdgeFilterOpenRadius { get; set; } = 0;

    /// <summary>
    /// 边缘过滤后面积阈值
    /// </summary>
    [Category("5边缘过滤区域"), Description("边缘过滤后面积阈值"), DisplayName("面积阈值"), ReadOnly(false), Browsable(true)]
    public double EdgeFilterArea { get; set; } = 2;

    /// <summary>
    /// 边缘过滤后宽度阈值
    /// </summary>
    [Category("5边缘过滤区域"), Description("边缘过滤后宽度阈值"), DisplayName("宽度阈值"), ReadOnly(false), Browsable(true)]
    public double EdgeFilterWidth { get; set; } = 1;

    /// <summary>
    /// 边缘过滤后长度阈值
    /// </summary>
    [Category("5边缘过滤区域"), Description("边缘过滤后长度阈值"), DisplayName("长度阈值"), ReadOnly(false), Browsable(true)]
    public double EdgeFilterLength { get; set; } = 1;

    #endregion

    #region 6针迹检测

    /// <summary>
    /// 电极灰度下限
    /// </summary>
    [Category("6针迹检测"), Description("电极灰度下限"), DisplayName("电极灰度下限"), Browsable(true)]
    public double PadThreDown { get; set; } = 230;

    /// <summary>
    /// 电极灰度上限
    /// </summary>
    [Category("6针迹检测"), Description("电极灰度上限"), DisplayName("电极灰度上限"), Browsable(true)]
    public double PadThreUp { get; set; } = 255;

    /// <summary>
    /// 电极面积下限
    /// </summary>
    [Category("6针迹检测"), Description("电极面积下限"), DisplayName("电极面积下限"), Browsable(true)]
    public double PadAreaDown { get; set; } = 100;

    /// <summary>
    /// 电极面积上限
    /// </summary>
    [Category("6针迹检测"), Description("电极面积上限"), DisplayName("电极面积上限"), Browsable(true)]
    public double PadAreaUp { get; set; } = 500;

    /// <summary>
    /// 无针迹启用
    /// </summary>
    [Category("6针迹检测"), Description("无针迹启用"), DisplayName("无针迹启用"), Browsable(true)]
    public bool NoNeedleEnabled { get; set; } = true;

    /// <summary>
    /// 针迹灰度下限
    /// </summary>
    [Category("6针迹检测"), Description("针迹灰度下限"), DisplayName("针迹灰度下限"), Browsable(true)]
    public double NeedleThreDown { get; set; } = 0;

    /// <summary>
    /// 针迹灰度上限
    /// </summary>
    [Category("6针迹检测"), Description("针迹灰度上限"), DisplayName("针迹灰度上限"), Browsable(true)]
    public double NeedleThreUp { get; set; } = 100;

    /// <summary>
    /// 针迹平滑
    /// </summary>
    [Category("6针迹检测"), Description("针迹平滑"), DisplayName("针迹平滑"), Browsable(true)]
    public double NeedleSmooth { get; set; } = 3.5;

    /// <summary>
    /// 针迹筛选面积下限
    /// </summary>
    [Category("6针迹检测"), Description("大于此值初步认为是针迹"), DisplayName("针迹筛选面积下限"), Browsable(true)]
    public double NeedleAreaDown { get; set; } = 150;

    /// <summary>
    /// 针迹筛选面积上限
    /// </summary>
    [Category("6针迹检测"), Description("小于此值初步认为是针迹"), DisplayName("针迹筛选面积上限"), Browsable(true)]
    public double NeedleAreaUp { get; set; } = 400;

    /// <summary>
    /// 多针迹启用
    /// </summary>
    [Category("6针迹检测"), Description("多针迹启用"), DisplayName("多针迹启用"), Browsable(true)]
    public bool MulNeedleEnabled { get; set; } = true;

    /// <summary>
    /// 多针迹最小数量
    /// </summary>
    [Category("6针迹检测"), Description("多针迹判断时,允许针迹最大数量"), DisplayName("最小数量"), Browsable(true)]
    public int NeedleMinNum { get; set; } = 1;

    /// <summary>
    /// 针迹偏启用
    /// </summary>
    [Category("6针迹检测"), Description("针迹偏启用"), DisplayName("针迹偏启用"), Browsable(true)]
    public bool NeedleOffSetEnabled { get; set; } = true;

    /// <summary>
    /// 针迹偏移标准
    /// </summary>
    [Category("6针迹检测"), Description("针迹偏移标准"), DisplayName("针迹偏移标准"), Browsable(true)]
    public NeedleOffsetType OffsetType { get; set; } = NeedleOffsetType.可接受;

    /// <summary>
    /// 针迹偏移最小值
    /// </summary>
    [Category("6针迹检测"), Description("针迹边缘到pad边缘最小距离,大于此值为OK"), DisplayName("针迹偏移最小值"), Browsable(true)]
    public double NeedleOffMin { get; set; } = 3;

    /// <summary>
    /// 针迹大启用
    /// </summary>
    [Category("6针迹检测"), Description("针迹大启用"), DisplayName("针迹大启用"), Browsable(true)]
    public bool NeedleLargeEnabled { get; set; } = true;

    /// <summary>
    /// 针迹最小面积
    /// </summary>
    [Category("6针迹检测"), Description("判断为\"针迹大\"最小面积,大于此值为\"针迹大\""), DisplayName("针迹最小面积"), Browsable(true)]
    public double NeedleMinArea { get; set; } = 150;

    #endregion

    #region 静态

    /// <summary>
    /// 如果画了多个区域，在计算面积总和或数量是否分开计算
    /// </summary>
    [Category("7Blob检测"), Description("如果画了多个区域，在计算面积总和或数量是否分开计算"), DisplayName("区域分开检测"), Browsable(true)]
    public bool connInspect { get; set; } = false;

    /// <summary>
    /// 是否过滤不接触边缘的缺陷
    /// </summary>
    [Category("7Blob检测"), Description("是否过滤不接触边缘的缺陷"), DisplayName("过滤不接触边缘"), Browsable(true)]
    public bool filterBorder { get; set; } = false;

    /// <summary>
    /// 第一组灰度下限
    /// </summary>
    [Category("7Blob检测"), Description("第一组灰度下限，负数不启用"), DisplayName("灰度下限1"), Browsable(true)]
    public long thresholddown { get; set; } = 5;

    /// <summary>
    /// 第一组灰度上限
    /// </summary>
    [Category("7Blob检测"), Description("第一组灰度上限，负数不启用"), DisplayName("灰度上限1"), Browsable(true)]
    public long thresholdup { get; set; } = 250;

    /// <summary>
    /// 面积上限
    /// </summary>
    [Category("7Blob检测"), Description("面积大于此值被选出"), DisplayName("面积上限"), Browsable(true)]
    public double areaUp { get; set; } = 999999;

    /// <summary>
    /// 面积逻辑取反
    /// </summary>
    [Category("7Blob检测"), Description("满足面积逻辑为OK,否则为NG"), DisplayName("面积逻辑取反"), Browsable(true)]
    public bool areaReverse { get; set; } = false;

    /// <summary>
    /// 判断面积比例时单颗面积需大于此值
    /// </summary>
    [Category("7Blob检测"), Description("判断面积比例时单颗面积需大于此值"), DisplayName("比例之最小面积"), Browsable(true)]
    public int areaScalearea { get; set; } = 0;

    /// <summary>
    /// 面积比例
    /// </summary>
    [Category("2静态方法"), Description("面积比例大于此值被选出,0不启用"), DisplayName("面积比例"), Browsable(true)]
    public double areaScale { get; set; } = 25;

    /// <summary>
    /// 面积比例逻辑取反
    /// </summary>
    [Category("7Blob检测"), Description("满足面积比例逻辑为OK,否则为NG"), DisplayName("面积比例逻辑取反"), Browsable(true)]
    public bool areaScaleReverse { get; set; } = false;

    /// <summary>
    /// 判断面积累加时单颗面积需大于此值
    /// </summary>
    [Category("7Blob检测"), Description("判断面积累加时单颗面积需大于此值"), DisplayName("累加之最小面积"), Browsable(true)]
    public int areaAddarea { get; set; } = 0;

    /// <summary>
    /// 面积累加下限
    /// </summary>
    [Category("7Blob检测"), Description("面积累加大于此值被选出,0不启用"), DisplayName("面积累加下限"), Browsable(true)]
    public double areaAdd { get; set; } = 500;

    /// <summary>
    /// 面积累加上限
    /// </summary>
    [Category("7Blob检测"), Description("面积累加大于此值被选出"), DisplayName("面积累加上限"), Browsable(true)]
    public double areaAddMax { get; set; } = 99999;

    /// <summary>
    /// 面积累加逻辑取反
    /// </summary>
    [Category("7Blob检测"), Description("满足面积累加逻辑为OK,否则为NG"), DisplayName("面积累加逻辑取反"), Browsable(true)]
    public bool areaAddReverse { get; set; } = false;

    /// <summary>
    /// 判断瑕疵数量时单颗面积需大于此值
    /// </summary>
    [Category("7Blob检测"), Description("判断瑕疵数量时单颗面积需大于此值"), DisplayName("数量之最小面积"), Browsable(true)]
    public int num1area { get; set; } = 0;

    /// <summary>
    /// 数量逻辑取反
    /// </summary>
    [Category("7Blob检测"), Description("满足数量逻辑为OK,否则为NG"), DisplayName("数量逻辑取反"), Browsable(true)]
    public bool num1Reverse { get; set; } = false;

    #endregion


    #region 动态

    /// <summary>
    /// 动态阈值灰度差
    /// </summary>
    [Category("7Blob检测"), Description("灰度差,标准值为12，调大宽松"), DisplayName("动态阈值"), Browsable(true)]
    public long threfun { get; set; } = 12;

    /// <summary>
    /// 判断面积比例时单颗面积需大于此值
    /// </summary>
    [Category("7Blob检测"), Description("判断面积比例时单颗面积需大于此值"), DisplayName("比例之最小面积"), Browsable(true)]
    public int areafunScalearea { get; set; } = 0;

    /// <summary>
    /// 动态阈值被选出的面积比例
    /// </summary>
    [Category("7Blob检测"), Description("面积比例大于此值被选出"), DisplayName("面积比例"), Browsable(true)]
    public double areafunScale { get; set; } = 25;

    /// <summary>
    /// 判断面积累加时单颗面积需大于此值
    /// </summary>
    [Category("7Blob检测"), Description("判断面积累加时单颗面积需大于此值"), DisplayName("累加之最小面积"), Browsable(true)]
    public int areafunAddarea { get; set; } = 0;

    /// <summary>
    /// 动态阈值被选出的面积累加
    /// </summary>
    [Category("7Blob检测"), Description("面积累加大于此值被选出"), DisplayName("面积累加"), Browsable(true)]
    public double areafunAdd { get; set; } = 500;

    /// <summary>
    /// 判断瑕疵数量时单颗面积需大于此值
    /// </summary>
    [Category("7Blob检测"), Description("判断瑕疵数量时单颗面积需大于此值"), DisplayName("数量之最小面积"), Browsable(true)]
    public int num2area { get; set; } = 0;

    /// <summary>
    /// 动态阈值被选出判断条件
    /// </summary>
    [Category("7Blob检测"), Description("判断条件"), DisplayName("判断条件"), Browsable(true)]
    public ConditionType Condition { get; set; } = ConditionType.满足任意一个;

    /// <summary>
    /// 是否进行圆满度判断
    /// </summary>
    [Category("7Blob检测"), Description("是否进行圆满度判断"), DisplayName("圆满度启用"), Browsable(true)]
    public bool RoundnessEnable { get; set; } = true;

    /// <summary>
    /// 圆满度Roundness下限
    /// </summary>
    [Category("7Blob检测"), Description("圆满度Roundness下限"), DisplayName("圆满度下限"), Browsable(true)]
    public double RoundnessDown { get; set; } = 0;

    /// <summary>
    /// 圆满度Roundness上限
    /// </summary>
    [Category("7Blob检测"), Description("圆满度Roundness上限"), DisplayName("圆满度上限"), Browsable(true)]
    public double RoundnessUp { get; set; } = 2000;

    /// <summary>
    /// 是否进行紧密度判断
    /// </summary>
    [Category("7Blob检测"), Description("是否进行紧密度判断"), DisplayName("紧密度启用"), Browsable(true)]
    public bool CompactnessEnable { get; set; } = true;

    /// <summary>
    /// 紧密度Compactness下限
    /// </summary>
    [Category("7Blob检测"), Description("紧密度Compactness下限"), DisplayName("紧密度下限"), Browsable(true)]
    public double CompactnessDown { get; set; } = 0;

    /// <summary>
    /// 紧密度Compactness上限
    /// </summary>
    [Category("7Blob检测"), Description("紧密度Compactness上限"), DisplayName("紧密度上限"), Browsable(true)]
    public double CompactnessUp { get; set; } = 3000;

    /// <summary>
    /// 是否进行空洞数判断
    /// </summary>
    [Category("7Blob检测"), Description("是否进行空洞数判断"), DisplayName("空洞数启用"), Browsable(true)]
    public bool HolenumEnable { get; set; } = true;

    /// <summary>
    /// 空洞数hole_num下限
    /// </summary>
    [Category("7Blob检测"), Description("空洞数hole_num下限"), DisplayName("空洞数下限"), Browsable(true)]
    public double HolenumDown { get; set; } = 0;

    /// <summary>
    /// 空洞数hole_num上限
    /// </summary>
    [Category("7Blob检测"), Description("空洞数hole_num上限"), DisplayName("空洞数上限"), Browsable(true)]
    public double HolenumUp { get; set; } = 2000;

    /// <summary>
    /// 是否进行空洞面积判断
    /// </summary>
    [Category("7Blob检测"), Description("是否进行空洞面积判断"), DisplayName("空洞面积启用"), Browsable(true)]
    public bool HoleAreaEnable { get; set; } = true;

    /// <summary>
    /// 空洞面积hole_area下限
    /// </summary>
    [Category("7Blob检测"), Description("空洞面积hole_area下限"), DisplayName("空洞面积下限"), Browsable(true)]
    public double HoleAreaDown { get; set; } = 0;

    /// <summary>
    /// 空洞面积hole_area上限
    /// </summary>
    [Category("7Blob检测"), Description("空洞面积hole_area上限"), DisplayName("空洞面积上限"), Browsable(true)]
    public double HoleAreaUp { get; set; } = 2000;

    /// <summary>
    /// 是否进行圆度判断
    /// </summary>
    [Category("7Blob检测"), Description("是否进行圆度判断"), DisplayName("圆度启用"), Browsable(true)]
    public bool CircularityEnable { get; set; } = true;

    /// <summary>
    /// 圆度cirularity下限
    /// </summary>
    [Category("7Blob检测"), Description("圆度cirularity下限"), DisplayName("圆度下限"), Browsable(true)]
    public double CircularityDown { get; set; } = 0;

    /// <summary>
    /// 圆度cirularity上限
    /// </summary>
    [Category("7Blob检测"), Description("圆度cirularity上限"), DisplayName("圆度上限"), Browsable(true)]
    public double CircularityUp { get; set; } = 1;

    /// <summary>
    /// 是否进行凸度判断
    /// </summary>
    [Category("7Blob检测"), Description("是否进行凸度判断"), DisplayName("凸度启用"), Browsable(true)]
    public bool ConvextyEnable { get; set; } = true;

    /// <summary>
    /// 凸度convexty下限
    /// </summary>
    [Category("7Blob检测"), Description("凸度convexty下限"), DisplayName("凸度下限"), Browsable(true)]
    public double ConvextyDown { get; set; } = 0;

    /// <summary>
    /// 凸度convexty上限
    /// </summary>
    [Category("7Blob检测"), Description("凸度convexty上限"), DisplayName("凸度上限"), Browsable(true)]
    public double ConvextyUp { get; set; } = 1;

    /// <summary>
    /// 是否进行矩形度判断
    /// </summary>
    [Category("7Blob检测"), Description("是否进行矩形度判断"), DisplayName("矩形度启用"), Browsable(true)]
    public bool RectangularityEnable { get; set; } = true;

    /// <summary>
    /// 矩形度rectangularity下限
    /// </summary>
    [Category("7Blob检测"), Description("矩形度rectangularity下限"), DisplayName("矩形度下限"), Browsable(true)]
    public double RectangularityDown { get; set; } = 0;

    /// <summary>
    /// 矩形度rectangularity上限
    /// </summary>
    [Category("7Blob检测"), Description("矩形度rectangularity上限"), DisplayName("矩形度上限"), Browsable(true)]
    public double RectangularityUp { get; set; } = 1;

    /// <summary>
    /// 是否进行矩形长度判断
    /// </summary>
    [Category("7Blob检测"), Description("是否进行矩形长度判断"), DisplayName("矩形长度启用"), Browsable(true)]
    public bool Rect2_len1Enable { get; set; } = true;

    /// <summary>
    /// 矩形长度rect2_len1下限
    /// </summary>
    [Category("7Blob检测"), Description("矩形长度rect2_len1下限"), DisplayName("矩形长度下限"), Browsable(true)]
    public double Rect2_len1Down { get; set; } = 0;

    /// <summary>
    /// 矩形长度rect2_len1上限
    /// </summary>
    [Category("7Blob检测"), Description("矩形长度rect2_len1上限"), DisplayName("矩形长度上限"), Browsable(true)]
    public double Rect2_len1Up { get; set; } = 2000;

    /// <summary>
    /// 是否进行矩形宽度判断
    /// </summary>
    [Category("7Blob检测"), Description("是否进行矩形宽度判断"), DisplayName("矩形宽度启用"), Browsable(true)]
    public bool Rect2_len2Enable { get; set; } = true;

    /// <summary>
    /// 矩形宽度rect2_len2下限
    /// </summary>
    [Category("7Blob检测"), Description("矩形宽度rect2_len1下限"), DisplayName("矩形宽度下限"), Browsable(true)]
    public double Rect2_len2Down { get; set; } = 0;

    /// <summary>
    /// 矩形宽度rect2_len2上限
    /// </summary>
    [Category("7Blob检测"), Description("矩形宽度rect2_len1上限"), DisplayName("矩形宽度上限"), Browsable(true)]
    public double Rect2_len2Up { get; set; } = 2000;

    /// <summary>
    /// 是否进行矩形长宽比判断
    /// </summary>
    [Category("7Blob检测"), Description("是否进行矩形长宽比判断"), DisplayName("矩形长宽比启用"), Browsable(true)]
    public bool Rect2_rateEnable { get; set; } = true;

    /// <summary>
    /// 矩形长宽比rect2_len1/rect2_len2下限
    /// </summary>
    [Category("7Blob检测"), Description("矩形长宽比rect2_len1/rect2_len2下限"), DisplayName("矩形长宽比"), Browsable(true)]
    public double Rect2_rateDown { get; set; } = 0;

    /// <summary>
    /// 矩形长宽比rect2_len1/rect2_len2上限
    /// </summary>
    [Category("5特征筛选"), Description("矩形长宽比rect2_len1/rect2_len2上限"), DisplayName("矩形长宽比上限"), Browsable(true)]
    public double Rect2_rateUp { get; set; } = 2000;

    /// <summary>
    /// 是否进行矩形角度判断
    /// </summary>
    [Category("7Blob检测"), Description("是否进行矩形角度判断"), DisplayName("矩形角度启用"), Browsable(true)]
    public bool Rect2_angleEnable { get; set; } = true;

    /// <summary>
    /// 矩形角度rect2_angle下限
    /// </summary>
    [Category("7Blob检测"), Description("矩形角度rect2_angle下限"), DisplayName("矩形角度下限"), Browsable(true)]
    public double Rect2_angleDown { get; set; } = -90;


    /// <summary>
    /// 矩形角度rect2_angle上限
    /// </summary>
    [Category("7Blob检测"), Description("矩形角度rect2_angle上限"), DisplayName("矩形角度上限"), Browsable(true)]
    public double Rect2_angleUp { get; set; } = 90;

    /// <summary>
    /// 从区域边界到中心的距离的偏差
    /// </summary>
    [Category("7Blob检测"), Description("从区域边界到中心的距离的偏差"), DisplayName("中心距偏差"), Browsable(true)]
    public bool Dis_devEnabled { get; set; } = true;

    /// <summary>
    ///  从区域边界到中心的距离的偏差下限
    /// </summary>
    [Category("7Blob检测"), Description("从区域边界到中心的距离的偏差"), DisplayName("中心距偏差下限"), Browsable(true)]
    public double Dis_devDown { get; set; } = 0;

    /// <summary>
    ///  从区域边界到中心的距离的偏差上限
    /// </summary>
    [Category("7Blob检测"), Description("从区域边界到中心的距离的偏差"), DisplayName("中心距偏差上限"), Browsable(true)]
    public double Dis_devUp { get; set; } = 2000;

    /// <summary>
    /// 骨架长度启用
    /// </summary>
    [Category("7Blob检测"), Description("从区域边界到中心的距离的偏差"), DisplayName("骨架长度"), Browsable(true)]
    public bool SkeletonEnabled { get; set; } = true;

    /// <summary>
    ///  骨架长度下限
    /// </summary>
    [Category("7Blob检测"), Description("从区域边界到中心的距离的偏差"), DisplayName("骨架长度下限"), Browsable(true)]
    public double SkeletonDown { get; set; } = 0;

    /// <summary>
    ///  骨架长度上限
    /// </summary>
    [Category("7Blob检测"), Description("从区域边界到中心的距离的偏差"), DisplayName("骨架长度上限"), Browsable(true)]
    public double SkeletonUp { get; set; } = 2000;

    #endregion
}
