using Sunny.UI;
using System.Windows.Forms;

namespace Sense.Algorithm.FSI.UI
{
    /// <summary>
    /// Messages of the screens: boxes wait for the user (ShowAskBox returns true for 是/Yes), tips close themselves.
    /// </summary>
    public static class AppUtil
    {
        public static void ShowErrorBox(string msg) => MessageBox.Show(msg, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);

        public static void ShowInfoBox(string msg) => MessageBox.Show(msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);

        public static bool ShowAskBox(string msg) => MessageBox.Show(msg, "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

        public static void ShowSuccessTip(string msg) => new UIForm().ShowSuccessTip(msg);

        public static void ShowErrorTip(string msg) => new UIForm().ShowErrorTip(msg);

        public static void ShowInfoTip(string msg) => new UIForm().ShowInfoTip(msg);
    }
}
