/*
 * SiteResult is the per-site record inside an image result. It holds the match pose, die position,
 * defect result lists and Halcon objects such as regions and the match contour. The Halcon-typed
 * members carry both JSON ignore attributes, so only the plain values and result lists are
 * serialized. Dispose releases the Halcon objects that this class itself owns.
 */
using HalconDotNet;
using Sense.Algorithm.FSI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Sense.Algorithm.FSI
{
    public class SiteResult : IDisposable
    {
        /// <summary>
        /// 是否为预缺陷
        /// </summary>
        public bool IsPreDefect { get; set; }

        /// <summary>
        /// 扫描坐标中列坐标
        /// </summary>
        public int SiteIndex { get; set; }

        /// <summary>
        /// 内存中保存的指针
        /// </summary>
        public int SiteInnerID { get; set; }

        /// <summary>
        /// Site位置行
        /// </summary>
        public double SiteMatchRow { get; set; }

        /// <summary>
        /// Site位置列
        /// </summary>
        public double SiteMatchColumn { get; set; }
        /// <summary>
        /// Site位置角度
        /// </summary>
        public double SiteMatchAngle { get; set; }

        /// <summary>
        /// 当前Site所在Die序号
        /// </summary>
        public int DieNo { get; set; }

        /// <summary>
        /// 当前Site所处Die行坐标
        /// </summary>
        public int DieRow { get; set; }

        /// <summary>
        /// 当前Site所处Die列坐标
        /// </summary>
        public int DieCol { get; set; }

        /// <summary>
        /// 匹配轮廓
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public HXLDCont MatchContour { get; set; }

        /// <summary>
        /// Releases the defect results, model defects, pre-defect regions, inspect regions, process
        /// regions and the match contour, in that order. PreDefectNGResults, SiteInnerResults,
        /// LocationResult and transInfo are not touched here.
        /// </summary>
        public void Dispose()
        {
            // The setters accept null, so each nullable list is checked before it is walked.
            if (DefectNGResults != null)
            {
                for (int i = 0; i < DefectNGResults.Count; i++)
                {
                    // DefectNGResults is disposed but not cleared, so the disposed items stay in
                    // the list.
                    DefectNGResults[i]?.Dispose();
                }
            }
            if (RegionModelDefectNGs != null)
            {
                for (int i = 0; i < RegionModelDefectNGs.Count; i++)
                {
                    RegionModelDefectNGs[i]?.Dispose();
                }
                // Clearing the list means a second Dispose finds nothing and does not dispose the
                // same items again.
                RegionModelDefectNGs.Clear();
            }
            if (RegionPreDefects != null)
            {
                foreach (var region in RegionPreDefects)
                    region?.Dispose();
                RegionPreDefects.Clear();
                // After this, a later Dispose skips the whole block because of the null check
                // above.
                RegionPreDefects = null;
            }
            // Unlike the lists above, InspectRegions and ProcRegions are walked without a null
            // check, so both must be non-null when Dispose runs.
            foreach (var reg in InspectRegions)
                reg?.Dispose();
            InspectRegions.Clear();
            foreach (var reg in ProcRegions)
                reg?.Dispose();
            ProcRegions.Clear();
            // The contour may never have been assigned, so the null-conditional call avoids a
            // NullReferenceException.
            MatchContour?.Dispose();
        }

        /// <summary>
        /// 缺陷质量
        /// </summary>
        public double Definition { get; set; }

        /// <summary>
        /// Site位置判断参数
        /// </summary>
        public SiteLocationResult LocationResult { get; set; } = new SiteLocationResult();

        /// <summary>
        /// 各Site下的检测结果
        /// </summary>
        public List<DefectNGResult> DefectNGResults { get; set; } = new List<DefectNGResult>();

        /// <summary>
        /// 预缺陷检测结果集
        /// </summary>
        public List<DefectNGResult> PreDefectNGResults { get; set; } = new List<DefectNGResult>();

        /// <summary>
        /// 预缺陷对应区域
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public List<HRegion> RegionPreDefects { get; set; } = new List<HRegion>();

        /// <summary>
        /// 模型类缺陷（随机，多参）
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public List<RegionModelDefectNG> RegionModelDefectNGs = new();
        /// <summary>
        /// 模型区域集合
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public List<ProcRegionInfo> ProcRegions { get; set; } = new List<ProcRegionInfo>();

        /// <summary>
        /// 各Site下的检测区域
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public List<HRegion> InspectRegions { get; set; } = new List<HRegion>();

      
        /// <summary>
        /// Site位置转换信息
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public TransInfo transInfo { get; set; } = new TransInfo();
        
        /// <summary>
        /// Pin位置检查结果
        /// </summary>
        public List<NeedleResult> SiteInnerResults { get; set; } = new List<NeedleResult>();
    }
}
