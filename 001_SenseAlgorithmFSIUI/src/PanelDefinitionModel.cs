/*
 * A WinForms control for building and testing a HALCON shape-matching template for one material,
 * used by the definition (sharpness) measure. ModelImage comes from the raw-buffer constructor,
 * InitData or a picked file. It is segmented either by a gray threshold (SegRegion) or by subpixel
 * Canny edges (SegXLD), optionally only inside rectangles drawn in bnRect_Click. The listing
 * buttons copy the results into lstRegion or lstXLD and into Rows, Cols and Areas, and build one
 * tree node per entry. The user checks nodes by hand or by clicking near a candidate. A 20 ms
 * timer notices the changed checks and calls CheckChange, which gathers the checked items into
 * modelregion or modelXLD. bnSaveModel_Click turns these into a shape model, verifies it on
 * ModelImage, and writes the model, the region and the pose that InitData and Definition later
 * read.
 */
using HalconDotNet;
using Sense.Algorithm.FSI.UI;
using Color = System.Drawing.Color;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Sense.Algorithm.FSI;

namespace Sense.Algorithm.FSI.UI
{
    public partial class PanelDefinitionModel : UserControl
    {    ProductInfo CurrProduct => materialID == string.Empty ? null : AppCfg.Instance.Cfg.GetProduct(materialID);

        /// <summary>
        /// Folder for this material's template files: BasePath joined with materialID.
        /// bnSaveModel_Click and bnSaveModelImage_Click create it before writing, and InitData and
        /// the file dialog read from it.
        /// </summary>
        private string ModelPath => Path.Combine(AppCfg.BasePath, materialID);

        /// <summary>
        /// Image window for ModelImage and the overlays. The constructors replace this instance
        /// with their own and place it in tableLayoutAll.
        /// </summary>
        private FormSuperRender _HWin = new FormSuperRender();
       
        /// <summary>
        /// Candidate regions in tree order: in threshold mode node j of tvProcRegions stands for
        /// lstRegion[j], and CheckChange and SelectByMouse look it up by node position.
        /// </summary>
        private List<HRegion> lstRegion = new List<HRegion>();

        /// <summary>
        /// Candidate contours in tree order for Canny mode, indexed by node position in the same
        /// way as lstRegion.
        /// </summary>
        private List<HXLDCont> lstXLD = new List<HXLDCont>();
        /// <summary>
        /// Next free slot in Rows, Cols and Areas. Every listed candidate writes there and then
        /// increments it, and DisposeObj sets it back to 0.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Centroid row, column and size of every listed candidate, in the order added. The tree is
        /// rebuilt from these with one "row,col,size" node per entry, and the int cast drops
        /// fractions (120.7 becomes 120).
        /// </summary>
        HTuple Rows = new HTuple();
        HTuple Cols = new HTuple();
        HTuple Areas = new HTuple();
 
        private string materialID;
        /// <summary>
        /// Image the template is built from and segmented; until it is set, SegRegion and SegXLD do
        /// nothing.
        /// </summary>
        private HImage ModelImage;
        /// <summary>
        /// Template that bnModelTest_Click searches with. It is loaded in InitData and replaced by
        /// each successfully saved model in bnSaveModel_Click.
        /// </summary>
        private HShapeModel ShapeModel;       
        /// <summary>
        /// Union of the rectangles drawn in bnRect_Click. When it has area, segmentation runs only
        /// inside it; otherwise it covers the whole image.
        /// </summary>
        private HRegion xldRect;
        /// <summary>
        /// Latest threshold result, one connected region per object, read by the region listing
        /// buttons.
        /// </summary>
        private HRegion SegRegions;
        private HXLDCont SegXLDs;
        /// <summary>
        /// Checked regions (threshold mode) or checked contours (Canny mode), gathered by
        /// CheckChange; bnSaveModel_Click builds the template from them.
        /// </summary>
        private HRegion modelregion;
        private HXLDCont modelXLD;
        /// <summary>
        /// Last seen checked state per tree position. tkCheckChanged_Tick compares node i with
        /// Checks[i], and an entry is appended for every node each time the tree is rebuilt.
        /// </summary>
        private List<bool> Checks;
        /// <summary>
        /// Polls the tree check boxes every 20 ms on the UI thread, so checks made by hand and by
        /// SelectByMouse both reach CheckChange.
        /// </summary>
        private System.Windows.Forms.Timer tkCheckChanged;
        #region 构造函数        
        /// <summary>
        /// Builds the control without an image. ModelImage stays null until InitData or
        /// bnFile_Click loads one.
        /// </summary>
        public PanelDefinitionModel(string materialID)
        {
            InitializeComponent();
            this.materialID = materialID;
            _HWin = new FormSuperRender();
            _HWin.Dock = DockStyle.Fill;
            _HWin.Margin = new Padding(1);
            _HWin.DefaultShowRegionType = ShowRegionType.Match;
            _HWin.imgChannel = 1;
            _HWin.CanMove = true;
            _HWin.CanWheel = true;
            // A mouse release on the image goes to SelectByMouse, which toggles the nearest listed
            // candidate.
            _HWin.SelectUp += new SelectMouseUp(SelectByMouse);
            tableLayoutAll.Controls.Add(_HWin);
            // Column 0, row 1 is the large cell below the 160-pixel toolbar row and left of the
            // 300-pixel side column.
            tableLayoutAll.SetCellPosition(_HWin, new TableLayoutPanelCellPosition(0, 1));
            // The three threshold controls rerun SegRegion and the three Canny controls rerun
            // SegXLD, so the preview follows every value change.
            txtThreDown.ValueChanged += txtThreDown_ValueChanged;
            txtThreUp.ValueChanged += txtThreDown_ValueChanged;
            txtMinArea.ValueChanged += txtThreDown_ValueChanged;
            CannyLow.ValueChanged += cannyThre_ValueChanged;
            CannyHigh.ValueChanged += cannyThre_ValueChanged;
            txtMinLength.ValueChanged += cannyThre_ValueChanged;
            // Drops the placeholder nodes the designer adds, so the tree holds only listed
            // candidates.
            tvProcRegions.Nodes.Clear();
            tkCheckChanged = new System.Windows.Forms.Timer();
            tkCheckChanged.Interval = 20;
            tkCheckChanged.Enabled = true;
            tkCheckChanged.Start();
            // Tick is attached after Start, but ticks are raised on the UI thread, so none arrives
            // before the constructor returns.
            tkCheckChanged.Tick += tkCheckChanged_Tick;
            Checks = new List<bool>();
        }
        /// <summary>
        /// Same setup as the other constructor, then builds ModelImage from a raw 8-bit
        /// single-channel buffer. imgData must hold at least width × height bytes, for example 2448
        /// × 2048 = 5,013,504.
        /// </summary>
        public PanelDefinitionModel(string materialID,byte[] imgData,int width,int height)
        {
            InitializeComponent();
            this.materialID = materialID;
            _HWin = new FormSuperRender();
            _HWin.Dock = DockStyle.Fill;
            _HWin.Margin = new Padding(1);
            _HWin.DefaultShowRegionType = ShowRegionType.Match;
            _HWin.imgChannel = 1;
            _HWin.CanMove = true;
            _HWin.CanWheel = true;
            _HWin.SelectUp += new SelectMouseUp(SelectByMouse);
            tableLayoutAll.Controls.Add(_HWin);
            tableLayoutAll.SetCellPosition(_HWin, new TableLayoutPanelCellPosition(0, 1));
            txtThreDown.ValueChanged += txtThreDown_ValueChanged;
            txtThreUp.ValueChanged += txtThreDown_ValueChanged;
            txtMinArea.ValueChanged += txtThreDown_ValueChanged;
            CannyLow.ValueChanged += cannyThre_ValueChanged;
            CannyHigh.ValueChanged += cannyThre_ValueChanged;
            txtMinLength.ValueChanged += cannyThre_ValueChanged;
            tvProcRegions.Nodes.Clear();
            tkCheckChanged = new System.Windows.Forms.Timer();
            tkCheckChanged.Interval = 20;
            tkCheckChanged.Enabled = true;
            tkCheckChanged.Start();
            tkCheckChanged.Tick += tkCheckChanged_Tick;
            Checks = new List<bool>();
            // Pinning keeps the garbage collector from moving the array while HALCON reads it
            // through the raw pointer. The finally block unpins it whether or not GenImage1
            // throws, and any exception still reaches the caller.
            GCHandle hHandle = GCHandle.Alloc(imgData, GCHandleType.Pinned);
            try
            {
                ModelImage?.Dispose();
                ModelImage = new HImage();
                IntPtr pData = hHandle.AddrOfPinnedObject();
                ModelImage.GenImage1("byte", width, height, pData);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                hHandle.Free();
            }
        }
        #endregion
        #region 公开方法
        /// <summary>
        /// Restores a saved template: it shows the product's match settings, loads the saved model
        /// image and shape model, and searches for the model once in that image. It returns true
        /// only when a match is found and drawn; every other path leaves a message in msg, except
        /// an unknown product, which returns false with msg empty.
        /// </summary>
        public bool InitData(out string msg)
        {
            bool result = false;
            msg = "";
            if (CurrProduct != null)
            {
                try
                {
                    // The grid shows the product's match settings, which this search and those in
                    // bnSaveModel_Click and bnModelTest_Click read.
                    proGrid2.SelectedObject = CurrProduct.DefinitionMatch;
                    string modelImgPath = System.IO.Path.Combine(ModelPath, Definition.Instance.ModelImageFile);
                    if (File.Exists(modelImgPath))
                    {
                        ModelImage = new HImage(modelImgPath);
                        _HWin.SetHImage(ModelImage, false, false, false);
                    }
                    else
                    {
                        msg = "清晰度：模板图片不存在！";
                        return false;
                    }
                    string modelPath = Path.Combine(ModelPath, Definition.Instance.ModelFile);
                    if (File.Exists(modelPath))
                    {
                        ShapeModel = new HShapeModel(modelPath);
                        HXLDCont xld = ShapeModel.GetShapeModelContours(1);
                        if (File.Exists(modelImgPath))
                        {
                            MatchInfo match = CurrProduct.DefinitionMatch;
                            // Angles are stored in degrees and converted to radians (180 becomes
                            // π). MinScore is a percentage, so 70 becomes 0.7. Only one match is
                            // requested.
                            ModelImage.FindShapeModel(ShapeModel, 
                                new HTuple(match.AngleStart).TupleRad().D,
                                new HTuple(match.AngleEnd).TupleRad().D,
                                match.MinScore / 100.0, 1, match.OverLap, new HTuple("least_squares"),
                                new HTuple(match.NumLevels), match.Greediness, out HTuple row, out HTuple col, out HTuple angle, out HTuple score);
                            if (row.TupleLength() > 0)
                            {
                                HHomMat2D hom2D = new HHomMat2D();
                                // Rigid transform from the model origin (0, 0, angle 0) to the
                                // found pose, which moves the model contours onto the image.
                                hom2D.VectorAngleToRigid(0, 0, 0, row[0].D, col[0].D, angle[0].D);
                                HXLDCont contoursAffinTrans = xld.AffineTransContourXld(hom2D);
                                _HWin.DispXld(contoursAffinTrans, false, "", false, true);
                                msg = "清晰度：模板界面初始化成功!";
                                result = true;
                            }
                            else
                            {
                                msg = "清晰度：在模板图片上未查找到模板！";
                            }
                        }
                    }
                    else
                    {
                        msg = "清晰度：模板文件不存在！";
                    }

                }
                catch (Exception ex)
                {
                    msg = ex.Message;
                    Console.WriteLine(ex.ToString());
                }
            }
            return result;
        }
        #endregion
        #region 私有方法
        /// <summary>
        /// Loads a picked file as ModelImage and shows it. Several files may be selected, but only
        /// FileName, the first of them, is used.
        /// </summary>
        private void bnFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dig = new OpenFileDialog();
            dig.Multiselect = true;
            dig.Title = "请选择文件";
            dig.Filter = "*.bmp|";
            dig.InitialDirectory = ModelPath;
            if (dig.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string filePath = dig.FileName;
                    ModelImage?.Dispose();
                    ModelImage = new HImage(filePath);
                    _HWin.SetHImage(ModelImage, false, false, false);
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                    AppUtil.ShowErrorBox(ex.Message);
                }
            }
        }
        private void txtThreDown_ValueChanged(object sender, int value)
        {
            SegRegion();
        }
        private void cannyThre_ValueChanged(object sender, int value)
        {
            SegXLD();
        }
        /// <summary>
        /// Thresholds ModelImage into candidate regions: gray values in [down, up] inside xldRect
        /// (or the whole image), closed with a radius-3 circle, split into connected parts, and
        /// parts smaller than txtMinArea dropped. When up ≤ down (for example 100 and 100) it
        /// returns at once and the previous display stays.
        /// </summary>
        private void SegRegion()
        {
            try
            {
                double MinGray = txtThreDown.Value;
                double MaxGray = txtThreUp.Value;
                if (MaxGray <= MinGray) return;
                if (ModelImage != null)
                {
                    if (SegRegions != null)
                    {
                        SegRegions.Dispose();
                        SegRegions = new HRegion();
                    }
                    if (xldRect != null && xldRect.Area > 0)
                    {
                        SegRegions = ModelImage.ReduceDomain(xldRect).Threshold(MinGray, MaxGray);
                    }
                    else
                    {
                        SegRegions = ModelImage.Threshold(MinGray, MaxGray);
                    }
                    // The closing fills small gaps and holes, so parts only a few pixels apart
                    // become one region before Connection splits the result.
                    SegRegions = SegRegions.ClosingCircle(3);
                    SegRegions = SegRegions.Connection();
                    // Keeps parts whose area lies between txtMinArea (1 to 50000, default 50) and
                    // 99999999 pixels. The final Connection leaves each kept part as a separate
                    // object for the listing buttons.
                    SegRegions = SegRegions.SelectShape("area", "and", txtMinArea.Value, 99999999).Connection();
                    _HWin.DispObj(SegRegions, true, false, true);
                    GC.Collect();
                }
            }
            catch (Exception)
            {
                // Any HALCON error here is reduced to one generic message box.
                AppUtil.ShowErrorBox("分割区域出错，请检查参数");
            }
        }
        /// <summary>
        /// Finds subpixel Canny edges in ModelImage (inside xldRect when it has area) using
        /// smoothing alpha and hysteresis thresholds lo and hi, then keeps contours at least
        /// txtMinLength long. It returns when lo ≥ hi, for example 20 and 20. Only CannyLow,
        /// CannyHigh and txtMinLength are wired to this method, so changing alpha alone does not
        /// rerun it.
        /// </summary>
        private void SegXLD()
        {
            try
            {
                double lo = CannyLow.Value;
                double hi = CannyHigh.Value;
                double alpha = txtCannyAlpha.DoubleValue;
                if (lo >= hi)
                {
                    return;
                }
                if (ModelImage != null)
                {
                    if (SegXLDs != null)
                    {
                        SegXLDs.Dispose();
                        SegXLDs = new HXLDCont();
                    }
                    if (xldRect != null && xldRect.Area > 0)
                    {
                        SegXLDs = ModelImage.ReduceDomain(xldRect).EdgesSubPix("canny", alpha, lo, hi);
                    }
                    else
                    {
                        SegXLDs = ModelImage.EdgesSubPix("canny", alpha, lo, hi);
                    }
                    // The length window runs from txtMinLength (default 10) to 999999999; the -0.5
                    // and 0.5 are the second range, which the contour_length feature does not use.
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
        /// Handles a mouse release at (row, col). It measures the shortest distance from the point
        /// to each listed candidate of the current mode and toggles the check box of the nearest
        /// node; the timer then picks up the change. With no nodes listed, nothing happens.
        /// </summary>
        private void SelectByMouse(int row, int col)
        {
            HTuple distanceMin = new HTuple();
            HTuple distanceMax = new HTuple();
            HTuple Distance = new HTuple();
            for (int i = 0; i < tvProcRegions.Nodes.Count; i++)
            {
                if (rdContour.Checked)
                {

                    lstRegion[i].DistancePr(row, col, out distanceMin, out distanceMax);
                }
                else if (rdCanny.Checked)
                {
                    lstXLD[i].DistancePc(row, col, out distanceMin, out distanceMax);
                }
                if (distanceMin.TupleLength() > 0)
                {
                    Distance.Append(distanceMin[0].D);
                }
            }
            if (Distance.TupleLength() > 0)
            {
                // TupleSortIndex sorts ascending, so its first entry is the position of the
                // smallest distance: distances [12, 0, 40] give 1.
                HTuple sortedIndices = Distance.TupleSortIndex();
                tvProcRegions.Nodes[sortedIndices[0].I].Checked = !tvProcRegions.Nodes[sortedIndices[0].I].Checked;
            }
        }

        /// <summary>
        /// Releases every collected region and contour and empties the tree, together with index
        /// and Rows/Cols/Areas, so the next listing starts at the first node.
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
            tvProcRegions.Nodes.Clear();
            index = 0;
            Rows = new HTuple();
            Cols = new HTuple();
            Areas = new HTuple();
            GC.Collect();
        }
        /// <summary>
        /// Lets the user draw one or more rectangles that together form xldRect. Pan, zoom and this
        /// button are disabled while drawing, and finally re-enables them even if drawing fails.
        /// Existing candidates and the tree are cleared first; the new area takes effect the next
        /// time SegRegion or SegXLD runs.
        /// </summary>
        private void bnRect_Click(object sender, EventArgs e)
        {
            try
            {
                _HWin.CanMove = false;
                _HWin.CanWheel = false;
                bnRect.Enabled = false;
                xldRect = new HRegion();
                xldRect.GenEmptyRegion();
                DisposeObj();
                while (true)
                {
                    // DrawRectangle1 blocks until the user finishes a rectangle in the window,
                    // then returns its corner rows and columns.
                    _HWin.HWin.HalconWindow.DrawRectangle1(out double row1, out double col1, out double row2, out double col2);
                    HRegion drawRegion = new HRegion();
                    drawRegion.GenEmptyRegion();
                    drawRegion.GenRectangle1(row1, col1, row2, col2);
                    // Each rectangle joins the union, so overlapping boxes merge; the border of
                    // the whole union is redrawn after every rectangle.
                    xldRect = xldRect.Union2(drawRegion);
                    HXLDCont xld = xldRect.GenContourRegionXld("border");
                    _HWin.DispXld(xld, true, "", false, true);
                    if (!AppUtil.ShowAskBox("是否需要再画一个区域？")) break;
                }
            }
            catch (Exception ex)
            {
                AppUtil.ShowErrorBox( ex.Message);
            }
            finally
            {
                bnRect.Enabled = true;
                _HWin.CanMove = true;
                _HWin.CanWheel = true;
            }
        }
     
        /// <summary>
        /// Both radio buttons call this, and the branch follows whichever is checked when it runs.
        /// It clears the candidates and the template selection, redisplays the image, disables
        /// saving, and shows page 0 (threshold) or page 1 (Canny) of the tab control, whose tabs
        /// are hidden. The segmentation results are then reset to empty objects, so the listing
        /// buttons find nothing until a parameter changes.
        /// </summary>
        private void rdContour_CheckedChanged(object sender, EventArgs e)
        {
            if (rdContour.Checked)
            {
                DisposeObj();
                this.index = 0;
                this.modelregion = new HRegion();
                this.modelXLD = new HXLDCont();
                _HWin.SetHImage(ModelImage,false,false,true);
                tvProcRegions.Nodes.Clear();
                bnSaveModel.Enabled = false;
                uiTabSeg.SelectedIndex = 0;
            }
            else if (rdCanny.Checked)
            {
                DisposeObj();
                this.index = 0;
                this.modelregion = new HRegion();
                this.modelXLD = new HXLDCont();
                _HWin.SetHImage(ModelImage, false,false,true);
                tvProcRegions.Nodes.Clear();
                bnSaveModel.Enabled = false;
                uiTabSeg.SelectedIndex = 1;
            }
            DisposeObj();
            SegRegions?.Dispose();
            SegXLDs?.Dispose();
            SegRegions = new HRegion();
            SegRegions.GenEmptyRegion();
            SegXLDs = new HXLDCont();
            SegXLDs.GenEmptyObj();
        }
        /// <summary>
        /// Saves the whole application configuration, passing the user's answer to the upload
        /// question as SaveCfg's flag.
        /// </summary>
        private void bnSave_Click(object sender, EventArgs e)
        {
            bool SynchronizePC = AppUtil.ShowAskBox("是否上传全部文件");
            if (AppCfg.Instance.SaveCfg(SynchronizePC))
            {
                AppUtil.ShowInfoBox("参数保存成功！");
            }
            else
            {
                AppUtil.ShowErrorBox("参数保存失败！");
            }
        }
        /// <summary>
        /// Builds a shape model from the current selection and checks that it can be found in
        /// ModelImage; only then does it store the pose, the model file and the template region. It
        /// asks before overwriting an existing model file.
        /// </summary>
        private void bnSaveModel_Click(object sender, EventArgs e)
        {
            bnSaveModel.Enabled = false;
            _HWin.CanMove = false;
            _HWin.CanWheel = false;
            try
            {
                string matPath = Path.Combine(ModelPath, Definition.Instance.ModelFile);
                if (File.Exists(matPath))
                {
                    // Returning here still runs finally, so the button, pan and zoom are
                    // re-enabled.
                    if (!AppUtil.ShowAskBox("模板文件已存在，是否要覆盖？覆盖后区域需要重新制作")) return;
                }
                HShapeModel shapeModel = new HShapeModel();                
                HImage modelImage = ModelImage;              
                if (this.rdContour.Checked)
                {
                    // Threshold mode: the checked regions are merged and their outer borders
                    // become the model contours, matched with ignore_local_polarity so the edge
                    // direction may change locally.
                    modelregion = modelregion.Union1();
                    HXLDCont xld = modelregion.GenContourRegionXld("border");
                    if (xld.CountObj() > 0)
                    {
                        xld.WriteObject(Path.Combine(AppCfg.BasePath, "definition_model_contour.hobj"));
                        // Rotation from 0 over a 360-degree extent; pyramid levels, angle step and
                        // optimization are chosen automatically, and the minimum contrast is 5.
                        shapeModel.CreateShapeModelXld(xld, "auto", new HTuple(0).TupleRad(), new HTuple(360).TupleRad(), "auto", "auto", "ignore_local_polarity", 5);
                    }
                }
                else if (this.rdCanny.Checked)
                {
                    // Canny mode: the checked contours are used unchanged, with use_polarity, so a
                    // match needs the same edge direction as in the model image.
                    HXLDCont xld = modelXLD;
                    if (xld.CountObj() > 0)
                    {
                        xld.WriteObject(Path.Combine(AppCfg.BasePath, "definition_model_contour.hobj"));
                        shapeModel.CreateShapeModelXld(xld, "auto", new HTuple(0).TupleRad(), new HTuple(360).TupleRad(), "auto", "auto", "use_polarity",5);
                    }
                }
                else
                {
                    AppUtil.ShowErrorBox("模板类型设置出错，请确认！");
                    return;
                }
                // Search settings come from the product; the timeout of 2000 is in milliseconds.
                MatchInfo match = CurrProduct.DefinitionMatch;
                shapeModel.SetShapeModelParam("min_contrast", match.Contrast);
                shapeModel.SetShapeModelParam("timeout", 2000);
                modelImage.FindShapeModel(shapeModel, 
                    new HTuple(match.AngleStart).TupleRad().D,
                    new HTuple(match.AngleEnd).TupleRad().D,
                    match.MinScore / 100.0, 1, match.OverLap, new HTuple("least_squares_very_high"), 
                    new HTuple(match.NumLevels), match.Greediness, out HTuple row, out HTuple col, out HTuple angle, out HTuple score);
                // The model is written only when it is found in the image it was built from. Its
                // pose there becomes ModelRow, ModelCol and ModelAngle (in radians) of
                // DefinitionModel.
                if (score.TupleLength() > 0)
                {
                    double rowD = row[0].D;
                    double colD = col[0].D;
                    double angleD = angle[0].D;
                    CurrProduct.DefinitionModel.ModelRow = rowD;
                    CurrProduct.DefinitionModel.ModelCol = colD;
                    CurrProduct.DefinitionModel.ModelAngle = angleD;
                    Directory.CreateDirectory(ModelPath);
                    shapeModel.WriteShapeModel(Path.Combine(ModelPath, Definition.Instance.ModelFile));
                    // The region the template is made from, for 选图计算清晰度's local measure (Definition.InitData reads it).
                    (rdContour.Checked ? modelregion : modelXLD.GenRegionContourXld("filled").Union1()).WriteRegion(Path.Combine(ModelPath, Definition.Instance.RegionFile));
                    HXLDCont contours = shapeModel.GetShapeModelContours(1);
                    HHomMat2D hom2D = new HHomMat2D();
                    hom2D.VectorAngleToRigid(0, 0, 0, rowD, colD, angleD);
                    contours = hom2D.AffineTransContourXld(contours);
                    _HWin.SetHImage(modelImage, false, false, false);
                    _HWin.DispXld(contours, true, "", false, true);
                    // The new model replaces ShapeModel, so bnModelTest_Click tests it straight
                    // away.
                    ShapeModel?.Dispose();
                    ShapeModel = shapeModel;
                    AppUtil.ShowSuccessTip("模板创建成功！");
                }
                else
                {
                    AppUtil.ShowErrorBox("创建的模板未查找到！");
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
        /// Replaces the list with the current threshold result. It clears everything, lists the
        /// regions from largest to smallest area, rebuilds the tree, and shows all of them with
        /// none checked.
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
                int num = SegRegions.CountObj();
                HTuple areas = SegRegions.Area;
                // Reversing the ascending sort index gives descending order. Areas [50, 300, 120]
                // give [0, 2, 1], then [1, 2, 0], and the +1 below turns these into the 1-based
                // SelectObj positions 2, 3, 1.
                HTuple sortedIndex = areas.TupleSortIndex().TupleInverse();
                for (int i = 1; i <= num; i++)
                {
                    // Empty regions are skipped, so the node count can be lower than CountObj.
                    if (SegRegions.SelectObj(sortedIndex[i - 1].I + 1).Area <= 0)
                    {
                        continue;
                    }
                    HRegion selectRegion = SegRegions.SelectObj(sortedIndex[i - 1].I + 1);
                    double row, col;
                    double area = selectRegion.AreaCenter(out row, out col);
                    Rows[index] = row;
                    Cols[index] = col;
                    Areas[index] = area;
                    ++index;
                    lstRegion.Add(selectRegion);
                }
                tvProcRegions.Nodes.Clear();
                for (int i = 1; i <= Rows.TupleLength(); i++)
                {
                    int row = (int)Rows[i - 1].D;
                    int col = (int)Cols[i - 1].D;
                    int area = (int)Areas[i - 1].D;
                    // Node text is the centroid and area, for example "512,640,3050".
                    tvProcRegions.Nodes.Add(row.ToString() + "," + col.ToString() + "," + area.ToString());
                    Checks.Add(false);
                }
                CheckChange();
            }
            catch (Exception ex)
            {
                AppLog.Info("bnAddProcRegion_Click " + ex.ToString());
            }
        }

        /// <summary>
        /// Copies each node's check state into Checks and calls CheckChange once if any state
        /// changed, so several changes within one tick cause a single rebuild.
        /// </summary>
        private void tkCheckChanged_Tick(object sender, EventArgs e)
        {
            if (tvProcRegions.Nodes.Count > 0)
            {
                bool changed = false;
                for (int i = 0; i < tvProcRegions.Nodes.Count; i++)
                {
                    if (tvProcRegions.Nodes[i].Checked != Checks[i])
                    {
                        Checks[i] = tvProcRegions.Nodes[i].Checked;
                        changed = true;
                    }
                }

                if (changed)
                {
                    CheckChange();
                }
            }
        }
        /// <summary>
        /// Rebuilds the template from the checked nodes of the current mode and shows all
        /// candidates with the checked ones highlighted. Saving is enabled only when at least one
        /// non-empty item is checked.
        /// </summary>
        private void CheckChange()
        {
            if (rdContour.Checked)
            {
                modelregion = new HRegion();
                modelregion.GenEmptyRegion();
                HRegion SegAllRegions = new HRegion();
                SegAllRegions.GenEmptyRegion();
                for (int j = 0; j < tvProcRegions.Nodes.Count; j++)
                {
                    if (tvProcRegions.Nodes[j].Checked)
                    {
                        modelregion = modelregion.ConcatObj(lstRegion[j]);
                    }
                    SegAllRegions = SegAllRegions.ConcatObj(lstRegion[j]);
                }
                // Keeps only regions with an area of at least 1, which removes the empty start
                // region before the count below.
                modelregion = modelregion.SelectShape("area", "and", 1, 99999999);
                _HWin.DispObj(SegAllRegions, true, false, true);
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
                modelXLD = new HXLDCont();
                modelXLD.GenEmptyObj();
                HXLDCont SegAllXLDs = new HXLDCont();
                SegAllXLDs.GenEmptyObj();
                for (int j = 0; j < tvProcRegions.Nodes.Count; j++)
                {
                    if (tvProcRegions.Nodes[j].Checked)
                    {
                        modelXLD = modelXLD.ConcatObj(lstXLD[j]);
                    }
                    SegAllXLDs = SegAllXLDs.ConcatObj(lstXLD[j]);
                }
                // Keeps contours between 1 and 99999 long before counting them for the save
                // button.
                modelXLD = modelXLD.SelectContoursXld("contour_length", 1, 99999, -0.5, 0.5);
                _HWin.DispXld(SegAllXLDs, true, "", false, true);
                if (modelXLD.CountObj() > 0)
                {
                    bnSaveModel.Enabled = true;
                    // The checked contours are drawn in blue over the full set.
                    _HWin.DispXld(modelXLD, false, "blue", true, false);
                }
                else
                {
                    bnSaveModel.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Appends the current Canny contours to the list, longest first, without clearing it, so a
        /// second press lists the same contours again. The third node field is the contour length.
        /// </summary>
        private void bnAddProcXLD_Click(object sender, EventArgs e)
        {
            try
            {
                if (lstXLD == null)
                {
                    lstXLD = new List<HXLDCont>();
                }
                int num = SegXLDs.CountObj();
                HTuple contourLengths = SegXLDs.LengthXld();
                HTuple sortedIndex = contourLengths.TupleSortIndex().TupleInverse();
                for (int i = 1; i <= num; i++)
                {
                    HXLDCont selectContour = SegXLDs.SelectObj(sortedIndex[i - 1].I + 1);
                    // Only the centroid is used; the area that AreaCenterXld returns is discarded
                    // here.
                    selectContour.AreaCenterXld(out double row, out double col, out string order);
                    double length = selectContour.LengthXld();
                    Rows[index] = row;
                    Cols[index] = col;
                    Areas[index] = length;
                    ++index;
                    lstXLD.Add(selectContour);
                }

                tvProcRegions.Nodes.Clear();
                for (int i = 1; i <= Rows.TupleLength(); i++)
                {
                    int row = (int)Rows[i - 1].D;
                    int col = (int)Cols[i - 1].D;
                    int area = (int)Areas[i - 1].D;
                    tvProcRegions.Nodes.Add(row.ToString() + "," + col.ToString() + "," + area.ToString());
                    Checks.Add(false);
                }
            }
            catch (Exception ex)
            {
                AppLog.Info("bnAddProcXLD_Click " + ex.ToString());
            }
        }
        /// <summary>
        /// Works like bnClearAddProcRegion_Click for contours: it clears, lists SegXLDs longest
        /// first, rebuilds the tree and shows all contours. The third node field here is the area
        /// from AreaCenterXld, not the length that bnAddProcXLD_Click shows.
        /// </summary>
        private void bnClearAddProcXLD_Click(object sender, EventArgs e)
        {
            try
            {
                DisposeObj();
                index = 0;
                int num = SegXLDs.CountObj();
                HTuple contourLengths = SegXLDs.LengthXld();
                HTuple sortedIndex = contourLengths.TupleSortIndex().TupleInverse();
                for (int i = 1; i <= num; i++)
                {
                    HXLDCont selectContour = SegXLDs.SelectObj(sortedIndex[i - 1].I + 1);
                    double row, col;
                    double area = selectContour.AreaCenterXld(out row, out col, out string order);
                    Rows[index] = row;
                    Cols[index] = col;
                    Areas[index] = area;
                    ++index;
                    lstXLD.Add(selectContour);
                }
                tvProcRegions.Nodes.Clear();
                for (int i = 1; i <= Rows.TupleLength(); i++)
                {
                    int row = (int)Rows[i - 1].D;
                    int col = (int)Cols[i - 1].D;
                    int area = (int)Areas[i - 1].D;
                    tvProcRegions.Nodes.Add(row.ToString() + "," + col.ToString() + "," + area.ToString());
                    Checks.Add(false);
                }
                CheckChange();
            }
            catch (Exception ex)
            {
                AppLog.Info( ex.ToString());
            }
        }
        /// <summary>
        /// Tests ShapeModel on another picked image using the product's search settings and shows
        /// the found contours on that image. The button stays disabled until the attempt ends, on
        /// both the OK and the cancel path.
        /// </summary>
        private void bnModelTest_Click(object sender, EventArgs e)
        {
            bnModelTest.Enabled = false;
            OpenFileDialog dig = new OpenFileDialog();
            dig.Multiselect = true;
            dig.Title = "请选择文件";
            dig.Filter = "*.bmp|";
            if (dig.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string filePath = dig.FileName;
                    HImage modelImage = new HImage(filePath);
                    MatchInfo match = CurrProduct.DefinitionMatch;
                    ShapeModel.SetShapeModelParam("min_contrast", match.Contrast);
                    ShapeModel.SetShapeModelParam("timeout", 2000);
                    modelImage.FindShapeModel(ShapeModel,
                        new HTuple(match.AngleStart).TupleRad().D,
                        new HTuple(match.AngleEnd).TupleRad().D,
                        match.MinScore / 100.0, 1, match.OverLap, new HTuple("least_squares_very_high"),
                        new HTuple(match.NumLevels), match.Greediness, out HTuple row, out HTuple col, out HTuple angle, out HTuple score);
                    if (score.TupleLength() > 0)
                    {
                        double rowD = row[0].D;
                        double colD = col[0].D;
                        double angleD = angle[0].D;
                        HXLDCont contours = ShapeModel.GetShapeModelContours(1);
                        HHomMat2D hom2D = new HHomMat2D();
                        hom2D.VectorAngleToRigid(0, 0, 0, rowD, colD, angleD);
                        contours = hom2D.AffineTransContourXld(contours);
                        _HWin.SetHImage(modelImage, false, false, false);
                        _HWin.DispXld(contours, true, "", false, true);
                        AppUtil.ShowSuccessTip("模板匹配测试成功！");
                    }
                    else
                    {
                        AppUtil.ShowErrorBox("创建的模板未查找到！");
                    }
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                    AppUtil.ShowErrorBox(ex.Message);
                }
                finally
                {
                    bnModelTest.Enabled = true;
                }
            }
            else
            {
                bnModelTest.Enabled = true;
            }
        }
        /// <summary>
        /// Appends the current threshold regions to the existing list, largest first, without
        /// clearing it. The tree is rebuilt from all entries, so a second press lists the same
        /// regions again.
        /// </summary>
        private void bnAddProcRegion_Click(object sender, EventArgs e)
        {
            try
            {
                if (lstRegion == null)
                {
                    lstRegion = new List<HRegion>();
                }
                int num = SegRegions.CountObj();
                HTuple areas = SegRegions.Area;
                HTuple sortedIndex = areas.TupleSortIndex().TupleInverse();
                for (int i = 1; i <= num; i++)
                {
                    if (SegRegions.SelectObj(sortedIndex[i - 1].I + 1).Area <= 0)
                    {
                        continue;
                    }
                    HRegion selectRegion = SegRegions.SelectObj(sortedIndex[i - 1].I + 1);
                    double row, col;
                    double area = selectRegion.AreaCenter(out row, out col);
                    Rows[index] = row;
                    Cols[index] = col;
                    Areas[index] = area;
                    ++index;
                    lstRegion.Add(selectRegion);
                }
                tvProcRegions.Nodes.Clear();
                for (int i = 1; i <= Rows.TupleLength(); i++)
                {
                    int row = (int)Rows[i - 1].D;
                    int col = (int)Cols[i - 1].D;
                    int area = (int)Areas[i - 1].D;
                    tvProcRegions.Nodes.Add(row.ToString() + "," + col.ToString() + "," + area.ToString());
                    Checks.Add(false);
                }
            }
            catch (Exception ex)
            {
                AppLog.Info("bnAddProcRegion_Click " + ex.ToString());
            }
        }
        /// <summary>
        /// Loads this material's saved definition data through Definition.InitData and stops with
        /// its message if that fails. It then computes the definition value of a picked image,
        /// passing the state of ckByRegion as the third argument of CalDefinition, and shows the
        /// result.
        /// </summary>
        private void bnCalDefination_Click(object sender, EventArgs e)
        {
            if (!Definition.Instance.InitData(materialID, out string msg))
            {
                AppUtil.ShowErrorBox(msg);
                return;
            }
            bnCalDefination.Enabled = false;
            OpenFileDialog dig = new OpenFileDialog();
            dig.Multiselect = true;
            dig.Title = "请选择文件";
            dig.Filter = "*.bmp|";
            if (dig.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string filePath = dig.FileName;
                    HImage modelImage = new HImage(filePath);
                    double def = 0;
                    if (Definition.Instance.CalDefinition(modelImage, out def,ckByRegion.Checked))
                    {
                        _HWin.SetHImage(modelImage, false);
                        AppUtil.ShowInfoBox($"清晰度计算成功：{def}");
                    }
                    else
                    {
                        AppUtil.ShowErrorBox("清晰度计算失败！");
                    }
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                    AppUtil.ShowErrorBox(ex.Message);
                }
            }
            // Reached after both success and cancel; exceptions are caught above, so the button
            // always comes back.
            bnCalDefination.Enabled = true;
        }
        private void ckRect_CheckedChanged(object sender, EventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Writes ModelImage as a BMP under ModelPath, using the file name InitData reads. It asks
        /// before replacing an existing file and creates the folder when it is missing.
        /// </summary>
        private void bnSaveModelImage_Click(object sender, EventArgs e)
        {
            try
            {
                if (ModelImage == null || !ModelImage.IsInitialized())
                {
                    AppUtil.ShowErrorBox("模板图片未初始化！");
                    return;
                }
                string modelImgPath = System.IO.Path.Combine(ModelPath, Definition.Instance.ModelImageFile);
                if (File.Exists(modelImgPath))
                {
                    if (!AppUtil.ShowAskBox("模板图片已存在，是否替换？")) return;
                }
                Directory.CreateDirectory(ModelPath);
                ModelImage.WriteImage("bmp", 0, modelImgPath);

            }
            catch (Exception ex)
            {
                AppUtil.ShowErrorBox(ex.Message);

            }
        }
    }
}
