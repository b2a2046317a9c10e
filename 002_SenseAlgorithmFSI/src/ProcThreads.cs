/*
 * Runs image inspection across a pool of MThread workers that all share one InspectDefectPro.
 * Start first tears down any earlier pool, initialises the shared defect tool for the product and
 * site, and builds ThreadCount workers wired to OnSmallMapProcDone. It starts them only when that
 * initialisation succeeded. AddImg spreads incoming images over the workers by image index, and
 * each worker's finished result is forwarded to ImageProcDoneEvent. Stop unhooks and stops every
 * worker, drops the list and swaps in a fresh, uninitialised defect tool, so Start must run again
 * before images are accepted.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using Sense.Client.SDK;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// 处理线程集合
    /// </summary>
    public class ProcThreads
    {
        /// <summary>
        /// Set true by Start only after every worker was started; AddImg ignores input while it is
        /// false.
        /// </summary>
        private bool _isRunning = false;
        private bool stopFlag = false;
        public List<MThread> ProcTheads;
        private string productId = "";
        private int siteNum;
        /// <summary>
        /// 程序处理线程
        /// </summary>
        public int ThreadCount { get; set; } = 8;
        /// <summary>
        /// 图像处理单元
        /// </summary>
        public InspectDefectPro defectTool
        {
            get;
            private set;
        }
        /// <summary>
        /// 大图检测图像算法处理完成
        /// </summary>
        public PosImageProcDoneHandler? ImageProcDoneEvent;

        /// <summary>
        /// 程序处理线程集合
        /// </summary>
        public ProcThreads()
        {
            stopFlag = false;
            _isRunning = false;
            this.ProcTheads = new List<MThread>();
            this.defectTool = new InspectDefectPro();

        }

        /// <summary>
        /// 释放资源
        /// </summary>
        ~ProcThreads()
        {
            // The finalizer runs Stop, so workers still present when the object is collected are
            // stopped and the defect tool is disposed.
            this.Stop();
        }

        /// <summary>
        /// 线程是否正在运行
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return _isRunning;
            }
        }
        /// <summary>
        /// 启动处理
        /// </summary>
        /// <param name="product"></param>
        /// <param name="siteNum"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public bool Start(string product, int siteNum, string title = "")
        {

            // Clearing any earlier pool first means a repeated Start never leaves old workers
            // running beside the new ones.
            this.Stop();
            stopFlag = false;
            HalconDotNet.HOperatorSet.SetSystem("temporary_mem_cache", "false");
            this.ProcTheads = new List<MThread>();

            var threadCount = ThreadCount;
            string strReturn;
            // Workers are built even when Init fails; the failure branch below then stops and
            // discards them without starting any, and false is returned to the caller.
            bool Result = defectTool.Init(product, siteNum, out strReturn, title, false);
            for (int i = 0; i < threadCount; i++)
            {
                MThread proc = new MThread();
                proc.TName = "Proc-" + (i + 1);
                proc.TIndex = i;
                // Every worker holds the same InspectDefectPro instance.
                proc.defectTool = defectTool;
                proc.ProcDone += OnSmallMapProcDone;
                this.ProcTheads.Add(proc);
            }

            if (!Result)
            {
                //启动失败
                this.Stop();
            }
            else
            {
                foreach (var item in ProcTheads)
                {
                    item.Start();
                }
                _isRunning = true;
            }
            return Result;
        }
        /// <summary>
        /// 停止工作
        /// </summary>
        public void Stop()
        {
            stopFlag = true;
            if (ProcTheads != null)
            {
                if (ProcTheads.Count > 0)
                {
                    //停止
                    foreach (var item in ProcTheads)
                    {
                        if (item != null)
                        {
                            item.ProcDone -= OnSmallMapProcDone;
                            item.Stop(100L);
                        }
                    }
                    ProcTheads.Clear();
                    // The list is set to null only when it held workers; an empty list stays as it
                    // is.
                    ProcTheads = null;
                }
            }
            defectTool?.Dispose();
            // A fresh tool replaces the disposed one so defectTool is never left disposed, but
            // this new tool has not been through Init.
            defectTool = new InspectDefectPro();
            GC.Collect();
            _isRunning = false;
        }
        /// <summary>
        /// 加入图像数据
        /// </summary>
        /// <param name="input"></param>
        public void AddImg(InspectData input)
        {
            AppCfg.Instance.Cfg.ShowMode = false;
            if (IsRunning)
            {
                // Images are handed out round-robin by index: with ThreadCount 8, imageIndex 19
                // gives 19 % 8 = 3, the worker named Proc-4. The Count check keeps the lookup in
                // range if ThreadCount was changed after Start.
                if (ProcTheads.Count > input.imageIndex % this.ThreadCount && ProcTheads[input.imageIndex % this.ThreadCount] != null)
                {
                    ProcTheads[input.imageIndex % this.ThreadCount].AddInspectData(input);
                }
            }

        }
        #region 私有函数
        /// <summary>
        /// 小图检测图像算法处理完成的回调函数
        /// </summary>
        /// <param name="result"></param>
        private void OnSmallMapProcDone(ImageResult result)
        {
            // Exceptions thrown by event subscribers are caught and logged here, so they do not
            // reach the worker that raised ProcDone; the completion itself is logged only when a
            // subscriber is attached.
            try
            {
                {

                    if (ImageProcDoneEvent != null)
                    {
                        ImageProcDoneEvent(result);
                        Console.WriteLine("大图 ImgIndex：" + result.ImgIndex + "，结果传输完成");
                        Logger.LogInfo("大图 ImgIndex：" + result.ImgIndex + "，结果传输完成");
                    }

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ProcThreads OnSmallMapProcDone Error:" + ex.ToString());
                Logger.LogInfo("ProcThreads OnSmallMapProcDone Error:" + ex.ToString());
            }
            finally
            {
            }
        }
        #endregion
        public static readonly object locker = new object();
    }
}
