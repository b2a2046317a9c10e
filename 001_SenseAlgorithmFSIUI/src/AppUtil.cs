using Sunny.UI;
using System;
using System.Windows.Forms;

namespace Sense.Algorithm.FSI.UI
{
    /// <summary>
    /// Messages of the screens: boxes wait for the user (ShowAskBox returns true for 是/Yes), tips close themselves.
    /// </summary>
    public static class AppUtil
    {
        /// <summary>When set (scripted runs, tests), boxes are not shown: it gets each box's text and gives ShowAskBox's answer.</summary>
        public static Func<string, bool> Answer;

        public static void ShowErrorBox(string msg) => Box(msg, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);

        public static void ShowInfoBox(string msg) => Box(msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);

        public static bool ShowAskBox(string msg) => Box(msg, "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

        public static void ShowSuccessTip(string msg) => new UIForm().ShowSuccessTip(msg);

        public static void ShowErrorTip(string msg) => new UIForm().ShowErrorTip(msg);

        public static void ShowInfoTip(string msg) => new UIForm().ShowInfoTip(msg);

        static bool Box(string msg, string title, MessageBoxButtons buttons, MessageBoxIcon icon) =>
            Answer != null ? Answer(msg) : MessageBox.Show(msg, title, buttons, icon) == DialogResult.Yes;
    }
}
