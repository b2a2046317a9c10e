/*
 * Lets the user pick tile images, splice them into one full-die image and save it as the die's
 * template. bnOpen_Click sorts the chosen files into tileFiles. Splice passes them and the grid
 * size to the shared SpliceImagePlus, polls until it reports done, keeps the result in
 * splicedImage and shows it in _HWin. bnSave_Click goes on only once a splice on this screen has
 * set splicedImage.
 */
using HalconDotNet;
using Sense.ProcessImage;
using Sunny.UI;
using System.Drawing;
using System.Windows.Forms;

namespace Sense.Algorithm.FSI.UI
{
    /// <summary>
    /// 拼接完整die: a die larger than one camera view is taken as an overlapping grid of tiles; the
    /// full-die image (Die_n/model.bmp, read by PanelRegionSet and InspectDefect) is spliced from them.
    /// </summary>
    public class PanelSplicing : UIForm
    {
        private FormSuperRender _HWin;
        private UIIntegerUpDown txtRows, txtCols;
        private UIButton bnOpen, bnSplice, bnSave;
        private UILabel lbFiles;
        /// <summary>
        /// Starts empty, so splicing with the default 2 × 2 grid fails the count check until files
        /// are chosen: 4 are needed and 0 are selected.
        /// </summary>
        private List<string> tileFiles = new List<string>();
        /// <summary>The image this screen spliced last (the shared SpliceImagePlus also holds 拼接测试's), null until a splice succeeds here.</summary>
        private HImage splicedImage;

        public int CurDieType { get; set; }
        public string MaterialID { get; set; } = "";
        public ProductInfo CurrProduct => AppCfg.Instance.Cfg.GetProduct(MaterialID);
        /// <summary>
        /// For MaterialID "A1" and die 2 this is BasePath/A1/Die_2/model.bmp.
        /// </summary>
        public string ModelFile => Path.Combine(AppCfg.BasePath, MaterialID, "Die_" + CurDieType, "model.bmp");

        public PanelSplicing(int curDie, string materialID)
        {
            CurDieType = curDie;
            MaterialID = materialID;
            Text = $"拼接完整die 当前料型:{materialID},Die序号:{curDie}";
            Size = new Size(1200, 800);
            StartPosition = FormStartPosition.CenterScreen;

            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 40 };
            bnOpen = new UIButton { Text = "选择图片", Width = 100 };
            // Each side of the grid takes 1 to 20 tiles, so a splice uses at most 400 tiles; the
            // default 2 × 2 grid asks for four.
            txtRows = new UIIntegerUpDown { Minimum = 1, Maximum = 20, Value = 2, Width = 60 };
            txtCols = new UIIntegerUpDown { Minimum = 1, Maximum = 20, Value = 2, Width = 60 };
            bnSplice = new UIButton { Text = "拼接", Width = 100 };
            bnSave = new UIButton { Text = "保存为模板图片", Width = 140 };
            lbFiles = new UILabel { Text = "未选择图片", AutoSize = true };
            bar.Controls.AddRange(new Control[] { bnOpen, new UILabel { Text = "行", AutoSize = true }, txtRows,
                new UILabel { Text = "列", AutoSize = true }, txtCols, bnSplice, bnSave, lbFiles });
            _HWin = new FormSuperRender { Dock = DockStyle.Fill, MaterialID = materialID, CurDie = curDie };
            // The bar is added after the fill-docked view, so WinForms docks the bar first and the
            // view gets only the space below it; swapping the two Add calls would let the view
            // cover the bar.
            Controls.Add(_HWin);
            Controls.Add(bar);

            bnOpen.Click += bnOpen_Click;
            bnSplice.Click += bnSplice_Click;
            bnSave.Click += bnSave_Click;
        }

        /// <summary>
        /// Returns false, with its message, when no product is configured for MaterialID.
        /// </summary>
        public bool InitProduct()
        {
            if (CurrProduct == null)
            {
                AppUtil.ShowErrorBox($"产品{MaterialID}不存在！");
                return false;
            }
            return true;
        }

        private void bnOpen_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog { Multiselect = true, Filter = "图片|*.bmp;*.png;*.jpg;*.tif" })
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Tiles are taken row-major in file-name order.
                    tileFiles = dlg.FileNames.OrderBy(f => f, StringComparer.Ordinal).ToList();
                    lbFiles.Text = $"已选择{tileFiles.Count}张图片";
                }
            }
        }

        private void bnSplice_Click(object sender, EventArgs e)
        {
            // The two spinners give the grid; on failure msg holds the reason, from either the
            // count check or SpliceImagePlus.
            if (Splice(tileFiles, txtRows.Value, txtCols.Value, out string msg))
                AppUtil.ShowSuccessTip("拼接成功！");
            else
                AppUtil.ShowErrorBox(msg);
        }

        /// <summary>
        /// Splices the tiles (row-major, rows × cols) through SpliceImagePlus, waits for it and shows
        /// the spliced image.
        /// </summary>
        public bool Splice(List<string> files, int rows, int cols, out string msg)
        {
            // Example: a 2 × 3 grid needs 6 files; with 5 selected the call stops here with a
            // message naming both counts, and SpliceImagePlus is not called.
            if (files.Count != rows * cols)
            {
                msg = $"需要{rows * cols}张图片，已选择{files.Count}张！";
                return false;
            }
            var splice = SpliceImagePlus.Instance;
            // The shared instance's flags are cleared before the start, so the wait loop below
            // does not see the done state of an earlier splice. splicedImage is cleared so that a
            // failed splice leaves nothing for bnSave_Click.
            splice.SpliceDone = splice.SpliceSuccess = false;
            splicedImage = null;
            // Each file is loaded as an HImage here. An empty msg after the call means the splice
            // started; any other text is returned as the reason for failure.
            splice.SpliceImages(files.Select(f => new HImage(f)).ToArray(), rows, cols, out msg);
            if (msg != "")
            {
                return false;
            }
            // Waits on the UI thread and checks SpliceDone every 10 ms, while DoEvents keeps the
            // window painting and handling input.
            while (!splice.SpliceDone)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            if (!splice.SpliceSuccess)
            {
                msg = splice.SpliceErrorMessage;
                return false;
            }
            // Only a successful splice sets splicedImage, and bnSave_Click checks it before
            // writing.
            splicedImage = splice.SplicedImage;
            // With the default arguments, overlays shown earlier are dropped, and the view is
            // fitted again when the spliced size differs from the image shown before.
            _ = _HWin.SetHImage(splicedImage);
            return true;
        }

        private void bnSave_Click(object sender, EventArgs e)
        {
            if (splicedImage == null)
            {
                AppUtil.ShowErrorBox("请先拼接图片！");
                return;
            }
            // An existing template is overwritten only after the user answers Yes; when no file
            // exists yet, no question is asked.
            if (File.Exists(ModelFile) && !AppUtil.ShowAskBox("模板图片已经存在，是否要覆盖"))
            {
                return;
            }
            // The write goes through the shared SpliceImagePlus instance, not through
            // splicedImage.
            if (SpliceImagePlus.Instance.SaveImage(ModelFile))
                AppUtil.ShowSuccessTip("保存成功！");
            else
                AppUtil.ShowErrorBox("保存失败！");
        }
    }
}
