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

        /// <summary>Splices the four tiles at rows 0/280 and columns 0/400 (200 columns and 140 rows overlap) and waits for the job.</summary>
        static SpliceImagePlus Splice(Mat m)
        {
            var sp = SpliceImagePlus.Instance;
            sp.ModelSizeWidth = 180;
            sp.ModelSizeHeight = 120;
            Assert.False(sp.SpliceImages(new[] { Tile(m, 0, 0), Tile(m, 0, 400), Tile(m, 280, 0), Tile(m, 280, 400) }, 2, 2, out string err)); // the job runs on its own threads
            Assert.Equal("", err);
            for (int i = 0; i < 1200 && !sp.SpliceDone; i++) Thread.Sleep(100);
            Assert.True(sp.SpliceDone);
            return sp;
        }

        [OpenCvFact]
        public void SpliceImages_JoinsFourOverlappingTilesBackIntoTheImage()
        {
            using var m = new Mat(H, W, MatType.CV_8UC1, Scalar.All(30));
            var rnd = new Random(7);
            for (int i = 0; i < 150; i++)
                Cv2.Rectangle(m, new Rect(rnd.Next(W - 60), rnd.Next(H - 60), rnd.Next(25, 60), rnd.Next(25, 60)), Scalar.All(rnd.Next(80, 250)), -1);

            var sp = Splice(m);

            Assert.True(sp.SpliceSuccess, sp.SpliceErrorMessage);
            byte[] bytes = sp.GetBytes(out int w, out int h);
            Assert.Equal((W - 18, H - 18), (w, h)); // each join trims CropSize: 5 px top/left, 4 px bottom/right
            using var expected = new Mat(m, new Rect(10, 10, w, h)).Clone();
            expected.GetArray(out byte[] e);
            Assert.Equal(e, bytes);
        }

        [OpenCvFact]
        public void SpliceImages_FailsWhenTheTilesHaveNothingToMatch()
        {
            using var m = new Mat(H, W, MatType.CV_8UC1, Scalar.All(90));

            var sp = Splice(m);

            Assert.False(sp.SpliceSuccess);
            Assert.Equal("单行拼接失败!", sp.SpliceErrorMessage);
            Assert.Null(sp.GetBytes(out _, out _));
        }
    }
}
