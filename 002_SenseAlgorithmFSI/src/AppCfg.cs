/*
 * Holds the algorithm configuration as a lazily loaded singleton. The first read of Instance loads
 * AlgorithmCfg.xml under BasePath, or starts an empty AlgorithmCfg when the file is missing, and
 * SaveCfg writes it back. Setting RootDir drops the cached instance under the same lock, so the
 * next read of Instance loads from the new location.
 */
using Sense.Client.SDK;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// 配置单例：产品配置保存在 BasePath 下的 AlgorithmCfg.xml
    /// </summary>
    public class AppCfg
    {
        private static readonly object locker = new object();
        private static AppCfg instance;
        /// <summary>
        /// By default this is the data folder beside the program, which puts the configuration
        /// under &lt;program dir&gt;/data/configs.
        /// </summary>
        private static string rootDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

        /// <summary>
        /// 数据根目录；相对路径按程序目录解析。改变后 Instance 重新读取配置
        /// </summary>
        public static string RootDir
        {
            get => rootDir;
            // Path.Combine returns value itself when it is rooted, so absolute paths are kept and
            // a relative one such as "d1" becomes <program dir>/d1. Instances obtained earlier
            // keep their old Cfg.
            set { lock (locker) { rootDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, value); instance = null; } }
        }

        /// <summary>
        /// 模板目录：BasePath/产品id/Die_n/…
        /// </summary>
        public static string BasePath => Path.Combine(RootDir, "configs");

        private static string CfgFile => Path.Combine(BasePath, "AlgorithmCfg.xml");

        public static AppCfg Instance
        {
            // Because creation happens inside the lock, concurrent first reads get the same
            // instance.
            get { lock (locker) { return instance ??= new AppCfg(); } }
        }

        public AlgorithmCfg Cfg { get; }

        private AppCfg()
        {
            Cfg = File.Exists(CfgFile) ? APSerializer.XmlDeserialize<AlgorithmCfg>(CfgFile) : new AlgorithmCfg();
        }

        /// <summary>
        /// 保存配置。没有上传服务，uploadAllFiles 为真或假都只保存到本地
        /// </summary>
        public bool SaveCfg(bool uploadAllFiles)
        {
            try
            {
                Directory.CreateDirectory(BasePath);
                APSerializer.XmlSerialize(Cfg, CfgFile);
                return true;
            }
            catch (Exception ex)
            {
                // Failures, such as a directory that cannot be created, are logged and reported as
                // false instead of being thrown.
                Logger.LogError("SaveCfg failed: " + ex.Message);
                return false;
            }
        }
    }

    /// <summary>
    /// 全部产品配置
    /// </summary>
    public class AlgorithmCfg
    {
        public List<ProductInfo> products { get; set; } = new List<ProductInfo>();

        /// <summary>
        /// 是否保留显示用的区域
        /// </summary>
        public bool ShowMode { get; set; } = false;

        /// <summary>
        /// 默认图片目录
        /// </summary>
        public string SingleImgPath { get; set; } = "";

        /// <summary>
        /// Returns null when no product has that id; when ids repeat, the first product in the list
        /// is returned.
        /// </summary>
        public ProductInfo GetProduct(string id) => products.FirstOrDefault(p => p.id == id);
    }
}
