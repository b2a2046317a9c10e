/*
 * Writes five identical lens files with a radial term K1 and a tangential term P1, then draws a
 * grid bent by that same model and checks that ImageCorrection straightens it. A lens index beyond
 * the files must be refused, and a folder without lens files must fail Init with a message naming
 * index 0.
 */
using OpenCvSharp;
using Sense.Algorithm.FSI;
using Xunit;

namespace SenseAlgorithmFSI.Tests
{
    public class ImageCorrectionTests
    {
        const int W = 640, H = 480;
        /// <summary>
        /// Focal length and principal point in pixels; 319.5 and 239.5 are the centres of a 640 x
        /// 480 frame.
        /// </summary>
        const double F = 500, Cx = 319.5, Cy = 239.5, K1 = 0.3, P1 = 0.005;
        readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        /// <summary>Where the lens puts an ideal pixel (the model the README's .cal file describes), in 1/16 pixels.</summary>
        static Point Distort(double row, double col)
        {
            // Normalised coordinates about the centre, where k = 1 + K1 r². For example, at row
            // 239.5 and column 569.5: x = 0.5, y = 0, r² = 0.25, k = 1.075, giving column 588.25
            // and, through P1, row 240.125.
            double x = (col - Cx) / F, y = (row - Cy) / F, r2 = x * x + y * y, k = 1 + K1 * r2;
            // Scaled by 16 because Polylines below is given shift 4, meaning four fractional bits
            // and hence sub-pixel line positions.
            return new Point((int)Math.Round(16 * ((x * k + 2 * P1 * x * y) * F + Cx)), (int)Math.Round(16 * ((y * k + P1 * (r2 + 2 * y * y)) * F + Cy)));
        }

        /// <summary>Mean column of the bright pixels near column x0 in each row of rows, the largest distance from x0.</summary>
        static double Bend(Mat img, int x0, IEnumerable<int> rows, int half) => rows.Max(r =>
        {
            double s = 0, n = 0;
            // Intensity-weighted centroid over columns x0 ± half in row r; its distance from x0
            // measures how far the vertical line has bent there.
            for (int c = x0 - half; c <= x0 + half; c++) { double v = img.At<byte>(r, c); s += v * c; n += v; }
            return Math.Abs(s / n - x0);
        });

        [OpenCvFact]
        public void CorrectImageData_StraightensAGridBentByTheLens()
        {
            Directory.CreateDirectory(dir);
            for (int i = 0; i < 5; i++)
                File.WriteAllText(Path.Combine(dir, $"lens_{i}.cal"), $"# lens {i}\nWidth 640\nHeight 480\nFx 500\nFy 500\nCx 319.5\nCy 239.5\nK1 {K1}\nP1 {P1}\n");
            using var bent = new Mat(H, W, MatType.CV_8UC1, Scalar.All(0));
            for (int x = 80; x < W; x += 80) Cv2.Polylines(bent, new[] { Enumerable.Range(0, H).Select(r => Distort(r, x)) }, false, Scalar.All(255), 3, LineTypes.AntiAlias, 4);
            for (int y = 60; y < H; y += 90) Cv2.Polylines(bent, new[] { Enumerable.Range(0, W).Select(c => Distort(y, c)) }, false, Scalar.All(255), 3, LineTypes.AntiAlias, 4);
            bent.GetArray(out byte[] bytes);

            var corr = new ImageCorrection { CameraParmDir = dir };
            Assert.True(corr.Init(out _));
            Assert.True(corr.CorrectImageData(bytes, 3, out byte[] outBytes, out _, W, H));
            Assert.False(corr.CorrectImageData(bytes, 5, out _, out _, W, H)); // lenses 0 to 4 only

            using var straight = Mat.FromPixelData(H, W, MatType.CV_8UC1, outBytes);
            // Keeps rows 11 to 79 past each horizontal grid line, so the crossing lines do not
            // pull the weighted column.
            var rows = Enumerable.Range(40, 400).Where(r => (r - 60) % 90 is > 10 and < 80);
            // Before correction the drawn lines must bend by more than 10 px, otherwise the
            // straightness check would prove nothing.
            Assert.True(Bend(bent, 80, rows, 30) > 10);
            foreach (int x in new[] { 80, 240, 400, 560 }) Assert.True(Bend(straight, x, rows, 10) < 1, "column " + x);
        }

        [Fact]
        public void Init_FailsWhenALensFileIsMissing()
        {
            var corr = new ImageCorrection { CameraParmDir = dir };
            // This instance's dir is a new path that is never created, so lens 0 is the first file
            // not found.
            Assert.False(corr.Init(out string msg));
            Assert.Contains("第0个", msg);
            // The uninitialized tool returns an image that is not initialized rather than
            // throwing.
            Assert.False(corr.CorrectHImage(new HalconDotNet.HImage(), 0).IsInitialized());
        }
    }
}
