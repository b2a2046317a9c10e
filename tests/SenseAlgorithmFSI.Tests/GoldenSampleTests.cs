/*
 * Trains GoldenSample variation models on the generated TestProduct and checks the outcome along
 * three routes. The first is the API, the second the PanelTrainGolden screen driven through its
 * private fields and handlers, and the third the bulk byte path trained on worker threads. The
 * constructor builds a fresh product root for every test, and Dispose restores the root found
 * before. Each site gets one good image per entry of TestProduct.Shifts, then a last image
 * carrying a spot, which the first pass must judge bad. The .vam files written by the second pass
 * are then used by InspectDefect, or compared byte for byte between routes.
 */
using HalconDotNet;
using System.Windows.Forms;
using Sense.Algorithm.FSI;
using Sense.Algorithm.FSI.UI;
using Xunit;

namespace SenseAlgorithmFSI.Tests
{
    [Collection("AppCfg")]
    public class GoldenSampleTests : IDisposable
    {
        readonly string oldRoot = AppCfg.RootDir;
        /// <summary>
        /// Number of good training images per site, one per shift; index Good itself is the extra
        /// spotted image.
        /// </summary>
        static readonly int Good = TestProduct.Shifts.Length;

        public GoldenSampleTests() => TestProduct.Build();
        public void Dispose() => AppCfg.RootDir = oldRoot;

        /// <summary>The good training images of a site, then one with a spot.</summary>
        static byte[] Training(int site, int k) =>
            k < Good ? TestProduct.SiteBytes(site, TestProduct.Shifts[k]) : TestProduct.SiteBytes(site, TestProduct.Shifts[0], TestProduct.Spot(TestProduct.Shifts[0].Row, TestProduct.Shifts[0].Col));

        static HImage Image(byte[] px) => HalconTypeHelper.Bytes2HImage(px, TestProduct.ImageSize, TestProduct.ImageSize);

        /// <summary>
        /// Path of a site's trained variation model: an empty title keeps it in the die folder
        /// itself, while a title such as "bulk" puts it in a subfolder of that name.
        /// </summary>
        static string VamFile(int site, string title = "") => Path.Combine(TestProduct.DieDir, title, $"{site}2VariationModel.vam");

        [OpenCvFact]
        public void Training_JudgesTheBadCropBad_WritesEverySite_AndInspectionFindsADefect()
        {
            using (var golden = new GoldenSample())
            {
                Assert.True(golden.Init(TestProduct.Id, TestProduct.Sites));
                for (int s = 0; s < TestProduct.Sites; s++)
                {
                    var crops = new List<HImage>();
                    var temps = new List<SiteTempResult>();
                    // k runs up to Good inclusive, so the spotted image is always the last one
                    // added for the site.
                    for (int k = 0; k <= Good; k++)
                    {
                        Assert.True(golden.AddTrainDieGoldenSample(Image(Training(s, k)), k, s, false, out List<SiteTempResult> t, out List<HImage> c));
                        crops.AddRange(c);
                        temps.AddRange(t);
                    }
                    golden.RefreshInspectTool(s);

                    // Crops and temp results were appended in the same order, so index i pairs
                    // each crop with its own result; the Pos value is the site index plus one.
                    var judged = crops.Select((c, i) => golden.JudgeSiteGoodOrBad(c, temps[i], (Pos)(s + 1), out _));

                    // Expected: every good crop passes and only the final, spotted crop fails.
                    Assert.Equal(Enumerable.Repeat(true, Good).Append(false), judged);
                    // The second pass is what writes the .vam file checked on the next line.
                    golden.StartSecondTrain(s);
                    Assert.True(File.Exists(VamFile(s)));
                }
            }

            using (var tool = new InspectDefect())
            {
                Assert.True(tool.Init(TestProduct.Id, TestProduct.Sites, out string msg), msg);
                // Site 1 is drawn at origin (36, 36) with the spot at frame (20, 50), so the
                // defect's column should be 36 + 50.
                ImageResult result = tool.GetImageResult(TestProduct.SiteImage(1, (36, 36), TestProduct.Spot(36, 36)), 1);
                DefectNGResult d = Assert.Single(Assert.Single(result.SitesResults).DefectNGResults);
                Assert.Equal(36 + 50, d.XReal, 0.7);
            }
        }

        /// <summary>PanelTrainGolden driven as a user does (images added, 第一次训练, 第二次训练) while the other site has no template yet;
        /// before the second pass the image of a chosen site is deleted: the last image (with a spot) moves up with its own crop.</summary>
        [OpenCvFact]
        public void Screen_TrainsItsSite_WhileAnotherSiteIsNotTaught()
        {
            // Position ids start at 2 for site 0, so Pos2 holds site 0's shape model; deleting it
            // leaves site 0 untaught while site 1 is trained.
            File.Delete(Path.Combine(TestProduct.DieDir, "Pos2", "model.shm"));
            var match = AppStatus.Instance.MatchTool;
            // The shared match tool is disposed before the panel starts and again in finally, on
            // both sides of the deleted model file.
            match.Dispose();
            // Every question the screen asks is answered no; the finally block sets the answer
            // back to null.
            AppUtil.Answer = m => false;
            try
            {
                var panel = new PanelTrainGolden(0, TestProduct.Id) { CurSiteIndex = 1 };
                Assert.True(panel.InitProduct());
                for (int k = 0; k <= Good; k++)
                {
                    // Each training image is written as a bmp in the root and registered directly
                    // in the panel's private lists, with an empty crop list per image, as if
                    // loaded through the screen.
                    string file = Path.Combine(AppCfg.RootDir, $"{k}.bmp");
                    Image(Training(1, k)).WriteImage("bmp", 0, file);
                    ScreensTests.Get<List<string>>(panel, "imageNodes").Add(file);
                    ScreensTests.Get<List<List<string>>>(panel, "siteNodes").Add(new List<string>());
                }

                ScreensTests.Press(panel, "bnTrainFirst_Click");
                panel.Show();
                var tree = ScreensTests.Get<TreeView>(panel, "tvProcRegions");
                // Selecting the image node first and then its first child picks the crop of the
                // last good image.
                tree.SelectedNode = tree.Nodes[Good - 1];
                tree.SelectedNode = tree.Nodes[Good - 1].Nodes[0];
                // The predicate looks for a modal form, sets its DialogResult to OK and so
                // confirms the box the delete handler opens.
                using (ScreensTests.Steps(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal) is Form box && (box.DialogResult = DialogResult.OK) == DialogResult.OK))
                    ScreensTests.Press(panel, "bnDeleteCaliImage_Click");
                Assert.DoesNotContain(ScreensTests.Get<List<string>>(panel, "imageNodes"), f => f.EndsWith($"{Good - 1}.bmp"));
                // After the delete, node Good - 1 holds what was the spotted last image, and its
                // crop is expected to be judged failed.
                tree.SelectedNode = tree.Nodes[Good - 1].Nodes[0];
                Assert.False(ScreensTests.Get<Dictionary<int, List<SiteTempResult>>>(panel, "siteTempResults")[Good - 1][0].sitePassed);
                ScreensTests.Press(panel, "bnSecondTrain_Click");

                // Every remaining image keeps exactly one crop of the taught site.
                Assert.All(ScreensTests.Get<List<List<string>>>(panel, "siteNodes"), s => Assert.Single(s));
                Assert.True(File.Exists(VamFile(1)));

                panel.CurSiteIndex = 0;                 // the untaught site: nothing is found, and no image keeps the other site's crops
                tree.SelectedNode = tree.Nodes[0];
                Assert.Empty(tree.Nodes[0].Nodes);
                ScreensTests.Press(panel, "bnTrainFirst_Click");
                // First training on the untaught site adds no crop under any image node.
                Assert.All(tree.Nodes.Cast<TreeNode>(), n => Assert.Empty(n.Nodes));
                panel.Close();
            }
            finally
            {
                AppUtil.Answer = null;
                match.Dispose();
            }
        }

        [OpenCvFact]
        public void BulkBytes_TrainEverySiteOnWorkers_IntoTheSameFilesAsTheImagePath()
        {
            using (var golden = new GoldenSample())
            {
                // The "bulk" title sends this run's models into their own subfolder, so both
                // routes can be compared afterwards.
                Assert.True(golden.Init(TestProduct.Id, TestProduct.Sites, "bulk"));
                for (int k = 0; k <= Good; k++)
                    for (int s = 0; s < TestProduct.Sites; s++)
                        golden.AddTrainDieGoldenSample(Training(s, k), k, s, k == Good, TestProduct.ImageSize, TestProduct.ImageSize);
                // Training finishes on workers; the test waits up to three minutes for TrainDone
                // before the object is disposed.
                Assert.True(SpinWait.SpinUntil(() => golden.TrainDone, TimeSpan.FromMinutes(3)));
            }
            using (var golden = new GoldenSample())
            {
                Assert.True(golden.Init(TestProduct.Id, TestProduct.Sites));
                for (int s = 0; s < TestProduct.Sites; s++)
                {
                    for (int k = 0; k <= Good; k++)
                        golden.AddTrainDieGoldenSample(Image(Training(s, k)), k, s, k == Good, out _, out _);
                    golden.StartSecondTrain(s);
                }
            }

            for (int s = 0; s < TestProduct.Sites; s++)
                Assert.Equal(File.ReadAllBytes(VamFile(s)), File.ReadAllBytes(VamFile(s, "bulk")));
        }
    }
}
