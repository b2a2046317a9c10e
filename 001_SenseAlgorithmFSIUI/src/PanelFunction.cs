/*
 * A WinForms bench panel whose buttons each run one test routine against the inspection library.
 * The routines cover golden-sample training, single-image and whole-folder defect inspection, a
 * multithreaded throughput loop, distortion correction and splicing, plus file tools that rename
 * or copy wafer images into grouped folders. Most handlers build their own GoldenSample,
 * InspectDefect or ImageCorrection object, feed it byte arrays loaded from a folder, and print
 * counts and elapsed time to the console or log. Shared state is small. ledType, taken from app
 * settings in the constructor, selects the product; panelParam and frm are built once for the
 * simulation button; procThreads reports finished images to getresult, which counts them in
 * procNum under locker for button1_Click's wait loop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Sense.Algorithm.FSI;
using HalconDotNet;
using Sense.ProcessImage;

namespace Sense.Algorithm.FSI.UI
{
    /// <summary>
    /// Holds the buttons laid out in InitializeComponent. Every handler except button6_Click does
    /// its work on the UI thread, so its loops keep the panel busy until they return.
    /// </summary>
    public class PanelFunction : UserControl
    {
        /// <summary>
        /// Product key passed to PanelParamSet, GoldenSample, InspectDefect, ProcThreads and
        /// PanelModelSet.
        /// </summary>
        string ledType = "";

        /// <summary>
        /// Built once in the constructor, placed inside frm and reused by every simulation run.
        /// </summary>
        PanelParamSet panelParam;
        /// <summary>
        /// Dialog hosting panelParam, shown modally by bnSimulater_Click; button5_Click uses its
        /// own local form of the same name instead.
        /// </summary>
        Form frm = new Form();
        /// <summary>
        /// Position handed to PanelModelSet by button5_Click; starts as Pos.Pattern.
        /// </summary>
        public Pos posSite { get; set; } = Pos.Pattern;
        /// <summary>
        /// Timer for button1_Click. It is reset once per pass before ProcThreads.Start and read
        /// twice, after Start and when all results are in, so the second reading includes startup
        /// time.
        /// </summary>
        TimeCount tk = new TimeCount();
        /// <summary>
        /// Results received in the current button1_Click pass; getresult increments it and the wait
        /// loop reads and resets it, both under locker.
        /// </summary>
        int procNum = 0;
        private object locker = new object();

        /// <summary>
        /// Worker pool used only by button1_Click; getresult is subscribed to its
        /// ImageProcDoneEvent once in the constructor, not once per pass.
        /// </summary>
        ProcThreads procThreads = new ProcThreads();
        /// <summary>
        /// Drawing state last reported by PanelModelSet; Frm_FormClosing refuses to close the form
        /// while it is true.
        /// </summary>
        bool isDrawing = false;
        /// <summary>
        /// Image read by the eight edge-detection tasks of button6_Click and disposed by
        /// button7_Click.
        /// </summary>
        HImage image;

        private IContainer components = null;
        private Sunny.UI.UIPanel uiPanel1;
        private Button bnSimulater;
        private Button button4;
        private Button button3;
        private Button btnGetWaferIDAndGUID;
        private Button btnInspectOneImage;
        private Button btn040WaferImagesCopy;
        private Button btnGroup040Images;
        private Button btnBigDieTest;
        private Button btnCorrectImage;
        private Button button2;
        private Button button1;
        private Button btnInspectBigDieWafer;
        private Button btnInspectSmallDieWafer;
        private Button btnBigDieDetect;
        private Button btnDetectSmallDieImage;
        private Button btnReadDieModel;
        private Button btnTrainBigDieGoldenSample;
        private Button btnCreateGoldenSample;
        private Button button5;
        private Button bnSplice;
        private Button button6;
        private Button button7;

        /// <summary>
        /// RootDir and LedType are read from app settings before panelParam is built, because
        /// PanelParamSet receives the product key.
        /// </summary>
        public PanelFunction(string materialID)
        {
            InitializeComponent();
            ledType = materialID;
            AppCfg.RootDir = System.Configuration.ConfigurationSettings.AppSettings["RootDir"];
            // Overwrites the materialID argument, so the configured LedType is the key every
            // handler uses.
            ledType = System.Configuration.ConfigurationSettings.AppSettings["LedType"];

            panelParam = new PanelParamSet(ledType);
            // The output message of InitProduct is discarded.
            panelParam.InitProduct(out _);
            panelParam.Size = new Size(1600, 1000);
            panelParam.Dock = DockStyle.Fill;
            panelParam.Location = new Point(0, 0);

            frm.Size = new Size(1600, 1000);
            frm.Controls.Add(panelParam);
            frm.StartPosition = FormStartPosition.CenterScreen;

            // □□□□□□□□□□ 初始化生产线 □□□□□□□□□□
            procThreads.ImageProcDoneEvent += getresult;

            Task.Run(() =>
              {

              });

            // Runs the collection loop on a thread-pool thread so the constructor can return.
            Task.Run(() =>
            {
                collect();
            });

        }
        /// <summary>
        /// Forces a full garbage collection every 8 seconds. The loop has no exit, so the task
        /// started in the constructor runs for as long as the process does.
        /// </summary>
        void collect()
        {
            while (true)
            {
                Thread.Sleep(8000);
                GC.Collect();
            }
        }
        /// <summary>
        /// Initializes a one-site GoldenSample for a fixed GUID and loads a fixed folder of images.
        /// It then prints the seconds between two HSystem.CountSeconds readings.
        /// </summary>
        private void btnCreateGoldenSample_Click(object sender, EventArgs e)
        {
            string guid = "72b2c02f-f1f3-4c24-a605-47f05f853ba7";
            int siteNum = 1;

            GoldenSample goldenSample = new GoldenSample();
            var re = goldenSample.Init(guid, siteNum);

            var _path = @"D:\BELRONIX\DemoTest\MPR200\GoldenSampleImages\Images";
            var bs = HalconTypeHelper.ImagesFile2ListBytes(_path);

            // The outer list is per site and the inner list per image; with one site there is a
            // single inner list.
            var bss = new List<List<byte[]>>();
            bss.Add(bs);

            double begin = HSystem.CountSeconds();

            double end = HSystem.CountSeconds();

            Console.WriteLine($"训练小Die 的GoldenSample，用时{end - begin}");
        }

        /// <summary>
        /// Same setup for four sites: subfolders 0 to 3 under a fixed folder each become one inner
        /// list, in site order.
        /// </summary>
        private void btnTrainBigDieGoldenSample_Click(object sender, EventArgs e)
        {
            int siteNum = 4;
            GoldenSample goldenSample = new GoldenSample();
            var re = goldenSample.Init(ledType, siteNum);

            
            var _path = @"X:\GroupSite\3a0a69a2-f55f-3e75-3ecb-0da9b0c712bd";
            var bss = new List<List<byte[]>>();
            for(int j=0;j<siteNum;j++)
            {
                // Site j reads subfolder j, so bss[j] holds site j's images.
                string _pathDie = _path+"\\"+j;
                var pictures = HalconTypeHelper.ImagesFile2ListBytes(_pathDie);
                bss.Add(pictures);
            }

            double begin = HSystem.CountSeconds();

            double end = HSystem.CountSeconds();

            Console.WriteLine($"训练大Die 的GoldenSample，用时{end - begin}");
        }

        /// <summary>
        /// Trains a four-site golden sample from a chosen folder that holds subfolders 0 to 3, one
        /// per site. It then waits for TrainDone before disposing the trainer. Cancelling the
        /// folder dialog returns before anything is created.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            int siteNum = 4;
            string file = "";
            FolderBrowserDialog folderBrowserDlg = new FolderBrowserDialog();
            if (folderBrowserDlg.ShowDialog() == DialogResult.OK)
            {
                file = folderBrowserDlg.SelectedPath;
            }
            else
                return;
            


            AppLog.Info("测试 训练开始");
            GoldenSample goldenSample = new GoldenSample();
            var re = goldenSample.Init(ledType, siteNum, "test");
            AppLog.Info("测试 训练初始化完成");


            var bss = new List<List<byte[]>>();
            for (int j = 0; j < siteNum; j++)
            {
                string _pathDie = Path.Combine(file, j.ToString());
                var pictures = HalconTypeHelper.ImagesFile2ListBytes(_pathDie);
                bss.Add(pictures);

                Console.WriteLine("加载图片至byte："+ _pathDie);
            }

            AppLog.Info("多线程训练大Die 的GoldenSample，开始");
            double begin = HSystem.CountSeconds();
            // Images are fed interleaved, so image i of every site goes in before image i+1 of any
            // site. The count comes from site 0, so each site folder needs at least as many images
            // as folder 0; a shorter one makes bss[j][i] throw ArgumentOutOfRangeException.
            for(int i=0; i< bss[0].Count; i++)
            {
                for(int j=0; j<siteNum; j++)
                {
                    // lastFlag marks the final image of site j; with 10 images per site it is true
                    // at i = 9 for each j. The 4096 and 3072 pair is the same one given to
                    // ImageFile2Bytes and GetImageResult elsewhere in this file.
                    bool lastFlag = i == (bss[j].Count - 1);
                    bool ree = goldenSample.AddTrainDieGoldenSample(bss[j][i], i, j, lastFlag, 4096, 3072);
                }
            }
            double end = HSystem.CountSeconds();

            AppLog.Info($"多线程训练大Die 的GoldenSample，用时{end - begin}");


            // Polls every 500 ms and logs a timestamped wait line each time; the handler returns
            // only once TrainDone is true.
            while (true)
            {
                if (goldenSample.TrainDone)
                {
                    AppLog.Info("测试 训练结束 开始释放goldenSample");
                    // Disposal happens only after training reports done, because the loop breaks
                    // right after it.
                    goldenSample?.Dispose();
                    AppLog.Info("测试 训练结束 释放goldenSample完成");
                    Console.WriteLine("训练结束");
                    break;
                }
                else
                {
                    Console.WriteLine($"{DateTime.Now.ToString("yyyyMMdd HH:mm:ss")} 等待");
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// Turns a folder of site images into one DieProcModel, hands it to panelParam for
        /// processing and shows the result dialog. ShowMode is set to true for the run and back to
        /// false after the dialog closes.
        /// </summary>
        private void bnSimulater_Click(object sender, EventArgs e)
        {

            string file = "";
            FolderBrowserDialog folderBrowserDlg = new FolderBrowserDialog();
            if (folderBrowserDlg.ShowDialog() == DialogResult.OK)
            {
                AppCfg.Instance.Cfg.ShowMode = true;

                file = folderBrowserDlg.SelectedPath;

                DirectoryInfo root = new DirectoryInfo(file);
                // Name order decides the site number. OrderBy uses the current culture's string
                // comparison, so 10.bmp sorts before 2.bmp unless the names are zero-padded.
                FileInfo[] files = root.GetFiles().OrderBy(f => f.Name).ToArray();
                DieProcModel dieProcData = new DieProcModel();
                dieProcData.MaterialID = this.ledType;
                dieProcData.SiteProcs = new List<SiteProcModel>();

                for (int i = 0; i < files.Length; i++)
                {
                    SiteProcModel site = new SiteProcModel();
                    // Files map to sites in name order, starting at Pos value 1. The first file
                    // becomes site 1, the second site 2, and so on.
                    site.SiteIndex = (Pos)(i + 1);

                    byte[] bytes = HalconTypeHelper.ImageFile2Bytes(files[i].FullName, 4096, 3072);

                    site.ImageData = bytes;


                    dieProcData.SiteProcs.Add(site);

                }

                // DieProcData must be set before ProcessDieModel runs on it.
                panelParam.DieProcData = dieProcData;
                panelParam.ProcessDieModel();
                frm.ShowDialog();
                // Disposed only after ShowDialog returns, that is once the dialog has been closed.
                panelParam.DieProcData.Dispose();

                AppCfg.Instance.Cfg.ShowMode = false;

            }
        }
        /// <summary>
        /// Throughput benchmark that loops with no exit. Each pass starts procThreads with four
        /// threads and queues 300 images per file in the test folder, all decoded from the first
        /// file. It waits until getresult has counted every one, prints the total time and stops
        /// the pool. An exception ends only the current pass: it is logged, and the next pass
        /// begins after the 2 s sleep.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            while (true)
            {
                Thread.Sleep(2000);
                GC.Collect();
                // Turns off HALCON's temporary memory cache before each pass.
                HOperatorSet.SetSystem("temporary_mem_cache", "false");
                try
                {
                    int siteNum = 4;

                    var _path = @"D:\test\";
                    DirectoryInfo root = new DirectoryInfo(_path);
                    FileInfo[] files = root.GetFiles();


                    procThreads.ThreadCount = 4;
                    tk.Reset();
                    AppLog.Info("多线程 开始初始化");
                    var init = procThreads.Start(ledType, siteNum);
                    Console.WriteLine("start时长：" + ((int)tk.GetTime()).ToString());
                    AppLog.Info("多线程 初始化完成");

                    // With 3 files in the folder this queues 900 images, numbered 0 to 899 through
                    // imageIndex.
                    for (int count = 0; count < files.Count() * 300; count++)
                    {
                        // 获取图片数据
                        HImage image = new HImage();
                        image.ReadImage(_path + files[0].Name);
                        // Only the converted imgData goes into the queue; the HImage is disposed
                        // at the end of the iteration.
                        byte[] imgData = HalconTypeHelper.HImage2Bytes(image);
                        // 塞图

                        InspectData inspectData = new InspectData();
                        inspectData.imageData = imgData;
                        inspectData.sitesNum = siteNum;
                        inspectData.dieCol = 0;
                        inspectData.dieRow = 0;
                        // Every item claims site 1 of 4 and die row 0, column 0; only imageIndex
                        // varies.
                        inspectData.siteIndex = 1;
                        inspectData.imageIndex = count;
                        procThreads.AddImg(inspectData);
                        image?.Dispose();
                    }
                    Console.WriteLine("塞图完成");
                    while (true)
                    {

                        // procNum is read under the same lock that getresult increments it under.
                        lock (locker)
                        {
                            // The pass ends when a result has been counted for every queued image,
                            // and the counter is reset to 0 for the next pass.
                            if (procNum == files.Count() * 300)
                            {
                                Console.WriteLine("总处理时长：" + ((int)tk.GetTime()).ToString());
                                procNum = 0;
                                break;
                            }
                        }
                        Thread.Sleep(1);
                    }

                    // Reached only after every result has arrived; the next pass resets tk and
                    // calls Start again.
                    procThreads.Stop();

                    GC.Collect();

                }
                catch (Exception ex)
                {
                    AppLog.Info(ex.ToString());
                }
            }

        }
        /// <summary>
        /// Receives each finished ImageResult from procThreads. The counter is shared with
        /// button1_Click's wait loop, hence the lock. Any exception here is logged and not rethrown
        /// to the event's raiser.
        /// </summary>
        public void getresult(ImageResult result)
        {
            try
            {
                AppLog.Info("getresult 图片： " + result.ImgIndex.ToString());
                lock (locker) procNum++;
            }
            catch (Exception ex)
            {
                AppLog.Info(ex.ToString());
            }
        }

        /// <summary>
        /// Initializes inspection for four sites and dumps die model 0: the full die image, then
        /// each region with a positive area as a .tif named by site and region index. Regions with
        /// zero area are only reported on the console.
        /// </summary>
        private void btnReadDieModel_Click(object sender, EventArgs e)
        {
            InspectDefect inspectDefect = new InspectDefect();
            inspectDefect.Init(ledType, 4, out var log);
            int dieIndex = 0;
            DieModel dieModel = inspectDefect.dieDetectModel[dieIndex];

            var path = @"D:\test\";

            for (int dNum = 0; dNum < 4; dNum++)
            {
                dieModel.FullDieImage.WriteImage("bmp", 0, path + "FullDieImage");
                for (int i = 0; i < dieModel.SiteModels[dNum].RegionModels.Count; i++)
                {
                    HRegion region = dieModel.SiteModels[dNum].RegionModels[i].Region;
                    var f = region.RegionFeatures("area");
                    if (f > 0)
                    {
                        // The site digit and region index are joined with no separator; site 2,
                        // region 5 gives 25.tif in the test folder.
                        string regionFile = path + dNum.ToString() + i.ToString() + ".tif";
                        region.WriteRegion(regionFile);
                    }
                    else
                    {
                        Console.WriteLine($"第{dNum}个site上，第{i}个模板区域area=0");
                    }
                }

            }
            Console.WriteLine("检测初始化完成");

        }

        /// <summary>
        /// Single-image check for a one-site product: one bitmap is converted to bytes and passed
        /// to GetImageResult with image, site, row and column all set to 0.
        /// </summary>
        private void btnDetectSmallDieImage_Click(object sender, EventArgs e)
        {
            string guid = "3a09b879-de0a-ea0d-1b6a-8addae2e59f5";
            // AppCfg.RootDir is static, so this value stays in effect for the rest of the process,
            // not just for this handler.
            AppCfg.RootDir = @"Z:\";
            int siteNum = 1;
            InspectDefect inspectDefect = new InspectDefect();
            inspectDefect.Init(guid, siteNum, out var log);
            DieModel dieModel = inspectDefect.dieDetectModel[0];

            string imgPath = @"D:\code\DefectTest\P图\0003.bmp";
            var him = HalconTypeHelper.ImageFile2HImage(imgPath);
            var bytes = HalconTypeHelper.HImage2Bytes(him);


            int imgIndex = 0;
            int siteIndex = 0;
            int dieRow = 0;
            int dieCol = 0;
            double begin = HSystem.CountSeconds();
            ImageResult result = inspectDefect.GetImageResult(bytes, imgIndex, siteNum, siteIndex, dieRow, dieCol, 0, 0, null, 4096, 3072);

            double end = HSystem.CountSeconds();

            Console.WriteLine($"小die大图检测完成,die个数 {result.SitesNum} ,用时{end - begin}");
        }

        /// <summary>
        /// Runs every image in a fixed folder through a one-site model, timing each image and
        /// summing its defect counts across the returned site results.
        /// </summary>
        private void btnInspectSmallDieWafer_Click(object sender, EventArgs e)
        {

            string materialuid = "MMC082";
            int siteNum = 1;                
            int mulSiteIndex = 0;
            int mulDieRow = 0;
            int mulDieCol = 0;
            InspectDefect inspectDefect = new InspectDefect();
            inspectDefect.Init(materialuid, siteNum, out var log);
            DieModel dieModel = inspectDefect.dieDetectModel[0];



            var files2 = @"F:\UserFile\Pictures\Images\新建文件夹";


            var bytess1 = HalconTypeHelper.ImagesFile2ListBytes(files2);
            int imgCount = bytess1.Count;

            for (var imgIndex = 0; imgIndex < imgCount; imgIndex++)
            {
                double begin = HSystem.CountSeconds();
                int sum = 0;
                ImageResult r = inspectDefect.GetImageResult(bytess1[imgIndex], imgIndex, siteNum, mulSiteIndex, mulDieRow, mulDieCol, 0, 0, null, 4096, 3072);
                // When SitesResults is null the sum stays 0 and the line still prints.
                if (r.SitesResults != null)
                {
                    for (int i = 0; i < r.SitesResults.Count(); i++)
                    {
                        // sum totals the NG defects of all sites of one image; sites with 2 and 3
                        // defects give 5.
                        sum = sum + r.SitesResults[i].DefectNGResults.Count();
                    }
                }
                double end = HSystem.CountSeconds();
                Console.WriteLine($"小die大图检测完成,die个数 {r.SitesNum},缺陷总数{sum} ,用时{end - begin}");


            }
        }
        /// <summary>
        /// Inspects the first four images of a folder against a four-site model, one image per
        /// site. When ifRename is set, it first renames the files to zero-padded .bmp names.
        /// </summary>
        private void btnBigDieDetect_Click(object sender, EventArgs e)
        {
            var path = @"X:\TestImages\040";
            bool ifRename = false;

            string guid = "3a09c6bc-cccd-bc34-e379-f297ef3d5821";
            AppCfg.RootDir = @"Z:\";
            int siteNum = 4;
            InspectDefect inspectDefect = new InspectDefect();


            bool re;
            string reStr;

            re = inspectDefect.Init(guid, siteNum, out reStr);



            if(ifRename)
            {
                var files = Directory.GetFiles(path);
                foreach (var fi in files)
                {
                    // PadLeft turns 7 into 007 so that name order follows the numbers; names of
                    // three or more characters are left as they are.
                    string s = Path.GetFileNameWithoutExtension(fi).PadLeft(3, '0');
                    FileInfo f1 = new FileInfo(fi);
 
                    string path1 = Path.Combine(path, s + ".bmp");
                    f1.MoveTo(path1);

                }
            }

            TimeCount time = new TimeCount();
            List<byte[]> bytes = HalconTypeHelper.ImagesFile2ListBytes(path);
            int imgCount = bytes.Count;
            time.Reset();
            for (int imgIndex = 0; imgIndex < 4; imgIndex++)//处理顺序需与触发顺序一致
            {
                int index = imgIndex;
                // The site index swaps 2 and 3: image 0 is site 0, image 1 is site 1, image 2 is
                // site 3 and image 3 is site 2.
                if (imgIndex == 2)
                {
                    index = 3;
                }
                if (imgIndex == 3)
                {
                    index = 2;
                }
                // The folder needs at least four images; with fewer, bytes[imgIndex] throws.
                ImageResult r = inspectDefect.GetImageResult(bytes[imgIndex], imgIndex, siteNum, index, 0, 0, 0, 0,null, 4096, 3072);
                // Only the NG count of the first site result is printed.
                if (r.SitesResults.Count > 0)
                {
                    Console.WriteLine($"第{imgIndex}张图，缺陷总数{r.SitesResults[0].DefectNGResults.Count}");
                }
            }
            Console.WriteLine($"处理时间{(int)time.GetTime()}");
            Console.WriteLine("大die大图检测完成");

        }
        /// <summary>
        /// Repeats btnBigDieDetect_Click's four-image, swapped-site inspection for each subfolder
        /// of a fixed path, renaming that subfolder's files first. Each subfolder's elapsed time is
        /// printed and added to totalTime, which is divided by 1000 and printed in seconds at the
        /// end.
        /// </summary>
        private void btnInspectBigDieWafer_Click(object sender, EventArgs e)
        {
            var path = @"X:\TestImages\040Test";
            bool ifRename = true;
            string guid = "3a09c6bc-cccd-bc34-e379-f297ef3d5821";
            AppCfg.RootDir = @"Z:\";
            int siteNum = 4;
            InspectDefect inspectDefect = new InspectDefect();
            var re = inspectDefect.Init(guid, siteNum, out var log);

            double totalTime = 0;
            //全wafer
            if (ifRename)
            {
                var ps = Directory.GetDirectories(path);//参考、试验、正常

                foreach(var p in ps)
                {

                    var files = Directory.GetFiles(p);
                    foreach (var fi in files)
                    {
                        string s = Path.GetFileNameWithoutExtension(fi).PadLeft(3, '0');
                        FileInfo f1 = new FileInfo(fi);

                        string path1 = Path.Combine(p, s + ".bmp");
                        f1.MoveTo(path1);

                    }

                    // The subfolder name labels that subfolder's printed line.
                    var waferType = Path.GetFileNameWithoutExtension(p);

                    List<byte[]> bytes = HalconTypeHelper.ImagesFile2ListBytes(p);

                    TimeCount time = new TimeCount();
                    time.Reset();

                    for (int imgIndex = 0; imgIndex < 4; imgIndex++)//处理顺序需与触发顺序一致
                    {
                        int index = imgIndex;
                        if (imgIndex == 2)
                        {
                            index = 3;
                        }
                        if (imgIndex == 3)
                        {
                            index = 2;
                        }
                        // The site count is passed as the literal 4, which equals siteNum here.
                        ImageResult r = inspectDefect.GetImageResult(bytes[imgIndex], imgIndex, 4, index, 0, 0, 0, 0, null, 4096, 3072);
                        if (r.SitesResults.Count > 0)
                        {
                            Console.WriteLine($"  Site:{index}，缺陷总数{r.SitesResults[0].DefectNGResults.Count}");
                        }
                    }

                    // The time is truncated before summing, so 1234.7 adds 1234.
                    totalTime = totalTime + (int)time.GetTime();
                    Console.WriteLine($"第{waferType}大die大图检测完成,处理时间{(int)time.GetTime()}");

                }



                Console.WriteLine($"大Die全wafer检测完成，用时{totalTime/1000.0}s");
            }
        }

        /// <summary>
        /// Renames every file to the first dash-separated part of its name, padded to three digits.
        /// It then re-lists the folder and inspects it four files at a time, with file k of each
        /// group going to site k.
        /// </summary>
        private void btnBigDieTest_Click(object sender, EventArgs e)
        {
            //双die的全wafer检测
            //不绑定site的触发
            var path = @"Z:\本地测试\GoldenSample2";
            bool ifRename = true;
            string guid = "3a09fa8a-b688-8a1d-f4e2-ea5b339dd0cc";//筛选出probing_die3_struct
            AppCfg.RootDir = @"Z:\";
            int siteNum = 4;
            InspectDefect inspectDefect = new InspectDefect();
            var re = inspectDefect.Init(guid, siteNum, out var log);

            double totalTime = 0;
            //全wafer
            if (ifRename)
            {
                var files = Directory.GetFiles(path);
                foreach (var fi in files)
                {
                    // 5-abc.bmp becomes 005.bmp. Two files with the same leading number map to one
                    // name, and MoveTo throws when the target already exists.
                    string s = Path.GetFileNameWithoutExtension(fi).Split('-')[0].PadLeft(3, '0');
                    FileInfo f1 = new FileInfo(fi);

                    string path1 = Path.Combine(path, s + ".bmp");
                    f1.MoveTo(path1);

                }
                // The new names, in name order: the padding makes it the images' number order.
                files = Directory.GetFiles(path).OrderBy(f => f, StringComparer.Ordinal).ToArray();

                // Integer division drops leftovers: 10 files give 2 groups, and the last 2 files
                // are not inspected.
                int wafCount = files.Length / 4;
                for (int wafIndex = 0; wafIndex < wafCount; wafIndex++)
                {
                    TimeCount time = new TimeCount();
                    time.Reset();

                    for (int dieIndex = 0; dieIndex < 4; dieIndex++)//处理顺序需与触发顺序一致
                    {
                        // Group wafIndex reads files wafIndex*4 to wafIndex*4+3; group 2 reads
                        // files 8 to 11.
                        byte[] _bytesTemp= HalconTypeHelper.ImageFile2Bytes(files[wafIndex * 4 + dieIndex], 4096, 3072);
                        // wafIndex goes in as the image index and dieIndex as the site index, with
                        // no 2/3 swap as in the two handlers above.
                        ImageResult r = inspectDefect.GetImageResult(_bytesTemp, wafIndex, 4, dieIndex, 0, 0, 0, 0, null, 4096, 3072);
                        if (r.SitesResults.Count > 0)
                        {
                            Console.WriteLine($"  Site:{dieIndex}，缺陷总数{r.SitesResults[0].DefectNGResults.Count}");
                        }
                    }

                    totalTime = totalTime + (int)time.GetTime();
                    Console.WriteLine($"第{wafIndex}大die大图检测完成,处理时间{(int)time.GetTime()}");

                }



                Console.WriteLine($"大Die全wafer检测完成，用时{totalTime / 1000.0}s");
            }

        }


        /// <summary>
        /// Renames a fixed folder's images to padded numbers and loads them all as HImages. Each
        /// group of four consecutive images is corrected and written into per-site subfolders of a
        /// result folder.
        /// </summary>
        private void btnCorrectImage_Click(object sender, EventArgs e)
        {
            //畸变矫正
            var path = @"P:\Images\MLM040\畸变矫正\前";
            var pathResult = @"P:\Images\MLM040\畸变矫正\后";
            int sitesNum = 4;
            ImageCorrection imageCorrectA = new ImageCorrection();
            bool res;
            string resStr;
            res = imageCorrectA.Init( out resStr);

            var files = Directory.GetFiles(path);
            foreach (var fi in files)
            {
                string s = Path.GetFileNameWithoutExtension(fi).Split('-')[0].PadLeft(3, '0');
                FileInfo f1 = new FileInfo(fi);

                string path1 = Path.Combine(path, s + ".bmp");
                f1.MoveTo(path1);

            }


            List<HalconDotNet.HImage> images = HalconTypeHelper.ImagesFile2ListHImage(path);
            // With 18 images and 4 sites this gives 4 groups; the last 2 images are skipped.
            var wafCount = images.Count / sitesNum;
            double begin = HSystem.CountSeconds();
            for (int wafIndex = 0; wafIndex < wafCount; wafIndex++)
            {
                for (int siteIndex = 0; siteIndex < sitesNum; siteIndex++)
                {
                    string pathTemp = Path.Combine(pathResult, siteIndex.ToString());
                    if (!Directory.Exists(pathTemp)) Directory.CreateDirectory(pathTemp);
                    // _index = wafIndex*4 + siteIndex, so image 9 is group 2, site 1, and is
                    // written as 2_1.bmp in subfolder 1.
                    int _index = wafIndex * sitesNum + siteIndex;
                    HImage imaCorrect = imageCorrectA.CorrectHImage(images[_index], 0);
                    imaCorrect.WriteImage("bmp", 0, Path.Combine(pathTemp, $"{wafIndex}_{siteIndex}.bmp"));
                }
            }
            double end = HSystem.CountSeconds();
            Console.WriteLine($"畸变矫正测试完成，用时{end - begin}");
        }

        /// <summary>
        /// Copies a 9 x 9 grid of four-image cells from a chosen folder into GroupDie, one folder
        /// per cell. Cells where i+j is odd are also copied into GroupSite, one folder per slot s.
        /// Source names carry the image number, tm, tn and the slot.
        /// </summary>
        private void btnGroup040Images_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDlg = new FolderBrowserDialog();
            folderBrowserDlg.Description = "请选择文件路径";

            string pathOrigin = "";
            string imagePath = "";
            string resultImagePath = "";
            
            string fileNameGroupDie = "GroupDie";
            string resultImagePath1 = "";
            string fileNameGroupSite = "GroupSite";

            if (folderBrowserDlg.ShowDialog() == DialogResult.OK)
            {
                pathOrigin = folderBrowserDlg.SelectedPath;
                imagePath = Path.GetDirectoryName(pathOrigin);
                resultImagePath = Path.Combine(imagePath, fileNameGroupDie, Path.GetFileName(pathOrigin));
                resultImagePath1 = Path.Combine(imagePath, fileNameGroupSite, Path.GetFileName(pathOrigin));
            }

            // c holds the four image numbers of the current cell and d their source paths.
            int[] c = new int[4];
            string[] d = new string[4];

            int tm;
            int tn;
            for (int i = 0; i <= 8; i++)
            {
                for (int j = 0; j <= 8; j++)
                {
                    // tm and tn centre the grid: columns 0 to 8 map to -4 to 4, and row 0 maps to
                    // 4 while row 8 maps to -4.
                    tm = j - 4;
                    tn = 4 - i;
                    // Each grid row covers 36 numbers. Slots 0 and 1 count up from 36i + 2j, and
                    // slots 2 and 3 count down from 36i + 35 - 2j. For i = 1, j = 2 this gives 40,
                    // 41, 67, 66.
                    c[0] = 9 * i * 4 + j * 2;
                    c[1] = c[0] + 1;
                    c[2] = 9 * i * 4 + 18 + 18 - j * 2 - 1;
                    c[3] = c[2] - 1;


                    for (int s = 0; s < 4; s++)
                    {
                        d[s] = Path.Combine(pathOrigin, $"{c[s]}_{tm}_{tn}_{s}.bmp");

                        // Missing files are skipped, so a partial grid is accepted.
                        if (File.Exists(d[s]))
                        {
                            // The folder name pairs grid position and centred position: i = 1, j =
                            // 2 gives [2_7]_[-2,3].
                            string resultImagePath2 = Path.Combine(resultImagePath, $"[{j}_{-i + 8}]_[{j - 4},{-i + 4}]");
                            if (!Directory.Exists(resultImagePath2))
                            {
                                Directory.CreateDirectory(resultImagePath2);
                            }
                            File.Copy(d[s], Path.Combine(resultImagePath2, $"{c[s]}_{tm}_{tn}_{s}.bmp"), true);
                            // Only cells with odd i+j, a checkerboard half of the grid, are copied
                            // into GroupSite.
                            if ((i + j) % 2 == 1)
                            {
                                string resultImagePath22 = Path.Combine(resultImagePath1, $"{s}");
                                if (!Directory.Exists(resultImagePath22))
                                {
                                    Directory.CreateDirectory(resultImagePath22);
                                }
                                File.Copy(d[s], Path.Combine(resultImagePath22, $"{c[s]}_{tm}_{tn}_{s}.bmp"), true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The same grouping over many wafers. Each subfolder of the chosen folder is a wafer, and
        /// its first subfolder holds images named by number. Results go to GroupDie and GroupSite
        /// beside the chosen folder, under the wafer and lot names.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            string pathOrigin = "";
            string imagePath = "";
            FolderBrowserDialog folderBrowserDlg = new FolderBrowserDialog();
            if (folderBrowserDlg.ShowDialog() == DialogResult.OK)
            {
                pathOrigin = folderBrowserDlg.SelectedPath;
                imagePath = Path.GetDirectoryName(pathOrigin);
            }
            else
                return;

            int[] c = new int[4];
            string[] d = new string[4];

            string[] path1 = Directory.GetDirectories(pathOrigin);
            for (int i = 0; i < path1.Length; i++)
            {
                // Only the first subfolder of each wafer folder is read; a wafer folder with no
                // subfolder makes the [0] index throw.
                string path2 = Directory.GetDirectories(path1[i])[0];

                string fileNameWafer = Path.GetFileName(path1[i]);
                string fileNameLot = Path.GetFileName(path2);

                string resultImagePath = Path.Combine(imagePath, "GroupDie", fileNameWafer, fileNameLot);
                string resultImagePath1 = Path.Combine(imagePath, "GroupSite", fileNameWafer, fileNameLot);

                for (int j = 0; j <= 8; j++)
                {
                    for (int k = 0; k <= 8; k++)
                    {              
                        // Same cell numbering as btnGroup040Images_Click, with j as the row and k
                        // as the column.
                        c[0] = 9 * j * 4 + k * 2;
                        c[1] = c[0] + 1;
                        c[2] = 9 * j * 4 + 18 + 18 - k * 2 - 1;
                        c[3] = c[2] - 1;

                        for (int s = 0; s < 4; s++)
                        {            
                            d[s] = Path.Combine(path2, c[s].ToString() + ".bmp");

                            if (File.Exists(d[s]))
                            {

                                // Here the centred position comes first: k = 2, j = 1 gives
                                // [-2,3]_[2,7].
                                string resultImagePath2 = Path.Combine(resultImagePath, $"[{k-4},{-j + 4}]_[{k},{-j + 8}]");
                                if (!Directory.Exists(resultImagePath2))
                                    Directory.CreateDirectory(resultImagePath2);

                                File.Copy(d[s], Path.Combine(resultImagePath2, $"{s}_{c[s]}.bmp"), true);

                                string resultImagePath22 = Path.Combine(resultImagePath1, $"{s}");
                                // The slot folder is created for every image found, but files are
                                // copied into it only when j+k is odd.
                                if (!Directory.Exists(resultImagePath22))
                                    Directory.CreateDirectory(resultImagePath22);
                                if ((j + k) % 2 == 1)
                                    File.Copy(d[s], Path.Combine(resultImagePath22, $"{s}_{c[s]}.bmp"), true);

                            }

                        }
                    }
                }
            }
            Console.WriteLine("040全Wafer图片分组 完成");
        }

        /// <summary>
        /// Rebuilds one lot's images from a chosen map text file whose name is the lot name. After
        /// three header lines, nine rows of nine characters mark the cells. A 1 copies the cell's
        /// four images from the old lot folder; a 2 substitutes reference images from the first 2
        /// cell found in the central 5 x 5 area.
        /// </summary>
        private void btn040WaferImagesCopy_Click(object sender, EventArgs e)
        {
            string path = @"X:\TestImages\图片处理";
            string path1 = Path.Combine(path, "ImagesOld");
            string path2 = Path.Combine(path, "ImagesNew");
            string path3 = Path.Combine(path, "OKSites");
            string path4 = Path.Combine(path, "MapTxt");
            string path5 = "";

            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            //初始化路径
            openFileDialog1.InitialDirectory = path4;       

            openFileDialog1.Filter = "文本文件|*.txt|C#文件|*.cs|所有文件|*.*";
            openFileDialog1.RestoreDirectory = true;
            openFileDialog1.FilterIndex = 1;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                path5 = openFileDialog1.FileName;
            else
                return;

            string s1 = Path.GetFileNameWithoutExtension(path5);
            string s2 = Path.Combine(path1, s1);
            var dir = new DirectoryInfo(s2);     //lot文件夹
            var fileDir = dir.GetDirectories();  //子文件
            // Only the first subfolder of the lot folder is used, and its name is reused for the
            // output folder under ImagesNew.
            string s3 = fileDir[0].Name;   //wafer_
            string s4 = Path.Combine(s2, s3);
            string s5 = Path.Combine(path2, s1, s3);
            if (!Directory.Exists(s5))
                Directory.CreateDirectory(s5);
            Directory.CreateDirectory(path3);

            int[] c = new int[4];
            string[] d = new string[4];
            string[] dest = new string[4];

            // The map is opened once per pass, and both passes skip the same three header lines.
            StreamReader srStr = new StreamReader(path5);
            for (int i = 0; i < 3; i++)
                srStr.ReadLine();
            //参考die（OK的site）
            int mark1 = 0;
            for (int i = 0; i < 9; i++)
            {
                string s21 = srStr.ReadLine();
                // Each map row needs at least nine characters; a shorter row makes c1[j] throw.
                char[] c1 = s21.ToCharArray();
                for (int j = 0; j < 9; j++)
                {
                    // Only rows and columns 2 to 6 are searched, and mark1 stops the search after
                    // the first match. If cells (3,4) and (5,5) are both 2, cell (3,4) supplies
                    // the references.
                    if (i >= 2 && i <= 6 && j >= 2 && j <= 6 && mark1 == 0)
                    {
                        if (c1[j] == '2')
                        {                   
                            // Same numbering as the grouping handlers: cell (3,4) gives 116, 117,
                            // 135, 134.
                            c[0] = 9 * i * 4 + j * 2;
                            c[1] = c[0] + 1;
                            c[2] = 9 * i * 4 + 18 + 18 - j * 2 - 1;
                            c[3] = c[2] - 1;                   
                            for (int k = 0; k < 4; ++k)
                            {
                                string a1 = c[k].ToString() + ".bmp";
                                d[k] = Path.Combine(s4, a1);
                                dest[k] = Path.Combine(path3, k.ToString() + ".bmp");
                                // Saved as 0.bmp to 3.bmp so the second pass can find them by
                                // slot.
                                File.Copy(d[k], dest[k], true); 
                            }
                            mark1 = 1;
                            break;
                        }
                    }
                }        
            }

            //wafer分类
            StreamReader srStr1 = new StreamReader(path5);
            for (int i = 0; i < 3; i++)
                srStr1.ReadLine();
            for (int i = 0; i < 9; i++)
            {
                string sCol = srStr1.ReadLine();
                char[] mapRow = sCol.ToCharArray();
                for (int j = 0; j < 9; j++)
                {
                    c[0] = 9 * i * 4 + j * 2;   //4张图片编号
                    c[1] = c[0] + 1;
                    c[2] = 9 * i * 4 + 18 + 18 - j * 2 - 1;
                    c[3] = c[2] - 1;

                    if (mapRow[j] == '1')   //正常site
                    {
                        for (int k = 0; k < 4; ++k)
                        {
                            string a1 = c[k].ToString() + ".bmp";
                            d[k] = Path.Combine(s4, a1);
                            dest[k] = Path.Combine(s5, a1);
                            File.Copy(d[k], dest[k], true);  //复制图片     
                        }
                    }

                    // Every cell marked 2 anywhere in the map, the reference cell included, gets
                    // the reference images; cells with any other character get no copy.
                    if (mapRow[j] == '2')//offset
                    {
                        for (int k = 0; k < 4; ++k)
                        {
                            string a1 = c[k].ToString() + ".bmp";
                            // Image k of the cell is the reference image k.bmp in OKSites.
                            d[k] = Path.Combine(path3, k.ToString() + ".bmp");
                            dest[k] = Path.Combine(s5, a1);
                            File.Copy(d[k], dest[k], true);
                        }
                    }
                }
            }

            // Prints the lot name once both passes are done.
            Console.WriteLine(s1 + " OK");

        }

        /// <summary>
        /// Inspects one fixed bitmap against a one-site model and prints how many site results hold
        /// at least one NG defect. The image index 979 matches the file's name.
        /// </summary>
        private void btnInspectOneImage_Click(object sender, EventArgs e)
        {

            string filePath = "P:\\MMC082-0322\\3a0a17a8-0aaa-b8ae-587a-e7e56b85992c\\979.bmp";


            string materialuid = "3a09b879-de0a-ea0d-1b6a-8addae2e59f5";
            int siteNum = 1;

            var imgIndex = 979;

            int mulSiteIndex = 0;
            InspectDefect inspectDefect = new InspectDefect();
             var re=inspectDefect.Init(materialuid, siteNum, out var log);


            var bytess = HalconTypeHelper.ImageFile2Bytes(filePath, 4096, 3072);


            var r = inspectDefect.GetImageResult(bytess, imgIndex, siteNum, mulSiteIndex, 0, 0, 0, 0, null, 4096, 3072);
 
            int ngCount = 0;

            r.SitesResults.ForEach((it) => {
                // A site result whose defect list is null is not counted.
                if (it.DefectNGResults!=null&&it.DefectNGResults.Count > 0)
                {
                    ngCount++;
                }
            });

            Console.WriteLine($"NgCount:{ngCount}");
        }

        /// <summary>
        /// Prints the name of each direct subfolder of a fixed folder, one per line.
        /// </summary>
        private void btnGetWaferIDAndGUID_Click(object sender, EventArgs e)
        {
            string path = @"X:\TestImages\图片处理\ImagesOld";

            //获取指定路径下面的所有资源文件夹
            string[] Dir = Directory.GetDirectories(path);

            for (int i = 0; i < Dir.Length; i++)
            {
                string lot = Path.GetFileName(Dir[i]);
                Console.WriteLine(lot);
                

            }

        }


        /// <summary>
        /// Opens PanelModelSet for ledType and posSite in a new modal form. The drawing-state event
        /// is wired to OnDrawingHandle so Frm_FormClosing can block closing while drawing is
        /// active.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            PanelModelSet panelModelSet = new PanelModelSet(ledType, posSite, 0);
            panelModelSet.DrawingHandleEvent += OnDrawingHandle;
            panelModelSet.Dock = DockStyle.Fill;
            panelModelSet.InitProduct();
            Form frm = new Form();
            frm.Size = new Size(1600, 1200);
            frm.Controls.Add(panelModelSet);
            frm.FormClosing += Frm_FormClosing;
            frm.ShowDialog();
        }

        /// <summary>
        /// Cancelling FormClosing keeps the form open and shows an error box while drawing is
        /// active.
        /// </summary>
        private void Frm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (isDrawing)
            {
                AppUtil.ShowErrorBox("当前正在画图，请结束画图后关闭页面!");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Called through DrawingHandleEvent; the parameter has the same name as the field, hence
        /// this.
        /// </summary>
        private void OnDrawingHandle(bool isDrawing)
        {
            this.isDrawing = isDrawing;
        }

        /// <summary>
        /// Each selected file is loaded, converted to bytes and disposed in turn, so only the byte
        /// arrays are passed on; the errMsg output of the splice call is not displayed.
        /// </summary>
        private void bnSplice_Click(object sender, EventArgs e)
        {
            // The 2 x 2 grid passed to the splice call: the selected images are given as two
            // rows by two columns.
            int rowNum = 2;
            int colNum = 2;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "图片文件|*.bmp|图片文件|*.jpg|所有文件|*.*";
            openFileDialog.Multiselect = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string[] files = openFileDialog.FileNames;
                List<byte[]> imgs = new List<byte[]>();
                for (int i = 0; i < files.Length; i++)
                {
                    HImage himage = new HImage(files[i]);
                    imgs.Add(HalconTypeHelper.HImage2Bytes(himage));
                    himage?.Dispose();
                }
                string errMsg = null;
                SpliceImagePlus.Instance.SpliceImages(imgs, rowNum, colNum, out errMsg);
            }
        }
        /// <summary>
        /// Only forces one garbage collection.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            GC.Collect();
        }

        /// <summary>
        /// Starts eight tasks that all read the field image, each running Canny sub-pixel edge
        /// extraction every 50 ms and logging the contour count. The handler returns at once
        /// without waiting for them.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            // The shared image is the first file of the benchmark's test folder.
            image = new HImage(Directory.GetFiles(@"D:\test\")[0]);
            int i = 0;
            while (i < 8)
            {
                i++;
                Task.Run(() =>
                {
                    int runCount = 0;
                    while (true)
                    {
                        // edges_sub_pix with the canny filter, alpha 1, and low and high
                        // thresholds 20 and 40.
                        var regionEdges = image.EdgesSubPix("canny", 1, 20, 40);
                        AppLog.Info("数量： " + regionEdges.CountObj().ToString());
                        regionEdges?.Dispose();
                        Thread.Sleep(50);
                        // runCount is checked before the increment, so each task runs the edge
                        // step at runCount 0 to 1001, 1002 times.
                        if (runCount > 1000)
                        {
                            return;
                        }
                        runCount++;
                    }
                });
            }
            
            // Logged as soon as the tasks are queued, not when they finish.
            AppLog.Info("出作用域了！");
        }

        /// <summary>
        /// Disposes the image set by button6_Click; nothing happens if none was set.
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            image?.Dispose();

        }

        /// <summary>
        /// When disposing, releases the designer's components container, then defers to the base
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a docked Sunny.UI panel holds every button at fixed pixel positions,
        /// each Click wired to its handler. AutoScaleMode None keeps those positions unscaled.
        /// </summary>
        private void InitializeComponent()
        {
            this.uiPanel1 = new Sunny.UI.UIPanel();
            this.button7 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.bnSplice = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.bnSimulater = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.btnGetWaferIDAndGUID = new System.Windows.Forms.Button();
            this.btnInspectOneImage = new System.Windows.Forms.Button();
            this.btn040WaferImagesCopy = new System.Windows.Forms.Button();
            this.btnGroup040Images = new System.Windows.Forms.Button();
            this.btnBigDieTest = new System.Windows.Forms.Button();
            this.btnCorrectImage = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.btnInspectBigDieWafer = new System.Windows.Forms.Button();
            this.btnInspectSmallDieWafer = new System.Windows.Forms.Button();
            this.btnBigDieDetect = new System.Windows.Forms.Button();
            this.btnDetectSmallDieImage = new System.Windows.Forms.Button();
            this.btnReadDieModel = new System.Windows.Forms.Button();
            this.btnTrainBigDieGoldenSample = new System.Windows.Forms.Button();
            this.btnCreateGoldenSample = new System.Windows.Forms.Button();
            this.uiPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // uiPanel1
            // 
            this.uiPanel1.Controls.Add(this.button7);
            this.uiPanel1.Controls.Add(this.button6);
            this.uiPanel1.Controls.Add(this.bnSplice);
            this.uiPanel1.Controls.Add(this.button5);
            this.uiPanel1.Controls.Add(this.bnSimulater);
            this.uiPanel1.Controls.Add(this.button4);
            this.uiPanel1.Controls.Add(this.button3);
            this.uiPanel1.Controls.Add(this.btnGetWaferIDAndGUID);
            this.uiPanel1.Controls.Add(this.btnInspectOneImage);
            this.uiPanel1.Controls.Add(this.btn040WaferImagesCopy);
            this.uiPanel1.Controls.Add(this.btnGroup040Images);
            this.uiPanel1.Controls.Add(this.btnBigDieTest);
            this.uiPanel1.Controls.Add(this.btnCorrectImage);
            this.uiPanel1.Controls.Add(this.button2);
            this.uiPanel1.Controls.Add(this.button1);
            this.uiPanel1.Controls.Add(this.btnInspectBigDieWafer);
            this.uiPanel1.Controls.Add(this.btnInspectSmallDieWafer);
            this.uiPanel1.Controls.Add(this.btnBigDieDetect);
            this.uiPanel1.Controls.Add(this.btnDetectSmallDieImage);
            this.uiPanel1.Controls.Add(this.btnReadDieModel);
            this.uiPanel1.Controls.Add(this.btnTrainBigDieGoldenSample);
            this.uiPanel1.Controls.Add(this.btnCreateGoldenSample);
            this.uiPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiPanel1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiPanel1.Location = new System.Drawing.Point(0, 0);
            this.uiPanel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.uiPanel1.MinimumSize = new System.Drawing.Size(1, 1);
            this.uiPanel1.Name = "uiPanel1";
            this.uiPanel1.Size = new System.Drawing.Size(996, 721);
            this.uiPanel1.TabIndex = 0;
            this.uiPanel1.Text = null;
            this.uiPanel1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.uiPanel1.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(822, 635);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(119, 69);
            this.button7.TabIndex = 39;
            this.button7.Text = "释放图像";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(687, 635);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(119, 69);
            this.button6.TabIndex = 38;
            this.button6.Text = "测试canny";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // bnSplice
            // 
            this.bnSplice.Location = new System.Drawing.Point(67, 538);
            this.bnSplice.Name = "bnSplice";
            this.bnSplice.Size = new System.Drawing.Size(254, 69);
            this.bnSplice.TabIndex = 37;
            this.bnSplice.Text = "拼接测试";
            this.bnSplice.UseVisualStyleBackColor = true;
            this.bnSplice.Click += new System.EventHandler(this.bnSplice_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(67, 441);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(254, 69);
            this.button5.TabIndex = 36;
            this.button5.Text = "算法UI测试";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // bnSimulater
            // 
            this.bnSimulater.Location = new System.Drawing.Point(67, 344);
            this.bnSimulater.Name = "bnSimulater";
            this.bnSimulater.Size = new System.Drawing.Size(254, 69);
            this.bnSimulater.TabIndex = 35;
            this.bnSimulater.Text = "仿真测试";
            this.bnSimulater.UseVisualStyleBackColor = true;
            this.bnSimulater.Click += new System.EventHandler(this.bnSimulater_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(687, 247);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(254, 69);
            this.button4.TabIndex = 34;
            this.button4.Text = "040全Wafer图片分组";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(67, 247);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(254, 69);
            this.button3.TabIndex = 33;
            this.button3.Text = "多线程训练大Die GoldenSample";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // btnGetWaferIDAndGUID
            // 
            this.btnGetWaferIDAndGUID.Location = new System.Drawing.Point(687, 538);
            this.btnGetWaferIDAndGUID.Name = "btnGetWaferIDAndGUID";
            this.btnGetWaferIDAndGUID.Size = new System.Drawing.Size(254, 69);
            this.btnGetWaferIDAndGUID.TabIndex = 32;
            this.btnGetWaferIDAndGUID.Text = "WaferID和GUID";
            this.btnGetWaferIDAndGUID.UseVisualStyleBackColor = true;
            this.btnGetWaferIDAndGUID.Click += new System.EventHandler(this.btnGetWaferIDAndGUID_Click);
            // 
            // btnInspectOneImage
            // 
            this.btnInspectOneImage.Location = new System.Drawing.Point(687, 441);
            this.btnInspectOneImage.Name = "btnInspectOneImage";
            this.btnInspectOneImage.Size = new System.Drawing.Size(254, 69);
            this.btnInspectOneImage.TabIndex = 31;
            this.btnInspectOneImage.Text = "单张图片检测";
            this.btnInspectOneImage.UseVisualStyleBackColor = true;
            this.btnInspectOneImage.Click += new System.EventHandler(this.btnInspectOneImage_Click);
            // 
            // btn040WaferImagesCopy
            // 
            this.btn040WaferImagesCopy.Location = new System.Drawing.Point(687, 344);
            this.btn040WaferImagesCopy.Name = "btn040WaferImagesCopy";
            this.btn040WaferImagesCopy.Size = new System.Drawing.Size(254, 69);
            this.btn040WaferImagesCopy.TabIndex = 30;
            this.btn040WaferImagesCopy.Text = "图片预处理";
            this.btn040WaferImagesCopy.UseVisualStyleBackColor = true;
            this.btn040WaferImagesCopy.Click += new System.EventHandler(this.btn040WaferImagesCopy_Click);
            // 
            // btnGroup040Images
            // 
            this.btnGroup040Images.Location = new System.Drawing.Point(687, 150);
            this.btnGroup040Images.Name = "btnGroup040Images";
            this.btnGroup040Images.Size = new System.Drawing.Size(254, 69);
            this.btnGroup040Images.TabIndex = 29;
            this.btnGroup040Images.Text = "040单Wafer图片分组";
            this.btnGroup040Images.UseVisualStyleBackColor = true;
            this.btnGroup040Images.Click += new System.EventHandler(this.btnGroup040Images_Click);
            // 
            // btnBigDieTest
            // 
            this.btnBigDieTest.Location = new System.Drawing.Point(376, 538);
            this.btnBigDieTest.Name = "btnBigDieTest";
            this.btnBigDieTest.Size = new System.Drawing.Size(254, 69);
            this.btnBigDieTest.TabIndex = 28;
            this.btnBigDieTest.Text = "大die全wafer测试(GoldenSample)";
            this.btnBigDieTest.UseVisualStyleBackColor = true;
            this.btnBigDieTest.Click += new System.EventHandler(this.btnBigDieTest_Click);
            // 
            // btnCorrectImage
            // 
            this.btnCorrectImage.Location = new System.Drawing.Point(687, 53);
            this.btnCorrectImage.Name = "btnCorrectImage";
            this.btnCorrectImage.Size = new System.Drawing.Size(254, 69);
            this.btnCorrectImage.TabIndex = 27;
            this.btnCorrectImage.Text = "畸变矫正";
            this.btnCorrectImage.UseVisualStyleBackColor = true;
            this.btnCorrectImage.Click += new System.EventHandler(this.btnCorrectImage_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(376, 635);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(254, 69);
            this.button2.TabIndex = 26;
            this.button2.Text = "cpu数";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(67, 635);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(254, 69);
            this.button1.TabIndex = 25;
            this.button1.Text = "大die多线程测试";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnInspectBigDieWafer
            // 
            this.btnInspectBigDieWafer.Location = new System.Drawing.Point(376, 441);
            this.btnInspectBigDieWafer.Name = "btnInspectBigDieWafer";
            this.btnInspectBigDieWafer.Size = new System.Drawing.Size(254, 69);
            this.btnInspectBigDieWafer.TabIndex = 24;
            this.btnInspectBigDieWafer.Text = "大die全wafer测试";
            this.btnInspectBigDieWafer.UseVisualStyleBackColor = true;
            this.btnInspectBigDieWafer.Click += new System.EventHandler(this.btnInspectBigDieWafer_Click);
            // 
            // btnInspectSmallDieWafer
            // 
            this.btnInspectSmallDieWafer.Location = new System.Drawing.Point(376, 247);
            this.btnInspectSmallDieWafer.Name = "btnInspectSmallDieWafer";
            this.btnInspectSmallDieWafer.Size = new System.Drawing.Size(254, 69);
            this.btnInspectSmallDieWafer.TabIndex = 23;
            this.btnInspectSmallDieWafer.Text = "小die全wafer测试";
            this.btnInspectSmallDieWafer.UseVisualStyleBackColor = true;
            this.btnInspectSmallDieWafer.Click += new System.EventHandler(this.btnInspectSmallDieWafer_Click);
            // 
            // btnBigDieDetect
            // 
            this.btnBigDieDetect.Location = new System.Drawing.Point(376, 344);
            this.btnBigDieDetect.Name = "btnBigDieDetect";
            this.btnBigDieDetect.Size = new System.Drawing.Size(254, 69);
            this.btnBigDieDetect.TabIndex = 22;
            this.btnBigDieDetect.Text = "大die图片检测测试";
            this.btnBigDieDetect.UseVisualStyleBackColor = true;
            this.btnBigDieDetect.Click += new System.EventHandler(this.btnBigDieDetect_Click);
            // 
            // btnDetectSmallDieImage
            // 
            this.btnDetectSmallDieImage.Location = new System.Drawing.Point(376, 150);
            this.btnDetectSmallDieImage.Name = "btnDetectSmallDieImage";
            this.btnDetectSmallDieImage.Size = new System.Drawing.Size(254, 69);
            this.btnDetectSmallDieImage.TabIndex = 21;
            this.btnDetectSmallDieImage.Text = "小die图片检测测试";
            this.btnDetectSmallDieImage.UseVisualStyleBackColor = true;
            this.btnDetectSmallDieImage.Click += new System.EventHandler(this.btnDetectSmallDieImage_Click);
            // 
            // btnReadDieModel
            // 
            this.btnReadDieModel.Location = new System.Drawing.Point(376, 53);
            this.btnReadDieModel.Name = "btnReadDieModel";
            this.btnReadDieModel.Size = new System.Drawing.Size(254, 69);
            this.btnReadDieModel.TabIndex = 20;
            this.btnReadDieModel.Text = "检测初始化接口测试";
            this.btnReadDieModel.UseVisualStyleBackColor = true;
            this.btnReadDieModel.Click += new System.EventHandler(this.btnReadDieModel_Click);
            // 
            // btnTrainBigDieGoldenSample
            // 
            this.btnTrainBigDieGoldenSample.Location = new System.Drawing.Point(67, 150);
            this.btnTrainBigDieGoldenSample.Name = "btnTrainBigDieGoldenSample";
            this.btnTrainBigDieGoldenSample.Size = new System.Drawing.Size(254, 69);
            this.btnTrainBigDieGoldenSample.TabIndex = 19;
            this.btnTrainBigDieGoldenSample.Text = "训练大Die GoldenSample";
            this.btnTrainBigDieGoldenSample.UseVisualStyleBackColor = true;
            this.btnTrainBigDieGoldenSample.Click += new System.EventHandler(this.btnTrainBigDieGoldenSample_Click);
            // 
            // btnCreateGoldenSample
            // 
            this.btnCreateGoldenSample.Location = new System.Drawing.Point(65, 53);
            this.btnCreateGoldenSample.Name = "btnCreateGoldenSample";
            this.btnCreateGoldenSample.Size = new System.Drawing.Size(254, 69);
            this.btnCreateGoldenSample.TabIndex = 18;
            this.btnCreateGoldenSample.Text = "训练小dieGoldenSample";
            this.btnCreateGoldenSample.UseVisualStyleBackColor = true;
            this.btnCreateGoldenSample.Click += new System.EventHandler(this.btnCreateGoldenSample_Click);
            // 
            // PanelFunction
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.uiPanel1);
            this.Name = "PanelFunction";
            this.Size = new System.Drawing.Size(996, 721);
            this.uiPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
