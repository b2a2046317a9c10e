/*
 * A WinForms parameter panel for defect inspection that loads images, runs them through an
 * InspectDefectPro tool and shows the found sites and defects in an embedded FormSuperRender view
 * and a defect list. It works in two modes chosen by the radio buttons: normal mode steps through
 * a list of image files read from disk, while simulation mode (IsProcData) steps through the
 * SiteProcs of a DieProcData, whose images are decoded and inspected on background tasks by
 * ProcessDieModel. Process is the shared detection step that the next, current and previous
 * buttons and the viewer's mouse-up event all call. Region parameters for the current Die type
 * come from the configured product; they are edited in the property grid, held in memory and
 * written out by the save button. CurDieType, materialID and currRegionID are shared state that
 * decide which product data, region files and tree node the other methods use.
 */
using HalconDotNet;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sunny.UI;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Drawing;

namespace Sense.Algorithm.FSI.UI
{
    /// <summary>
    /// 参数设置界面
    /// </summary>
    public partial class PanelParamSet : UserControl
    {
        #region MatchTool
        // Shape-based matching
        [DllImport(@"match_dll\shape_based_matching_test.dll")]
        public static extern IntPtr shape_match(string mode, IntPtr img_arr, int width, int height, string template_path, string template_save_path, float angle_min, float angle_max, float weak_thresh, float strong_thresh,
                                                int duplicate_removal_mode, float match_threshold, float nms_score_thresh, float nms_thresh, string output, bool visualization, ref int result_numbers);
        #endregion
        /// <summary>
        /// Set only by the single-file button; the folder and list paths use ListImg and
        /// CurrentImagePath instead.
        /// </summary>
        private string filePath;//文件路径
        /// <summary>
        /// Image paths that the next and previous buttons step through in normal mode; it stays
        /// null until a folder, the default directory or a batch read fills it.
        /// </summary>
        List<string> ListImg;
        List<int> ListImgIndex;//待处理索引,当NG后将序号加入列表
        private string CurrentImagePath { get; set; }//当前图像地址
        List<string> sChannel=new List<string>();
        /// <summary>
        /// Position in ListImg of the image on screen; -1 means a list was loaded but no image has
        /// been stepped to yet, so the first next click goes to index 0.
        /// </summary>
        int nImgIndex=0;
        /// <summary>
        /// Extension ("jpg" or "bmp") of the files in the current list.
        /// </summary>
        string pattern="";
        public InspectDefectPro inspectTool { get; set; } = new InspectDefectPro();//检测工具类商
        /// <summary>
        /// Image viewer placed in the lower cell of tableLayoutMain; it draws the image and result
        /// regions and raises ProcUp and SelectSiteUp back into this panel.
        /// </summary>
        FormSuperRender _HWin ;
        HRegion CropRegion;
        /// <summary>
        /// Site results of the last inspection shown; RefreshData reads it to fill the defect list.
        /// </summary>
        List<SiteResult> SitesResults { get; set; }= new List<SiteResult>();//单个检测区域结果
        /// <summary>
        /// Site count passed to inspectTool.Init, taken from the product's position list for the
        /// current Die type.
        /// </summary>
        int siteNum = 1;    //位置数量
        /// <summary>
        /// Image that Process inspects; set by file loading, list stepping, or from the simulated
        /// site data.
        /// </summary>
        HImage CurrImg;
        List<string> filePaths=new List<string>();

        /// <summary>
        /// An instance field initializer runs before the constructor body, so this path is built
        /// from whatever materialID holds when the panel is created, not from the ID the second
        /// constructor assigns.
        /// </summary>
        string SelectPath = System.IO.Path.Combine("P:\\Images", materialID);
        /// <summary>
        /// Static, so it is shared by every PanelParamSet; creating a panel with the second
        /// constructor changes the material for all existing panels too.
        /// </summary>
        static string materialID = "3a09fa8a-b688-8a1d-f4e2-ea5b339dd0cc";
        /// <summary>
        /// 当前料型产品信息
        /// </summary>

        ProductInfo CurrProduct => AppCfg.Instance.Cfg.GetProduct(materialID);
        #region 仿真测试相关
        /// <summary>
        /// 处理数据，缺陷图像和坐标数据，不从设备中获取
        /// </summary>
        public DieProcModel DieProcData { get; set; }
        #endregion
        /// <summary>
        /// 当前Region索引号,以应对尺寸改变时的选择问题
        /// </summary>
        int currRegionID = 0;


        #region 独立样本管理
        /// <summary>
        /// 当前Die在Region列表中类别
        /// </summary>
        int CurDieType = 0;
        /// <summary>
        /// Backing list for DieInfos.
        /// </summary>
        private List<DieInfo> dieInfos=new List<DieInfo>();

        #endregion
        /// <summary>
        /// Die信息，直接用于生成Die选择列表
        /// </summary>
        public List<DieInfo> DieInfos
        {
            // The setter rebuilds the Die combo from the new list; setting it does not change
            // CurDieType itself.
            get => dieInfos; set
            {
                dieInfos = value;
                // The handler is detached while the items are cleared and refilled, so those
                // changes and the selection below do not call InitRegion.
                cbDie.SelectedIndexChanged -= CbDie_SelectedIndexChanged;
                cbDie.Items.Clear();
                for (int i = 0; i < dieInfos.Count; i++)
                {
                    // An empty name falls back to the position, so names "" and "A" show as "Die0"
                    // and "A".
                    cbDie.Items.Add(dieInfos[i].Name == "" ? "Die" + i.ToString() : dieInfos[i].Name);
                }
                // Selects the entry at the current Die type, which must be a valid position in the
                // new list.
                cbDie.SelectedIndex = CurDieType;
                cbDie.SelectedIndexChanged += CbDie_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// 是否处理已知数据，  处理已知数据时，通过计算产品坐标时，通过已知距离去识别坐标。
        /// 要求已知数据落入设备已知整体区域中
        /// </summary>
        public bool IsProcData { get; set; } = false;


        #region 首穿产品

        /// <summary>
        /// Parameterless constructor: it keeps the default inspectTool and the static materialID,
        /// and unlike the other constructor it does not subscribe SelectSiteUp, set the viewer's
        /// material or fill the region tree.
        /// </summary>
        public PanelParamSet()
        {

            // This is a static setting, so it switches off the cross-thread access check for every
            // control in the process, not only this panel.
            Control.CheckForIllegalCrossThreadCalls = false;
            this.DoubleBuffered = true;
            InitializeComponent();
            _HWin = new FormSuperRender();
            _HWin.Dock = DockStyle.Fill;
            _HWin.Margin = new Padding(1);
            _HWin.DefaultShowRegionType = ShowRegionType.DefectRegion;
            _HWin.imgChannel = 1;
            tableLayoutMain.Controls.Add(_HWin);
            tableLayoutMain.SetCellPosition(_HWin, new TableLayoutPanelCellPosition(0, 1));
            // Both radio buttons share one handler, which reads the current state of both rather
            // than relying on the sender.
            rbNormal.CheckedChanged += RbNormal_CheckedChanged;
            rbSimulate.CheckedChanged += RbNormal_CheckedChanged;
            tpDefect.Controls.Add(lvDefects);

            // The site combo lists every Pos value; Process later parses the chosen item back into
            // a Pos to get the site index.
            cbSiteIndex.Items.Clear();
            //添加枚举对象
            foreach (Pos p in Enum.GetValues(typeof(Pos)))
            {
                cbSiteIndex.Items.Add(p);
            }
            // The selection is set before cbSiteIndex_SelectedIndexChanged is attached at the end,
            // so it does not trigger RefreshProcData.
            cbSiteIndex.SelectedIndex = 1;
            InitLV();
            _HWin.RefreshRegions();
            // A mouse-up in the viewer reruns detection on the current image through
            // OnProcMouseUp.
            _HWin.ProcUp += OnProcMouseUp;
            cbSiteIndex.SelectedIndexChanged += cbSiteIndex_SelectedIndexChanged;
        }


        #endregion
        #region 二次开发产品
        /// <summary>
        /// Switching radio buttons raises CheckedChanged twice, once for the button that clears and
        /// once for the one that sets; both calls end in the same state, then CheckBNStatus
        /// reapplies the rules of the active mode.
        /// </summary>
        private void RbNormal_CheckedChanged(object sender, EventArgs e)
        {
            if (rbNormal.Checked)
                IsProcData = false;
            else if (rbSimulate.Checked)
                IsProcData = true;
            CheckBNStatus();
        }
        /// <summary>
        /// 界面构造函数
        /// </summary>
        /// <param name="newMaterialID">料型ID</param>
        /// <param name="inspectTool">检测工具</param>
        public PanelParamSet(string newMaterialID, InspectDefectPro inspectTool = null)
        {
            // This constructor sets the material, tool and viewer first, fills the region tree,
            // and only attaches the combo and radio handlers at the end so the setup steps do not
            // fire them.
            Control.CheckForIllegalCrossThreadCalls = false;
            // Assigning the static field changes the product that CurrProduct, InitProduct and
            // InitRegion use for every panel.
            materialID = newMaterialID;
            this.DoubleBuffered = true;
            // Without a tool argument the panel shares the application-wide tool from AppStatus.
            if (inspectTool != null)
                this.inspectTool = inspectTool;
            else
                this.inspectTool = AppStatus.Instance.InspectToolPro;
            InitializeComponent();
            _HWin = new FormSuperRender();
            _HWin.Dock = DockStyle.Fill;
            _HWin.Margin = new Padding(1);
            _HWin.DefaultShowRegionType = ShowRegionType.DefectRegion;
            _HWin.imgChannel = 1;
            tableLayoutMain.Controls.Add(_HWin);
            tableLayoutMain.SetCellPosition(_HWin, new TableLayoutPanelCellPosition(0, 1));

            _HWin.MaterialID = newMaterialID;

            cbSiteIndex.Items.Clear();
            //添加枚举对象
            foreach (Pos p in Enum.GetValues(typeof(Pos)))
            {
                cbSiteIndex.Items.Add(p);
            }
            cbSiteIndex.SelectedIndex = 1;
            InitLV();
            tpDefect.Controls.Add(lvDefects);
            _HWin.RefreshRegions();
            _HWin.ProcUp += OnProcMouseUp;
            // Clicking a site in the viewer fills the defect list for that site through
            // RefreshData.
            _HWin.SelectSiteUp += OnSelectSiteUp;
            // Copies the saved display setting into the checkbox; its CheckedChanged handler
            // writes the same value back to the configuration.
            ckShowMode.Checked = AppCfg.Instance.Cfg.ShowMode;
            InitRegion();
            _HWin.RefreshRegions();
            rbNormal.CheckedChanged += RbNormal_CheckedChanged;
            rbSimulate.CheckedChanged += RbNormal_CheckedChanged;
            cbSiteIndex.SelectedIndexChanged += cbSiteIndex_SelectedIndexChanged;
        }
        /// <summary>
        /// 鼠标抬起事件
        /// </summary>
        private void OnProcMouseUp(ProductInfo product)
        {
            // Runs Process on the image already loaded; the product from the viewer is passed
            // through to it.
            Process(product);
        }

        #endregion

        #region 结果相关



        /// <summary>
        /// 初始化LV控件
        /// </summary>
        private void InitLV()
        {
            // The 1×30 small image list sets each row of the details view to 30 pixels high.
            ImageList images = new ImageList();
            images.ImageSize = new Size(1, 30);
            // lvDefects is created here, so code that adds it to tpDefect must run after InitLV.
            lvDefects = new ListViewEX();
            lvDefects.Dock = DockStyle.Fill;
            lvDefects.View = View.Details;
            lvDefects.OwnerDraw = true;
            lvDefects.FullRowSelect = true;
            lvDefects.Font = new Font("宋体", 9.5f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            lvDefects.HideSelection = false;
            lvDefects.GridLines = true;
            lvDefects.BackColor = Color.FromArgb(235, 243, 255);
            lvDefects.BorderStyle = BorderStyle.None;
            lvDefects.MultiSelect = false;
            lvDefects.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvDefects.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            lvDefects.Margin = new Padding(1);
            lvDefects.SmallImageList = images;
            // Columns are die/site number, class number with region name, area, width and axis
            // length; RefreshData adds subitems in this order.
            lvDefects.Columns.Add("Die序号", 100, HorizontalAlignment.Center);
            lvDefects.Columns.Add("区域序号", 120, HorizontalAlignment.Center);
            lvDefects.Columns.Add("面积(um)", 120, HorizontalAlignment.Center);
            lvDefects.Columns.Add("宽(um)", 100, HorizontalAlignment.Center);
            lvDefects.Columns.Add("轴长(um)", 120, HorizontalAlignment.Center);

        }
        /// <summary>
        /// 选中位置对象触发函数
        /// </summary>
        /// <param name="siteID"></param>
        private void OnSelectSiteUp(int siteID)
        {
            // siteID is the viewer's inner site ID, matched against SiteResult.SiteInnerID.
            RefreshData(siteID);
        }
        /// <summary>
        /// 刷新列表数据
        /// </summary>
        /// <param name="siteID"></param>
        private void RefreshData(int siteID)
        {
            // Cleared first so the list is empty when no site in SitesResults has a matching ID.
            lvDefects.Items.Clear();//清除所有项

            foreach (SiteResult siteResult in SitesResults)
            {
                if (siteResult.SiteInnerID == siteID)
                {
                    lvDefects.BeginUpdate();
                    lvDefects.Items.Clear();
                    for (int i = 0; i < siteResult.DefectNGResults.Count; i++)
                    {

                        DefectNGResult result = siteResult.DefectNGResults[i];
                        ListViewItem item = new ListViewItem();
                        item.Text = siteID.ToString();
                        item.Font = new Font("宋体", 9.5f);
                        // The region name is looked up by the defect's class number with index 0,
                        // so it comes from the product's region list, not from the defect itself.
                        string RegionName = CurrProduct.GetRegion(result.ClassNumber, index: 0).RegionName;
                        double area = result.flawRegion.RealArea;
                        double width = result.flawRegion.RealWidth;
                        double length = result.flawRegion.RealLength;
                        item.SubItems.Add(result.ClassNumber.ToString() + "-" + RegionName, Color.Black, Color.LightSteelBlue, new Font("宋体", 9.5f));
                        item.SubItems.Add(area.ToString(), Color.Black, Color.LightSteelBlue, new Font("宋体", 9.5f));
                        item.SubItems.Add(width.ToString(), Color.Black, Color.LightSteelBlue, new Font("宋体", 9.5f));
                        item.SubItems.Add(length.ToString(), Color.Black, Color.LightSteelBlue, new Font("宋体", 9.5f));
                        lvDefects.Items.Add(item);
                    }
                    lvDefects.EndUpdate();
                    // Only the first SiteResult with a matching ID is shown.
                    break;
                }
            }
        }

        #endregion

        #region 图像处理
        /// <summary>
        /// 初始化产品参数
        /// </summary>
        /// <param name="errMsg"></param>
        /// <param name="bDispose"></param>
        /// <returns></returns>
        public bool InitProduct(out string errMsg, bool bDispose = false)
        {
            // Returns false and an error message when the product is missing or the tool setup
            // fails; when the tool already holds this material it keeps its setup and the method
            // still returns true.
            bool bRet = true;

            errMsg = "";
            if (CurrProduct == null)
            {
                errMsg = "当前检测料型产品参数不存在,或未成功读取！请检查料型参数或调用App.Instance";
                return false;
            }
            // For example, a position list with 5 entries for the current Die type gives siteNum
            // 4.
            siteNum = CurrProduct.DiePositions[CurDieType].Count - 1;//Region的类别包括0类，位置数要-1
            // The tool is only re-initialised when it was last set up for a different material.
            // Otherwise the existing setup is reused and bRet stays true.
            if (inspectTool.ledType != materialID)
            {
                bRet = inspectTool.Init(materialID, siteNum, out errMsg);
            }
            // The handler is detached while the Die combo is rebuilt, so neither the clearing nor
            // the selection below calls InitRegion or changes CurDieType.
            cbDie.SelectedIndexChanged -= CbDie_SelectedIndexChanged;
            cbDie.Items.Clear();
            // Items are numbered from 1 here, "Die1" to "Die{DieNum}", whereas the DieInfos setter
            // numbers unnamed entries from 0.
            for (int i = 1; i <= CurrProduct.DieNum; i++)
            {
                cbDie.Items.Add("Die" + i);
            }
            cbDie.SelectedIndex = CurDieType;
            // Whenever the list has entries the final selection is the first Die, whatever
            // CurDieType holds.
            if (cbDie.Items.Count > 0)
                cbDie.SelectedIndex = 0;
            cbDie.SelectedIndexChanged += CbDie_SelectedIndexChanged;
            return bRet;
        }
        /// <summary>
        /// Rebuilds the region tree for the current Die type; node i stands for region i of
        /// CurrProduct.DieRegionInfos[CurDieType], an index match that tvRegions_AfterSelect and
        /// proGrid1_PropertyValueChanged rely on.
        /// </summary>
        private void InitRegion()
        {
            #region 区域结果

            //区域结果显示
            tvRegions.BeginUpdate();
            tvRegions.Nodes.Clear();
            // Checkboxes are turned off here even though the designer enables them.
            tvRegions.CheckBoxes = false;
            if (CurrProduct != null)
            {
                List<RegionInfo> regions = CurrProduct.DieRegionInfos[CurDieType];
                // Region masks for a die are read from
                // BasePath/materialID/Die_{CurDieType}/region_{ID}.tif.
                string dieRegionPath = System.IO.Path.Combine(AppCfg.BasePath, materialID, "Die_" + CurDieType);
                for (int i = 0; i < regions.Count; i++)
                {
                    String nodeName = "区域" + regions[i].ID + "-" + regions[i].RegionName;
                    // A node label such as "区域3-Name(1200)" gives the area of the stored mask;
                    // missing files and disabled regions get a marker instead of an area.
                    if (regions[i].Enabled)
                    {
                        string regionPath = System.IO.Path.Combine(dieRegionPath, $"region_{regions[i].ID}.tif");
                        if (File.Exists(regionPath))
                        {
                            HRegion regionTmp = new HRegion();
                            regionTmp.ReadRegion(regionPath);
                            nodeName = nodeName + "(" + regionTmp.Area + ")";
                        }
                        else
                        {
                            nodeName += "(文件缺失)";
                        }
                    }
                    else
                    {
                        nodeName += "(关闭)";
                    }
                    tvRegions.Nodes.Add(nodeName);
                }
                AppLog.Info("currRegionID: " + currRegionID.ToString());
                // Reselecting the remembered node raises AfterSelect, which reloads that region
                // into the property grid after a rebuild.
                if (tvRegions.Nodes.Count > 0)
                    tvRegions.SelectedNode = tvRegions.Nodes[currRegionID];
            }
            tvRegions.EndUpdate();
            #endregion
        }

        #endregion
        #region 界面设置
        /// <summary>
        /// 参数变化驱动界面刷新结果
        /// </summary>
        private void proGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // The grid edits the RegionInfo object selected for this node; the change stays in
            // memory until bnSave_Click writes the configuration.
            TreeNode node = tvRegions.SelectedNode;
            if (node != null)
            {
                // Writes the edited object back into the slot of the selected node's index, so the
                // tree order must match the region list order.
                CurrProduct.DieRegionInfos[CurDieType][node.Index] = ((RegionInfo)proGrid1.SelectedObject);
                AppUtil.ShowSuccessTip("参数暂存成功！");
            }
            else
            {
                AppUtil.ShowErrorTip("未选择区域节点！");
            }
        }
        /// <summary>
        /// 文件选择
        /// </summary>
        private void bnFile_Click(object sender, EventArgs e)
        {
            // With several files selected, FileName gives only the first, so only one image is
            // loaded; ListImg and nImgIndex are left unchanged.
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Multiselect = true;                        //该值确定是否可以选择多个文件
            fileDialog.Title = "请选择文件";       //弹出的文件选择框标题
            fileDialog.Filter = "*.jpg|";              //文件类型筛选
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    //获取用户选择文件的路径
                    filePath = fileDialog.FileName;
                    CurrImg = new HImage();
                    CurrImg.ReadImage(filePath);
                    // The image is handed to the viewer first and then the parameterless SetHImage
                    // is called.
                    _HWin.SetHImage(CurrImg);
                    _HWin.SetHImage();
                    // Only bnCurr is enabled here; CheckBNStatus leaves it unchanged while ListImg
                    // is null, so a single file can be inspected without a list.
                    bnCurr.Enabled = true;
                }
                catch (Exception ex)
                {
                    AppUtil.ShowErrorBox(ex.ToString());
                }
            }
        }
        /// <summary>
        /// 打开文件夹
        /// </summary>
        private void bnFolder_Click(object sender, EventArgs e)
        {
            // The dialog opens at the last chosen folder, and a confirmed choice is remembered for
            // the next time and for the batch read button.
            FBD.SelectedPath = SelectPath;
            if (FBD.ShowDialog() == DialogResult.Cancel) return;
            SelectPath = FBD.SelectedPath;
            string[] jpgFiles = Directory.GetFiles(SelectPath, "*.jpg");
            string[] bmpFiles = Directory.GetFiles(SelectPath, "*.bmp");
            // When the folder holds neither type, the previous ListImg and index are kept
            // unchanged.
            if (jpgFiles.Length == 0 && bmpFiles.Length == 0)
            {
                AppUtil.ShowInfoTip("未查找到照片！");

            }
            else
            {
                // jpg files take priority: a folder with both types gives a jpg-only list.
                if (jpgFiles.Length != 0)
                {
                    ListImg = new List<string>();
                    ListImg.AddRange(jpgFiles);
                    ListImgIndex = new List<int>();
                    nImgIndex = -1;
                    pattern = "jpg";
                    AppUtil.ShowInfoTip("查找到" + jpgFiles.Length.ToString() + "张jpg照片");


                }
                else if (bmpFiles.Length != 0)
                {
                    ListImg = new List<string>();
                    ListImg.AddRange(bmpFiles);
                    ListImgIndex = new List<int>();
                    nImgIndex = -1;
                    pattern = "bmp";
                    AppUtil.ShowInfoTip("查找到" + bmpFiles.Length.ToString() + "张bmp照片");
                }

            }
            CheckBNStatus();

        }
        /// <summary>
        /// 页面右下角的 下一张，当前，上一张按钮的禁用逻辑是否为真的检查逻辑
        /// </summary>
        private void CheckBNStatus()
        {
            // Normal mode enables the step buttons from the list position; simulation mode uses
            // the site combo position instead.
            if (!IsProcData)
            {
                if (ListImg != null)
                {
                    // With 3 images: at index -1 only next is enabled, at 1 all three are, at 2
                    // next turns off; the enable states keep the next and previous clicks inside
                    // the list.
                    bnNext.Enabled = ListImg.Count > 0 && nImgIndex < ListImg.Count - 1;
                    bnCurr.Enabled = ListImg.Count > 0 && nImgIndex < ListImg.Count && nImgIndex > -1;
                    bnPre.Enabled = ListImg.Count > 0 && nImgIndex > 0;
                }
                else
                {
                    // bnCurr is not touched here, so the state set by bnFile_Click survives.
                    bnNext.Enabled = false;
                    bnPre.Enabled = false;
                }
            }else
            {
                // In simulation mode the bounds come from the combo items, which ProcessDieModel
                // fills with one entry per SiteProc.
                bnNext.Enabled = cbSiteIndex.SelectedIndex < cbSiteIndex.Items.Count - 1;
                bnCurr.Enabled = true;
                bnPre.Enabled = cbSiteIndex.SelectedIndex > 0;
            }
        }
        #endregion
        #region 单步测试
        /// <summary>
        /// 读取当前默认目录下照片
        /// </summary>
        private void bnImport_Click(object sender, EventArgs e)
        {
            try
            {
                // The default directory is taken from configuration and only bmp files are read
                // from it.
                string dir = AppCfg.Instance.Cfg.SingleImgPath;
                if (Directory.Exists(dir))
                {
                    string[] files = Directory.GetFiles(dir, "*.bmp");
                    SetImgList(files, "bmp");
                }
                else
                {
                    AppUtil.ShowErrorBox("路径:" + dir + "不存在！");
                }
            }
            catch (Exception ex)
            {
                AppUtil.ShowErrorBox(ex.Message);
            }
        }
        /// <summary>
        /// 根据FBD中的地址去读针迹图
        /// </summary>
        private void bnReadImgs_Click(object sender, EventArgs e)
        {
            // FBD.SelectedPath holds the last folder confirmed in bnFolder_Click, or the initial
            // SelectPath if none was chosen.
            if (!Directory.Exists(FBD.SelectedPath))
            {
                AppUtil.ShowErrorBox("路径:" + FBD.SelectedPath + "不存在！");
                return;
            }
            string[] jpgFiles = Directory.GetFiles(FBD.SelectedPath, "*.jpg");
            // As in bnFolder_Click, jpg files are used when present, otherwise bmp files.
            SetImgList(jpgFiles.Length > 0 ? jpgFiles : Directory.GetFiles(FBD.SelectedPath, "*.bmp"), jpgFiles.Length > 0 ? "jpg" : "bmp");
        }
        /// <summary>
        /// Makes the files the step list, as 选择文件夹 does.
        /// </summary>
        private void SetImgList(string[] files, string ext)
        {
            // Replaces the step list and resets the position to -1, so the first next click shows
            // files[0]; an empty array gives a list with every step button disabled.
            ListImg = new List<string>(files);
            ListImgIndex = new List<int>();
            nImgIndex = -1;
            pattern = ext;
            AppUtil.ShowInfoTip("查找到" + files.Length.ToString() + "张" + ext + "照片");
            CheckBNStatus();
        }
        /// <summary>
        /// 向下单步测试
        /// </summary>
        private void bnNext_Click(object sender, EventArgs e)
        {
            if (!IsProcData)
            {
                // The index is incremented before use, relying on CheckBNStatus having disabled
                // next at the last image.
                nImgIndex++;
                CurrentImagePath = ListImg[nImgIndex];
                CurrImg = new HImage(CurrentImagePath);
                uiTxbImageName.Text = Path.GetFileNameWithoutExtension(CurrentImagePath);
            }
            else
            {
                // The handler is detached so that changing the combo does not also run
                // RefreshProcData; Process below inspects the newly selected site directly.
                cbSiteIndex.SelectedIndexChanged -= cbSiteIndex_SelectedIndexChanged;
                int idx = cbSiteIndex.SelectedIndex + 1;
                if (DieProcData != null)
                    if (DieProcData.SiteProcs != null)
                    {
                        // Clamps the new position to the last SiteProc, e.g. with 4 procs a step
                        // from index 3 stays at 3.
                        if (!(idx < DieProcData.SiteProcs.Count))
                        {
                            idx = DieProcData.SiteProcs.Count - 1;
                        }
                    }
                cbSiteIndex.SelectedIndex = idx;
                cbSiteIndex.SelectedIndexChanged += cbSiteIndex_SelectedIndexChanged;
            }
            Process();
        }
        /// <summary>
        /// 重新加载当前图像进行检测
        /// </summary>
        private void bnCurr_Click(object sender, EventArgs e)
        {
            // Inspects CurrImg again, which picks up parameter changes made in the grid since the
            // last run.
            Process();
        }
        /// <summary>
        /// 向上单步测试
        /// </summary>
        private void bnPre_Click(object sender, EventArgs e)
        {
            if (!IsProcData)
            {
                // Decremented before use; bnPre is disabled at index 0, which keeps the index from
                // going below zero.
                nImgIndex--;
                CurrentImagePath = ListImg[nImgIndex];
                CurrImg = new HImage(CurrentImagePath);
                uiTxbImageName.Text = Path.GetFileNameWithoutExtension(CurrentImagePath);
            }
            else
            {
                cbSiteIndex.SelectedIndexChanged -= cbSiteIndex_SelectedIndexChanged;
                // The position never goes below 0, so a previous click on the first site reruns
                // that site.
                int idx = cbSiteIndex.SelectedIndex - 1;
                if (idx < 0)
                {
                    idx = 0;
                }
                cbSiteIndex.SelectedIndex = idx;
                cbSiteIndex.SelectedIndexChanged += cbSiteIndex_SelectedIndexChanged;
            }
            Process();
        }

        /// <summary>
        /// Inspects CurrImg for the site selected in the combo, publishes the result to the viewer
        /// and SitesResults, and ends by refreshing the step buttons.
        /// </summary>
        private void Process(ProductInfo product=null)
        {
            int siteIndex = 0;
            // Combo items are Pos values or their names, and both parse back to a Pos; a Pos of
            // value 3 gives siteIndex 2.
            if (Enum.TryParse(cbSiteIndex.SelectedItem.ToString(), out Pos pos))
            {
                siteIndex = (int)pos - 1;
            }
            // A Pos of value 0 gives -1 and stops here with an error box; an item that fails to
            // parse leaves siteIndex at 0 and continues.
            if (siteIndex < 0)
            {
                AppUtil.ShowErrorBox("siteIndex错误！");
                return;
            }
            // In simulation mode the image comes from the SiteProc at the combo position, which
            // ProcessDieModel's background task fills in.
            if (IsProcData && DieProcData != null)
            {
                CurrImg = DieProcData.SiteProcs[cbSiteIndex.SelectedIndex].HalconImage;
            }
            // With no image loaded, or before a simulated image has been decoded, no detection
            // runs and only the buttons are refreshed.
            if (CurrImg != null && CurrImg.IsInitialized())
            {
                // A single camera-view entry carries the needle checkbox state and the current Die
                // type, with fixed pixel width and height of 10000.
                List<SiteInfoInCameraView> siteInfoInCameraViews = new List<SiteInfoInCameraView>
                {
                    new SiteInfoInCameraView
                    {
                        NeedleType = ckNeedle.Checked ? NeedleMarks.NeedleAndInspect : NeedleMarks.NoNeedle,
                        PixelHeight = 10000,
                        PixelWidth = 10000,
                        DieType = (ushort)CurDieType
                    }
                };

                // Results are replaced only when at least one site is found; otherwise the
                // previous results stay on screen.
                ImageResult imageResult = inspectTool.GetImageResultPro(CurrImg, siteIndex, siteInfoInCameraViews, machineID: 0, triggerNum: 0, productID: 0, needleType: 0);

                if (imageResult.SitesNum > 0)
                {
                    // The SiteProc here is indexed by siteIndex, the Pos value minus 1, which is
                    // not necessarily the combo position used to take the image above.
                    if (IsProcData && DieProcData != null && DieProcData.SiteProcs != null && DieProcData.SiteProcs.Count > siteIndex)
                    {
                        //计算中心点
                        SiteProcModel proModel = DieProcData.SiteProcs[siteIndex];
                        // Picks the found site whose location lies nearest the stored center of
                        // the SiteProc and stores it as that proc's SiteResult.
                        double distance = 99999999.0;
                        foreach (SiteResult sResult in imageResult.SitesResults)
                        {
                            double currDistance = HMisc.DistancePp(sResult.LocationResult.Y, sResult.LocationResult.X, proModel.CenterY, proModel.CenterX);
                            if (currDistance < distance)
                            {
                                distance = currDistance;
                                proModel.SiteResult = sResult;
                            }
                        }
                        // This runs with the handler attached, so a change of selection calls
                        // RefreshProcData before the fresh results below are shown.
                        cbSiteIndex.SelectedIndex = siteIndex;
                    }
                    SitesResults = imageResult.SitesResults;
                    _HWin.ImageResult = imageResult;
                    _HWin.RefreshRegions();
                    _HWin.SetHImage(CurrImg);
                }
            }
            // Writes the current list path to the console only when the index is inside the list.
            if (ListImg != null)
                if (ListImg.Count > 0 && nImgIndex >= 0 && nImgIndex <= ListImg.Count - 1)
                    Console.WriteLine(ListImg[nImgIndex]);
            CheckBNStatus();
        }

        /// <summary>
        /// Lets the background tasks in ProcessDieModel change the combo; from another thread the
        /// call is marshalled to the UI thread with Invoke, which blocks until it runs.
        /// </summary>
        private void SetSelectIndex(int siteIndex)
        {
            if (cbSiteIndex.InvokeRequired)
            {
                SetSiteIndex set = new SetSiteIndex(SetSelectIndex);
                this.Invoke(set, siteIndex);
            }
            else
            {
                cbSiteIndex.SelectedIndex = siteIndex;
            }
        }
        /// <summary>
        /// 启用处理数据
        /// </summary>
        public void ProcessDieModel()
        {
            // Switches the panel to simulation mode; checking rbSimulate also raises
            // RbNormal_CheckedChanged, which sets IsProcData and refreshes the buttons.
            IsProcData = true;
            rbSimulate.Checked = true;
            if (DieProcData != null)
            {
                //测试的时候启用
                AppCfg.Instance.Cfg.ShowMode = true;
                // Forces result display on for this mode; the checkbox is not updated to match.
                if (DieProcData.SiteProcs != null)
                {
                    if (DieProcData.SiteProcs.Count > 0)
                    {
                        // The combo is refilled with one item per SiteProc, named after its Pos,
                        // while the selection handler stays attached.
                        cbSiteIndex.Items.Clear();
                        for (int i = 0; i < DieProcData.SiteProcs.Count; i++)
                        {
                            SiteProcModel procModel = DieProcData.SiteProcs[i];
                            cbSiteIndex.Items.Add(procModel.SiteIndex.ToString());
                            if (procModel.ImageData != null)
                            {
                                // One task per site with image data is started and not awaited, so
                                // results arrive later in any order and RefreshProcData checks
                                // each piece for null before showing it.
                                Task task = Task.Run(() =>
                                {
                                    try
                                    {
                                        // The raw bytes are turned into an HImage using the width
                                        // and height stored in the proc, and the image is kept on
                                        // the proc for Process and RefreshProcData.
                                        HImage halconImage = HalconTypeHelper.Bytes2HImage(procModel.ImageData, procModel.ImageWidth, procModel.ImageHeight);
                                        procModel.HalconImage = halconImage;
                                        // The search window is centered on the stored center and
                                        // spans twice the site size from the Die 0 positions; for
                                        // example, center X 500 with site width 120 gives a left
                                        // edge at 380 and a width of 240.
                                        List<SiteInfoInCameraView> siteInfoInCameraViews = new List<SiteInfoInCameraView>() {new SiteInfoInCameraView() {
                                        LeftTopPixelX = (ushort)(procModel.CenterX-CurrProduct.DiePositions[0][(int)procModel.SiteIndex].SiteWidth),
                                        LeftTopPixelY = (ushort)(procModel.CenterY - CurrProduct.DiePositions[0][(int)procModel.SiteIndex].SiteHeight),
                                        PixelWidth =(ushort)( CurrProduct.DiePositions[0][(int)procModel.SiteIndex].SiteWidth*2),
                                        PixelHeight =(ushort)( CurrProduct.DiePositions[0][(int)procModel.SiteIndex].SiteHeight*2),
                                        NeedleType = NeedleMarks.NeedleAndInspect  }};

                                        // Detection runs with siteIndex as the Pos value minus 1,
                                        // like Process, and the whole ImageResult is kept on the
                                        // proc for bnMerge_Click.
                                        ImageResult imageResult = inspectTool.GetImageResultPro(halconImage, (int)procModel.SiteIndex - 1, siteInfoInCameraViews, 0, 0, 0, 0, false);
                                        procModel.ImageResult = imageResult;

                                        // With several sites found, the one nearest the stored
                                        // center becomes the proc's SiteResult; with exactly one
                                        // it is taken directly; with none SiteResult stays as it
                                        // was.
                                        if (imageResult.SitesNum > 1)
                                        {
                                            //计算中心点
                                            double distance = 99999999.0;
                                            foreach (SiteResult sResult in imageResult.SitesResults)
                                            {
                                                double currDistance = HMisc.DistancePp(sResult.LocationResult.Y, sResult.LocationResult.X, procModel.CenterY, procModel.CenterX);
                                                if (currDistance < distance)
                                                {
                                                    distance = currDistance;
                                                    procModel.SiteResult = sResult;
                                                }
                                            }
                                        }
                                        else if (imageResult.SitesNum != 0)
                                        {
                                            procModel.SiteResult = imageResult.SitesResults[0];
                                        }
                                        // Only the Site_2 task moves the selection back to the first
                                        // entry, and it does so through SetSelectIndex because it
                                        // runs off the UI thread.
                                        if (procModel.SiteIndex == Pos.Site_2)
                                        {
                                            // Only the Site_2 task resets the selection, so the
                                            // first combo entry is shown once that site's result
                                            // exists.
                                            SetSelectIndex(0);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Errors in a task are only written to the console,
                                        // leaving that proc without an image or result.
                                        Console.WriteLine(ex.ToString());
                                    }
                                });
                            }
                        }
                    }
                }

                // Button states follow the combo that was just filled.
                CheckBNStatus();
            }
        }


        #endregion

        #region 区域参数设置

        /// <summary>
        /// Loads the region at the node's index into the property grid and remembers the index for
        /// InitRegion.
        /// </summary>
        private void tvRegions_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode node = e.Node;
            if (node != null)
            {
                if (CurrProduct != null)
                {
                    // Nothing happens when no product is loaded, and currRegionID then keeps its
                    // old value.
                    proGrid1.SelectedObject = CurrProduct.DieRegionInfos[CurDieType][node.Index];
                    currRegionID = node.Index;
                }
            }
        }
        /// <summary>
        /// 保存检测参数
        /// </summary>
        private void bnSave_Click(object sender, EventArgs e)
        {
            // Saving writes the whole application configuration, including the region edits held
            // in memory; if saving fails nothing else happens.
            if (AppCfg.Instance.SaveCfg(false))
            {
                AppUtil.ShowInfoBox("参数保存成功！");
                // An initialized tool has its Die model refreshed for Die type 0 so that later
                // inspections use the saved parameters.
                if (inspectTool.IsInit == true)
                {
                    inspectTool.UpdateDieModel(0);
                }
                //尺寸可能会改变需要加载
                InitRegion();
            }
        }
        #endregion

        private void uiTabControl2_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void ckShowMode_CheckedChanged(object sender, EventArgs e)
        {
            // The setting is written to the in-memory configuration and persists only when it is
            // next saved.
            AppCfg.Instance.Cfg.ShowMode = ckShowMode.Checked;
        }

        private void PanelParamSet_Load(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// 根据索引刷新仿真处理结果
        /// </summary>
        /// <param name="index">索引值</param>
        private void RefreshProcData(int index)
        {
            // Shows the stored results of the SiteProc at the given combo position; in normal
            // mode, or while its task has not yet produced an image, result and site result,
            // nothing changes.
            if (IsProcData)
            {
                if (DieProcData != null)
                    if (DieProcData.SiteProcs != null)
                        if (DieProcData.SiteProcs.Count > index)
                            if (DieProcData.SiteProcs[index].ImageResult != null)
                                if (DieProcData.SiteProcs[index].SiteResult != null)
                                    if (DieProcData.SiteProcs[index].HalconImage != null)
                                    {
                                        // The image, results and viewer are updated together so
                                        // that SitesResults matches what the viewer draws.
                                        ImageResult imageResult = DieProcData.SiteProcs[index].ImageResult;
                                        if (imageResult != null)
                                        {
                                            CurrImg = DieProcData.SiteProcs[index].HalconImage;
                                            SitesResults = imageResult.SitesResults;
                                            _HWin.ImageResult = imageResult;
                                            _HWin.RefreshRegions();
                                            _HWin.SetHImage(DieProcData.SiteProcs[index].HalconImage);
                                        }
                                        else
                                        {
                                            AppUtil.ShowErrorTip("当前site处理结果为空，请稍后重试！");
                                        }
                                    }
            }
        }
        private void cbSiteIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo position is used directly as the SiteProc index.
            RefreshProcData(cbSiteIndex.SelectedIndex);
        }

        /// <summary>
        /// Delegate used by SetSelectIndex to call itself back through Invoke.
        /// </summary>
        private delegate void SetSiteIndex(int siteIndex);
        /// <summary>
        /// Runs the tool's post-processing over the results of all SiteProcs of the current Die
        /// type.
        /// </summary>
        private void bnMerge_Click(object sender, EventArgs e)
        {
            if (DieProcData != null)
            {
                AppUtil.ShowInfoTip("DieProcData.SiteProcs.Count: " + DieProcData.SiteProcs.Count.ToString());
                try
                {
                    // Results are collected in SiteProc order; an entry is null for a site whose
                    // task has not finished or had no image data.
                    List<ImageResult> imageResults = new List<ImageResult>();
                    for (int i = 0; i < DieProcData.SiteProcs.Count; i++)
                    {
                        imageResults.Add(DieProcData.SiteProcs[i].ImageResult);
                    }
                    // The list is passed by reference, so the tool may replace its contents; the
                    // error text is not shown.
                    inspectTool.PostProcImageResult(ref imageResults, DieProcData.SiteProcs.Count, CurDieType, out string err);
                }
                catch(Exception ex)
                {
                    // A failure is only written to the console.
                    Console.WriteLine(ex.ToString());
                }

            }
            else
            {
                AppUtil.ShowErrorTip("DieProcData为空！");
            }
        }

        /// <summary>
        /// A cleared selection (-1) keeps the previous Die type, and the region tree is rebuilt in
        /// either case.
        /// </summary>
        private void CbDie_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbDie.SelectedIndex != -1)
                CurDieType = cbDie.SelectedIndex;
            // The rebuild reselects currRegionID from the previous die, which must also be a valid
            // node position for the newly chosen die.
            InitRegion();
        }
    }
}
