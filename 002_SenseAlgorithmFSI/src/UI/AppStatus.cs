using System.Runtime.CompilerServices;

namespace Sense.Algorithm.FSI.UI
{
    /// <summary>
    /// Process-wide holder of the shared tools. The MatchTool here is the instance MatchTypeThreads
    /// workers use; their Start reloads it and their Stop leaves it loaded.
    /// </summary>
    public class AppStatus
    {
        private static AppStatus _instance = new AppStatus();
        public static AppStatus Instance
        {
            get {
                    return _instance;
                
            }
        }

        public InspectDefect InspectTool { get; private set; } = new InspectDefect();

        public MatchTool MatchTool { get; private set; } = new MatchTool();

        /// <summary>
        /// 瑕疵检测工具(360跑胶不均 并列短路)
        /// </summary>
        public InspectDefectPro InspectToolPro { get; private set; } = new InspectDefectPro();

        public AppStatus()
        { }
    }
}
