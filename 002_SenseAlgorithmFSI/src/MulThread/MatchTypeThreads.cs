using System;
using System.Collections.Generic;
using HalconDotNet;

namespace Sense.Algorithm.FSI.MulThread
{
    /// <summary>
    /// Runs die-type matching on a fixed pool of TypeThread workers that all share one MatchTool;
    /// results arrive through DieTypeDoneEvent.
    /// </summary>
    public class MatchTypeThreads
    {
        public MatchTool matchTool { get; private set; }

        public List<TypeThread> TypeThreads;
        /// <summary>
        /// 工作线程数量
        /// </summary>
        public int ThreadCount { get; set; }= 8;
        /// <summary>
        /// 是否正在运行
        /// </summary>
        private bool _isRunning;
        public bool IsRunning => _isRunning;

        private bool stopFlag;

        public MatchTypeThreads()
        {
            stopFlag = false;
            _isRunning = false;
            TypeThreads = new List<TypeThread>();
            matchTool = new MatchTool();
        }

        /// <summary>
        /// The finalizer calls Stop, which leaves the shared MatchTool to its other users.
        /// </summary>
        ~MatchTypeThreads()
        {
            Stop();
        }

        public bool Start(string product)
        {
            // Stop runs first so a restart tears down old workers before new ones are built.
            Stop();

            stopFlag = false;

            HOperatorSet.SetSystem("temporary_mem_cache", "false");
            //使用共享缓冲区
            matchTool = UI.AppStatus.Instance.MatchTool;
            // The product's models are (re)loaded on every Start. While another caller is still
            // initialising, InitProduct is skipped and isInit is read as it stands, so Start can
            // return false during that window.
            if(!matchTool.isIniting)
            {
                matchTool.InitProduct(product);
            }
            bool result = matchTool.isInit;

            TypeThreads = new List<TypeThread>();
            for (int i = 0; i < ThreadCount; i++)
            {
                TypeThread thread = new TypeThread();
                thread.TName = "Type-" + (i + 1).ToString();
                thread.TIndex = i;
                thread.matchTool = matchTool;
                thread.ProcDone += OnTypeDone;
                TypeThreads.Add(thread);
            } 

            // If the match tool failed to initialise, Stop tears everything down and IsRunning
            // stays false.
            if (!result)
                Stop();
            else
            {  
                foreach (var thread in TypeThreads)
                {
                    thread.Start();
                }
                _isRunning = true;
            }
            return result;
        }

        /// <summary>
        /// Stop can be called again safely: the list is set to null and both the list and matchTool
        /// are null-checked.
        /// </summary>
        public void Stop()
        {
            stopFlag = true;
            if (TypeThreads != null && TypeThreads.Count > 0)
            {
                foreach (var thread in TypeThreads)
                {
                    if (thread != null)
                    {
                        thread.ProcDone -= OnTypeDone;
                        // Each worker waits at most 100 ms for its thread to end.
                        thread.Stop(100);
                    }
                }
                TypeThreads.Clear();
                TypeThreads = null;
            }

            // The MatchTool taken from AppStatus is shared with its other users and stays loaded.
            if (matchTool != UI.AppStatus.Instance.MatchTool)
                matchTool?.Dispose();
             
            GC.Collect();

            _isRunning = false;
        }


        public void AddType(DieTypeData input)
        {
            // Input is dropped silently when matching is not running. TypeThreads is set to null
            // by Stop, so IsRunning has to be checked first.
            if (IsRunning && TypeThreads.Count > 0)
            {
                // Images are spread over workers round-robin by image index; with 8 threads, index
                // 13 goes to worker 5. This assumes the list holds ThreadCount entries.
                TypeThreads[input.imageIndex % ThreadCount].AddInspectData(input);
            }
             
        }


        /// <summary>
        /// Exceptions from subscribers are logged here so a handler fault does not reach the worker
        /// thread.
        /// </summary>
        private void OnTypeDone(MatchResult result)
        {
            try
            {
                if (DieTypeDoneEvent != null)
                {
                    DieTypeDoneEvent(result);
                    Console.WriteLine("Die Type 结果传输完成");
                    Client.SDK.Logger.LogInfo("Die Type 结果传输完成");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("DieType OnTypeDone Error:" + ex.ToString());
                Client.SDK.Logger.LogInfo("DieType OnTypeDone Error:" + ex.ToString());
            }
        }




        /// <summary>
        /// Die Type 测试完成事件
        /// </summary>
        public DieTypeDoneHandler DieTypeDoneEvent;
    }


}
