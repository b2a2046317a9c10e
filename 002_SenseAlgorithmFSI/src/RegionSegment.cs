/*
 * Holds per-die inspection regions for the current LED product type and judges defect regions
 * against each region's configured size limits. Init applies HALCON system settings, then under a
 * mutex disposes the loaded regions and reads one region file per configured region of every die.
 * A missing file leaves a null placeholder, so list positions stay aligned with configured region
 * indices. CalRegion converts micrometre limits to pixels and compares them with a defect's area
 * and rectangle size.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;
using HalconDotNet;
using OpenCvSharp;
using Sense.Client.SDK;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// 区域分割类
    /// </summary>
    public class RegionSegment
    {
        /// <summary>
        /// Setting LedType to a different value clears this flag. Init assigns LedType after
        /// setting the flag, so switching types leaves it false and the next Init call repeats the
        /// HALCON settings.
        /// </summary>
        private static bool isInited = false;
        private static string ledType = "MMC082";
        static System.Threading.Mutex mutex = new System.Threading.Mutex();
        public static bool IsInited => isInited;
        public static string LedType
        {
            get => ledType;
            set
            {
                if (value != ledType)
                {
                    isInited = false;
                }
                ledType = value;
            }
        }
        /// <summary>
        /// The product is looked up from configuration on every access, and Init treats null as an
        /// unknown type.
        /// </summary>
        public static ProductInfo CurrProduct => AppCfg.Instance.Cfg.GetProduct(LedType);
        public static Dictionary<int, List<HRegion>> Regions { get; set; } = new Dictionary<int,List<HRegion>>();

        public static bool Init(string ledType)
        {
            if (!IsInited)
            {
                //在using HalconDotNet后，需要以下设置
                HOperatorSet.SetSystem("parallelize_operators", "true");//设置是否自动执行parallelize conpatible的算子
                // Sets HALCON's system image width and height to 10000 pixels.
                HOperatorSet.SetSystem(new HTuple("width"), new HTuple(10000));
                HOperatorSet.SetSystem(new HTuple("height"), new HTuple(10000));
                // "shared" lets all threads use one temporary memory cache.
                HOperatorSet.SetSystem("temporary_mem_cache", "shared");
                isInited = true;
            }

            // The mutex serializes reloads of Regions, and it is released in the finally block
            // even if reading a region throws.
            mutex.WaitOne();
            bool res = false;
            try
            {
                LedType = ledType;
                // For an unconfigured type, Init returns false and leaves the old Regions
                // untouched.
                if (CurrProduct != null)
                {
                    if (Regions != null)
                    {
                        foreach (int dieIndex in Regions.Keys)
                        {
                            //遍历清空每颗lite下 节点区域对象
                            foreach (HRegion region in Regions[dieIndex])
                                region?.Dispose();
                            Regions[dieIndex].Clear();
                        }
                        Regions.Clear();
                    }
                    Regions = new Dictionary<int, List<HRegion>>();

                    for (int i = 0; i < CurrProduct.DieNum; i++)
                    {
                        List<HRegion> dieRegions = new List<HRegion>();
                        for (int j = 0; j < CurrProduct.DieRegionInfos[i].Count; j++)
                        {
                            var item = CurrProduct.DieRegionInfos[i][j];
                            HRegion region = null;
                            // Region files are read from BasePath/ledType/Die_i/region_ID.tif.
                            string path = System.IO.Path.Combine(AppCfg.BasePath, ledType, $"Die_{i}");
                            string filename = $"region_{item.ID}.tif";
                            if (System.IO.File.Exists(System.IO.Path.Combine(path, filename)))
                            {
                                region = new HRegion();
                                region.ReadRegion(System.IO.Path.Combine(path, filename));
                            }
                            else AppLog.Error($"Die_{i},{filename}不存在，将添加一个null区域占位!");

                            // Null is added on purpose, so that index j still matches
                            // DieRegionInfos[i][j]. CalRegion relies on this alignment because it
                            // uses one regionID for both lists.
                            dieRegions.Add(region);
                        }
                        Regions.Add(i, dieRegions);
                    }
                    res = true;
                }
            }
            finally
            {
                mutex.ReleaseMutex();
            }
            return res;
        }
        public static bool CalRegion(HRegion defectRegion, int regionID, int dieIndex, out FlawRegion flaw)
        {
            bool isFlaw = false;
            flaw = null;
            // A null or uninitialized defect region returns true and leaves flaw null.
            if(defectRegion == null || !defectRegion.IsInitialized()) return true;

            var item = CurrProduct.DieRegionInfos[dieIndex][regionID];
            // The area limit divides by the pixel size squared. For example, 100 µm² at 5 µm per
            // pixel gives 4 px², and a 20 µm width limit gives 4 px.
            double MinDefectAreaPX = item.MinDefectAreaUm / item.PixelValue / item.PixelValue;   //最小缺陷面积，单位：像素
            double MinDefectWidthPX = item.MinDefectWidthUm / item.PixelValue;                  //最小缺陷宽度，单位：像素
            double MinDefectLengthPX = item.MinDefectLengthUm / item.PixelValue;                //最小缺陷长度，单位：像素

            // A disabled region, or one whose file was missing, never yields a flaw.
            if (Regions[dieIndex][regionID]!=null && item.Enabled)
            {
                //缺陷检测
                HTuple ferArea = new HTuple();
                HTuple ferWidth = new HTuple();
                HTuple ferLength = new HTuple();

                ferArea = defectRegion.RegionFeatures("area");
                // SmallestRectangle2 returns half-lengths, so both are doubled. Width comes from
                // the shorter half-axis.
                defectRegion.SmallestRectangle2(out _, out _, out _, out HTuple alh, out HTuple asw);
                ferWidth = asw * 2;
                ferLength = alh * 2;

                // Defects narrower than OverDetectRegionWidth are never flaws.
                if (ferWidth >= item.OverDetectRegionWidth)
                {

                    // Example: area 10 > 4, width 3 ≤ 4 and length 8 > 4. Standard 1 flags this,
                    // standard 2 flags it because area and length both exceed, and standard 3 does
                    // not. Other JudgeStandard values return false.
                    if (item.JudgeStandard == 1)  //满足下列任意条件 then 异常
                    {
                        isFlaw = (((ferArea > MinDefectAreaPX) || (ferWidth > MinDefectWidthPX)) || (ferLength > MinDefectLengthPX));
                    }
                    if (item.JudgeStandard == 2)  //满足下列任意两个条件 then 异常
                    {
                        isFlaw = (((ferArea > MinDefectAreaPX) && (ferWidth > MinDefectWidthPX)) || ((ferArea > MinDefectAreaPX) && (ferLength > MinDefectLengthPX)) || ((ferWidth > MinDefectWidthPX) && (ferLength > MinDefectLengthPX)));
                    }
                    if (item.JudgeStandard == 3)  //如果区域面积，长或宽都大于最小值 then 异常
                    {
                        isFlaw = (ferArea > MinDefectAreaPX) && (ferWidth > MinDefectWidthPX) && (ferLength > MinDefectLengthPX);
                    }
                    if (isFlaw)
                    {
                        // CalRegion fills only the pixel measurements and RegionID, so the Real
                        // values stay at zero.
                        flaw = new FlawRegion();
                        flaw.Area = ferArea;
                        flaw.Width = ferWidth;
                        flaw.Length = ferLength;
                        flaw.RegionID = regionID;
                    }
                }
            }
            return isFlaw;
        }

        /// <summary>
        /// 按面积排序，并且选择最大的区域(可能有两个)
        /// </summary>
        /// <param name="maxNum"> 做大区域的个数</param>
        public static HRegion SortAndSelectMaxAreaRegion(HRegion regions, int maxNum)
        {
            HRegion region = new HRegion();
            HRegion selectRegion = new HRegion();
            HRegion unionRegion = new HRegion();
            HTuple area = new HTuple();
            HTuple areaIndex = new HTuple();
            HTuple row = new HTuple();
            HTuple col = new HTuple();
            // The freshly created tuples are disposed before the operators below replace them.
            areaIndex.Dispose();
            area.Dispose();
            row.Dispose();
            col.Dispose();
            string errorMsg = string.Empty;

            try
            {
                //根据面积值升序，并且选择出从大到小的前maxNum个
                area = regions.AreaCenter(out row, out col);	//包装AreaCenter算子，得到每个区域的面积与中心点
                // The sort is ascending, so the largest areas sit at the end of the index tuple.
                areaIndex = area.TupleSortIndex();				//区域按面积升序索引
                region.GenEmptyRegion();                          //关闭之前的区域分割
                int selectNum = area.Length < maxNum ? area.Length : maxNum;
                //合并top的前N个
                for (int i = 0; i < selectNum; i++)
                {
                    selectRegion.Dispose();
                    // SelectObj is 1-based, hence the +1. For example, areas [50, 200, 120] give
                    // index [0, 2, 1], so i = 0 selects object 2, which has area 200.
                    selectRegion = regions.SelectObj(areaIndex[areaIndex.Length - 1 - i] + 1);		//选择第i大的区域
                    unionRegion.Dispose();
                    // ConcatObj collects separate objects rather than merging pixels, so the
                    // result begins with the empty region.
                    unionRegion = region.ConcatObj(selectRegion);    //合并region
                    region.Dispose();
                    region = unionRegion.Clone();
                }
                unionRegion.Dispose();
                // Drops empty objects, including the one from GenEmptyRegion. int.MaxValue is
                // used as an open upper bound.
                unionRegion = region.SelectShape("area", "and", 1, int.MaxValue);     //滤除面积小于1的region，很重要的步骤
                region.Dispose();
                region = unionRegion;

            }
            catch (Exception ex)
            {
                // On an exception the error is logged and the region built so far is returned.
                errorMsg = "区域面积排序选择 异常：" + ex.ToString();
                Sense.Client.SDK.Logger.LogError(errorMsg, null);
                Console.WriteLine(errorMsg);
            }
            finally
            {
                selectRegion.Dispose();
                areaIndex.Dispose();
                area.Dispose();
                row.Dispose();
                col.Dispose();
            }
            return region;
        }

    }

    /// <summary>
    /// 缺陷区域
    /// </summary>
    public class FlawRegion
    {
        /// <summary>
        /// CalRegion sets these in pixels: area in square pixels, and width and length as full
        /// rectangle sides.
        /// </summary>
        public double Area { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
        public int RegionID { get; set; }

        public double RealArea { get; set; }
        public double RealWidth { get; set; }
        public double RealLength { get; set; }
    }
}
