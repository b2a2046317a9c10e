using HalconDotNet;
using OpenCvSharp;
using Sense.Algorithm.FSI;
using Sense.ProcessImage;
using Xunit;

namespace SenseAlgorithmFSI.Tests
{
    /// <summary>SpliceImagePlus is a singleton: these tests run one after the other and apart from the splice screen's (same collection).</summary>
    [Collection("AppCfg")]
    public class SpliceTests
    {
        const int W = 1000, H = 700, TW = 600, TH = 420;

        static HImage Tile(Mat m, int r, int c)
        {
            using var t = new Mat(m, new Rect(c, r, TW, TH)).Clone();
            t.GetArray(out byte[] b);
            return HalconTypeHelper.Bytes2HImage(b, TW, TH);
        }

        /// <summary>Starts splicing the four tiles at rows 0/280 and columns 0/400 (200 columns and 140 rows overlap).</summary>
        static SpliceImagePlus Start(Mat m, out string err)
        {
            var sp = SpliceImagePlus.Instance;
            sp.ModelSizeWidth = 180;
            sp.ModelSizeHeight = 120;
            Assert.False(sp.SpliceImages(new[] { Tile(m, 0, 0), Tile(m, 0, 400), Tile(m, 280, 0), Tile(m, 280, 400) }, 2, 2, out err)); // the job runs on its own threads
            return sp;
        }

        static SpliceImagePlus Splice(Mat m) => Wait(Start(m, out string err), err);

        static SpliceImagePlus Wait(SpliceImagePlus sp, string err)
        {
            Assert.Equal("", err);
            for (int i = 0; i < 1200 && !sp.SpliceDone; i++) Thread.Sleep(100);
            Assert.True(sp.SpliceDone);
            return sp;
        }

        static void AssertSplicedInto(SpliceImagePlus sp, Mat m)
        {
            Assert.True(sp.SpliceSuccess, sp.SpliceErrorMessage);
            byte[] bytes = sp.GetBytes(out int w, out int h);
            Assert.Equal((m.Cols - 18, m.Rows - 18), (w, h)); // each join trims CropSize: 5 px top/left, 4 px bottom/right
            using var got = new Mat(h, w, MatType.CV_8UC1);
            using var expected = new Mat(m, new Rect(10, 10, w, h));
            using var diff = new Mat();
            got.SetArray(bytes);
            Cv2.Absdiff(got, expected, diff);
            Assert.Equal(0, Cv2.CountNonZero(diff)); // pixels that differ from the image
        }

        static void DrawBoxes(Mat m, int count, int min, int max)
        {
            var rnd = new Random(7);
            for (int i = 0; i < count; i++)
                Cv2.Rectangle(m, new Rect(rnd.Next(m.Cols - max), rnd.Next(m.Rows - max), rnd.Next(min, max), rnd.Next(min, max)), Scalar.All(rnd.Next(80, 250)), -1);
        }

        [OpenCvFact]
        public void SpliceImages_JoinsFourOverlappingTilesBackIntoTheImage()
        {
            using var m = new Mat(H, W, MatType.CV_8UC1, Scalar.All(30));
            DrawBoxes(m, 150, 25, 60);
            using var earlier = (m + Scalar.All(20)).ToMat();
            SpliceImagePlus.Instance.RowNum = 3; // left by a job of three rows

            var sp = Start(earlier, out _);
            while (!sp.LineSpliceMgrs.All(l => l.SpliceDone)) Thread.Sleep(1); // the earlier job now joins its rows

            AssertSplicedInto(Splice(m), m);
        }

        /// <summary>The splice screen's 拼接测试: four 4096x3072 camera tiles as bytes, the default model strips (500 and 250 px); the rows are
        /// about 7000 px wide, so the vertical join's model strip is too.</summary>
        [OpenCvFact]
        public void SpliceImages_JoinsFourCameraTilesBackIntoTheDie()
        {
            using var m = new Mat(5400, 7000, MatType.CV_8UC1, Scalar.All(30));
            DrawBoxes(m, 3000, 25, 60);
            var tiles = new[] { (0, 0), (0, 7000 - 4096), (5400 - 3072, 0), (5400 - 3072, 7000 - 4096) }.Select(p =>
            {
                using var t = new Mat(m, new Rect(p.Item2, p.Item1, 4096, 3072)).Clone();
                t.GetArray(out byte[] b);
                return b;
            }).ToList();

            var sp = SpliceImagePlus.Instance;
            Assert.False(sp.SpliceImages(tiles, 2, 2, out string err));

            AssertSplicedInto(Wait(sp, err), m);
        }

        [OpenCvFact]
        public void SpliceImages_FailsWhenTheTilesHaveNothingToMatch()
        {
            using var m = new Mat(H, W, MatType.CV_8UC1, Scalar.All(90));
            SpliceImagePlus.Instance.SpliceDone = SpliceImagePlus.Instance.SpliceSuccess = true; // as a job that succeeded leaves them

            var sp = Splice(m);

            Assert.False(sp.SpliceSuccess);
            Assert.Equal("单行拼接失败!", sp.SpliceErrorMessage);
            Assert.Null(sp.GetBytes(out _, out _));
        }

        /// <summary>The older 3x3 splice, its sizes scaled to 600x420 tiles cut from one image where its search regions look for the
        /// neighbours: init with no templates yet builds them from the crop folder (a later init reads them back); the nine tiles
        /// splice back into the image (less its first row and column, where the die crop starts); a local splice returns the file
        /// it saved; other counts are refused, without an exception.</summary>
        [OpenCvFact]
        public void SpliceImage_InitBuildsTheTemplatesFromTheCropFolder_AndSplicesNineImages()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            SpliceImage.nineCropedImagesPath = Path.Combine(dir, "Crop");
            SpliceImage.spliceModelPath = Path.Combine(dir, "Splice");
            SpliceImage.dieSavePath = Path.Combine(dir, "FullDie");
            (SpliceImage.cropWidth, SpliceImage.cropHeight, SpliceImage.overlapCol, SpliceImage.overlapRow) = (TW, TH, 100, 60);
            Directory.CreateDirectory(SpliceImage.nineCropedImagesPath);
            using var m = new Mat(790, 1160, MatType.CV_8UC1, Scalar.All(30));
            DrawBoxes(m, 60, 60, 120);
            int[] rows = { 0, 80, 370 }, cols = { 0, 130, 560 }; // the first step is the shorter, as in the search regions
            var tiles = Enumerable.Range(0, 9).Select(i => Tile(m, rows[i / 3], cols[i % 3])).ToArray();
            for (int i = 0; i < 9; i++) tiles[i].WriteImage("bmp", 0, Path.Combine(SpliceImage.nineCropedImagesPath, i + 1 + ".bmp"));
            var splice = new SpliceImage();

            Assert.True(splice.init("", out string info), info);
            Assert.True(File.Exists(Path.Combine(SpliceImage.spliceModelPath, "1_2shape.shm")));
            using HImage full = splice.SpliceNineImages(tiles);
            full.GetImageSize(out int w, out int h);
            Assert.True(Math.Abs(w - m.Cols) <= 2 && Math.Abs(h - m.Rows) <= 2, $"{w} x {h}");
            using var got = new Mat(h, w, MatType.CV_8UC1);
            got.SetArray(HalconTypeHelper.HImage2Bytes(full));
            var r = new Rect(0, 0, Math.Min(w, m.Cols - 1), Math.Min(h, m.Rows - 1));
            Assert.InRange(Cv2.Norm(new Mat(got, r), new Mat(m, r + new Point(1, 1)), NormTypes.L1) / r.Width / r.Height, 0, 1); // mean gray difference (1.7 with tile 1 unplaced)
            Assert.True(splice.init("", out info), info);
            using (var saved = Cv2.ImRead(splice.SpliceNineImagesLocal(SpliceImage.nineCropedImagesPath, 0, 0), ImreadModes.Unchanged))
                Assert.Equal(new Size(w, h), saved.Size()); // the path returned names the die image saved
            File.Delete(Path.Combine(SpliceImage.nineCropedImagesPath, "9.bmp"));
            Assert.Equal("", splice.SpliceNineImagesLocal(SpliceImage.nineCropedImagesPath, 0, 0)); // not nine images: nothing spliced
            Assert.Equal(new byte[SpliceImage.dieWidth * SpliceImage.dieHeight], splice.SpliceNineImagesOnline(new List<byte[]> { new byte[0] }, 0, 0));
            Directory.Delete(dir, true);
        }
    }
}
