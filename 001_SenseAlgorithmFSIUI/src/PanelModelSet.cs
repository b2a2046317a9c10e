/*
 * Builds the matching templates for one product in a WinForms panel. It loads a site image from
 * the product folder and segments it, either by gray threshold or by sub-pixel Canny edges. The
 * user picks segments in a checkbox tree, and the panel writes a shape model and the site pose. It
 * also writes a per-die NCC template and tests die-type recognition through the match tool. Image
 * state runs from imgSrc and its one-plane copy dataSrc into SpaceImages, one image per channel,
 * which the segmentation, drawing and saving handlers read at cbSpace's index. The chosen segments
 * live in parallel collections kept in step by index: lstRegion or lstXLD, the Rows/Cols/Areas
 * tuples, the tree nodes and Checks. A 20 ms timer compares each node's check state with Checks to
 * rebuild the model selection. Every change of die, site or image ends in InitProduct and InitDie,
 * which rebuild the site list, channel images and parameter grids and overlay any existing
 * model.shm match.
 */
using HalconDotNet;
using OpenCvSharp;
using Sense.Algorithm.FSI;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Sense.Algorithm.FSI.UI
{
    /// <summary>
    /// The panel puts a FormSuperRender window in the large lower-left cell of tableLayoutAll. Its
    /// handlers share the fields below, so any handler that swaps the image or the segment lists
    /// must also reset the fields that depend on them, as DisposeObj does.
    /// </summary>
    public class PanelModelSet : UserControl
    {
        /// <summary>
        /// The image window, created in each constructor. Its DrawUp, SelectUp and changeSizeShow
        /// events are routed to OnDrawMouseUp, SelectByMouse and ChangeSizeShow.
        /// </summary>
        FormSuperRender _HWin = null;
        /// <summary>
        /// Row and column centres of the listed segments. Position i in Rows, Cols and Areas
        /// matches tree node i and entry i of lstRegion or lstXLD. Writing at index past the end
        /// makes the HTuple longer.
        /// </summary>
        HTuple Rows = new HTuple();
        HTuple Cols = new HTuple();
        HTuple Areas = new HTuple();
        /// <summary>
        /// Next free slot in Rows, Cols and Areas. DisposeObj sets it back to 0 so that a rebuilt
        /// list starts at slot 0.
        /// </summary>
        int index = 0;
        /// <summary>
        /// Current site image, which can have one or three channels. It is disposed and replaced
        /// whenever the die, site, crop or chosen file changes.
        /// </summary>
        HImage imgSrc = null;
        /// <summary>
        /// Connected components from SegRegion. The add and replace buttons of the threshold tab
        /// copy them into lstRegion.
        /// </summary>
        HRegion SegRegions = null;
        /// <summary>
        /// Canny contours from SegXLD. The add and replace buttons of the polarity tab copy them
        /// into lstXLD.
        /// </summary>
        HXLDCont SegXLDs = null;
        /// <summary>
        /// Union of the checked threshold segments, built by CheckChange. bnSaveModel turns its
        /// border into the model contours.
        /// </summary>
        HRegion modelregion = null;
        HXLDCont modelXLD = null;
        /// <summary>
        /// Last check state seen for each tree node. tkCheckChanged_Tick compares against it by
        /// index, so it needs at least as many entries as there are nodes.
        /// </summary>
        List<bool> Checks;
        /// <summary>
        /// Drawn processing range, the union of one or more rectangles. When its area is zero,
        /// segmentation and NCC model creation use the whole channel image.
        /// </summary>
        HRegion xldRect;
        List<HRegion> lstRegion;
        List<HXLDCont> lstXLD;
        /// <summary>
        /// Byte buffer given to match.FindShapeModel. It holds one plane marked Gray, except in the
        /// data constructor, where it is the caller's own buffer.
        /// </summary>
        DataInfo dataSrc = null;
        ProductInfo CurrProduct;
        /// <summary>
        /// Zero-based site index. Folder names and GetPos use CurPos + 1, and index 0 is the 纠偏
        /// entry, for which cropping is disabled. Example: CurPos 2 gives folder Pos3 and GetPos(3,
        /// ...).
        /// </summary>
        int CurPos = 0;
        /// <summary>
        /// Zero-based die index; it forms the "Die_" folder name and indexes DiePositions and
        /// match.hShapes.
        /// </summary>
        private int CurDieType = 0;
        /// <summary>
        /// One image per channel shown in cbSpace. For a gray source its only entry is imgSrc
        /// itself, not a copy.
        /// </summary>
        List<HImage> SpaceImages = new List<HImage>();
        /// <summary>
        /// When false, ChangeSizeShow leaves the selection undrawn, so a match overlay from bnCheck
        /// or bnSaveModel stays in view. CheckChange sets it back to true.
        /// </summary>
        bool bShowSelect = true;
        /// <summary>
        /// Set while 可调 mode draws the die template range (选取Die模板范围) rather than the processing range.
        /// </summary>
        bool bDrawDie = false;
        /// <summary>
        /// Raised with true just before and false just after each blocking DrawRectangle1 call in
        /// 普通 mode.
        /// </summary>
        public DrawingHandle DrawingHandleEvent;
        /// <summary>
        /// Example: base path B, product P1 and CurDieType 0 give B/P1/Die_0.
        /// </summary>
        public string diePath => Path.Combine(AppCfg.BasePath, CurrProduct.id, "Die_" + CurDieType);
        /// <summary>
        /// Example: with CurPos 2 this is diePath/Pos3.
        /// </summary>
        public string posPath => Path.Combine(diePath, $"Pos{CurPos + 1}");
        /// <summary>
        /// NCC template file name. It lives in diePath, so every site of a die shares one template.
        /// </summary>
        private string dieModelFile = $"dieModel.ncm";
        /// <summary>
        /// The first constructor replaces this with the shared AppStatus tool. The data constructor
        /// keeps this instance.
        /// </summary>
        MatchTool match = new MatchTool();
        private List<DieInfo> dieInfos = new List<DieInfo>();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer tkCheckChanged;
        private UIPanel uiPanel1;
        private UIToolTip tt;
        private UIButton bnSaveChipModel;
        private TableLayoutPanel tableLayoutAll;
        private UIPanel pnUp;
        private UIRadioButton rdShape;
        private UILabel uiLabel6;
        private UIComboBox cbPos;
        private UIComboBox cbSpace;
        private UILabel uiLabel4;
        private UIButton bnCheck;
        private UIButton bnRect;
        private UILine uiLine3;
        private UIButton bnModelTest;
        private UILine uiLine2;
        private UILine uiLine1;
        private UIButton bnSave;
        private UIButton bnSaveModel;
        private UIRadioButton rdCanny;
        private UIRadioButton rdContour;
        private UITabControl uiTabSeg;
        private TabPage tabPage1;
        private UIIntegerUpDown txtMinArea;
        private UILabel uiLabel2;
        private UIButton bnClearAddProcRegion;
        private UIButton bnAddProcRegion;
        private UIIntegerUpDown txtThreUp;
        private UIIntegerUpDown txtThreDown;
        private UILabel lblThreDown;
        private UILabel lblThreUp;
        private TabPage tabPage10;
        private UICheckBox ckUnion;
        private UIIntegerUpDown txtMinLength;
        private UIButton bnClearAddProcXLD;
        private UIButton bnAddProcXLD;
        private UITextBox txtCannyAlpha;
        private UILabel uiLabel5;
        private UILabel uiLabel15;
        private UIIntegerUpDown CannyHigh;
        private UIIntegerUpDown CannyLow;
        private UILabel uiLabel13;
        private UILabel uiLabel14;
        private TabPage tabPage2;
        private TableLayoutPanel tableLayoutRight;
        private UITreeView tvProcRegions;
        private UITabControl uiTabControl2;
        private TabPage tabPage3;
        private PropertyGrid proGrid2;
        private UITextBox txtImgSizeH;
        private UILabel uiLabel8;
        private UITextBox txtImgSizeW;
        private UILabel uiLabel7;
        private UITextBox txtRectOffCol;
        private UILabel lblRectOffCol;
        private UITextBox txtRectOffRow;
        private UILabel lblRectOffRow;
        private UIButton bnCrop;
        private UIButton bnImage;
        private UIButton bnLoadCrop;
        private UIButton bnFile;
        private UIButton bnSaveImage;
        private UIPanel uiPanel2;
        private UIRadioButton rbAdj;
        private UIRadioButton rbNormal;
        private UIComboBox cbDie;
        private UILabel uiLabel1;
        private UILine uiLine4;
        private UIButton bnDieNCC;
        private UILabel uiLabel3;
        private UITextBox txtDieRate;
        private UIButton bnTestDieModel;
        private TabPage tabPage4;
        private PropertyGrid proGrid1;
        private UIButton bnTrainGolden;
        private UIButton bnSplicing;

        /// <summary>
        /// Setting the list refills cbDie from it. The change handler is detached during the
        /// refill, so neither clearing the items nor setting SelectedIndex reloads the die image.
        /// </summary>
        public List<DieInfo> DieInfos
        {
            get
            {
                return dieInfos;
            }
            set
            {
                dieInfos = value;
                cbDie.SelectedIndexChanged -= CbDie_SelectedIndexChanged;
                cbDie.Items.Clear();
                for (int i = 0; i < dieInfos.Count; i++)
                {
                    // Unnamed entries get zero-based labels. Example: an empty name at index 0
                    // shows "Die0", while the constructors label the first die "Die1".
                    cbDie.Items.Add(dieInfos[i].Name == "" ? "Die" + i : dieInfos[i].Name);
                }
                // CurDieType must lie within the new list, because it is applied to the combo box
                // unchanged.
                cbDie.SelectedIndex = CurDieType;
                cbDie.SelectedIndexChanged += CbDie_SelectedIndexChanged;
            }
        }
           

        /// <summary>
        /// Switches the panel to the chosen die while keeping the same site index. It reloads that
        /// die's Image.bmp for the current site into imgSrc and dataSrc, then InitDie rebuilds the
        /// site list, channel images and overlays for the new folder.
        /// </summary>
        private void CbDie_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of -1 keeps the previous die, so that die's image is reloaded instead.
            if (cbDie.SelectedIndex != -1)
                CurDieType = cbDie.SelectedIndex;
            // Passes the die index to the image window.
            _HWin.CurDie = CurDieType;
            // The chosen die's Image.bmp replaces the previous die's image, as a site change does.
            string imgPath = Path.Combine(posPath, "Image.bmp");
            // A fresh DataInfo is made before the file check, so when the file is missing dataSrc
            // holds no pixels and imgSrc stays an empty HImage.
            dataSrc = new DataInfo();
            imgSrc?.Dispose();
            imgSrc = new HImage();
            if (File.Exists(imgPath))
            {
                imgSrc.ReadImage(imgPath);
                var pointer = imgSrc.GetImagePointer1(out _, out int w, out int h);
                dataSrc.Image = new byte[w * h];
                System.Runtime.InteropServices.Marshal.Copy(pointer, dataSrc.Image, 0, w * h);
                dataSrc.Width = w;
                dataSrc.Height = h;
                dataSrc.channels = ImageType.Gray;
            }
            else
            {
                AppUtil.ShowErrorBox("料型：" + CurrProduct.id + " Pos:" + (CurPos + 1) + "下，" + imgPath + "原图不存在");
            }
            InitDie();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="productID"></param>
        /// <param name="pos"></param>
        /// <param name="dieIndex"></param>
        public PanelModelSet(string productID, Pos pos = Pos.Pattern,int dieIndex=0)
        {
            // All setup runs in one try block. An exception is only logged, the constructor still
            // returns, and the steps after the failure are skipped.
            try
            {
                AppLog.Info("PanelModelSet start");
                DoubleBuffered = true;
                InitializeComponent();

                // Uses the application-wide match tool, so the InitProduct calls made from this
                // panel reinitialise the instance shared with the rest of the program.
                match = AppStatus.Instance.MatchTool;
                CurrProduct = AppCfg.Instance.Cfg.GetProduct(productID);
                if (CurrProduct == null)
                {
                    AppUtil.ShowErrorBox("ModelPanel页面传入料型：" + productID + "不存在");
                    // Returning here skips window, timer and die-list setup, so the control shows
                    // only its designer layout.
                    return;
                }
                // A mismatched id only raises a warning; the panel goes on with the product
                // returned by the configuration.
                if (CurrProduct.id != productID)
                {
                    AppUtil.ShowErrorBox("ModelPanel页面传入料型：" + productID + "和配置文件中料型名:" + CurrProduct.id + "不一致");
                }
                // The Pos enum value is taken directly as the zero-based site index.
                CurPos = (int)pos;
                CurDieType = dieIndex;

                string imgPath = Path.Combine(AppCfg.BasePath, CurrProduct.id, "Die_" + CurDieType, $"Pos{CurPos + 1}", "Image.bmp");
                dataSrc = new DataInfo();
                imgSrc?.Dispose();
                imgSrc = new HImage();
                if (File.Exists(imgPath))
                {
                    imgSrc.ReadImage(imgPath);
                    var pointer = imgSrc.GetImagePointer1(out _, out int w, out int h);
                    // The buffer is sized for one byte per pixel. GetImagePointer1 gives the first
                    // channel only, so a colour image keeps only that plane here.
                    dataSrc.Image = new byte[w * h];
                    System.Runtime.InteropServices.Marshal.Copy(pointer, dataSrc.Image, 0, w * h);
                    dataSrc.Width = w;
                    dataSrc.Height = h;
                    // The buffer holds that one plane, so it is marked gray whatever the file's
                    // channel count. Matching and conversion depend on this value.
                    dataSrc.channels = ImageType.Gray;
                }
                else
                {
                    AppUtil.ShowErrorBox("料型：" + productID + " Pos:" + (CurPos + 1) + "下，" + imgPath + "原图不存在");
                }
                // Left empty here; InitDie fills it once the channel count of imgSrc is known.
                SpaceImages = new List<HImage>();
                //初始化显示区域
                SegRegions = new HRegion();
                SegRegions.GenEmptyRegion();
                // Starting with an empty range makes the first segmentation cover the whole image.
                xldRect = new HRegion();
                xldRect.GenEmptyRegion();
                // Removes the designer's sample nodes (节点0, 节点1), so tree nodes and Checks both
                // start empty and stay aligned by index.
                tvProcRegions.Nodes.Clear();

                _HWin = new FormSuperRender();
                _HWin.Dock = DockStyle.Fill;
                _HWin.Margin = new System.Windows.Forms.Padding(1);
                // Display settings for the window: match-style region display, one display
                // channel, and panning and zooming by mouse allowed.
                _HWin.DefaultShowRegionType = ShowRegionType.Match;
                _HWin.imgChannel = 1;
                _HWin.CanMove = true;
                _HWin.CanWheel = true;
                // DrawUp drives 可调-mode drawing, SelectUp toggles segments by click, and
                // changeSizeShow redraws the selection.
                _HWin.DrawUp += OnDrawMouseUp;
                _HWin.SelectUp += SelectByMouse;
                _HWin.changeSizeShow += ChangeSizeShow;

                tt.SetToolTip(txtMinArea, "最小面积", "Contoso", 61530, 32, UIColor.Blue);
                tt.SetToolTip(txtMinLength, "最小长度", "Contoso", 61530, 32, UIColor.Blue);

                // Column 0 and row 1 is the cell that takes the spare width and height beside the
                // 300 px right column and under the 160 px top row.
                tableLayoutAll.Controls.Add(_HWin);
                tableLayoutAll.SetCellPosition(_HWin, new TableLayoutPanelCellPosition(0, 1));
                // The lower bound, upper bound and minimum area all call SegRegion, so changing
                // any one of them re-segments at once.
                txtThreDown.ValueChanged += txtThreDown_ValueChanged;
                txtThreUp.ValueChanged += txtThreDown_ValueChanged;
                txtMinArea.ValueChanged += txtThreDown_ValueChanged;

                // The Canny bounds and minimum length all call SegXLD in the same way.
                CannyLow.ValueChanged += cannyThre_ValueChanged;
                CannyHigh.ValueChanged += cannyThre_ValueChanged;
                txtMinLength.ValueChanged += cannyThre_ValueChanged;

                // This property is static, so it turns off the cross-thread check for every
                // control in the process, not just this panel.
                CheckForIllegalCrossThreadCalls = false;

                //定时查询
                tkCheckChanged = new System.Windows.Forms.Timer
                {
                    Interval = 20,
                    Enabled = true
                };
                // The handler is attached after Start. A Forms timer ticks through the message
                // loop, so no tick can run before the constructor returns.
                tkCheckChanged.Start();
                tkCheckChanged.Tick += new EventHandler(tkCheckChanged_Tick);
                // Created after the timer for the same reason; the first tick that reads it comes
                // after construction.
                Checks = new List<bool>();

                //Die类别
                cbDie.Items.Clear();
                // Labels are one-based while the index is zero-based. Example: the item "Die1"
                // sits at index 0 and selects folder Die_0.
                for (int dieNumber = 1; dieNumber <= CurrProduct.DieNum; dieNumber++)
                {
                    cbDie.Items.Add("Die" + dieNumber);
                }

                // Set before the handler is attached, so construction does not reload the image a
                // second time. dieIndex must be below DieNum.
                cbDie.SelectedIndex = dieIndex;
                cbDie.SelectedIndexChanged += CbDie_SelectedIndexChanged;

                //加载数据显示
                InitProduct();
            }
            catch (Exception ex)
            {
                AppLog.Info(ex.ToString());
            }
            AppLog.Info("PanelModelSet complate");
        }
        /// <summary>
        /// 构造函数，使用传入的图像数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="productID"></param>
        /// <param name="pos"></param>
        /// <param name="dieIndex"></param>
        public PanelModelSet(DataInfo data, string productID, Pos pos, int dieIndex = 0)
        {
            // Same setup as the file constructor, except that the image comes from the caller's
            // buffer and is written to the site folder at the end.
            try
            {
                AppLog.Info("PanelModelSet start");
                DoubleBuffered = true;
                InitializeComponent();

                // Unlike the file constructor, match is not replaced here, so this panel works
                // with the MatchTool created by the field initializer.
                CurrProduct = AppCfg.Instance.Cfg.GetProduct(productID);
                if (CurrProduct == null)
                {
                    AppUtil.ShowErrorBox("传入料型：" + productID + "不存在");
                    return;
                }
                if (CurrProduct.id != productID)
                {
                    AppUtil.ShowErrorBox("传入料型：" + productID + "和配置文件中料型名:" + CurrProduct.id + "不一致");
                }
                CurPos = (int)pos;
                // bnCrop and bnFile later write new pixels and sizes into this same object, which
                // the caller passed in and also holds.
                dataSrc = data;
                // A three-channel buffer becomes a colour HImage, so InitDie splits it into red,
                // green and blue entries.
                ByteToHImage(data, out imgSrc);
                SpaceImages = new List<HImage>();
                //初始化显示区域
                SegRegions = new HRegion();
                SegRegions.GenEmptyRegion();
                xldRect = new HRegion();
                xldRect.GenEmptyRegion();
                tvProcRegions.Nodes.Clear();

                _HWin = new FormSuperRender();
                _HWin.Dock = DockStyle.Fill;
                _HWin.Margin = new System.Windows.Forms.Padding(1);
                _HWin.DefaultShowRegionType = ShowRegionType.Match;
                _HWin.imgChannel = 1;
                _HWin.CanMove = true;
                _HWin.CanWheel = true;
                _HWin.DrawUp += OnDrawMouseUp;
                _HWin.SelectUp += SelectByMouse;
                _HWin.changeSizeShow += ChangeSizeShow;

                tt.SetToolTip(txtMinArea, "最小面积", "Contoso", 61530, 32, UIColor.Blue);
                tt.SetToolTip(txtMinLength, "最小长度", "Contoso", 61530, 32, UIColor.Blue);

                tableLayoutAll.Controls.Add(_HWin);
                tableLayoutAll.SetCellPosition(_HWin, new TableLayoutPanelCellPosition(0, 1));
                txtThreDown.ValueChanged += txtThreDown_ValueChanged;
                txtThreUp.ValueChanged += txtThreDown_ValueChanged;
                txtMinArea.ValueChanged += txtThreDown_ValueChanged;

                CannyLow.ValueChanged += cannyThre_ValueChanged;
                CannyHigh.ValueChanged += cannyThre_ValueChanged;
                txtMinLength.ValueChanged += cannyThre_ValueChanged;

                CheckForIllegalCrossThreadCalls = false;

                //定时查询
                tkCheckChanged = new System.Windows.Forms.Timer
                {
                    Interval = 20,
                    Enabled = true
                };
                tkCheckChanged.Start();
                tkCheckChanged.Tick += new EventHandler(tkCheckChanged_Tick);
                Checks = new List<bool>();

                //Die类别
                CurDieType = dieIndex;
                cbDie.Items.Clear();
                for (int dieNumber = 1; dieNumber <= CurrProduct.DieNum; dieNumber++)
                {
                    cbDie.Items.Add("Die" + dieNumber);
                }

                cbDie.SelectedIndex = dieIndex;
                cbDie.SelectedIndexChanged += CbDie_SelectedIndexChanged;

                //加载数据显示
                InitProduct();

                //保存传入图像
                string sitePath = Path.Combine(diePath, "Pos" + (CurPos + 1));
                if (Directory.Exists(sitePath))
                {
                    // Overwrites the site's Image.bmp with the passed image, all channels
                    // included.
                    imgSrc.WriteImage("bmp", 0, Path.Combine(sitePath, "Image.bmp"));
                }
            }
            catch (Exception ex)
            {
                AppLog.Info(ex.ToString());
            }
            AppLog.Info("PanelModelSet complate");
        }
        /// <summary>
        /// Completes one 可调-mode rectangle. The drawn ROI is merged into xldRect and the user is
        /// asked whether to draw another, which arms a new ROI that raises DrawUp back here. This
        /// event chain plays the part of the while loop used in 普通 mode. When drawing ends, only a
        /// die-template drawing goes on to build an NCC model.
        /// </summary>
        private void OnDrawMouseUp(HRegion drawROI)
        {
            // Union2 returns a new region, so the old one is disposed before xldRect is replaced.
            HRegion unionRegion = xldRect.Union2(drawROI);
            xldRect.Dispose();
            xldRect = unionRegion;
            var xld = xldRect.GenContourRegionXld("border");
            _HWin.DispXld(xld);
            if (AppUtil.ShowAskBox("是否需要再画一个区域？"))
            {
                // A new ROI must be set and drawing switched back on for the next DrawUp to come.
                _HWin.SetROI(new ROIRectangle1());
                AppUtil.ShowInfoTip("请在图像窗口内点击鼠标左键确认图形初始位置！");
                _HWin.IsDrawing = true;
            }
            else
            {
                // Clearing the drawing state is the only step a processing range needs;
                // segmentation reads xldRect from then on.
                _HWin.IsDrawing = false;
                _HWin.DrawROI = null;
                // A processing range (选择处理范围) ends here; only a die template range is saved.
                if (bDrawDie)
                {
                    // The template is taken from the channel currently chosen in cbSpace.
                    HImage reduceImg = SpaceImages[cbSpace.SelectedIndex].ReduceDomain(xldRect);
                    // The template image is cut down to the bounding box of the drawn range.
                    HImage crop = reduceImg.CropDomain();
                    // The NCC search starts at −0.39 rad and spans 0.79 rad, about −22° to +23°.
                    // "use_polarity" requires the contrast to run the same way as in the template.
                    // As in 普通 mode, the template is scaled by the down-sampling rate the search uses.
                    HImage zoom = crop.ZoomImageFactor(txtDieRate.DoubleValue, txtDieRate.DoubleValue, "constant");
                    HNCCModel nccModel = zoom.CreateNccModel("auto", -0.39, 0.79, "auto", "use_polarity");
                    nccModel.WriteNccModel(System.IO.Path.Combine(diePath, dieModelFile));
                    AppUtil.ShowInfoTip("Die类别模板保存成功！");
                    // Reloads the product in the match tool so the new template file is read.
                    match.InitProduct(CurrProduct.id);
                }
            }
            // The drawn ROI is disposed on both branches; its area already lives in xldRect.
            drawROI.Dispose();
        }
        /// <summary>
        /// 加载产品信息
        /// </summary>
        /// <returns></returns>
        public bool InitDie()
        {
            // Rebuilds everything that depends on CurDieType and CurPos. It makes sure the Pos
            // folders exist, fills the site list, splits the channels and shows the image. It then
            // overlays any model.shm match and loads the site's box and offset values. Every
            // caller reaches it through InitProduct or the die handler. Any exception shows its
            // message and the method returns false.
            try
            {
                string proPath = Path.Combine(AppCfg.BasePath, CurrProduct.id);
                // Runs only when the current site folder is missing. It creates each missing
                // folder from Pos1 to Pos{CurPos+1} and adds a PositionInfo for any id not yet
                // listed. Example: with CurPos 2 and only Pos1 present, it creates Pos2 and Pos3
                // and adds ids 2 and 3.
                if (!Directory.Exists(posPath))
                {
                    for (int i = 1; i <= CurPos + 1; i++)
                    {
                        string tmpPath = Path.Combine(diePath, "Pos" + i);
                        if (!Directory.Exists(tmpPath))
                        {
                            Directory.CreateDirectory(tmpPath);
                            bool isExist = false;
                            // Indexes DiePositions at CurDieType, so a list for this die must
                            // already exist here.
                            foreach (var info in CurrProduct.DiePositions[CurDieType])
                            {
                                if (info.id == i)
                                {
                                    isExist = true;
                                }
                            }
                            if (!isExist)
                            {
                                PositionInfo info = new PositionInfo();
                                info.id = i;
                                CurrProduct.DiePositions[CurDieType].Add(info);
                            }
                        }
                    }
                    // The added positions are saved at once, with the argument false.
                    AppCfg.Instance.SaveCfg(false);
                }
               
                // One entry per stored position: index 0 is 纠偏 and the rest are Site1, Site2 and
                // so on. Example: three positions give 纠偏, Site1, Site2.
                cbPos.Items.Clear();                
                for (int i = 0; i < CurrProduct.DiePositions[CurDieType].Count; i++)
                {
                    if (i == 0)
                    {
                        cbPos.Items.Add("纠偏");
                    }
                    else
                    {
                        cbPos.Items.Add("Site" + i);
                    }
                }
                // Setting this raises cbPos_SelectedIndexChanged, which does nothing because the
                // index already equals CurPos.
                cbPos.SelectedIndex = CurPos;

                _HWin.SetShowImageType(ShowImageType.OriginSizeRate, true);
                // Crop, restore and load-crop work only for sites other than index 0.
                if (CurPos != 0)
                {
                    bnCrop.Enabled = true;
                    bnImage.Enabled = true;
                    bnLoadCrop.Enabled = true;
                }
                else
                {
                    bnCrop.Enabled = false;
                    bnImage.Enabled = false;
                    bnLoadCrop.Enabled = false;
                }
                //显示空间图片
                SpaceImages.Clear();
                cbSpace.Items.Clear();
                // Only one- and three-channel images add entries, so for any other channel count
                // SpaceImages stays empty.
                if (imgSrc.CountChannels() == 1)
                {
                    cbSpace.Items.Add("原图");
                    SpaceImages.Add(imgSrc);
                }
                else if (imgSrc.CountChannels() == 3)
                {
                    cbSpace.Items.Add("红R");
                    cbSpace.Items.Add("绿G");
                    cbSpace.Items.Add("蓝B");
                    // Decompose3 returns the first channel and passes the other two out, giving
                    // red, green and blue order in the list.
                    HImage image0 = imgSrc.Decompose3(out HImage image1, out HImage image2);
                    SpaceImages.Add(image0);
                    SpaceImages.Add(image1);
                    SpaceImages.Add(image2);
                }
                // Setting this raises cbSpace_SelectedIndexChanged, which shows the first channel.
                cbSpace.SelectedIndex = 0;

                //参数
                proGrid2.SelectedObject = CurrProduct.GetPos(CurPos + 1, CurDieType).FineMatchs;
                _HWin.SetHImage(SpaceImages[cbSpace.SelectedIndex]);
                //显示轮廓                 
                string modelFile = "model.shm";
                // A match overlay is drawn only when this site already has a saved shape model.
                if (File.Exists(Path.Combine(posPath, modelFile)))
                {
                    // && binds tighter than ||, so the tool is reinitialised when it is neither
                    // ready nor starting, or when it holds another product.
                    if (!match.isInit && !match.isIniting || match.curProduct?.id != CurrProduct.id)
                    {
                        match.InitProduct(CurrProduct.id);
                    }
                    // Site index 0 is searched as the position camera.
                    bool isPosCamera = CurPos == 0;
                    MatchResult result = match.FindShapeModel(dataSrc, (Pos)CurPos, isPosCamera, CurDieType);//匹配
                    if (result.IsSuccess)
                    {
                        foreach (var point in result.centers)
                        {
                            // MinScore is a percentage. Example: 70 gives 0.70, and a match must
                            // score strictly above it.
                            if (point.Score > CurrProduct.GetPos(CurPos+1,CurDieType).FineMatchs.MinScore / 100.0)
                            {
                                // Level-1 contours are centred on the model origin.
                                // VectorAngleToRigid maps (0, 0, 0) to (Y, X, Angle), with Y as
                                // the row and X as the column.
                                HXLDCont shapes = match.hShapes[CurDieType][CurPos].GetShapeModelContours(1);
                                //匹配上，显示匹配区域

                                HHomMat2D homMat = new HHomMat2D();
                                homMat.VectorAngleToRigid(0, 0, 0, point.Y, point.X, point.Angle);
                                shapes = homMat.AffineTransContourXld(shapes);
                                _HWin.DispXld(shapes);
                            }
                        }
                    }
                }

                // A missing site gets an in-memory PositionInfo with the one-based id. It reaches
                // disk only when the configuration is saved later.
                PositionInfo posInfo = CurrProduct.GetPos(CurPos + 1, CurDieType);//获取当前工位 从1开始
                if (posInfo == null)
                {
                    posInfo = new PositionInfo();
                    posInfo.id = CurPos + 1;
                    // Add appends, so the new list lands at index Count. That equals CurDieType
                    // only when the lists for all lower dies already exist.
                    if (CurrProduct.DiePositions.Count <= CurDieType)
                    {
                        CurrProduct.DiePositions.Add(new List<PositionInfo>() { posInfo});
                    }
                    else
                        CurrProduct.DiePositions[CurDieType].Add(posInfo);
                }
                txtRectOffRow.IntValue = posInfo.OffsetRow;
                txtRectOffCol.IntValue = posInfo.OffsetCol;
                txtImgSizeW.IntValue = posInfo.SiteWidth;
                txtImgSizeH.IntValue = posInfo.SiteHeight;
                txtDieRate.DoubleValue = CurrProduct.DieRate;
                // An existing crop takes priority over the saved values: the box half-sizes become
                // half the crop size, and the offsets become the crop centre minus the model
                // position. Example: an 800 × 600 crop with ModelRow 250 and ModelCol 380 gives W
                // 400, H 300, row offset 50 and column offset 20.
                string cropPath = Path.Combine(posPath, "ImageCrop.bmp");
                if (File.Exists(cropPath))
                {
                    HImage cropImage = new HImage();
                    cropImage.ReadImage(cropPath);
                    cropImage.GetImageSize(out int imgWidth, out int imgHeight);
                    // The size boxes hold half-lengths for GenRectangle2, so 400 × 300 describes
                    // the full 800 × 600 box.
                    txtImgSizeW.IntValue=imgWidth /2;
                    txtImgSizeH.IntValue = imgHeight / 2;
                    txtRectOffRow.IntValue = imgHeight / 2- (int)posInfo.ModelRow;
                    txtRectOffCol.IntValue = imgWidth / 2 - (int)posInfo.ModelCol;

                    cropImage.Dispose();
                }
            }
            catch (Exception ex)
            {
                AppUtil.ShowErrorBox(ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        ///  加载产品信息
        /// </summary>
        /// <returns></returns>
        public bool InitProduct()
        {
            // Shows the product's die-type settings, then rebuilds the current die and site. The
            // result reflects only the null check and exceptions thrown here, since InitDie
            // reports its own failures.
            if (CurrProduct != null)
            {
                try
                {
                    // The grid edits DieTypeMatch in place; the change is saved with the rest of
                    // the configuration.
                    proGrid1.SelectedObject = CurrProduct.DieTypeMatch;
                    InitDie();
                }
                catch (Exception ex)
                {
                    AppUtil.ShowErrorBox(ex.ToString());
                    return false;
                }
            }
            else
            {
                AppUtil.ShowErrorBox("当前产品信息为空！");
                return false;
            }
            return true;
        }
        /// <summary>
        /// 选择线或者区域
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        private void SelectByMouse(int row, int col)
        {
            // Toggles the tree node whose segment is closest to the click. Regions are used in
            // threshold mode and contours in polarity mode; in NCC mode no distances are collected
            // and nothing changes. The timer then notices the toggle and rebuilds the selection.
            HTuple Distance = new HTuple();
            HTuple DistanceMax = new HTuple();
            HTuple DistanceLst = new HTuple();
            for (int i = 0; i < tvProcRegions.Nodes.Count; i++)
            {
                if (rdContour.Checked)
                {
                    // Only the minimum distance is used, and it is 0 when the click lies inside
                    // the region.
                    lstRegion[i].DistancePr(row, col, out Distance, out DistanceMax);
                }
                else if (rdCanny.Checked)
                {
                    lstXLD[i].DistancePc(row, col, out Distance, out DistanceMax);
                }
                // Only the first distance of each entry is collected.
                if (Distance.TupleLength() > 0)
                {
                    DistanceLst.Append(Distance[0].D);
                }
            }
            if (DistanceLst.TupleLength() > 0)
            {
                // Example: distances 12.5, 0 and 40 give sort indexes 1, 0, 2, so node 1 is
                // toggled.
                HTuple SortIndex = DistanceLst.TupleSortIndex();
                tvProcRegions.Nodes[SortIndex[0].I].Checked = !tvProcRegions.Nodes[SortIndex[0].I].Checked;
            }
        }
        /// <summary>
        /// Polls check boxes every 20 ms. Any number of changes found in one tick cause a single
        /// CheckChange. Nothing happens while the tree is empty.
        /// </summary>
        private void tkCheckChanged_Tick(object sender, EventArgs e)
        {
            if (tvProcRegions.Nodes.Count > 0)
            {
                bool isChange = false;
                for (int i = 0; i < tvProcRegions.Nodes.Count; i++)
                {
                    // Checks[i] must exist for every node, which is why each add handler adds one
                    // false per node it creates.
                    if (tvProcRegions.Nodes[i].Checked != Checks[i])
                    {
                        Checks[i] = tvProcRegions.Nodes[i].Checked;
                        isChange = true;
                    }
                }
                if (isChange)
                {
                    CheckChange();
                }
            }
        }
        /// <summary>
        /// Redraws the current selection in blue or filled over the image after the window's size
        /// event. This is skipped after a match overlay set bShowSelect to false. Failures are only
        /// logged.
        /// </summary>
        private void ChangeSizeShow()
        {
            try
            {
                if (bShowSelect)
                {
                    if (rdContour.Checked)
                    {
                        // The IsInitialized check is needed because the radio handler creates
                        // uninitialised objects before DisposeObj replaces them.
                        if (modelregion != null && modelregion.IsInitialized() && modelregion.CountObj() > 0)
                        {
                            _HWin.DispObj(modelregion, false, true, false);
                        }
                    }
                    else if (rdCanny.Checked)
                    {
                        if (modelXLD != null && modelXLD.IsInitialized() && modelXLD.CountObj() > 0)
                        {
                            _HWin.DispXld(modelXLD, false, "blue", true, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLog.Info("ChangeSizeShow: " + ex.ToString());
            }
        }
        /// <summary>
        /// Rebuilds the model selection from the checked nodes. It draws every listed entry first
        /// and the checked ones on top. Save is enabled only when at least one non-empty entry is
        /// checked, and bShowSelect is turned back on so resizing redraws it.
        /// </summary>
        private void CheckChange()
        {
            bShowSelect = true;
            if (rdContour.Checked)
            {
                //显示轮廓
                modelregion = new HRegion();
                modelregion.GenEmptyRegion();

                HRegion regionshow = new HRegion();
                regionshow.GenEmptyRegion();

                // Runs over every node, so lstRegion must have at least as many entries as the
                // tree has nodes.
                for (int i = 0; i < tvProcRegions.Nodes.Count; i++)
                {
                    if (tvProcRegions.Nodes[i].Checked)
                    {
                        modelregion = modelregion.ConcatObj(lstRegion[i]);
                    }
                    regionshow = regionshow.ConcatObj(lstRegion[i]);
                }
                // The area range of 1 to 99999999 drops empty regions. Example: checking nodes 0
                // and 2 gives two objects here.
                modelregion = modelregion.SelectShape("area", "and", 1, 99999999);
                // All listed segments are drawn first, so the selection drawn next stays visible
                // above them.
                _HWin.DispObj(regionshow);
                if (modelregion.CountObj() > 0)
                {
                    bnSaveModel.Enabled = true;
                    _HWin.DispObj(modelregion, false, true, false);
                }
                else
                {
                    bnSaveModel.Enabled = false;
                }
            }
            else if (rdCanny.Checked)
            {
                // Same flow for contours, using lstXLD and drawing the selection in blue.
                modelXLD = new HXLDCont();
                modelXLD.GenEmptyObj();
                HXLDCont contshow = new HXLDCont();
                contshow.GenEmptyObj();

                for (int i = 0; i < tvProcRegions.Nodes.Count; i++)
                {
                    if (tvProcRegions.Nodes[i].Checked)
                    {
                        modelXLD = modelXLD.ConcatObj(lstXLD[i]);
                    }
                    contshow = contshow.ConcatObj(lstXLD[i]);
                }
                // Keeps contours with a length of 1 to 99999, so zero-length contours cannot
                // enable saving.
                modelXLD = modelXLD.SelectContoursXld("contour_length", 1, 99999, -0.5, 0.5);
                _HWin.DispXld(contshow);
                if (modelXLD.CountObj() > 0)
                {
                    bnSaveModel.Enabled = true;
                    _HWin.DispXld(modelXLD, false, "blue", true, false);
                }
                else
                {
                    bnSaveModel.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Shared by the lower bound, upper bound and minimum-area controls.
        /// </summary>
        private void txtThreDown_ValueChanged(object sender, int value)
        {
            SegRegion();
        }

        /// <summary>
        /// Shared by the Canny low, Canny high and minimum-length controls.
        /// </summary>
        private void cannyThre_ValueChanged(object sender, int value)
        {
            SegXLD();
        }
        /// <summary>
        /// Thresholds the chosen channel, inside xldRect when it has area. It closes gaps with a
        /// circle of radius 3, splits the result into components and keeps those of at least the
        /// minimum area. The result replaces SegRegions and is shown; any failure shows one error
        /// message.
        /// </summary>
        private void SegRegion()
        {
            try
            {
                double thDown = txtThreDown.Value;
                double thUp = txtThreUp.Value;
                // Equal or reversed bounds return silently. Example: 120 and 100, or 100 and 100,
                // leave the previous result on screen.
                if (thUp <= thDown)
                    return;
                if (SpaceImages[cbSpace.SelectedIndex] != null)
                {
                    if (SegRegions != null)
                    {
                        SegRegions.Dispose();
                        SegRegions = new HRegion();
                    }
                    // A zero-area range means the whole image is thresholded.
                    if (xldRect != null && xldRect.Area > 0)
                        SegRegions = SpaceImages[cbSpace.SelectedIndex].ReduceDomain(xldRect).Threshold(thDown, thUp);
                    else
                        SegRegions = SpaceImages[cbSpace.SelectedIndex].Threshold(thDown, thUp);
                    // Closing before Connection merges pieces less than about 3 pixels apart into
                    // one component.
                    SegRegions = SegRegions.ClosingCircle(3);
                    SegRegions = SegRegions.Connection();
                    SegRegions = SegRegions.SelectShape("area", "and", txtMinArea.Value, 99999999).Connection();
                    _HWin.DispObj(SegRegions);
                    // Forces collection so that HALCON objects dropped by the reassignments above
                    // can release their native memory through finalisers.
                    GC.Collect();
                }
            }
            catch (Exception)
            {
                AppUtil.ShowErrorBox("分割区域出错，请检查参数");
            }
        }
        /// <summary>
        /// Finds sub-pixel Canny edges in the chosen channel, inside xldRect when it has area.
        /// alpha sets the smoothing and the low and high values set the hysteresis. Contours
        /// shorter than the minimum length are removed, and the result replaces SegXLDs and is
        /// shown.
        /// </summary>
        private void SegXLD()
        {
            try
            {
                double cannyLow = CannyLow.Value;
                double cannyHigh = CannyHigh.Value;
                double alpha = txtCannyAlpha.DoubleValue;
                // Reversed or equal bounds return silently. Example: 40 and 40 do nothing.
                if (cannyLow >= cannyHigh)
                {
                    return;
                }
                if (SpaceImages[cbSpace.SelectedIndex] != null)
                {
                    if (SegXLDs != null)
                    {
                        SegXLDs.Dispose();
                        SegXLDs = new HXLDCont();
                    }
                    if (xldRect != null && xldRect.Area > 0)
                        SegXLDs = SpaceImages[cbSpace.SelectedIndex].ReduceDomain(xldRect).EdgesSubPix("canny", alpha, cannyLow, cannyHigh);
                    else
                        SegXLDs = SpaceImages[cbSpace.SelectedIndex].EdgesSubPix("canny", alpha, cannyLow, cannyHigh);
                    // Keeps contours from the minimum length up to 999999999.
                    SegXLDs = SegXLDs.SelectContoursXld("contour_length", txtMinLength.Value, 999999999, -0.5, 0.5);
                    _HWin.DispXld(SegXLDs, true, "", false, true);
                    GC.Collect();
                }
            }
            catch (Exception)
            {
                AppUtil.ShowErrorBox("分割XLD出错，请检查参数");
            }
        }

        /// <summary>
        /// Wraps a DataInfo buffer as an HImage. The managed array is pinned so its address cannot
        /// move while HALCON reads it. Gray data becomes a one-channel byte image; RGB data is read
        /// as interleaved three-byte pixels in blue, green, red order. Any other channel type, or
        /// an exception, returns false with an empty image. The buffer must hold Width × Height
        /// bytes, or three times that for RGB.
        /// </summary>
        public bool ByteToHImage(DataInfo data, out HImage image)
        {
            image = new HImage();
            // Pinning gives the fixed address used by GenImage1 and the Mat wrapper.
            var gch = System.Runtime.InteropServices.GCHandle.Alloc(data.Image, System.Runtime.InteropServices.GCHandleType.Pinned);
            try
            {
                IntPtr pImage = gch.AddrOfPinnedObject();
                if (data.channels == ImageType.Gray)
                {
                    image.GenImage1("byte", data.Width, data.Height, pImage);
                }
                else if (data.channels == ImageType.RGB)
                {
                    // The Mat only wraps the pinned bytes as Height rows of three-channel pixels;
                    // it is disposed right after use.
                    Mat matImage = Mat.FromPixelData(data.Height, data.Width, MatType.CV_8UC3, pImage);
                    // Reads the whole frame from the top-left corner, with the output the same
                    // size as the input.
                    image.GenImageInterleaved(matImage.Data, "bgr", data.Width, data.Height, -1, "byte", data.Width, data.Height, 0, 0, -1, 0);
                    matImage.Dispose();
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Runs on every path, including the early false return and exceptions, so the
                // buffer is always unpinned.
                gch.Free();
            }
        }
        /// <summary>
        /// The grid has already edited the object in place. The change stays in memory (暂存) until
        /// bnSave or bnSaveModel calls SaveCfg.
        /// </summary>
        private void proGrid2_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            CurrProduct.GetPos(CurPos + 1, CurDieType).FineMatchs = (MatchInfo)proGrid2.SelectedObject;
            AppUtil.ShowSuccessTip("参数暂存成功！");
        }

        /// <summary>
        /// Copies the offset and size boxes and the down-sampling rate into the site configuration,
        /// then saves it. The model pose is not set here; bnSaveModel writes it.
        /// </summary>
        private void bnSave_Click(object sender, EventArgs e)
        {
            CurrProduct.GetPos(CurPos + 1, CurDieType).OffsetRow = txtRectOffRow.IntValue;
            CurrProduct.GetPos(CurPos + 1, CurDieType).OffsetCol = txtRectOffCol.IntValue;
            CurrProduct.GetPos(CurPos + 1, CurDieType).SiteWidth = txtImgSizeW.IntValue;
            CurrProduct.GetPos(CurPos + 1, CurDieType).SiteHeight = txtImgSizeH.IntValue;
            CurrProduct.DieRate= txtDieRate.DoubleValue;
            // The user's answer decides whether SaveCfg uploads all files.
            bool uploadAllFiles = AppUtil.ShowAskBox("是否上传全部文件");
            if (AppCfg.Instance.SaveCfg(uploadAllFiles))
            {
                AppUtil.ShowInfoBox("参数保存成功！");
            }
            else
            {
                AppUtil.ShowErrorBox("参数保存失败！");
            }
        }

        /// <summary>
        /// Runs the current site's shape model on a chosen file and draws the results. For each
        /// match above MinScore it draws the site box and the model contours together. The button
        /// stays disabled until the dialog and search finish.
        /// </summary>
        private void bnModelTest_Click(object sender, EventArgs e)
        {
            bnModelTest.Enabled = false;
            OpenFileDialog selectFile = new OpenFileDialog();
            selectFile.Multiselect = true;
            selectFile.Title = "请选择文件";
            selectFile.Filter = "*.bmp|";
            if (selectFile.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Only FileName, the first chosen file, is used.
                    string imgPath = selectFile.FileName;
                    bool isPosCamera = CurPos == 0;
                    if (!match.isInit && !match.isIniting || match.curProduct?.id != CurrProduct.id)
                    {
                        match.InitProduct(CurrProduct.id);
                    }
                    HImage image = new HImage();
                    image.ReadImage(imgPath);
                    _HWin.SetHImage(image, false, false, false);
                    var pointer = image.GetImagePointer1(out _, out int w, out int h);
                    DataInfo info = new DataInfo();
                    info.Image = new byte[w * h];
                    System.Runtime.InteropServices.Marshal.Copy(pointer, info.Image, 0, w * h);
                    info.Width = w;
                    info.Height = h;
                    info.channels = ImageType.Gray;
                    // The file's first plane is searched as gray, as with the stored images.
                    MatchResult result = match.FindShapeModel(info, (Pos)CurPos, isPosCamera, CurDieType);//匹配
                    _HWin.SetShowImageType(ShowImageType.OriginSizeRate, true);
                    if (result.IsSuccess)
                    {
                        HXLDCont shapes = new HXLDCont();
                        shapes.GenEmptyObj();
                        foreach (var point in result.centers)
                        {
                            if (point.Score > CurrProduct.GetPos(CurPos + 1,CurDieType).FineMatchs.MinScore / 100.0)
                            {
                                HXLDCont shape =match.hShapes[CurDieType][CurPos].GetShapeModelContours(1);
                                //匹配上，显示匹配区域
                                HHomMat2D homMat = new HHomMat2D();
                                homMat.VectorAngleToRigid(0, 0, 0, point.Y, point.X, point.Angle);
                                shape = homMat.AffineTransContourXld(shape);
                                HRegion region = new HRegion();
                                // Example: a match at Y 500, X 700, angle 0 with offsets 50 and 20
                                // and half-sizes 400 and 300 gives an 800 × 600 box centred at row
                                // 550, column 720.
                                region.GenRectangle2(point.Y + txtRectOffRow.IntValue, point.X + txtRectOffCol.IntValue, point.Angle,
                                                     txtImgSizeW.IntValue , txtImgSizeH.IntValue );
                                   
                                // The box border and the model contour of each match go into one
                                // object so they are drawn in a single call.
                                shapes = shapes.ConcatObj(region.GenContourRegionXld("border"));
                                shapes = shapes.ConcatObj(shape);
                                region.Dispose();

                            }
                        }
                        _HWin.HWin.HalconWindow.SetColored(12);
                        _HWin.DispXld(shapes, true, "green");
                        AppUtil.ShowInfoBox("测功成功！");
                    }
                    else
                    {
                        AppUtil.ShowInfoBox("匹配未成功，请检查模板文件是否正确！");
                    }
                }
                catch (Exception ex)
                {
                    AppUtil.ShowErrorBox(ex.Message);
                }
            }

            bnModelTest.Enabled = true;
        }

        /// <summary>
        /// Adds every non-empty component of SegRegions to lstRegion, largest area first. It then
        /// rebuilds the whole tree from the tuples, so earlier entries stay and new nodes start
        /// unchecked.
        /// </summary>
        private void bnAddProcRegion_Click(object sender, EventArgs e)
        {
            try
            {
                if (lstRegion == null)
                {
                    lstRegion = new List<HRegion>();
                }
                int SegRegion_Count = SegRegions.CountObj();
                var area = SegRegions.Area;
                // TupleSortIndex sorts ascending and TupleInverse reverses it. Example: areas 300,
                // 1200 and 50 give 2, 0, 1, reversed to 1, 0, 2.
                HTuple Sort = area.TupleSortIndex();
                Sort = Sort.TupleInverse();
                for (int i = 1; i <= SegRegion_Count; i++)
                {
                    // SelectObj counts from 1, hence the +1; empty components are skipped.
                    if (SegRegions.SelectObj(Sort[i - 1] + 1).Area > 0)
                    {
                        HRegion region = SegRegions.SelectObj(Sort[i - 1] + 1);
                        double row;
                        double col;
                        double regionArea = region.AreaCenter(out row, out col);

                        // Writing at index grows the tuples in step with lstRegion.
                        Rows[index] = row;
                        Cols[index] = col;
                        Areas[index] = regionArea;
                        index++;
                        lstRegion.Add(region);
                    }
                }
                // Node text is "row,col,area" cut to whole numbers. Example: 120.7, 45.2 and 830
                // show as 120,45,830.
                tvProcRegions.Nodes.Clear();
                for (int i = 1; i <= Rows.TupleLength(); i++)
                {
                    int row = (int)Rows[i - 1].D;
                    int col = (int)Cols[i - 1].D;
                    int value = (int)Areas[i - 1].D;
                    tvProcRegions.Nodes.Add(row + "," + col + "," + value);
                    // One false per node keeps the list long enough for the timer's index check.
                    Checks.Add(false);
                }
            }
            catch (Exception ex)
            {
                AppLog.Info("bnAddProcRegion_Click " + ex.ToString());
            }
        }
        /// <summary>
        /// Empties the segment list. It disposes every region and contour, clears the tree, Checks,
        /// the tuples and index, and replaces both selection objects with empty ones. Every handler
        /// that starts a new list, mode, site or range calls it first.
        /// </summary>
        private void DisposeObj()
        {
            if (lstRegion != null)
            {
                for (int i = 0; i < lstRegion.Count; i++)
                {
                    lstRegion[i]?.Dispose();
                }
                lstRegion.Clear();
            }
            lstRegion = new List<HRegion>();
            if (lstXLD != null)
            {
                for (int i = 0; i < lstXLD.Count; i++)
                {
                    lstXLD[i]?.Dispose();
                }
                lstXLD.Clear();
            }
            lstXLD = new List<HXLDCont>();
            // Clearing the nodes together with Checks keeps the timer from reading stale check
            // states.
            tvProcRegions.Nodes.Clear();
            Checks.Clear();
            Rows = new HTuple();
            Cols = new HTuple();
            Areas = new HTuple();
            index = 0;
            // The selection objects are swapped for empty ones, so ChangeSizeShow and CheckChange
            // find nothing to draw.
            modelregion?.Dispose();
            modelXLD?.Dispose();
            modelregion = new HRegion();
            modelregion.GenEmptyRegion();
            modelXLD = new HXLDCont();
            modelXLD.GenEmptyObj();
            GC.Collect();
        }
        /// <summary>
        /// Replaces the list instead of only emptying it. It clears everything, then lists the
        /// current SegRegions from the largest area down, and CheckChange redraws with nothing
        /// checked, which disables save.
        /// </summary>
        private void bnClearAddProcRegion_Click(object sender, EventArgs e)
        {
            try
            {
                DisposeObj();
                index = 0;
                if (lstRegion == null)
                {
                    lstRegion = new List<HRegion>();
                }
                // Same ordering as in bnAddProcRegion_Click: largest area first, SelectObj
                // counting from 1.
                int SegRegion_Count = SegRegions.CountObj();
                var area = SegRegions.Area;
                HTuple Sort = area.TupleSortIndex();
                Sort = Sort.TupleInverse();
                for (int i = 1; i <= SegRegion_Count; i++)
                {
                    if (SegRegions.SelectObj(Sort[i - 1] + 1).Area > 0)
                    {
                        HRegion region = SegRegions.SelectObj(Sort[i - 1] + 1);
                        double row;
                        double col;
                        double regionArea = region.AreaCenter(out row, out col);

                        Rows[index] = row;
                        Cols[index] = col;
                        Areas[index] = regionArea;
                        index++;
                        lstRegion.Add(region);
                    }
                }
                tvProcRegions.Nodes.Clear();
                for (int i = 1; i <= Rows.TupleLength(); i++)
                {
                    int row = (int)Rows[i - 1].D;
                    int col = (int)Cols[i - 1].D;
                    int value = (int)Areas[i - 1].D;
                    tvProcRegions.Nodes.Add(row + "," + col + "," + value);
                    Checks.Add(false);
                }
                // With every node unchecked this shows all entries and disables the save button.
                CheckChange();
            }
            catch (Exception ex)
            {
                AppLog.Info("bnAddProcRegion_Click " + ex.ToString());
            }
        }

        /// <summary>
        /// Re-segments on every text change of the smoothing value.
        /// </summary>
        private void txtCannyAlpha_TextChanged(object sender, EventArgs e)
        {
            SegXLD();
        }

        /// <summary>
        /// Adds every contour of SegXLDs to lstXLD, longest first, and rebuilds the tree. The third
        /// number in each node is the contour length.
        /// </summary>
        private void bnAddProcXLD_Click(object sender, EventArgs e)
        {
            if (lstXLD == null)
            {
                lstXLD = new List<HXLDCont>();
            }
            int SegXLD_Count = SegXLDs.CountObj();
            var length = SegXLDs.LengthXld();
            HTuple Sort = length.TupleSortIndex();
            Sort = Sort.TupleInverse();
            for (int i = 1; i <= SegXLD_Count; i++)
            {
                // Same ordering as the regions: lengths sorted ascending, reversed, and indexed
                // from 1.
                HXLDCont contour = SegXLDs.SelectObj(Sort[i - 1] + 1);

                // Row and column come from the centroid of the area the contour encloses.
                contour.AreaCenterXld(out double row, out double col, out string PointOrder);
                double contourLength = contour.LengthXld();
                Rows[index] = row;
                Cols[index] = col;
                Areas[index] = contourLength;
                index++;
                lstXLD.Add(contour);
            }
            tvProcRegions.Nodes.Clear();
            for (int i = 1; i <= Rows.TupleLength(); i++)
            {
                int row = (int)Rows[i - 1].D;
                int col = (int)Cols[i - 1].D;
                int value = (int)Areas[i - 1].D;
                tvProcRegions.Nodes.Add(row + "," + col + "," + value);
                Checks.Add(false);
            }
        }

        /// <summary>
        /// All three mode buttons share this handler. The branch for the button now checked clears
        /// the list, shows imgSrc and switches uiTabSeg to page 0, 1 or 2: threshold, polarity or
        /// shape. After the branch the segmentation results are replaced with empty objects, so old
        /// segments cannot be saved under the new mode.
        /// </summary>
        private void rdContour_CheckedChanged(object sender, EventArgs e)
        {
            if (rdContour.Checked)
            {
                DisposeObj();
                index = 0;
                modelregion = new HRegion();
                modelXLD = new HXLDCont();
                _HWin.SetHImage(imgSrc);
                tvProcRegions.Nodes.Clear();
                bnSaveModel.Enabled = false;
                uiTabSeg.SelectedIndex = 0;
            }
            else if (rdCanny.Checked)
            {
                DisposeObj();
                index = 0;
                modelregion = new HRegion();
                modelXLD = new HXLDCont();
                _HWin.SetHImage(imgSrc);
                tvProcRegions.Nodes.Clear();
                bnSaveModel.Enabled = false;
                uiTabSeg.SelectedIndex = 1;
            }
            else if (rdShape.Checked)
            {
                DisposeObj();
                index = 0;
                modelregion = new HRegion();
                modelXLD = new HXLDCont();
                _HWin.SetHImage(imgSrc);
                tvProcRegions.Nodes.Clear();
                // Save is enabled at once in NCC mode, because its model comes from the image
                // range and not from a selection.
                bnSaveModel.Enabled = true;
                uiTabSeg.SelectedIndex = 2;
            }
            
            // Runs even when no button is checked, so the list is always emptied.
            DisposeObj();
            SegRegions?.Dispose();
            SegXLDs?.Dispose();
            SegRegions = new HRegion();
            SegRegions.GenEmptyRegion();
            SegXLDs = new HXLDCont();
            SegXLDs.GenEmptyObj();
        }

        /// <summary>
        /// Sets the processing range. In 普通 mode it blocks while the user drags rectangles, merging
        /// each into xldRect until the user answers no. In 可调 mode it only arms ROI drawing, and
        /// OnDrawMouseUp finishes the work later with bDrawDie false.
        /// </summary>
        private void bnRect_Click(object sender, EventArgs e)
        {
            try
            {

                // Disabled during drawing; the finally block turns it back on.
                bnRect.Enabled = false;
                //自由绘制选取区域
                if (rbNormal.Checked)
                {
                    // The range starts empty, so each press replaces the previous range.
                    xldRect = new HRegion();
                    xldRect.GenEmptyRegion();
                    // Segments found in the old range are dropped, because the new range changes
                    // what segmentation returns.
                    DisposeObj();
                    while (true)
                    {
                        AppUtil.ShowInfoTip("请在图像窗口内点击并拖动鼠标绘制！");
                        _HWin.CanMove = false;
                        // Subscribers are told a blocking draw is starting, and told again when it
                        // ends.
                        DrawingHandleEvent?.Invoke(true);
                        _HWin.HWin.HalconWindow.DrawRectangle1(out double row1, out double col1, out double row2, out double col2);
                        DrawingHandleEvent?.Invoke(false);
                        //更新区域
                        HRegion regionNode = new HRegion();
                        regionNode.GenEmptyRegion();
                        regionNode.GenRectangle1(row1, col1, row2, col2);
                        // Example: two overlapping rectangles merge into one region, and the
                        // border drawn next is their joint outline.
                        xldRect = xldRect.Union2(regionNode);
                        HXLDCont xld = xldRect.GenContourRegionXld("border");
                        _HWin.DispXld(xld, true, "", false, true);
                        if (!AppUtil.ShowAskBox("是否需要再画一个区域？"))
                        {
                            break;
                        }
                    }
                }
                else if (rbAdj.Checked)
                {
                    // Marks the coming DrawUp results as a processing range, so OnDrawMouseUp
                    // builds no NCC template.
                    bDrawDie = false;
                    xldRect?.Dispose();
                    xldRect = new HRegion();
                    xldRect.GenEmptyRegion();
                    // A fresh rectangle ROI is needed for the window to start drawing again.
                    _HWin.SetROI(new ROIRectangle1());
                    AppUtil.ShowInfoTip("请在图像窗口内点击鼠标左键确认图形初始位置！");
                    _HWin.IsDrawing = true;
                }
            }
            catch (Exception ex)
            {
                AppUtil.ShowErrorBox(ex.Message);
            }
            finally
            {
                // In 可调 mode this runs as soon as drawing is armed, so the button and panning come
                // back while the rectangle is still being placed.
                bnRect.Enabled = true;
                _HWin.CanMove = true;
                _HWin.CanWheel = true;
            }
        }

        /// <summary>
        /// Runs the saved site model on the current dataSrc. For each match above MinScore it draws
        /// the site box in green and the model contour, and sets bShowSelect to false so resizing
        /// does not draw the selection over them.
        /// </summary>
        private void bnCheck_Click(object sender, EventArgs e)
        {
            bnCheck.Enabled = false;
            try
            {
                // Site index 0 is searched as the position camera, as in InitDie.
                bool isPosCamera = CurPos == 0;
                if (!match.isInit && !match.isIniting || match.curProduct?.id != CurrProduct.id)
                {
                    match.InitProduct(CurrProduct.id);
                }
                MatchResult result = match.FindShapeModel(dataSrc, (Pos)CurPos, isPosCamera, CurDieType);
                // Shows the chosen channel fresh, removing earlier overlays before the matches are
                // drawn.
                _HWin.SetHImage(SpaceImages[cbSpace.SelectedIndex]);
                if (result.IsSuccess)
                {
                    foreach (MatchCenter point in result.centers)
                    {
                        if (point.Score > CurrProduct.GetPos(CurPos + 1,CurDieType).FineMatchs.MinScore / 100.0)
                        {
                            HXLDCont shape = match.hShapes[CurDieType][CurPos].GetShapeModelContours(1);
                            //匹配上，显示匹配区域
                            HHomMat2D homMat = new HHomMat2D();
                            homMat.VectorAngleToRigid(0, 0, 0, point.Y, point.X, point.Angle);
                            shape = homMat.AffineTransContourXld(shape);
                            HRegion region = new HRegion();
                            region.GenRectangle2(point.Y + txtRectOffRow.IntValue, point.X + txtRectOffCol.IntValue, point.Angle,
                                                 txtImgSizeW.IntValue, txtImgSizeH.IntValue);
                            HXLDCont shapes = region.GenContourRegionXld("border");
                            _HWin.DispXld(shapes, false, "green", true, false);
                            _HWin.DispXld(shape, false);
                            // Keeps ChangeSizeShow from drawing the segment selection over this
                            // overlay.
                            bShowSelect = false;
                        }
                    }
                    AppUtil.ShowInfoBox("测功成功！");
                }
                else
                {
                    AppUtil.ShowInfoBox("匹配未成功，请检查模板文件是否正确！");
                }
            }
            catch (Exception ex)
            {
                AppUtil.ShowErrorBox(ex.Message);
            }
            GC.Collect();
            bnCheck.Enabled = true;
        }
        /// <summary>
        /// Shows the channel chosen in cbSpace without changing the view. The index is checked
        /// against SpaceImages because the selection can change while InitDie is clearing and
        /// refilling both lists.
        /// </summary>
        private void RefreshSpace()
        {
            if (SpaceImages.Count > cbSpace.SelectedIndex && cbSpace.SelectedIndex >= 0 && SpaceImages[cbSpace.SelectedIndex] != null)
            {
                _HWin.SetHImage(SpaceImages[cbSpace.SelectedIndex], false, false, false);
            }
        }
        /// <summary>
        /// Runs when InitDie sets index 0 and when the user picks another channel.
        /// </summary>
        private void cbSpace_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshSpace();
        }
        /// <summary>
        /// Switches to another site of the same die. It loads that site's Image.bmp and empties
        /// both the segment list and the segmentation results, then rebuilds through InitProduct.
        /// </summary>
        private void cbPos_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An unchanged index, such as the one InitDie sets, does nothing, so the reload cannot
            // repeat itself.
            if (cbPos.SelectedIndex == CurPos)
            {

            }
            else
            {
                CurPos = cbPos.SelectedIndex;
                // Same path as posPath once CurPos has been updated.
                string imgPath = Path.Combine(AppCfg.BasePath, CurrProduct.id, "Die_" + CurDieType, $"Pos{CurPos + 1}", "Image.bmp");
                dataSrc = new DataInfo();
                imgSrc?.Dispose();
                imgSrc = new HImage();
                if (File.Exists(imgPath))
                {
                    imgSrc.ReadImage(imgPath);
                    var pointer = imgSrc.GetImagePointer1(out _, out int w, out int h);
                    dataSrc.Image = new byte[w * h];
                    System.Runtime.InteropServices.Marshal.Copy(pointer, dataSrc.Image, 0, w * h);
                    dataSrc.Width = w;
                    dataSrc.Height = h;
                    dataSrc.channels = ImageType.Gray;
                }
                else
                {
                    AppUtil.ShowErrorBox("料型：" + CurrProduct.id + " Pos:" + (CurPos + 1) + "下，" + imgPath + "原图不存在");
                }

                // Segments from the previous site would index a different image, so they are
                // dropped before the reload.
                DisposeObj();
                //释放显示区域            
                SegRegions?.Dispose();
                SegXLDs?.Dispose();
                SegRegions = new HRegion();
                SegRegions.GenEmptyRegion();
                SegXLDs = new HXLDCont();
                SegXLDs.GenEmptyObj();

                // Rebuilds the site list, channels, overlay and offset values for the new site.
                InitProduct();
            }
        }
        /// <summary>
        /// 扣图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnCrop_Click(object sender, EventArgs e)
        {
            // Lets the user cut the current image down to a drawn rectangle. The top panel is
            // disabled during the blocking draw. After confirmation the crop becomes imgSrc and
            // dataSrc, and it is saved as ImageCrop.bmp. InitProduct then takes the size and
            // offset values from that file.
            pnUp.Enabled=false;
            try
            {
                _HWin.CanMove = false;
                // Blocks until the rectangle is finished; panning is off so mouse drags draw
                // instead of moving the view.
                _HWin.DrawRectangle1(out double row1, out double col1, out double row2, out double col2);
                HRegion region = new HRegion();
                region.GenRectangle1(row1, col1, row2, col2);
                HImage image = imgSrc.ReduceDomain(region);
                // Declining keeps imgSrc as it was and only disposes the reduced image.
                if (AppUtil.ShowAskBox("确认扣图，如果扣图操作失误，可点击还原扣图？"))
                {
                    _HWin.SetShowImageType(ShowImageType.OriginSizeRate, true);
                    imgSrc?.Dispose();
                    // Example: a rectangle from (100, 200) to (699, 999) gives an image of 600
                    // rows and 800 columns.
                    imgSrc = image.CropDomain();
                    // Overwrites any earlier crop of this site.
                    imgSrc.WriteImage("bmp", 0, Path.Combine(posPath, "ImageCrop.bmp"));
                    var pointer = imgSrc.GetImagePointer1(out _, out int w, out int h);
                    dataSrc.Image = new byte[w * h];
                    System.Runtime.InteropServices.Marshal.Copy(pointer, dataSrc.Image, 0, w * h);
                    dataSrc.Width = w;
                    dataSrc.Height = h;
                    dataSrc.channels = ImageType.Gray;
                    // The size boxes take half-lengths, so the 800 × 600 example gives W 400 and H
                    // 300.
                    txtImgSizeH.IntValue = h / 2;
                    txtImgSizeW.IntValue = w/2;

                    InitProduct();
                }
                // Only the reduced image is disposed; the cropped image is a separate object now
                // held in imgSrc.
                image?.Dispose();
            }
            catch (Exception ex)
            {
                AppUtil.ShowErrorBox(ex.ToString());
            }
            finally
            {
                _HWin.CanMove = true;
                pnUp.Enabled = true;
            }
        }

        /// <summary>
        /// 还原扣图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnImage_Click(object sender, EventArgs e)
        {
            // Goes back to the site's full Image.bmp in a new DataInfo. ImageCrop.bmp stays on
            // disk, so InitDie still takes the size and offset values from it.
            try
            {
                string imgPath = Path.Combine(AppCfg.BasePath, CurrProduct.id, $"Die_{CurDieType}", $"Pos{CurPos + 1}", "Image.bmp");
                dataSrc = new DataInfo();
                imgSrc?.Dispose();
                imgSrc = new HImage();
                if (File.Exists(imgPath))
                {
                    imgSrc.ReadImage(imgPath);
                    var pointer = imgSrc.GetImagePointer1(out _, out int w, out int h);
                    dataSrc.Image = new byte[w * h];
                    System.Runtime.InteropServices.Marshal.Copy(pointer, dataSrc.Image, 0, w * h);
                    dataSrc.Width = w;
                    dataSrc.Height = h;
                    dataSrc.channels = ImageType.Gray;
               
                    // The rebuild runs only when the file was read; otherwise the current image
                    // stays on screen.
                    InitProduct();
                }
                else
                {
                    AppUtil.ShowErrorBox("还原扣图失败，本地图片Image.bmp不存在");
                }
            }
            catch (Exception ex)
            {
                AppUtil.ShowErrorBox(ex.ToString());
            }
        }

        /// <summary>
        /// Loads the saved ImageCrop.bmp of this die and site as the current image, the same way
        /// bnImage_Click loads Image.bmp.
        /// </summary>
        private void uiButton1_Click(object sender, EventArgs e)
        {
            try
            {
                // Only ImageCrop.bmp is loaded; its dimensions also set the size and offset values
                // in InitDie.
                string imgPath = Path.Combine(AppCfg.BasePath, CurrProduct.id, $"Die_{CurDieType}", $"Pos{CurPos + 1}", "ImageCrop.bmp");
                dataSrc = new DataInfo();
                imgSrc?.Dispose();
                imgSrc = new HImage();
                if (File.Exists(imgPath))
                {
                    imgSrc.ReadImage(imgPath);
                    var pointer = imgSrc.GetImagePointer1(out _, out int w, out int h);
                    dataSrc.Image = new byte[w * h];
                    System.Runtime.InteropServices.Marshal.Copy(pointer, dataSrc.Image, 0, w * h);
                    dataSrc.Width = w;
                    dataSrc.Height = h;
                    dataSrc.channels = ImageType.Gray;

                    InitProduct();
                }
                else
                {
                    AppUtil.ShowErrorBox("加载扣图失败，ImageCrop.bmp不存在");
                }
            }
            catch (Exception ex)
            {
                AppUtil.ShowErrorBox(ex.ToString());
            }
        }

        /// <summary>
        /// Loads any image file as the current site image. The pixels go into the existing dataSrc
        /// object, and nothing is written to the site folder.
        /// </summary>
        private void bnFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog selectFile = new OpenFileDialog();
            selectFile.Multiselect = true;
            selectFile.Title = "请选择文件";
            selectFile.Filter = "*.bmp|";
            // Replace turns forward slashes into backslashes for the dialog's starting folder.
            selectFile.InitialDirectory = Path.Combine(AppCfg.BasePath, CurrProduct.id, $"Pos{CurPos + 1}").Replace("/", "\\");
            if (selectFile.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string imgPath = selectFile.FileName;

                    // The chosen file is read into the current image, and dataSrc keeps its first
                    // plane as gray. Image.bmp is not changed until bnSaveImage is used.
                    imgSrc.ReadImage(imgPath);
                    var pointer = imgSrc.GetImagePointer1(out _, out int w, out int h);
                    dataSrc.Image = new byte[w * h];
                    System.Runtime.InteropServices.Marshal.Copy(pointer, dataSrc.Image, 0, w * h);
                    dataSrc.Width = w;
                    dataSrc.Height = h;
                    dataSrc.channels = ImageType.Gray;
                   
                    InitProduct();
                }
                catch (Exception ex)
                {
                    AppUtil.ShowErrorBox(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Saves imgSrc with all its channels as the site's Image.bmp, creating the site folder
        /// when needed. It overwrites the file after one confirmation.
        /// </summary>
        private void bnSaveImage_Click(object sender, EventArgs e)
        {
            if (AppUtil.ShowAskBox("把加载图片保存为本地Image.bmp"))
            {
                if (!Directory.Exists(posPath))            
                {
                    Directory.CreateDirectory(posPath);
                }
                // Whatever imgSrc holds is written, so after bnCrop the cropped image becomes the
                // new Image.bmp.
                imgSrc.WriteImage("bmp", 0, Path.Combine(posPath, "Image.bmp"));
                AppUtil.ShowInfoTip("图片保存成功:"+ Path.Combine(posPath, "Image.bmp"));

            }
        }

        /// <summary>
        /// Replaces the contour list with the current SegXLDs, longest first, then redraws with
        /// nothing checked. The third number in each node here is the enclosed area from
        /// AreaCenterXld.
        /// </summary>
        private void bnClearAddProcXLD_Click(object sender, EventArgs e)
        {
            try
            {
                DisposeObj();
                index = 0;

                int SegXLD_Count = SegXLDs.CountObj();
                var length = SegXLDs.LengthXld();
                HTuple Sort = length.TupleSortIndex();
                Sort = Sort.TupleInverse();

                for (int i = 1; i <= SegXLD_Count; i++)
                {
                    // SelectObj counts from 1, so the reversed sort index is shifted by one.
                    HXLDCont contour = SegXLDs.SelectObj(Sort[i - 1] + 1);

                    // The area return value goes into Areas; row and column are the centroid.
                    double contourArea = contour.AreaCenterXld(out double row, out double col, out string PointOrder);

                    Rows[index] = row;
                    Cols[index] = col;
                    Areas[index] = contourArea;
                    index++;
                    lstXLD.Add(contour);
                }
                tvProcRegions.Nodes.Clear();
                for (int i = 1; i <= Rows.TupleLength(); i++)
                {
                    int row = (int)Rows[i - 1].D;
                    int col = (int)Cols[i - 1].D;
                    int value = (int)Areas[i - 1].D;
                    tvProcRegions.Nodes.Add(row + "," + col + "," + value);
                    Checks.Add(false);
                }
                // Redraws with every node unchecked, which disables the save button.
                CheckChange();
            }
            catch (Exception ex)
            {
                AppLog.Info(ex.ToString());
            }
        }

        /// <summary>
        /// Creates, checks and saves the site's shape model. It builds the model from selected
        /// regions, selected contours or the image range, depending on the mode. It must find the
        /// model on the current channel before writing model.shm. It stores the match pose and site
        /// frame in the configuration, saves it, and reloads the match tools.
        /// </summary>
        private void bnSaveModel_Click(object sender, EventArgs e)
        {
            bnSaveModel.Enabled = false;
            try
            {
                _HWin.CanMove = false;
                _HWin.CanWheel = false;
                string modelFile = "model.shm";
                // A "no" to overwriting returns at once; the finally block still restores the
                // button and mouse controls.
                if (File.Exists(Path.Combine(posPath, modelFile)))
                {
                    if (!AppUtil.ShowAskBox("模板文件已存在，是否要覆盖？覆盖后区域需要重新制作"))
                    {
                        return;
                    }
                }

                // Stays uncreated when no contour is selected, and then its first use below throws
                // into the catch.
                HShapeModel shapeModel = new HShapeModel();
                HImage segImageSub = SpaceImages[cbSpace.SelectedIndex];


                HTuple hv_Row;
                HTuple hv_Column;
                HTuple hv_Angle;
                HTuple hv_Score;

                MatchInfo fineMatch;

                // Threshold mode: the checked regions are merged into one, and their outer borders
                // become the model contours.
                if (rdContour.Checked)
                {
                    HRegion modelUnion = modelregion.Union1();
                    modelregion.Dispose();
                    modelregion = modelUnion;
                    // Border contours of the merged region; model_contour.hobj keeps them beside
                    // the model.
                    HXLDCont ModelContoursSplit = modelregion.GenContourRegionXld("border");
                    if (ModelContoursSplit.CountObj() > 0)
                    {
                        ModelContoursSplit.WriteObject(Path.Combine(posPath, "model_contour.hobj"));


                        // The model covers a full turn, 0 to 360 degrees, with automatic levels
                        // and steps. It ignores local polarity and uses 5 as the minimum contrast.
                        shapeModel.CreateShapeModelXld(ModelContoursSplit,
                             "auto", new HTuple(0).TupleRad(), new HTuple(360).TupleRad(), "auto", "auto",
                            "ignore_local_polarity", 5);
                    }
                    ModelContoursSplit.Dispose();
                }
                else if (rdCanny.Checked)
                {

                    //查找轮廓模板
                    HXLDCont ModelContoursSplit = modelXLD;
                    // Polarity mode: the checked Canny contours are used as they are.
                    if (ModelContoursSplit.CountObj() > 0)
                    {
                        ModelContoursSplit.WriteObject(Path.Combine(posPath, "model_contour.hobj"));

                        shapeModel.CreateShapeModelXld(ModelContoursSplit,
                             "auto", new HTuple(0).TupleRad(), new HTuple(360).TupleRad(), "auto", "auto",
                            "ignore_local_polarity", 5);
                    }

                }
                else if (rdShape.Checked)
                {//形状模板
                    // NCC mode: the model is made from the image inside xldRect, with polarity
                    // kept. With an empty range the whole channel image is used.
                    if (xldRect != null && xldRect.Area > 0)
                    {
                        HImage segImageSelect = SpaceImages[cbSpace.SelectedIndex].ReduceDomain(xldRect);
                        shapeModel=segImageSelect.CreateShapeModel("auto",
                            new HTuple(0).TupleRad(), new HTuple(360).TupleRad(), "auto", "auto",
                           "use_polarity", "auto", "auto");
                        
                        segImageSelect.Dispose();

                    }
                    else
                    {
                        // The model is built from a clone of the channel image, and the clone is
                        // disposed afterwards.
                        var clone = segImageSub.Clone();
                        shapeModel = clone.CreateShapeModel("auto",
                            new HTuple(0).TupleRad(), new HTuple(360).TupleRad(), "auto", "auto",
                           "use_polarity", "auto", "auto");
                        clone.Dispose();

                    }

                }
                else
                {
                    AppUtil.ShowErrorBox("模板类型设置出错，请确认！");
                    return;
                }




                // The site's fine-match settings supply the contrast and every search parameter
                // used below.
                fineMatch = CurrProduct.GetPos(CurPos + 1, CurDieType).FineMatchs;


                // Overrides the minimum contrast fixed when the model was created.
                shapeModel.SetShapeModelParam("min_contrast", fineMatch.Contrast);
                #region 是否启用model.bmp匹配
                // Optional check on the product's model.bmp; a miss stops the save before anything
                // is written.
                if (AppUtil.ShowAskBox("是否先在model.bmp上匹配测试?"))
                {

                    // Timeout in milliseconds, allowing 6 s for this test; the search below gets 2
                    // s.
                    shapeModel.SetShapeModelParam("timeout", 6000);
                    HImage image = new HImage();
                    // The test image sits in the product folder, so every die and site shares it.
                    image.ReadImage(Path.Combine(AppCfg.BasePath, CurrProduct.id, "model.bmp"));
                    // Angles in degrees are converted with TupleRad. A match count of 0 returns
                    // every match, and sub-pixel refinement uses least_squares_very_high.
                    image.FindShapeModel(shapeModel,
                        new HTuple(fineMatch.AngleStart).TupleRad(), new HTuple(fineMatch.AngleEnd).TupleRad(),
                        fineMatch.MinScore / 100, 0, fineMatch.OverLap, "least_squares_very_high",
                        fineMatch.NumLevels, fineMatch.Greediness, out hv_Row, out hv_Column, out hv_Angle, out hv_Score);

                    // No match means no file or configuration is written.
                    if (!(hv_Row.TupleLength() > 0))
                    {
                        AppUtil.ShowErrorBox("创建的模板在model.bmp上未查找到！");
                        return;
                    }
                    AppUtil.ShowInfoBox("model.bmp匹配成功！");
                }
                #endregion
                // The shorter timeout is set before the model is written, so the saved model keeps
                // it.
                shapeModel.SetShapeModelParam("timeout", 2000);


                //模板禅城匹配图片验证
                segImageSub.FindShapeModel(shapeModel,
                    new HTuple(fineMatch.AngleStart).TupleRad(), new HTuple(fineMatch.AngleEnd).TupleRad(),
                            fineMatch.MinScore / 100, 0, fineMatch.OverLap, "least_squares_very_high",
                            fineMatch.NumLevels, fineMatch.Greediness, out hv_Row, out hv_Column, out hv_Angle, out hv_Score);
                // The model must be found on the image it was built from before it is saved.
                if (hv_Column.TupleLength() > 0)
                {
                    int matchIndex = 0;
                    for (int labelIndex = 0; labelIndex < hv_Row.TupleLength(); labelIndex++)
                    {
                        HRegion circleRegion = new HRegion();
                        circleRegion.GenCircle(hv_Row[labelIndex].D, hv_Column[labelIndex].D, 5);
                        // This keeps the first match whose 5-pixel circle overlaps the processing
                        // range. If no match touches the range, matchIndex stays 0 and the first match
                        // is used.
                        circleRegion = xldRect.Intersection(circleRegion);
                        if (circleRegion.Area[0] > 0)
                        {
                            matchIndex = labelIndex;
                            break;
                        }
                        circleRegion.Dispose();
                    }

                    double row = hv_Row[matchIndex];
                    double col = hv_Column[matchIndex];
                    double angle = hv_Angle[matchIndex];

                    // The model is written before the configuration, so a failed SaveCfg still
                    // leaves the new model.shm on disk.
                    shapeModel.WriteShapeModel(Path.Combine(posPath, modelFile));
                    //在图像中显示模板

                    HXLDCont shapes = shapeModel.GetShapeModelContours(1);

                    HHomMat2D homMat = new HHomMat2D();
                    homMat.VectorAngleToRigid(0, 0, 0, row, col, angle);
                    shapes = homMat.AffineTransContourXld(shapes);
                    CurrProduct.GetPos(CurPos + 1, CurDieType).ModelRow = row;
                    CurrProduct.GetPos(CurPos + 1, CurDieType).ModelCol = col;
                    CurrProduct.GetPos(CurPos + 1, CurDieType).ModelAngle = angle;
                    // The site frame (the size boxes, half-lengths) is saved with the pose measured in it; golden training crops by it.
                    CurrProduct.GetPos(CurPos + 1, CurDieType).SiteWidth = txtImgSizeW.IntValue;
                    CurrProduct.GetPos(CurPos + 1, CurDieType).SiteHeight = txtImgSizeH.IntValue;
                    //匹配上后更新扣图偏移量，否则无法及时同步
                    int imgWidth, imgHeight;
                    segImageSub.GetImageSize(out imgWidth, out imgHeight);
                    // Offsets are the image centre minus the match position. Example: a 1600 ×
                    // 1200 image with a match at row 550.4, column 780 gives 49 (600 − 550.4
                    // truncated) and 20.
                    txtRectOffRow.IntValue = (int)(imgHeight / 2 - row);
                    txtRectOffCol.IntValue = (int)(imgWidth / 2 - col);

                    _HWin.SetHImage(SpaceImages[cbSpace.SelectedIndex], false, false, false);

                    _HWin.DispXld(shapes);
                    bShowSelect = false;



                    // The && stops after a failed save, so match is reinitialised only when the
                    // configuration was written.
                    if (AppCfg.Instance.SaveCfg(false) && match.InitProduct(CurrProduct.id))
                    {
                        AppUtil.ShowInfoBox("参数保存成功！");
                        // In the first constructor match is this same shared tool, so it is
                        // disposed and initialised a second time here.
                        AppStatus.Instance.MatchTool.Dispose();
                        AppStatus.Instance.MatchTool.InitProduct(CurrProduct.id);
                    }
                    else
                    {
                        AppUtil.ShowErrorBox("参数保存失败！");
                    }
                }
                else
                {
                    AppUtil.ShowErrorBox("创建的模板在当前图片上未查找到！");
                }
            }
            catch (Exception ex)
            {
                AppUtil.ShowErrorBox(ex.ToString());
            }
            finally
            {
                bnSaveModel.Enabled = true;
                _HWin.CanMove = true;
                _HWin.CanWheel = true;
            }
        }

        /// <summary>
        /// Creates the die's NCC template, the bnDieNCC button. The overwrite question comes before
        /// the button is disabled, and a "no" returns through the finally block. In 普通 mode it
        /// draws the range and writes the template here; in 可调 mode OnDrawMouseUp does both,
        /// because bDrawDie is set.
        /// </summary>
        private void uiButton1_Click_1(object sender, EventArgs e)
        {
            try
            {
                string savePath = Path.Combine(diePath, dieModelFile);
                // The template is shared by every site of the die, so overwriting changes die
                // recognition for all of them.
                if (File.Exists(savePath))
                {
                    if (!AppUtil.ShowAskBox("当前Die模板文件已存在，是否覆盖？"))
                    {
                        return;
                    }
                }

                // Disabled for the blocking draw; the finally block turns it back on.
                bnDieNCC.Enabled = false;
                // The same draw loop as in bnRect_Click, but its range feeds the template rather
                // than segmentation.
                if (rbNormal.Checked)
                {
                    xldRect?.Dispose();
                    xldRect = new HRegion();
                    xldRect.GenEmptyRegion();
                    DisposeObj();
                    while (true)
                    {
                        AppUtil.ShowInfoTip("请在图像窗口内点击并拖动鼠标绘制！");
                        _HWin.CanMove = false;
                        DrawingHandleEvent?.Invoke(true);
                        _HWin.HWin.HalconWindow.DrawRectangle1(out double row1, out double col1, out double row2, out double col2);
                        DrawingHandleEvent?.Invoke(false);
                        //更新区域
                        HRegion regionNode = new HRegion();
                        regionNode.GenEmptyRegion();
                        regionNode.GenRectangle1(row1, col1, row2, col2);
                        xldRect = xldRect.Union2(regionNode);
                        HXLDCont xld = xldRect.GenContourRegionXld("border");
                        _HWin.DispXld(xld, true, "", false, true);
                        if (!AppUtil.ShowAskBox("是否需要再画一个区域？"))
                        {
                            break;
                        }
                    }
                    // The channel chosen in cbSpace is the template source, as in 可调 mode.
                    HImage reduceImg = SpaceImages[cbSpace.SelectedIndex].ReduceDomain(xldRect);
                    HImage crop = reduceImg.CropDomain();
                    // Example: with the default rate 0.15, a 400 × 300 crop becomes a 60 × 45
                    // template.
                    HImage zoom = crop.ZoomImageFactor(txtDieRate.DoubleValue, txtDieRate.DoubleValue, "constant");
                    HNCCModel nccModel = zoom.CreateNccModel("auto", -0.39, 0.79, "auto", "use_polarity");
                    nccModel.WriteNccModel(savePath);
                    AppUtil.ShowInfoTip("Die类别模板保存成功！");
                    // The match tool reloads the product, so the new template is used at once.
                    match.InitProduct(CurrProduct.id);
                }
                else if (rbAdj.Checked)
                {
                    // Tells OnDrawMouseUp that the next finished drawing is a die-template range.
                    bDrawDie = true;
                    xldRect?.Dispose();
                    xldRect = new HRegion();
                    xldRect.GenEmptyRegion();
                    _HWin.SetROI(new ROIRectangle1());
                    AppUtil.ShowInfoTip("请在图像窗口内点击鼠标左键确认图形初始位置！");
                    _HWin.IsDrawing = true;
                }
            }
            catch (Exception ex)
            {
                AppUtil.ShowErrorBox(ex.Message);
            }
            finally
            {
                bnDieNCC.Enabled = true;
                _HWin.CanMove = true;
                _HWin.CanWheel = true;
            }
        }

        /// <summary>
        /// Tests die-type recognition on a chosen file and lists the X, Y and DieType of each
        /// center found. On failure it shows the tool's error code and message. The button is
        /// disabled until the dialog and test end.
        /// </summary>
        private void bnTestDieModel_Click(object sender, EventArgs e)
        {
            bnTestDieModel.Enabled = false;
            OpenFileDialog selectFile = new OpenFileDialog();
            selectFile.Multiselect = true;
            selectFile.Title = "请选择文件";
            selectFile.Filter = "*.bmp|";
            if (selectFile.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string imgPath = selectFile.FileName;

                    bool isPosCamera = CurPos == 0;

                    // The file is read with all its channels, not as the one-plane copy used for
                    // shape matching.
                    HImage image = new HImage(imgPath);
                    if (!match.isInit && !match.isIniting || match.curProduct?.id != CurrProduct.id)
                    {
                        match.InitProduct(CurrProduct.id);
                    }
                    // Initialisation follows the same rule as the other tests: the tool reloads
                    // when it is neither ready nor starting, or when it holds another product.
                    MatchResult result = match.GetDieTypes(image, null);//匹配
                    if (result.IsSuccess)
                    {
                        string msg = "";
                        foreach (var point in result.centers)
                        {
                            // One line per center found.
                            msg += $"X:{point.X},Y:{point.Y},Type:{point.DieType}\r\n";
                        }
                        AppUtil.ShowInfoBox("Die类别识别成功：\n\r" + msg);
                    }
                    else
                    {
                        AppUtil.ShowErrorBox($"识别错误,ErrCode:{result.ErrCode},ErrMsg:{result.ErrMsg}");
                    }
                }
                catch (Exception ex)
                {
                    AppUtil.ShowErrorBox(ex.Message);
                }
            }

            bnTestDieModel.Enabled = true;
        }

        /// <summary>
        /// Opens the golden-training dialog for the current die and product, but only when that
        /// panel's InitProduct succeeds. It crops by the site frame saved with the model pose.
        /// </summary>
        private void bnTrainGolden_Click(object sender, EventArgs e)
        {
            PanelTrainGolden start = new PanelTrainGolden(CurDieType, CurrProduct.id);
            // The die index is given both to the constructor and to the property.
            start.CurDieType = CurDieType;
            // The dialog is shown modally, so this panel waits until it closes.
            if (start.InitProduct())
            {
                start.ShowDialog();
            }
        }
        /// <summary>
        /// 拼接界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnSplicing_Click(object sender, EventArgs e)
        {
            // Opens the die-splicing dialog (拼接完整die) for the current die and product, in the same
            // way as golden training.
            PanelSplicing start = new PanelSplicing(CurDieType, CurrProduct.id);
            if (start.InitProduct())
            {
                start.ShowDialog();
            }
        }

        /// <summary>
        /// Disposes the designer's components, which hold the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // base.Dispose also disposes the child controls, which include the image window added
            // to tableLayoutAll.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a 2 × 2 table with a 160 px top row and a 300 px right column. The
        /// segmentation tabs sit top right, with their strip hidden so only
        /// rdContour_CheckedChanged switches pages. The tree and parameter grids sit bottom right.
        /// Defaults: threshold mode and 普通 drawing checked, minimum area 50, Canny 20/40 with alpha
        /// 1 (range 0.5–5), minimum length 10, rate 0.15. Save-model and crop start disabled.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            TreeNode treeNode1 = new TreeNode("节点2");
            TreeNode treeNode2 = new TreeNode("节点3");
            TreeNode treeNode3 = new TreeNode("节点0", new TreeNode[] { treeNode1, treeNode2 });
            TreeNode treeNode4 = new TreeNode("节点1");
            uiPanel1 = new UIPanel();
            tableLayoutAll = new TableLayoutPanel();
            pnUp = new UIPanel();
            bnSplicing = new UIButton();
            bnTrainGolden = new UIButton();
            bnTestDieModel = new UIButton();
            txtDieRate = new UITextBox();
            uiLabel3 = new UILabel();
            bnDieNCC = new UIButton();
            uiLine4 = new UILine();
            cbDie = new UIComboBox();
            uiLabel1 = new UILabel();
            uiPanel2 = new UIPanel();
            rbAdj = new UIRadioButton();
            rbNormal = new UIRadioButton();
            bnRect = new UIButton();
            bnSaveImage = new UIButton();
            bnFile = new UIButton();
            bnSaveModel = new UIButton();
            bnLoadCrop = new UIButton();
            bnImage = new UIButton();
            bnCrop = new UIButton();
            txtImgSizeH = new UITextBox();
            uiLabel8 = new UILabel();
            txtImgSizeW = new UITextBox();
            uiLabel7 = new UILabel();
            txtRectOffCol = new UITextBox();
            lblRectOffCol = new UILabel();
            txtRectOffRow = new UITextBox();
            lblRectOffRow = new UILabel();
            rdShape = new UIRadioButton();
            uiLabel6 = new UILabel();
            cbPos = new UIComboBox();
            cbSpace = new UIComboBox();
            uiLabel4 = new UILabel();
            bnCheck = new UIButton();
            uiLine3 = new UILine();
            bnModelTest = new UIButton();
            uiLine2 = new UILine();
            uiLine1 = new UILine();
            bnSave = new UIButton();
            rdCanny = new UIRadioButton();
            rdContour = new UIRadioButton();
            uiTabSeg = new UITabControl();
            tabPage1 = new TabPage();
            txtMinArea = new UIIntegerUpDown();
            uiLabel2 = new UILabel();
            bnClearAddProcRegion = new UIButton();
            bnAddProcRegion = new UIButton();
            txtThreUp = new UIIntegerUpDown();
            txtThreDown = new UIIntegerUpDown();
            lblThreDown = new UILabel();
            lblThreUp = new UILabel();
            tabPage10 = new TabPage();
            ckUnion = new UICheckBox();
            txtMinLength = new UIIntegerUpDown();
            bnClearAddProcXLD = new UIButton();
            bnAddProcXLD = new UIButton();
            txtCannyAlpha = new UITextBox();
            uiLabel5 = new UILabel();
            uiLabel15 = new UILabel();
            CannyHigh = new UIIntegerUpDown();
            CannyLow = new UIIntegerUpDown();
            uiLabel13 = new UILabel();
            uiLabel14 = new UILabel();
            tabPage2 = new TabPage();
            tableLayoutRight = new TableLayoutPanel();
            tvProcRegions = new UITreeView();
            uiTabControl2 = new UITabControl();
            tabPage3 = new TabPage();
            proGrid2 = new PropertyGrid();
            tabPage4 = new TabPage();
            proGrid1 = new PropertyGrid();
            tt = new UIToolTip(components);
            uiPanel1.SuspendLayout();
            tableLayoutAll.SuspendLayout();
            pnUp.SuspendLayout();
            uiPanel2.SuspendLayout();
            uiTabSeg.SuspendLayout();
            tabPage1.SuspendLayout();
            tabPage10.SuspendLayout();
            tableLayoutRight.SuspendLayout();
            uiTabControl2.SuspendLayout();
            tabPage3.SuspendLayout();
            tabPage4.SuspendLayout();
            SuspendLayout();
            // 
            // uiPanel1
            // 
            uiPanel1.Controls.Add(tableLayoutAll);
            uiPanel1.Dock = DockStyle.Fill;
            uiPanel1.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiPanel1.Location = new System.Drawing.Point(0, 0);
            uiPanel1.Margin = new System.Windows.Forms.Padding(5, 7, 5, 7);
            uiPanel1.MinimumSize = new System.Drawing.Size(1, 1);
            uiPanel1.Name = "uiPanel1";
            uiPanel1.Size = new System.Drawing.Size(1600, 1200);
            uiPanel1.TabIndex = 0;
            uiPanel1.Text = null;
            uiPanel1.TextAlignment = ContentAlignment.MiddleCenter;
            uiPanel1.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // tableLayoutAll
            // 
            tableLayoutAll.ColumnCount = 2;
            tableLayoutAll.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutAll.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 300F));
            tableLayoutAll.Controls.Add(pnUp, 0, 0);
            tableLayoutAll.Controls.Add(uiTabSeg, 1, 0);
            tableLayoutAll.Controls.Add(tableLayoutRight, 1, 1);
            tableLayoutAll.Dock = DockStyle.Fill;
            tableLayoutAll.Location = new System.Drawing.Point(0, 0);
            tableLayoutAll.Margin = new System.Windows.Forms.Padding(1);
            tableLayoutAll.Name = "tableLayoutAll";
            tableLayoutAll.RowCount = 2;
            tableLayoutAll.RowStyles.Add(new RowStyle(SizeType.Absolute, 160F));
            tableLayoutAll.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutAll.Size = new System.Drawing.Size(1600, 1200);
            tableLayoutAll.TabIndex = 0;
            // 
            // pnUp
            // 
            pnUp.Controls.Add(bnSplicing);
            pnUp.Controls.Add(bnTrainGolden);
            pnUp.Controls.Add(bnTestDieModel);
            pnUp.Controls.Add(txtDieRate);
            pnUp.Controls.Add(uiLabel3);
            pnUp.Controls.Add(bnDieNCC);
            pnUp.Controls.Add(uiLine4);
            pnUp.Controls.Add(cbDie);
            pnUp.Controls.Add(uiLabel1);
            pnUp.Controls.Add(uiPanel2);
            pnUp.Controls.Add(bnSaveImage);
            pnUp.Controls.Add(bnFile);
            pnUp.Controls.Add(bnSaveModel);
            pnUp.Controls.Add(bnLoadCrop);
            pnUp.Controls.Add(bnImage);
            pnUp.Controls.Add(bnCrop);
            pnUp.Controls.Add(txtImgSizeH);
            pnUp.Controls.Add(uiLabel8);
            pnUp.Controls.Add(txtImgSizeW);
            pnUp.Controls.Add(uiLabel7);
            pnUp.Controls.Add(txtRectOffCol);
            pnUp.Controls.Add(lblRectOffCol);
            pnUp.Controls.Add(txtRectOffRow);
            pnUp.Controls.Add(lblRectOffRow);
            pnUp.Controls.Add(rdShape);
            pnUp.Controls.Add(uiLabel6);
            pnUp.Controls.Add(cbPos);
            pnUp.Controls.Add(cbSpace);
            pnUp.Controls.Add(uiLabel4);
            pnUp.Controls.Add(bnCheck);
            pnUp.Controls.Add(uiLine3);
            pnUp.Controls.Add(bnModelTest);
            pnUp.Controls.Add(uiLine2);
            pnUp.Controls.Add(uiLine1);
            pnUp.Controls.Add(bnSave);
            pnUp.Controls.Add(rdCanny);
            pnUp.Controls.Add(rdContour);
            pnUp.Dock = DockStyle.Fill;
            pnUp.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            pnUp.Location = new System.Drawing.Point(1, 1);
            pnUp.Margin = new System.Windows.Forms.Padding(1);
            pnUp.MinimumSize = new System.Drawing.Size(1, 1);
            pnUp.Name = "pnUp";
            pnUp.Size = new System.Drawing.Size(1298, 158);
            pnUp.TabIndex = 0;
            pnUp.Text = null;
            pnUp.TextAlignment = ContentAlignment.MiddleCenter;
            pnUp.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // bnSplicing
            // 
            bnSplicing.Cursor = Cursors.Hand;
            bnSplicing.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnSplicing.Location = new System.Drawing.Point(1027, 115);
            bnSplicing.MinimumSize = new System.Drawing.Size(1, 1);
            bnSplicing.Name = "bnSplicing";
            bnSplicing.ShowFocusLine = true;
            bnSplicing.Size = new System.Drawing.Size(121, 33);
            bnSplicing.StyleCustomMode = true;
            bnSplicing.TabIndex = 138;
            bnSplicing.Text = "拼接完整die";
            bnSplicing.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnSplicing.Click += new EventHandler(bnSplicing_Click);
            // 
            // bnTrainGolden
            // 
            bnTrainGolden.Cursor = Cursors.Hand;
            bnTrainGolden.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnTrainGolden.Location = new System.Drawing.Point(666, 20);
            bnTrainGolden.MinimumSize = new System.Drawing.Size(1, 1);
            bnTrainGolden.Name = "bnTrainGolden";
            bnTrainGolden.ShowFocusLine = true;
            bnTrainGolden.Size = new System.Drawing.Size(121, 33);
            bnTrainGolden.StyleCustomMode = true;
            bnTrainGolden.TabIndex = 137;
            bnTrainGolden.Text = "Golden训练";
            bnTrainGolden.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnTrainGolden.Click += new EventHandler(bnTrainGolden_Click);
            // 
            // bnTestDieModel
            // 
            bnTestDieModel.Cursor = Cursors.Hand;
            bnTestDieModel.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnTestDieModel.ForeSelectedColor = Color.Empty;
            bnTestDieModel.Location = new System.Drawing.Point(1170, 111);
            bnTestDieModel.MinimumSize = new System.Drawing.Size(1, 1);
            bnTestDieModel.Name = "bnTestDieModel";
            bnTestDieModel.RectSelectedColor = Color.Empty;
            bnTestDieModel.ShowFocusLine = true;
            bnTestDieModel.Size = new System.Drawing.Size(133, 37);
            bnTestDieModel.Style = UIStyle.Custom;
            bnTestDieModel.StyleCustomMode = true;
            bnTestDieModel.TabIndex = 136;
            bnTestDieModel.Text = "选图测试Die模板";
            bnTestDieModel.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnTestDieModel.Click += new EventHandler(bnTestDieModel_Click);
            // 
            // txtDieRate
            // 
            txtDieRate.ButtonSymbol = 61761;
            txtDieRate.Cursor = Cursors.IBeam;
            txtDieRate.DoubleValue = 0.15D;
            txtDieRate.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            txtDieRate.Location = new System.Drawing.Point(1170, 76);
            txtDieRate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            txtDieRate.Maximum = 10000D;
            txtDieRate.Minimum = 0D;
            txtDieRate.MinimumSize = new System.Drawing.Size(1, 1);
            txtDieRate.Name = "txtDieRate";
            txtDieRate.Padding = new System.Windows.Forms.Padding(5);
            txtDieRate.ShowText = false;
            txtDieRate.Size = new System.Drawing.Size(64, 29);
            txtDieRate.TabIndex = 135;
            txtDieRate.Text = "0.15";
            txtDieRate.TextAlignment = ContentAlignment.MiddleLeft;
            txtDieRate.Type = UITextBox.UIEditType.Double;
            txtDieRate.Watermark = "";
            txtDieRate.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // uiLabel3
            // 
            uiLabel3.AutoSize = true;
            uiLabel3.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiLabel3.Location = new System.Drawing.Point(1170, 48);
            uiLabel3.Name = "uiLabel3";
            uiLabel3.Size = new System.Drawing.Size(106, 21);
            uiLabel3.TabIndex = 134;
            uiLabel3.Text = "降采样比例：";
            uiLabel3.TextAlign = ContentAlignment.MiddleCenter;
            uiLabel3.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // bnDieNCC
            // 
            bnDieNCC.Cursor = Cursors.Hand;
            bnDieNCC.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnDieNCC.ForeSelectedColor = Color.Empty;
            bnDieNCC.Location = new System.Drawing.Point(1170, 5);
            bnDieNCC.MinimumSize = new System.Drawing.Size(1, 1);
            bnDieNCC.Name = "bnDieNCC";
            bnDieNCC.RectSelectedColor = Color.Empty;
            bnDieNCC.ShowFocusLine = true;
            bnDieNCC.Size = new System.Drawing.Size(133, 37);
            bnDieNCC.Style = UIStyle.Custom;
            bnDieNCC.StyleCustomMode = true;
            bnDieNCC.TabIndex = 133;
            bnDieNCC.Text = "选取Die模板范围";
            bnDieNCC.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnDieNCC.Click += new EventHandler(uiButton1_Click_1);
            // 
            // uiLine4
            // 
            uiLine4.Direction = UILine.LineDirection.Vertical;
            uiLine4.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiLine4.Location = new System.Drawing.Point(1158, 1);
            uiLine4.MinimumSize = new System.Drawing.Size(2, 2);
            uiLine4.Name = "uiLine4";
            uiLine4.Size = new System.Drawing.Size(15, 156);
            uiLine4.TabIndex = 132;
            uiLine4.Text = "uiLine1";
            uiLine4.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // cbDie
            // 
            cbDie.DataSource = null;
            cbDie.DropDownStyle = UIDropDownStyle.DropDownList;
            cbDie.FillColor = Color.White;
            cbDie.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            cbDie.Location = new System.Drawing.Point(115, 16);
            cbDie.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            cbDie.MinimumSize = new System.Drawing.Size(63, 0);
            cbDie.Name = "cbDie";
            cbDie.Padding = new System.Windows.Forms.Padding(0, 0, 30, 2);
            cbDie.Size = new System.Drawing.Size(85, 29);
            cbDie.TabIndex = 131;
            cbDie.TextAlignment = ContentAlignment.MiddleLeft;
            cbDie.Watermark = "";
            cbDie.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // uiLabel1
            // 
            uiLabel1.AutoSize = true;
            uiLabel1.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiLabel1.Location = new System.Drawing.Point(11, 19);
            uiLabel1.Name = "uiLabel1";
            uiLabel1.Size = new System.Drawing.Size(93, 21);
            uiLabel1.TabIndex = 130;
            uiLabel1.Text = "DieIndex：";
            uiLabel1.TextAlign = ContentAlignment.MiddleCenter;
            uiLabel1.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // uiPanel2
            // 
            uiPanel2.Controls.Add(rbAdj);
            uiPanel2.Controls.Add(rbNormal);
            uiPanel2.Controls.Add(bnRect);
            uiPanel2.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiPanel2.Location = new System.Drawing.Point(367, 59);
            uiPanel2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            uiPanel2.MinimumSize = new System.Drawing.Size(1, 1);
            uiPanel2.Name = "uiPanel2";
            uiPanel2.Size = new System.Drawing.Size(163, 98);
            uiPanel2.TabIndex = 129;
            uiPanel2.Text = null;
            uiPanel2.TextAlignment = ContentAlignment.MiddleCenter;
            uiPanel2.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // rbAdj
            // 
            rbAdj.Cursor = Cursors.Hand;
            rbAdj.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            rbAdj.Location = new System.Drawing.Point(87, 52);
            rbAdj.MinimumSize = new System.Drawing.Size(1, 1);
            rbAdj.Name = "rbAdj";
            rbAdj.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            rbAdj.Size = new System.Drawing.Size(70, 29);
            rbAdj.TabIndex = 117;
            rbAdj.Text = "可调";
            rbAdj.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // rbNormal
            // 
            rbNormal.Checked = true;
            rbNormal.Cursor = Cursors.Hand;
            rbNormal.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            rbNormal.Location = new System.Drawing.Point(11, 52);
            rbNormal.MinimumSize = new System.Drawing.Size(1, 1);
            rbNormal.Name = "rbNormal";
            rbNormal.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            rbNormal.Size = new System.Drawing.Size(70, 29);
            rbNormal.TabIndex = 116;
            rbNormal.Text = "普通";
            rbNormal.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // bnRect
            // 
            bnRect.Cursor = Cursors.Hand;
            bnRect.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnRect.ForeSelectedColor = Color.Empty;
            bnRect.Location = new System.Drawing.Point(20, 7);
            bnRect.MinimumSize = new System.Drawing.Size(1, 1);
            bnRect.Name = "bnRect";
            bnRect.RectSelectedColor = Color.Empty;
            bnRect.ShowFocusLine = true;
            bnRect.Size = new System.Drawing.Size(121, 33);
            bnRect.Style = UIStyle.Custom;
            bnRect.StyleCustomMode = true;
            bnRect.TabIndex = 104;
            bnRect.Text = "选择处理范围";
            bnRect.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnRect.Click += new EventHandler(bnRect_Click);
            // 
            // bnSaveImage
            // 
            bnSaveImage.Cursor = Cursors.Hand;
            bnSaveImage.FillColor = Color.FromArgb(220, 155, 40);
            bnSaveImage.FillColor2 = Color.FromArgb(220, 155, 40);
            bnSaveImage.FillHoverColor = Color.FromArgb(227, 175, 83);
            bnSaveImage.FillPressColor = Color.FromArgb(176, 124, 32);
            bnSaveImage.FillSelectedColor = Color.FromArgb(176, 124, 32);
            bnSaveImage.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnSaveImage.Location = new System.Drawing.Point(115, 114);
            bnSaveImage.MinimumSize = new System.Drawing.Size(1, 1);
            bnSaveImage.Name = "bnSaveImage";
            bnSaveImage.RectColor = Color.FromArgb(220, 155, 40);
            bnSaveImage.RectHoverColor = Color.FromArgb(227, 175, 83);
            bnSaveImage.RectPressColor = Color.FromArgb(176, 124, 32);
            bnSaveImage.RectSelectedColor = Color.FromArgb(176, 124, 32);
            bnSaveImage.ShowFocusLine = true;
            bnSaveImage.Size = new System.Drawing.Size(85, 34);
            bnSaveImage.Style = UIStyle.Orange;
            bnSaveImage.StyleCustomMode = true;
            bnSaveImage.TabIndex = 128;
            bnSaveImage.Text = "保存图片";
            bnSaveImage.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnSaveImage.Click += new EventHandler(bnSaveImage_Click);
            // 
            // bnFile
            // 
            bnFile.Cursor = Cursors.Hand;
            bnFile.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnFile.Location = new System.Drawing.Point(19, 113);
            bnFile.MinimumSize = new System.Drawing.Size(1, 1);
            bnFile.Name = "bnFile";
            bnFile.ShowFocusLine = true;
            bnFile.Size = new System.Drawing.Size(85, 35);
            bnFile.TabIndex = 127;
            bnFile.Text = "选择图片";
            bnFile.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnFile.Click += new EventHandler(bnFile_Click);
            // 
            // bnSaveModel
            // 
            bnSaveModel.Cursor = Cursors.Hand;
            bnSaveModel.Enabled = false;
            bnSaveModel.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnSaveModel.ForeSelectedColor = Color.Empty;
            bnSaveModel.Location = new System.Drawing.Point(666, 68);
            bnSaveModel.MinimumSize = new System.Drawing.Size(1, 1);
            bnSaveModel.Name = "bnSaveModel";
            bnSaveModel.RectSelectedColor = Color.Empty;
            bnSaveModel.ShowFocusLine = true;
            bnSaveModel.Size = new System.Drawing.Size(121, 33);
            bnSaveModel.Style = UIStyle.Custom;
            bnSaveModel.StyleCustomMode = true;
            bnSaveModel.TabIndex = 86;
            bnSaveModel.Text = "保存模板";
            bnSaveModel.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnSaveModel.Click += new EventHandler(bnSaveModel_Click);
            // 
            // bnLoadCrop
            // 
            bnLoadCrop.Cursor = Cursors.Hand;
            bnLoadCrop.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnLoadCrop.Location = new System.Drawing.Point(228, 116);
            bnLoadCrop.MinimumSize = new System.Drawing.Size(1, 1);
            bnLoadCrop.Name = "bnLoadCrop";
            bnLoadCrop.ShowFocusLine = true;
            bnLoadCrop.Size = new System.Drawing.Size(121, 33);
            bnLoadCrop.StyleCustomMode = true;
            bnLoadCrop.TabIndex = 126;
            bnLoadCrop.Text = "加载本地扣图";
            bnLoadCrop.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnLoadCrop.Click += new EventHandler(uiButton1_Click);
            // 
            // bnImage
            // 
            bnImage.Cursor = Cursors.Hand;
            bnImage.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnImage.Location = new System.Drawing.Point(228, 68);
            bnImage.MinimumSize = new System.Drawing.Size(1, 1);
            bnImage.Name = "bnImage";
            bnImage.ShowFocusLine = true;
            bnImage.Size = new System.Drawing.Size(121, 33);
            bnImage.StyleCustomMode = true;
            bnImage.TabIndex = 125;
            bnImage.Text = "还原扣图";
            bnImage.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnImage.Click += new EventHandler(bnImage_Click);
            // 
            // bnCrop
            // 
            bnCrop.Cursor = Cursors.Hand;
            bnCrop.Enabled = false;
            bnCrop.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnCrop.Location = new System.Drawing.Point(228, 16);
            bnCrop.MinimumSize = new System.Drawing.Size(1, 1);
            bnCrop.Name = "bnCrop";
            bnCrop.ShowFocusLine = true;
            bnCrop.Size = new System.Drawing.Size(121, 33);
            bnCrop.StyleCustomMode = true;
            bnCrop.TabIndex = 124;
            bnCrop.Text = "扣图";
            bnCrop.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnCrop.Click += new EventHandler(bnCrop_Click);
            // 
            // txtImgSizeH
            // 
            txtImgSizeH.ButtonSymbol = 61761;
            txtImgSizeH.Cursor = Cursors.IBeam;
            txtImgSizeH.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            txtImgSizeH.Location = new System.Drawing.Point(956, 119);
            txtImgSizeH.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            txtImgSizeH.Maximum = 10000D;
            txtImgSizeH.Minimum = 0D;
            txtImgSizeH.MinimumSize = new System.Drawing.Size(1, 1);
            txtImgSizeH.Name = "txtImgSizeH";
            txtImgSizeH.Padding = new System.Windows.Forms.Padding(5);
            txtImgSizeH.ShowText = false;
            txtImgSizeH.Size = new System.Drawing.Size(64, 29);
            txtImgSizeH.TabIndex = 123;
            txtImgSizeH.Text = "0";
            txtImgSizeH.TextAlignment = ContentAlignment.MiddleLeft;
            txtImgSizeH.Type = UITextBox.UIEditType.Integer;
            txtImgSizeH.Watermark = "";
            txtImgSizeH.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // uiLabel8
            // 
            uiLabel8.AutoSize = true;
            uiLabel8.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiLabel8.Location = new System.Drawing.Point(811, 122);
            uiLabel8.Name = "uiLabel8";
            uiLabel8.Size = new System.Drawing.Size(106, 21);
            uiLabel8.TabIndex = 122;
            uiLabel8.Text = "小图尺寸高：";
            uiLabel8.TextAlign = ContentAlignment.MiddleCenter;
            uiLabel8.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // txtImgSizeW
            // 
            txtImgSizeW.ButtonSymbol = 61761;
            txtImgSizeW.Cursor = Cursors.IBeam;
            txtImgSizeW.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            txtImgSizeW.Location = new System.Drawing.Point(956, 81);
            txtImgSizeW.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            txtImgSizeW.Maximum = 10000D;
            txtImgSizeW.Minimum = 0D;
            txtImgSizeW.MinimumSize = new System.Drawing.Size(1, 1);
            txtImgSizeW.Name = "txtImgSizeW";
            txtImgSizeW.Padding = new System.Windows.Forms.Padding(5);
            txtImgSizeW.ShowText = false;
            txtImgSizeW.Size = new System.Drawing.Size(64, 29);
            txtImgSizeW.TabIndex = 121;
            txtImgSizeW.Text = "0";
            txtImgSizeW.TextAlignment = ContentAlignment.MiddleLeft;
            txtImgSizeW.Type = UITextBox.UIEditType.Integer;
            txtImgSizeW.Watermark = "";
            txtImgSizeW.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // uiLabel7
            // 
            uiLabel7.AutoSize = true;
            uiLabel7.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiLabel7.Location = new System.Drawing.Point(811, 84);
            uiLabel7.Name = "uiLabel7";
            uiLabel7.Size = new System.Drawing.Size(106, 21);
            uiLabel7.TabIndex = 120;
            uiLabel7.Text = "小图尺寸宽：";
            uiLabel7.TextAlign = ContentAlignment.MiddleCenter;
            uiLabel7.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // txtRectOffCol
            // 
            txtRectOffCol.ButtonSymbol = 61761;
            txtRectOffCol.Cursor = Cursors.IBeam;
            txtRectOffCol.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            txtRectOffCol.Location = new System.Drawing.Point(956, 43);
            txtRectOffCol.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            txtRectOffCol.Maximum = 10000D;
            txtRectOffCol.Minimum = -10000D;
            txtRectOffCol.MinimumSize = new System.Drawing.Size(1, 1);
            txtRectOffCol.Name = "txtRectOffCol";
            txtRectOffCol.Padding = new System.Windows.Forms.Padding(5);
            txtRectOffCol.ShowText = false;
            txtRectOffCol.Size = new System.Drawing.Size(64, 29);
            txtRectOffCol.TabIndex = 118;
            txtRectOffCol.Text = "0";
            txtRectOffCol.TextAlignment = ContentAlignment.MiddleLeft;
            txtRectOffCol.Type = UITextBox.UIEditType.Integer;
            txtRectOffCol.Watermark = "";
            txtRectOffCol.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // lblRectOffCol
            // 
            lblRectOffCol.AutoSize = true;
            lblRectOffCol.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            lblRectOffCol.Location = new System.Drawing.Point(811, 46);
            lblRectOffCol.Name = "lblRectOffCol";
            lblRectOffCol.Size = new System.Drawing.Size(138, 21);
            lblRectOffCol.TabIndex = 119;
            lblRectOffCol.Text = "小图中心列偏移：";
            lblRectOffCol.TextAlign = ContentAlignment.MiddleCenter;
            lblRectOffCol.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // txtRectOffRow
            // 
            txtRectOffRow.ButtonSymbol = 61761;
            txtRectOffRow.Cursor = Cursors.IBeam;
            txtRectOffRow.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            txtRectOffRow.Location = new System.Drawing.Point(956, 5);
            txtRectOffRow.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            txtRectOffRow.Maximum = 10000D;
            txtRectOffRow.Minimum = -10000D;
            txtRectOffRow.MinimumSize = new System.Drawing.Size(1, 1);
            txtRectOffRow.Name = "txtRectOffRow";
            txtRectOffRow.Padding = new System.Windows.Forms.Padding(5);
            txtRectOffRow.ShowText = false;
            txtRectOffRow.Size = new System.Drawing.Size(64, 29);
            txtRectOffRow.TabIndex = 116;
            txtRectOffRow.Text = "0";
            txtRectOffRow.TextAlignment = ContentAlignment.MiddleLeft;
            txtRectOffRow.Type = UITextBox.UIEditType.Integer;
            txtRectOffRow.Watermark = "";
            txtRectOffRow.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // lblRectOffRow
            // 
            lblRectOffRow.AutoSize = true;
            lblRectOffRow.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            lblRectOffRow.Location = new System.Drawing.Point(811, 8);
            lblRectOffRow.Name = "lblRectOffRow";
            lblRectOffRow.Size = new System.Drawing.Size(138, 21);
            lblRectOffRow.TabIndex = 117;
            lblRectOffRow.Text = "小图中心行偏移：";
            lblRectOffRow.TextAlign = ContentAlignment.MiddleCenter;
            lblRectOffRow.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // rdShape
            // 
            rdShape.Cursor = Cursors.Hand;
            rdShape.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            rdShape.Location = new System.Drawing.Point(537, 117);
            rdShape.MinimumSize = new System.Drawing.Size(1, 1);
            rdShape.Name = "rdShape";
            rdShape.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            rdShape.Size = new System.Drawing.Size(118, 29);
            rdShape.TabIndex = 115;
            rdShape.Text = "NCC模板";
            rdShape.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            rdShape.CheckedChanged += new EventHandler(rdContour_CheckedChanged);
            // 
            // uiLabel6
            // 
            uiLabel6.AutoSize = true;
            uiLabel6.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiLabel6.Location = new System.Drawing.Point(46, 69);
            uiLabel6.Name = "uiLabel6";
            uiLabel6.Size = new System.Drawing.Size(58, 21);
            uiLabel6.TabIndex = 114;
            uiLabel6.Text = "工位：";
            uiLabel6.TextAlign = ContentAlignment.MiddleRight;
            uiLabel6.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // cbPos
            // 
            cbPos.DataSource = null;
            cbPos.DropDownStyle = UIDropDownStyle.DropDownList;
            cbPos.FillColor = Color.White;
            cbPos.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            cbPos.Location = new System.Drawing.Point(115, 66);
            cbPos.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            cbPos.MinimumSize = new System.Drawing.Size(63, 0);
            cbPos.Name = "cbPos";
            cbPos.Padding = new System.Windows.Forms.Padding(0, 0, 30, 2);
            cbPos.Size = new System.Drawing.Size(85, 29);
            cbPos.TabIndex = 113;
            cbPos.TextAlignment = ContentAlignment.MiddleLeft;
            cbPos.Watermark = "请选取图片通道";
            cbPos.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            cbPos.SelectedIndexChanged += new EventHandler(cbPos_SelectedIndexChanged);
            // 
            // cbSpace
            // 
            cbSpace.DataSource = null;
            cbSpace.FillColor = Color.White;
            cbSpace.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            cbSpace.Location = new System.Drawing.Point(439, 20);
            cbSpace.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            cbSpace.MinimumSize = new System.Drawing.Size(63, 0);
            cbSpace.Name = "cbSpace";
            cbSpace.Padding = new System.Windows.Forms.Padding(0, 0, 30, 2);
            cbSpace.Size = new System.Drawing.Size(81, 29);
            cbSpace.TabIndex = 112;
            cbSpace.TextAlignment = ContentAlignment.MiddleLeft;
            cbSpace.Watermark = "";
            cbSpace.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            cbSpace.SelectedIndexChanged += new EventHandler(cbSpace_SelectedIndexChanged);
            // 
            // uiLabel4
            // 
            uiLabel4.AutoSize = true;
            uiLabel4.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiLabel4.Location = new System.Drawing.Point(387, 24);
            uiLabel4.Name = "uiLabel4";
            uiLabel4.Size = new System.Drawing.Size(58, 21);
            uiLabel4.TabIndex = 111;
            uiLabel4.Text = "空间：";
            uiLabel4.TextAlign = ContentAlignment.MiddleRight;
            uiLabel4.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // bnCheck
            // 
            bnCheck.Cursor = Cursors.Hand;
            bnCheck.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnCheck.ForeSelectedColor = Color.Empty;
            bnCheck.Location = new System.Drawing.Point(1027, 68);
            bnCheck.MinimumSize = new System.Drawing.Size(1, 1);
            bnCheck.Name = "bnCheck";
            bnCheck.RectSelectedColor = Color.Empty;
            bnCheck.ShowFocusLine = true;
            bnCheck.Size = new System.Drawing.Size(121, 33);
            bnCheck.Style = UIStyle.Custom;
            bnCheck.StyleCustomMode = true;
            bnCheck.TabIndex = 105;
            bnCheck.Text = "自检";
            bnCheck.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnCheck.Click += new EventHandler(bnCheck_Click);
            // 
            // uiLine3
            // 
            uiLine3.Direction = UILine.LineDirection.Vertical;
            uiLine3.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiLine3.Location = new System.Drawing.Point(790, 1);
            uiLine3.MinimumSize = new System.Drawing.Size(2, 2);
            uiLine3.Name = "uiLine3";
            uiLine3.Size = new System.Drawing.Size(15, 156);
            uiLine3.TabIndex = 97;
            uiLine3.Text = "uiLine1";
            uiLine3.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // bnModelTest
            // 
            bnModelTest.Cursor = Cursors.Hand;
            bnModelTest.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnModelTest.ForeSelectedColor = Color.Empty;
            bnModelTest.Location = new System.Drawing.Point(1027, 20);
            bnModelTest.MinimumSize = new System.Drawing.Size(1, 1);
            bnModelTest.Name = "bnModelTest";
            bnModelTest.RectSelectedColor = Color.Empty;
            bnModelTest.ShowFocusLine = true;
            bnModelTest.Size = new System.Drawing.Size(121, 33);
            bnModelTest.Style = UIStyle.Custom;
            bnModelTest.StyleCustomMode = true;
            bnModelTest.TabIndex = 96;
            bnModelTest.Text = "选图测试定位";
            bnModelTest.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnModelTest.Click += new EventHandler(bnModelTest_Click);
            // 
            // uiLine2
            // 
            uiLine2.Direction = UILine.LineDirection.Vertical;
            uiLine2.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiLine2.Location = new System.Drawing.Point(355, 1);
            uiLine2.MinimumSize = new System.Drawing.Size(2, 2);
            uiLine2.Name = "uiLine2";
            uiLine2.Size = new System.Drawing.Size(15, 156);
            uiLine2.TabIndex = 95;
            uiLine2.Text = "uiLine1";
            uiLine2.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // uiLine1
            // 
            uiLine1.Direction = UILine.LineDirection.Vertical;
            uiLine1.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiLine1.Location = new System.Drawing.Point(207, 1);
            uiLine1.MinimumSize = new System.Drawing.Size(2, 2);
            uiLine1.Name = "uiLine1";
            uiLine1.Size = new System.Drawing.Size(15, 156);
            uiLine1.TabIndex = 95;
            uiLine1.Text = "uiLine1";
            uiLine1.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // bnSave
            // 
            bnSave.Cursor = Cursors.Hand;
            bnSave.FillColor = Color.FromArgb(220, 155, 40);
            bnSave.FillColor2 = Color.FromArgb(220, 155, 40);
            bnSave.FillHoverColor = Color.FromArgb(227, 175, 83);
            bnSave.FillPressColor = Color.FromArgb(176, 124, 32);
            bnSave.FillSelectedColor = Color.FromArgb(176, 124, 32);
            bnSave.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnSave.Location = new System.Drawing.Point(666, 116);
            bnSave.MinimumSize = new System.Drawing.Size(1, 1);
            bnSave.Name = "bnSave";
            bnSave.RectColor = Color.FromArgb(220, 155, 40);
            bnSave.RectHoverColor = Color.FromArgb(227, 175, 83);
            bnSave.RectPressColor = Color.FromArgb(176, 124, 32);
            bnSave.RectSelectedColor = Color.FromArgb(176, 124, 32);
            bnSave.ShowFocusLine = true;
            bnSave.Size = new System.Drawing.Size(121, 33);
            bnSave.Style = UIStyle.Orange;
            bnSave.StyleCustomMode = true;
            bnSave.TabIndex = 87;
            bnSave.Text = "保存参数";
            bnSave.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnSave.Click += new EventHandler(bnSave_Click);
            // 
            // rdCanny
            // 
            rdCanny.Cursor = Cursors.Hand;
            rdCanny.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            rdCanny.Location = new System.Drawing.Point(537, 69);
            rdCanny.MinimumSize = new System.Drawing.Size(1, 1);
            rdCanny.Name = "rdCanny";
            rdCanny.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            rdCanny.Size = new System.Drawing.Size(118, 29);
            rdCanny.TabIndex = 84;
            rdCanny.Text = "极性模板";
            rdCanny.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            rdCanny.CheckedChanged += new EventHandler(rdContour_CheckedChanged);
            // 
            // rdContour
            // 
            rdContour.Checked = true;
            rdContour.Cursor = Cursors.Hand;
            rdContour.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            rdContour.Location = new System.Drawing.Point(537, 20);
            rdContour.MinimumSize = new System.Drawing.Size(1, 1);
            rdContour.Name = "rdContour";
            rdContour.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            rdContour.Size = new System.Drawing.Size(118, 29);
            rdContour.TabIndex = 85;
            rdContour.Text = "阈值模板";
            rdContour.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            rdContour.CheckedChanged += new EventHandler(rdContour_CheckedChanged);
            // 
            // uiTabSeg
            // 
            uiTabSeg.Controls.Add(tabPage1);
            uiTabSeg.Controls.Add(tabPage10);
            uiTabSeg.Controls.Add(tabPage2);
            uiTabSeg.Dock = DockStyle.Fill;
            uiTabSeg.DrawMode = TabDrawMode.OwnerDrawFixed;
            uiTabSeg.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiTabSeg.Frame = null;
            uiTabSeg.ItemSize = new System.Drawing.Size(0, 1);
            uiTabSeg.Location = new System.Drawing.Point(1301, 1);
            uiTabSeg.MainPage = "";
            uiTabSeg.Margin = new System.Windows.Forms.Padding(1);
            uiTabSeg.MenuStyle = UIMenuStyle.Custom;
            uiTabSeg.Name = "uiTabSeg";
            uiTabSeg.SelectedIndex = 0;
            uiTabSeg.Size = new System.Drawing.Size(298, 158);
            uiTabSeg.SizeMode = TabSizeMode.Fixed;
            uiTabSeg.TabIndex = 39;
            uiTabSeg.TabUnSelectedForeColor = Color.FromArgb(240, 240, 240);
            uiTabSeg.TabVisible = false;
            uiTabSeg.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(txtMinArea);
            tabPage1.Controls.Add(uiLabel2);
            tabPage1.Controls.Add(bnClearAddProcRegion);
            tabPage1.Controls.Add(bnAddProcRegion);
            tabPage1.Controls.Add(txtThreUp);
            tabPage1.Controls.Add(txtThreDown);
            tabPage1.Controls.Add(lblThreDown);
            tabPage1.Controls.Add(lblThreUp);
            tabPage1.Location = new System.Drawing.Point(0, 0);
            tabPage1.Margin = new System.Windows.Forms.Padding(0);
            tabPage1.Name = "tabPage1";
            tabPage1.Size = new System.Drawing.Size(298, 158);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "阈值";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // txtMinArea
            // 
            txtMinArea.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            txtMinArea.Location = new System.Drawing.Point(191, 5);
            txtMinArea.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            txtMinArea.Maximum = 50000;
            txtMinArea.Minimum = 1;
            txtMinArea.MinimumSize = new System.Drawing.Size(100, 0);
            txtMinArea.Name = "txtMinArea";
            txtMinArea.ShowText = false;
            txtMinArea.Size = new System.Drawing.Size(100, 27);
            txtMinArea.TabIndex = 107;
            txtMinArea.Text = "uiIntegerUpDown2";
            txtMinArea.TextAlignment = ContentAlignment.MiddleCenter;
            tt.SetToolTip(txtMinArea, "最小面积");
            txtMinArea.Value = 50;
            txtMinArea.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // uiLabel2
            // 
            uiLabel2.AutoSize = true;
            uiLabel2.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiLabel2.Location = new System.Drawing.Point(3, 79);
            uiLabel2.Name = "uiLabel2";
            uiLabel2.Size = new System.Drawing.Size(0, 21);
            uiLabel2.TabIndex = 106;
            uiLabel2.TextAlign = ContentAlignment.MiddleCenter;
            uiLabel2.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // bnClearAddProcRegion
            // 
            bnClearAddProcRegion.Cursor = Cursors.Hand;
            bnClearAddProcRegion.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnClearAddProcRegion.ForeSelectedColor = Color.Empty;
            bnClearAddProcRegion.Location = new System.Drawing.Point(132, 116);
            bnClearAddProcRegion.MinimumSize = new System.Drawing.Size(1, 1);
            bnClearAddProcRegion.Name = "bnClearAddProcRegion";
            bnClearAddProcRegion.RectSelectedColor = Color.Empty;
            bnClearAddProcRegion.ShowFocusLine = true;
            bnClearAddProcRegion.Size = new System.Drawing.Size(119, 30);
            bnClearAddProcRegion.Style = UIStyle.Custom;
            bnClearAddProcRegion.StyleCustomMode = true;
            bnClearAddProcRegion.TabIndex = 105;
            bnClearAddProcRegion.Text = "清除加入列表";
            bnClearAddProcRegion.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnClearAddProcRegion.Click += new EventHandler(bnClearAddProcRegion_Click);
            // 
            // bnAddProcRegion
            // 
            bnAddProcRegion.Cursor = Cursors.Hand;
            bnAddProcRegion.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnAddProcRegion.ForeSelectedColor = Color.Empty;
            bnAddProcRegion.Location = new System.Drawing.Point(7, 116);
            bnAddProcRegion.MinimumSize = new System.Drawing.Size(1, 1);
            bnAddProcRegion.Name = "bnAddProcRegion";
            bnAddProcRegion.RectSelectedColor = Color.Empty;
            bnAddProcRegion.ShowFocusLine = true;
            bnAddProcRegion.Size = new System.Drawing.Size(101, 30);
            bnAddProcRegion.Style = UIStyle.Custom;
            bnAddProcRegion.StyleCustomMode = true;
            bnAddProcRegion.TabIndex = 104;
            bnAddProcRegion.Text = "加入列表";
            bnAddProcRegion.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnAddProcRegion.Click += new EventHandler(bnAddProcRegion_Click);
            // 
            // txtThreUp
            // 
            txtThreUp.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            txtThreUp.Location = new System.Drawing.Point(83, 42);
            txtThreUp.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            txtThreUp.Maximum = 255;
            txtThreUp.Minimum = 0;
            txtThreUp.MinimumSize = new System.Drawing.Size(100, 0);
            txtThreUp.Name = "txtThreUp";
            txtThreUp.ShowText = false;
            txtThreUp.Size = new System.Drawing.Size(100, 27);
            txtThreUp.TabIndex = 41;
            txtThreUp.Text = "uiIntegerUpDown2";
            txtThreUp.TextAlignment = ContentAlignment.MiddleCenter;
            txtThreUp.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // txtThreDown
            // 
            txtThreDown.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            txtThreDown.Location = new System.Drawing.Point(83, 5);
            txtThreDown.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            txtThreDown.Maximum = 255;
            txtThreDown.Minimum = 0;
            txtThreDown.MinimumSize = new System.Drawing.Size(100, 0);
            txtThreDown.Name = "txtThreDown";
            txtThreDown.ShowText = false;
            txtThreDown.Size = new System.Drawing.Size(100, 27);
            txtThreDown.TabIndex = 39;
            txtThreDown.Text = "uiIntegerUpDown1";
            txtThreDown.TextAlignment = ContentAlignment.MiddleCenter;
            txtThreDown.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // lblThreDown
            // 
            lblThreDown.AutoSize = true;
            lblThreDown.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            lblThreDown.Location = new System.Drawing.Point(3, 8);
            lblThreDown.Name = "lblThreDown";
            lblThreDown.Size = new System.Drawing.Size(90, 21);
            lblThreDown.TabIndex = 8;
            lblThreDown.Text = "灰度下限：";
            lblThreDown.TextAlign = ContentAlignment.MiddleCenter;
            lblThreDown.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // lblThreUp
            // 
            lblThreUp.AutoSize = true;
            lblThreUp.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            lblThreUp.Location = new System.Drawing.Point(3, 42);
            lblThreUp.Name = "lblThreUp";
            lblThreUp.Size = new System.Drawing.Size(90, 21);
            lblThreUp.TabIndex = 40;
            lblThreUp.Text = "灰度上限：";
            lblThreUp.TextAlign = ContentAlignment.MiddleCenter;
            lblThreUp.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // tabPage10
            // 
            tabPage10.Controls.Add(ckUnion);
            tabPage10.Controls.Add(txtMinLength);
            tabPage10.Controls.Add(bnClearAddProcXLD);
            tabPage10.Controls.Add(bnAddProcXLD);
            tabPage10.Controls.Add(txtCannyAlpha);
            tabPage10.Controls.Add(uiLabel5);
            tabPage10.Controls.Add(uiLabel15);
            tabPage10.Controls.Add(CannyHigh);
            tabPage10.Controls.Add(CannyLow);
            tabPage10.Controls.Add(uiLabel13);
            tabPage10.Controls.Add(uiLabel14);
            tabPage10.Location = new System.Drawing.Point(0, 40);
            tabPage10.Name = "tabPage10";
            tabPage10.Size = new System.Drawing.Size(200, 60);
            tabPage10.TabIndex = 3;
            tabPage10.Text = "极性";
            tabPage10.UseVisualStyleBackColor = true;
            // 
            // ckUnion
            // 
            ckUnion.Cursor = Cursors.Hand;
            ckUnion.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            ckUnion.Location = new System.Drawing.Point(202, 120);
            ckUnion.MinimumSize = new System.Drawing.Size(1, 1);
            ckUnion.Name = "ckUnion";
            ckUnion.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            ckUnion.Size = new System.Drawing.Size(74, 29);
            ckUnion.TabIndex = 108;
            ckUnion.Text = "连接";
            ckUnion.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // txtMinLength
            // 
            txtMinLength.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            txtMinLength.Location = new System.Drawing.Point(83, 122);
            txtMinLength.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            txtMinLength.Maximum = 500000;
            txtMinLength.Minimum = 1;
            txtMinLength.MinimumSize = new System.Drawing.Size(100, 0);
            txtMinLength.Name = "txtMinLength";
            txtMinLength.ShowText = false;
            txtMinLength.Size = new System.Drawing.Size(100, 27);
            txtMinLength.TabIndex = 107;
            txtMinLength.Text = "uiIntegerUpDown2";
            txtMinLength.TextAlignment = ContentAlignment.MiddleCenter;
            tt.SetToolTip(txtMinLength, "最小长度");
            txtMinLength.Value = 10;
            txtMinLength.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // bnClearAddProcXLD
            // 
            bnClearAddProcXLD.Cursor = Cursors.Hand;
            bnClearAddProcXLD.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnClearAddProcXLD.ForeSelectedColor = Color.Empty;
            bnClearAddProcXLD.Location = new System.Drawing.Point(172, 78);
            bnClearAddProcXLD.MinimumSize = new System.Drawing.Size(1, 1);
            bnClearAddProcXLD.Name = "bnClearAddProcXLD";
            bnClearAddProcXLD.RectSelectedColor = Color.Empty;
            bnClearAddProcXLD.ShowFocusLine = true;
            bnClearAddProcXLD.Size = new System.Drawing.Size(119, 30);
            bnClearAddProcXLD.Style = UIStyle.Custom;
            bnClearAddProcXLD.StyleCustomMode = true;
            bnClearAddProcXLD.TabIndex = 106;
            bnClearAddProcXLD.Text = "清除加入列表";
            bnClearAddProcXLD.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnClearAddProcXLD.Click += new EventHandler(bnClearAddProcXLD_Click);
            // 
            // bnAddProcXLD
            // 
            bnAddProcXLD.Cursor = Cursors.Hand;
            bnAddProcXLD.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            bnAddProcXLD.ForeSelectedColor = Color.Empty;
            bnAddProcXLD.Location = new System.Drawing.Point(190, 42);
            bnAddProcXLD.MinimumSize = new System.Drawing.Size(1, 1);
            bnAddProcXLD.Name = "bnAddProcXLD";
            bnAddProcXLD.RectSelectedColor = Color.Empty;
            bnAddProcXLD.ShowFocusLine = true;
            bnAddProcXLD.Size = new System.Drawing.Size(101, 30);
            bnAddProcXLD.Style = UIStyle.Custom;
            bnAddProcXLD.StyleCustomMode = true;
            bnAddProcXLD.TabIndex = 105;
            bnAddProcXLD.Text = "加入列表";
            bnAddProcXLD.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            bnAddProcXLD.Click += new EventHandler(bnAddProcXLD_Click);
            // 
            // txtCannyAlpha
            // 
            txtCannyAlpha.ButtonSymbol = 61761;
            txtCannyAlpha.Cursor = Cursors.IBeam;
            txtCannyAlpha.DoubleValue = 1D;
            txtCannyAlpha.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            txtCannyAlpha.Location = new System.Drawing.Point(95, 79);
            txtCannyAlpha.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            txtCannyAlpha.Maximum = 5D;
            txtCannyAlpha.Minimum = 0.5D;
            txtCannyAlpha.MinimumSize = new System.Drawing.Size(1, 1);
            txtCannyAlpha.Name = "txtCannyAlpha";
            txtCannyAlpha.Padding = new System.Windows.Forms.Padding(5);
            txtCannyAlpha.ShowText = false;
            txtCannyAlpha.Size = new System.Drawing.Size(61, 29);
            txtCannyAlpha.TabIndex = 80;
            txtCannyAlpha.Text = "1.00";
            txtCannyAlpha.TextAlignment = ContentAlignment.MiddleLeft;
            txtCannyAlpha.Type = UITextBox.UIEditType.Double;
            txtCannyAlpha.Watermark = "";
            txtCannyAlpha.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            txtCannyAlpha.TextChanged += new EventHandler(txtCannyAlpha_TextChanged);
            // 
            // uiLabel5
            // 
            uiLabel5.AutoSize = true;
            uiLabel5.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiLabel5.Location = new System.Drawing.Point(3, 124);
            uiLabel5.Name = "uiLabel5";
            uiLabel5.Size = new System.Drawing.Size(78, 21);
            uiLabel5.TabIndex = 81;
            uiLabel5.Text = "最小长度:";
            uiLabel5.TextAlign = ContentAlignment.MiddleCenter;
            uiLabel5.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // uiLabel15
            // 
            uiLabel15.AutoSize = true;
            uiLabel15.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiLabel15.Location = new System.Drawing.Point(2, 83);
            uiLabel15.Name = "uiLabel15";
            uiLabel15.Size = new System.Drawing.Size(102, 21);
            uiLabel15.TabIndex = 81;
            uiLabel15.Text = "平滑Alpha：";
            uiLabel15.TextAlign = ContentAlignment.MiddleCenter;
            uiLabel15.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // CannyHigh
            // 
            CannyHigh.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            CannyHigh.Location = new System.Drawing.Point(83, 42);
            CannyHigh.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            CannyHigh.Maximum = 255;
            CannyHigh.Minimum = 1;
            CannyHigh.MinimumSize = new System.Drawing.Size(100, 0);
            CannyHigh.Name = "CannyHigh";
            CannyHigh.ShowText = false;
            CannyHigh.Size = new System.Drawing.Size(100, 27);
            CannyHigh.TabIndex = 45;
            CannyHigh.Text = "uiIntegerUpDown2";
            CannyHigh.TextAlignment = ContentAlignment.MiddleCenter;
            CannyHigh.Value = 40;
            CannyHigh.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // CannyLow
            // 
            CannyLow.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            CannyLow.Location = new System.Drawing.Point(83, 5);
            CannyLow.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            CannyLow.Maximum = 255;
            CannyLow.Minimum = 1;
            CannyLow.MinimumSize = new System.Drawing.Size(100, 0);
            CannyLow.Name = "CannyLow";
            CannyLow.ShowText = false;
            CannyLow.Size = new System.Drawing.Size(100, 27);
            CannyLow.TabIndex = 43;
            CannyLow.Text = "uiIntegerUpDown1";
            CannyLow.TextAlignment = ContentAlignment.MiddleCenter;
            CannyLow.Value = 20;
            CannyLow.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // uiLabel13
            // 
            uiLabel13.AutoSize = true;
            uiLabel13.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiLabel13.Location = new System.Drawing.Point(3, 8);
            uiLabel13.Name = "uiLabel13";
            uiLabel13.Size = new System.Drawing.Size(90, 21);
            uiLabel13.TabIndex = 42;
            uiLabel13.Text = "滞后下限：";
            uiLabel13.TextAlign = ContentAlignment.MiddleCenter;
            uiLabel13.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // uiLabel14
            // 
            uiLabel14.AutoSize = true;
            uiLabel14.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiLabel14.Location = new System.Drawing.Point(3, 42);
            uiLabel14.Name = "uiLabel14";
            uiLabel14.Size = new System.Drawing.Size(90, 21);
            uiLabel14.TabIndex = 44;
            uiLabel14.Text = "滞后上限：";
            uiLabel14.TextAlign = ContentAlignment.MiddleCenter;
            uiLabel14.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // tabPage2
            // 
            tabPage2.Location = new System.Drawing.Point(0, 40);
            tabPage2.Name = "tabPage2";
            tabPage2.Size = new System.Drawing.Size(200, 60);
            tabPage2.TabIndex = 4;
            tabPage2.Text = "形状";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // tableLayoutRight
            // 
            tableLayoutRight.ColumnCount = 1;
            tableLayoutRight.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutRight.Controls.Add(tvProcRegions, 0, 0);
            tableLayoutRight.Controls.Add(uiTabControl2, 0, 1);
            tableLayoutRight.Dock = DockStyle.Fill;
            tableLayoutRight.Location = new System.Drawing.Point(1300, 160);
            tableLayoutRight.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutRight.Name = "tableLayoutRight";
            tableLayoutRight.RowCount = 2;
            tableLayoutRight.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutRight.RowStyles.Add(new RowStyle(SizeType.Absolute, 300F));
            tableLayoutRight.Size = new System.Drawing.Size(300, 1040);
            tableLayoutRight.TabIndex = 42;
            // 
            // tvProcRegions
            // 
            tvProcRegions.BackColor = Color.White;
            tvProcRegions.CheckBoxes = true;
            tvProcRegions.Dock = DockStyle.Fill;
            tvProcRegions.FillColor = Color.White;
            tvProcRegions.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            tvProcRegions.Location = new System.Drawing.Point(1, 1);
            tvProcRegions.Margin = new System.Windows.Forms.Padding(1);
            tvProcRegions.MinimumSize = new System.Drawing.Size(1, 1);
            tvProcRegions.Name = "tvProcRegions";
            treeNode1.Name = "节点2";
            treeNode1.Text = "节点2";
            treeNode2.Name = "节点3";
            treeNode2.Text = "节点3";
            treeNode3.Name = "节点0";
            treeNode3.Text = "节点0";
            treeNode4.Name = "节点1";
            treeNode4.Text = "节点1";
            tvProcRegions.Nodes.AddRange(new TreeNode[] { treeNode3, treeNode4 });
            tvProcRegions.ShowLines = true;
            tvProcRegions.ShowText = false;
            tvProcRegions.Size = new System.Drawing.Size(298, 738);
            tvProcRegions.Style = UIStyle.Custom;
            tvProcRegions.TabIndex = 42;
            tvProcRegions.Text = null;
            tvProcRegions.TextAlignment = ContentAlignment.MiddleCenter;
            tvProcRegions.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // uiTabControl2
            // 
            uiTabControl2.Controls.Add(tabPage3);
            uiTabControl2.Controls.Add(tabPage4);
            uiTabControl2.DrawMode = TabDrawMode.OwnerDrawFixed;
            uiTabControl2.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point);
            uiTabControl2.Frame = null;
            uiTabControl2.ItemSize = new System.Drawing.Size(60, 40);
            uiTabControl2.Location = new System.Drawing.Point(1, 741);
            uiTabControl2.MainPage = "";
            uiTabControl2.Margin = new System.Windows.Forms.Padding(1);
            uiTabControl2.MenuStyle = UIMenuStyle.Custom;
            uiTabControl2.Name = "uiTabControl2";
            uiTabControl2.SelectedIndex = 0;
            uiTabControl2.Size = new System.Drawing.Size(298, 298);
            uiTabControl2.SizeMode = TabSizeMode.Fixed;
            uiTabControl2.TabIndex = 41;
            uiTabControl2.TabUnSelectedForeColor = Color.FromArgb(240, 240, 240);
            uiTabControl2.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // tabPage3
            // 
            tabPage3.Controls.Add(proGrid2);
            tabPage3.Location = new System.Drawing.Point(0, 40);
            tabPage3.Name = "tabPage3";
            tabPage3.Size = new System.Drawing.Size(298, 258);
            tabPage3.TabIndex = 3;
            tabPage3.Text = "精定位";
            tabPage3.UseVisualStyleBackColor = true;
            // 
            // proGrid2
            // 
            proGrid2.Dock = DockStyle.Fill;
            proGrid2.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point);
            proGrid2.HelpBackColor = Color.FromArgb(235, 243, 255);
            proGrid2.LineColor = Color.FromArgb(80, 160, 255);
            proGrid2.Location = new System.Drawing.Point(0, 0);
            proGrid2.Margin = new System.Windows.Forms.Padding(1);
            proGrid2.Name = "proGrid2";
            proGrid2.PropertySort = PropertySort.Categorized;
            proGrid2.Size = new System.Drawing.Size(298, 258);
            proGrid2.TabIndex = 41;
            proGrid2.ToolbarVisible = false;
            proGrid2.ViewBackColor = Color.FromArgb(235, 243, 255);
            proGrid2.PropertyValueChanged += new PropertyValueChangedEventHandler(proGrid2_PropertyValueChanged);
            // 
            // tabPage4
            // 
            tabPage4.Controls.Add(proGrid1);
            tabPage4.Location = new System.Drawing.Point(0, 40);
            tabPage4.Name = "tabPage4";
            tabPage4.Size = new System.Drawing.Size(200, 60);
            tabPage4.TabIndex = 4;
            tabPage4.Text = "Die类别";
            tabPage4.UseVisualStyleBackColor = true;
            // 
            // proGrid1
            // 
            proGrid1.Dock = DockStyle.Fill;
            proGrid1.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point);
            proGrid1.HelpBackColor = Color.FromArgb(235, 243, 255);
            proGrid1.LineColor = Color.FromArgb(80, 160, 255);
            proGrid1.Location = new System.Drawing.Point(0, 0);
            proGrid1.Margin = new System.Windows.Forms.Padding(1);
            proGrid1.Name = "proGrid1";
            proGrid1.PropertySort = PropertySort.Categorized;
            proGrid1.Size = new System.Drawing.Size(200, 60);
            proGrid1.TabIndex = 42;
            proGrid1.ToolbarVisible = false;
            proGrid1.ViewBackColor = Color.FromArgb(235, 243, 255);
            // 
            // tt
            // 
            tt.BackColor = Color.FromArgb(54, 54, 54);
            tt.ForeColor = Color.FromArgb(239, 239, 239);
            tt.OwnerDraw = true;
            // 
            // PanelModelSet
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(uiPanel1);
            Margin = new System.Windows.Forms.Padding(4);
            Name = "PanelModelSet";
            Size = new System.Drawing.Size(1600, 1200);
            uiPanel1.ResumeLayout(false);
            tableLayoutAll.ResumeLayout(false);
            pnUp.ResumeLayout(false);
            pnUp.PerformLayout();
            uiPanel2.ResumeLayout(false);
            uiTabSeg.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            tabPage10.ResumeLayout(false);
            tabPage10.PerformLayout();
            tableLayoutRight.ResumeLayout(false);
            uiTabControl2.ResumeLayout(false);
            tabPage3.ResumeLayout(false);
            tabPage4.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
