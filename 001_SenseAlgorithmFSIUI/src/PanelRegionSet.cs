using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Sense.Algorithm.FSI.UI
{
    /// <summary>
    /// Region editor for one die. The template image is split into colour spaces, and SegRegions,
    /// the working set, is built by threshold, magic wand, brush, free polygon or drawn shapes. Its
    /// components, sorted by descending area, are listed in tvProcRegions, and the checked ones are
    /// saved as region_{ID}.tif in the die folder.
    /// </summary>
    public class PanelRegionSet : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Sunny.UI.UIPanel uiPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutAll;
        private Sunny.UI.UIPanel pnUp;
        private Sunny.UI.UIButton bnDelete;
        private Sunny.UI.UIButton bnAddPreRegion;
        private Sunny.UI.UIButton bnProcSeleRegion;
        private Sunny.UI.UIButton bnRefresh;
        private Sunny.UI.UIButton bnAddRegion;
        private Sunny.UI.UITabControl uiTabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private Sunny.UI.UIButton bnRead;
        private Sunny.UI.UICheckBox ckRect;
        private Sunny.UI.UITextBox txtPaintRadius;
        private Sunny.UI.UIButton bnPaint;
        private Sunny.UI.UITextBox txtReduceCircleRadius;
        private Sunny.UI.UIButton bnReduce;
        private Sunny.UI.UIIntegerUpDown txtThreUp;
        private Sunny.UI.UIIntegerUpDown txtThreDown;
        private Sunny.UI.UILabel lblThreDown;
        private Sunny.UI.UILabel lblThreUp;
        private System.Windows.Forms.TabPage tabPage3;
        private Sunny.UI.UIButton bnAnyRegion;
        private Sunny.UI.UITextBox txtSimilarity;
        private Sunny.UI.UILabel lblSimilarity;
        private Sunny.UI.UIButton bnMagic;
        private System.Windows.Forms.TabPage tabPage7;
        private Sunny.UI.UISymbolButton bnSub;
        private Sunny.UI.UISymbolButton bnAdd;
        private Sunny.UI.UIRadioButton rdCircle;
        private Sunny.UI.UIRadioButton rdRect;
        private Sunny.UI.UIButton bnDrawRegion;
        private Sunny.UI.UIPanel pnRight;
        private Sunny.UI.UITextBox txtDila;
        private Sunny.UI.UITextBox txtEroInner;
        private Sunny.UI.UITextBox txtFill;
        private Sunny.UI.UITextBox txtEroOuter;
        private Sunny.UI.UITextBox txtSmooth;
        private Sunny.UI.UICheckBox ckFillReverse;
        private Sunny.UI.UICheckBox ckSMReverse;
        private Sunny.UI.UICheckBox ckDilaReverse;
        private Sunny.UI.UICheckBox ckEroReverse;
        private Sunny.UI.UICheckBox ckFIll;
        private Sunny.UI.UICheckBox ckEroInner;
        private Sunny.UI.UIButton bnSaveRegion;
        private Sunny.UI.UITreeView tvProcRegions;
        private Sunny.UI.UIButton bnAddProcRegions;
        private Sunny.UI.UICheckBox ckSmooth;
        private Sunny.UI.UICheckBox ckFillArea;
        private Sunny.UI.UICheckBox ckDila;
        private Sunny.UI.UICheckBox ckEroOuter;
        private Sunny.UI.UIButton bnSave;
        private Sunny.UI.UITreeView tvRegions;
        private Sunny.UI.UIButton bnImport;
        private Sunny.UI.UIToolTip tt;
        private Sunny.UI.UIRadioButton rdLine;
        private Sunny.UI.UIButton bnReduceRegion;
        private Sunny.UI.UIRadioButton rbSub;
        private Sunny.UI.UIRadioButton rbAdd;
        private Sunny.UI.UIRadioButton rdRect2;
        private Sunny.UI.UIButton bnDrawManual;
        private Sunny.UI.UILabel uiLabel1;
        private Sunny.UI.UIComboBox cbSpace;
        private Sunny.UI.UITabControl uiTabControl2;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.PropertyGrid proGrid1;
        private Sunny.UI.UIRadioButton rdEllipse;
        private Sunny.UI.UIComboBox cbDie;
        private Sunny.UI.UILabel uiLabel2;
        // 自定义变量
        #region 自定义变量 
        private FormSuperRender _HWin;
        private List<HalconDotNet.HImage> CropImages;
        private ProductInfo _CurrProduct = null!;
        /// <summary>
        /// The product is looked up in the configuration on every read, so it follows reloads, and
        /// each use may get null.
        /// </summary>
        public ProductInfo CurrProduct => AppCfg.Instance.Cfg.GetProduct(materialID);  //当前产品
        string modelPath;

        bool drawRegion = false;

        int forceChannelID = 0;  //按通道显示
        List<string> sChannel = new List<string>();



        //选择多区域查看参数
        List<HalconDotNet.HRegion> SavedRegions = new List<HalconDotNet.HRegion>();  //显示已储存区域
        int currRegionID = 0;

        List<string> filePaths = new List<string>();
        int CurPos = 1;  //查看位置
        private int CurDie = 0;
        HalconDotNet.HRegion PreRegion;  //区域预处理
        HalconDotNet.HRegion SegRegions;  //分割后的区域
        HalconDotNet.HRegion NewSegRegions;  //分割处理后的区域
        HalconDotNet.HTuple Rows, Cols, Areas;  //区域中心和面积参数
        List<bool> Checks = new List<bool>();  //控制变量必须用成员，否则控件未刷新就进行改变
        List<bool> RegionChecks = new List<bool>();  //控制变量必须用成员，否则控件未刷新就进行改变

        System.Windows.Forms.Timer tkCheckChanged; //相应checked改变

        HalconDotNet.HRegion addsubRegion;  //加减手绘区域
        HalconDotNet.HRegion ProcSubRegion;  //预处理扣除区域
        HalconDotNet.HTuple DrawAnyRows, DrawAnyCols; //手绘任意区域的行列值

        // 通道空间
        private List<HalconDotNet.HImage> SpaceImages = new List<HalconDotNet.HImage>();  //空间图片集合，可通过这个选取不同的空间进行显示
        private int currSpace = 0;  //当前选定的空间

        public DrawingHandle DrawingHandleEvent;
        #endregion

        /// <summary>
        /// This material ID is used only by the parameterless constructor.
        /// </summary>
        private string materialID = "MLM040";
        #region 相关事件
        [System.Runtime.InteropServices.DllImport(@"match_dll\shape_based_matching_test.dll")]
        public static extern IntPtr shape_match(
             string mode,
             IntPtr img_arr,
             int width,
             int height,
             string template_path,
             string template_save_path,
             float angle_min,
             float angle_max,
             float weak_thresh,
             float strong_thresh,
             int duplicate_removal_mode,
             float match_threshold,
             float nms_score_thresh,
             float nms_thresh,
             string output,
             bool visualization,
             ref int result_numbers);
        #endregion

        public PanelRegionSet()
        {
            this.DoubleBuffered = true;  //防止刷新时粘连的bug
            //设置不抖动
            InitializeComponent();

            /************定义窗口************/
            _HWin = new FormSuperRender();
            _HWin.Dock = System.Windows.Forms.DockStyle.Fill;
            _HWin.Margin = new System.Windows.Forms.Padding(1);
            _HWin.MagicDown += new MagicMouseDown(OnMagicDown);
            _HWin.ReduceDown += new ReduceMouseDown(OnReduceDown);
            _HWin.PaintUp += new PaintMouseUp(_HWin_PaintUp);
            _HWin.PaintEvent += new PaintEventHandler(_HWin_Paint);
            _HWin.SubDown += new SubMouseDown(OnSubDown);  //鼠标拖拽画减法区域
            _HWin.DrawUp += new DrawManualUp(OnDrawMouseUp);  
            this.proGrid1.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            _HWin.DefaultShowRegionType = ShowRegionType.TransRegion;
            _HWin.imgChannel = 1;
            CropImages = new List<HalconDotNet.HImage>();
            SpaceImages = new List<HalconDotNet.HImage>();
            tableLayoutAll.Controls.Add(_HWin);
            // The render window goes to column 0, row 1, below the 229-pixel tool row.
            tableLayoutAll.SetCellPosition(_HWin, new System.Windows.Forms.TableLayoutPanelCellPosition(0, 1));
            tvProcRegions.Nodes.Clear();
            this.txtThreDown.ValueChanged += txtThreDown_ValueChanged;
            this.txtThreUp.ValueChanged += txtThreUp_ValueChanged;

            // Tree check boxes are polled every 20 ms instead of being handled in their events.
            // Each tick handles at most one change per tree.
            tkCheckChanged = new System.Windows.Forms.Timer();
            tkCheckChanged.Interval = 20;
            tkCheckChanged.Enabled = true;
            tkCheckChanged.Start();
            tkCheckChanged.Tick += new EventHandler(tkCheckChanged_Tick);

            Checks = new List<bool>();
            RegionChecks = new List<bool>();

            currRegionID = 0;
        }


        /// <summary>
        /// 参数区域可视化界面处理
        /// </summary>
        /// <param name="newMaterialID">料号名称</param>
        /// <param name="dieIndex">die序号</param>
        public PanelRegionSet(string newMaterialID, int dieIndex = 0)
        {
            materialID = newMaterialID;
            CurDie = dieIndex;
            this.DoubleBuffered = true;  //防止刷新时粘连的bug
            //设置不抖动
            InitializeComponent();

            /************定义窗口************/
            _HWin = new FormSuperRender();
            _HWin.Dock = System.Windows.Forms.DockStyle.Fill;
            _HWin.Margin = new System.Windows.Forms.Padding(1);
            _HWin.MagicDown += new MagicMouseDown(OnMagicDown);
            _HWin.ReduceDown += new ReduceMouseDown(OnReduceDown);
            _HWin.PaintUp += new PaintMouseUp(_HWin_PaintUp);
            _HWin.PaintEvent += new PaintEventHandler(_HWin_Paint);
            _HWin.SubDown += new SubMouseDown(OnSubDown);  //鼠标拖拽画减法区域
            _HWin.DrawUp += new DrawManualUp(OnDrawMouseUp);
            _HWin.SelectUp += _HWin_SelectUp;
            _HWin.DrawAnyUp += _HWin_DrawAnyUp;
            
            _HWin.IsSelectSmall = false;
            _HWin.DefaultShowRegionType = ShowRegionType.TransRegion;
            _HWin.imgChannel = 1;
            CropImages = new List<HalconDotNet.HImage>();
            SpaceImages = new List<HalconDotNet.HImage>();
            tableLayoutAll.Controls.Add(_HWin);
            tableLayoutAll.SetCellPosition(_HWin, new System.Windows.Forms.TableLayoutPanelCellPosition(0, 1));
            tvProcRegions.Nodes.Clear();
            this.txtThreDown.ValueChanged += txtThreDown_ValueChanged;
            this.txtThreUp.ValueChanged += txtThreUp_ValueChanged;

            tkCheckChanged = new System.Windows.Forms.Timer();
            tkCheckChanged.Interval = 20;
            tkCheckChanged.Enabled = true;
            tkCheckChanged.Start();
            tkCheckChanged.Tick += new EventHandler(tkCheckChanged_Tick);

            Checks = new List<bool>();
            RegionChecks = new List<bool>();
            currRegionID = 0;
        }



        void _HWin_DrawAnyUp(int row, int col, bool end)
        {
            // Each press adds a vertex and shows the open polygon outline. The end call fills the
            // polygon instead.
            if (!end)
            {
                if (DrawAnyRows == null)
                    DrawAnyRows = new HalconDotNet.HTuple();
                if (DrawAnyCols == null)
                    DrawAnyCols = new HalconDotNet.HTuple();
                DrawAnyRows = DrawAnyRows.TupleConcat(row);
                DrawAnyCols = DrawAnyCols.TupleConcat(col);
                SegRegions?.Dispose();
                SegRegions = new HalconDotNet.HRegion();
                SegRegions.GenEmptyRegion();
                SegRegions.GenRegionPolygon(DrawAnyRows, DrawAnyCols);
                _HWin.DispObj(SegRegions, true, false, true);
            }
            else
            {
                SegRegions?.Dispose();
                SegRegions = new HalconDotNet.HRegion();
                SegRegions.GenEmptyRegion();
                SegRegions.GenRegionPolygonFilled(DrawAnyRows, DrawAnyCols);
                _HWin.DispObj(SegRegions, true, false, true);

                // After sorting, node i of tvProcRegions, entry i of Rows/Cols/Areas and object
                // i+1 of SegRegions all refer to the same component.
                SortSegRegionsByArea(ref SegRegions);
                Areas = SegRegions.AreaCenter(out Rows, out Cols);
                if (SegRegions != null && SegRegions.Area > 0)
                {
                    bnAddProcRegions.Enabled = true;
                }
                else
                {
                    bnAddProcRegions.Enabled = false;
                }
                // The vertex lists are cleared so the next polygon starts fresh.
                DrawAnyRows?.Dispose();
                DrawAnyRows = null;
                DrawAnyCols?.Dispose();
                DrawAnyCols = null;

                bnAnyRegion.Enabled = true;
            }
        }



        /// <summary>
        /// 选择区域
        /// </summary>
        void _HWin_SelectUp(int row, int col)
        {
            // A click toggles the first listed component that contains the point.
            if (tvProcRegions.Nodes.Count == 0) return;
            try
            {
                for (int i = 1; i <= tvProcRegions.Nodes.Count; i++)
                {
                    // The list can hold more nodes than SegRegions has components, and those extra
                    // nodes are skipped.
                    if (SegRegions.CountObj() < i)
                        continue;
                    HalconDotNet.HRegion selectedRegion = SegRegions.SelectObj(i);
                    double distanceMin;
                    double distanceMax;
                    selectedRegion.DistancePr(row, col, out distanceMin, out distanceMax);//计算点到区域最小距离
                    // A minimum distance of 0 means the point lies inside the region.
                    if (distanceMin == 0)
                    {
                        tvProcRegions.Nodes[i - 1].Checked = !tvProcRegions.Nodes[i - 1].Checked;
                        CheckChange();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }


        #region 处理一些事件
        private void RefreshSpace()  //刷新空间
        {
            // The guards cover no selection, an index past the spaces and a missing image.
            if (cbSpace.SelectedIndex >= 0 && SpaceImages.Count > cbSpace.SelectedIndex && SpaceImages[cbSpace.SelectedIndex] != null)
            {
                _HWin.SetHImage(SpaceImages[cbSpace.SelectedIndex], false, false, false);
            }
        }

        private void cbSpace_SelectedIndexChanged(object sender, EventArgs e)
        {
            currSpace = cbSpace.SelectedIndex;
            RefreshSpace();
        }

        /// <summary>
        /// 绘图双击完成事件
        /// </summary>
        void _HWin_PaintUp()
        {
            bnPaint.Enabled = true;
            if (SegRegions != null && SegRegions.Area > 0)
            {
                bnAddProcRegions.Enabled = true;
            }
            bnReduce.Enabled = true;
            bnReduceRegion.Enabled = true;
        }

        /// <summary>
        /// 相应绘图区域
        /// </summary>
        /// <param name="roi"></param>
        void _HWin_Paint(HalconDotNet.HRegion roi)
        {
            // The brush acts only on an existing SegRegions, which bnPaint_Click creates empty.
            if (SegRegions != null)
            {
                // Everything is merged with the stroke and then split back into components, so a
                // stroke bridging two pieces joins them into one.
                SegRegions = SegRegions.Union1();
                SegRegions = SegRegions.Union2(roi);
                SegRegions = SegRegions.Union1();
                SegRegions = SegRegions.Connection();
                SortSegRegionsByArea(ref SegRegions);
                Areas = SegRegions.AreaCenter(out Rows, out Cols);
                _HWin.DispObj(SegRegions, true,false,true);
            }
        }

        /// <summary>
        /// 响应拖拽添加扣除区域
        /// </summary>
        void OnSubDown(int row, int col)
        {
            try
            {
                // The mask is created on first use. It stays until bnClearSub_Click, and SegRegion
                // and ProcRegion subtract it.
                if (ProcSubRegion == null)
                {
                    ProcSubRegion = new HalconDotNet.HRegion();
                    ProcSubRegion.GenEmptyRegion();
                }
                HalconDotNet.HRegion SubRegion = new HalconDotNet.HRegion();//形成一个圆做减运算
                SubRegion.GenEmptyRegion();
                if (ckRect.Checked)
                {
                    // The half lengths are the radius, so the square's side is about twice the
                    // radius, with no rotation.
                    SubRegion.GenRectangle2(row, col, 0, txtReduceCircleRadius.DoubleValue, txtReduceCircleRadius.DoubleValue);
                }
                else
                {
                    SubRegion.GenCircle(row, col, txtReduceCircleRadius.DoubleValue);
                }
                // With 加 checked the brush grows the mask; otherwise it cuts from it.
                if (rbAdd.Checked)
                {
                    ProcSubRegion = ProcSubRegion.Union2(SubRegion);
                }
                else
                {
                    ProcSubRegion = ProcSubRegion.Difference(SubRegion);
                }
                _HWin.SetColor("magenta");
                _HWin.DispObj(ProcSubRegion, true, true, true);
            }
            catch (Exception ex)
            {
                AppUtil.ShowErrorBox(ex.ToString());
            }
        }


        void OnReduceDown(int row, int col)
        {
            try
            {
                if (SegRegions != null)
                {
                    HalconDotNet.HRegion SubRegion = new HalconDotNet.HRegion();
                    SubRegion.GenEmptyRegion();
                    if (ckRect.Checked)
                    {
                        SubRegion.GenRectangle2(row, col, 0, txtReduceCircleRadius.DoubleValue, txtReduceCircleRadius.DoubleValue);
                    }
                    else
                    {
                        SubRegion.GenCircle(row, col, txtReduceCircleRadius.DoubleValue);
                    }
                    // After erasing, components smaller than 10 pixels are dropped.
                    SegRegions = SegRegions.Difference(SubRegion);
                    SegRegions = SegRegions.SelectShape("area", "and", 10, 99999999);
                    SortSegRegionsByArea(ref SegRegions);
                    Areas = SegRegions.AreaCenter(out Rows, out Cols);
                    // When nothing remains, the display and the buttons are left unchanged.
                    if (Areas.TupleLength() > 0)
                    {
                        bnAddProcRegions.Enabled = true;
                        _HWin.DispObj(SegRegions, true, false, true);
                        _HWin.SetColor("yellow");  //可以区分橡皮擦及最终减除部分
                        // The eraser is drawn straight into the HALCON window and not kept as an
                        // overlay, so the next full redraw of the render window removes it.
                        _HWin.HWin.HalconWindow.DispObj(SubRegion); //在每一次橡皮擦后还显示橡皮擦区域
                        if (ProcSubRegion != null)
                        {
                            _HWin.SetColor("magenta");
                            _HWin.HWin.HalconWindow.DispObj(ProcSubRegion);//只要显示，一直显示减的区域
                            _HWin.HWin.HalconWindow.SetColored(12);
                        }
                        // The 12-colour mode is restored for the direct draws that follow.
                        _HWin.HWin.HalconWindow.SetColored(12);
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtil.ShowErrorBox(ex.ToString());
            }
        }

        void OnMagicDown(int row, int col, bool isUp=false, bool isCtrl = false)
        {
            try
            {
                if (!isUp)  //mouse按下
                {
                    // An invalid space index throws and ends in the error box below.
                    if (SpaceImages[cbSpace.SelectedIndex] != null)
                    {
                        // The region grows from the clicked pixel by mean gray value within the
                        // 相似度 tolerance. 50 is the minimum region size passed to the grower.
                        HalconDotNet.HRegion regionGrow = SpaceImages[cbSpace.SelectedIndex].RegiongrowingMean(row, col, txtSimilarity.DoubleValue, 50);
                        // Ctrl adds to the current selection, and a plain click replaces it.
                        if (isCtrl)
                        {
                            // bnMagic_Click leaves SegRegions uninitialized, so the first
                            // Ctrl-click starts from an empty region.
                            if (!SegRegions.IsInitialized())
                                SegRegions.GenEmptyRegion();
                            var newRegion = SegRegions.Union2(regionGrow);
                            SegRegions.Dispose();
                            SegRegions = newRegion;
                            regionGrow.Dispose();
                        }
                        else
                        {
                            SegRegions.Dispose();
                            SegRegions = regionGrow;
                        }
                        SegRegions = SegRegions.Connection();
                        // The grown region goes through the same processing as the threshold
                        // result.
                        ProcRegion(ref SegRegions);
                        SegRegions = SegRegions.SelectShape("area", "and", 10, 99999999);
                        SortSegRegionsByArea(ref SegRegions);
                        Areas = SegRegions.AreaCenter(out Rows, out Cols);
                        if (Areas.TupleLength() > 0)
                        {
                            bnAddProcRegions.Enabled = true;
                            _HWin.DispObj(SegRegions, true, false, true);
                            if (ProcSubRegion != null)
                            {
                                _HWin.SetColor("magenta");
                                _HWin.HWin.HalconWindow.DispObj(ProcSubRegion);
                                _HWin.HWin.HalconWindow.SetColored(12);
                            }

                        }
                    }
                }
                else
                {
                    // Ending the mode (right or double click) restores the cursor and the button.
                    this.Cursor = Cursors.Default;
                    bnMagic.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                AppUtil.ShowErrorBox(ex.ToString());
            }
        }

        void txtThreUp_ValueChanged(object sender, int value)
        {
            SegRegion();            
        }

        void txtThreDown_ValueChanged(object sender, int value)
        {
            SegRegion();
        }

        void SegRegion()
        {
            try
            {
                double minGray = this.txtThreDown.Value;
                double maxGray = this.txtThreUp.Value;
                // An empty or inverted range is ignored. Example: lower 100 and upper 100 does
                // nothing.
                if (maxGray <= minGray) return;
                if (SpaceImages[cbSpace.SelectedIndex] != null)
                {
                    SegRegions = SpaceImages[cbSpace.SelectedIndex].Threshold(minGray, maxGray);
                    if (ProcSubRegion != null)
                    {
                        // The mask is removed before splitting, so masked pixels can cut a region
                        // into parts.
                        SegRegions = SegRegions.Difference(ProcSubRegion);
                    }
                    SegRegions = SegRegions.Connection();
                    SegRegions = SegRegions.SelectShape("area", "and", 10, 99999999);
                    ProcRegion(ref SegRegions);
                    // Small components are filtered again because the processing can leave new
                    // fragments.
                    SegRegions = SegRegions.SelectShape("area", "and", 10, 99999999);
                    SortSegRegionsByArea(ref SegRegions);
                    Areas = SegRegions.AreaCenter(out Rows, out Cols);
                    if (Areas.TupleLength() > 0)
                    {
                        bnAddProcRegions.Enabled = true;
                        _HWin.DispObj(SegRegions, true, false, true);
                        if (ProcSubRegion != null)
                        {
                            _HWin.SetColor("magenta");
                            _HWin.HWin.HalconWindow.DispObj(ProcSubRegion);
                            _HWin.HWin.HalconWindow.SetColored(12);
                        }
                    }
                }
            }
            catch (Exception) { AppUtil.ShowErrorBox("分割区域出错，请检查参数"); }
        }

        /// <summary>
        /// 相应区域选中改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void tkCheckChanged_Tick(object sender, EventArgs e)
        {
            // Only the first changed node is handled per tick. Further changes are picked up on
            // later ticks.
            if (tvProcRegions.Nodes.Count > 0)
            {
                for (int i = 0; i < tvProcRegions.Nodes.Count; i++)
                {
                    // Nodes without a matching Checks entry are ignored.
                    if (Checks.Count > i)
                    {
                        if (tvProcRegions.Nodes[i].Checked != Checks[i])
                        {
                            Checks[i] = tvProcRegions.Nodes[i].Checked;
                            CheckChange();
                            break;
                        }
                    }
                }
            }

            if (tvRegions.Nodes.Count > 0)
            {
                for (int i = 0; i < tvRegions.Nodes.Count; i++)
                {
                    if (RegionChecks.Count > i)
                    {
                        if (tvRegions.Nodes[i].Checked != RegionChecks[i])
                        {
                            RegionChecks[i] = tvRegions.Nodes[i].Checked;
                            RegionCheckChange();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Region选择改变
        /// </summary>
        void RegionCheckChange()
        {
            HalconDotNet.HRegion showRegion = new HalconDotNet.HRegion();
            showRegion.GenEmptyRegion();
            for (int i = 0; i < tvRegions.Nodes.Count; i++)
            {
                if (tvRegions.Nodes[i].Checked)
                {
                    // Disabled regions and missing files have null entries and are skipped.
                    if (SavedRegions.Count>i && SavedRegions[i]!=null)
                        showRegion = showRegion.ConcatObj(SavedRegions[i]);
                }
            }
            showRegion = showRegion.SelectShape("area", "and", 1, 99999999);
            _HWin.DispObj(showRegion, true, false, true);
        }


        #endregion

        #region 产品处理
        /// <summary>
        /// 初始化产品类
        /// </summary>
        public bool InitProduct()
        {
            if (CurrProduct != null)
            {
                //初始化die
                this.cbDie.SelectedIndexChanged -= this.CbDie_SelectedIndexChanged;  //暂时去掉
                // The handler is detached while rebuilding. Setting SelectedIndex after
                // re-attaching runs InitDie exactly once.
                this.cbDie.Items.Clear();
                for (int i = 0; i < CurrProduct.DieNum; i++)
                {
                    // The names are 1-based, while the index stays 0-based.
                    cbDie.Items.Add("Die" + (i + 1));
                }
                this.cbDie.SelectedIndexChanged += this.CbDie_SelectedIndexChanged;  //重新添加
                // CurDie must be below DieNum, or setting the index throws.
                if (cbDie.Items.Count > 0)
                    cbDie.SelectedIndex = CurDie;

                //初始化模板图像的通道
                var filePath = Path.Combine(modelPath, $"model.bmp");
                // filePath uses modelPath, which InitDie has just set through the selection above.
                this.cbSpace.Items.Clear();
                SpaceImages.Clear();
                if (File.Exists(filePath))
                {
                    var modelImage = new HalconDotNet.HImage();
                    modelImage.ReadImage(filePath);
                    // Three channels give eight spaces in a fixed order, matching the combo items,
                    // so the combo index is the SpaceImages index.
                    if (modelImage.CountChannels() == 3)  //如果是三通道，将每一空间给附上
                    {
                        HalconDotNet.HImage ch1, ch2, ch3;
                        ch1 = modelImage.Decompose3(out ch2, out ch3);
                        var grayImage = ch1.Rgb3ToGray(ch2, ch3);
                        HalconDotNet.HImage h, sa, v;
                        // HSV is computed from the R, G and B channels.
                        h = ch1.TransFromRgb(ch2, ch3, out sa, out v, "hsv");
                        SpaceImages.Add(modelImage);
                        SpaceImages.Add(grayImage);
                        SpaceImages.Add(ch1);
                        SpaceImages.Add(ch2);
                        SpaceImages.Add(ch3);
                        SpaceImages.Add(h);
                        SpaceImages.Add(sa);
                        SpaceImages.Add(v);
                        cbSpace.Items.Add("原图");
                        cbSpace.Items.Add("灰度");
                        cbSpace.Items.Add("红R");
                        cbSpace.Items.Add("绿G");
                        cbSpace.Items.Add("蓝B");
                        cbSpace.Items.Add("色调H");
                        cbSpace.Items.Add("饱和度S");
                        cbSpace.Items.Add("明度V");

                    }
                    else  //否则只显示这个通道
                    {
                        cbSpace.Items.Add("原图");
                        SpaceImages.Add(modelImage);
                    }
                    // The previous space choice is kept across reloads while it is still valid.
                    if (currSpace < 0 || currSpace >= SpaceImages.Count) currSpace = 0;  //未选空间或新模板没有该空间时显示原图
                    cbSpace.SelectedIndex = currSpace;
                    _HWin.SetHImage(SpaceImages[currSpace], false, false, false);
                }

                return true;
            }
            else
            {
                AppUtil.ShowErrorBox("当前产品信息为空！");
                return false;
            }
        }

        private void CbDie_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitDie();
        }
        /// <summary>
        /// 保存所有参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnSave_Click(object sender, EventArgs e)
        {
            if (AppCfg.Instance.SaveCfg(false))
            {
                AppUtil.ShowInfoBox("参数保存成功！");
               
                InitProduct();
            }
        }

        /// <summary>
        /// 初始化Die,主要是区域划分
        /// </summary>
        void InitDie()
        {
            if (cbDie.SelectedIndex == -1)
            {
                return;
            }
            CurDie = cbDie.SelectedIndex;  //选的这个Die,方便后面操作区域
            // The die folder is BasePath/materialID/Die_{index}, with a 0-based index.
            modelPath = Path.Combine(AppCfg.BasePath, materialID, "Die_" + CurDie.ToString());  //通道地址确定
            //读取区域
            InitRegion();

        }

      

        /// <summary>
        /// 读取区域参数
        /// </summary>  
        void InitRegion()
        {
            tvRegions.BeginUpdate();
            // SavedRegions, the tree nodes and RegionChecks are built in step: entry i of each
            // belongs to DieRegionInfos[CurDie][i].
            SavedRegions = new List<HalconDotNet.HRegion>();
            tvRegions.Nodes.Clear();
            RegionChecks = new List<bool>();
            if (CurrProduct != null)
            {
                // CurDie must be a valid index of DieRegionInfos.
                var currInfos = CurrProduct.DieRegionInfos[CurDie];  //每个Die的区域信息
                for (int i = 0; i < currInfos.Count; i++)
                {
                    String info = "区域" + currInfos[i].ID + "-" + currInfos[i].RegionName;
                    if (currInfos[i].Enabled)
                    {
                        // The file is named by the region's ID, not by its list position.
                        // bnDelete_Click keeps the two equal.
                        var currFile = Path.Combine(modelPath, $"region_{currInfos[i].ID}.tif");
                        if (File.Exists(currFile))
                        {
                            HalconDotNet.HRegion region = new HalconDotNet.HRegion();
                            region.ReadRegion(currFile);
                            SavedRegions.Add(region);
                            // The area in pixels is shown after the name.
                            info += "(" + region.Area + ")";  //加个面积
                        }
                        else
                        {
                            SavedRegions.Add(null);
                            info += "(文件缺失)";
                        }
                    }
                    else
                    {
                        SavedRegions.Add(null);
                        info += "(关闭)";
                    }
                    tvRegions.Nodes.Add(info);
                    RegionChecks.Add(false);

                }
                // After a delete of the first region currRegionID is -1, and no node is selected.
                if (tvRegions.Nodes.Count > 0 && currRegionID >= 0 && currRegionID < tvRegions.Nodes.Count)
                {
                    tvRegions.SelectedNode = tvRegions.Nodes[currRegionID];
                }


            }
            tvRegions.EndUpdate();

        }

      
        /// <summary>
        /// 导入模板图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnImport_Click(object sender, EventArgs e)
        {
            string outName = "model.bmp";
            // The import always writes model.bmp in the die folder, whatever the source file name.
            if (File.Exists(Path.Combine(modelPath, outName)))
            {
                if (!AppUtil.ShowAskBox("模板图片已经存在，是否要覆盖"))
                {
                    return;
                }
            }

            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Title = "选择图片";
            openFileDialog.Filter = "*.bmp|";
            openFileDialog.Multiselect = false;  //只能选择一个文件
            if (openFileDialog.ShowDialog() == DialogResult.OK)/// 打开文件选择框，确定是否打开一个文件
            {
                var fileName = openFileDialog.FileName;
                var tImg = new HalconDotNet.HImage(fileName);
                Directory.CreateDirectory(modelPath);
                tImg.WriteImage("bmp", 0, Path.Combine(modelPath, outName));
                AppUtil.ShowInfoTip("模板图片文件导入成功!");
            }
        }

        #endregion

        #region 区域处理相关

        private void tvRegions_AfterSelect(object sender, TreeViewEventArgs e)
        {
            //赶紧显示出来吧
            ShowMatchRegion();
            // The grid then edits the region's settings object inside the configuration.
            currRegionID = tvRegions.SelectedNode.Index;
            if (CurrProduct != null)
            {
                proGrid1.SelectedObject = CurrProduct.DieRegionInfos[CurDie][currRegionID];
            }

        }

    

        /// <summary>
        /// 新增区域，在最后一个位置新增一个
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnAddRegion_Click(object sender, EventArgs e)
        {
            //添加区域参数
            ProductInfo currProduct = CurrProduct;
            if (AppUtil.ShowAskBox("当前Die已有" + currProduct.DieRegionInfos[CurDie].Count + "个区域，确定要再添加一个吗？"))
            {
                RegionInfo nowInfo = null;
                if (currProduct.DieRegionInfos[CurDie].Count > 0)
                {
                    // The new region starts as a deep copy of the first region's settings, so
                    // edits to it leave the first unchanged.
                    nowInfo = Sense.Algorithm.FSI.DeepCopyHelper.DeepCopyWithReflection<RegionInfo>(currProduct.DieRegionInfos[CurDie][0]);
                }
                else
                {
                    nowInfo = new RegionInfo();
                }

                // The new ID equals the count, keeping each ID equal to its list position.
                int newID = currProduct.DieRegionInfos[CurDie].Count;
                AppUtil.ShowInfoBox("新增区域id为：" + newID);
                nowInfo.ID = newID;
                // The new region starts disabled and is listed as (关闭).
                nowInfo.Enabled = false;


                // It is added to the configuration in memory before the save is tried.
                currProduct.DieRegionInfos[CurDie].Add(nowInfo);
                if (AppCfg.Instance.SaveCfg(false))
                {
                    AppUtil.ShowInfoBox("参数保存成功！");
                    InitRegion();

                }
            }
        }

        private void bnRefresh_Click(object sender, EventArgs e)
        {
            InitRegion();
        }

        /// <summary>
        /// 形变处理区域
        /// </summary>
        void CheckChange()
        {
            //一个一个获取区域
            HalconDotNet.HRegion processRegion = new HalconDotNet.HRegion();
            processRegion.GenEmptyRegion();

            for (int i = 0; i < tvProcRegions.Nodes.Count; i++)
            {
                if (tvProcRegions.Nodes[i].Checked && SegRegions.CountObj() > i)
                {
                    // Node i maps to object i+1, since HALCON counts from 1.
                    processRegion = processRegion.ConcatObj(SegRegions.SelectObj(i + 1));
                }
            }
            // Empty regions are dropped.
            processRegion = processRegion.SelectShape("area", "and", 1, 99999999);
            // All components are shown first, then the checked ones filled on top without
            // clearing.
            _HWin.DispObj(SegRegions, true, false, true);
            if (ProcSubRegion != null)
            {
                _HWin.SetColor("magenta");
                _HWin.HWin.HalconWindow.DispObj(ProcSubRegion);
                _HWin.HWin.HalconWindow.SetColored(12);
            }
            if (processRegion.CountObj() > 0)
            {
                // A copy is kept as the input for 更改所选区域.
                PreRegion = processRegion.Clone();
                bnProcSeleRegion.Enabled = true;
                _HWin.DispObj(processRegion, false, true, true);
                if (ProcSubRegion != null)
                {
                    _HWin.SetColor("magenta");
                    _HWin.HWin.HalconWindow.DispObj(ProcSubRegion);
                    _HWin.HWin.HalconWindow.SetColored(12);
                }

                bnSaveRegion.Enabled = true;
            }
            else
            {
                bnProcSeleRegion.Enabled = false;
                bnSaveRegion.Enabled = false;
            }
        }

        /// <summary>
        /// 处理分割后选择的区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnProcSeleRegion_Click(object sender, EventArgs e)
        {
            if (PreRegion != null)  //如果区域存在才进行形变处理
            {
                // A copy is processed, so PreRegion stays available for another try with other
                // settings.
                NewSegRegions = PreRegion.Clone();
                ProcRegion(ref NewSegRegions);
                SortSegRegionsByArea(ref NewSegRegions);
                Areas = NewSegRegions.AreaCenter(out Rows, out Cols);
                if (Areas.TupleLength() > 0)
                {
                    bnAddPreRegion.Enabled = true;  //如果没有任何区域，不可添加
                    // The result is shown in the SetColor colour rather than the 12 colours.
                    _HWin.DispObj(NewSegRegions, true, false, false);
                    if (ProcSubRegion != null)
                    {
                        _HWin.SetColor("magenta");
                        _HWin.HWin.HalconWindow.DispObj(ProcSubRegion);
                        _HWin.HWin.HalconWindow.SetColored(12);
                    }


                }
            }
        }

        /// <summary>
        /// 区域处理通用过程
        /// </summary>
        /// <param name="region"></param>
        private void ProcRegion(ref HalconDotNet.HRegion region)
        {
            //区域处理
            if (ckSmooth.Checked)  //平滑
            {
                // The steps run in a fixed order: smooth, fill, dilate, erode, subtract the mask,
                // split. Smoothing is a closing and then an opening with the same radius.
                HalconDotNet.HRegion polishReg = region.ClosingCircle(txtSmooth.DoubleValue).OpeningCircle(txtSmooth.DoubleValue);
                // The reverse option keeps the pixels of the region that the smoothed one lacks.
                if (ckSMReverse.Checked)
                {
                    region = region.Difference(polishReg);  //平滑取反
                }
                else
                {
                    region = polishReg;
                }

            }
            if (ckFIll.Checked)  //区域填充全部
            {
                HalconDotNet.HRegion filledReg = region.FillUp();
                if (ckFillReverse.Checked)  //区域填充全部取反
                {
                    // The reverse option leaves only the holes.
                    region = filledReg.Difference(region);  //简单取反
                }
                else
                {
                    region = filledReg;
                }
            }
            else if (ckFillArea.Checked)  //区域填充面积
            {
                // Fill-all takes precedence over this. Holes of 1 to txtFill pixels are filled;
                // with 10, holes up to 10 pixels close.
                region = region.FillUpShape("area", 1,  txtFill.DoubleValue);
            }

            if (ckDila.Checked)//区域膨胀
            {
                // The region grows by a txtDila × txtDila square, so 5 grows it about 2 pixels on
                // each side. The reverse option keeps only the added ring.
                HalconDotNet.HRegion dilaReg = region.DilationRectangle1(txtDila.IntValue, txtDila.IntValue);
                if (ckDilaReverse.Checked)  //膨胀外部取反
                {
                    region = dilaReg.Difference(region);  //简单取反
                }
                else
                {
                    region = dilaReg;
                }
            }
            if (ckEroOuter.Checked)  //收缩
            {
                // Eroding the filled shape keeps the holes from eating outward into the region.
                HalconDotNet.HRegion fillRegion = region.FillUp();   //进行收缩前先做区域填充
                HalconDotNet.HRegion erodeRegion = fillRegion.ErosionCircle(txtEroOuter.DoubleValue); //外部收缩
                // The holes are cut back out afterwards. The reverse option keeps only the border
                // band removed by the erosion.
                HalconDotNet.HRegion erodeDiffRegion = fillRegion.Difference(region);  //用于内收缩取反
                if (ckEroReverse.Checked)
                {
                    region = fillRegion.Difference(erodeRegion);  //外部取反
                }
                else
                {
                    if (ckEroInner.Checked)
                    {
                        // Growing the holes before subtracting them shrinks the material around
                        // each hole as well.
                        HalconDotNet.HRegion erodeInnerDiffRegion = erodeDiffRegion.DilationCircle(txtEroInner.DoubleValue);//内部收缩,必须分两步
                        region = erodeRegion.Difference(erodeInnerDiffRegion);
                    }
                    else
                    {
                        region = erodeRegion.Difference(erodeDiffRegion);
                    }

                }
            }
            else  //当收缩气泡不选择时，只做内收缩
            {
                // Without the outer erosion, only the inner one can apply. With neither checked
                // the region is unchanged.
                HalconDotNet.HRegion fillRegion = region.FillUp();   //进行收缩前先做区域填充
                HalconDotNet.HRegion erodeDiffRegion = fillRegion.Difference(region);  //用于内收缩取反
                if (ckEroInner.Checked)
                {
                    HalconDotNet.HRegion erodeInnerDiffRegion = erodeDiffRegion.DilationCircle(txtEroInner.DoubleValue);//内部收缩,必须分两步
                    region = fillRegion.Difference(erodeInnerDiffRegion);
                }
            }
            // The mask is subtracted last, so no earlier step can grow into it.
            if (ProcSubRegion != null && ProcSubRegion.IsInitialized())  //扣除减区域
            {
                region = region.Difference(ProcSubRegion);
            }


            region = region.Connection();
            region = region.SelectShape("area", "and", 1, 999999999);
        }
        /// <summary>
        /// 添加扣除后的区域集合，保证扣除区域后再添加，其实变化的区域只有选中的几个
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnAddPreRegion_Click(object sender, EventArgs e)
        {
            //显示分割出来的区域   
            SegRegions = NewSegRegions.Clone();
            // SegRegions now holds the processed regions. Rows, Cols and Areas came from the same
            // sorted result in bnProcSeleRegion_Click.
            tvProcRegions.Nodes.Clear();
            Checks.Clear();
            for (int i = 1; i <= Rows.TupleLength(); i++)
            {
                // Node text is "row,col,area" truncated to whole numbers; a centre row of 120.6
                // shows as 120.
                int rowint = (int)Rows[i - 1].D;
                int colint = (int)Cols[i - 1].D;
                int areaint = (int)Areas[i - 1].D;
                tvProcRegions.Nodes.Add(rowint + "," + colint + "," + areaint);
                Checks.Add(false);
            }
        }

        private void bnAddProcRegions_Click(object sender, EventArgs e)
        {
            //显示分割出来的区域 
            tvProcRegions.Nodes.Clear();
            Checks.Clear();
            // This uses Rows, Cols and Areas from the last step that changed SegRegions.
            for (int i = 1; i <= Rows.TupleLength(); i++)
            {
                int rowint = (int)Rows[i - 1].D;
                int colint = (int)Cols[i - 1].D;
                int areaint = (int)Areas[i - 1].D;
                tvProcRegions.Nodes.Add(rowint + "," + colint + "," + areaint);
                Checks.Add(false);
            }
        }

        private void bnSaveRegion_Click(object sender, EventArgs e)
        {
            if (tvRegions.SelectedNode == null)
            {
                AppUtil.ShowErrorTip("未选择区域节点！");
                return;
            }

            ProductInfo currProduct = CurrProduct;
            // The file name uses the ID of the region at the selected node's position.
            int id = currProduct.DieRegionInfos[CurDie][tvRegions.SelectedNode.Index].ID;
            string outFileName = Path.Combine(modelPath, $"region_{id}.tif");
            if (File.Exists(outFileName))
            {
                if (!AppUtil.ShowAskBox("区域已存在，是否覆盖？")) return;
            }
            HalconDotNet.HRegion processRegion = new HalconDotNet.HRegion();
            processRegion.GenEmptyRegion();

            for (int i = 0; i < tvProcRegions.Nodes.Count; i++)
            {
                if (tvProcRegions.Nodes[i].Checked && SegRegions.CountObj() > i)
                {
                    processRegion = processRegion.ConcatObj(SegRegions.SelectObj(i + 1));
                }
            }
            processRegion = processRegion.SelectShape("area", "and", 1, 99999999);
            _HWin.DispObj(SegRegions, true, false,false);
            if (ProcSubRegion != null)
            {
                _HWin.SetColor("magenta");
                _HWin.HWin.HalconWindow.DispObj(ProcSubRegion);
                _HWin.HWin.HalconWindow.SetColored(12);
            }
            if (processRegion.CountObj() > 0)
            {
                // The checked components are merged into one region before writing.
                processRegion = processRegion.Union1();
                processRegion.WriteRegion(outFileName);
                AppUtil.ShowInfoBox("区域保存成功！检测工具重新初始化...");
                InitRegion();
                // The inspection tool is rebuilt so it reads the new region files.
                AppStatus.Instance.InspectToolPro.Dispose();
                // siteNum is one less than the die's position count.
                int siteNum = CurrProduct.DiePositions[CurDie].Count - 1;
                string error = "";
                bool bInit = AppStatus.Instance.InspectToolPro.Init(materialID, siteNum,out error);
                if (!bInit)
                {
                    AppUtil.ShowErrorBox(error);
                }
                else
                {
                    AppUtil.ShowInfoTip(error);

                }


            }
        }

        /// <summary>
        /// 设置橡皮擦大小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void bnReduce_Click(object sender, EventArgs e)
        {
            bnReduce.Enabled = false;
            // The radius is read when the mode starts, so later edits apply next time.
            _HWin.ReduceRadius = txtReduceCircleRadius.DoubleValue;
            _HWin.IsReducing = true;
            // Panning stays off after the eraser ends. Of the handlers here, only
            // bnDrawRegion_Click turns it back on.
            _HWin.CanMove = false;
            if (ProcSubRegion != null)
            {
                _HWin.SetColor("magenta");
                _HWin.HWin.HalconWindow.DispObj(ProcSubRegion);
                _HWin.HWin.HalconWindow.SetColored(12);
            }
        }

        /// <summary>
        /// 画笔设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnPaint_Click(object sender, EventArgs e)
        {
            bnPaint.Enabled = false;  //在画笔界面，此处应该相应Mouse Up
            _HWin.CanPaint = true;
            _HWin.PaintRadius = txtPaintRadius.DoubleValue;
            // The brush handler ignores a null SegRegions, so an empty one is created here.
            if (SegRegions == null)
            {
                SegRegions = new HalconDotNet.HRegion();
                SegRegions.GenEmptyRegion();
            }
            if (ProcSubRegion != null)
            {
                _HWin.SetColor("magenta");
                _HWin.HWin.HalconWindow.DispObj(ProcSubRegion);
                _HWin.HWin.HalconWindow.SetColored(12);
            }
            
        }



        private void bnRead_Click(object sender, EventArgs e)
        {
            if (tvRegions.SelectedNode == null)
            {
                AppUtil.ShowErrorTip("未选择区域节点！");
                return;
            }
            var id = CurrProduct.DieRegionInfos[CurDie][tvRegions.SelectedNode.Index].ID;
            var currFile = Path.Combine(modelPath, $"region_{id}.tif");
            if (File.Exists(currFile))
            {
                SegRegions = new HalconDotNet.HRegion();
                SegRegions.ReadRegion(currFile);
                _HWin.DispObj(SegRegions, true, false, true);
                if (ProcSubRegion != null)
                {
                    _HWin.SetColor("magenta");
                    _HWin.HWin.HalconWindow.DispObj(ProcSubRegion);
                    _HWin.HWin.HalconWindow.SetColored(12);
                }
                AppUtil.ShowInfoBox("读取当前区域成功，可在此基础上继续修改");
                // Sorting makes list indices follow descending area before the list is built.
                SortSegRegionsByArea(ref SegRegions);
                Areas = SegRegions.AreaCenter(out Rows, out Cols);
                bnAddProcRegions.Enabled = true;
            }
            else
            {
                AppUtil.ShowErrorBox("区域文件不存在，请先用其他方式保存");
            }
        }
        /// <summary>
        /// 任意区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnAnyRegion_Click(object sender, EventArgs e)
        {
            bnAnyRegion.Enabled = false;
            // Adding to the list is blocked until the polygon is closed.
            bnAddProcRegions.Enabled = false;
            _HWin.DrawAnyRegion = true;
        }
        /// <summary>
        /// 魔术点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnMagic_Click(object sender, EventArgs e)
        {
            _HWin.IsMagic = true;
            this.Cursor = Cursors.Hand;
            bnMagic.Enabled = false;
            // The new SegRegions is uninitialized; OnMagicDown either replaces it or, with Ctrl,
            // starts it empty.
            SegRegions?.Dispose();
            SegRegions = new HalconDotNet.HRegion();
        }

        /// <summary>
        /// 区域绘制完成
        /// </summary>
        /// <param name="drawROI"></param>
        void OnDrawMouseUp(HalconDotNet.HRegion drawROI)
        {
            // The region is cloned and the original disposed. Clearing DrawROI lets the next left
            // drag pan or select again.
            addsubRegion = drawROI.Clone();
            _HWin.DispObj(addsubRegion, false, false, true);
            drawROI.Dispose();
            _HWin.DrawROI = null;  //还原画笔
        }
        /// <summary>
        /// 画区域按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnDrawRegion_Click(object sender, EventArgs e)
        {
            bnDrawRegion.Enabled = false;
            this._HWin.HWin.Cursor = System.Windows.Forms.Cursors.Cross;
            _HWin.CanMove = false;
            try
            {
                _HWin.HWin.HalconWindow.SetColor("yellow");
                if (rdRect.Checked)  //如果画方形区域
                {
                    // DrawingHandleEvent brackets each blocking HALCON draw call with true and
                    // false.
                    if (DrawingHandleEvent != null)
                        DrawingHandleEvent(true);
                    double rdRow1, rdCol1, rdRow2, rdCol2;
                    _HWin.HWin.HalconWindow.DrawRectangle1(out rdRow1, out rdCol1, out rdRow2, out rdCol2);
                    if (DrawingHandleEvent != null)
                        DrawingHandleEvent(false);
                    // Only a top row above 0 counts as drawn. Otherwise the shape is cleared and
                    // Add/Sub refuse to run.
                    if (rdRow1 > 0)
                    {
                        addsubRegion?.Dispose();
                        addsubRegion = new HalconDotNet.HRegion();
                        addsubRegion.GenEmptyRegion();
                        addsubRegion.GenRectangle1(rdRow1+1, rdCol1+1, rdRow2, rdCol2);
                    }
                    else
                    {
                        addsubRegion?.Dispose();
                        addsubRegion = null;
                    }
                }
                else if (rdCircle.Checked)
                {
                    if (DrawingHandleEvent != null)
                        DrawingHandleEvent(true);
                    double rdRow, rdCol, rdR;
                    _HWin.HWin.HalconWindow.DrawCircle(out rdRow, out rdCol, out rdR);
                    if (DrawingHandleEvent != null)
                        DrawingHandleEvent(false);
                    if (rdRow > 0)
                    {
                        addsubRegion?.Dispose();
                        addsubRegion = new HalconDotNet.HRegion();
                        addsubRegion.GenEmptyRegion();
                        addsubRegion.GenCircle(rdRow, rdCol, rdR);
                    }
                    else
                    {
                        addsubRegion?.Dispose();
                        addsubRegion = null;
                    }
                }
                else if (rdLine.Checked)
                {
                    if (DrawingHandleEvent != null)
                        DrawingHandleEvent(true);
                    double row1, col1, row2, col2;
                    _HWin.HWin.HalconWindow.DrawLine(out row1, out col1, out row2, out col2);
                    if (DrawingHandleEvent != null)
                        DrawingHandleEvent(false);
                    if (row1 > 0)
                    {
                        addsubRegion?.Dispose();
                        addsubRegion = new HalconDotNet.HRegion();
                        addsubRegion.GenEmptyRegion();
                        addsubRegion.GenRegionLine(row1, col1, row2, col2);
                    }
                    else
                    {
                        addsubRegion?.Dispose();
                        addsubRegion = null;
                    }
                }
                else if (rdRect2.Checked)
                {
                    if (DrawingHandleEvent != null)
                        DrawingHandleEvent(true);
                    double rdRow, rdCol, Phi, rdLength1, rdLength2;
                    _HWin.HWin.HalconWindow.DrawRectangle2(out rdRow, out rdCol, out Phi, out rdLength1, out rdLength2);
                    if (DrawingHandleEvent != null)
                        DrawingHandleEvent(false);
                    if (rdRow > 0)
                    {
                        addsubRegion?.Dispose();
                        addsubRegion = new HalconDotNet.HRegion();
                        addsubRegion.GenEmptyRegion();
                        addsubRegion.GenRectangle2(rdRow, rdCol, Phi, rdLength1, rdLength2);
                    }
                    else
                    {
                        addsubRegion?.Dispose();
                        addsubRegion = null;
                    }
                }
                else if (rdEllipse.Checked)
                {
                    if (DrawingHandleEvent != null)
                        DrawingHandleEvent(true);
                    double rdRow, rdCol, Phi, rdR1, rdR2;
                    _HWin.HWin.HalconWindow.DrawEllipse(out rdRow, out rdCol, out Phi, out rdR1, out rdR2);
                    if (DrawingHandleEvent != null)
                        DrawingHandleEvent(false);
                    if (rdRow > 0)
                    {
                        addsubRegion?.Dispose();
                        addsubRegion = new HalconDotNet.HRegion();
                        addsubRegion.GenEmptyRegion();
                        addsubRegion.GenEllipse(rdRow, rdCol, Phi, rdR1, rdR2);
                    }
                    else
                    {
                        addsubRegion?.Dispose();
                        addsubRegion = null;
                    }
                }
                // The shape is added without clearing. A null shape is not stored and causes no
                // redraw.
                _HWin.DispObj(addsubRegion, false, false, false);
                _HWin.CanMove = true;
                if (ProcSubRegion != null)
                {
                    _HWin.SetColor("magenta");
                    _HWin.HWin.HalconWindow.DispObj(ProcSubRegion);
                    _HWin.HWin.HalconWindow.SetColored(12);
                }
                _HWin.HWin.HalconWindow.SetColored(12);
            }
            catch (Exception) { }
            // Any exception from the draw calls is dropped, and these lines always restore the
            // cursor and the button.
            this._HWin.HWin.Cursor = System.Windows.Forms.Cursors.Default;
            bnDrawRegion.Enabled = true;
                
        }
  

        #endregion

        /// <summary>
        /// Reorders the objects by descending area. Example: areas [30, 500, 120] give sort index
        /// [0,2,1], reversed to [1,2,0], plus 1 gives [2,3,1], which orders them 500, 120, 30.
        /// </summary>
        void SortSegRegionsByArea(ref HalconDotNet.HRegion segRegions)
        {
            if (segRegions == null || !segRegions.IsInitialized()) return;

            HalconDotNet.HTuple rowsTuple, colsTuple;
            HalconDotNet.HTuple areaTuple = segRegions.AreaCenter(out rowsTuple, out colsTuple);

            // Get indices that would sort areaTuple in ascending order
            HalconDotNet.HTuple sortedIndicesAscending = areaTuple.TupleSortIndex();

            // Reverse the indices to sort in descending order
            HalconDotNet.HTuple sortedIndicesDescending = sortedIndicesAscending.TupleInverse();

            // HALCON object indices start at 1.
            HalconDotNet.HTuple objIndicesDescending = sortedIndicesDescending.TupleAdd(1);

            // Use the sorted indices to rearrange segRegions
            segRegions = segRegions.SelectObj(objIndicesDescending);
        }


        /// <summary>
        /// 添加区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnAdd_Click(object sender, EventArgs e)
        {
            if (addsubRegion == null)
            {
                AppUtil.ShowErrorTip("所画区域为空，不可添加");
                return;
            }
            if (SegRegions == null || !SegRegions.IsInitialized())
            {
                SegRegions = new HalconDotNet.HRegion();
                SegRegions.GenEmptyRegion();
            }
            // Merging and then splitting lets the drawn shape join the pieces it overlaps.
            SegRegions = SegRegions.Union2(addsubRegion).Union1().Connection();
            SortSegRegionsByArea(ref SegRegions);
            Areas = SegRegions.AreaCenter(out Rows, out Cols);
            if (Areas.TupleLength() > 0)
            {
                bnAddProcRegions.Enabled = true;
            }
            _HWin.DispObj(SegRegions, true, false, true);
            if (ProcSubRegion != null)
            {
                _HWin.SetColor("magenta");
                _HWin.HWin.HalconWindow.DispObj(ProcSubRegion);
                _HWin.HWin.HalconWindow.SetColored(12);
            }
            AppUtil.ShowSuccessTip("添加成功!");
        }
        /// <summary>
        /// 扣除区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnSub_Click(object sender, EventArgs e)
        {
            if (addsubRegion == null)
            {
                AppUtil.ShowErrorTip("所画区域为空，不可扣除");
                return;
            }
            if (SegRegions == null)
            {
                AppUtil.ShowErrorTip("更改区域为空，不可扣除");
                return;
            }

            // Subtracting can split a component, and Connection lists the parts separately.
            SegRegions = SegRegions.Difference(addsubRegion).Connection();
            SortSegRegionsByArea(ref SegRegions);
            Areas = SegRegions.AreaCenter(out Rows, out Cols);
            if (Areas.TupleLength() > 0)
            {
                bnAddProcRegions.Enabled = true;
            }
            _HWin.DispObj(SegRegions, true, false, true);
            if (ProcSubRegion != null)
            {
                _HWin.SetColor("magenta");
                _HWin.HWin.HalconWindow.DispObj(ProcSubRegion);
                _HWin.HWin.HalconWindow.SetColored(12);
            }
            AppUtil.ShowSuccessTip("扣除成功!");
        }

        private void bnCalCenter_Click(object sender, EventArgs e)
        {
            try
            {
                
            }
            catch (Exception ex)
            {
                AppUtil.ShowErrorBox(ex.ToString());
            }
        }

        private void bnCheck_Click(object sender, EventArgs e)
        {
            AppUtil.ShowInfoTip("自检通过！");
        }

        /// <summary>
        /// 选中改变就显示现在区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ckShowMatchLocal_CheckedChanged(object sender, EventArgs e)
        {
            ShowMatchRegion();
        }

        void ShowMatchRegion()
        {
            
           
        }

        /// <summary>
        /// 选择矩形橡皮擦
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ckRect_CheckedChanged(object sender, EventArgs e)
        {
            // This changes only the outline. OnSubDown and OnReduceDown read ckRect themselves.
            _HWin.IsRect = ckRect.Checked;
        }
        /// <summary>
        /// 开始减法区域绘制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnReduceRegion_Click(object sender, EventArgs e)
        {
            try
            {
                _HWin.CanMove = false;
                bnReduceRegion.Enabled = false;
                _HWin.ReduceRadius = txtReduceCircleRadius.DoubleValue;
                if (ProcSubRegion != null)
                {
                    // The current mask is shown filled before masking starts.
                    _HWin.DispObj(ProcSubRegion, true, true, true);
                }
                _HWin.IsSubbing = true;
            }
            catch (Exception ex) { AppUtil.ShowErrorBox(ex.Message); }
        }
        /// <summary>
        /// 清除扣除的小圆区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnClearSub_Click(object sender, EventArgs e)
        {
                // After clearing, later segmentations no longer subtract a mask.
                ProcSubRegion?.Dispose();
                ProcSubRegion = null;
        }
        /// <summary>
        /// 区域属性窗口的相关属性已更改
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void proGrid1_PropertyValueChanged_1(object s, PropertyValueChangedEventArgs e)
        {
            if (CurrProduct != null)
            {
                // This only changes the configuration in memory; 保存参数 writes it.
                CurrProduct.DieRegionInfos[CurDie][currRegionID] = (RegionInfo)proGrid1.SelectedObject;  //所有的赋给产品
                AppUtil.ShowInfoTip("参数暂存成功!");
            }
        }

        private void proGrid1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 删除选中的区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnDelete_Click(object sender, EventArgs e)
        {
            if (tvRegions.SelectedNode == null)
            {
                AppUtil.ShowErrorTip("未选中区域，请选中后操作");
                return;
            }
            int SelectedIndex = tvRegions.SelectedNode.Index;
            var regionInfo = CurrProduct.DieRegionInfos[CurDie][SelectedIndex];
            if (!AppUtil.ShowAskBox($"确定要删除区域:id={regionInfo.ID},name={regionInfo.RegionName}吗？继续操作将重新排列组合区域参数及文件,此操作不可逆...."))
            {
                return;
            }
            try
            {
                this.Cursor = Cursors.WaitCursor;
                List<RegionInfo> regionInfosCopy = new List<RegionInfo>();
                //copy后操作
                foreach (var d in CurrProduct.DieRegionInfos[CurDie])
                {
                    regionInfosCopy.Add(DeepCopyHelper.DeepCopyWithXmlSerializer(d));
                }
                //删除现场区域
                CurrProduct.DieRegionInfos[CurDie].RemoveAt(SelectedIndex);  //删除这个区域
                // The selection moves to the previous region, or to none when the first one was
                // deleted.
                currRegionID = SelectedIndex - 1;  //为后面选中做准备

                var filePath = Path.Combine(modelPath, $"region_{regionInfo.ID}.tif");
                // Renumbering assumes each ID equals its list position before the delete.
                if (File.Exists(filePath))  //删除文件
                {
                    File.Delete(filePath);
                }
                //后面的就要向前移动1位,因为是计数从0-i-1依次删除，所以只需将i-n个移动到i-n-1即可
                for (int i = 0; i < CurrProduct.DieRegionInfos[CurDie].Count; i++)
                {
                    // Example: IDs 0..3 with index 1 deleted. region_1.tif is removed, then
                    // region_2 becomes region_1 and region_3 becomes region_2. Going in ascending
                    // order frees each target name before the move.
                    if (i < SelectedIndex) continue;
                    var d = CurrProduct.DieRegionInfos[CurDie][i];
                    var filePath1 = Path.Combine(modelPath, $"region_{d.ID}.tif");
                    d.ID = i;  //顺序增一
                    var filePath2 = Path.Combine(modelPath, $"region_{d.ID}.tif");
                    if (File.Exists(filePath1))  //重命名
                    {
                        // File.Move throws when the target exists, so the order above matters.
                        File.Move(filePath1, filePath2);
                    }
                }
                // The files have already been renamed before the configuration is saved.
                if(AppCfg.Instance.SaveCfg(false))
                    InitRegion();  //从最新的读取
            }
            catch (Exception ex)
            {
                AppUtil.ShowErrorBox(ex.ToString());
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void uiButton1_Click(object sender, EventArgs e)
        {
            // Panning is turned off so the next left drag draws the chosen ROI, which then reaches
            // OnDrawMouseUp.
            _HWin.CanMove = false;
            if (rdRect.Checked)//如果画方形区域
            {
                ROIRectangle1 roiRectangle1 = new ROIRectangle1();
                _HWin.SetROI(roiRectangle1);
            }
            else if (rdCircle.Checked)
            {
                ROICircle roiCircle = new ROICircle();
                _HWin.SetROI(roiCircle);
            }
            else if (rdLine.Checked)
            {
                ROILine roiLine = new ROILine();
                _HWin.SetROI(roiLine);
            }
            else if (rdRect2.Checked)
            {
                ROIRectangle2 roiRectangle2 = new ROIRectangle2();
                _HWin.SetROI(roiRectangle2);
            }

        
        }

        private void proGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            AppUtil.ShowSuccessTip("参数暂存成功！");
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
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
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("节点2");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("节点3");
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("节点0", new System.Windows.Forms.TreeNode[] {
            treeNode5,
            treeNode6});
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("节点1");
            this.uiPanel1 = new Sunny.UI.UIPanel();
            this.tableLayoutAll = new System.Windows.Forms.TableLayoutPanel();
            this.pnUp = new Sunny.UI.UIPanel();
            this.cbDie = new Sunny.UI.UIComboBox();
            this.uiLabel2 = new Sunny.UI.UILabel();
            this.txtDila = new Sunny.UI.UITextBox();
            this.cbSpace = new Sunny.UI.UIComboBox();
            this.txtEroInner = new Sunny.UI.UITextBox();
            this.txtEroOuter = new Sunny.UI.UITextBox();
            this.uiLabel1 = new Sunny.UI.UILabel();
            this.bnImport = new Sunny.UI.UIButton();
            this.txtFill = new Sunny.UI.UITextBox();
            this.tvRegions = new Sunny.UI.UITreeView();
            this.txtSmooth = new Sunny.UI.UITextBox();
            this.bnSave = new Sunny.UI.UIButton();
            this.ckFillReverse = new Sunny.UI.UICheckBox();
            this.uiTabControl1 = new Sunny.UI.UITabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.rbSub = new Sunny.UI.UIRadioButton();
            this.rbAdd = new Sunny.UI.UIRadioButton();
            this.bnReduceRegion = new Sunny.UI.UIButton();
            this.bnRead = new Sunny.UI.UIButton();
            this.ckRect = new Sunny.UI.UICheckBox();
            this.txtPaintRadius = new Sunny.UI.UITextBox();
            this.bnPaint = new Sunny.UI.UIButton();
            this.txtReduceCircleRadius = new Sunny.UI.UITextBox();
            this.bnReduce = new Sunny.UI.UIButton();
            this.txtThreUp = new Sunny.UI.UIIntegerUpDown();
            this.txtThreDown = new Sunny.UI.UIIntegerUpDown();
            this.lblThreDown = new Sunny.UI.UILabel();
            this.lblThreUp = new Sunny.UI.UILabel();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.bnAnyRegion = new Sunny.UI.UIButton();
            this.txtSimilarity = new Sunny.UI.UITextBox();
            this.lblSimilarity = new Sunny.UI.UILabel();
            this.bnMagic = new Sunny.UI.UIButton();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.rdEllipse = new Sunny.UI.UIRadioButton();
            this.bnDrawManual = new Sunny.UI.UIButton();
            this.rdRect2 = new Sunny.UI.UIRadioButton();
            this.rdLine = new Sunny.UI.UIRadioButton();
            this.bnSub = new Sunny.UI.UISymbolButton();
            this.bnAdd = new Sunny.UI.UISymbolButton();
            this.rdCircle = new Sunny.UI.UIRadioButton();
            this.rdRect = new Sunny.UI.UIRadioButton();
            this.bnDrawRegion = new Sunny.UI.UIButton();
            this.ckSMReverse = new Sunny.UI.UICheckBox();
            this.bnAddPreRegion = new Sunny.UI.UIButton();
            this.ckDilaReverse = new Sunny.UI.UICheckBox();
            this.bnProcSeleRegion = new Sunny.UI.UIButton();
            this.ckEroReverse = new Sunny.UI.UICheckBox();
            this.bnRefresh = new Sunny.UI.UIButton();
            this.ckFIll = new Sunny.UI.UICheckBox();
            this.bnAddRegion = new Sunny.UI.UIButton();
            this.ckEroInner = new Sunny.UI.UICheckBox();
            this.bnDelete = new Sunny.UI.UIButton();
            this.bnSaveRegion = new Sunny.UI.UIButton();
            this.ckSmooth = new Sunny.UI.UICheckBox();
            this.ckEroOuter = new Sunny.UI.UICheckBox();
            this.bnAddProcRegions = new Sunny.UI.UIButton();
            this.ckDila = new Sunny.UI.UICheckBox();
            this.ckFillArea = new Sunny.UI.UICheckBox();
            this.tvProcRegions = new Sunny.UI.UITreeView();
            this.pnRight = new Sunny.UI.UIPanel();
            this.uiTabControl2 = new Sunny.UI.UITabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.proGrid1 = new System.Windows.Forms.PropertyGrid();
            this.tt = new Sunny.UI.UIToolTip(this.components);
            this.uiPanel1.SuspendLayout();
            this.tableLayoutAll.SuspendLayout();
            this.pnUp.SuspendLayout();
            this.txtEroInner.SuspendLayout();
            this.uiTabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.pnRight.SuspendLayout();
            this.uiTabControl2.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // uiPanel1
            // 
            this.uiPanel1.Controls.Add(this.tableLayoutAll);
            this.uiPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiPanel1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiPanel1.Location = new System.Drawing.Point(0, 0);
            this.uiPanel1.Margin = new System.Windows.Forms.Padding(5, 7, 5, 7);
            this.uiPanel1.MinimumSize = new System.Drawing.Size(1, 1);
            this.uiPanel1.Name = "uiPanel1";
            this.uiPanel1.Size = new System.Drawing.Size(1600, 1200);
            this.uiPanel1.TabIndex = 0;
            this.uiPanel1.Text = null;
            this.uiPanel1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.uiPanel1.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // tableLayoutAll
            // 
            this.tableLayoutAll.ColumnCount = 2;
            this.tableLayoutAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 427F));
            this.tableLayoutAll.Controls.Add(this.pnUp, 0, 0);
            this.tableLayoutAll.Controls.Add(this.tvProcRegions, 1, 0);
            this.tableLayoutAll.Controls.Add(this.pnRight, 1, 1);
            this.tableLayoutAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutAll.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutAll.Margin = new System.Windows.Forms.Padding(1);
            this.tableLayoutAll.Name = "tableLayoutAll";
            this.tableLayoutAll.RowCount = 2;
            this.tableLayoutAll.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 229F));
            this.tableLayoutAll.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutAll.Size = new System.Drawing.Size(1600, 1200);
            this.tableLayoutAll.TabIndex = 0;
            // 
            // pnUp
            // 
            this.pnUp.Controls.Add(this.cbDie);
            this.pnUp.Controls.Add(this.uiLabel2);
            this.pnUp.Controls.Add(this.txtDila);
            this.pnUp.Controls.Add(this.cbSpace);
            this.pnUp.Controls.Add(this.txtEroInner);
            this.pnUp.Controls.Add(this.uiLabel1);
            this.pnUp.Controls.Add(this.bnImport);
            this.pnUp.Controls.Add(this.txtFill);
            this.pnUp.Controls.Add(this.tvRegions);
            this.pnUp.Controls.Add(this.txtSmooth);
            this.pnUp.Controls.Add(this.bnSave);
            this.pnUp.Controls.Add(this.ckFillReverse);
            this.pnUp.Controls.Add(this.uiTabControl1);
            this.pnUp.Controls.Add(this.ckSMReverse);
            this.pnUp.Controls.Add(this.bnAddPreRegion);
            this.pnUp.Controls.Add(this.ckDilaReverse);
            this.pnUp.Controls.Add(this.bnProcSeleRegion);
            this.pnUp.Controls.Add(this.ckEroReverse);
            this.pnUp.Controls.Add(this.bnRefresh);
            this.pnUp.Controls.Add(this.ckFIll);
            this.pnUp.Controls.Add(this.bnAddRegion);
            this.pnUp.Controls.Add(this.ckEroInner);
            this.pnUp.Controls.Add(this.bnDelete);
            this.pnUp.Controls.Add(this.bnSaveRegion);
            this.pnUp.Controls.Add(this.ckSmooth);
            this.pnUp.Controls.Add(this.ckEroOuter);
            this.pnUp.Controls.Add(this.bnAddProcRegions);
            this.pnUp.Controls.Add(this.ckDila);
            this.pnUp.Controls.Add(this.ckFillArea);
            this.pnUp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnUp.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.pnUp.Location = new System.Drawing.Point(1, 1);
            this.pnUp.Margin = new System.Windows.Forms.Padding(1);
            this.pnUp.MinimumSize = new System.Drawing.Size(1, 1);
            this.pnUp.Name = "pnUp";
            this.pnUp.Size = new System.Drawing.Size(1171, 227);
            this.pnUp.TabIndex = 0;
            this.pnUp.Text = null;
            this.pnUp.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.pnUp.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // cbDie
            // 
            this.cbDie.DataSource = null;
            this.cbDie.DropDownStyle = Sunny.UI.UIDropDownStyle.DropDownList;
            this.cbDie.FillColor = System.Drawing.Color.White;
            this.cbDie.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbDie.Location = new System.Drawing.Point(87, 70);
            this.cbDie.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cbDie.MinimumSize = new System.Drawing.Size(63, 0);
            this.cbDie.Name = "cbDie";
            this.cbDie.Padding = new System.Windows.Forms.Padding(0, 0, 30, 2);
            this.cbDie.Size = new System.Drawing.Size(63, 28);
            this.cbDie.TabIndex = 115;
            this.cbDie.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.cbDie.Watermark = "";
            this.cbDie.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // uiLabel2
            // 
            this.uiLabel2.AutoSize = true;
            this.uiLabel2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiLabel2.Location = new System.Drawing.Point(4, 72);
            this.uiLabel2.Name = "uiLabel2";
            this.uiLabel2.Size = new System.Drawing.Size(93, 21);
            this.uiLabel2.TabIndex = 114;
            this.uiLabel2.Text = "DieIndex：";
            this.uiLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.uiLabel2.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // txtDila
            // 
            this.txtDila.ButtonSymbol = 61761;
            this.txtDila.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtDila.DoubleValue = 1D;
            this.txtDila.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtDila.IntValue = 1;
            this.txtDila.Location = new System.Drawing.Point(1082, 69);
            this.txtDila.Margin = new System.Windows.Forms.Padding(1);
            this.txtDila.MinimumSize = new System.Drawing.Size(1, 1);
            this.txtDila.Name = "txtDila";
            this.txtDila.Padding = new System.Windows.Forms.Padding(5);
            this.txtDila.ShowText = false;
            this.txtDila.Size = new System.Drawing.Size(37, 30);
            this.txtDila.TabIndex = 47;
            this.txtDila.Text = "1";
            this.txtDila.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtDila.Type = Sunny.UI.UITextBox.UIEditType.Integer;
            this.txtDila.Watermark = "";
            this.txtDila.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // cbSpace
            // 
            this.cbSpace.DataSource = null;
            this.cbSpace.DropDownStyle = Sunny.UI.UIDropDownStyle.DropDownList;
            this.cbSpace.FillColor = System.Drawing.Color.White;
            this.cbSpace.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbSpace.Location = new System.Drawing.Point(499, 116);
            this.cbSpace.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cbSpace.MinimumSize = new System.Drawing.Size(63, 0);
            this.cbSpace.Name = "cbSpace";
            this.cbSpace.Padding = new System.Windows.Forms.Padding(0, 0, 30, 2);
            this.cbSpace.Size = new System.Drawing.Size(63, 28);
            this.cbSpace.TabIndex = 113;
            this.cbSpace.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.cbSpace.Watermark = "";
            this.cbSpace.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.cbSpace.SelectedIndexChanged += new System.EventHandler(this.cbSpace_SelectedIndexChanged);
            // 
            // txtEroInner
            // 
            this.txtEroInner.ButtonSymbol = 61761;
            this.txtEroInner.Controls.Add(this.txtEroOuter);
            this.txtEroInner.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtEroInner.DoubleValue = 1D;
            this.txtEroInner.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtEroInner.IntValue = 1;
            this.txtEroInner.Location = new System.Drawing.Point(964, 152);
            this.txtEroInner.Margin = new System.Windows.Forms.Padding(1);
            this.txtEroInner.MinimumSize = new System.Drawing.Size(1, 1);
            this.txtEroInner.Name = "txtEroInner";
            this.txtEroInner.Padding = new System.Windows.Forms.Padding(5);
            this.txtEroInner.ShowText = false;
            this.txtEroInner.Size = new System.Drawing.Size(34, 30);
            this.txtEroInner.TabIndex = 53;
            this.txtEroInner.Text = "1";
            this.txtEroInner.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtEroInner.Type = Sunny.UI.UITextBox.UIEditType.Integer;
            this.txtEroInner.Watermark = "";
            this.txtEroInner.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // txtEroOuter
            // 
            this.txtEroOuter.ButtonSymbol = 61761;
            this.txtEroOuter.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtEroOuter.DoubleValue = 1D;
            this.txtEroOuter.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtEroOuter.IntValue = 1;
            this.txtEroOuter.Location = new System.Drawing.Point(0, 30);
            this.txtEroOuter.Margin = new System.Windows.Forms.Padding(1);
            this.txtEroOuter.MinimumSize = new System.Drawing.Size(1, 1);
            this.txtEroOuter.Name = "txtEroOuter";
            this.txtEroOuter.Padding = new System.Windows.Forms.Padding(5);
            this.txtEroOuter.ShowText = false;
            this.txtEroOuter.Size = new System.Drawing.Size(60, 29);
            this.txtEroOuter.TabIndex = 48;
            this.txtEroOuter.Text = "1";
            this.txtEroOuter.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtEroOuter.Type = Sunny.UI.UITextBox.UIEditType.Integer;
            this.txtEroOuter.Watermark = "";
            this.txtEroOuter.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // uiLabel1
            // 
            this.uiLabel1.AutoSize = true;
            this.uiLabel1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiLabel1.Location = new System.Drawing.Point(448, 119);
            this.uiLabel1.Name = "uiLabel1";
            this.uiLabel1.Size = new System.Drawing.Size(58, 21);
            this.uiLabel1.TabIndex = 108;
            this.uiLabel1.Text = "空间：";
            this.uiLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.uiLabel1.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnImport
            // 
            this.bnImport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnImport.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnImport.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnImport.Location = new System.Drawing.Point(9, 11);
            this.bnImport.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnImport.Name = "bnImport";
            this.bnImport.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnImport.ShowFocusLine = true;
            this.bnImport.Size = new System.Drawing.Size(141, 43);
            this.bnImport.Style = Sunny.UI.UIStyle.Custom;
            this.bnImport.StyleCustomMode = true;
            this.bnImport.TabIndex = 64;
            this.bnImport.Text = "导入模板图片";
            this.bnImport.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnImport.Click += new System.EventHandler(this.bnImport_Click);
            // 
            // txtFill
            // 
            this.txtFill.ButtonSymbol = 61761;
            this.txtFill.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtFill.DoubleValue = 10D;
            this.txtFill.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtFill.IntValue = 10;
            this.txtFill.Location = new System.Drawing.Point(959, 65);
            this.txtFill.Margin = new System.Windows.Forms.Padding(1);
            this.txtFill.MinimumSize = new System.Drawing.Size(1, 1);
            this.txtFill.Name = "txtFill";
            this.txtFill.Padding = new System.Windows.Forms.Padding(5);
            this.txtFill.ShowText = false;
            this.txtFill.Size = new System.Drawing.Size(37, 31);
            this.txtFill.TabIndex = 49;
            this.txtFill.Text = "10";
            this.txtFill.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtFill.Type = Sunny.UI.UITextBox.UIEditType.Integer;
            this.txtFill.Watermark = "";
            this.txtFill.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // tvRegions
            // 
            this.tvRegions.BackColor = System.Drawing.Color.White;
            this.tvRegions.CheckBoxes = true;
            this.tvRegions.FillColor = System.Drawing.Color.White;
            this.tvRegions.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.tvRegions.LineColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.tvRegions.Location = new System.Drawing.Point(158, 7);
            this.tvRegions.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tvRegions.MinimumSize = new System.Drawing.Size(1, 1);
            this.tvRegions.Name = "tvRegions";
            treeNode1.Name = "节点2";
            treeNode1.Text = "节点2";
            treeNode2.Name = "节点3";
            treeNode2.Text = "节点3";
            treeNode3.Name = "节点0";
            treeNode3.Text = "节点0";
            treeNode4.Name = "节点1";
            treeNode4.Text = "节点1";
            this.tvRegions.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode3,
            treeNode4});
            this.tvRegions.Radius = 1;
            this.tvRegions.ShowLines = true;
            this.tvRegions.ShowText = false;
            this.tvRegions.Size = new System.Drawing.Size(280, 212);
            this.tvRegions.TabIndex = 63;
            this.tvRegions.Text = null;
            this.tvRegions.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.tvRegions.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.tvRegions.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvRegions_AfterSelect);
            // 
            // txtSmooth
            // 
            this.txtSmooth.ButtonSymbol = 61761;
            this.txtSmooth.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtSmooth.DoubleValue = 1D;
            this.txtSmooth.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtSmooth.IntValue = 1;
            this.txtSmooth.Location = new System.Drawing.Point(927, 7);
            this.txtSmooth.Margin = new System.Windows.Forms.Padding(1);
            this.txtSmooth.MinimumSize = new System.Drawing.Size(1, 1);
            this.txtSmooth.Name = "txtSmooth";
            this.txtSmooth.Padding = new System.Windows.Forms.Padding(5);
            this.txtSmooth.ShowText = false;
            this.txtSmooth.Size = new System.Drawing.Size(37, 29);
            this.txtSmooth.TabIndex = 46;
            this.txtSmooth.Text = "1";
            this.txtSmooth.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtSmooth.Type = Sunny.UI.UITextBox.UIEditType.Integer;
            this.txtSmooth.Watermark = "";
            this.txtSmooth.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnSave
            // 
            this.bnSave.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnSave.FillColor = System.Drawing.Color.FromArgb(220, 155, 40);
            this.bnSave.FillColor2 = System.Drawing.Color.FromArgb(220, 155, 40);
            this.bnSave.FillHoverColor = System.Drawing.Color.FromArgb(227, 175, 83);
            this.bnSave.FillPressColor = System.Drawing.Color.FromArgb(176, 124, 32);
            this.bnSave.FillSelectedColor = System.Drawing.Color.FromArgb(176, 124, 32);
            this.bnSave.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnSave.Location = new System.Drawing.Point(4, 168);
            this.bnSave.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnSave.Name = "bnSave";
            this.bnSave.RectColor = System.Drawing.Color.FromArgb(220, 155, 40);
            this.bnSave.RectHoverColor = System.Drawing.Color.FromArgb(227, 175, 83);
            this.bnSave.RectPressColor = System.Drawing.Color.FromArgb(176, 124, 32);
            this.bnSave.RectSelectedColor = System.Drawing.Color.FromArgb(176, 124, 32);
            this.bnSave.ShowFocusLine = true;
            this.bnSave.Size = new System.Drawing.Size(146, 43);
            this.bnSave.Style = Sunny.UI.UIStyle.Orange;
            this.bnSave.StyleCustomMode = true;
            this.bnSave.TabIndex = 62;
            this.bnSave.Text = "保存参数";
            this.bnSave.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnSave.Click += new System.EventHandler(this.bnSave_Click);
            // 
            // ckFillReverse
            // 
            this.ckFillReverse.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ckFillReverse.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ckFillReverse.Location = new System.Drawing.Point(863, 36);
            this.ckFillReverse.MinimumSize = new System.Drawing.Size(1, 1);
            this.ckFillReverse.Name = "ckFillReverse";
            this.ckFillReverse.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.ckFillReverse.Size = new System.Drawing.Size(101, 29);
            this.ckFillReverse.TabIndex = 58;
            this.ckFillReverse.Text = "填充取反";
            this.ckFillReverse.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // uiTabControl1
            // 
            this.uiTabControl1.Controls.Add(this.tabPage1);
            this.uiTabControl1.Controls.Add(this.tabPage3);
            this.uiTabControl1.Controls.Add(this.tabPage7);
            this.uiTabControl1.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.uiTabControl1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiTabControl1.Frame = null;
            this.uiTabControl1.ItemSize = new System.Drawing.Size(60, 40);
            this.uiTabControl1.Location = new System.Drawing.Point(569, 7);
            this.uiTabControl1.MainPage = "";
            this.uiTabControl1.Margin = new System.Windows.Forms.Padding(1);
            this.uiTabControl1.MenuStyle = Sunny.UI.UIMenuStyle.Custom;
            this.uiTabControl1.Name = "uiTabControl1";
            this.uiTabControl1.SelectedIndex = 0;
            this.uiTabControl1.Size = new System.Drawing.Size(290, 221);
            this.uiTabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.uiTabControl1.TabIndex = 61;
            this.uiTabControl1.TabUnSelectedForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.uiTabControl1.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.rbSub);
            this.tabPage1.Controls.Add(this.rbAdd);
            this.tabPage1.Controls.Add(this.bnReduceRegion);
            this.tabPage1.Controls.Add(this.bnRead);
            this.tabPage1.Controls.Add(this.ckRect);
            this.tabPage1.Controls.Add(this.txtPaintRadius);
            this.tabPage1.Controls.Add(this.bnPaint);
            this.tabPage1.Controls.Add(this.txtReduceCircleRadius);
            this.tabPage1.Controls.Add(this.bnReduce);
            this.tabPage1.Controls.Add(this.txtThreUp);
            this.tabPage1.Controls.Add(this.txtThreDown);
            this.tabPage1.Controls.Add(this.lblThreDown);
            this.tabPage1.Controls.Add(this.lblThreUp);
            this.tabPage1.Location = new System.Drawing.Point(0, 40);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(290, 181);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "阈值";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // rbSub
            // 
            this.rbSub.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbSub.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.rbSub.Location = new System.Drawing.Point(239, 57);
            this.rbSub.MinimumSize = new System.Drawing.Size(1, 1);
            this.rbSub.Name = "rbSub";
            this.rbSub.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.rbSub.Size = new System.Drawing.Size(45, 29);
            this.rbSub.TabIndex = 69;
            this.rbSub.Text = "减";
            this.rbSub.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // rbAdd
            // 
            this.rbAdd.Checked = true;
            this.rbAdd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbAdd.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.rbAdd.Location = new System.Drawing.Point(193, 57);
            this.rbAdd.MinimumSize = new System.Drawing.Size(1, 1);
            this.rbAdd.Name = "rbAdd";
            this.rbAdd.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.rbAdd.Size = new System.Drawing.Size(45, 29);
            this.rbAdd.TabIndex = 68;
            this.rbAdd.Text = "加";
            this.rbAdd.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnReduceRegion
            // 
            this.bnReduceRegion.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnReduceRegion.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnReduceRegion.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnReduceRegion.Location = new System.Drawing.Point(194, 5);
            this.bnReduceRegion.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnReduceRegion.Name = "bnReduceRegion";
            this.bnReduceRegion.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnReduceRegion.ShowFocusLine = true;
            this.bnReduceRegion.Size = new System.Drawing.Size(91, 35);
            this.bnReduceRegion.Style = Sunny.UI.UIStyle.Custom;
            this.bnReduceRegion.StyleCustomMode = true;
            this.bnReduceRegion.TabIndex = 67;
            this.bnReduceRegion.Text = "屏蔽";
            this.bnReduceRegion.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnReduceRegion.Click += new System.EventHandler(this.bnReduceRegion_Click);
            // 
            // bnRead
            // 
            this.bnRead.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnRead.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnRead.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnRead.Location = new System.Drawing.Point(158, 145);
            this.bnRead.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnRead.Name = "bnRead";
            this.bnRead.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnRead.ShowFocusLine = true;
            this.bnRead.Size = new System.Drawing.Size(61, 29);
            this.bnRead.Style = Sunny.UI.UIStyle.Custom;
            this.bnRead.StyleCustomMode = true;
            this.bnRead.TabIndex = 66;
            this.bnRead.Text = "读取";
            this.bnRead.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnRead.Click += new System.EventHandler(this.bnRead_Click);
            // 
            // ckRect
            // 
            this.ckRect.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ckRect.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ckRect.Location = new System.Drawing.Point(158, 110);
            this.ckRect.MinimumSize = new System.Drawing.Size(1, 1);
            this.ckRect.Name = "ckRect";
            this.ckRect.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.ckRect.Size = new System.Drawing.Size(61, 29);
            this.ckRect.TabIndex = 65;
            this.ckRect.Text = "方形";
            this.ckRect.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.ckRect.CheckedChanged += new System.EventHandler(this.ckRect_CheckedChanged);
            // 
            // txtPaintRadius
            // 
            this.txtPaintRadius.ButtonSymbol = 61761;
            this.txtPaintRadius.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtPaintRadius.DoubleValue = 5D;
            this.txtPaintRadius.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtPaintRadius.IntValue = 5;
            this.txtPaintRadius.Location = new System.Drawing.Point(87, 143);
            this.txtPaintRadius.Margin = new System.Windows.Forms.Padding(1);
            this.txtPaintRadius.Minimum = 0.5D;
            this.txtPaintRadius.MinimumSize = new System.Drawing.Size(1, 1);
            this.txtPaintRadius.Name = "txtPaintRadius";
            this.txtPaintRadius.Padding = new System.Windows.Forms.Padding(5);
            this.txtPaintRadius.ShowText = false;
            this.txtPaintRadius.Size = new System.Drawing.Size(50, 29);
            this.txtPaintRadius.TabIndex = 52;
            this.txtPaintRadius.Text = "5";
            this.txtPaintRadius.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtPaintRadius.Type = Sunny.UI.UITextBox.UIEditType.Integer;
            this.txtPaintRadius.Watermark = "";
            this.txtPaintRadius.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnPaint
            // 
            this.bnPaint.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnPaint.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnPaint.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnPaint.Location = new System.Drawing.Point(4, 143);
            this.bnPaint.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnPaint.Name = "bnPaint";
            this.bnPaint.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnPaint.ShowFocusLine = true;
            this.bnPaint.Size = new System.Drawing.Size(65, 29);
            this.bnPaint.Style = Sunny.UI.UIStyle.Custom;
            this.bnPaint.StyleCustomMode = true;
            this.bnPaint.TabIndex = 51;
            this.bnPaint.Text = "画笔";
            this.bnPaint.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnPaint.Click += new System.EventHandler(this.bnPaint_Click);
            // 
            // txtReduceCircleRadius
            // 
            this.txtReduceCircleRadius.ButtonSymbol = 61761;
            this.txtReduceCircleRadius.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtReduceCircleRadius.DoubleValue = 5D;
            this.txtReduceCircleRadius.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtReduceCircleRadius.IntValue = 5;
            this.txtReduceCircleRadius.Location = new System.Drawing.Point(87, 106);
            this.txtReduceCircleRadius.Margin = new System.Windows.Forms.Padding(1);
            this.txtReduceCircleRadius.MinimumSize = new System.Drawing.Size(1, 1);
            this.txtReduceCircleRadius.Name = "txtReduceCircleRadius";
            this.txtReduceCircleRadius.Padding = new System.Windows.Forms.Padding(5);
            this.txtReduceCircleRadius.ShowText = false;
            this.txtReduceCircleRadius.Size = new System.Drawing.Size(50, 29);
            this.txtReduceCircleRadius.TabIndex = 50;
            this.txtReduceCircleRadius.Text = "5";
            this.txtReduceCircleRadius.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtReduceCircleRadius.Type = Sunny.UI.UITextBox.UIEditType.Integer;
            this.txtReduceCircleRadius.Watermark = "";
            this.txtReduceCircleRadius.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnReduce
            // 
            this.bnReduce.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnReduce.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnReduce.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnReduce.Location = new System.Drawing.Point(3, 106);
            this.bnReduce.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnReduce.Name = "bnReduce";
            this.bnReduce.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnReduce.ShowFocusLine = true;
            this.bnReduce.Size = new System.Drawing.Size(65, 29);
            this.bnReduce.Style = Sunny.UI.UIStyle.Custom;
            this.bnReduce.StyleCustomMode = true;
            this.bnReduce.TabIndex = 42;
            this.bnReduce.Text = "橡皮擦";
            this.bnReduce.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnReduce.Click += new System.EventHandler(this.bnReduce_Click);
            // 
            // txtThreUp
            // 
            this.txtThreUp.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtThreUp.Location = new System.Drawing.Point(87, 55);
            this.txtThreUp.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtThreUp.Maximum = 255;
            this.txtThreUp.Minimum = 1;
            this.txtThreUp.MinimumSize = new System.Drawing.Size(100, 0);
            this.txtThreUp.Name = "txtThreUp";
            this.txtThreUp.ShowText = false;
            this.txtThreUp.Size = new System.Drawing.Size(100, 33);
            this.txtThreUp.TabIndex = 41;
            this.txtThreUp.Text = "uiIntegerUpDown2";
            this.txtThreUp.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtThreUp.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // txtThreDown
            // 
            this.txtThreDown.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtThreDown.Location = new System.Drawing.Point(87, 6);
            this.txtThreDown.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtThreDown.Maximum = 255;
            this.txtThreDown.Minimum = 1;
            this.txtThreDown.MinimumSize = new System.Drawing.Size(100, 0);
            this.txtThreDown.Name = "txtThreDown";
            this.txtThreDown.ShowText = false;
            this.txtThreDown.Size = new System.Drawing.Size(100, 33);
            this.txtThreDown.TabIndex = 39;
            this.txtThreDown.Text = "uiIntegerUpDown1";
            this.txtThreDown.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtThreDown.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // lblThreDown
            // 
            this.lblThreDown.AutoSize = true;
            this.lblThreDown.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblThreDown.Location = new System.Drawing.Point(4, 10);
            this.lblThreDown.Name = "lblThreDown";
            this.lblThreDown.Size = new System.Drawing.Size(90, 21);
            this.lblThreDown.TabIndex = 8;
            this.lblThreDown.Text = "灰度下限：";
            this.lblThreDown.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblThreDown.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // lblThreUp
            // 
            this.lblThreUp.AutoSize = true;
            this.lblThreUp.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblThreUp.Location = new System.Drawing.Point(4, 60);
            this.lblThreUp.Name = "lblThreUp";
            this.lblThreUp.Size = new System.Drawing.Size(90, 21);
            this.lblThreUp.TabIndex = 40;
            this.lblThreUp.Text = "灰度上限：";
            this.lblThreUp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblThreUp.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.bnAnyRegion);
            this.tabPage3.Controls.Add(this.txtSimilarity);
            this.tabPage3.Controls.Add(this.lblSimilarity);
            this.tabPage3.Controls.Add(this.bnMagic);
            this.tabPage3.Location = new System.Drawing.Point(0, 40);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(200, 60);
            this.tabPage3.TabIndex = 1;
            this.tabPage3.Text = "魔术";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // bnAnyRegion
            // 
            this.bnAnyRegion.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnAnyRegion.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnAnyRegion.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnAnyRegion.Location = new System.Drawing.Point(4, 106);
            this.bnAnyRegion.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnAnyRegion.Name = "bnAnyRegion";
            this.bnAnyRegion.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnAnyRegion.ShowFocusLine = true;
            this.bnAnyRegion.Size = new System.Drawing.Size(111, 30);
            this.bnAnyRegion.Style = Sunny.UI.UIStyle.Custom;
            this.bnAnyRegion.StyleCustomMode = true;
            this.bnAnyRegion.TabIndex = 53;
            this.bnAnyRegion.Text = "任意区域";
            this.bnAnyRegion.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnAnyRegion.Click += new System.EventHandler(this.bnAnyRegion_Click);
            // 
            // txtSimilarity
            // 
            this.txtSimilarity.ButtonSymbol = 61761;
            this.txtSimilarity.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtSimilarity.DoubleValue = 8D;
            this.txtSimilarity.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtSimilarity.IntValue = 8;
            this.txtSimilarity.Location = new System.Drawing.Point(72, 14);
            this.txtSimilarity.Margin = new System.Windows.Forms.Padding(1);
            this.txtSimilarity.MinimumSize = new System.Drawing.Size(1, 1);
            this.txtSimilarity.Name = "txtSimilarity";
            this.txtSimilarity.Padding = new System.Windows.Forms.Padding(5);
            this.txtSimilarity.ShowText = false;
            this.txtSimilarity.Size = new System.Drawing.Size(43, 29);
            this.txtSimilarity.TabIndex = 51;
            this.txtSimilarity.Text = "8";
            this.txtSimilarity.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtSimilarity.Type = Sunny.UI.UITextBox.UIEditType.Integer;
            this.txtSimilarity.Watermark = "";
            this.txtSimilarity.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // lblSimilarity
            // 
            this.lblSimilarity.AutoSize = true;
            this.lblSimilarity.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblSimilarity.Location = new System.Drawing.Point(3, 17);
            this.lblSimilarity.Name = "lblSimilarity";
            this.lblSimilarity.Size = new System.Drawing.Size(74, 21);
            this.lblSimilarity.TabIndex = 52;
            this.lblSimilarity.Text = "相似度：";
            this.lblSimilarity.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblSimilarity.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnMagic
            // 
            this.bnMagic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnMagic.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnMagic.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnMagic.Location = new System.Drawing.Point(4, 143);
            this.bnMagic.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnMagic.Name = "bnMagic";
            this.bnMagic.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnMagic.ShowFocusLine = true;
            this.bnMagic.Size = new System.Drawing.Size(111, 30);
            this.bnMagic.Style = Sunny.UI.UIStyle.Custom;
            this.bnMagic.StyleCustomMode = true;
            this.bnMagic.TabIndex = 50;
            this.bnMagic.Text = "魔法棒";
            this.bnMagic.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnMagic.Click += new System.EventHandler(this.bnMagic_Click);
            // 
            // tabPage7
            // 
            this.tabPage7.Controls.Add(this.rdEllipse);
            this.tabPage7.Controls.Add(this.bnDrawManual);
            this.tabPage7.Controls.Add(this.rdRect2);
            this.tabPage7.Controls.Add(this.rdLine);
            this.tabPage7.Controls.Add(this.bnSub);
            this.tabPage7.Controls.Add(this.bnAdd);
            this.tabPage7.Controls.Add(this.rdCircle);
            this.tabPage7.Controls.Add(this.rdRect);
            this.tabPage7.Controls.Add(this.bnDrawRegion);
            this.tabPage7.Location = new System.Drawing.Point(0, 40);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Size = new System.Drawing.Size(200, 60);
            this.tabPage7.TabIndex = 2;
            this.tabPage7.Text = "修改";
            this.tabPage7.UseVisualStyleBackColor = true;
            // 
            // rdEllipse
            // 
            this.rdEllipse.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rdEllipse.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.rdEllipse.Location = new System.Drawing.Point(3, 48);
            this.rdEllipse.MinimumSize = new System.Drawing.Size(1, 1);
            this.rdEllipse.Name = "rdEllipse";
            this.rdEllipse.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.rdEllipse.Size = new System.Drawing.Size(82, 29);
            this.rdEllipse.TabIndex = 49;
            this.rdEllipse.Text = "椭圆形";
            this.rdEllipse.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnDrawManual
            // 
            this.bnDrawManual.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnDrawManual.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnDrawManual.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnDrawManual.Location = new System.Drawing.Point(138, 93);
            this.bnDrawManual.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnDrawManual.Name = "bnDrawManual";
            this.bnDrawManual.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnDrawManual.ShowFocusLine = true;
            this.bnDrawManual.Size = new System.Drawing.Size(122, 30);
            this.bnDrawManual.Style = Sunny.UI.UIStyle.Custom;
            this.bnDrawManual.StyleCustomMode = true;
            this.bnDrawManual.TabIndex = 48;
            this.bnDrawManual.Text = "画一个可调区域";
            this.bnDrawManual.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnDrawManual.Click += new System.EventHandler(this.uiButton1_Click);
            // 
            // rdRect2
            // 
            this.rdRect2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rdRect2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.rdRect2.Location = new System.Drawing.Point(187, 12);
            this.rdRect2.MinimumSize = new System.Drawing.Size(1, 1);
            this.rdRect2.Name = "rdRect2";
            this.rdRect2.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.rdRect2.Size = new System.Drawing.Size(98, 29);
            this.rdRect2.TabIndex = 47;
            this.rdRect2.Text = "旋转方形";
            this.rdRect2.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // rdLine
            // 
            this.rdLine.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rdLine.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.rdLine.Location = new System.Drawing.Point(133, 13);
            this.rdLine.MinimumSize = new System.Drawing.Size(1, 1);
            this.rdLine.Name = "rdLine";
            this.rdLine.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.rdLine.Size = new System.Drawing.Size(64, 29);
            this.rdLine.TabIndex = 46;
            this.rdLine.Text = "线";
            this.rdLine.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnSub
            // 
            this.bnSub.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnSub.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnSub.Location = new System.Drawing.Point(93, 129);
            this.bnSub.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnSub.Name = "bnSub";
            this.bnSub.Size = new System.Drawing.Size(38, 38);
            this.bnSub.Symbol = 61544;
            this.bnSub.SymbolSize = 40;
            this.bnSub.TabIndex = 45;
            this.bnSub.TipsText = "扣除所画区域";
            this.bnSub.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnSub.Click += new System.EventHandler(this.bnSub_Click);
            // 
            // bnAdd
            // 
            this.bnAdd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnAdd.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnAdd.Location = new System.Drawing.Point(29, 129);
            this.bnAdd.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnAdd.Name = "bnAdd";
            this.bnAdd.Size = new System.Drawing.Size(38, 38);
            this.bnAdd.Symbol = 61543;
            this.bnAdd.SymbolSize = 40;
            this.bnAdd.TabIndex = 44;
            this.bnAdd.TipsText = "添加所画区域";
            this.bnAdd.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnAdd.Click += new System.EventHandler(this.bnAdd_Click);
            // 
            // rdCircle
            // 
            this.rdCircle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rdCircle.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.rdCircle.Location = new System.Drawing.Point(67, 13);
            this.rdCircle.MinimumSize = new System.Drawing.Size(1, 1);
            this.rdCircle.Name = "rdCircle";
            this.rdCircle.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.rdCircle.Size = new System.Drawing.Size(64, 29);
            this.rdCircle.TabIndex = 43;
            this.rdCircle.Text = "圆形";
            this.rdCircle.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // rdRect
            // 
            this.rdRect.Checked = true;
            this.rdRect.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rdRect.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.rdRect.Location = new System.Drawing.Point(3, 13);
            this.rdRect.MinimumSize = new System.Drawing.Size(1, 1);
            this.rdRect.Name = "rdRect";
            this.rdRect.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.rdRect.Size = new System.Drawing.Size(64, 29);
            this.rdRect.TabIndex = 42;
            this.rdRect.Text = "方形";
            this.rdRect.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnDrawRegion
            // 
            this.bnDrawRegion.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnDrawRegion.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnDrawRegion.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnDrawRegion.Location = new System.Drawing.Point(15, 93);
            this.bnDrawRegion.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnDrawRegion.Name = "bnDrawRegion";
            this.bnDrawRegion.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnDrawRegion.ShowFocusLine = true;
            this.bnDrawRegion.Size = new System.Drawing.Size(116, 30);
            this.bnDrawRegion.Style = Sunny.UI.UIStyle.Custom;
            this.bnDrawRegion.StyleCustomMode = true;
            this.bnDrawRegion.TabIndex = 41;
            this.bnDrawRegion.Text = "画一个区域";
            this.bnDrawRegion.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnDrawRegion.Click += new System.EventHandler(this.bnDrawRegion_Click);
            // 
            // ckSMReverse
            // 
            this.ckSMReverse.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ckSMReverse.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ckSMReverse.Location = new System.Drawing.Point(1014, 7);
            this.ckSMReverse.MinimumSize = new System.Drawing.Size(1, 1);
            this.ckSMReverse.Name = "ckSMReverse";
            this.ckSMReverse.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.ckSMReverse.Size = new System.Drawing.Size(101, 29);
            this.ckSMReverse.TabIndex = 57;
            this.ckSMReverse.Text = "平滑取反";
            this.ckSMReverse.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnAddPreRegion
            // 
            this.bnAddPreRegion.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnAddPreRegion.Enabled = false;
            this.bnAddPreRegion.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnAddPreRegion.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnAddPreRegion.Location = new System.Drawing.Point(446, 189);
            this.bnAddPreRegion.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnAddPreRegion.Name = "bnAddPreRegion";
            this.bnAddPreRegion.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnAddPreRegion.ShowFocusLine = true;
            this.bnAddPreRegion.Size = new System.Drawing.Size(118, 30);
            this.bnAddPreRegion.Style = Sunny.UI.UIStyle.Custom;
            this.bnAddPreRegion.StyleCustomMode = true;
            this.bnAddPreRegion.TabIndex = 59;
            this.bnAddPreRegion.Text = "添加更改区域";
            this.bnAddPreRegion.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnAddPreRegion.Click += new System.EventHandler(this.bnAddPreRegion_Click);
            // 
            // ckDilaReverse
            // 
            this.ckDilaReverse.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ckDilaReverse.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ckDilaReverse.Location = new System.Drawing.Point(863, 97);
            this.ckDilaReverse.MinimumSize = new System.Drawing.Size(1, 1);
            this.ckDilaReverse.Name = "ckDilaReverse";
            this.ckDilaReverse.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.ckDilaReverse.Size = new System.Drawing.Size(138, 29);
            this.ckDilaReverse.TabIndex = 56;
            this.ckDilaReverse.Text = "膨胀外部取反";
            this.ckDilaReverse.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnProcSeleRegion
            // 
            this.bnProcSeleRegion.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnProcSeleRegion.Enabled = false;
            this.bnProcSeleRegion.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnProcSeleRegion.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnProcSeleRegion.Location = new System.Drawing.Point(446, 153);
            this.bnProcSeleRegion.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnProcSeleRegion.Name = "bnProcSeleRegion";
            this.bnProcSeleRegion.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnProcSeleRegion.ShowFocusLine = true;
            this.bnProcSeleRegion.Size = new System.Drawing.Size(118, 30);
            this.bnProcSeleRegion.Style = Sunny.UI.UIStyle.Custom;
            this.bnProcSeleRegion.StyleCustomMode = true;
            this.bnProcSeleRegion.TabIndex = 58;
            this.bnProcSeleRegion.Text = "更改所选区域";
            this.bnProcSeleRegion.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnProcSeleRegion.Click += new System.EventHandler(this.bnProcSeleRegion_Click);
            // 
            // ckEroReverse
            // 
            this.ckEroReverse.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ckEroReverse.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ckEroReverse.Location = new System.Drawing.Point(863, 123);
            this.ckEroReverse.MinimumSize = new System.Drawing.Size(1, 1);
            this.ckEroReverse.Name = "ckEroReverse";
            this.ckEroReverse.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.ckEroReverse.Size = new System.Drawing.Size(138, 29);
            this.ckEroReverse.TabIndex = 55;
            this.ckEroReverse.Text = "收缩外部取反";
            this.ckEroReverse.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnRefresh
            // 
            this.bnRefresh.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnRefresh.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnRefresh.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnRefresh.Location = new System.Drawing.Point(446, 44);
            this.bnRefresh.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnRefresh.Name = "bnRefresh";
            this.bnRefresh.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnRefresh.ShowFocusLine = true;
            this.bnRefresh.Size = new System.Drawing.Size(118, 30);
            this.bnRefresh.Style = Sunny.UI.UIStyle.Custom;
            this.bnRefresh.StyleCustomMode = true;
            this.bnRefresh.TabIndex = 57;
            this.bnRefresh.Text = "刷新列表";
            this.bnRefresh.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnRefresh.Click += new System.EventHandler(this.bnRefresh_Click);
            // 
            // ckFIll
            // 
            this.ckFIll.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ckFIll.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ckFIll.Location = new System.Drawing.Point(1014, 42);
            this.ckFIll.MinimumSize = new System.Drawing.Size(1, 1);
            this.ckFIll.Name = "ckFIll";
            this.ckFIll.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.ckFIll.Size = new System.Drawing.Size(101, 29);
            this.ckFIll.TabIndex = 54;
            this.ckFIll.Text = "填充全部";
            this.ckFIll.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnAddRegion
            // 
            this.bnAddRegion.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnAddRegion.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnAddRegion.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnAddRegion.Location = new System.Drawing.Point(446, 7);
            this.bnAddRegion.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnAddRegion.Name = "bnAddRegion";
            this.bnAddRegion.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnAddRegion.ShowFocusLine = true;
            this.bnAddRegion.Size = new System.Drawing.Size(118, 30);
            this.bnAddRegion.Style = Sunny.UI.UIStyle.Custom;
            this.bnAddRegion.StyleCustomMode = true;
            this.bnAddRegion.TabIndex = 56;
            this.bnAddRegion.Text = "添加区域";
            this.bnAddRegion.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnAddRegion.Click += new System.EventHandler(this.bnAddRegion_Click);
            // 
            // ckEroInner
            // 
            this.ckEroInner.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ckEroInner.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ckEroInner.Location = new System.Drawing.Point(863, 153);
            this.ckEroInner.MinimumSize = new System.Drawing.Size(1, 1);
            this.ckEroInner.Name = "ckEroInner";
            this.ckEroInner.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.ckEroInner.Size = new System.Drawing.Size(101, 29);
            this.ckEroInner.TabIndex = 52;
            this.ckEroInner.Text = "收缩内部";
            this.ckEroInner.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnDelete
            // 
            this.bnDelete.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnDelete.FillColor = System.Drawing.Color.FromArgb(230, 80, 80);
            this.bnDelete.FillColor2 = System.Drawing.Color.FromArgb(230, 80, 80);
            this.bnDelete.FillHoverColor = System.Drawing.Color.FromArgb(235, 115, 115);
            this.bnDelete.FillPressColor = System.Drawing.Color.FromArgb(184, 64, 64);
            this.bnDelete.FillSelectedColor = System.Drawing.Color.FromArgb(184, 64, 64);
            this.bnDelete.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnDelete.Location = new System.Drawing.Point(446, 81);
            this.bnDelete.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnDelete.Name = "bnDelete";
            this.bnDelete.RectColor = System.Drawing.Color.FromArgb(230, 80, 80);
            this.bnDelete.RectHoverColor = System.Drawing.Color.FromArgb(235, 115, 115);
            this.bnDelete.RectPressColor = System.Drawing.Color.FromArgb(184, 64, 64);
            this.bnDelete.RectSelectedColor = System.Drawing.Color.FromArgb(184, 64, 64);
            this.bnDelete.ShowFocusLine = true;
            this.bnDelete.Size = new System.Drawing.Size(118, 30);
            this.bnDelete.Style = Sunny.UI.UIStyle.Red;
            this.bnDelete.StyleCustomMode = true;
            this.bnDelete.TabIndex = 60;
            this.bnDelete.Text = "删除区域";
            this.bnDelete.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnDelete.Click += new System.EventHandler(this.bnDelete_Click);
            // 
            // bnSaveRegion
            // 
            this.bnSaveRegion.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnSaveRegion.Enabled = false;
            this.bnSaveRegion.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnSaveRegion.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnSaveRegion.Location = new System.Drawing.Point(1003, 187);
            this.bnSaveRegion.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnSaveRegion.Name = "bnSaveRegion";
            this.bnSaveRegion.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnSaveRegion.ShowFocusLine = true;
            this.bnSaveRegion.Size = new System.Drawing.Size(112, 35);
            this.bnSaveRegion.Style = Sunny.UI.UIStyle.Custom;
            this.bnSaveRegion.StyleCustomMode = true;
            this.bnSaveRegion.TabIndex = 39;
            this.bnSaveRegion.Text = "保存区域文件";
            this.bnSaveRegion.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnSaveRegion.Click += new System.EventHandler(this.bnSaveRegion_Click);
            // 
            // ckSmooth
            // 
            this.ckSmooth.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ckSmooth.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ckSmooth.Location = new System.Drawing.Point(863, 7);
            this.ckSmooth.MinimumSize = new System.Drawing.Size(1, 1);
            this.ckSmooth.Name = "ckSmooth";
            this.ckSmooth.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.ckSmooth.Size = new System.Drawing.Size(64, 29);
            this.ckSmooth.TabIndex = 42;
            this.ckSmooth.Text = "平滑";
            this.ckSmooth.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // ckEroOuter
            // 
            this.ckEroOuter.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ckEroOuter.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ckEroOuter.Location = new System.Drawing.Point(1014, 99);
            this.ckEroOuter.MinimumSize = new System.Drawing.Size(1, 1);
            this.ckEroOuter.Name = "ckEroOuter";
            this.ckEroOuter.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.ckEroOuter.Size = new System.Drawing.Size(101, 29);
            this.ckEroOuter.TabIndex = 45;
            this.ckEroOuter.Text = "收缩外部";
            this.ckEroOuter.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnAddProcRegions
            // 
            this.bnAddProcRegions.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnAddProcRegions.Enabled = false;
            this.bnAddProcRegions.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnAddProcRegions.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnAddProcRegions.Location = new System.Drawing.Point(863, 187);
            this.bnAddProcRegions.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnAddProcRegions.Name = "bnAddProcRegions";
            this.bnAddProcRegions.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnAddProcRegions.ShowFocusLine = true;
            this.bnAddProcRegions.Size = new System.Drawing.Size(112, 35);
            this.bnAddProcRegions.Style = Sunny.UI.UIStyle.Custom;
            this.bnAddProcRegions.StyleCustomMode = true;
            this.bnAddProcRegions.TabIndex = 38;
            this.bnAddProcRegions.Text = "加入区域列表";
            this.bnAddProcRegions.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnAddProcRegions.Click += new System.EventHandler(this.bnAddProcRegions_Click);
            // 
            // ckDila
            // 
            this.ckDila.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ckDila.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ckDila.Location = new System.Drawing.Point(1014, 69);
            this.ckDila.MinimumSize = new System.Drawing.Size(1, 1);
            this.ckDila.Name = "ckDila";
            this.ckDila.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.ckDila.Size = new System.Drawing.Size(64, 29);
            this.ckDila.TabIndex = 44;
            this.ckDila.Text = "膨胀";
            this.ckDila.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // ckFillArea
            // 
            this.ckFillArea.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ckFillArea.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ckFillArea.Location = new System.Drawing.Point(863, 67);
            this.ckFillArea.MinimumSize = new System.Drawing.Size(1, 1);
            this.ckFillArea.Name = "ckFillArea";
            this.ckFillArea.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.ckFillArea.Size = new System.Drawing.Size(101, 29);
            this.ckFillArea.TabIndex = 43;
            this.ckFillArea.Text = "填充面积";
            this.ckFillArea.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // tvProcRegions
            // 
            this.tvProcRegions.BackColor = System.Drawing.Color.White;
            this.tvProcRegions.CheckBoxes = true;
            this.tvProcRegions.FillColor = System.Drawing.Color.White;
            this.tvProcRegions.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.tvProcRegions.LineColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.tvProcRegions.Location = new System.Drawing.Point(1174, 1);
            this.tvProcRegions.Margin = new System.Windows.Forms.Padding(1, 1, 8, 1);
            this.tvProcRegions.MinimumSize = new System.Drawing.Size(1, 1);
            this.tvProcRegions.Name = "tvProcRegions";
            treeNode5.Name = "节点2";
            treeNode5.Text = "节点2";
            treeNode6.Name = "节点3";
            treeNode6.Text = "节点3";
            treeNode7.Name = "节点0";
            treeNode7.Text = "节点0";
            treeNode8.Name = "节点1";
            treeNode8.Text = "节点1";
            this.tvProcRegions.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode7,
            treeNode8});
            this.tvProcRegions.ShowLines = true;
            this.tvProcRegions.ShowText = false;
            this.tvProcRegions.Size = new System.Drawing.Size(418, 227);
            this.tvProcRegions.TabIndex = 37;
            this.tvProcRegions.Text = null;
            this.tvProcRegions.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.tvProcRegions.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // pnRight
            // 
            this.pnRight.Controls.Add(this.uiTabControl2);
            this.pnRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnRight.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.pnRight.Location = new System.Drawing.Point(1174, 230);
            this.pnRight.Margin = new System.Windows.Forms.Padding(1);
            this.pnRight.MinimumSize = new System.Drawing.Size(1, 1);
            this.pnRight.Name = "pnRight";
            this.pnRight.Size = new System.Drawing.Size(425, 969);
            this.pnRight.TabIndex = 3;
            this.pnRight.Text = null;
            this.pnRight.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.pnRight.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // uiTabControl2
            // 
            this.uiTabControl2.AllowDrop = true;
            this.uiTabControl2.Controls.Add(this.tabPage2);
            this.uiTabControl2.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.uiTabControl2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiTabControl2.Frame = null;
            this.uiTabControl2.ItemSize = new System.Drawing.Size(80, 40);
            this.uiTabControl2.Location = new System.Drawing.Point(1, 3);
            this.uiTabControl2.MainPage = "";
            this.uiTabControl2.Margin = new System.Windows.Forms.Padding(1);
            this.uiTabControl2.MenuStyle = Sunny.UI.UIMenuStyle.Custom;
            this.uiTabControl2.Name = "uiTabControl2";
            this.uiTabControl2.SelectedIndex = 0;
            this.uiTabControl2.Size = new System.Drawing.Size(417, 967);
            this.uiTabControl2.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.uiTabControl2.TabIndex = 60;
            this.uiTabControl2.TabUnSelectedForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.uiTabControl2.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.proGrid1);
            this.tabPage2.Location = new System.Drawing.Point(0, 40);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(417, 927);
            this.tabPage2.TabIndex = 0;
            this.tabPage2.Text = "区域参数";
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
            this.proGrid1.Size = new System.Drawing.Size(417, 927);
            this.proGrid1.TabIndex = 40;
            this.proGrid1.ToolbarVisible = false;
            this.proGrid1.ViewBackColor = System.Drawing.Color.FromArgb(235, 243, 255);
            this.proGrid1.Click += new System.EventHandler(this.proGrid1_Click);
            this.proGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.proGrid1_PropertyValueChanged_1);
            // 
            // tt
            // 
            this.tt.BackColor = System.Drawing.Color.FromArgb(54, 54, 54);
            this.tt.ForeColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.tt.OwnerDraw = true;
            // 
            // PanelRegionSet
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.uiPanel1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "PanelRegionSet";
            this.Size = new System.Drawing.Size(1600, 1200);
            this.uiPanel1.ResumeLayout(false);
            this.tableLayoutAll.ResumeLayout(false);
            this.pnUp.ResumeLayout(false);
            this.pnUp.PerformLayout();
            this.txtEroInner.ResumeLayout(false);
            this.uiTabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage7.ResumeLayout(false);
            this.pnRight.ResumeLayout(false);
            this.uiTabControl2.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
