using System.Configuration;
using System.Windows.Forms;

namespace Sense.Algorithm.FSI.UI
{
    /// <summary>
    /// The program's start: one main window hosting the three root screens as tabs, each created with
    /// the LedType app setting (PanelFunction reads RootDir and LedType from App.config itself).
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Mono's Windows Forms would read the GTK+ 2 theme, which crashes beside OpenCvSharp's GTK+ 3 native library.
            Environment.SetEnvironmentVariable("DESKTOP_SESSION", "kde");
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // As the .NET Framework does on Windows, a fault in a screen's handler is reported and the program goes on.
            Application.ThreadException += (s, e) => AppUtil.ShowErrorBox(e.Exception.Message);
            string ledType = ConfigurationManager.AppSettings["LedType"];

            var tabs = new TabControl { Dock = DockStyle.Fill };
            AddTab(tabs, "测试", new PanelFunction(ledType));
            var regionSet = new PanelRegionSet(ledType);
            regionSet.InitProduct();
            AddTab(tabs, "区域设置", regionSet);
            var definition = new PanelDefinitionModel(ledType);
            definition.InitData(out _);
            AddTab(tabs, "清晰度模板", definition);

            var main = new Form { Text = "SenseAlgorithmFSI", Size = new System.Drawing.Size(1600, 1000) };
            main.Controls.Add(tabs);
            Application.Run(main);
        }

        static void AddTab(TabControl tabs, string title, Control panel)
        {
            var page = new TabPage(title);
            panel.Dock = DockStyle.Fill;
            page.Controls.Add(panel);
            tabs.TabPages.Add(page);
        }
    }
}
