/*
 * Checks RegionSegment.Init and CalRegion on product "P", which InitProduct registers under a
 * fresh temp root. Die 0 has two regions, and only region 0 has a mask file. Each test calls
 * InitProduct first because CalRegion reads RegionSegment.CurrProduct and Regions. Dispose
 * restores the root directory.
 */
using HalconDotNet;
using OpenCvSharp;
using Sense.Algorithm.FSI;
using Xunit;

namespace SenseAlgorithmFSI.Tests
{
    /// <summary>RegionSegment reads the product from AppCfg (a process-wide singleton), hence the shared collection.</summary>
    [Collection("AppCfg")]
    public class RegionSegmentTests : IDisposable
    {
        /// <summary>
        /// The root is repointed by InitProduct and restored after each test.
        /// </summary>
        readonly string oldRoot = AppCfg.RootDir;
        public void Dispose() => AppCfg.RootDir = oldRoot;

        /// <summary>Product "P" with die 0 holding regions 0 and 1; only region_0.tif exists: a mask drawn rows 30..39, columns 50..79.</summary>
        static void InitProduct()
        {
            AppCfg.RootDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var p = new ProductInfo { id = "P", DieNum = 1 };
            p.DieRegionInfos.Add(new List<RegionInfo> { new RegionInfo { ID = 0 }, new RegionInfo { ID = 1 } });
            AppCfg.Instance.Cfg.products.Add(p);
            string dir = Path.Combine(AppCfg.BasePath, "P", "Die_0");
            Directory.CreateDirectory(dir);
            using (var mask = new HRegion())
            {
                // GenRectangle1 bounds are inclusive: 10 rows × 30 columns = 300 px, centred at
                // (34.5, 64.5).
                mask.GenRectangle1(30, 50, 39, 79);
                mask.WriteRegion(Path.Combine(dir, "region_0.tif"));
            }
            Assert.True(RegionSegment.Init("P"));
        }

        [OpenCvFact]
        public void Init_ReadsTheRegionFilesOfEachDie_KeepingAPlaceForMissingOnes()
        {
            InitProduct();

            // Regions is indexed by die, then region ID.
            HRegion r = RegionSegment.Regions[0][0];
            double area = r.AreaCenter(out double row, out double col);
            Assert.Equal(300, area);
            Assert.Equal((34.5, 64.5), (row, col));
            // Region 1 has no file, so its entry is kept as null rather than dropped.
            Assert.Null(RegionSegment.Regions[0][1]);
            Assert.False(RegionSegment.Init("unknown"));
        }

        [OpenCvFact]
        public void CalRegion_JudgesTheDefectAgainstTheLimits_ByJudgeStandard()
        {
            InitProduct();
            RegionInfo item = RegionSegment.CurrProduct.DieRegionInfos[0][0];
            // 2 µm per pixel: limits of 50 px area, 5 px width, 10 px length
            item.PixelValue = 2; item.MinDefectAreaUm = 200; item.MinDefectWidthUm = 10; item.MinDefectLengthUm = 20;
            var defect = new HRegion();
            defect.GenRectangle1(100, 100, 103, 119); // 80 px, 4 wide, 20 long: area and length exceed, width does not

            // The defect is 80 px in area, 4 px wide and 20 px long. Standards 1 and 2 report it,
            // while 3 returns false with a null result.
            item.JudgeStandard = 1;
            Assert.True(RegionSegment.CalRegion(defect, 0, 0, out FlawRegion flaw));
            // The stored sizes are in pixels, not µm.
            Assert.Equal((80.0, 4.0, 20.0, 0), (flaw.Area, flaw.Width, flaw.Length, flaw.RegionID));
            item.JudgeStandard = 2;
            Assert.True(RegionSegment.CalRegion(defect, 0, 0, out _));
            item.JudgeStandard = 3;
            Assert.False(RegionSegment.CalRegion(defect, 0, 0, out flaw));
            Assert.Null(flaw);
        }

        [OpenCvFact]
        public void CalRegion_SkipsDefectsNarrowerThanOverDetectRegionWidth_AndRegionsWithoutMask()
        {
            InitProduct();
            var defect = new HRegion();
            defect.GenRectangle1(100, 100, 103, 119);
            // Both regions get standard 1 so that only the width rule and the missing mask decide
            // the results below.
            RegionSegment.CurrProduct.DieRegionInfos[0][0].JudgeStandard = 1;
            RegionSegment.CurrProduct.DieRegionInfos[0][1].JudgeStandard = 1;

            // The defect is 4 px wide, below 5, so region 0 skips it.
            RegionSegment.CurrProduct.DieRegionInfos[0][0].OverDetectRegionWidth = 5;
            Assert.False(RegionSegment.CalRegion(defect, 0, 0, out _));
            // Region 1 has no mask loaded, so CalRegion returns false even though its standard
            // would report the defect.
            Assert.False(RegionSegment.CalRegion(defect, 1, 0, out _));
        }
    }
}
