using OpenCvSharp;
using Sense.Algorithm.FSI;
using Sense.Algorithm.FSI.UI;
using Sense.ProcessImage;
using Xunit;

namespace SenseAlgorithmFSI.Tests
{
    /// <summary>The 拼接完整die screen's own splice step (tiles overlapping by more than the default template strips).</summary>
    [Collection("AppCfg")]
    public class PanelSplicingTests : IDisposable
    {
        const string LedType = "3a09fa8a-b688-8a1d-f4e2-ea5b339dd0cc";
        readonly string oldRoot = AppCfg.RootDir;

        public PanelSplicingTests()
        {
            AppCfg.RootDir = "data";
            AppUtil.Answer = m => false;
        }

        public void Dispose()
        {
            AppUtil.Answer = null;
            AppCfg.RootDir = oldRoot;
        }

        [OpenCvFact]
        public void Splice_JoinsFourTileFilesIntoTheFullDie_AndRefusesAWrongCount()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using var die = new Mat(1200, 1800, MatType.CV_8UC1, Scalar.All(30));
            var rnd = new Random(7);
            for (int i = 0; i < 500; i++)
                Cv2.Rectangle(die, new Rect(rnd.Next(1740), rnd.Next(1140), rnd.Next(25, 60), rnd.Next(25, 60)), Scalar.All(rnd.Next(80, 250)), -1);
            var files = new List<string>();
            foreach (var (r, c) in new[] { (0, 0), (0, 600), (400, 0), (400, 600) })
            {
                files.Add(Path.Combine(dir, $"tile_{r}_{c}.bmp"));
                using var tile = new Mat(die, new Rect(c, r, 1200, 800));
                Cv2.ImWrite(files[files.Count - 1], tile);
            }
            var screen = new PanelSplicing(0, LedType);
            Assert.True(screen.InitProduct());

            Assert.False(screen.Splice(files.Take(3).ToList(), 2, 2, out string msg));
            Assert.Contains("需要4张图片", msg);
            Assert.True(screen.Splice(files, 2, 2, out msg), msg);

            SpliceImagePlus.Instance.SplicedImage.GetImageSize(out int w, out int h);
            Assert.Equal((1782, 1182), (w, h)); // each join trims 5 px top/left and 4 px bottom/right
            Assert.False(new PanelSplicing(0, "unknown").InitProduct());
        }
    }
}
