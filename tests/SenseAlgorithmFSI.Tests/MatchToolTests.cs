/*
 * Exercises MatchTool's shape matching, die-type NCC matching, shot-model teaching and die pitch,
 * and the Definition measurement, using synthetic grey scenes drawn with OpenCV and models taught
 * with Halcon. Each scenario first calls NewProduct to register and save product P1, then writes
 * its models under ModelDir, and only then builds and initialises a tool. Initialisation must come
 * after the model files exist. Draw, Scene and Marks place every pattern at a known centre and
 * angle, so the assertions compare matches against exact numbers. The two stream tests run the
 * same matching on worker threads and collect each finished result from an event.
 */
using HalconDotNet;
using OpenCvSharp;
using Sense.Algorithm.FSI;
using Sense.Algorithm.FSI.MulThread;
using Xunit;

namespace SenseAlgorithmFSI.Tests
{
    /// <summary>Location and die-type matching through MatchTool, on drawn scenes; products live in a temp AppCfg.RootDir.</summary>
    [Collection("AppCfg")]
    public class MatchToolTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so this captures the root in use
        /// before the constructor replaces it. Because xUnit builds a new instance for every test,
        /// each test gets its own empty temp root, and Dispose puts back the captured value.
        /// </summary>
        readonly string oldRoot = AppCfg.RootDir;
        public MatchToolTests() => AppCfg.RootDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        public void Dispose() => AppCfg.RootDir = oldRoot;

        /// <summary>Cross with a marker square (kind 0) or ring with a bar (kind 1), centre (r, c), turned by a rad (counter-clockwise on screen).</summary>
        static void Draw(Mat img, double r, double c, double a, int kind = 0, double size = 1)
        {
            // P rotates the offset (dr, dc) by a and scales it by size. It then multiplies by 16
            // because the drawing calls pass shift 4, which gives four fractional bits, so
            // fractional centres such as 812.3 keep sub-pixel precision.
            double cs = Math.Cos(a), sn = Math.Sin(a);
            Point P(double dr, double dc) => new Point((int)Math.Round((c + (sn * dr + cs * dc) * size) * 16), (int)Math.Round((r + (cs * dr - sn * dc) * size) * 16));
            void Box(double r1, double c1, double r2, double c2) => Cv2.FillConvexPoly(img, new[] { P(r1, c1), P(r1, c2), P(r2, c2), P(r2, c1) }, Scalar.All(190), LineTypes.AntiAlias, 4);
            // The bars are 180×36 and 36×140, so the cross alone looks the same after a half turn.
            // The 25×25 square in one quadrant makes its angle unique over a full turn.
            if (kind == 0) { Box(-90, -18, 90, 18); Box(-18, -70, 18, 70); Box(-60, 35, -35, 60); }
            else { Cv2.Circle(img, P(0, 0), (int)(75 * size * 16), Scalar.All(190), (int)(16 * size), LineTypes.AntiAlias, 4); Box(-12, -50, 12, 50); }
        }

        /// <summary>Gray 8-bit scene: clutter rings (none near a pattern), the patterns (r, c, angle, kind), Gaussian noise.</summary>
        static byte[] Scene(int w, int h, int seed, double size, params (double R, double C, double A, int Kind)[] patterns)
        {
            // The 60 background, the noise added through a signed 16-bit copy and the conversion
            // back to 8 bits keep every pixel within 0..255 without wrapping.
            using (var m = new Mat(h, w, MatType.CV_8UC1, Scalar.All(60)))
            using (var n = new Mat(h, w, MatType.CV_16SC1))
            using (var m16 = new Mat())
            {
                var rng = new Random(seed);
                for (int i = 0; i < 20; i++)
                {
                    int x = rng.Next(w), y = rng.Next(h), r = rng.Next(10, 40), g = rng.Next(80, 200), t = rng.Next(2, 5);
                    // A ring is dropped only if, for some pattern, it lies within 130·size + r in
                    // both rows and columns. With no patterns All is true, so all 20 rings are
                    // drawn.
                    if (patterns.All(p => Math.Abs(p.R - y) > 130 * size + r || Math.Abs(p.C - x) > 130 * size + r)) Cv2.Circle(m, new Point(x, y), r, Scalar.All(g), t);
                }
                foreach (var p in patterns) Draw(m, p.R, p.C, p.A, p.Kind, size);
                Cv2.Randn(n, Scalar.All(0), Scalar.All(8));
                m.ConvertTo(m16, MatType.CV_16SC1); Cv2.Add(m16, n, m16); m16.ConvertTo(m, MatType.CV_8UC1);
                // The returned buffer is row-major, w·h bytes long, which is the layout the
                // DataInfo and Halcon conversions below are given.
                m.GetArray(out byte[] data);
                return data;
            }
        }

        /// <summary>
        /// Each die receives positions PositionInfo entries numbered from 1. The product is added
        /// to the shared configuration and saved, so a later InitProduct("P1") can find it.
        /// </summary>
        static ProductInfo NewProduct(int dieNum, int positions)
        {
            var p = new ProductInfo { id = "P1", DieNum = dieNum, DieRate = 0.25 };
            for (int d = 0; d < dieNum; d++) p.DiePositions.Add(Enumerable.Range(1, positions).Select(i => new PositionInfo { id = i }).ToList());
            AppCfg.Instance.Cfg.products.Add(p);
            Assert.True(AppCfg.Instance.SaveCfg(false));
            return p;
        }

        static string ModelDir(params string[] parts)
        {
            // Every model path is BasePath/P1/parts…, which is resolved under the temp root that
            // the constructor set.
            string dir = Path.Combine(new[] { AppCfg.BasePath, "P1" }.Concat(parts).ToArray());
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Pos1: shape model from the image inside a rectangle; Pos2: shape model from the cross outline (XLD); both taught at (700, 1000).
        /// Die_1 Pos1: the Pos1 model taught at (300, 400).</summary>
        static MatchTool ShapeProduct()
        {
            ProductInfo p = NewProduct(2, 2);
            p.GetPos(1).ModelRow = 700; p.GetPos(1).ModelCol = 1000;
            p.GetPos(1, 1).ModelRow = 300; p.GetPos(1, 1).ModelCol = 400;
            HImage reference = HalconTypeHelper.Bytes2HImage(Scene(2048, 1536, 1, 1, (700, 1000, 0, 0)), 2048, 1536);
            var rect = new HRegion();
            rect.GenRectangle1(600, 900, 800, 1100);
            // The rectangle spans rows 600..800 and columns 900..1100, so it encloses the whole
            // cross and marker drawn at (700, 1000). The angle range is a full turn.
            HShapeModel fromImage = reference.ReduceDomain(rect).CreateShapeModel("auto", 0, 2 * Math.PI, "auto", "auto", "use_polarity", "auto", "auto");
            fromImage.WriteShapeModel(Path.Combine(ModelDir("Die_0", "Pos1"), "model.shm"));
            fromImage.WriteShapeModel(Path.Combine(ModelDir("Die_1", "Pos1"), "model.shm"));
            var outline = new HXLDCont();
            // The polygon traces the cross outline at (700, 1000): ±90 rows, ±70 columns and a bar
            // half-width of 18. It has no marker square, so this model is symmetric, and it is
            // closed by repeating its first point.
            outline.GenContourPolygonXld(new HTuple(610.0, 610, 682, 682, 718, 718, 790, 790, 718, 718, 682, 682, 610), new HTuple(982.0, 1018, 1018, 1070, 1070, 1018, 1018, 982, 982, 930, 930, 982, 982));
            outline.CreateShapeModelXld("auto", 0, 2 * Math.PI, "auto", "auto", "ignore_local_polarity", 5).WriteShapeModel(Path.Combine(ModelDir("Die_0", "Pos2"), "model.shm"));
            var tool = new MatchTool();
            // InitProduct runs last because it must see the model files written above.
            Assert.True(tool.InitProduct("P1"));
            return tool;
        }

        [OpenCvFact]
        public void FindShapeModel_SavedModels_LocateTheMovedAndTurnedPattern()
        {
            MatchTool tool = ShapeProduct();
            // The moved pattern is turned 0.1234 rad, which is 7.07°, and it lies about 419 px
            // from the (700, 1000) teach point. The second pattern sits exactly on die 1's teach
            // point (300, 400) and is about 721 px from (700, 1000).
            var image = new DataInfo { Image = Scene(2048, 1536, 2, 1, (812.3, 1403.7, 0.1234, 0), (300, 400, -0.05, 0)), Width = 2048, Height = 1536 };

            MatchResult nearest = tool.FindShapeModel(image, Pos.Pattern, true);
            MatchResult nearestOfDie1 = tool.FindShapeModel(image, Pos.Pattern, true, 1);
            MatchResult all = tool.FindShapeModel(image, Pos.Site_1, false);
            MatchResult rgb;
            using (var gray = new Mat(1536, 2048, MatType.CV_8UC1)) using (var bgr = new Mat())
            {
                gray.SetArray(image.Image); Cv2.CvtColor(gray, bgr, ColorConversionCodes.GRAY2BGR); bgr.GetArray(out Vec3b[] px);
                // The grey scene is expanded into interleaved three-byte pixels. This checks that
                // the RGB input path finds the same centre to within 0.1 px.
                rgb = tool.FindShapeModel(new DataInfo { Image = px.SelectMany(v => new[] { v.Item0, v.Item1, v.Item2 }).ToArray(), Width = 2048, Height = 1536, channels = ImageType.RGB }, Pos.Pattern, true);
            }

            Assert.True(nearest.IsSuccess, nearest.ErrMsg);
            MatchCenter m = Assert.Single(nearest.centers);
            Assert.InRange(m.X, 1402.7, 1404.7);
            Assert.InRange(m.Y, 811.3, 813.3);
            // The window is the drawn 7.07° ± 1°.
            Assert.InRange(m.Angle * 180 / Math.PI, 6.07, 8.07);
            Assert.Equal(m.X, Assert.Single(rgb.centers).X, 0.1);
            Assert.InRange(Assert.Single(nearestOfDie1.centers).X, 399, 401); // nearest to die 1's own taught position
            Assert.Equal(2, all.centers.Count);
            MatchCenter other = all.centers.Single(c => c.X < 1000);
            Assert.InRange(other.X, 399, 401);
            Assert.InRange(other.Y, 299, 301);
            // -0.05 rad is -2.86°, and the window is ±1° around it.
            Assert.InRange(other.Angle * 180 / Math.PI, -3.86, -1.86);
        }

        [OpenCvFact]
        public void UnknownProductOrLockHeldElsewhere_InitAndMatchReportFailure()
        {
            MatchTool tool = ShapeProduct();
            // The private lock is taken from another thread so that the tool meets contention it
            // cannot resolve.
            var rwlock = (ReaderWriterLock)typeof(MatchTool).GetField("_rwlock", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(tool);
            T WhileHeld<T>(bool writer, Func<T> call)
            {
                using (var held = new ManualResetEventSlim()) using (var done = new ManualResetEventSlim())
                {
                    // ReaderWriterLock ownership belongs to a thread, so the same thread that
                    // acquired the lock must release it. The thread holds the lock until done is
                    // set, and held guarantees the lock is taken before call runs.
                    var t = new Thread(() => { if (writer) rwlock.AcquireWriterLock(-1); else rwlock.AcquireReaderLock(-1); held.Set(); done.Wait(); rwlock.ReleaseLock(); });
                    t.Start(); held.Wait();
                    // The finally block frees the lock and joins the thread even if call throws,
                    // so later asserts do not run against a held lock.
                    try { return call(); } finally { done.Set(); t.Join(); }
                }
            }

            // With a reader lock held elsewhere InitProduct is expected to fail. With a writer
            // lock held, matching is expected to return error code 3.
            Assert.False(WhileHeld(false, () => tool.InitProduct("P1")));
            Assert.Equal(3, WhileHeld(true, () => tool.FindShapeModelHimage(new HImage("byte", 64, 64), Pos.Pattern, true)).ErrCode);
            Assert.False(tool.InitProduct("P2"));
            // After a failed init for an unknown product, matching is expected to report error
            // code 1.
            Assert.Equal(1, tool.FindShapeModelHimage(new HImage("byte", 64, 64), Pos.Pattern, true).ErrCode);
        }

        [OpenCvFact]
        public void FindShapeModel_PatternAbsent_GivesNoMatch()
        {
            MatchTool tool = ShapeProduct();

            // Seed 3 with no patterns gives clutter rings and noise only.
            MatchResult r = tool.FindShapeModel(new DataInfo { Image = Scene(2048, 1536, 3, 1), Width = 2048, Height = 1536 }, Pos.Pattern, true);

            Assert.False(r.IsSuccess);
            Assert.Empty(r.centers);
        }

        /// <summary>Die_0 = cross dies, Die_1 = ring dies: NCC models taught from crops zoomed by DieRate, as the model screen does.</summary>
        static void DieTypeProduct()
        {
            ProductInfo p = NewProduct(2, 1);
            // At size 0.8 the scene holds a cross at (200, 200) and a ring at (200, 600).
            HImage reference = HalconTypeHelper.Bytes2HImage(Scene(800, 400, 4, 0.8, (200, 200, 0, 0), (200, 600, 0, 1)), 800, 400);
            for (int type = 0; type < 2; type++)
            {
                // For type t the crop spans columns 100+400t..299+400t, a 200×200 window around
                // one pattern. DieRate 0.25 then zooms it to 50×50.
                HImage crop = reference.CropRectangle1(100, 100 + 400 * type, 299, 299 + 400 * type).ZoomImageFactor(p.DieRate, p.DieRate, "constant");
                // The angle range is -0.39 to +0.40 rad, which covers the small turns that
                // DieScene applies.
                crop.CreateNccModel("auto", -0.39, 0.79, "auto", "use_polarity").WriteNccModel(Path.Combine(ModelDir("Die_" + type), "dieModel.ncm"));
            }
        }

        /// <summary>
        /// These are four 200×200 windows, where Item1 is the left X and Item2 the top Y. Index i
        /// gives column i%2 and row i/2, so the order is top-left, top-right, bottom-left,
        /// bottom-right.
        /// </summary>
        static readonly List<SiteInfoInCameraView> Dies = new[] { (100, 100), (400, 100), (100, 400), (400, 400) }
            .Select((d, i) => new SiteInfoInCameraView { LeftTopPixelX = (ushort)d.Item1, LeftTopPixelY = (ushort)d.Item2, PixelWidth = 200, PixelHeight = 200, DieCol = (ushort)(i % 2), DieRow = (ushort)(i / 2) }).ToList();
        /// <summary>
        /// Each pattern falls in one Dies window. The cross (203, 198) is in window 0, the ring
        /// (197, 502) in window 1, the ring (500, 200) in window 2 and the cross (502, 499) in
        /// window 3, so the expected types are 0, 1, 1, 0.
        /// </summary>
        static byte[] DieScene(int seed) => Scene(800, 800, seed, 0.8, (203, 198, 0.04, 0), (197, 502, -0.03, 1), (500, 200, 0.02, 1), (502, 499, 0, 0));

        [OpenCvFact]
        public void GetDieTypes_TellsTheTwoDrawnDieTypesApart()
        {
            DieTypeProduct();
            var tool = new MatchTool();
            tool.InitProduct("P1");

            MatchResult r = tool.GetDieTypes(DieScene(5), 800, 800, Dies);

            Assert.True(r.IsSuccess, r.ErrMsg);
            Assert.Equal(new[] { 0, 1, 1, 0 }, r.centers.Select(c => c.DieType));
            // Window 1's ring was drawn at X 502 and Y 197, and the ranges allow ±4 px.
            Assert.InRange(r.centers[1].X, 498, 506);
            Assert.InRange(r.centers[1].Y, 193, 201);
        }

        [OpenCvFact]
        public void TypeStream_RaisesItsEventForEachImageAdded()
        {
            DieTypeProduct();
            var stream = new MatchTypeThreads { ThreadCount = 2 };
            var results = new System.Collections.Concurrent.ConcurrentBag<MatchResult>();
            // Results arrive on worker threads, which is why the collection is a ConcurrentBag.
            stream.DieTypeDoneEvent += results.Add;
            Assert.True(stream.Start("P1"));

            // Each image uses a different seed, so its noise and clutter differ, while the dies
            // stay identical.
            for (int i = 0; i < 3; i++) stream.AddType(new DieTypeData { imageData = DieScene(6 + i), imageIndex = i, imageWidth = 800, imageHeight = 800, DieInfos = Dies });
            // The loop polls for up to 30 s. If it times out, the count assert below fails instead
            // of the test hanging.
            var until = DateTime.Now.AddSeconds(30);
            while (results.Count < 3 && DateTime.Now < until) Thread.Sleep(20);
            stream.Stop();
            Assert.True(Sense.Algorithm.FSI.UI.AppStatus.Instance.MatchTool.isInit); // the shared tool outlives the stream

            Assert.Equal(3, results.Count);
            Assert.All(results, r => Assert.Equal(new[] { 0, 1, 1, 0 }, r.centers.Select(c => c.DieType)));
        }

        /// <summary>Crosses (size 0.8) centred at (r, c), turned by a, drawn on a flat background without noise: 1600x1200.</summary>
        static byte[] Marks(params (double R, double C, double A)[] marks)
        {
            using (var m = new Mat(1200, 1600, MatType.CV_8UC1, Scalar.All(60)))
            {
                // A flat background with no clutter or noise keeps the only structure in the image
                // in the marks.
                foreach (var p in marks) Draw(m, p.R, p.C, p.A, 0, 0.8);
                m.GetArray(out byte[] data);
                return data;
            }
        }

        /// <summary>Product P1 with its shot model taught by SetFeature on four identical marks at a pitch of 600 x 450; the tool is returned.</summary>
        static MatchTool ShotProduct(out byte[] image)
        {
            NewProduct(1, 1);
            ModelDir();
            // The marks are 600 columns and 450 rows apart, and these are the pitches that
            // GetDieSize must return.
            image = Marks((300, 400, 0.02), (300, 1000, 0.02), (750, 400, 0.02), (750, 1000, 0.02));
            var tool = new MatchTool();
            tool.InitProduct("P1");
            // The rectangle spans X 340..460 and Y 240..360, which centres it on the mark at row
            // 300, column 400.
            Assert.True(tool.SetFeature(image, 1600, 1200, new System.Drawing.Rectangle(340, 240, 120, 120)));
            Assert.True(File.Exists(Path.Combine(AppCfg.BasePath, "P1", "shotModel.ncm")));
            return tool;
        }

        [OpenCvFact]
        public void SetFeature_TeachesTheShotModel_GetDieSizeGivesThePitch()
        {
            MatchTool tool = ShotProduct(out byte[] image);

            DieSize size = tool.GetDieSize(image, 1600, 1200, -10, 20, 70);

            // Width is expected to equal the column pitch (1000 − 400) and Height the row pitch
            // (750 − 300), each within 1 px.
            Assert.Equal(600, size.Width, 1.0);
            Assert.Equal(450, size.Height, 1.0);
        }

        [OpenCvFact]
        public void SetFeature_OnARectWithNoMark_KeepsTheTaughtShotModel()
        {
            MatchTool tool = ShotProduct(out byte[] image);
            string file = Path.Combine(AppCfg.BasePath, "P1", "shotModel.ncm");
            // The taught file's bytes are kept so they can be compared after the second
            // SetFeature.
            byte[] taught = File.ReadAllBytes(file);

            // plain background; 129 × 129 pixels, so the template turned by 0 needs no mask on any pyramid level
            tool.SetFeature(image, 1600, 1200, new System.Drawing.Rectangle(1300, 500, 128, 128));

            // An identical file and an unchanged pitch show that the rectangle at X 1300..1428, Y
            // 500..628, where no mark is drawn, did not replace the model.
            Assert.Equal(taught, File.ReadAllBytes(file));
            Assert.Equal(600, tool.GetDieSize(image, 1600, 1200, -10, 20, 70).Width, 1.0);
        }

        [OpenCvFact]
        public void ShotStream_RaisesOneEventPerImage_HoldingExactlyItsMarks()
        {
            ShotProduct(out _);
            var frames = new[]
            {
                new (double R, double C, double A)[] { (250, 250, 0.05), (250, 800, -0.03), (250, 1350, 0.08), (850, 250, -0.07), (850, 800, 0), (850, 1350, 0.1) },
                new (double R, double C, double A)[] { (600, 700, -0.04) },
            };
            var stream = new MatchShotThreads { ThreadCount = 2 };
            var results = new System.Collections.Concurrent.ConcurrentBag<MatchResult>();
            stream.ShotDoneEvent += results.Add;
            Assert.True(stream.Start("P1"));

            // Every frame has its own imageIndex, so the two results can come back in either
            // order.
            for (int i = 0; i < frames.Length; i++) stream.AddShotData(new ShotData { imageData = Marks(frames[i]), imageIndex = i, imageWidth = 1600, imageHeight = 1200 });
            var until = DateTime.Now.AddSeconds(30);
            while (results.Count < frames.Length && DateTime.Now < until) Thread.Sleep(20);
            stream.Stop();
            Assert.True(Sense.Algorithm.FSI.UI.AppStatus.Instance.MatchTool.isInit);

            Assert.Equal(frames.Length, results.Count);
            foreach (var f in frames)
                Assert.Single(results, r => r.centers.Count == f.Length && f.All(p => r.centers.Any(c => Math.Abs(c.X - p.C) < 1.5 && Math.Abs(c.Y - p.R) < 1.5)));
        }

        [OpenCvFact]
        public void CalDefinition_ByRegion_MeasuresInsideTheRegionMovedOntoTheMatch()
        {
            ProductInfo p = NewProduct(1, 1);
            byte[] reference = Scene(800, 600, 8, 1, (300, 400, 0, 0));
            HImage refImage = HalconTypeHelper.Bytes2HImage(reference, 800, 600);
            var rect = new HRegion();
            rect.GenRectangle1(200, 300, 400, 500);
            // The model rectangle, rows 200..400 and columns 300..500, encloses the cross at (300,
            // 400). Its angle range reaches +0.40 rad, which covers the 0.1 rad turn below.
            HShapeModel model = refImage.ReduceDomain(rect).CreateShapeModel("auto", -0.39, 0.79, "auto", "auto", "use_polarity", "auto", "auto");
            model.WriteShapeModel(Path.Combine(ModelDir(), "DefinitionModel.shm"));
            // Matching the model on its own reference image gives the reference pose that is
            // stored on the product. The region below is defined relative to that pose.
            refImage.FindShapeModel(model, -0.39, 0.79, 0.7, 1, 0.5, "least_squares", 0, 0.9, out HTuple row, out HTuple col, out HTuple angle, out _);
            p.DefinitionModel.ModelRow = row.D; p.DefinitionModel.ModelCol = col.D; p.DefinitionModel.ModelAngle = angle.D;
            var top = new HRegion();
            top.GenRectangle1(200, 370, 240, 430); // the top end of the cross's upright bar
            top.WriteRegion(Path.Combine(ModelDir(), "DefinitionRegion.tif"));
            // Seed 9 with the cross moved to (380.5, 520.3) and turned 0.1 rad means the
            // measurement is correct only if the region follows the match.
            byte[] moved = Scene(800, 600, 9, 1, (380.5, 520.3, 0.1, 0));
            byte[] blurred;
            // A 9×9 Gaussian with sigma 3 softens the moved image in place, so the pattern stays
            // where it is but its edges weaken.
            using (var m = new Mat(600, 800, MatType.CV_8UC1)) { m.SetArray(moved); Cv2.GaussianBlur(m, m, new Size(9, 9), 3); m.GetArray(out blurred); }

            Assert.True(Definition.Instance.InitData("P1", out string msg), msg);
            Assert.True(Definition.Instance.CalDefinition(reference, 800, 600, out double atReference, true), "reference");
            Assert.True(Definition.Instance.CalDefinition(moved, 800, 600, out double atMoved, true), "moved");
            Assert.True(Definition.Instance.CalDefinition(blurred, 800, 600, out double whenBlurred, true), "blurred");
            // A scene with no cross is expected to fail, because there is no match to move the
            // region onto.
            Assert.False(Definition.Instance.CalDefinition(Scene(800, 600, 10, 1), 800, 600, out _, true));

            // The measurement must be stable under the move and turn to within 10%, yet drop below
            // 60% once the image is blurred.
            Assert.Equal(atReference, atMoved, atReference * 0.1);
            Assert.True(whenBlurred < atMoved * 0.6);
        }
    }
}
