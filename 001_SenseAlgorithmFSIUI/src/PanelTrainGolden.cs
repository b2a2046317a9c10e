/*
 * Trains golden-sample templates for one material and die type. The user loads whole-die images,
 * and the first pass feeds each one to golden, which returns its site crops and template results.
 * The second pass then either finishes training automatically or builds a variation model from
 * site crops ticked in the tree and writes it to disk. Two parallel lists hold the image paths and
 * the site names shown under each image, and three dictionaries keyed by the same image position
 * cache the template results, crops and judge results, so every add, delete and re-crop must keep
 * them in line with the tree's node order. The firstDone flag gates the second pass and decides
 * whether selecting an image also judges its sites, while the site combobox sets CurSiteIndex,
 * read at each training or judging call.
 */
using HalconDotNet;
using Sense.Algorithm.FSI;
using Sense.Client.SDK;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Sense.Algorithm.FSI.UI
{
    /// <summary>
    /// The form owns the HImage crops and SiteResult objects in its caches: each is disposed when
    /// its slot is replaced, and the finalizer releases what is left.
    /// </summary>
    public class PanelTrainGolden : UIForm
    {
        /// <summary>
        /// Render window that shows the whole image being viewed and is handed that image's
        /// per-site results.
        /// </summary>
        private FormSuperRender _HWin;
        private List<bool> Checks;
        /// <summary>
        /// Paths of the loaded images; a path's position here is its image index, the key of the
        /// three caches and the Index of its top tree node.
        /// </summary>
        List<string> imageNodes = new List<string>();
        /// <summary>
        /// Site names under each image, parallel to imageNodes; an entry starts empty and is filled
        /// by the first pass or by selecting the image.
        /// </summary>
        List<List<string>> siteNodes = new List<List<string>>();
        /// <summary>
        /// Picks the die position list read by SiteNum and the Die_ folder where manual second-pass
        /// models are written.
        /// </summary>
        public int CurDieType { get; set; }
        /// <summary>
        /// Zero-based site chosen in cbPos; algorithm calls take it either as is or as
        /// (Pos)(CurSiteIndex + 1), so the combobox entry Site1 maps to Pos value 1.
        /// </summary>
        public int CurSiteIndex { get; set; } = 0;
        public string MaterialID { get; set; } = "";

        public PanelTrainGolden(int curDie, string materialID)
        {
            DoubleBuffered = true;
            this.CurDieType = curDie;
            this.MaterialID = materialID;
            InitializeComponent();

            imageNodes = new List<string>();
            siteNodes = new List<List<string>>();

            this._HWin = new FormSuperRender();
            this._HWin.Dock = System.Windows.Forms.DockStyle.Fill;
            this._HWin.Margin = new System.Windows.Forms.Padding(1);
            this._HWin.DefaultShowRegionType = ShowRegionType.Match;
            this._HWin.imgChannel = 1;
            this._HWin.MaterialID = materialID;
            this._HWin.DefaultShowRegionType = ShowRegionType.DefectRegion;
            // The render window is created here rather than in InitializeComponent and placed in
            // cell (0,1), under the button panel and left of the tree.
            this.tableLayoutAll.Controls.Add(this._HWin);
            this.tableLayoutAll.SetCellPosition(this._HWin, new TableLayoutPanelCellPosition(0, 1));
            // Removes the placeholder nodes that the designer code adds.
            tvProcRegions.Nodes.Clear();
            CurImage = new HImage();

            CheckForIllegalCrossThreadCalls = false;
            Checks = new List<bool>();
            // SiteNum is read through CurrProduct, so the title shows 0 sites when no product
            // matches MaterialID.
            this.Text = $"当前料型:{materialID},Die序号:{this.CurDieType},SiteNum:{SiteNum}";

            cbPos.Items.Clear();
            // One entry per site, numbered from 1: with SiteNum 4 the list is Site1 to Site4, and
            // entry k stands for CurSiteIndex k.
            for (int i = 0; i < SiteNum; i++)
            {
                cbPos.Items.Add("Site" + (i + 1).ToString());
            }
            if (cbPos.Items.Count > 0)
            {
                // Setting the index raises cbPos_SelectedIndexChanged, which writes the same value
                // back; with no sites nothing is selected and CurSiteIndex stays 0.
                cbPos.SelectedIndex = CurSiteIndex;
            }
            // firstDone is still false here, so the second pass starts disabled.
            bnSecondTrain.Enabled = firstDone;

            // Copies the checkbox's designer default into the shared config so both agree before
            // any click.
            AppCfg.Instance.Cfg.ShowMode = ckShowMode.Checked;
        }
        /// <summary>
        /// Releases every cached crop and judge result when the object is finalized; Dispose(bool)
        /// below touches only the designer container.
        /// </summary>
        ~PanelTrainGolden()
        {
            foreach (var item in siteCropedImages.Values)
            {
                foreach (var img in item)
                {
                    if (img != null)
                        img.Dispose();
                }
            }
            foreach (var item in siteProcResults.Values)
            {
                foreach (var result in item)
                {
                    result?.Dispose();
                }
            }
        }
        /// <summary>
        /// Binding to a native function in the match DLL; the image goes in as a pointer with its
        /// width and height, and result_numbers is passed by reference so the native side can write
        /// it back.
        /// </summary>
        [DllImport(@"match_dll\shape_based_matching_test.dll", EntryPoint = "shape_match")]
        public static extern IntPtr shape_match(string mode, IntPtr img_arr,

                                           int width, int height, string template_path,
                                           string template_save_path,
                                           float angle_min, float angle_max,
                                           float weak_thresh, float strong_thresh,
                                           int duplicate_removal_mode,
                                           float match_threshold,
                                           float nms_score_thresh,
                                           float nms_thresh,
                                           string output,
                                           bool visualization,
                                           ref int result_numbers);
        /// <summary>
        /// Returns false without touching golden when no product matches MaterialID; otherwise
        /// returns what golden.Init reports for this material, site count and die type.
        /// </summary>
        public bool InitProduct()
        {

            if (CurrProduct != null)
            {
                return this.golden.Init(MaterialID, SiteNum, "", this.CurDieType);

            }
            return false;
        }


        /// <summary>
        /// Shows a confirmation tip only; nothing is stored by this handler.
        /// </summary>
        private void proGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            var form1 = new UIForm();
            form1.ShowSuccessTip("参数暂存成功！");
        }
        /// <summary>
        /// Looked up from the shared config on every read, so a product change there shows up at
        /// once.
        /// </summary>
        public ProductInfo CurrProduct => AppCfg.Instance.Cfg.GetProduct(MaterialID);

        /// <summary>
        /// The site count is the die's position count minus one: 5 entries in
        /// DiePositions[CurDieType] give 4 sites, and it is 0 when no product is found.
        /// </summary>
        public int SiteNum => CurrProduct != null ? CurrProduct.DiePositions[CurDieType].Count - 1 : 0;
        /*
         * 图片数据树形结构

        |图片1
            -Site1
            -Site2

        |图片2
            -Site1
            -Site2
        
         */
        Dictionary<int, List<SiteTempResult>> siteTempResults = new Dictionary<int, List<SiteTempResult>>();
        /// <summary>
        /// CurImage holds the whole image last read for display, and each reader disposes the old
        /// one first. siteTempResults above maps an image index to the template results of that
        /// image's sites, in site order.
        /// </summary>
        HImage CurImage = null;
        /// <summary>
        /// Appends picked files not yet in the list; each new path gets an empty site list at the
        /// same position so the two lists stay parallel.
        /// </summary>
        private void bnAddCaliImage_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = true;//是否允许选择多个文件
            openFileDialog.Title = "请选择一张或多张图片";
            openFileDialog.Filter = "图片文件|*.bmp;*.jpg";//设置选择的文件格式
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string[] InspectImgArr = openFileDialog.FileNames;//返回所有文件路径
                    foreach (string s in InspectImgArr)
                    {
                        // A path already loaded is reported in an error tip and skipped, so no
                        // image is listed twice.
                        if (!imageNodes.Contains(s))
                        {
                            imageNodes.Add(s);
                            siteNodes.Add(new List<string>());
                        }
                        else
                        {
                            var form = new UIForm();
                            form.ShowErrorTip(string.Format("标定列表内已包含:{0},不可重复添加!", s), 1000, true);
                        }


                    }

                    // The tree is rebuilt even when every picked file was a duplicate.
                    RefreshTreeview();
                }
                catch (Exception ex)
                {
                    var form = new UIForm();
                    form.ShowErrorDialog(ex.Message);

                    Logger.LogError(ex.ToString());
                }
            }
        }
        /// <summary>
        /// Rebuilds the whole tree from the two lists: top node i is labeled "i-path" and its
        /// children are siteNodes[i], so a node's Index equals its list position, which the select
        /// and delete handlers rely on.
        /// </summary>
        private void RefreshTreeview()
        {
            if (imageNodes.Count > 0)
            {
                // With images present, the second pass is enabled only after a finished first
                // pass; with none, its state is left unchanged.
                bnTrainFirst.Enabled = true;
                bnSecondTrain.Enabled = firstDone;

            }
            else
            {
                bnTrainFirst.Enabled = false;
            }
            tvProcRegions.Nodes.Clear();
            for (int i = 0; i < imageNodes.Count; i++)
            {
                TreeNode[] childrenNodes = new TreeNode[siteNodes[i].Count];
                for (int j = 0; j < siteNodes[i].Count; j++)
                {
                    childrenNodes[j] = new TreeNode(siteNodes[i][j]);
                }
                TreeNode father = new TreeNode(i.ToString() + "-" + imageNodes[i], childrenNodes);
                tvProcRegions.Nodes.Add(father);
            }
        }

        /// <summary>
        /// Replaces only the children of image idx from siteNodes[idx]; the top node at idx must
        /// already exist, as it does after RefreshTreeview.
        /// </summary>
        private void RefreshTreeNode(int idx)
        {
            var father = tvProcRegions.Nodes[idx];
            father.Nodes.Clear();
            TreeNode[] childrenNodes = new TreeNode[siteNodes[idx].Count];
            for (int j = 0; j < siteNodes[idx].Count; j++)
            {
                childrenNodes[j] = new TreeNode(siteNodes[idx][j]);
            }
            father.Nodes.AddRange(childrenNodes);
        }
        /// <summary>
        /// Index of the image node selected last.
        /// </summary>
        int tvPreIndex = -1;
        /// <summary>
        /// Crops per image index, in site order.
        /// </summary>
        Dictionary<int, List<HImage>> siteCropedImages = new Dictionary<int, List<HImage>>();
        /// <summary>
        /// Judge results per image index, indexed by site; missing slots are padded with null so a
        /// result can be placed at any site index.
        /// </summary>
        Dictionary<int, List<SiteResult>> siteProcResults = new Dictionary<int, List<SiteResult>>();
        /// <summary>
        /// Holds the training state; the first pass disposes it and makes a new one, and every
        /// crop, judge and second-pass call goes to the current instance.
        /// </summary>
        GoldenSample golden = new GoldenSample();
        /// <summary>
        /// Set only after a first pass finishes without an exception. Cleared when a first pass
        /// starts and after a successful second pass, so each second pass needs a new first pass.
        /// </summary>
        bool firstDone = false;
        /// <summary>
        /// For a site node, Index is the site's position within its image and Parent.Index is the
        /// image; for an image node, Index is the image index.
        /// </summary>
        private void tvProcRegions_AfterSelect(object sender, TreeViewEventArgs e)
        {
            int curIdx = tvProcRegions.SelectedNode.Index;
            _HWin.TrainSelectIndex = curIdx;
            var selNode = tvProcRegions.SelectedNode;

            // Site node: nothing happens until its image has template results from a first pass or
            // from being selected.
            if (selNode.Parent != null)
            {
                var fatherIdx = selNode.Parent.Index;
                //显示小图
                if (siteTempResults.ContainsKey(fatherIdx))
                {
                    CurImage?.Dispose();
                    CurImage = new HImage();
                    // The whole image is re-read from disk each time; the site is not cropped
                    // again.
                    CurImage.ReadImage(imageNodes[fatherIdx]);
                    var siteTemps = siteTempResults[fatherIdx];

                    if (siteCropedImages.ContainsKey(fatherIdx))
                    {
                        var img = siteCropedImages[fatherIdx][curIdx];
                        // Judges the cached crop against its template result and stores the pass
                        // flag on that template result, which also picks the drawing color below.
                        siteTemps[curIdx].sitePassed = golden.JudgeSiteGoodOrBad(img, siteTemps[curIdx], (Pos)(CurSiteIndex + 1), out SiteResult sr);
                        sr.SiteInnerID = curIdx;
                        if (!siteProcResults.ContainsKey(fatherIdx))
                        {
                            siteProcResults.Add(fatherIdx, new List<SiteResult>());
                        }
                        // Pads with null up to curIdx: with 1 result and curIdx 3, nulls are added
                        // at 1, 2 and 3 before slot 3 receives the new result.
                        if (siteProcResults[fatherIdx].Count <= curIdx)
                        {
                            var cc = siteProcResults[fatherIdx].Count;
                            for (int i = cc; i <= curIdx; i++)
                            {
                                siteProcResults[fatherIdx].Add(null);
                            }
                        }
                        // The previous result at this site is disposed before it is replaced.
                        siteProcResults[fatherIdx][curIdx]?.Dispose();
                        siteProcResults[fatherIdx][curIdx] = sr;
                        _HWin.ImageResult.SitesResults = siteProcResults[fatherIdx];
                    }
                    // When no crops are cached, the flag already stored in the template result
                    // decides the color.
                    var color = siteTemps[curIdx].sitePassed ? "green" : "red";
                    _HWin.HWin.HalconWindow.SetColor(color);
                    _HWin.HWin.HalconWindow.SetLineWidth(3);
                    _ = _HWin.SetHImage(CurImage);
                }

            }
            else
            {
                //显示大图
                try
                {
                    // Image node: CheckImage crops and possibly judges the image, and errCode
                    // carries the message for either tip.
                    var ok = CheckImage(curIdx, out string errCode);
                    if (!ok)
                    {
                        var form1 = new UIForm();
                        form1.ShowErrorTip(errCode);
                    }
                    else
                    {
                        var form1 = new UIForm();
                        form1.ShowInfoTip(errCode);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex.ToString());
                }
                // Deletion becomes available only after an image node has been selected.
                tvPreIndex = curIdx;
                bnDeleteCaliImage.Enabled = true;

            }
        }
        /// <summary>
        /// Crops all sites of image idx for the current site index and replaces its three cache
        /// entries: old crops and results are disposed, and results start over empty. Sites are
        /// judged only after a finished first pass. Returns true when at least one site is found,
        /// with the count in errCode.
        /// </summary>
        private bool CheckImage(int idx, out string errCode)
        {
            bool ok = false;
            // This default stays as the message when an exception is thrown, after an error tip
            // with the exception text.
            errCode = "其他";
            try
            {
                CurImage?.Dispose();
                CurImage = new HImage();
                CurImage.ReadImage(imageNodes[idx]);

                // temps needs at least as many entries as imgs, since temps[i] is read for each
                // crop below.
                List<HImage> imgs = golden.CropOneSiteImages(CurImage, idx, (Pos)(CurSiteIndex + 1), out List<SiteTempResult> temps);

                // Site names are cleared before the new results are stored and refilled as Site_0,
                // Site_1 and so on.
                siteNodes[idx].Clear();

                if (siteTempResults.ContainsKey(idx))
                {
                    siteTempResults[idx] = temps;
                }
                else
                {
                    siteTempResults.Add(idx, temps);
                }

                // Old crops are disposed before the new list takes their slot; null entries are
                // skipped.
                if (siteCropedImages.ContainsKey(idx))
                {
                    foreach (var item in siteCropedImages[idx])
                    {
                        if (item == null)
                            continue;
                        item.Dispose();
                    }
                    siteCropedImages[idx].Clear();
                    siteCropedImages[idx] = imgs;

                }
                else
                {
                    siteCropedImages.Add(idx, imgs);
                }

                // Old judge results are disposed and a fresh empty list takes their place, so
                // judging below starts from index 0.
                if (siteProcResults.ContainsKey(idx))
                {
                    foreach (var item in siteProcResults[idx])
                    {
                        item?.Dispose();
                    }
                    siteProcResults[idx].Clear();
                    siteProcResults[idx] = new List<SiteResult>();
                }

                else
                {
                    siteProcResults.Add(idx, new List<SiteResult>());
                }
                if (imgs.Count > 0)
                {
                    // Judging needs the model from a finished first pass; before that, the sites
                    // are only listed.
                    if (firstDone)
                    {
                        for (int i = 0; i < imgs.Count; i++)
                        {
                            var site_ok = golden.JudgeSiteGoodOrBad(imgs[i], temps[i], (Pos)(CurSiteIndex + 1), out SiteResult sr);
                            temps[i].sitePassed = site_ok;
                            sr.SiteInnerID = i;
                            // The fresh list grows one slot per site: at i = 2 with 2 entries, one
                            // null is added and then replaced.
                            if (siteProcResults[idx].Count <= i)
                            {
                                var cc = siteProcResults[idx].Count;
                                for (int c = cc; c <= i; c++)
                                {
                                    siteProcResults[idx].Add(null);
                                }
                            }
                            siteProcResults[idx][i]?.Dispose();
                            siteProcResults[idx][i] = sr;

                            siteNodes[idx].Add("Site_" + i.ToString());
                        }
                    }
                    else
                    {
                        for (int i = 0; i < imgs.Count; i++)
                        {
                            siteNodes[idx].Add("Site_" + i.ToString());
                        }
                    }

                    // The renderer gets this image's results, which stay empty before a first
                    // pass, and then the whole image.
                    _HWin.ImageResult.SitesResults = siteProcResults[idx];
                    _ = _HWin.SetHImage(CurImage);

                    _HWin.HWin.HalconWindow.SetColored(12);
                    errCode = $"查找成功，数量:{imgs.Count}";
                    ok = true;
                    RefreshTreeNode(idx);

                }
                else
                {
                    // With no site found, RefreshTreeNode still runs so the old site nodes under
                    // this image disappear.
                    errCode = "未找到Site实例！";
                    RefreshTreeNode(idx);
                }
            }
            catch (Exception ex)
            {
                var form = new UIForm();
                form.ShowErrorTip(ex.Message);
            }
            return ok;

        }
        /// <summary>
        /// Needs a selected node and a confirmed dialog; the path, its site names and its three
        /// cache entries are removed, then the tree is rebuilt.
        /// </summary>
        private void bnDeleteCaliImage_Click(object sender, EventArgs e)
        {
            if (tvProcRegions.SelectedNode != null)
            {
                // A chosen site node stands for its image.
                int idx = (tvProcRegions.SelectedNode.Parent ?? tvProcRegions.SelectedNode).Index;
                if (new UIForm().ShowAskDialog("确定要删除所选图片吗？"))
                {
                    imageNodes.RemoveAt(idx);
                    siteNodes.RemoveAt(idx);
                    // The caches are keyed by image index: the later images' entries move up with them.
                    siteTempResults = siteTempResults.Where(p => p.Key != idx).ToDictionary(p => p.Key > idx ? p.Key - 1 : p.Key, p => p.Value);
                    // Example: deleting image 1 from keys 0, 1, 2 leaves keys 0 and 1, where the
                    // new 1 is the old 2.
                    siteCropedImages = siteCropedImages.Where(p => p.Key != idx).ToDictionary(p => p.Key > idx ? p.Key - 1 : p.Key, p => p.Value);
                    siteProcResults = siteProcResults.Where(p => p.Key != idx).ToDictionary(p => p.Key > idx ? p.Key - 1 : p.Key, p => p.Value);
                    RefreshTreeview();
                }
            }
        }

        /// <summary>
        /// Auto mode hands the work to golden.StartSecondTrain, while manual mode builds a
        /// variation model from the ticked site crops and writes it to disk. Either success clears
        /// firstDone, so another first pass is needed before the next second pass.
        /// </summary>
        private void bnSecondTrain_Click(object sender, EventArgs e)
        {
            try
            {
                if (rdAuto.Checked)
                {
                    golden.StartSecondTrain(CurSiteIndex);
                    bnSecondTrain.Enabled = false;
                    firstDone = false;
                }
                else
                {
                    List<HImage>? manualSelectedImages = new List<HImage>();
                    // Tree order maps straight onto the crop cache: a ticked site j under image i
                    // is siteCropedImages[i][j]. Ticks on image nodes are ignored.
                    foreach (TreeNode item in tvProcRegions.Nodes)
                    {
                        var siteFatherIdx = item.Index;
                        foreach (TreeNode siteNode in item.Nodes)
                        {
                            if (siteNode.Checked)
                            {
                                var siteIdx = siteNode.Index;
                                manualSelectedImages.Add(siteCropedImages[siteFatherIdx][siteIdx]);
                            }
                        }
                    }
                    if (manualSelectedImages.Count > 0)
                    {
                        var variationModel = golden.CreateOneSiteVariationModel(manualSelectedImages, (Pos)(CurSiteIndex + 1));
                        // Models go under AppCfg.BasePath, golden.ledType, Die_ plus the die type
                        // (Die_2 for CurDieType 2), and golden.title.
                        string basepath = Path.Combine(AppCfg.BasePath, golden.ledType, "Die_" + this.CurDieType.ToString(), golden.title);
                        golden.WriteOneSiteVariationModelToLocal(variationModel, basepath, CurSiteIndex, CompareStdType.Train_Type2, SiteNum);

                        string msg = $"第{CurSiteIndex} 个 Site 训练结果保存完成";
                        AppLog.Info(msg);

                        AppUtil.ShowSuccessTip(msg);
                        bnSecondTrain.Enabled = false;
                        firstDone = false;
                    }
                    else
                    {
                        // With nothing ticked, firstDone and the button stay as they are so the
                        // user can tick sites and try again.
                        string msg = "手动选择训练小图数量为0,请重新选择后继续!";
                        AppUtil.ShowErrorTip(msg);
                    }

                }

            }
            catch (Exception ex)
            {
                AppUtil.ShowErrorBox("第二次训练错误;" + ex.Message);
                Logger.LogError(ex.ToString());
            }

        }

        /// <summary>
        /// Asks the shared inspection tool to update its model for this die type and reports the
        /// returned flag.
        /// </summary>
        private void bnSaveParam_Click(object sender, EventArgs e)
        {
            if (AppStatus.Instance.InspectToolPro.UpdateDieModel(CurDieType))
            {
                var form = new UIForm();
                form.ShowInfoTip("InspectToolPro更新成功！");
            }
            else
            {
                var form = new UIForm();
                form.ShowErrorDialog("InspectToolPro更新失败！");
            }

        }

        /// <summary>
        /// Runs the first pass over every loaded image with a fresh GoldenSample, then refreshes
        /// its inspection tool for the current site.
        /// </summary>
        private void bnTrainFirst_Click(object sender, EventArgs e)
        {
            try
            {
                // Both buttons are disabled and firstDone is cleared first, so a failed pass
                // leaves the second pass unavailable.
                bnTrainFirst.Enabled = false;
                bnSecondTrain.Enabled = false;
                firstDone = false;
                this.Cursor = Cursors.WaitCursor;

                golden?.Dispose();
                golden = new GoldenSample();
                golden.Init(MaterialID, SiteNum, "", this.CurDieType);

                for (int i = 0; i < imageNodes.Count; i++)
                {
                    // Each image is loaded from its path, shown, handed to golden with its image
                    // index, and disposed at the end of the loop.
                    HImage img = new HImage(imageNodes[i]);
                    _ = _HWin.SetHImage(img);

                    golden.AddTrainDieGoldenSample(img, i, CurSiteIndex, false, out List<SiteTempResult> tmps, out List<HImage> imgs);

                    // The site list is emptied first, so an image where nothing is found shows no
                    // site. The crop cache changes only when at least one site is found. The temp
                    // results are stored even when the list is empty.
                    siteNodes[i].Clear();
                    if (tmps.Count > 0)
                    {
                        for (int j = 0; j < tmps.Count; j++)
                        {
                            // Site labels carry the pass flag, for example Site_0_True.
                            siteNodes[i].Add("Site_" + j.ToString() + "_" + tmps[j].sitePassed.ToString());
                        }
                        if (siteCropedImages.ContainsKey(i))
                        {
                            foreach (var item in siteCropedImages[i])
                            {
                                item.Dispose();
                            }
                            siteCropedImages[i].Clear();
                            siteCropedImages[i] = imgs;
                        }
                        else
                        {
                            siteCropedImages.Add(i, imgs);
                        }
                    }
                    if (siteTempResults.ContainsKey(i))
                    {
                        siteTempResults[i] = tmps;
                    }
                    else
                    {
                        siteTempResults.Add(i, tmps);
                    }
                    img.Dispose();
                }
                // Reached only if every image went through without an exception; otherwise the
                // catch shows the full exception text and firstDone stays false.
                golden.RefreshInspectTool(CurSiteIndex);
                firstDone = true;
                RefreshTreeview();
            }
            catch (Exception ex)
            {
                var form = new UIForm();
                form.ShowErrorDialog(ex.ToString());
            }
            finally
            {
                // The show-first-image button is enabled here whether or not the pass succeeded.
                bnTrainFirst.Enabled = true;
                bnShowFirstImage.Enabled = true;
                this.Cursor = Cursors.Default;
                if (firstDone)
                {
                    bnSecondTrain.Enabled = true;
                    var form = new UIForm();
                    form.ShowInfoTip("第一次训练完成，可以开始第二次训练！");

                }
            }
        }

        /// <summary>
        /// Shows the mean image that golden returns for the current site; the deviation image from
        /// the out parameter is not displayed.
        /// </summary>
        private void bnShowFirstImage_Click(object sender, EventArgs e)
        {
            var mean = golden.GetVarMeanImage(CurSiteIndex, 1, out HImage dev);
            _ = _HWin.SetHImage(mean);
        }

        private void ckShowMode_CheckedChanged(object sender, EventArgs e)
        {
            AppCfg.Instance.Cfg.ShowMode = ckShowMode.Checked;
        }
        /// <summary>
        /// Every training, judge and model call reads CurSiteIndex when it runs, so changing the
        /// site between passes changes which site they work on.
        /// </summary>
        private void cbPos_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.CurSiteIndex = cbPos.SelectedIndex;
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Only the designer container is disposed here; the cached crops and results are left to
        /// the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a two-by-two table whose left column (70 %) holds the 160 px button
        /// panel over the render window the constructor adds, and whose right column holds the tree
        /// over a 400 px parameter tab.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("节点2");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("节点3");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("节点0", new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2});
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("节点1");
            this.uiPanel1 = new Sunny.UI.UIPanel();
            this.tableLayoutAll = new System.Windows.Forms.TableLayoutPanel();
            this.pnUp = new Sunny.UI.UIPanel();
            this.ckShowMode = new Sunny.UI.UICheckBox();
            this.bnShowFirstImage = new Sunny.UI.UISymbolButton();
            this.rdManual = new Sunny.UI.UIRadioButton();
            this.rdAuto = new Sunny.UI.UIRadioButton();
            this.bnSaveParam = new Sunny.UI.UISymbolButton();
            this.bnTrainFirst = new Sunny.UI.UISymbolButton();
            this.uiLabel6 = new Sunny.UI.UILabel();
            this.cbPos = new Sunny.UI.UIComboBox();
            this.bnSecondTrain = new Sunny.UI.UISymbolButton();
            this.bnDeleteCaliImage = new Sunny.UI.UISymbolButton();
            this.bnAddCaliImage = new Sunny.UI.UISymbolButton();
            this.tableLayoutRight = new System.Windows.Forms.TableLayoutPanel();
            this.tvProcRegions = new Sunny.UI.UITreeView();
            this.uiTabControl2 = new Sunny.UI.UITabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.proGrid1 = new System.Windows.Forms.PropertyGrid();
            this.tt = new Sunny.UI.UIToolTip(this.components);
            this.uiPanel1.SuspendLayout();
            this.tableLayoutAll.SuspendLayout();
            this.pnUp.SuspendLayout();
            this.tableLayoutRight.SuspendLayout();
            this.uiTabControl2.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // uiPanel1
            // 
            this.uiPanel1.Controls.Add(this.tableLayoutAll);
            this.uiPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiPanel1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiPanel1.Location = new System.Drawing.Point(0, 35);
            this.uiPanel1.Margin = new System.Windows.Forms.Padding(5, 7, 5, 7);
            this.uiPanel1.MinimumSize = new System.Drawing.Size(1, 1);
            this.uiPanel1.Name = "uiPanel1";
            this.uiPanel1.Size = new System.Drawing.Size(1280, 989);
            this.uiPanel1.TabIndex = 0;
            this.uiPanel1.Text = null;
            this.uiPanel1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.uiPanel1.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // tableLayoutAll
            // 
            this.tableLayoutAll.ColumnCount = 2;
            this.tableLayoutAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.tableLayoutAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutAll.Controls.Add(this.pnUp, 0, 0);
            this.tableLayoutAll.Controls.Add(this.tableLayoutRight, 1, 1);
            this.tableLayoutAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutAll.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutAll.Margin = new System.Windows.Forms.Padding(1);
            this.tableLayoutAll.Name = "tableLayoutAll";
            this.tableLayoutAll.RowCount = 2;
            this.tableLayoutAll.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLayoutAll.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutAll.Size = new System.Drawing.Size(1280, 989);
            this.tableLayoutAll.TabIndex = 0;
            // 
            // pnUp
            // 
            this.pnUp.Controls.Add(this.ckShowMode);
            this.pnUp.Controls.Add(this.bnShowFirstImage);
            this.pnUp.Controls.Add(this.rdManual);
            this.pnUp.Controls.Add(this.rdAuto);
            this.pnUp.Controls.Add(this.bnSaveParam);
            this.pnUp.Controls.Add(this.bnTrainFirst);
            this.pnUp.Controls.Add(this.uiLabel6);
            this.pnUp.Controls.Add(this.cbPos);
            this.pnUp.Controls.Add(this.bnSecondTrain);
            this.pnUp.Controls.Add(this.bnDeleteCaliImage);
            this.pnUp.Controls.Add(this.bnAddCaliImage);
            this.pnUp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnUp.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.pnUp.Location = new System.Drawing.Point(1, 1);
            this.pnUp.Margin = new System.Windows.Forms.Padding(1);
            this.pnUp.MinimumSize = new System.Drawing.Size(1, 1);
            this.pnUp.Name = "pnUp";
            this.pnUp.Size = new System.Drawing.Size(894, 158);
            this.pnUp.TabIndex = 0;
            this.pnUp.Text = null;
            this.pnUp.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.pnUp.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // ckShowMode
            // 
            this.ckShowMode.Checked = true;
            this.ckShowMode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ckShowMode.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ckShowMode.Location = new System.Drawing.Point(723, 32);
            this.ckShowMode.MinimumSize = new System.Drawing.Size(1, 1);
            this.ckShowMode.Name = "ckShowMode";
            this.ckShowMode.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.ckShowMode.Size = new System.Drawing.Size(122, 29);
            this.ckShowMode.TabIndex = 121;
            this.ckShowMode.Text = "是否显示结果";
            this.ckShowMode.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.ckShowMode.CheckedChanged += new System.EventHandler(this.ckShowMode_CheckedChanged);
            // 
            // bnShowFirstImage
            // 
            this.bnShowFirstImage.Enabled = false;
            this.bnShowFirstImage.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnShowFirstImage.Location = new System.Drawing.Point(559, 29);
            this.bnShowFirstImage.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnShowFirstImage.Name = "bnShowFirstImage";
            this.bnShowFirstImage.Size = new System.Drawing.Size(134, 40);
            this.bnShowFirstImage.Symbol = 61463;
            this.bnShowFirstImage.TabIndex = 120;
            this.bnShowFirstImage.Text = "显示训练图片";
            this.tt.SetToolTip(this.bnShowFirstImage, "第一次训练MeanImage");
            this.bnShowFirstImage.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnShowFirstImage.Click += new System.EventHandler(this.bnShowFirstImage_Click);
            // 
            // rdManual
            // 
            this.rdManual.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rdManual.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.rdManual.Location = new System.Drawing.Point(683, 97);
            this.rdManual.MinimumSize = new System.Drawing.Size(1, 1);
            this.rdManual.Name = "rdManual";
            this.rdManual.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.rdManual.Size = new System.Drawing.Size(118, 29);
            this.rdManual.TabIndex = 118;
            this.rdManual.Text = "手选训练";
            this.rdManual.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // rdAuto
            // 
            this.rdAuto.Checked = true;
            this.rdAuto.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rdAuto.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.rdAuto.Location = new System.Drawing.Point(559, 97);
            this.rdAuto.MinimumSize = new System.Drawing.Size(1, 1);
            this.rdAuto.Name = "rdAuto";
            this.rdAuto.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.rdAuto.Size = new System.Drawing.Size(118, 29);
            this.rdAuto.TabIndex = 119;
            this.rdAuto.Text = "自动训练";
            this.rdAuto.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnSaveParam
            // 
            this.bnSaveParam.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnSaveParam.Location = new System.Drawing.Point(19, 86);
            this.bnSaveParam.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnSaveParam.Name = "bnSaveParam";
            this.bnSaveParam.Size = new System.Drawing.Size(134, 40);
            this.bnSaveParam.Symbol = 61639;
            this.bnSaveParam.TabIndex = 4;
            this.bnSaveParam.Text = "保存参数";
            this.tt.SetToolTip(this.bnSaveParam, "添加一张或多张标定图片");
            this.bnSaveParam.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnSaveParam.Click += new System.EventHandler(this.bnSaveParam_Click);
            // 
            // bnTrainFirst
            // 
            this.bnTrainFirst.Enabled = false;
            this.bnTrainFirst.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnTrainFirst.Location = new System.Drawing.Point(385, 29);
            this.bnTrainFirst.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnTrainFirst.Name = "bnTrainFirst";
            this.bnTrainFirst.Size = new System.Drawing.Size(134, 40);
            this.bnTrainFirst.Symbol = 61463;
            this.bnTrainFirst.TabIndex = 117;
            this.bnTrainFirst.Text = "第一次训练";
            this.tt.SetToolTip(this.bnTrainFirst, "删除右侧列表内选定的标定图片");
            this.bnTrainFirst.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnTrainFirst.Click += new System.EventHandler(this.bnTrainFirst_Click);
            // 
            // uiLabel6
            // 
            this.uiLabel6.AutoSize = true;
            this.uiLabel6.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiLabel6.Location = new System.Drawing.Point(19, 32);
            this.uiLabel6.Name = "uiLabel6";
            this.uiLabel6.Size = new System.Drawing.Size(86, 21);
            this.uiLabel6.TabIndex = 116;
            this.uiLabel6.Text = "Site序号：";
            this.uiLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.uiLabel6.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // cbPos
            // 
            this.cbPos.DataSource = null;
            this.cbPos.DropDownStyle = Sunny.UI.UIDropDownStyle.DropDownList;
            this.cbPos.FillColor = System.Drawing.Color.White;
            this.cbPos.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbPos.Location = new System.Drawing.Point(112, 29);
            this.cbPos.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cbPos.MinimumSize = new System.Drawing.Size(63, 0);
            this.cbPos.Name = "cbPos";
            this.cbPos.Padding = new System.Windows.Forms.Padding(0, 0, 30, 2);
            this.cbPos.Size = new System.Drawing.Size(85, 29);
            this.cbPos.TabIndex = 115;
            this.cbPos.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.cbPos.Watermark = "请选取图片通道";
            this.cbPos.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.cbPos.SelectedIndexChanged += new System.EventHandler(this.cbPos_SelectedIndexChanged);
            // 
            // bnSecondTrain
            // 
            this.bnSecondTrain.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnSecondTrain.Location = new System.Drawing.Point(385, 91);
            this.bnSecondTrain.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnSecondTrain.Name = "bnSecondTrain";
            this.bnSecondTrain.Size = new System.Drawing.Size(134, 40);
            this.bnSecondTrain.Symbol = 61473;
            this.bnSecondTrain.TabIndex = 3;
            this.bnSecondTrain.Text = "第二次训练";
            this.tt.SetToolTip(this.bnSecondTrain, "标定所有图片，计算相机内外参");
            this.bnSecondTrain.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnSecondTrain.Click += new System.EventHandler(this.bnSecondTrain_Click);
            // 
            // bnDeleteCaliImage
            // 
            this.bnDeleteCaliImage.Enabled = false;
            this.bnDeleteCaliImage.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnDeleteCaliImage.Location = new System.Drawing.Point(214, 91);
            this.bnDeleteCaliImage.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnDeleteCaliImage.Name = "bnDeleteCaliImage";
            this.bnDeleteCaliImage.Size = new System.Drawing.Size(134, 40);
            this.bnDeleteCaliImage.Symbol = 61453;
            this.bnDeleteCaliImage.TabIndex = 1;
            this.bnDeleteCaliImage.Text = "删除训练图片";
            this.tt.SetToolTip(this.bnDeleteCaliImage, "删除右侧列表内选定的标定图片");
            this.bnDeleteCaliImage.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnDeleteCaliImage.Click += new System.EventHandler(this.bnDeleteCaliImage_Click);
            // 
            // bnAddCaliImage
            // 
            this.bnAddCaliImage.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnAddCaliImage.Location = new System.Drawing.Point(214, 29);
            this.bnAddCaliImage.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnAddCaliImage.Name = "bnAddCaliImage";
            this.bnAddCaliImage.Size = new System.Drawing.Size(134, 40);
            this.bnAddCaliImage.Symbol = 61543;
            this.bnAddCaliImage.TabIndex = 0;
            this.bnAddCaliImage.Text = "添加训练图片";
            this.tt.SetToolTip(this.bnAddCaliImage, "添加一张或多张标定图片");
            this.bnAddCaliImage.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnAddCaliImage.Click += new System.EventHandler(this.bnAddCaliImage_Click);
            // 
            // tableLayoutRight
            // 
            this.tableLayoutRight.ColumnCount = 1;
            this.tableLayoutRight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutRight.Controls.Add(this.tvProcRegions, 0, 0);
            this.tableLayoutRight.Controls.Add(this.uiTabControl2, 0, 1);
            this.tableLayoutRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutRight.Location = new System.Drawing.Point(896, 160);
            this.tableLayoutRight.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutRight.Name = "tableLayoutRight";
            this.tableLayoutRight.RowCount = 2;
            this.tableLayoutRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 400F));
            this.tableLayoutRight.Size = new System.Drawing.Size(384, 829);
            this.tableLayoutRight.TabIndex = 43;
            // 
            // tvProcRegions
            // 
            this.tvProcRegions.BackColor = System.Drawing.Color.White;
            this.tvProcRegions.CheckBoxes = true;
            this.tvProcRegions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvProcRegions.FillColor = System.Drawing.Color.White;
            this.tvProcRegions.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.tvProcRegions.Location = new System.Drawing.Point(1, 1);
            this.tvProcRegions.Margin = new System.Windows.Forms.Padding(1);
            this.tvProcRegions.MinimumSize = new System.Drawing.Size(1, 1);
            this.tvProcRegions.Name = "tvProcRegions";
            treeNode1.Name = "节点2";
            treeNode1.Text = "节点2";
            treeNode2.Name = "节点3";
            treeNode2.Text = "节点3";
            treeNode3.Name = "节点0";
            treeNode3.Text = "节点0";
            treeNode4.Name = "节点1";
            treeNode4.Text = "节点1";
            this.tvProcRegions.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode3,
            treeNode4});
            this.tvProcRegions.ShowLines = true;
            this.tvProcRegions.ShowText = false;
            this.tvProcRegions.Size = new System.Drawing.Size(382, 427);
            this.tvProcRegions.Style = Sunny.UI.UIStyle.Custom;
            this.tvProcRegions.TabIndex = 42;
            this.tvProcRegions.Text = null;
            this.tvProcRegions.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.tvProcRegions.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.tvProcRegions.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvProcRegions_AfterSelect);
            // 
            // uiTabControl2
            // 
            this.uiTabControl2.Controls.Add(this.tabPage2);
            this.uiTabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiTabControl2.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.uiTabControl2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiTabControl2.Frame = null;
            this.uiTabControl2.ItemSize = new System.Drawing.Size(80, 40);
            this.uiTabControl2.Location = new System.Drawing.Point(1, 430);
            this.uiTabControl2.MainPage = "";
            this.uiTabControl2.Margin = new System.Windows.Forms.Padding(1);
            this.uiTabControl2.MenuStyle = Sunny.UI.UIMenuStyle.Custom;
            this.uiTabControl2.Name = "uiTabControl2";
            this.uiTabControl2.SelectedIndex = 0;
            this.uiTabControl2.Size = new System.Drawing.Size(382, 398);
            this.uiTabControl2.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.uiTabControl2.TabIndex = 41;
            this.uiTabControl2.TabUnSelectedForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.uiTabControl2.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.proGrid1);
            this.tabPage2.Location = new System.Drawing.Point(0, 40);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(382, 358);
            this.tabPage2.TabIndex = 0;
            this.tabPage2.Text = "标定参数";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // proGrid1
            // 
            this.proGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.proGrid1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.proGrid1.HelpBackColor = System.Drawing.Color.FromArgb(235, 243, 255);
            this.proGrid1.LineColor = System.Drawing.Color.FromArgb(80, 160, 255);
            this.proGrid1.Location = new System.Drawing.Point(0, 0);
            this.proGrid1.Margin = new System.Windows.Forms.Padding(1);
            this.proGrid1.Name = "proGrid1";
            this.proGrid1.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.proGrid1.Size = new System.Drawing.Size(382, 358);
            this.proGrid1.TabIndex = 40;
            this.proGrid1.ToolbarVisible = false;
            this.proGrid1.ViewBackColor = System.Drawing.Color.FromArgb(235, 243, 255);
            this.proGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.proGrid1_PropertyValueChanged);
            // 
            // tt
            // 
            this.tt.BackColor = System.Drawing.Color.FromArgb(54, 54, 54);
            this.tt.ForeColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.tt.OwnerDraw = true;
            // 
            // PanelTrainGolden
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1280, 1024);
            this.Controls.Add(this.uiPanel1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "PanelTrainGolden";
            this.ZoomScaleRect = new System.Drawing.Rectangle(15, 15, 1280, 1024);
            this.uiPanel1.ResumeLayout(false);
            this.tableLayoutAll.ResumeLayout(false);
            this.pnUp.ResumeLayout(false);
            this.pnUp.PerformLayout();
            this.tableLayoutRight.ResumeLayout(false);
            this.uiTabControl2.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Designer control fields; rdAuto and rdManual choose the second-pass mode, and
        /// tvProcRegions shows checkboxes for manual site picks.
        /// </summary>
        private Sunny.UI.UIPanel uiPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutAll;
        private Sunny.UI.UIPanel pnUp;
        private System.Windows.Forms.PropertyGrid proGrid1;
        private Sunny.UI.UITabControl uiTabControl2;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutRight;
        private Sunny.UI.UITreeView tvProcRegions;
        private Sunny.UI.UIToolTip tt;
        private Sunny.UI.UISymbolButton bnAddCaliImage;
        private Sunny.UI.UISymbolButton bnDeleteCaliImage;
        private Sunny.UI.UISymbolButton bnSecondTrain;
        private Sunny.UI.UISymbolButton bnSaveParam;
        private Sunny.UI.UILabel uiLabel6;
        private Sunny.UI.UIComboBox cbPos;
        private Sunny.UI.UISymbolButton bnTrainFirst;
        private Sunny.UI.UIRadioButton rdCanny;
        private Sunny.UI.UIRadioButton rdContour;
        private Sunny.UI.UISymbolButton bnShowFirstImage;
        private Sunny.UI.UICheckBox ckShowMode;
        private Sunny.UI.UIRadioButton rdManual;
        private Sunny.UI.UIRadioButton rdAuto;
    }
}
