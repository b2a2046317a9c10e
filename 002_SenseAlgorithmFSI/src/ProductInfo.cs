namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// 产品（料号）配方
    /// </summary>
    public class ProductInfo
    {
        /// <summary>
        /// 料号id
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// Die种类数
        /// </summary>
        public int DieNum { get; set; } = 1;

        /// <summary>
        /// Die类别模板的降采样比例
        /// </summary>
        public double DieRate { get; set; } = 0.15;

        /// <summary>
        /// [die][工位]：0 为纠偏工位(Pos1)，k 为 Site k(Pos k+1)
        /// </summary>
        public List<List<PositionInfo>> DiePositions { get; set; } = new List<List<PositionInfo>>();

        /// <summary>
        /// [die][区域]
        /// </summary>
        public List<List<RegionInfo>> DieRegionInfos { get; set; } = new List<List<RegionInfo>>();

        /// <summary>
        /// Die类别匹配信息
        /// </summary>
        public MatchInfo DieTypeMatch { get; set; } = new MatchInfo();

        /// <summary>
        /// 清晰度模板匹配信息
        /// </summary>
        public MatchInfo DefinitionMatch { get; set; } = new MatchInfo();

        /// <summary>
        /// 清晰度模板位置
        /// </summary>
        public ModelInfo DefinitionModel { get; set; } = new ModelInfo();

        /// <summary>
        /// 差分模板参数
        /// </summary>
        public GoldenSampleInfo GoldenSample { get; set; } = new GoldenSampleInfo();

        /// <summary>
        /// 测量点工具
        /// </summary>
        public List<PointTools> PointInfos { get; set; } = new List<PointTools>();

        /// <summary>
        /// 按工位序号(从1开始)取工位
        /// </summary>
        public PositionInfo GetPos(int posId, int dieIndex = 0) => DiePositions[dieIndex].FirstOrDefault(p => p.id == posId);

        /// <summary>
        /// 按区域ID取第 index 个 die 的区域
        /// </summary>
        public RegionInfo GetRegion(int regionId, int index) => DieRegionInfos[index].FirstOrDefault(r => r.ID == regionId);

        public PointTools GetPointInfo(int pointId) => PointInfos.FirstOrDefault(p => p.Id == pointId);
    }
}
