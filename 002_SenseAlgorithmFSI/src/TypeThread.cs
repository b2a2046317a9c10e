/*
 * Runs one background worker that turns queued raw 8-bit frames into Halcon images and classifies
 * the dies in each through a MatchTool. Callers push DieTypeData with AddInspectData. The thread
 * started by Start takes items off the shared queue under a lock, builds an image, calls
 * GetDieTypes with the item's die list and hands the result to ProcDone on the worker thread. Stop
 * raises the stop flag, waits for the loop to end and empties the queue, after which Start can
 * create a new thread. The queue and the stop and running flags are the state shared between
 * caller and worker.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Sense.Client.SDK;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// One frame for die-type matching: imageData holds 8-bit pixels row by row. It must have at
    /// least imageWidth × imageHeight bytes, e.g. 786432 for 1024 × 768, since the image is built
    /// from that many bytes. DieInfos lists the dies to classify in the frame.
    /// </summary>
    public class DieTypeData
    {
        public DieTypeData()
        {
        }

        public byte[] imageData;
        public int imageIndex;
        public int imageWidth;
        public int imageHeight;
        public List<SiteInfoInCameraView> DieInfos = new List<SiteInfoInCameraView>();
    }

    /// <summary>
    /// 处理线程
    /// </summary>
    public class TypeThread
    {

        #region 线程处理

        /// <summary>
        /// 内部处理线程
        /// </summary>
        private Thread _threadRun = null;

        /// <summary>
        /// 停止标识
        /// </summary>
        private bool _StopFlag = false;
        /// <summary>
        /// 线程是否运行
        /// </summary>
        private bool _IsRuning = false;

        /// <summary>
        /// 检测图像队列
        /// </summary>
        private Queue<DieTypeData> InspectDataQueue;

        /// <summary>
        /// Raised on the worker thread with each GetDieTypes result, so a slow handler delays the
        /// next queued frame.
        /// </summary>
        public DieTypeDoneHandler? ProcDone;

        /// <summary>
        /// Each instance gets its own MatchTool from the constructor; the setter can swap it, and
        /// the worker uses whatever is set when it processes a frame.
        /// </summary>
        public MatchTool matchTool { get; set; }

        private readonly object locker = new object();
        /// <summary>
        /// Not used by the queue logic; the queue is unbounded.
        /// </summary>
        private int MAX_Array = 200;
        #endregion

        public TypeThread()
        {

            this.InspectDataQueue = new Queue<DieTypeData>();
            this.matchTool = new MatchTool();
            this._threadRun = null;
            this.TName = "";
            this._StopFlag = false;
            this._IsRuning = false;
        }

        /// <summary>
        /// 线程是否在运行
        /// </summary>
        public bool IsRuning
        {
            get
            {
                return _IsRuning;
            }
        }

        /// <summary>
        /// 线程名称
        /// </summary>
        public string TName { get; set; }
        /// <summary>
        /// 线程索引
        /// </summary>
        public int TIndex { get; set; }

        /// <summary>
        /// 加入图像数据
        /// </summary>
        /// <param name="data"></param>
        public void AddInspectData(DieTypeData data)
        {
            lock (locker)
            {
                InspectDataQueue.Enqueue(data);

            }
        }

        /// <summary>
        /// 启动线程处理
        /// </summary>
        /// <returns></returns>
        public bool Start()
        {
            bool ret = false;
            try
            {

                // A thread that already exists is left alone and true is still returned. _IsRuning
                // is only set once ProcRun begins, so checking _threadRun as well stops a second
                // Start in that gap from creating another thread.
                if (!_IsRuning && _threadRun == null)
                {
                    _StopFlag = false;
                    // A new queue means frames added before Start are dropped.
                    InspectDataQueue = new Queue<DieTypeData>();

                    //正在运行
                    _threadRun = new Thread(this.ProcRun);
                    _threadRun.Priority = ThreadPriority.AboveNormal;
                    if (TName != null && TName.Length > 0)
                    {
                        _threadRun.Name = TName;
                    }
                    _threadRun.Start();
                }
                ret = true;

            }
            catch (Exception ex)
            {
                Console.WriteLine("MThread Start Error:" + ex.ToString());
                Logger.LogInfo("MThread Start Error:" + ex.ToString());
            }

            return ret;
        }

        /// <summary>
        /// 停止线程处理
        /// </summary>
        /// <param name="nWait"></param>
        public void Stop(long nWait = 100)
        {
            //通知线程停止执行
            _StopFlag = true;
            try
            {

                if (_threadRun != null)
                {
                    //等待计算结束
                    if (nWait > 0)
                    {
                        // Each pass joins twice for 1 ms and sleeps 1 ms, so the loop ends once
                        // the thread has finished or once TimeCount reports more than nWait
                        // elapsed; with nWait 0 or less no wait happens.
                        TimeCount tc = new TimeCount();
                        bool bresult = true;
                        while (true)
                        {
                            //超时退出
                            if (tc.GetTime() > nWait)
                                break;
                            // 等待
                            bresult = _threadRun.Join(1);
                            if (_threadRun != null)
                            {
                                bresult = bresult && _threadRun.Join(1);
                            }
                            Thread.Sleep(1);
                            if (bresult)
                                break;//结束
                        }
                    }
                    // A worker still busy after nWait (at once with no wait) is aborted, so no old
                    // loop runs on beside the one a later Start creates. Thread.Abort throws
                    // PlatformNotSupportedException on .NET 6; it is caught below, and the
                    // finally block still clears the thread reference.
                    if (_threadRun.IsAlive)
                    {
                        _threadRun.Abort();
                    }
                }
                //彻底清除此对象所未的变量，以免再次启动本类时误读其值  
                lock (locker)
                {
                    // The queue is emptied and replaced under the same lock AddInspectData uses,
                    // so a concurrent enqueue lands either before the clear or in the new queue.
                    InspectDataQueue.Clear();
                    InspectDataQueue = new Queue<DieTypeData>();
                }
                System.GC.Collect();//强制回收  

            }
            catch (Exception ex)
            {
                Console.WriteLine("MThread stop Error:" + ex.ToString());
                Logger.LogInfo("MThread stop Error:" + ex.ToString());
            }
            finally
            {
                // Clearing the reference in finally lets a later Start pass its null check even
                // when stopping threw.
                _threadRun = null;
                _IsRuning = false;
            }
        }


        /// <summary>
        /// 处理线程执行函数
        /// </summary>
        public void ProcRun()
        {
            Console.WriteLine("处理线程(" + TName + ")启动");
            Logger.LogInfo("处理线程(" + TName + ")启动");

            // The running flag is owned by this loop: it is set on entry and cleared on exit.
            _IsRuning = true;
            TimeCount tc = new TimeCount();
            //处理时间
            while (true)
            {
                if (_StopFlag)
                {
                    Console.WriteLine("处理线程(" + TName + ")请求停止:" + TName);
                    Logger.LogInfo("处理线程(" + TName + ")请求停止:" + TName);
                    // Pending items are discarded under the lock, as AddInspectData may still be
                    // enqueuing.
                    lock (locker)
                    {
                        InspectDataQueue.Clear();
                    }
                    break;
                }
                try
                {
                    //读取队列计算
                    DieTypeData inspectData = null;
                    //处理图像
                    lock (locker)
                    {
                        if (InspectDataQueue.Count > 0)
                        {
                            inspectData = InspectDataQueue.Dequeue();

                        }
                        else
                        {
                            // An empty queue sleeps here for 1 ms while the lock is held, and the
                            // loop end adds another 1 ms, so an idle worker polls about every 2
                            // ms.
                            Thread.Sleep(1);
                        }
                    }

                    if (inspectData != null)
                    {
                        tc.Reset();
                        var imagedata = inspectData.imageData;
                        // GenImage1 takes a pointer, so the managed bytes are copied into an
                        // unmanaged buffer. The buffer is freed right after because Halcon's
                        // gen_image1 copies the pixels into the new image.
                        var intPtr = Marshal.AllocHGlobal(imagedata.Length);
                        Marshal.Copy(imagedata, 0, intPtr, imagedata.Length);
                        HalconDotNet.HImage hImage = new HalconDotNet.HImage();
                        hImage.GenImage1("byte", inspectData.imageWidth, inspectData.imageHeight, intPtr);
                        Marshal.FreeHGlobal(intPtr);
                        // Only the die results leave the worker; the image is disposed after
                        // ProcDone returns.
                        var data = matchTool.GetDieTypes(hImage, inspectData.DieInfos);

                        if (ProcDone != null)
                        {
                            ProcDone(data);
                        }

                        hImage.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("MThread ProcRun Error:" + ex.ToString());
                    Logger.LogInfo("MThread ProcRun Error:" + ex.ToString());
                }
                finally
                {

                }

                Thread.Sleep(1);
            }
            // Both flags are reset on exit, so the stop request is consumed and the object can be
            // started again.
            _IsRuning = false;
            _StopFlag = false;
            Console.WriteLine("处理线程(" + TName + ")退出");
            Logger.LogInfo("处理线程(" + TName + ")退出");


        }

    }
}
