/*
 * Runs a pool of ShotThread workers that match shot images against one product's models and
 * forwards each result to ShotDoneEvent. Start stops any earlier pool, takes the shared MatchTool
 * from AppStatus, builds ThreadCount workers wired to OnShotDone, and starts them only if the tool
 * reports it is initialised. AddShotData routes each frame to a worker by its image index modulo
 * ThreadCount, so frames that map to the same worker are matched in arrival order. Stop unhooks
 * and stops every worker and drops the list, so frames are refused until the next successful
 * Start.
 */
using HalconDotNet;
using Sense.Algorithm.FSI.UI;
using System;
using System.Collections.Generic;

namespace Sense.Algorithm.FSI.MulThread
{
    public class MatchShotThreads
    {
        private bool _isRunning;
        private bool stopFlag;
        public List<ShotThread> ShotThreads;
        /// <summary>
        /// Number of workers Start builds; AddShotData also uses it as the modulo when routing
        /// frames.
        /// </summary>
        public int ThreadCount { get; set; } = 8;
        public MatchTool matchTool { get; private set; }
        
        /// <summary>
        /// Invoked on the worker threads, not on the caller's thread; any exception it throws is
        /// caught and logged in OnShotDone.
        /// </summary>
        public ShotDoneHandler ShotDoneEvent;

        public bool IsRunning
        {
            get { return _isRunning; }
        }
        public MatchShotThreads()
        {
            stopFlag = false;
            _isRunning = false;
            ShotThreads = new List<ShotThread>();
            matchTool = new MatchTool();
        }

        ~MatchShotThreads()
        {
            Stop();
        }
        public bool Start(string product)
        {
            this.Stop();
            stopFlag = false;
            HOperatorSet.SetSystem("temporary_mem_cache", "false");
            // From here on, this pool and AppStatus share one MatchTool instance, and every worker
            // matches with it.
            this.matchTool = AppStatus.Instance.MatchTool;
            // The product's models are (re)loaded on every Start unless another caller is already
            // initialising the shared tool; that init is not awaited.
            if (!matchTool.isIniting)
            {
                matchTool.InitProduct(product);
            }
            //匹配Tool初始化是否OK
            var isSucc = matchTool.isInit;
            
            // Stop leaves ShotThreads null, so a fresh list is built here.
            ShotThreads = new List<ShotThread>();
            for (var i = 0; i < ThreadCount; i++)
            {
                var thread = new ShotThread();
                // Worker index 0 is named "Type-1", index 7 "Type-8".
                thread.TName = "Type-" + (i + 1);
                thread.TIndex = i;
                thread.matchTool = this.matchTool;
                thread.ProcDone += OnShotDone;
                ShotThreads.Add(thread);
            }

            // If init failed, the built workers are discarded unstarted.
            if (!isSucc)
            {
                //清理
                this.Stop();
            }
            else
            {
                foreach (var item in ShotThreads)
                {
                    item.Start();
                }
                _isRunning = true;
            }
            return isSucc;
        }
        public void Stop()
        {
            stopFlag = true;
            if (ShotThreads != null && ShotThreads.Count > 0)
            {
                foreach (var item in ShotThreads)
                {
                    if (item != null)
                    {
                        item.ProcDone -= OnShotDone;
                        // Each worker gets up to 100 ms to finish its current frame before it is
                        // aborted.
                        item.Stop(100);
                    }
                }
                ShotThreads.Clear();
                ShotThreads = null;
            }
            // The tool taken from AppStatus is shared with its other users and stays loaded.
            if (matchTool != AppStatus.Instance.MatchTool)
                matchTool?.Dispose();
            GC.Collect();
            _isRunning = false;
        }

        public void AddShotData(ShotData input)
        {
            // Frames that arrive before a successful Start or after Stop are dropped without
            // notice. Example: with 8 workers, image index 13 goes to worker 13 % 8 = 5.
            if (this.IsRunning && ShotThreads.Count > 0)
            {
                ShotThreads[input.imageIndex % ThreadCount].AddInspectData(input);
            }
        }
        private void OnShotDone(MatchResult result)
        {
            try
            {
                if (ShotDoneEvent != null)
                {
                    // The completion line is logged only when a subscriber exists and has returned
                    // without throwing.
                    ShotDoneEvent(result);
                    Console.WriteLine("Shot Match 结果传输完成");
                    Sense.Client.SDK.Logger.LogInfo("Shot Match 结果传输完成");
                }
            }
            catch (Exception er)
            {
                Console.WriteLine("Shot Match Error:" + er.ToString());
                Sense.Client.SDK.Logger.LogInfo("Shot Match Error:" + er.ToString());
            }
        }
    }
}
