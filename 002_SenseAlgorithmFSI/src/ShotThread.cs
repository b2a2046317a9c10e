/*
 * Defines a raw grey frame and a worker that matches queued frames one at a time on its own
 * thread. AddInspectData enqueues under a lock. ProcRun, which Start launches, polls the queue,
 * wraps each byte buffer as a single-channel byte HALCON image, calls matchTool.GetShot and passes
 * the result to ProcDone on the worker thread. Stop sets a flag that the loop checks on each pass,
 * waits briefly, aborts a worker that is still running, and discards queued frames, so frames not
 * yet matched are lost.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Sense.Algorithm.FSI
{
    public class ShotData
    {
        /// <summary>
        /// Pixel buffer handed to GenImage1 as a "byte" image of imageWidth by imageHeight, so it
        /// must hold at least that many bytes.
        /// </summary>
        public byte[] imageData;
        /// <summary>
        /// MatchShotThreads uses this only to choose which worker receives the frame.
        /// </summary>
        public int imageIndex;
        public int imageWidth;
        public int imageHeight;
    }
    public class ShotThread
    {

        private Thread _threadRun;
        private bool _StopFlag;
        private bool _IsRuning;
        private Queue<ShotData> InspectDataQueue;
        /// <summary>
        /// Called on the worker thread once for each frame matched without an exception.
        /// </summary>
        public DieTypeDoneHandler ProcDone;
        public MatchTool matchTool { get; set; }
        private int MAX_Array = 200;
        /// <summary>
        /// Guards the enqueues, dequeues and clears of InspectDataQueue done by caller and worker
        /// threads.
        /// </summary>
        private Object locker = new Object();

        public ShotThread()
        {
            InspectDataQueue = new Queue<ShotData>();
            _threadRun = null;
            this.TName = "";
            _StopFlag = false;
            _IsRuning = false;
            // Default tool; MatchShotThreads replaces it with its shared tool before calling
            // Start.
            matchTool = new MatchTool();
        }

        public bool IsRuning
        {
            get { return _IsRuning; }
        }
        public string TName { get; set; }
        public int TIndex { get; set; }

        public void AddInspectData(ShotData data)
        {
            lock (locker)
            {
                InspectDataQueue.Enqueue(data);
            }
        }
        public bool Start()
        {
            bool ret = false;
            try
            {
                // A second Start while a worker already exists does nothing but still returns
                // true.
                if (!_IsRuning && _threadRun == null)
                {
                    _StopFlag = false;
                    // Replaces the queue, so frames added before Start are discarded.
                    InspectDataQueue = new Queue<ShotData>();
                    _threadRun = new Thread(new ThreadStart(ProcRun));
                    _threadRun.Priority = ThreadPriority.AboveNormal;
                    if (TName != null && TName.Length > 0) _threadRun.Name = TName;
                    _threadRun.Start();
                }
                ret = true;
            }
            catch (Exception er)
            {
                Console.WriteLine("MThread Start Error:" + er.ToString());
                Sense.Client.SDK.Logger.LogInfo("MThread Start Error:" + er.ToString());
            }
            return ret;

        }
        public void Stop(long nWait = 100)
        {
            // The worker loop reads this flag once per pass, so it exits between frames; only a
            // worker still matching after nWait is aborted.
            _StopFlag = true;

            try
            {
                
                if (_threadRun != null)
                {
                    if (nWait > 0)
                    {
                        TimeCount timeCount = new TimeCount();
                        bool fJoin = true;
                        while (true)
                        {
                            // Waits at most nWait milliseconds in total.
                            if (timeCount.GetTime() > nWait) break;
                            // Each pass joins for 1 ms; only when that succeeds does a second 1 ms
                            // join run to confirm that the thread has ended.
                            fJoin = this._threadRun.Join(1);
                            if (_threadRun != null)
                            {
                                fJoin = fJoin && _threadRun.Join(1);
                            }
                            Thread.Sleep(1);
                            if (fJoin) break;
                        }
                    }
                    // A worker still busy after nWait (at once with nWait <= 0) is aborted, so no
                    // old loop runs on beside the one a later Start creates.
                    if (_threadRun.IsAlive)
                    {
                        _threadRun.Abort();
                    }
                }

                // Drops anything enqueued after the worker left its loop, so a later Start begins
                // empty.
                lock (locker)
                {
                    InspectDataQueue.Clear();
                    InspectDataQueue = new Queue<ShotData>();
                }
                GC.Collect();
            }
            catch (Exception er)
            {
                Console.WriteLine("MThread stop Error:" + er.ToString());
                Sense.Client.SDK.Logger.LogInfo("MThread stop Error:" + er.ToString());
            }
            finally
            {
                // Reset even after an error, so Start can create a new worker.
                _threadRun = null;
                _IsRuning = false;
            }

        }

        public void ProcRun()
        {
            Console.WriteLine("处理线程(" + TName + ")启动");
            Sense.Client.SDK.Logger.LogInfo("处理线程(" + TName + ")启动");
            // Set on the worker thread itself, so IsRuning can still read false just after Start
            // returns.
            _IsRuning = true;
            TimeCount timeCount = new TimeCount();
            while (true)
            {
                if (_StopFlag)
                {
                    Console.WriteLine("处理线程(" + TName + ")请求停止:" + TName);
                    Sense.Client.SDK.Logger.LogInfo("处理线程(" + TName + ")请求停止:" + TName);
                    // Frames still queued at a stop request are dropped rather than matched.
                    lock (locker)
                    {
                        InspectDataQueue.Clear();
                    }
                    break;
                }
                try
                {
                    ShotData cData = null;
                    lock (locker)
                    {
                        if (InspectDataQueue.Count > 0)
                        {
                            cData = InspectDataQueue.Dequeue();
                        }
                        else
                        {
                            // When the queue is empty the worker sleeps here and again after the
                            // try, so an idle worker polls about every 2 ms or more.
                            Thread.Sleep(1);
                        }
                    }
                    if (cData != null)
                    {
                        timeCount.Reset();
                        // The managed array is copied to unmanaged memory because GenImage1 takes
                        // a pointer; the block is freed right after because GenImage1 copies the
                        // pixels into the HImage.
                        IntPtr ptemp = System.Runtime.InteropServices.Marshal.AllocHGlobal(cData.imageData.Length);
                        System.Runtime.InteropServices.Marshal.Copy(cData.imageData, 0, ptemp, cData.imageData.Length);
                        HalconDotNet.HImage hImage = new HalconDotNet.HImage();
                        hImage.GenImage1("byte", cData.imageWidth, cData.imageHeight, ptemp);
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptemp);
                        var result = matchTool.GetShot(hImage, 0d);
                        if (ProcDone != null)
                        {
                            // The handler runs before the image is disposed, on this thread, so a
                            // slow handler delays this worker's next frame.
                            ProcDone(result);
                        }
                        hImage.Dispose();
                    }
                }
                catch (Exception er)
                {
                    // A failure on one frame is logged, and the loop goes on to the next frame.
                    Console.WriteLine("MThread ProcRun Error:" + er.ToString());
                    Sense.Client.SDK.Logger.LogInfo("MThread ProcRun Error:" + er.ToString());
                }
                Thread.Sleep(1);
            }
            _IsRuning = false;
            // Clears the stop request as the loop exits.
            _StopFlag = false;
            Console.WriteLine("处理线程(" + TName + ")退出");
            Sense.Client.SDK.Logger.LogInfo("处理线程(" + TName + ")退出");
        }
    }
}
