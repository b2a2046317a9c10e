// Stand-in for the Sunny.UI control library, written from the project's callers on plain WinForms controls: its form.
// Tips are small windows that close themselves; dialogs are message boxes.
using System.Drawing;
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UIForm : Form
    {
        public Rectangle ZoomScaleRect { get; set; }

        public void ShowSuccessTip(string text, int delay = 1000, bool floating = true) => ShowTip(text, delay, Color.FromArgb(110, 190, 40));
        public void ShowInfoTip(string text, int delay = 1000, bool floating = true) => ShowTip(text, delay, Color.FromArgb(80, 80, 80));
        public void ShowErrorTip(string text, int delay = 1000, bool floating = true) => ShowTip(text, delay, Color.FromArgb(230, 80, 80));

        public void ShowErrorDialog(string msg, bool showMask = false)
            => MessageBox.Show(msg, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);

        public bool ShowAskDialog(string msg, bool showMask = false)
            => MessageBox.Show(msg, "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;

        /// <summary>Shows the text in a borderless window over the active form, closed by a timer; does not block.</summary>
        static void ShowTip(string text, int delay, Color back)
        {
            var label = new Label { Text = text, AutoSize = true, ForeColor = Color.White, Padding = new Padding(12), Location = Point.Empty };
            var tip = new TipForm { BackColor = back };
            tip.Controls.Add(label);
            tip.ClientSize = label.PreferredSize;
            var area = Form.ActiveForm?.Bounds ?? Screen.PrimaryScreen.WorkingArea;
            tip.Location = new Point(area.X + (area.Width - tip.Width) / 2, area.Y + (area.Height - tip.Height) / 2);
            var timer = new System.Windows.Forms.Timer { Interval = Math.Max(delay, 100) };
            timer.Tick += (s, e) => { timer.Dispose(); tip.Close(); };
            tip.Show();
            timer.Start();
        }

        class TipForm : Form
        {
            public TipForm()
            {
                FormBorderStyle = FormBorderStyle.None;
                StartPosition = FormStartPosition.Manual;
                ShowInTaskbar = false;
                TopMost = true;
            }

            protected override bool ShowWithoutActivation => true;
        }
    }
}
