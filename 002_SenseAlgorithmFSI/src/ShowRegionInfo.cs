using HalconDotNet;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// 前台显示区域信息
    /// </summary>
    public class ShowRegionInfo
    {
        /// <summary>
        ///区域 电极
        /// </summary>
        public HRegion edge_region { set; get; } = null;
        /// <summary>
        ///区域 电极+边框区域校验
        /// </summary>
        public HRegion edge_checked_region { set; get; } = null;
        /// <summary>
        ///区域 未加边框区域校验
        /// </summary>
        public HRegion unedge_checked_region { set; get; } = null;
        /// <summary>
        ///区域 高亮区域
        /// </summary>
        public HRegion high_region { set; get; } = null;
        /// <summary>
        /// 多参区域 
        /// </summary>
        public HRegion diff_region { set; get; } = null;
    }

}
