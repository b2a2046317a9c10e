/*
 * Splits a grid of images into rows, splices each row on its own thread with LineSpliceMgr, then
 * joins the row results vertically into one image. SpliceImages lays out the grid row-major and
 * starts one thread per row. It also starts a SpliceAll thread that polls the row managers until
 * all report done or the time limit passes, then runs a vertical LineSpliceMgr in that thread. The
 * outcome goes to SpliceDone, SpliceSuccess, SpliceErrorMessage and SplicedImage, which GetBytes
 * and SaveImage read. The job finishes asynchronously, so results are meaningful once SpliceDone
 * is true.
 */
using HalconDotNet;
using Sense.Algorithm.FSI;
using System;
using System.Collections.Generic;

namespace Sense.ProcessImage
{
    /// <summary>
    /// Singleton that runs one splice job at a time; a new SpliceImages call waits for the previous
    /// job's threads, then disposes its row managers and result image.
    /// </summary>
    public class SpliceImagePlus : IDisposable
    {
        /// <summary>
        /// Returns the shared instance made by the field initializer; the null check creates one if
        /// it is missing.
        /// </summary>
        public static SpliceImagePlus Instance
        {
            get
            {
                if (instance == null)
                    instance = new SpliceImagePlus();
                return instance;
            }
        }
        private static SpliceImagePlus instance = new SpliceImagePlus();

        /// <summary>
        /// Holds the vertical manager's LineImage after a successful job; Dispose releases it at
        /// the start of the next job.
        /// </summary>
        public HImage SplicedImage { get; set; }
        public bool SpliceDone { get; set; } = false;
        public bool SpliceSuccess { get; set; } = false;
        /// <summary>
        /// Only SpliceAll sets this, and it keeps its last value across jobs until a failure
        /// overwrites it.
        /// </summary>
        public string SpliceErrorMessage { get; set; } = "未完成";
        public int RowNum { get; set; } = 0;
        public int ColNum { get; set; } = 0;
        /// <summary>
        /// Row managers in row order; SpliceAll reads them from its own thread while the row
        /// threads update their flags.
        /// </summary>
        public List<LineSpliceMgr> LineSpliceMgrs { get; set; } = new List<LineSpliceMgr>();
        private List<System.Threading.Thread> SpliceThreads = new List<System.Threading.Thread>();
        /// <summary>
        /// Copied into every row manager and into the vertical manager.
        /// </summary>
        public double ModelSizeWidth { get; set; } = 500;
        public double ModelSizeHeight { get; set; } = 250;

        /// <summary>
        /// Disposes each row manager, which holds its input stack and row image, and the last
        /// spliced image; SpliceImages calls this before every new job.
        /// </summary>
        public void Dispose()
        {
            foreach (var item in LineSpliceMgrs)
            {
                item?.Dispose();
            }
            LineSpliceMgrs.Clear();
            SplicedImage?.Dispose();
        }
        /// <summary>
        /// Returns null when no spliced image exists or the conversion throws; width and height
        /// stay 0 if there is no image.
        /// </summary>
        public byte[] GetBytes(out int width, out int height)
        {
            byte[] bytes = null;
            width = 0;
            height = 0;
            try
            {
                if (SplicedImage != null && SplicedImage.IsInitialized())
                {
                    SplicedImage.GetImageSize(out width, out height);
                    bytes = HalconTypeHelper.HImage2Bytes(SplicedImage);
                }
            }
            catch (System.Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
            return bytes;
        }

        /// <summary>
        /// Creates the target's parent directory first, then writes a BMP; returns false when no
        /// spliced image exists or any step throws.
        /// </summary>
        public Boolean SaveImage(String pathFile)
        {
            Boolean ret = false;
            try
            {
                var parentPath = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(pathFile));
                if (!string.IsNullOrEmpty(parentPath) && !System.IO.Directory.Exists(parentPath))
                {
                    System.IO.Directory.CreateDirectory(parentPath);
                }
                if (SplicedImage != null && SplicedImage.IsInitialized())
                {
                    SplicedImage.WriteImage("bmp", 0, pathFile);
                    ret = true;
                }
            }
            catch (System.Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
            return ret;
        }


        /// <summary>
        /// ImageDatas is read row-major and must hold at least RowNum * ColNum images: with RowNum
        /// = 2 and ColNum = 3, row 0 gets indices 0–2 and row 1 gets 3–5. The method only starts
        /// threads, and completion is reported later through SpliceDone.
        /// </summary>
        public Boolean SpliceImages(HImage[] ImageDatas, int RowNum, int ColNum, out String ErrMsg)
        {
            Boolean ret = false;
            ErrMsg = "";
            try
            {
                // Waits for the previous job's row and SpliceAll threads, then clears its managers
                // and image before starting so SpliceAll only sees this job's rows.
                SpliceThreads.ForEach(t => t.Join()); SpliceThreads.Clear();
                Dispose();
                // Resetting the flags before any thread starts keeps a poller from seeing the
                // previous job's completion.
                this.RowNum = RowNum; SpliceDone = SpliceSuccess = false;
                for (int i = 0; i < RowNum; i++)
                {
                    LineSpliceMgr lineSpliceMgr = new LineSpliceMgr();
                    lineSpliceMgr.ImageNum = ColNum;
                    // The fresh object is disposed and re-created as an empty object tuple, then
                    // the row stack grows by repeated concatenation, disposing each previous stack
                    // object.
                    HImage LineImages = new HImage();
                    LineImages.Dispose();
                    LineImages.GenEmptyObj();
                    for (int j = 0; j < ColNum; j++)
                    {
                        var tmpLineImages = LineImages.ConcatObj(ImageDatas[i * ColNum + j]);
                        LineImages.Dispose();
                        LineImages = tmpLineImages;
                    }
                    lineSpliceMgr.LineImages = LineImages;
                    lineSpliceMgr.RowIndex = i;
                    lineSpliceMgr.ModelSizeWidth = ModelSizeWidth;
                    lineSpliceMgr.ModelSizeHeight = ModelSizeHeight;
                    // Each row runs SpliceImage on its own thread, and its manager joins the list
                    // right after the thread starts.
                    System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(lineSpliceMgr.SpliceImage));
                    thread.Start(); SpliceThreads.Add(thread);
                    LineSpliceMgrs.Add(lineSpliceMgr);
                }

                // Started last, so LineSpliceMgrs already holds every row when it begins polling.
                System.Threading.Thread threadSpliceAll = new System.Threading.Thread(new System.Threading.ThreadStart(this.SpliceAll));
                threadSpliceAll.Start(); SpliceThreads.Add(threadSpliceAll);
            }
            catch (Exception ex)
            {
                ret = false;
                ErrMsg = ex.Message;
                AppLog.Error(ex.ToString());
            }
            finally
            {

            }
            return ret;
        }

        /// <summary>
        /// Polls the row managers until all are done, then stacks the row images and splices them
        /// top to bottom on this thread.
        /// </summary>
        public void SpliceAll()
        {
            TimeCount sp = new TimeCount();
            sp.Reset();
            while (true)
            {
                // Timeout check against the TimeCount started above; it also ends the wait when
                // LineSpliceMgrs is empty, since that case is never treated as done.
                if (sp.GetTime() > 30000)
                {
                    SpliceDone = true;
                    SpliceSuccess = false;
                    SpliceErrorMessage = "超时";
                    break;
                }
                if (LineSpliceMgrs.Count > 0)
                {
                    var tmpSpliceDone = true;
                    var tmpSpliceSuccess = true;
                    foreach (var item in LineSpliceMgrs)
                    {
                        // The job is done only when every row reports SpliceDone, and a single
                        // failed row makes the whole splice fail.
                        tmpSpliceDone &= item.SpliceDone;
                        tmpSpliceSuccess &= item.SpliceSuccess;
                    }
                    if (tmpSpliceDone)
                    {
                        if (tmpSpliceSuccess)
                        {
                            HImage totalImageTmp = new HImage();
                            totalImageTmp.GenEmptyObj();
                            totalImageTmp.Dispose();
                            // Rows are stacked in list order, which is row order, so the vertical
                            // pass pairs each row with the next one.
                            totalImageTmp = LineSpliceMgrs[0].LineImage.Clone();
                            totalImageTmp.GetImageSize(out var width, out var height);
                            for (int i = 1; i < LineSpliceMgrs.Count; i++)
                            {
                                var tmpImage = totalImageTmp.ConcatObj(LineSpliceMgrs[i].LineImage);
                                totalImageTmp.Dispose();
                                totalImageTmp = tmpImage;
                            }
                            LineSpliceMgr lineSpliceMgr = new LineSpliceMgr();
                            lineSpliceMgr.IsHorizontal = false;
                            lineSpliceMgr.LineImages = totalImageTmp;
                            // RowIndex = RowNum lies past the row indices 0 to RowNum-1, so the
                            // vertical pass writes its model and BMP files under a name no row
                            // uses.
                            lineSpliceMgr.RowIndex = RowNum;
                            // ImageNum must equal the row count or the vertical join rejects the
                            // stack.
                            lineSpliceMgr.ImageNum = RowNum;
                            lineSpliceMgr.ModelSizeWidth = ModelSizeWidth;
                            lineSpliceMgr.ModelSizeHeight = ModelSizeHeight;
                            // Runs synchronously on this thread; with RowNum = 1 it has no pairs
                            // to join and reports failure with its default message.
                            lineSpliceMgr.SpliceImage();
                            if (lineSpliceMgr.SpliceDone && lineSpliceMgr.SpliceSuccess)
                            {
                                SpliceDone = true;
                                SpliceSuccess = true;
                                // The result image belongs to the vertical manager, which is not
                                // in LineSpliceMgrs; it is released through SplicedImage in
                                // Dispose.
                                SplicedImage = lineSpliceMgr.LineImage;
                            }
                            else
                            {
                                SpliceDone = true;
                                SpliceSuccess = false;
                                SpliceErrorMessage = lineSpliceMgr.SpliceMsg;
                            }
                        }
                        else
                        {
                            SpliceDone = true;
                            SpliceSuccess = false;
                            SpliceErrorMessage = "单行拼接失败!";
                        }
                        // Leaves the loop once a result is recorded; until then each pass sleeps 1
                        // ms.
                        break;
                    }
                }
                System.Threading.Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Stores the grid size and model strip sizes on the singleton, converts the byte buffers
        /// through HalconTypeHelper with 4096 and 3072 as arguments, and forwards to the HImage
        /// overload.
        /// </summary>
        public Boolean SpliceImages(List<byte[]> ImageDatas, int RowNum, int ColNum, out String ErrMsg, double ModelSizeWidth = 500, double ModelSizeHeight = 250)
        {
            Boolean ret = false;
            ErrMsg = "";
            try
            {
                this.RowNum = RowNum;
                this.ColNum = ColNum;
                this.ModelSizeWidth = ModelSizeWidth;
                this.ModelSizeHeight = ModelSizeHeight;
                HImage[] iImages = HalconTypeHelper.Bytes2HImages(ImageDatas, 4096, 3072);
                ret = SpliceImages(iImages, RowNum, ColNum, out ErrMsg);
            }
            catch (Exception ex)
            {
                ret = false;
                ErrMsg = ex.Message;
                AppLog.Error(ex.ToString());
            }
            finally
            {

            }
            return ret;
        }
    }
}
