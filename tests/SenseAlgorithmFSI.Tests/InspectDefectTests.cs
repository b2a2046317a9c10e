/*
 * Builds a drawn two-site die product on disk and runs InspectDefect and InspectDefectPro against
 * it. The tests cover spot defects, needle marks on square and round pads, the threaded
 * ProcThreads stream, region model reading, threshold updates, cross-site post-processing and init
 * failures. TestProduct draws at four times the output size and area-samples down, so site frames
 * can sit at quarter-pixel origins. Build writes shape models, the die image, region masks and the
 * product configuration, and Train fits the variation models through GoldenSample. TrainedProduct
 * builds and trains once per class into its own root, each test points AppCfg.RootDir at that
 * root, and Dispose restores the previous one.
 */
using System.Collections.Concurrent;
using HalconDotNet;
using OpenCvSharp;
using Sense.Algorithm.FSI;
using Xunit;

namespace SenseAlgorithmFSI.Tests
{
    /// <summary>
    /// A drawn two-site die product in a temporary AppCfg.RootDir: model.bmp, region_&lt;ID&gt;.tif and Pos&lt;k&gt;/model.shm
    /// written through the stand-in, the variation models trained by GoldenSample. Site frames are 128 x 128 (drawn 4x, area-sampled).
    /// </summary>
    internal static class TestProduct
    {
        public const string Id = "TEST-DIE";
        /// <summary>
        /// Size is the edge of a site frame; ImageSize is the edge of a training or inspection
        /// image.
        /// </summary>
        public const int Size = 128, ImageSize = 200, Sites = 2;
        /// <summary>
        /// One canvas pixel is a quarter of an output pixel, which is what lets the shifts below
        /// differ by 0.25.
        /// </summary>
        const int Scale = 4;
        /// <summary>Site frame origins of the training images (quarter pixels).</summary>
        public static readonly (double Row, double Col)[] Shifts = { (36, 36), (36.25, 35.5), (35.75, 36.5), (36.5, 36.25), (35.5, 35.75) };
        /// <summary>A spot in the flat background of either site, at site frame (20, 50).</summary>
        public static (double, double, double, int) Spot(double row, double col) => (row + 20, col + 50, 4, 230);

        /// <summary>
        /// Draws one of four site patterns into the 4x canvas, offset by the frame origin in output
        /// pixels; any site index other than 0, 1 or 2 gets the last pattern.
        /// </summary>
        static void DrawSite(Mat m, int site, double row, double col)
        {
            // Box takes corners relative to the frame, in output pixels, and scales them; the int
            // casts drop any origin detail finer than 0.25 px.
            void Box(double r1, double c1, double r2, double c2, int gray) =>
                m.Rectangle(new Rect((int)((col + c1) * Scale), (int)((row + r1) * Scale), (int)((c2 - c1) * Scale), (int)((r2 - r1) * Scale)), Scalar.All(gray), -1);
            if (site == 0) { Box(34, 30, 74, 70, 190); Box(88, 20, 98, 108, 150); Box(20, 92, 98, 102, 150); }
            else if (site == 1) { m.Circle(new Point((int)((col + 50) * Scale), (int)((row + 50) * Scale)), 22 * Scale, Scalar.All(180), -1); Box(86, 20, 96, 108, 140); Box(20, 84, 40, 104, 200); }
            else if (site == 2) { Box(20, 20, 108, 32, 180); Box(96, 32, 108, 108, 180); Box(30, 60, 60, 90, 220); }
            else { Box(20, 20, 50, 50, 200); Box(70, 70, 100, 100, 120); Box(20, 80, 30, 108, 160); }
        }

        /// <summary>8-bit image: sites at their frame origins, spots (row, col, radius, gray) centred on pixel (row, col).</summary>
        public static byte[] Bytes(int w, int h, (int Site, double Row, double Col)[] sites, params (double Row, double Col, double Radius, int Gray)[] spots)
        {
            // Background grey 70, at four times the requested width and height.
            using (var big = new Mat(h * Scale, w * Scale, MatType.CV_8UC1, Scalar.All(70)))
            {
                foreach (var s in sites) DrawSite(big, s.Site, s.Row, s.Col);
                // Adding 0.5 centres a spot on its output pixel, since output pixel (r, c) covers
                // canvas rows 4r..4r+3 and columns 4c..4c+3.
                foreach (var p in spots) big.Circle(new Point((int)((p.Col + 0.5) * Scale), (int)((p.Row + 0.5) * Scale)), (int)(p.Radius * Scale), Scalar.All(p.Gray), -1);
                // Area interpolation averages each 4 x 4 block, so a partly covered pixel takes an
                // intermediate grey.
                using (var small = big.Resize(new Size(w, h), 0, 0, InterpolationFlags.Area))
                {
                    small.GetArray(out byte[] px);
                    return px;
                }
            }
        }

        public static byte[] SiteBytes(int site, (double Row, double Col) at, params (double, double, double, int)[] spots) =>
            Bytes(ImageSize, ImageSize, new[] { (site, at.Row, at.Col) }, spots);

        public static HImage SiteImage(int site, (double Row, double Col) at, params (double, double, double, int)[] spots) =>
            HalconTypeHelper.Bytes2HImage(SiteBytes(site, at, spots), ImageSize, ImageSize);

        /// <summary>
        /// A property evaluated on each access, so it follows whatever AppCfg.BasePath is current
        /// at the time.
        /// </summary>
        public static string DieDir => Path.Combine(AppCfg.BasePath, Id, "Die_0");

        /// <summary>Writes the model tree and the product configuration (no variation model yet) in root, else in a new RootDir.
        /// Up to 4 sites, 2 to a row of the die image.</summary>
        public static void Build(string id = Id, int sites = Sites, string root = null)
        {
            // A new temp root is used unless one is given; Build changes the global root and
            // leaves it changed.
            AppCfg.RootDir = root ?? Path.Combine(Path.GetTempPath(), "fsi-" + Guid.NewGuid().ToString("N"));
            string dieDir = Path.Combine(AppCfg.BasePath, id, "Die_0");
            // Position id 1 stays in the list and sites take ids from 2 upward, so site s keeps
            // its model in folder Pos(s + 2).
            var positions = new List<PositionInfo> { new PositionInfo { id = 1 } };
            for (int s = 0; s < sites; s++)
            {
                // The -5..10 degree angle range and MinScore 70 match the shape model created and
                // searched below.
                var pos = new PositionInfo { id = s + 2, SiteWidth = Size / 2, SiteHeight = Size / 2, FineMatchs = { AngleStart = -5, AngleEnd = 10, MinScore = 70 } };
                string dir = Path.Combine(dieDir, "Pos" + pos.id);
                Directory.CreateDirectory(dir);
                // The reference image is the site drawn alone at origin (0, 0) in a Size x Size
                // frame.
                HImage reference = HalconTypeHelper.Bytes2HImage(Bytes(Size, Size, new[] { (s, 0.0, 0.0) }), Size, Size);
                var domain = new HRegion();
                // Rows and columns 10..117 leave a 10 px margin, so the model's contours stay off
                // the frame edge.
                domain.GenRectangle1(10, 10, Size - 11, Size - 11);
                // Angle limits are given in degrees and converted to radians for Halcon.
                HShapeModel model = reference.ReduceDomain(domain).CreateShapeModel("auto", new HTuple(-5).TupleRad(), new HTuple(10).TupleRad(), "auto", "auto", "use_polarity", "auto", "auto");
                model.WriteShapeModel(Path.Combine(dir, "model.shm"));
                // Finding the model in its own reference image records the row, column and angle
                // to store on the position.
                reference.FindShapeModel(model, new HTuple(-5).TupleRad(), new HTuple(10).TupleRad(), 0.7, 0, 0.5, "least_squares_very_high", 0, 0.9,
                    out HTuple row, out HTuple col, out HTuple angle, out _);
                pos.ModelRow = row.D; pos.ModelCol = col.D; pos.ModelAngle = angle.D;
                positions.Add(pos);
            }
            // Two sites per row of the die image, each row 140 px tall, plus 30 px: one or two
            // sites give h = 170, three or four give h = 310.
            int h = 30 + 140 * ((sites + 1) / 2);
            // Site s sits at origin (20 + 140 * (s / 2), 16 + 140 * (s % 2)), so site 0 is at (20,
            // 16) and site 1 at (20, 156).
            HalconTypeHelper.Bytes2HImage(Bytes(300, h, Enumerable.Range(0, sites).Select(s => (s, 20.0 + 140 * (s / 2), 16.0 + 140 * (s % 2))).ToArray()), 300, h)
                .WriteImage("bmp", 0, Path.Combine(dieDir, "model.bmp"));
            // Each region's ID equals its list index, and the loop below writes the mask of region
            // i as region_i.tif.
            var regions = new List<RegionInfo>
            {
                new RegionInfo { ID = 0, RegionName = "die", RegionType = RegionType.检测区域 },
                new RegionInfo { ID = 1, RegionName = "train", RegionType = RegionType.训练区域 },
                new RegionInfo { ID = 2, RegionName = "pad", RegionType = RegionType.针迹区域, PadThreDown = 170, PadAreaDown = 1000, PadAreaUp = 2500,
                    NeedleThreUp = 100, NeedleAreaDown = 10, NeedleAreaUp = 400, NeedleMinArea = 300 },
                new RegionInfo { ID = 3, RegionName = "round pad", RegionType = RegionType.针迹区域, PadThreDown = 170, PadAreaDown = 1000, PadAreaUp = 2500,
                    NeedleThreUp = 100, NeedleAreaDown = 10, NeedleAreaUp = 400, NeedleMinArea = 300 }
            };
            // die frame; site 0's pad is rows 54..93, cols 46..85; site 1's round pad is centred on (70, 206), radius 22
            int[][] boxes = { new[] { 0, 0, h - 1, 299 }, new[] { 0, 0, h - 1, 299 }, new[] { 48, 40, 99, 91 }, new[] { 43, 179, 97, 233 } };
            for (int i = 0; i < regions.Count; i++)
            {
                var r = new HRegion();
                r.GenRectangle1(boxes[i][0], boxes[i][1], boxes[i][2], boxes[i][3]);
                r.WriteRegion(Path.Combine(dieDir, $"region_{i}.tif"));
            }
            var product = new ProductInfo { id = id, GoldenSample = { BrightGrayFactor = 1.5, DarkGrayFactor = 1.5 } };
            product.DiePositions.Add(positions);
            product.DieRegionInfos.Add(regions);
            // Any earlier product with this id is removed first, so repeated builds in one root
            // leave a single entry.
            AppCfg.Instance.Cfg.products.RemoveAll(p => p.id == id);
            AppCfg.Instance.Cfg.products.Add(product);
            Assert.True(AppCfg.Instance.SaveCfg(false));
        }

        /// <summary>GoldenSample on the good training images of every site (the images' HImage path).</summary>
        public static void Train(string title = "", string id = Id, int sites = Sites)
        {
            // Each site gets all its shifted good images, the last one flagged as final, and then
            // its second pass.
            using (var golden = new GoldenSample())
            {
                Assert.True(golden.Init(id, sites, title));
                for (int s = 0; s < sites; s++)
                {
                    for (int k = 0; k < Shifts.Length; k++)
                        golden.AddTrainDieGoldenSample(SiteImage(s, Shifts[k]), k, s, k == Shifts.Length - 1, out _, out _);
                    golden.StartSecondTrain(s);
                }
            }
        }
    }

    /// <summary>The trained product, built once for the class.</summary>
    public sealed class TrainedProduct
    {
        /// <summary>
        /// The root holding the trained product; the constructor restores the previous root, so
        /// building the fixture leaves the global root unchanged.
        /// </summary>
        public readonly string Root;
        public TrainedProduct()
        {
            string old = AppCfg.RootDir;
            TestProduct.Build();
            TestProduct.Train();
            Root = AppCfg.RootDir;
            AppCfg.RootDir = old;
        }
    }

    [Collection("AppCfg")]
    public class InspectDefectTests : IClassFixture<TrainedProduct>, IDisposable
    {
        readonly string oldRoot = AppCfg.RootDir;
        /// <summary>
        /// A quarter-pixel origin that is not among the training shifts.
        /// </summary>
        static readonly (double Row, double Col) At = (36.25, 35.75);

        public InspectDefectTests(TrainedProduct product)
        {
            // Every test in the class works in the fixture's trained root.
            AppCfg.RootDir = product.Root;
        }
        public void Dispose() => AppCfg.RootDir = oldRoot;

        /// <summary>
        /// Initialises the tool on the test product; if Init fails, the test fails with Init's
        /// message.
        /// </summary>
        static T Ready<T>(T tool) where T : InspectDefect
        {
            Assert.True(tool.Init(TestProduct.Id, TestProduct.Sites, out string msg), msg);
            return tool;
        }

        [OpenCvFact]
        public void GoodImage_HasNoDefect_SpotImage_OneDefectAtTheSpotWithItsSize()
        {
            using (var tool = Ready(new InspectDefect()))
            {
                ImageResult good = tool.GetImageResult(TestProduct.SiteImage(0, At), 0);
                ImageResult bad = tool.GetImageResult(TestProduct.SiteImage(0, At, TestProduct.Spot(At.Row, At.Col)), 0);

                Assert.Empty(Assert.Single(good.SitesResults).DefectNGResults);
                DefectNGResult d = Assert.Single(Assert.Single(bad.SitesResults).DefectNGResults);
                // The spot lies at frame (20, 50) from the origin, so it is expected near row
                // 56.25 and column 85.75, within 0.7 px.
                Assert.Equal(At.Row + 20, d.YReal, 0.7);
                Assert.Equal(At.Col + 50, d.XReal, 0.7);
                // The spot has radius 4 in output pixels, so about 8 to 10 px across and roughly
                // 50 px in area after resampling.
                Assert.InRange(d.XSize, 8, 10);
                Assert.InRange(d.DefectArea, 45, 75);
                Assert.Equal("die", d.DefectRegionName);
                // RealWidth is expected to be the pixel width times 2.75, rounded to two decimals.
                Assert.Equal(Math.Round(d.flawRegion.Width * 2.75, 2), d.flawRegion.RealWidth);
                Assert.Equal(1, bad.SitesResults[0].LocationResult.NGType);
            }
            Assert.True(Sense.Algorithm.FSI.UI.AppStatus.Instance.MatchTool.isInit); // the shared tool outlives the disposed one
        }

        [OpenCvFact]
        public void NeedleRegion_OneMarkIsOk_TwoMarksAreMultiNeedle()
        {
            // A single camera view whose NeedleType asks for both needle marks and inspection.
            var views = new List<SiteInfoInCameraView> { new SiteInfoInCameraView { NeedleType = NeedleMarks.NeedleAndInspect } };
            (double, double, double, int) Mark(double row, double col) => (36 + row, 36 + col, 4, 60);
            using (var tool = Ready(new InspectDefectPro()))
            {
                // Marks are dark spots of grey 60 placed from origin (36, 36); frame (54, 50) lies
                // on site 0's bright pad, which covers frame rows 34..73 and columns 30..69.
                ImageResult one = tool.GetImageResultPro(TestProduct.SiteImage(0, (36, 36), Mark(54, 50)), 0, views, machineID: 0, triggerNum: 0, productID: 0, needleType: 0);
                // Two marks at frame (44, 40) and (64, 60), both on the pad.
                ImageResult two = tool.GetImageResultPro(TestProduct.SiteImage(0, (36, 36), Mark(44, 40), Mark(64, 60)), 0, views, machineID: 0, triggerNum: 0, productID: 0, needleType: 0);

                NeedleResult pad = Assert.Single(Assert.Single(one.SitesResults).SiteInnerResults);
                Assert.Equal(NeedleDefects.NeedleOK, pad.NeedleDefect);
                // PadRow1 is the pad's top row in the image: frame row 34 plus the origin 36.
                Assert.Equal(36 + 34, pad.PadRow1, 1.0);
                NeedleLocation mark = Assert.Single(pad.NeedleLocs);
                Assert.Equal(36 + 54, mark.Row, 0.7);
                Assert.Equal(36 + 50, mark.Column, 0.7);
                Assert.InRange(mark.RowOffset, 12, 18);
                pad = Assert.Single(Assert.Single(two.SitesResults).SiteInnerResults);
                Assert.Equal(NeedleDefects.MultiNeedle, pad.NeedleDefect);
                Assert.Equal(2, pad.NeedleLocs.Count);
            }
        }

        /// <summary>Marks are looked for in the pad itself: the background in the corners of a round pad's box (inside the mark threshold) is no mark.</summary>
        [OpenCvFact]
        public void NeedleRegion_RoundPad_CountsOnlyTheMarksOnThePad()
        {
            var views = new List<SiteInfoInCameraView> { new SiteInfoInCameraView { NeedleType = NeedleMarks.NeedleAndInspect } };
            (double, double, double, int) Mark(double row, double col) => (36 + row, 36 + col, 4, 60);
            // Each call initialises a fresh tool and returns the single pad result for site 1,
            // drawn at (36, 36) with the given marks.
            NeedleResult Pad(params (double, double, double, int)[] marks)
            {
                using (var tool = Ready(new InspectDefectPro()))
                    return Assert.Single(Assert.Single(tool.GetImageResultPro(TestProduct.SiteImage(1, (36, 36), marks), 1, views, 0, 0, 0, 0).SitesResults).SiteInnerResults);
            }

            // With no mark drawn, the round pad reports NoNeedle.
            Assert.Equal(NeedleDefects.NoNeedle, Pad().NeedleDefect);
            NeedleResult one = Pad(Mark(50, 50));
            Assert.Equal(NeedleDefects.NeedleOK, one.NeedleDefect);
            Assert.Equal(36 + 50, Assert.Single(one.NeedleLocs).Row, 0.7);
            Assert.InRange(one.NeedleLocs[0].NeedleArea, 30, 60);
            NeedleResult two = Pad(Mark(44, 44), Mark(56, 56));
            Assert.Equal(NeedleDefects.MultiNeedle, two.NeedleDefect);
            Assert.Equal(2, two.NeedleLocs.Count);
            // The mark's centre at frame (30, 50) is 20 rows above the pad's centre at (50, 50).
            // With radius 4 it reaches past the circle's top at row 28, and it is expected to be
            // reported as NeedleOffset.
            NeedleResult edge = Pad(Mark(30, 50));
            Assert.Equal(NeedleDefects.NeedleOffset, edge.NeedleDefect);
            Assert.InRange(Assert.Single(edge.NeedleLocs).Column, 36 + 49, 36 + 51);
        }

        [OpenCvFact]
        public void Stream_RaisesOneEventPerImage_WithTheDirectResults()
        {
            // Pairs of (site, bytes): a good site 0, a spotted site 0 and a spotted site 1.
            var images = new[] { (0, TestProduct.SiteBytes(0, At)), (0, TestProduct.SiteBytes(0, At, TestProduct.Spot(At.Row, At.Col))), (1, TestProduct.SiteBytes(1, At, TestProduct.Spot(At.Row, At.Col))) };
            var events = new ConcurrentQueue<ImageResult>();
            // With two worker threads the events may arrive in any order, hence the concurrent
            // queue and the lookup by image index below.
            var stream = new ProcThreads { ThreadCount = 2 };
            stream.ImageProcDoneEvent += events.Enqueue;
            Assert.True(stream.Start(TestProduct.Id, TestProduct.Sites));
            for (int i = 0; i < images.Length; i++)
                stream.AddImg(new InspectData { imageData = images[i].Item2, imageIndex = i, sitesNum = 2, siteIndex = images[i].Item1, imageWidth = TestProduct.ImageSize, imageHeight = TestProduct.ImageSize });
            // Waits for one event per image, then pauses briefly so that any extra event would
            // still show in the count.
            Assert.True(SpinWait.SpinUntil(() => events.Count >= images.Length, TimeSpan.FromMinutes(3)));
            Thread.Sleep(300);
            stream.Stop();
            Assert.Equal(images.Length, events.Count);
            var results = events.ToDictionary(r => r.ImgIndex);

            using (var tool = Ready(new InspectDefectPro()))
                for (int i = 0; i < images.Length; i++)
                {
                    // The same bytes inspected directly must give the same defect counts and
                    // columns, per site, as the streamed result.
                    ImageResult direct = tool.GetImageResultPro(images[i].Item2, i, 2, images[i].Item1, 0, 0, 0, 0, null, TestProduct.ImageSize, TestProduct.ImageSize);
                    Assert.Equal(images[i].Item1, results[i].SiteIndex);
                    Assert.Equal(direct.SitesResults.Select(s => s.DefectNGResults.Count), results[i].SitesResults.Select(s => s.DefectNGResults.Count));
                    Assert.Equal(direct.SitesResults.SelectMany(s => s.DefectNGResults).Select(d => d.XReal), results[i].SitesResults.SelectMany(s => s.DefectNGResults).Select(d => d.XReal));
                }
            // Ordered by image index: the good image has no defect and each spotted image has one.
            Assert.Equal(new[] { 0, 1, 1 }, results.OrderBy(r => r.Key).Select(r => r.Value.SitesResults.Sum(s => s.DefectNGResults.Count)));
        }

        /// <summary>A die region whose mask file is missing (null) is skipped; the others keep their indices.</summary>
        [OpenCvFact]
        public void ReadSiteRegionModel_ANullDieRegion_KeepsTheOthers()
        {
            using (var tool = Ready(new InspectDefect()))
            {
                // Region 0 is set to null, as a region whose mask file is missing would be.
                var regions = tool.fullRegions[0].Select((r, i) => i == 0 ? null : r).ToList();
                List<RegionModel> site = tool.ReadSiteRegionModel(new HImage(Path.Combine(TestProduct.DieDir, "model.bmp")), regions, Pos.Site_1, out _, out List<RegionModel> needles);
                // The remaining regions keep their indices 1, 2 and 3 rather than being renumbered
                // from 0, and both pad regions also come back as needle regions.
                Assert.Equal(new[] { 1, 2, 3 }, site.Select(r => r.RegionModelIndex));
                Assert.Equal(2, needles.Count);
            }
        }

        [OpenCvFact]
        public void UpdateDieModel_AppliesChangedThresholds()
        {
            using (var tool = Ready(new InspectDefectPro()))
            {
                RegionInfo region = AppCfg.Instance.Cfg.GetProduct(TestProduct.Id).DieRegionInfos[0][0];
                // The spot's grey of 230 on a background of 70 differs by 160, under the new delta
                // of 240, so no defect is expected once UpdateDieModel applies the change.
                region.BrightGrayDelta = 240;

                Assert.True(tool.UpdateDieModel(0));
                ImageResult bad = tool.GetImageResult(TestProduct.SiteImage(0, At, TestProduct.Spot(At.Row, At.Col)), 0);

                Assert.Empty(Assert.Single(bad.SitesResults).DefectNGResults);
            }
        }

        [OpenCvFact]
        public void PostProcImageResult_TwoPreDefectsOnTheDie_MakeEverySiteNG()
        {
            RegionInfo region = AppCfg.Instance.Cfg.GetProduct(TestProduct.Id).DieRegionInfos[0][0];
            // With these settings each spot alone is expected to leave its site OK (NGType 0).
            // Once PostProcImageResult sees two across the die, every site is expected to turn NG.
            region.JudgeStandard = 3;
            region.MinDefectAreaUm = 100000; // each spot alone is only a pre-defect
            region.OneRegionMinDefectsNum = 2;
            using (var tool = Ready(new InspectDefectPro()))
            {
                List<ImageResult> results = Enumerable.Range(0, 2).Select(s =>
                    tool.GetImageResultPro(TestProduct.SiteImage(s, At, TestProduct.Spot(At.Row, At.Col)), s, null, machineID: 0, triggerNum: 0, productID: 0, needleType: 0)).ToList();
                Assert.All(results, r => Assert.Equal(0, r.SitesResults[0].LocationResult.NGType));

                // A result list that still holds a null site result is refused with a non-empty
                // error.
                var unfinished = new List<ImageResult> { results[0], null };
                Assert.False(tool.PostProcImageResult(ref unfinished, 2, 0, out string err));
                Assert.NotEmpty(err);
                Assert.True(tool.PostProcImageResult(ref results, 2, 0, out _));

                Assert.All(results, r => Assert.Equal(1, r.SitesResults[0].LocationResult.NGType));
                Assert.All(results, r => Assert.True(r.SitesResults[0].IsPreDefect));
                // Site 1's pre-defect keeps the spot's column: origin 35.75 plus 50.
                Assert.Equal(At.Col + 50, Assert.Single(results[1].SitesResults[0].PreDefectNGResults).XReal, 1.0);
            }
        }

        [OpenCvFact]
        public void Init_WithoutTheDieModelImage_FailsWithItsMessage()
        {
            // Build moves the global root to a new folder, so the files deleted here are not the
            // fixture's; Dispose restores the root afterwards.
            TestProduct.Build();
            File.Delete(Path.Combine(TestProduct.DieDir, "model.bmp"));

            using (var tool = new InspectDefect())
            {
                Assert.False(tool.Init(TestProduct.Id, TestProduct.Sites, out string msg));
                Assert.Equal("完整Die图片不存在", msg);
                Assert.False(tool.IsInit);
                // A mask file that is not a valid region must also make Init fail.
                File.WriteAllText(Path.Combine(TestProduct.DieDir, "region_0.tif"), "not a mask");
                Assert.False(tool.Init(TestProduct.Id, TestProduct.Sites, out _));
            }
            // With the bad mask removed, RegionSegment.Init must succeed from a thread-pool thread
            // within 10 seconds, even though the die image is still missing.
            File.Delete(Path.Combine(TestProduct.DieDir, "region_0.tif"));
            Assert.True(Task.Run(() => RegionSegment.Init(TestProduct.Id)).Wait(10000)); // from another thread
        }

        [OpenCvFact]
        public void TwoDies_EachMatchesItsOwnModels_AnEarlierDieFailingToLoadFailsInit()
        {
            // Builds and trains a second product in a new root, then copies die 0's whole folder
            // tree to Die_1 to make a two-die product.
            TestProduct.Build("TWO-DIES");
            TestProduct.Train(id: "TWO-DIES");
            string die0 = Path.Combine(AppCfg.BasePath, "TWO-DIES", "Die_0");
            foreach (string f in Directory.GetFiles(die0, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(f.Replace("Die_0", "Die_1")));
                File.Copy(f, f.Replace("Die_0", "Die_1"));
            }
            ProductInfo p = AppCfg.Instance.Cfg.GetProduct("TWO-DIES");
            p.DieNum = 2;
            // Die 1 is given the same position and region list objects as die 0.
            p.DiePositions.Add(p.DiePositions[0]);
            p.DieRegionInfos.Add(p.DieRegionInfos[0]);
            File.Copy(Path.Combine(die0, "Pos3", "model.shm"), Path.Combine(die0, "Pos2", "model.shm"), true); // die 0's site 0 model no longer fits die 1's site 0
            using (var tool = new InspectDefect())
            {
                Assert.True(tool.Init("TWO-DIES", TestProduct.Sites, out string msg), msg);
                // Inspecting as die 1 must use die 1's own, intact models to find the spot.
                ImageResult bad = tool.GetImageResult(TestProduct.SiteImage(0, At, TestProduct.Spot(At.Row, At.Col)), 0, dieIndex: 1);
                Assert.Equal(At.Col + 50, Assert.Single(Assert.Single(bad.SitesResults).DefectNGResults).XReal, 0.7);
            }
            // With die 0's image gone, Init is expected to fail, even though all of die 1's files
            // are present.
            File.Delete(Path.Combine(die0, "model.bmp"));

            using (var tool = new InspectDefect())
            {
                Assert.False(tool.Init("TWO-DIES", TestProduct.Sites, out _));
                Assert.False(tool.IsInit);
            }
        }
    }
}
