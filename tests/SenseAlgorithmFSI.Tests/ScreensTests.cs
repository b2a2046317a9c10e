using Sense.ProcessImage;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using HalconDotNet;
using Sense.Algorithm.FSI;
using Sense.Algorithm.FSI.UI;
using Xunit;

namespace SenseAlgorithmFSI.Tests
{
    /// <summary>The screens (they need an X display: run under xvfb-run). Boxes are answered through AppUtil.Answer, never shown.</summary>
    [Collection("AppCfg")]
    public class ScreensTests : IDisposable
    {
        const string LedType = "3a09fa8a-b688-8a1d-f4e2-ea5b339dd0cc";
        readonly string oldRoot = AppCfg.RootDir;
        string copy;

        public ScreensTests()
        {
            AppCfg.RootDir = "data";
            AppUtil.Answer = m => false;
        }

        /// <summary>The panels load the shipped product into the shared MatchTool (also in the background): unload it for the other tests.</summary>
        public void Dispose()
        {
            var match = AppStatus.Instance.MatchTool;
            SpinWait.SpinUntil(() => !match.isIniting, 10000);
            match.Dispose();
            AppUtil.Answer = null;
            AppCfg.RootDir = oldRoot;
            if (copy != null) Directory.Delete(copy, true);
        }

        /// <summary>The shipped product has no taught templates yet: PanelModelSet reports its missing Image.bmp in boxes, and
        /// PanelParamSet's InitProduct reports that its inspection tool cannot start.</summary>
        [OpenCvFact]
        public void EachPanel_OpensOnTheShippedProduct()
        {
            var regionSet = new PanelRegionSet(LedType);
            regionSet.InitProduct();
            var definition = new PanelDefinitionModel(LedType);
            definition.InitData(out _);
            var modelSet = new PanelModelSet(LedType);
            modelSet.InitProduct();
            var train = new PanelTrainGolden(0, LedType);
            var param = new PanelParamSet(LedType, new InspectDefectPro());
            Assert.False(param.InitProduct(out string err), err);
            foreach (Control panel in new Control[] { new PanelFunction(LedType), param, modelSet, regionSet, definition, train })
            {
                var form = panel as Form ?? new Form { Size = new Size(1600, 1000), Controls = { panel } };
                panel.Dock = DockStyle.Fill;
                form.Show();
                Application.DoEvents();
                Assert.True(panel.Visible && panel.Width > 0, panel.GetType().Name);
                form.Close();
            }
        }

        /// <summary>保存 reloads the template (fresh copy of the shipped data): a colour space chosen, then a grey template imported, or no space selected.</summary>
        [OpenCvFact]
        public void RegionSet_SaveReloadsTheTemplate_WhateverSpaceWasSelected()
        {
            string model = Path.Combine(ShippedCopy(), "configs", LedType, "Die_0", "model.bmp");
            Directory.CreateDirectory(Path.GetDirectoryName(model));
            using (var colour = new OpenCvSharp.Mat(100, 100, OpenCvSharp.MatType.CV_8UC3, new OpenCvSharp.Scalar(10, 100, 200)))
                OpenCvSharp.Cv2.ImWrite(model, colour);
            var screen = new PanelRegionSet(LedType);
            Assert.True(screen.InitProduct());
            var space = Get<ComboBox>(screen, "cbSpace");
            space.SelectedIndex = 3;                                                        // 绿G
            new HImage("byte", 100, 100).WriteImage("bmp", 0, model);
            Press(screen, "bnSave_Click");
            Assert.Equal(new object[] { "原图" }, space.Items.Cast<object>());
            Assert.Equal(0, space.SelectedIndex);
            space.SelectedIndex = -1;
            Press(screen, "bnSave_Click");
            Assert.Equal(0, space.SelectedIndex);
        }

        [OpenCvFact]
        public void Render_ClickRoiZoomAndPan_GiveImageCoordinates()
        {
            using (Host(out FormSuperRender w))
            {
                var got = new List<string>();
                w.SelectUp += (r, c) => got.Add($"select {r},{c}");
                w.DrawUp += region => { region.AreaCenter(out double r, out double c); got.Add($"draw {r},{c}"); w.DrawROI = null; };

                Click(w, 41, 21);                                                           // 2 window pixels per image pixel
                w.SetROI(new ROIRectangle1());
                Mouse(w, "MouseDown", 41, 21); Mouse(w, "MouseMove", 81, 61); Mouse(w, "MouseUp", 81, 61);
                Mouse(w, "MouseWheel", 41, 21);                                             // zoom in about (10, 20): 2.5 pixels
                Click(w, 41, 21); Click(w, 141, 21);
                Mouse(w, "MouseDown", 41, 21); Mouse(w, "MouseMove", 61, 21); Mouse(w, "MouseUp", 61, 21);   // pan 8 pixels
                Click(w, 41, 21);

                Assert.Equal(new[] { "select 10,20", "draw 20,30", "select 10,20", "select 10,60", "select 10,12" }, got);
            }
        }

        [OpenCvFact]
        public void Render_Modes_RaiseTheirEventsUntilEnded()
        {
            using (Host(out FormSuperRender w))
            {
                var got = new List<string>();
                w.MagicDown += (r, c, up, ctrl) => got.Add($"magic {r},{c},{up}");
                w.ReduceDown += (r, c) => got.Add($"reduce {r},{c}");
                w.SubDown += (r, c) => got.Add($"sub {r},{c}");
                w.PaintEvent += reg => { reg.AreaCenter(out double r, out double c); got.Add($"paint {r},{c}"); };
                w.PaintUp += () => got.Add("end");
                w.DrawAnyUp += (r, c, end) => got.Add($"any {r},{c},{end}");
                w.SelectUp += (r, c) => got.Add($"select {r},{c}");
                w.SelectSiteUp += id => got.Add($"site {id}");
                w.ProcUp += p => got.Add("proc " + p.id);

                w.IsMagic = true; Click(w, 41, 21); Click(w, 41, 21, MouseButtons.Right);
                w.IsReducing = true; Mouse(w, "MouseDown", 41, 21); Mouse(w, "MouseMove", 43, 21); Mouse(w, "MouseUp", 43, 21); Click(w, 1, 1, MouseButtons.Right);
                w.IsSubbing = true; Click(w, 41, 21); Mouse(w, "DoubleClick", 0, 0);
                w.CanPaint = true; w.PaintRadius = 3; Click(w, 41, 21); Click(w, 1, 1, MouseButtons.Right);
                w.DrawAnyRegion = true; Click(w, 41, 21); Click(w, 81, 61); Click(w, 81, 61, MouseButtons.Right);
                w.ImageResult.SitesResults.Add(new SiteResult { SiteInnerID = 5, SiteMatchRow = 12, SiteMatchColumn = 22 });
                w.MaterialID = LedType;
                Click(w, 41, 21); Click(w, 41, 21, MouseButtons.Right);

                Assert.Equal(new[] { "magic 10,20,False", "magic 10,20,True", "reduce 10,20", "reduce 10,21", "end", "sub 10,20", "end",
                    "paint 10,20", "end", "any 10,20,False", "any 30,40,False", "any 30,40,True", "select 10,20", "site 5", "proc " + LedType }, got);
            }
        }

        /// <summary>仿真测试 on a taught four-site product in the program's data: site images named in site order, written last to first.</summary>
        [OpenCvFact]
        public void Simulation_GivesEachSiteItsOwnImage_AndListsTheDefectOnItsSite()
        {
            string cfg = Path.Combine(AppCfg.BasePath, "AlgorithmCfg.xml"), shipped = File.ReadAllText(cfg), dir = TempDir();
            try
            {
                TestProduct.Build(LedType, 4, "data");
                TestProduct.Train("", LedType, 4);
                var at = (Row: 36.25, Col: 35.75);
                for (int s = 4; s >= 1; s--)
                {
                    var px = Enumerable.Repeat((byte)70, 4096 * 3072).ToArray();
                    byte[] site = TestProduct.SiteBytes(s - 1, at, s == 3 ? new[] { TestProduct.Spot(at.Row, at.Col) } : new (double, double, double, int)[0]);
                    for (int r = 0; r < TestProduct.ImageSize; r++)
                        Array.Copy(site, r * TestProduct.ImageSize, px, (1400 + r) * 4096 + 1900, TestProduct.ImageSize);
                    HalconTypeHelper.Bytes2HImage(px, 4096, 3072).WriteImage("bmp", 0, Path.Combine(dir, $"site{s}.bmp"));
                }
                AppStatus.Instance.InspectToolPro.ledType = null;   // as at the program's start: PanelFunction sets the tool up
                var screen = new PanelFunction(LedType);
                var param = Get<PanelParamSet>(screen, "panelParam");
                string[] got = null;
                HImage[] images = null;
                int listed = -1;
                var until = DateTime.Now.AddSeconds(60);
                Get<RadioButton>(param, "rbSimulate").Checked = true;              // 仿真 chosen before any site data: 当前 has nothing to inspect
                Press(param, "bnCurr_Click");
                using (Steps(Pick(dir), () => param.DieProcData?.SiteProcs.All(p => p.ImageResult != null) == true || DateTime.Now > until, () =>
                {
                    got = param.DieProcData.SiteProcs.Select(p => $"{p.SiteIndex}:{p.SiteResult?.DefectNGResults.Count}").ToArray();
                    images = param.DieProcData.SiteProcs.Select(p => p.HalconImage).ToArray();
                    Get<ComboBox>(param, "cbSiteIndex").SelectedIndex = 2;
                    Call(param, "OnSelectSiteUp", 0);
                    listed = Get<ListView>(param, "lvDefects").Items.Count;
                    Get<Form>(screen, "frm").Close();
                    return true;
                }))
                    Press(screen, "bnSimulater_Click");
                Assert.Equal(new[] { "Site_1:0", "Site_2:0", "Site_3:1", "Site_4:0" }, got);
                Assert.Equal(1, listed);
                Assert.All(images, i => Assert.False(i.IsInitialized()));                  // the sites' images are released with the die
            }
            finally
            {
                File.WriteAllText(cfg, shipped);
                Directory.Delete(Path.Combine(Path.GetDirectoryName(cfg), LedType), true);
                Directory.Delete(dir, true);
            }
        }

        [DllImport("libc")] static extern int symlink(string target, string link);
        [DllImport("libc")] static extern int unlink(string path);

        /// <summary>图片预处理 on a fresh X:\TestImages\图片处理 tree: '1' cells keep their images, '2' cells get the reference cell's; then
        /// WaferID和GUID lists the lots. Set up as the README says: nested folders, and the backslash names Directory.* take linked to them.</summary>
        [OpenCvFact]
        public void ImagePreprocessing_FillsEachReferenceCellWithTheOkImageOfItsOwnSite_AndWaferIdListsTheLots()
        {
            string top = Path.GetFullPath("X:/TestImages/图片处理"), link = Path.Combine(Environment.CurrentDirectory, @"X:\TestImages\图片处理");
            string oldLink = link + @"\ImagesOld";
            string old = Path.Combine(top, "ImagesOld", "lot1", "wafer1"), map = Path.Combine(top, "MapTxt", "lot1.txt");
            try
            {
                Directory.CreateDirectory(old);
                Assert.Equal(0, symlink(top, link));
                Assert.Equal(0, symlink(Path.Combine(top, "ImagesOld"), oldLink));
                Directory.CreateDirectory(Path.GetDirectoryName(map));
                for (int n = 0; n < 324; n++)
                    File.WriteAllText(Path.Combine(old, n + ".bmp"), "image " + n);
                // cell (0,0) normal: images 0, 1, 35, 34; (2,3) the first reference cell of the centre: images 78, 79, 101, 100 become
                // OKSites 0..3; (4,5) another reference cell: images 154, 155, 169, 168
                File.WriteAllLines(map, new[] { "h", "h", "h", "100000000", "000000000", "000200000", "000000000", "000002000", "000000000", "000000000", "000000000", "000000000" });
                var screen = new PanelFunction(LedType);
                using (Steps(Pick(map)))
                    Press(screen, "btn040WaferImagesCopy_Click");
                string Image(int n) => File.ReadAllText(Path.Combine(top, "ImagesNew", "lot1", "wafer1", n + ".bmp"));
                Assert.Equal(new[] { "image 0", "image 1", "image 35", "image 34" }, new[] { Image(0), Image(1), Image(35), Image(34) });
                Assert.Equal(new[] { "image 78", "image 79", "image 101", "image 100" }, new[] { Image(154), Image(155), Image(169), Image(168) });

                TextWriter console = Console.Out, lots = new StringWriter();
                Console.SetOut(lots);
                try { Press(screen, "btnGetWaferIDAndGUID_Click"); } finally { Console.SetOut(console); }
                Assert.Equal("lot1", lots.ToString().Trim());
            }
            finally { unlink(oldLink); unlink(link); Directory.Delete(Path.GetFullPath("X:"), true); }
        }

        /// <summary>大die全wafer测试(GoldenSample) on a taught four-site product in its Z:\ (set up like X:\ in the README: nested folders, and the
        /// names Mono makes of the job's paths, Z:\configs and Z:\本地测试\GoldenSample2, linked to them): one wafer's images, named as the
        /// job's rename expects, go to sites 0..3 in number order.</summary>
        [OpenCvFact]
        public void WaferGoldenSampleTest_InspectsEachSiteOnItsOwnRenamedImage()
        {
            string top = Path.GetFullPath("Z:"), dir = Path.Combine(top, "本地测试", "GoldenSample2"), configs = Path.Combine(top, "configs");
            string link = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Z:\configs"), dirLink = Path.Combine(Environment.CurrentDirectory, @"Z:\本地测试\GoldenSample2");
            try
            {
                Directory.CreateDirectory(dir);
                Directory.CreateDirectory(configs);
                Assert.Equal(0, symlink(configs, link));
                Assert.Equal(0, symlink(dir, dirLink));
                TestProduct.Build(LedType, 4, @"Z:\");
                TestProduct.Train("", LedType, 4);
                var at = (Row: 36.25, Col: 35.75);
                for (int s = 0; s < 4; s++)
                {
                    var px = Enumerable.Repeat((byte)70, 4096 * 3072).ToArray();
                    byte[] site = TestProduct.SiteBytes(s, at, s == 2 ? new[] { TestProduct.Spot(at.Row, at.Col) } : new (double, double, double, int)[0]);
                    for (int r = 0; r < TestProduct.ImageSize; r++)
                        Array.Copy(site, r * TestProduct.ImageSize, px, (1400 + r) * 4096 + 1900, TestProduct.ImageSize);
                    HalconTypeHelper.Bytes2HImage(px, 4096, 3072).WriteImage("bmp", 0, Path.Combine(dir, s + "-a.bmp"));
                }
                var screen = new PanelFunction(LedType);
                var match = AppStatus.Instance.MatchTool;   // the screen loads the product of the program's data; the job reads its Z:\
                SpinWait.SpinUntil(() => !match.isIniting, 10000);
                match.Dispose();
                TextWriter console = Console.Out, log = new StringWriter();
                Console.SetOut(log);
                try { Press(screen, "btnBigDieTest_Click"); } finally { Console.SetOut(console); }
                Assert.Equal(new[] { "Site:0，缺陷总数0", "Site:1，缺陷总数0", "Site:2，缺陷总数1", "Site:3，缺陷总数0" },
                    log.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Site:")));
            }
            finally { unlink(dirLink); unlink(link); Directory.Delete(top, true); }
        }

        /// <summary>清晰度模板 on a fresh copy of the shipped data: a template from the bright boxes, saved, then a chosen image is scored.</summary>
        [OpenCvFact]
        public void DefinitionModel_SavesItsTemplateOnTheShippedData_AndScoresAChosenImage()
        {
            string file = Path.Combine(ShippedCopy(), "die.bmp");
            TestProduct.SiteImage(0, (36, 36)).WriteImage("bmp", 0, file);
            var boxes = new List<string>();
            AppUtil.Answer = m => { boxes.Add(m); return false; };
            var screen = new PanelDefinitionModel(LedType);
            using (new Form { Size = new Size(1600, 1000), Controls = { screen } })
            {
                screen.Dock = DockStyle.Fill;
                screen.FindForm().Show();
                using (Steps(Pick(file)))
                    Press(screen, "bnFile_Click");
                Press(screen, "bnAddProcXLD_Click");                                            // no edges extracted yet: nothing to add
                Get<NumericUpDown>(screen, "txtThreDown").Value = 120;
                Get<NumericUpDown>(screen, "txtThreUp").Value = 255;
                Press(screen, "bnClearAddProcRegion_Click");
                Get<TreeView>(screen, "tvProcRegions").Nodes[0].Checked = true;
                Call(screen, "CheckChange");
                Press(screen, "bnSaveModel_Click");
                Press(screen, "bnSaveModelImage_Click");
                using (Steps(Pick(file)))
                    Press(screen, "bnCalDefination_Click");

                // the list replaced by fewer objects, then objects added after a new search rectangle: one tree node per object
                var nodes = Get<TreeView>(screen, "tvProcRegions").Nodes;
                Get<NumericUpDown>(screen, "txtThreDown").Value = 170;
                Press(screen, "bnClearAddProcRegion_Click");
                Assert.Equal((1, 1), (nodes.Count, Get<List<HRegion>>(screen, "lstRegion").Count));
                var w = Get<FormSuperRender>(screen, "_HWin");
                AppUtil.Answer = m => false;                                                    // one rectangle
                using (Steps(() => Get<object>(w.HWin.HalconWindow, "drag") != null && Drag(w, 0, 0, 199, 199)))
                    Press(screen, "bnRect_Click");
                Get<NumericUpDown>(screen, "txtThreDown").Value = 120;
                Press(screen, "bnAddProcRegion_Click");
                Assert.Equal((2, 2), (nodes.Count, Get<List<HRegion>>(screen, "lstRegion").Count));

                // a chosen file that is no image: the calculation can be started again
                File.WriteAllText(file, "no image");
                using (Steps(Pick(file)))
                    Press(screen, "bnCalDefination_Click");
                Assert.True(Get<Control>(screen, "bnCalDefination").Enabled);
            }
            Assert.True(File.Exists(Path.Combine(AppCfg.BasePath, LedType, "DefinitionModel.bmp")));
            Assert.Matches(@"^清晰度计算成功：[\d.]+$", string.Join(" | ", boxes));
        }

        /// <summary>选取Die模板范围 then at once 选图测试Die模板 (fresh copy of the shipped data): the die just taught is found, also after re-teaching the other die.</summary>
        [OpenCvFact]
        public void DieTemplate_TheTestFindsTheDieJustTaught()
        {
            string file = Path.Combine(ShippedCopy(), "dies.bmp");
            using (var m = new OpenCvSharp.Mat(800, 1600, OpenCvSharp.MatType.CV_8UC1, OpenCvSharp.Scalar.All(70)))
            {
                m.Rectangle(new OpenCvSharp.Rect(150, 150, 250, 150), OpenCvSharp.Scalar.All(200), -1);      // die A: columns 0..799
                m.Rectangle(new OpenCvSharp.Rect(200, 450, 400, 80), OpenCvSharp.Scalar.All(150), -1);
                m.Circle(new OpenCvSharp.Point(550, 250), 60, OpenCvSharp.Scalar.All(230), -1);
                m.Circle(new OpenCvSharp.Point(1150, 350), 150, OpenCvSharp.Scalar.All(180), -1);            // die B: columns 800..1599
                m.Rectangle(new OpenCvSharp.Rect(1350, 550, 150, 150), OpenCvSharp.Scalar.All(120), -1);
                OpenCvSharp.Cv2.ImWrite(file, m);
            }
            var boxes = new List<string>();
            AppUtil.Answer = m => { boxes.Add(m); return m.Contains("覆盖"); };
            var screen = new PanelModelSet(LedType);
            screen.InitProduct();
            var w = Get<FormSuperRender>(screen, "_HWin");
            using (new Form { Size = new Size(1600, 1000), Controls = { screen } })
            {
                screen.Dock = DockStyle.Fill;
                screen.FindForm().Show();
                using (Steps(Pick(file)))
                    Press(screen, "bnFile_Click");
                var frame = new PanelModelSet(new DataInfo { Image = HalconTypeHelper.ImageFile2Bytes(file, 1600, 800), Width = 1600, Height = 800 }, LedType, Pos.Pattern);
                // 普通: die A, then die B; 可调: die A again, a 选择处理范围 over die B keeps it; 可调 on a screen given the camera frame: die B
                foreach (var (s, c, adjustable, button, die) in new[] { (screen, 0, false, "uiButton1_Click_1", 0), (screen, 800, false, "uiButton1_Click_1", 800),
                    (screen, 0, true, "uiButton1_Click_1", 0), (screen, 800, true, "bnRect_Click", 0), (frame, 800, true, "uiButton1_Click_1", 800) })
                {
                    if (s == frame) new Form { Size = new Size(1600, 1000), Controls = { frame } }.Show();
                    w = Get<FormSuperRender>(s, "_HWin");
                    Get<RadioButton>(s, "rbAdj").Checked = adjustable;
                    using (Steps(() => Get<object>(w.HWin.HalconWindow, "drag") != null && Drag(w, 50, c + 50, 750, c + 750)))
                        Press(s, button);
                    if (adjustable) Drag(w, 50, c + 50, 750, c + 750);                          // the range is drawn after the click returns
                    boxes.Clear();
                    using (Steps(Pick(file)))
                        Press(s, "bnTestDieModel_Click");
                    string box = string.Join(" | ", boxes);
                    var found = System.Text.RegularExpressions.Regex.Match(box, @"^Die类别识别成功：\s*X:([\d.]+),Y:([\d.]+),Type:0\s*$");
                    Assert.True(found.Success, box);
                    Assert.InRange(double.Parse(found.Groups[1].Value), die + 390, die + 410);
                    Assert.InRange(double.Parse(found.Groups[2].Value), 390, 410);
                }
                frame.FindForm().Close();
            }
        }

        /// <summary>PanelModelSet opened on the second die (fresh copy of the shipped data) shows that die's image and settings,
        /// and 自检 keeps the matches by that die's minimum score.</summary>
        [OpenCvFact]
        public void ModelSet_OnTheSecondDie_ShowsItsSettings_AndSelfChecksByItsMinScore()
        {
            ShippedCopy();
            var product = AppCfg.Instance.Cfg.GetProduct(LedType);
            product.DieNum = 2;
            product.GetPos(1).FineMatchs.MinScore = 100;                                              // die 0's would keep no match
            product.DiePositions.Add(new List<PositionInfo> { new PositionInfo { id = 1, FineMatchs = { AngleStart = -5, AngleEnd = 10, MinScore = 50 } } });
            string pos = Directory.CreateDirectory(Path.Combine(AppCfg.BasePath, LedType, "Die_1", "Pos1")).FullName;
            HImage image = TestProduct.SiteImage(0, (36, 36));
            image.WriteImage("bmp", 0, Path.Combine(pos, "Image.bmp"));
            using (var colour = OpenCvSharp.Cv2.ImRead(Path.Combine(pos, "Image.bmp")))                 // a colour bitmap
                OpenCvSharp.Cv2.ImWrite(Path.Combine(pos, "Image.bmp"), colour);
            image.CreateShapeModel("auto", new HTuple(-5).TupleRad(), new HTuple(10).TupleRad(), "auto", "auto", "use_polarity", "auto", "auto")
                .WriteShapeModel(Path.Combine(pos, "model.shm"));
            AppCfg.Instance.Cfg.products.Add(new ProductInfo { id = "other" });
            Assert.True(AppStatus.Instance.MatchTool.InitProduct("other"));                            // the screen loads its own product
            var screen = new PanelModelSet(LedType, Pos.Pattern, 1);
            Assert.Same(product.GetPos(1, 1).FineMatchs, Get<PropertyGrid>(screen, "proGrid2").SelectedObject);
            Press(screen, "bnCheck_Click");
            Assert.Equal(2, Get<System.Collections.IList>(Get<FormSuperRender>(screen, "_HWin"), "overlays").Count);   // site box and model contours
            new HImage("byte", 100, 100).WriteImage("bmp", 0, Path.Combine(Directory.CreateDirectory(Path.Combine(AppCfg.BasePath, LedType, "Die_0", "Pos1")).FullName, "Image.bmp"));
            Get<ComboBox>(screen, "cbDie").SelectedIndex = 0;                                          // die 0 shows its own image
            Assert.Equal(100, Get<DataInfo>(screen, "dataSrc").Width);
        }

        static string TempDir() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>A new RootDir holding the shipped configuration only (removed after the test); returns the folder.</summary>
        string ShippedCopy()
        {
            string dir = copy = TempDir();
            Directory.CreateDirectory(Path.Combine(dir, "configs"));
            File.Copy(Path.Combine(AppCfg.BasePath, "AlgorithmCfg.xml"), Path.Combine(dir, "configs", "AlgorithmCfg.xml"));
            AppCfg.RootDir = dir;
            return dir;
        }

        /// <summary>Runs the steps in turn from a timer of the message loops the handler opens (dialogs, modal forms, drawing); a step returns true when done.</summary>
        internal static IDisposable Steps(params Func<bool>[] steps)
        {
            int i = 0;
            var t = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += (s, e) => { if (i < steps.Length && steps[i]()) i++; };
            t.Start();
            return t;
        }

        /// <summary>A step: chooses path in the open folder or file dialog and confirms it. A file dialog is first taken to the temp
        /// folder: Mono's remembers the folder it shows and hangs on opening a file when that folder is gone.</summary>
        static Func<bool> Pick(string path) => () =>
        {
            var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().DeclaringType == typeof(CommonDialog));
            if (form == null) return false;
            var dialog = Get<CommonDialog>(form, "owner");
            if (dialog is FolderBrowserDialog folder) { folder.SelectedPath = path; form.DialogResult = DialogResult.OK; }
            else foreach (string name in new[] { Path.GetTempPath(), path })
                {
                    Get<ComboBox>(dialog, "fileNameComboBox").Text = name;
                    Call(dialog, "OnClickOpenSaveButton", null, EventArgs.Empty);
                }
            return true;
        };

        /// <summary>Drags the left mouse button from one image point to another in the window.</summary>
        static bool Drag(FormSuperRender w, double r1, double c1, double r2, double c2)
        {
            w.HWin.HalconWindow.ConvertCoordinatesImageToWindow(r1, c1, out double y1, out double x1);
            w.HWin.HalconWindow.ConvertCoordinatesImageToWindow(r2, c2, out double y2, out double x2);
            Mouse(w, "MouseDown", (int)x1, (int)y1); Mouse(w, "MouseMove", (int)x2, (int)y2); Mouse(w, "MouseUp", (int)x2, (int)y2);
            return true;
        }

        const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        internal static T Get<T>(object o, string field)
        {
            for (var t = o.GetType(); ; t = t.BaseType)
                if (t.GetField(field, Members | BindingFlags.DeclaredOnly) is FieldInfo f) return (T)f.GetValue(o);
        }

        static object Call(object o, string method, params object[] args)
        {
            for (var t = o.GetType(); ; t = t.BaseType)
                if (t.GetMethod(method, Members | BindingFlags.DeclaredOnly) is MethodInfo m) return m.Invoke(o, args);
        }

        /// <summary>Clicks a screen's button through its handler.</summary>
        internal static void Press(object screen, string handler) => Call(screen, handler, null, EventArgs.Empty);

        /// <summary>A 400×200 window showing a 200×100 image (fitted: 2 window pixels per image pixel).</summary>
        static Form Host(out FormSuperRender w)
        {
            var form = new Form { FormBorderStyle = FormBorderStyle.None, ClientSize = new Size(400, 200) };
            w = new FormSuperRender { Dock = DockStyle.Fill };
            form.Controls.Add(w);
            form.Show();
            Assert.True(w.SetHImage(new HImage("byte", 200, 100)));
            return form;
        }

        static void Click(FormSuperRender w, int x, int y, MouseButtons b = MouseButtons.Left)
        {
            Mouse(w, "MouseDown", x, y, b);
            Mouse(w, "MouseUp", x, y, b);
        }

        /// <summary>Raises the window's own mouse handling (Control.OnMouseDown/Move/Up/Wheel, OnDoubleClick).</summary>
        static void Mouse(FormSuperRender w, string what, int x, int y, MouseButtons b = MouseButtons.Left) =>
            typeof(Control).GetMethod("On" + what, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(w.HWin, new object[] { new MouseEventArgs(b, 1, x, y, what == "MouseWheel" ? 120 : 0) });
    
        [OpenCvFact]
        public void PanelSplicing_Splice_JoinsFourTileFilesIntoTheFullDie_AndSavesOnlyItsOwnSplice()
        {
            string dir = ShippedCopy();
            using var die = new OpenCvSharp.Mat(1200, 1800, OpenCvSharp.MatType.CV_8UC1, OpenCvSharp.Scalar.All(30));
            var rnd = new Random(7);
            for (int i = 0; i < 500; i++)
                OpenCvSharp.Cv2.Rectangle(die, new OpenCvSharp.Rect(rnd.Next(1740), rnd.Next(1140), rnd.Next(25, 60), rnd.Next(25, 60)), OpenCvSharp.Scalar.All(rnd.Next(80, 250)), -1);
            var files = new List<string>();
            foreach (var (r, c) in new[] { (0, 0), (0, 600), (400, 0), (400, 600) })
            {
                files.Add(Path.Combine(dir, $"tile_{r}_{c}.bmp"));
                using var tile = new OpenCvSharp.Mat(die, new OpenCvSharp.Rect(c, r, 1200, 800));
                OpenCvSharp.Cv2.ImWrite(files[files.Count - 1], tile);
            }
            var boxes = new List<string>();
            AppUtil.Answer = m => { boxes.Add(m); return true; };
            Assert.True(new PanelSplicing(0, LedType).Splice(files, 2, 2, out string msg), msg); // another screen's splice
            var screen = new PanelSplicing(0, LedType);
            Assert.True(screen.InitProduct());

            Press(screen, "bnSave_Click");
            Assert.Equal("请先拼接图片！", boxes.Single());
            Assert.False(File.Exists(screen.ModelFile));
            Assert.False(screen.Splice(files.Take(3).ToList(), 2, 2, out msg));
            Assert.Contains("需要4张图片", msg);
            Assert.True(screen.Splice(files, 2, 2, out msg), msg);
            Press(screen, "bnSave_Click");

            new HImage(screen.ModelFile).GetImageSize(out int w, out int h);
            Assert.Equal((1782, 1182), (w, h)); // each join trims 5 px top/left and 4 px bottom/right
            Assert.False(new PanelSplicing(0, "unknown").InitProduct());
        }

        /// <summary>The bench with its dialogs cancelled: 040全Wafer图片分组, 图片预处理 and 多线程训练大Die GoldenSample do nothing. 测试canny
        /// edges the first image of its D:\test\ (a link of that name, as the README sets up X:\) until 释放图像.</summary>
        [OpenCvFact]
        public void FunctionBench_CancelledDialogsDoNothing_AndCannyEdgesTheTestImage()
        {
            var screen = new PanelFunction(LedType);
            var ui = Thread.CurrentThread;
            foreach (string job in new[] { "button4_Click", "btn040WaferImagesCopy_Click", "button3_Click" })
                using (new System.Threading.Timer(_ => ui.Interrupt(), null, 10000, -1))                // the training waited for ever
                using (Steps(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().DeclaringType == typeof(CommonDialog)) is Form f
                    && (f.DialogResult = DialogResult.Cancel) == DialogResult.Cancel))
                    Press(screen, job);

            string dir = TempDir(), link = Path.Combine(Environment.CurrentDirectory, @"D:\test\");
            var text = new StringWriter();
            TextWriter console = Console.Out, log = TextWriter.Synchronized(text);
            try
            {
                TestProduct.SiteImage(0, (36, 36)).WriteImage("bmp", 0, Path.Combine(dir, "0.bmp"));
                Assert.Equal(0, symlink(dir, link));
                Console.SetOut(log);
                Press(screen, "button6_Click");
                Assert.True(SpinWait.SpinUntil(() => { lock (log) return text.ToString().Contains("数量："); }, 10000));
                Press(screen, "button7_Click");
            }
            finally { Console.SetOut(console); unlink(link); Directory.Delete(dir, true); }
        }
}
}
