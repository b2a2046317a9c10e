using System.ComponentModel;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// 记录每一个工位的位置信息
    /// </summary>
    [DefaultValue("id")]
    public class PositionInfo
    {
        /// <summary>
        /// 工位序号
        /// </summary>
        [Category("1工位信息")]
        [Description("工位序号，只读且唯一")]
        [DisplayName("工位序号")]
        [ReadOnly(true)]
        [Browsable(true)]
        public int id { get; set; }

        /// <summary>
        /// 模板行
        /// </summary>
        public double ModelRow { get; set; } = 0;

        /// <summary>
        /// 模板列
        /// </summary>
        public double ModelCol { get; set; } = 0;

        /// <summary>
        /// 模板角度
        /// </summary>
        public double ModelAngle { get; set; } = 0;

        /// <summary>
        /// 模板匹配分数
        /// </summary>
        public double SerchScore { get; set; } = 0;

        /// <summary>
        /// 测试模板行偏移
        /// </summary>
        public int OffsetRow { get; set; } = 0;

        /// <summary>
        /// 测试模板列偏移
        /// </summary>
        public int OffsetCol { get; set; } = 0;

        /// <summary>
        /// 模板宽度
        /// </summary>
        public int SiteWidth { get; set; } = 0;

        /// <summary>
        /// 模板高度
        /// </summary>
        public int SiteHeight { get; set; } = 0;

        /// <summary>
        /// 精匹配信息
        /// </summary>
        public MatchInfo FineMatchs { get; set; } = new MatchInfo();

        /// <summary>
        /// 模板区域行
        /// </summary>
        public double ModelRegionRow { get; set; } = 0;

        /// <summary>
        /// 模板区域列
        /// </summary>
        public double ModelRegionCol { get; set; } = 0;

        /// <summary>
        /// 模板区域角度
        /// </summary>
        public double ModelRegionAngle { get; set; } = 0;

        /// <summary>
        /// 搜索矩形区域起始行1
        /// </summary>
        public double SearchRectRow1 { get; set; } = 50;

        /// <summary>
        /// 搜索矩形区域结束行2
        /// </summary>
        public double SearchRectRow2 { get; set; } = 200;

        /// <summary>
        /// 搜索矩形区域起始列1
        /// </summary>
        public double SearchRectCol1 { get; set; } = 50;

        /// <summary>
        /// 搜索矩形区域结束列2
        /// </summary>
        public double SearchRectCol2 { get; set; } = 200;
    }
}
