namespace Sense.Algorithm.FSI.UI
{
    partial class PanelDefinitionModel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("节点2");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("节点3");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("节点0", new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2});
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("节点1");
            this.tableLayoutAll = new System.Windows.Forms.TableLayoutPanel();
            this.pnUp = new Sunny.UI.UIPanel();
            this.bnSaveModelImage = new Sunny.UI.UIButton();
            this.ckByRegion = new Sunny.UI.UICheckBox();
            this.bnCalDefination = new Sunny.UI.UIButton();
            this.bnFile = new Sunny.UI.UIButton();
            this.bnSaveModel = new Sunny.UI.UIButton();
            this.bnRect = new Sunny.UI.UIButton();
            this.uiLine3 = new Sunny.UI.UILine();
            this.bnModelTest = new Sunny.UI.UIButton();
            this.uiLine2 = new Sunny.UI.UILine();
            this.bnSave = new Sunny.UI.UIButton();
            this.rdCanny = new Sunny.UI.UIRadioButton();
            this.rdContour = new Sunny.UI.UIRadioButton();
            this.uiTabSeg = new Sunny.UI.UITabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.txtMinArea = new Sunny.UI.UIIntegerUpDown();
            this.uiLabel2 = new Sunny.UI.UILabel();
            this.bnClearAddProcRegion = new Sunny.UI.UIButton();
            this.bnAddProcRegion = new Sunny.UI.UIButton();
            this.txtThreUp = new Sunny.UI.UIIntegerUpDown();
            this.txtThreDown = new Sunny.UI.UIIntegerUpDown();
            this.lblThreDown = new Sunny.UI.UILabel();
            this.lblThreUp = new Sunny.UI.UILabel();
            this.tabPage10 = new System.Windows.Forms.TabPage();
            this.ckUnion = new Sunny.UI.UICheckBox();
            this.txtMinLength = new Sunny.UI.UIIntegerUpDown();
            this.bnClearAddProcXLD = new Sunny.UI.UIButton();
            this.bnAddProcXLD = new Sunny.UI.UIButton();
            this.txtCannyAlpha = new Sunny.UI.UITextBox();
            this.uiLabel5 = new Sunny.UI.UILabel();
            this.uiLabel15 = new Sunny.UI.UILabel();
            this.CannyHigh = new Sunny.UI.UIIntegerUpDown();
            this.CannyLow = new Sunny.UI.UIIntegerUpDown();
            this.uiLabel13 = new Sunny.UI.UILabel();
            this.uiLabel14 = new Sunny.UI.UILabel();
            this.tableLayoutRight = new System.Windows.Forms.TableLayoutPanel();
            this.tvProcRegions = new Sunny.UI.UITreeView();
            this.uiTabControl2 = new Sunny.UI.UITabControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.proGrid2 = new System.Windows.Forms.PropertyGrid();
            this.tableLayoutAll.SuspendLayout();
            this.pnUp.SuspendLayout();
            this.uiTabSeg.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage10.SuspendLayout();
            this.tableLayoutRight.SuspendLayout();
            this.uiTabControl2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutAll
            // 
            this.tableLayoutAll.ColumnCount = 2;
            this.tableLayoutAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.tableLayoutAll.Controls.Add(this.pnUp, 0, 0);
            this.tableLayoutAll.Controls.Add(this.uiTabSeg, 1, 0);
            this.tableLayoutAll.Controls.Add(this.tableLayoutRight, 1, 1);
            this.tableLayoutAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutAll.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutAll.Margin = new System.Windows.Forms.Padding(1);
            this.tableLayoutAll.Name = "tableLayoutAll";
            this.tableLayoutAll.RowCount = 2;
            this.tableLayoutAll.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLayoutAll.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutAll.Size = new System.Drawing.Size(1550, 1150);
            this.tableLayoutAll.TabIndex = 1;
            // 
            // pnUp
            // 
            this.pnUp.Controls.Add(this.bnSaveModelImage);
            this.pnUp.Controls.Add(this.ckByRegion);
            this.pnUp.Controls.Add(this.bnCalDefination);
            this.pnUp.Controls.Add(this.bnFile);
            this.pnUp.Controls.Add(this.bnSaveModel);
            this.pnUp.Controls.Add(this.bnRect);
            this.pnUp.Controls.Add(this.uiLine3);
            this.pnUp.Controls.Add(this.bnModelTest);
            this.pnUp.Controls.Add(this.uiLine2);
            this.pnUp.Controls.Add(this.bnSave);
            this.pnUp.Controls.Add(this.rdCanny);
            this.pnUp.Controls.Add(this.rdContour);
            this.pnUp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnUp.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.pnUp.Location = new System.Drawing.Point(1, 1);
            this.pnUp.Margin = new System.Windows.Forms.Padding(1);
            this.pnUp.MinimumSize = new System.Drawing.Size(1, 1);
            this.pnUp.Name = "pnUp";
            this.pnUp.Size = new System.Drawing.Size(1248, 158);
            this.pnUp.TabIndex = 0;
            this.pnUp.Text = null;
            this.pnUp.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.pnUp.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnSaveModelImage
            // 
            this.bnSaveModelImage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnSaveModelImage.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnSaveModelImage.Location = new System.Drawing.Point(155, 46);
            this.bnSaveModelImage.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnSaveModelImage.Name = "bnSaveModelImage";
            this.bnSaveModelImage.ShowFocusLine = true;
            this.bnSaveModelImage.Size = new System.Drawing.Size(132, 54);
            this.bnSaveModelImage.TabIndex = 130;
            this.bnSaveModelImage.Text = "保存模板图片";
            this.bnSaveModelImage.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnSaveModelImage.Click += new System.EventHandler(this.bnSaveModelImage_Click);
            // 
            // ckByRegion
            // 
            this.ckByRegion.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ckByRegion.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ckByRegion.Location = new System.Drawing.Point(1054, 28);
            this.ckByRegion.MinimumSize = new System.Drawing.Size(1, 1);
            this.ckByRegion.Name = "ckByRegion";
            this.ckByRegion.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.ckByRegion.Size = new System.Drawing.Size(132, 29);
            this.ckByRegion.TabIndex = 129;
            this.ckByRegion.Text = "使用局部计算";
            this.ckByRegion.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.ckByRegion.CheckedChanged += new System.EventHandler(this.ckRect_CheckedChanged);
            // 
            // bnCalDefination
            // 
            this.bnCalDefination.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnCalDefination.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnCalDefination.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnCalDefination.Location = new System.Drawing.Point(1054, 66);
            this.bnCalDefination.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnCalDefination.Name = "bnCalDefination";
            this.bnCalDefination.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnCalDefination.ShowFocusLine = true;
            this.bnCalDefination.Size = new System.Drawing.Size(132, 54);
            this.bnCalDefination.Style = Sunny.UI.UIStyle.Custom;
            this.bnCalDefination.StyleCustomMode = true;
            this.bnCalDefination.TabIndex = 128;
            this.bnCalDefination.Text = "选图计算清晰度";
            this.bnCalDefination.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnCalDefination.Click += new System.EventHandler(this.bnCalDefination_Click);
            // 
            // bnFile
            // 
            this.bnFile.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnFile.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnFile.Location = new System.Drawing.Point(3, 46);
            this.bnFile.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnFile.Name = "bnFile";
            this.bnFile.ShowFocusLine = true;
            this.bnFile.Size = new System.Drawing.Size(132, 54);
            this.bnFile.TabIndex = 127;
            this.bnFile.Text = "选择图片";
            this.bnFile.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnFile.Click += new System.EventHandler(this.bnFile_Click);
            // 
            // bnSaveModel
            // 
            this.bnSaveModel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnSaveModel.Enabled = false;
            this.bnSaveModel.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnSaveModel.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnSaveModel.Location = new System.Drawing.Point(666, 91);
            this.bnSaveModel.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnSaveModel.Name = "bnSaveModel";
            this.bnSaveModel.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnSaveModel.ShowFocusLine = true;
            this.bnSaveModel.Size = new System.Drawing.Size(118, 37);
            this.bnSaveModel.Style = Sunny.UI.UIStyle.Custom;
            this.bnSaveModel.StyleCustomMode = true;
            this.bnSaveModel.TabIndex = 86;
            this.bnSaveModel.Text = "保存模板";
            this.bnSaveModel.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnSaveModel.Click += new System.EventHandler(this.bnSaveModel_Click);
            // 
            // bnRect
            // 
            this.bnRect.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnRect.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnRect.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnRect.Location = new System.Drawing.Point(332, 46);
            this.bnRect.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnRect.Name = "bnRect";
            this.bnRect.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnRect.ShowFocusLine = true;
            this.bnRect.Size = new System.Drawing.Size(132, 54);
            this.bnRect.Style = Sunny.UI.UIStyle.Custom;
            this.bnRect.StyleCustomMode = true;
            this.bnRect.TabIndex = 104;
            this.bnRect.Text = "选择处理范围";
            this.bnRect.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnRect.Click += new System.EventHandler(this.bnRect_Click);
            // 
            // uiLine3
            // 
            this.uiLine3.Direction = Sunny.UI.UILine.LineDirection.Vertical;
            this.uiLine3.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiLine3.Location = new System.Drawing.Point(790, 1);
            this.uiLine3.MinimumSize = new System.Drawing.Size(2, 2);
            this.uiLine3.Name = "uiLine3";
            this.uiLine3.Size = new System.Drawing.Size(15, 156);
            this.uiLine3.TabIndex = 97;
            this.uiLine3.Text = "uiLine1";
            this.uiLine3.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnModelTest
            // 
            this.bnModelTest.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnModelTest.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnModelTest.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnModelTest.Location = new System.Drawing.Point(853, 66);
            this.bnModelTest.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnModelTest.Name = "bnModelTest";
            this.bnModelTest.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnModelTest.ShowFocusLine = true;
            this.bnModelTest.Size = new System.Drawing.Size(132, 54);
            this.bnModelTest.Style = Sunny.UI.UIStyle.Custom;
            this.bnModelTest.StyleCustomMode = true;
            this.bnModelTest.TabIndex = 96;
            this.bnModelTest.Text = "选图测试定位";
            this.bnModelTest.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnModelTest.Click += new System.EventHandler(this.bnModelTest_Click);
            // 
            // uiLine2
            // 
            this.uiLine2.Direction = Sunny.UI.UILine.LineDirection.Vertical;
            this.uiLine2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiLine2.Location = new System.Drawing.Point(293, 1);
            this.uiLine2.MinimumSize = new System.Drawing.Size(2, 2);
            this.uiLine2.Name = "uiLine2";
            this.uiLine2.Size = new System.Drawing.Size(15, 156);
            this.uiLine2.TabIndex = 95;
            this.uiLine2.Text = "uiLine1";
            this.uiLine2.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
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
            this.bnSave.Location = new System.Drawing.Point(666, 28);
            this.bnSave.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnSave.Name = "bnSave";
            this.bnSave.RectColor = System.Drawing.Color.FromArgb(220, 155, 40);
            this.bnSave.RectHoverColor = System.Drawing.Color.FromArgb(227, 175, 83);
            this.bnSave.RectPressColor = System.Drawing.Color.FromArgb(176, 124, 32);
            this.bnSave.RectSelectedColor = System.Drawing.Color.FromArgb(176, 124, 32);
            this.bnSave.ShowFocusLine = true;
            this.bnSave.Size = new System.Drawing.Size(118, 35);
            this.bnSave.Style = Sunny.UI.UIStyle.Orange;
            this.bnSave.StyleCustomMode = true;
            this.bnSave.TabIndex = 87;
            this.bnSave.Text = "保存参数";
            this.bnSave.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnSave.Click += new System.EventHandler(this.bnSave_Click);
            // 
            // rdCanny
            // 
            this.rdCanny.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rdCanny.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.rdCanny.Location = new System.Drawing.Point(507, 66);
            this.rdCanny.MinimumSize = new System.Drawing.Size(1, 1);
            this.rdCanny.Name = "rdCanny";
            this.rdCanny.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.rdCanny.Size = new System.Drawing.Size(118, 29);
            this.rdCanny.TabIndex = 84;
            this.rdCanny.Text = "极性模板";
            this.rdCanny.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.rdCanny.CheckedChanged += new System.EventHandler(this.rdContour_CheckedChanged);
            // 
            // rdContour
            // 
            this.rdContour.Checked = true;
            this.rdContour.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rdContour.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.rdContour.Location = new System.Drawing.Point(507, 20);
            this.rdContour.MinimumSize = new System.Drawing.Size(1, 1);
            this.rdContour.Name = "rdContour";
            this.rdContour.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.rdContour.Size = new System.Drawing.Size(118, 29);
            this.rdContour.TabIndex = 85;
            this.rdContour.Text = "阈值模板";
            this.rdContour.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.rdContour.CheckedChanged += new System.EventHandler(this.rdContour_CheckedChanged);
            // 
            // uiTabSeg
            // 
            this.uiTabSeg.Controls.Add(this.tabPage1);
            this.uiTabSeg.Controls.Add(this.tabPage10);
            this.uiTabSeg.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.uiTabSeg.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiTabSeg.Frame = null;
            this.uiTabSeg.ItemSize = new System.Drawing.Size(0, 1);
            this.uiTabSeg.Location = new System.Drawing.Point(1251, 1);
            this.uiTabSeg.MainPage = "";
            this.uiTabSeg.Margin = new System.Windows.Forms.Padding(1);
            this.uiTabSeg.MenuStyle = Sunny.UI.UIMenuStyle.Custom;
            this.uiTabSeg.Name = "uiTabSeg";
            this.uiTabSeg.SelectedIndex = 0;
            this.uiTabSeg.Size = new System.Drawing.Size(298, 157);
            this.uiTabSeg.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.uiTabSeg.TabIndex = 39;
            this.uiTabSeg.TabUnSelectedForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.uiTabSeg.TabVisible = false;
            this.uiTabSeg.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.txtMinArea);
            this.tabPage1.Controls.Add(this.uiLabel2);
            this.tabPage1.Controls.Add(this.bnClearAddProcRegion);
            this.tabPage1.Controls.Add(this.bnAddProcRegion);
            this.tabPage1.Controls.Add(this.txtThreUp);
            this.tabPage1.Controls.Add(this.txtThreDown);
            this.tabPage1.Controls.Add(this.lblThreDown);
            this.tabPage1.Controls.Add(this.lblThreUp);
            this.tabPage1.Location = new System.Drawing.Point(0, 0);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(298, 157);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "阈值";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // txtMinArea
            // 
            this.txtMinArea.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtMinArea.Location = new System.Drawing.Point(191, 5);
            this.txtMinArea.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtMinArea.Maximum = 50000;
            this.txtMinArea.Minimum = 1;
            this.txtMinArea.MinimumSize = new System.Drawing.Size(100, 0);
            this.txtMinArea.Name = "txtMinArea";
            this.txtMinArea.ShowText = false;
            this.txtMinArea.Size = new System.Drawing.Size(100, 27);
            this.txtMinArea.TabIndex = 107;
            this.txtMinArea.Text = "uiIntegerUpDown2";
            this.txtMinArea.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtMinArea.Value = 50;
            this.txtMinArea.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // uiLabel2
            // 
            this.uiLabel2.AutoSize = true;
            this.uiLabel2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiLabel2.Location = new System.Drawing.Point(3, 79);
            this.uiLabel2.Name = "uiLabel2";
            this.uiLabel2.Size = new System.Drawing.Size(0, 21);
            this.uiLabel2.TabIndex = 106;
            this.uiLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.uiLabel2.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnClearAddProcRegion
            // 
            this.bnClearAddProcRegion.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnClearAddProcRegion.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnClearAddProcRegion.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnClearAddProcRegion.Location = new System.Drawing.Point(132, 116);
            this.bnClearAddProcRegion.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnClearAddProcRegion.Name = "bnClearAddProcRegion";
            this.bnClearAddProcRegion.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnClearAddProcRegion.ShowFocusLine = true;
            this.bnClearAddProcRegion.Size = new System.Drawing.Size(119, 30);
            this.bnClearAddProcRegion.Style = Sunny.UI.UIStyle.Custom;
            this.bnClearAddProcRegion.StyleCustomMode = true;
            this.bnClearAddProcRegion.TabIndex = 105;
            this.bnClearAddProcRegion.Text = "清除加入列表";
            this.bnClearAddProcRegion.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnClearAddProcRegion.Click += new System.EventHandler(this.bnClearAddProcRegion_Click);
            // 
            // bnAddProcRegion
            // 
            this.bnAddProcRegion.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnAddProcRegion.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnAddProcRegion.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnAddProcRegion.Location = new System.Drawing.Point(7, 116);
            this.bnAddProcRegion.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnAddProcRegion.Name = "bnAddProcRegion";
            this.bnAddProcRegion.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnAddProcRegion.ShowFocusLine = true;
            this.bnAddProcRegion.Size = new System.Drawing.Size(101, 30);
            this.bnAddProcRegion.Style = Sunny.UI.UIStyle.Custom;
            this.bnAddProcRegion.StyleCustomMode = true;
            this.bnAddProcRegion.TabIndex = 104;
            this.bnAddProcRegion.Text = "加入列表";
            this.bnAddProcRegion.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnAddProcRegion.Click += new System.EventHandler(this.bnAddProcRegion_Click);
            // 
            // txtThreUp
            // 
            this.txtThreUp.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtThreUp.Location = new System.Drawing.Point(83, 42);
            this.txtThreUp.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtThreUp.Maximum = 255;
            this.txtThreUp.Minimum = 0;
            this.txtThreUp.MinimumSize = new System.Drawing.Size(100, 0);
            this.txtThreUp.Name = "txtThreUp";
            this.txtThreUp.ShowText = false;
            this.txtThreUp.Size = new System.Drawing.Size(100, 27);
            this.txtThreUp.TabIndex = 41;
            this.txtThreUp.Text = "uiIntegerUpDown2";
            this.txtThreUp.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtThreUp.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // txtThreDown
            // 
            this.txtThreDown.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtThreDown.Location = new System.Drawing.Point(83, 5);
            this.txtThreDown.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtThreDown.Maximum = 255;
            this.txtThreDown.Minimum = 0;
            this.txtThreDown.MinimumSize = new System.Drawing.Size(100, 0);
            this.txtThreDown.Name = "txtThreDown";
            this.txtThreDown.ShowText = false;
            this.txtThreDown.Size = new System.Drawing.Size(100, 27);
            this.txtThreDown.TabIndex = 39;
            this.txtThreDown.Text = "uiIntegerUpDown1";
            this.txtThreDown.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtThreDown.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // lblThreDown
            // 
            this.lblThreDown.AutoSize = true;
            this.lblThreDown.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblThreDown.Location = new System.Drawing.Point(3, 8);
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
            this.lblThreUp.Location = new System.Drawing.Point(3, 42);
            this.lblThreUp.Name = "lblThreUp";
            this.lblThreUp.Size = new System.Drawing.Size(90, 21);
            this.lblThreUp.TabIndex = 40;
            this.lblThreUp.Text = "灰度上限：";
            this.lblThreUp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblThreUp.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // tabPage10
            // 
            this.tabPage10.Controls.Add(this.ckUnion);
            this.tabPage10.Controls.Add(this.txtMinLength);
            this.tabPage10.Controls.Add(this.bnClearAddProcXLD);
            this.tabPage10.Controls.Add(this.bnAddProcXLD);
            this.tabPage10.Controls.Add(this.txtCannyAlpha);
            this.tabPage10.Controls.Add(this.uiLabel5);
            this.tabPage10.Controls.Add(this.uiLabel15);
            this.tabPage10.Controls.Add(this.CannyHigh);
            this.tabPage10.Controls.Add(this.CannyLow);
            this.tabPage10.Controls.Add(this.uiLabel13);
            this.tabPage10.Controls.Add(this.uiLabel14);
            this.tabPage10.Location = new System.Drawing.Point(0, 40);
            this.tabPage10.Name = "tabPage10";
            this.tabPage10.Size = new System.Drawing.Size(200, 60);
            this.tabPage10.TabIndex = 3;
            this.tabPage10.Text = "极性";
            this.tabPage10.UseVisualStyleBackColor = true;
            // 
            // ckUnion
            // 
            this.ckUnion.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ckUnion.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ckUnion.Location = new System.Drawing.Point(202, 120);
            this.ckUnion.MinimumSize = new System.Drawing.Size(1, 1);
            this.ckUnion.Name = "ckUnion";
            this.ckUnion.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.ckUnion.Size = new System.Drawing.Size(74, 29);
            this.ckUnion.TabIndex = 108;
            this.ckUnion.Text = "连接";
            this.ckUnion.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // txtMinLength
            // 
            this.txtMinLength.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtMinLength.Location = new System.Drawing.Point(83, 122);
            this.txtMinLength.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtMinLength.Maximum = 500000;
            this.txtMinLength.Minimum = 1;
            this.txtMinLength.MinimumSize = new System.Drawing.Size(100, 0);
            this.txtMinLength.Name = "txtMinLength";
            this.txtMinLength.ShowText = false;
            this.txtMinLength.Size = new System.Drawing.Size(100, 27);
            this.txtMinLength.TabIndex = 107;
            this.txtMinLength.Text = "uiIntegerUpDown2";
            this.txtMinLength.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtMinLength.Value = 10;
            this.txtMinLength.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnClearAddProcXLD
            // 
            this.bnClearAddProcXLD.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnClearAddProcXLD.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnClearAddProcXLD.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnClearAddProcXLD.Location = new System.Drawing.Point(172, 78);
            this.bnClearAddProcXLD.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnClearAddProcXLD.Name = "bnClearAddProcXLD";
            this.bnClearAddProcXLD.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnClearAddProcXLD.ShowFocusLine = true;
            this.bnClearAddProcXLD.Size = new System.Drawing.Size(119, 30);
            this.bnClearAddProcXLD.Style = Sunny.UI.UIStyle.Custom;
            this.bnClearAddProcXLD.StyleCustomMode = true;
            this.bnClearAddProcXLD.TabIndex = 106;
            this.bnClearAddProcXLD.Text = "清除加入列表";
            this.bnClearAddProcXLD.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnClearAddProcXLD.Click += new System.EventHandler(this.bnClearAddProcXLD_Click);
            // 
            // bnAddProcXLD
            // 
            this.bnAddProcXLD.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnAddProcXLD.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnAddProcXLD.ForeSelectedColor = System.Drawing.Color.Empty;
            this.bnAddProcXLD.Location = new System.Drawing.Point(190, 42);
            this.bnAddProcXLD.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnAddProcXLD.Name = "bnAddProcXLD";
            this.bnAddProcXLD.RectSelectedColor = System.Drawing.Color.Empty;
            this.bnAddProcXLD.ShowFocusLine = true;
            this.bnAddProcXLD.Size = new System.Drawing.Size(101, 30);
            this.bnAddProcXLD.Style = Sunny.UI.UIStyle.Custom;
            this.bnAddProcXLD.StyleCustomMode = true;
            this.bnAddProcXLD.TabIndex = 105;
            this.bnAddProcXLD.Text = "加入列表";
            this.bnAddProcXLD.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnAddProcXLD.Click += new System.EventHandler(this.bnAddProcXLD_Click);
            // 
            // txtCannyAlpha
            // 
            this.txtCannyAlpha.ButtonSymbol = 61761;
            this.txtCannyAlpha.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtCannyAlpha.DoubleValue = 1D;
            this.txtCannyAlpha.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtCannyAlpha.Location = new System.Drawing.Point(95, 79);
            this.txtCannyAlpha.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtCannyAlpha.Maximum = 5D;
            this.txtCannyAlpha.Minimum = 0.5D;
            this.txtCannyAlpha.MinimumSize = new System.Drawing.Size(1, 1);
            this.txtCannyAlpha.Name = "txtCannyAlpha";
            this.txtCannyAlpha.Padding = new System.Windows.Forms.Padding(5);
            this.txtCannyAlpha.ShowText = false;
            this.txtCannyAlpha.Size = new System.Drawing.Size(61, 29);
            this.txtCannyAlpha.TabIndex = 80;
            this.txtCannyAlpha.Text = "1.00";
            this.txtCannyAlpha.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtCannyAlpha.Type = Sunny.UI.UITextBox.UIEditType.Double;
            this.txtCannyAlpha.Watermark = "";
            this.txtCannyAlpha.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // uiLabel5
            // 
            this.uiLabel5.AutoSize = true;
            this.uiLabel5.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiLabel5.Location = new System.Drawing.Point(3, 124);
            this.uiLabel5.Name = "uiLabel5";
            this.uiLabel5.Size = new System.Drawing.Size(78, 21);
            this.uiLabel5.TabIndex = 81;
            this.uiLabel5.Text = "最小长度:";
            this.uiLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.uiLabel5.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // uiLabel15
            // 
            this.uiLabel15.AutoSize = true;
            this.uiLabel15.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiLabel15.Location = new System.Drawing.Point(2, 83);
            this.uiLabel15.Name = "uiLabel15";
            this.uiLabel15.Size = new System.Drawing.Size(102, 21);
            this.uiLabel15.TabIndex = 81;
            this.uiLabel15.Text = "平滑Alpha：";
            this.uiLabel15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.uiLabel15.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // CannyHigh
            // 
            this.CannyHigh.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.CannyHigh.Location = new System.Drawing.Point(83, 42);
            this.CannyHigh.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.CannyHigh.Maximum = 255;
            this.CannyHigh.Minimum = 1;
            this.CannyHigh.MinimumSize = new System.Drawing.Size(100, 0);
            this.CannyHigh.Name = "CannyHigh";
            this.CannyHigh.ShowText = false;
            this.CannyHigh.Size = new System.Drawing.Size(100, 27);
            this.CannyHigh.TabIndex = 45;
            this.CannyHigh.Text = "uiIntegerUpDown2";
            this.CannyHigh.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.CannyHigh.Value = 40;
            this.CannyHigh.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // CannyLow
            // 
            this.CannyLow.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.CannyLow.Location = new System.Drawing.Point(83, 5);
            this.CannyLow.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.CannyLow.Maximum = 255;
            this.CannyLow.Minimum = 1;
            this.CannyLow.MinimumSize = new System.Drawing.Size(100, 0);
            this.CannyLow.Name = "CannyLow";
            this.CannyLow.ShowText = false;
            this.CannyLow.Size = new System.Drawing.Size(100, 27);
            this.CannyLow.TabIndex = 43;
            this.CannyLow.Text = "uiIntegerUpDown1";
            this.CannyLow.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.CannyLow.Value = 20;
            this.CannyLow.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // uiLabel13
            // 
            this.uiLabel13.AutoSize = true;
            this.uiLabel13.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiLabel13.Location = new System.Drawing.Point(3, 8);
            this.uiLabel13.Name = "uiLabel13";
            this.uiLabel13.Size = new System.Drawing.Size(90, 21);
            this.uiLabel13.TabIndex = 42;
            this.uiLabel13.Text = "滞后下限：";
            this.uiLabel13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.uiLabel13.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // uiLabel14
            // 
            this.uiLabel14.AutoSize = true;
            this.uiLabel14.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiLabel14.Location = new System.Drawing.Point(3, 42);
            this.uiLabel14.Name = "uiLabel14";
            this.uiLabel14.Size = new System.Drawing.Size(90, 21);
            this.uiLabel14.TabIndex = 44;
            this.uiLabel14.Text = "滞后上限：";
            this.uiLabel14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.uiLabel14.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // tableLayoutRight
            // 
            this.tableLayoutRight.ColumnCount = 1;
            this.tableLayoutRight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutRight.Controls.Add(this.tvProcRegions, 0, 0);
            this.tableLayoutRight.Controls.Add(this.uiTabControl2, 0, 1);
            this.tableLayoutRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutRight.Location = new System.Drawing.Point(1250, 160);
            this.tableLayoutRight.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutRight.Name = "tableLayoutRight";
            this.tableLayoutRight.RowCount = 2;
            this.tableLayoutRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.tableLayoutRight.Size = new System.Drawing.Size(300, 990);
            this.tableLayoutRight.TabIndex = 42;
            // 
            // tvProcRegions
            // 
            this.tvProcRegions.BackColor = System.Drawing.Color.White;
            this.tvProcRegions.CheckBoxes = true;
            this.tvProcRegions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvProcRegions.FillColor = System.Drawing.Color.White;
            this.tvProcRegions.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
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
            this.tvProcRegions.Size = new System.Drawing.Size(298, 688);
            this.tvProcRegions.Style = Sunny.UI.UIStyle.Custom;
            this.tvProcRegions.TabIndex = 42;
            this.tvProcRegions.Text = null;
            this.tvProcRegions.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.tvProcRegions.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // uiTabControl2
            // 
            this.uiTabControl2.Controls.Add(this.tabPage3);
            this.uiTabControl2.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.uiTabControl2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiTabControl2.Frame = null;
            this.uiTabControl2.ItemSize = new System.Drawing.Size(60, 40);
            this.uiTabControl2.Location = new System.Drawing.Point(1, 691);
            this.uiTabControl2.MainPage = "";
            this.uiTabControl2.Margin = new System.Windows.Forms.Padding(1);
            this.uiTabControl2.MenuStyle = Sunny.UI.UIMenuStyle.Custom;
            this.uiTabControl2.Name = "uiTabControl2";
            this.uiTabControl2.SelectedIndex = 0;
            this.uiTabControl2.Size = new System.Drawing.Size(298, 278);
            this.uiTabControl2.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.uiTabControl2.TabIndex = 41;
            this.uiTabControl2.TabUnSelectedForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.uiTabControl2.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.proGrid2);
            this.tabPage3.Location = new System.Drawing.Point(0, 40);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(298, 238);
            this.tabPage3.TabIndex = 3;
            this.tabPage3.Text = "清晰度定位";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // proGrid2
            // 
            this.proGrid2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.proGrid2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.proGrid2.HelpBackColor = System.Drawing.Color.FromArgb(235, 243, 255);
            this.proGrid2.LineColor = System.Drawing.Color.FromArgb(80, 160, 255);
            this.proGrid2.Location = new System.Drawing.Point(0, 0);
            this.proGrid2.Margin = new System.Windows.Forms.Padding(1);
            this.proGrid2.Name = "proGrid2";
            this.proGrid2.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.proGrid2.Size = new System.Drawing.Size(298, 238);
            this.proGrid2.TabIndex = 41;
            this.proGrid2.ToolbarVisible = false;
            this.proGrid2.ViewBackColor = System.Drawing.Color.FromArgb(235, 243, 255);
            // 
            // PanelDefinitionModel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutAll);
            this.Name = "PanelDefinitionModel";
            this.Size = new System.Drawing.Size(1550, 1150);
            this.tableLayoutAll.ResumeLayout(false);
            this.pnUp.ResumeLayout(false);
            this.uiTabSeg.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage10.ResumeLayout(false);
            this.tabPage10.PerformLayout();
            this.tableLayoutRight.ResumeLayout(false);
            this.uiTabControl2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutAll;
        private Sunny.UI.UIPanel pnUp;
        private Sunny.UI.UIButton bnFile;
        private Sunny.UI.UIButton bnSaveModel;
        private Sunny.UI.UIButton bnRect;
        private Sunny.UI.UILine uiLine3;
        private Sunny.UI.UILine uiLine2;
        private Sunny.UI.UIButton bnSave;
        private Sunny.UI.UIRadioButton rdCanny;
        private Sunny.UI.UIRadioButton rdContour;
        private Sunny.UI.UITabControl uiTabSeg;
        private System.Windows.Forms.TabPage tabPage1;
        private Sunny.UI.UIIntegerUpDown txtMinArea;
        private Sunny.UI.UILabel uiLabel2;
        private Sunny.UI.UIButton bnClearAddProcRegion;
        private Sunny.UI.UIButton bnAddProcRegion;
        private Sunny.UI.UIIntegerUpDown txtThreUp;
        private Sunny.UI.UIIntegerUpDown txtThreDown;
        private Sunny.UI.UILabel lblThreDown;
        private Sunny.UI.UILabel lblThreUp;
        private System.Windows.Forms.TabPage tabPage10;
        private Sunny.UI.UICheckBox ckUnion;
        private Sunny.UI.UIIntegerUpDown txtMinLength;
        private Sunny.UI.UIButton bnClearAddProcXLD;
        private Sunny.UI.UIButton bnAddProcXLD;
        private Sunny.UI.UITextBox txtCannyAlpha;
        private Sunny.UI.UILabel uiLabel5;
        private Sunny.UI.UILabel uiLabel15;
        private Sunny.UI.UIIntegerUpDown CannyHigh;
        private Sunny.UI.UIIntegerUpDown CannyLow;
        private Sunny.UI.UILabel uiLabel13;
        private Sunny.UI.UILabel uiLabel14;
        private System.Windows.Forms.TableLayoutPanel tableLayoutRight;
        private Sunny.UI.UITreeView tvProcRegions;
        private Sunny.UI.UITabControl uiTabControl2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.PropertyGrid proGrid2;
        private Sunny.UI.UIButton bnCalDefination;
        private Sunny.UI.UIButton bnModelTest;
        private Sunny.UI.UICheckBox ckByRegion;
        private Sunny.UI.UIButton bnSaveModelImage;
    }
}
