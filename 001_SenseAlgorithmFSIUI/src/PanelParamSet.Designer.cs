namespace Sense.Algorithm.FSI.UI
{
    partial class PanelParamSet
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        private void InitializeComponent()
        {
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("节点2");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("节点3");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("节点0", new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2});
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("节点1");
            this.uiPanel1 = new Sunny.UI.UIPanel();
            this.tableLayoutAll = new System.Windows.Forms.TableLayoutPanel();
            this.uiTabControl2 = new Sunny.UI.UITabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.uiTabControl3 = new Sunny.UI.UITabControl();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.proGrid1 = new System.Windows.Forms.PropertyGrid();
            this.tpDefect = new System.Windows.Forms.TabPage();
            this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
            this.pnUp = new Sunny.UI.UIPanel();
            this.bnMerge = new Sunny.UI.UIButton();
            this.bnSave = new Sunny.UI.UIButton();
            this.tvRegions = new Sunny.UI.UITreeView();
            this.gpTest = new Sunny.UI.UIGroupBox();
            this.ckNeedle = new Sunny.UI.UICheckBox();
            this.rbSimulate = new Sunny.UI.UIRadioButton();
            this.rbNormal = new Sunny.UI.UIRadioButton();
            this.uiLblimageName = new Sunny.UI.UILabel();
            this.uiTxbImageName = new Sunny.UI.UITextBox();
            this.ckShowMode = new Sunny.UI.UICheckBox();
            this.bnPre = new Sunny.UI.UIButton();
            this.bnCurr = new Sunny.UI.UIButton();
            this.bnNext = new Sunny.UI.UIButton();
            this.gbImages = new Sunny.UI.UIGroupBox();
            this.cbDie = new Sunny.UI.UIComboBox();
            this.uiLabel2 = new Sunny.UI.UILabel();
            this.cbSiteIndex = new Sunny.UI.UIComboBox();
            this.uiLabel1 = new Sunny.UI.UILabel();
            this.bnImport = new Sunny.UI.UIButton();
            this.bnReadImgs = new Sunny.UI.UIButton();
            this.bnFolder = new Sunny.UI.UIButton();
            this.bnFile = new Sunny.UI.UIButton();
            this.FBD = new System.Windows.Forms.FolderBrowserDialog();
            this.uiPanel1.SuspendLayout();
            this.tableLayoutAll.SuspendLayout();
            this.uiTabControl2.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.uiTabControl3.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tableLayoutMain.SuspendLayout();
            this.pnUp.SuspendLayout();
            this.gpTest.SuspendLayout();
            this.gbImages.SuspendLayout();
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
            this.tableLayoutAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 550F));
            this.tableLayoutAll.Controls.Add(this.uiTabControl2, 1, 0);
            this.tableLayoutAll.Controls.Add(this.tableLayoutMain, 0, 0);
            this.tableLayoutAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutAll.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutAll.Margin = new System.Windows.Forms.Padding(1);
            this.tableLayoutAll.Name = "tableLayoutAll";
            this.tableLayoutAll.RowCount = 1;
            this.tableLayoutAll.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutAll.Size = new System.Drawing.Size(1600, 1200);
            this.tableLayoutAll.TabIndex = 0;
            // 
            // uiTabControl2
            // 
            this.uiTabControl2.Controls.Add(this.tabPage1);
            this.uiTabControl2.Controls.Add(this.tpDefect);
            this.uiTabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiTabControl2.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.uiTabControl2.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiTabControl2.Frame = null;
            this.uiTabControl2.ItemSize = new System.Drawing.Size(120, 60);
            this.uiTabControl2.Location = new System.Drawing.Point(1051, 1);
            this.uiTabControl2.MainPage = "";
            this.uiTabControl2.Margin = new System.Windows.Forms.Padding(1);
            this.uiTabControl2.MenuStyle = Sunny.UI.UIMenuStyle.Custom;
            this.uiTabControl2.Name = "uiTabControl2";
            this.uiTabControl2.SelectedIndex = 0;
            this.uiTabControl2.Size = new System.Drawing.Size(548, 1198);
            this.uiTabControl2.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.uiTabControl2.TabIndex = 41;
            this.uiTabControl2.TabUnSelectedForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.uiTabControl2.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.uiTabControl2.SelectedIndexChanged += new System.EventHandler(this.uiTabControl2_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.uiTabControl3);
            this.tabPage1.Location = new System.Drawing.Point(0, 60);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(548, 1138);
            this.tabPage1.TabIndex = 1;
            this.tabPage1.Text = "参数";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // uiTabControl3
            // 
            this.uiTabControl3.Controls.Add(this.tabPage5);
            this.uiTabControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiTabControl3.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.uiTabControl3.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiTabControl3.Frame = null;
            this.uiTabControl3.ItemSize = new System.Drawing.Size(80, 40);
            this.uiTabControl3.Location = new System.Drawing.Point(0, 0);
            this.uiTabControl3.MainPage = "";
            this.uiTabControl3.Margin = new System.Windows.Forms.Padding(1);
            this.uiTabControl3.MenuStyle = Sunny.UI.UIMenuStyle.Custom;
            this.uiTabControl3.Name = "uiTabControl3";
            this.uiTabControl3.SelectedIndex = 0;
            this.uiTabControl3.Size = new System.Drawing.Size(548, 1138);
            this.uiTabControl3.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.uiTabControl3.TabIndex = 40;
            this.uiTabControl3.TabUnSelectedForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.uiTabControl3.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.proGrid1);
            this.tabPage5.Location = new System.Drawing.Point(0, 40);
            this.tabPage5.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(548, 1098);
            this.tabPage5.TabIndex = 0;
            this.tabPage5.Text = "普通瑕疵";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // proGrid1
            // 
            this.proGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.proGrid1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.proGrid1.HelpBackColor = System.Drawing.Color.FromArgb(235, 243, 255);
            this.proGrid1.LargeButtons = true;
            this.proGrid1.LineColor = System.Drawing.Color.FromArgb(80, 160, 255);
            this.proGrid1.Location = new System.Drawing.Point(0, 0);
            this.proGrid1.Margin = new System.Windows.Forms.Padding(1);
            this.proGrid1.Name = "proGrid1";
            this.proGrid1.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.proGrid1.Size = new System.Drawing.Size(548, 1098);
            this.proGrid1.TabIndex = 36;
            this.proGrid1.ToolbarVisible = false;
            this.proGrid1.ViewBackColor = System.Drawing.Color.FromArgb(235, 243, 255);
            this.proGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.proGrid1_PropertyValueChanged);
            // 
            // tpDefect
            // 
            this.tpDefect.Location = new System.Drawing.Point(0, 40);
            this.tpDefect.Margin = new System.Windows.Forms.Padding(0);
            this.tpDefect.Name = "tpDefect";
            this.tpDefect.Size = new System.Drawing.Size(200, 60);
            this.tpDefect.TabIndex = 0;
            this.tpDefect.Text = "缺陷检出情况";
            this.tpDefect.UseVisualStyleBackColor = true;
            // 
            // tableLayoutMain
            // 
            this.tableLayoutMain.ColumnCount = 1;
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutMain.Controls.Add(this.pnUp, 0, 0);
            this.tableLayoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutMain.Name = "tableLayoutMain";
            this.tableLayoutMain.RowCount = 2;
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutMain.Size = new System.Drawing.Size(1050, 1200);
            this.tableLayoutMain.TabIndex = 42;
            // 
            // pnUp
            // 
            this.pnUp.Controls.Add(this.bnMerge);
            this.pnUp.Controls.Add(this.bnSave);
            this.pnUp.Controls.Add(this.tvRegions);
            this.pnUp.Controls.Add(this.gpTest);
            this.pnUp.Controls.Add(this.gbImages);
            this.pnUp.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.pnUp.Location = new System.Drawing.Point(1, 1);
            this.pnUp.Margin = new System.Windows.Forms.Padding(1);
            this.pnUp.MinimumSize = new System.Drawing.Size(1, 1);
            this.pnUp.Name = "pnUp";
            this.pnUp.Size = new System.Drawing.Size(1048, 193);
            this.pnUp.TabIndex = 0;
            this.pnUp.Text = null;
            this.pnUp.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.pnUp.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnMerge
            // 
            this.bnMerge.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnMerge.FillColor = System.Drawing.Color.FromArgb(220, 155, 40);
            this.bnMerge.FillColor2 = System.Drawing.Color.FromArgb(220, 155, 40);
            this.bnMerge.FillHoverColor = System.Drawing.Color.FromArgb(227, 175, 83);
            this.bnMerge.FillPressColor = System.Drawing.Color.FromArgb(176, 124, 32);
            this.bnMerge.FillSelectedColor = System.Drawing.Color.FromArgb(176, 124, 32);
            this.bnMerge.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnMerge.Location = new System.Drawing.Point(922, 94);
            this.bnMerge.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnMerge.Name = "bnMerge";
            this.bnMerge.RectColor = System.Drawing.Color.FromArgb(220, 155, 40);
            this.bnMerge.RectHoverColor = System.Drawing.Color.FromArgb(227, 175, 83);
            this.bnMerge.RectPressColor = System.Drawing.Color.FromArgb(176, 124, 32);
            this.bnMerge.RectSelectedColor = System.Drawing.Color.FromArgb(176, 124, 32);
            this.bnMerge.ShowFocusLine = true;
            this.bnMerge.Size = new System.Drawing.Size(122, 37);
            this.bnMerge.Style = Sunny.UI.UIStyle.Orange;
            this.bnMerge.StyleCustomMode = true;
            this.bnMerge.TabIndex = 102;
            this.bnMerge.Text = "后处理结果";
            this.bnMerge.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnMerge.Click += new System.EventHandler(this.bnMerge_Click);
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
            this.bnSave.Location = new System.Drawing.Point(922, 153);
            this.bnSave.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnSave.Name = "bnSave";
            this.bnSave.RectColor = System.Drawing.Color.FromArgb(220, 155, 40);
            this.bnSave.RectHoverColor = System.Drawing.Color.FromArgb(227, 175, 83);
            this.bnSave.RectPressColor = System.Drawing.Color.FromArgb(176, 124, 32);
            this.bnSave.RectSelectedColor = System.Drawing.Color.FromArgb(176, 124, 32);
            this.bnSave.ShowFocusLine = true;
            this.bnSave.Size = new System.Drawing.Size(122, 37);
            this.bnSave.Style = Sunny.UI.UIStyle.Orange;
            this.bnSave.StyleCustomMode = true;
            this.bnSave.TabIndex = 75;
            this.bnSave.Text = "保存参数";
            this.bnSave.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnSave.Click += new System.EventHandler(this.bnSave_Click);
            // 
            // tvRegions
            // 
            this.tvRegions.BackColor = System.Drawing.Color.White;
            this.tvRegions.CheckBoxes = true;
            this.tvRegions.FillColor = System.Drawing.Color.White;
            this.tvRegions.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.tvRegions.LineColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.tvRegions.Location = new System.Drawing.Point(622, 5);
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
            this.tvRegions.ShowLines = true;
            this.tvRegions.ShowText = false;
            this.tvRegions.Size = new System.Drawing.Size(293, 188);
            this.tvRegions.TabIndex = 101;
            this.tvRegions.Text = null;
            this.tvRegions.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.tvRegions.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.tvRegions.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvRegions_AfterSelect);
            // 
            // gpTest
            // 
            this.gpTest.Controls.Add(this.ckNeedle);
            this.gpTest.Controls.Add(this.rbSimulate);
            this.gpTest.Controls.Add(this.rbNormal);
            this.gpTest.Controls.Add(this.uiLblimageName);
            this.gpTest.Controls.Add(this.uiTxbImageName);
            this.gpTest.Controls.Add(this.ckShowMode);
            this.gpTest.Controls.Add(this.bnPre);
            this.gpTest.Controls.Add(this.bnCurr);
            this.gpTest.Controls.Add(this.bnNext);
            this.gpTest.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.gpTest.Location = new System.Drawing.Point(284, 5);
            this.gpTest.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.gpTest.MinimumSize = new System.Drawing.Size(1, 1);
            this.gpTest.Name = "gpTest";
            this.gpTest.Padding = new System.Windows.Forms.Padding(0, 32, 0, 0);
            this.gpTest.Size = new System.Drawing.Size(330, 191);
            this.gpTest.TabIndex = 100;
            this.gpTest.Text = "单张测试";
            this.gpTest.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.gpTest.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // ckNeedle
            // 
            this.ckNeedle.Checked = true;
            this.ckNeedle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ckNeedle.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ckNeedle.Location = new System.Drawing.Point(14, 110);
            this.ckNeedle.MinimumSize = new System.Drawing.Size(1, 1);
            this.ckNeedle.Name = "ckNeedle";
            this.ckNeedle.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.ckNeedle.Size = new System.Drawing.Size(122, 29);
            this.ckNeedle.TabIndex = 72;
            this.ckNeedle.Text = "是否针迹";
            this.ckNeedle.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // rbSimulate
            // 
            this.rbSimulate.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbSimulate.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.rbSimulate.Location = new System.Drawing.Point(237, 75);
            this.rbSimulate.MinimumSize = new System.Drawing.Size(1, 1);
            this.rbSimulate.Name = "rbSimulate";
            this.rbSimulate.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.rbSimulate.Size = new System.Drawing.Size(65, 29);
            this.rbSimulate.TabIndex = 71;
            this.rbSimulate.Text = "仿真";
            this.rbSimulate.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // rbNormal
            // 
            this.rbNormal.Checked = true;
            this.rbNormal.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbNormal.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.rbNormal.Location = new System.Drawing.Point(163, 75);
            this.rbNormal.MinimumSize = new System.Drawing.Size(1, 1);
            this.rbNormal.Name = "rbNormal";
            this.rbNormal.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.rbNormal.Size = new System.Drawing.Size(65, 29);
            this.rbNormal.TabIndex = 70;
            this.rbNormal.Text = "正常";
            this.rbNormal.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // uiLblimageName
            // 
            this.uiLblimageName.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiLblimageName.Location = new System.Drawing.Point(19, 148);
            this.uiLblimageName.Name = "uiLblimageName";
            this.uiLblimageName.Size = new System.Drawing.Size(69, 31);
            this.uiLblimageName.TabIndex = 38;
            this.uiLblimageName.Text = "图片名:";
            this.uiLblimageName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.uiLblimageName.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // uiTxbImageName
            // 
            this.uiTxbImageName.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiTxbImageName.Location = new System.Drawing.Point(102, 150);
            this.uiTxbImageName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.uiTxbImageName.MinimumSize = new System.Drawing.Size(1, 16);
            this.uiTxbImageName.Name = "uiTxbImageName";
            this.uiTxbImageName.ShowText = false;
            this.uiTxbImageName.Size = new System.Drawing.Size(180, 29);
            this.uiTxbImageName.TabIndex = 37;
            this.uiTxbImageName.Text = "图片名";
            this.uiTxbImageName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.uiTxbImageName.Watermark = "";
            this.uiTxbImageName.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // ckShowMode
            // 
            this.ckShowMode.Checked = true;
            this.ckShowMode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ckShowMode.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ckShowMode.Location = new System.Drawing.Point(14, 75);
            this.ckShowMode.MinimumSize = new System.Drawing.Size(1, 1);
            this.ckShowMode.Name = "ckShowMode1";
            this.ckShowMode.Padding = new System.Windows.Forms.Padding(22, 0, 0, 0);
            this.ckShowMode.Size = new System.Drawing.Size(122, 29);
            this.ckShowMode.TabIndex = 36;
            this.ckShowMode.Text = "是否显示结果";
            this.ckShowMode.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.ckShowMode.CheckedChanged += new System.EventHandler(this.ckShowMode_CheckedChanged);
            // 
            // bnPre
            // 
            this.bnPre.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnPre.Enabled = false;
            this.bnPre.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnPre.Location = new System.Drawing.Point(190, 25);
            this.bnPre.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnPre.Name = "bnPre";
            this.bnPre.ShowFocusLine = true;
            this.bnPre.Size = new System.Drawing.Size(74, 35);
            this.bnPre.TabIndex = 13;
            this.bnPre.Text = "上一张";
            this.bnPre.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnPre.Click += new System.EventHandler(this.bnPre_Click);
            // 
            // bnCurr
            // 
            this.bnCurr.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnCurr.Enabled = false;
            this.bnCurr.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnCurr.Location = new System.Drawing.Point(102, 25);
            this.bnCurr.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnCurr.Name = "bnCurr";
            this.bnCurr.ShowFocusLine = true;
            this.bnCurr.Size = new System.Drawing.Size(74, 35);
            this.bnCurr.TabIndex = 12;
            this.bnCurr.Text = "当前";
            this.bnCurr.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnCurr.Click += new System.EventHandler(this.bnCurr_Click);
            // 
            // bnNext
            // 
            this.bnNext.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnNext.Enabled = false;
            this.bnNext.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnNext.Location = new System.Drawing.Point(14, 25);
            this.bnNext.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnNext.Name = "bnNext";
            this.bnNext.ShowFocusLine = true;
            this.bnNext.Size = new System.Drawing.Size(74, 35);
            this.bnNext.TabIndex = 11;
            this.bnNext.Text = "下一张";
            this.bnNext.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnNext.Click += new System.EventHandler(this.bnNext_Click);
            // 
            // gbImages
            // 
            this.gbImages.Controls.Add(this.cbDie);
            this.gbImages.Controls.Add(this.uiLabel2);
            this.gbImages.Controls.Add(this.cbSiteIndex);
            this.gbImages.Controls.Add(this.uiLabel1);
            this.gbImages.Controls.Add(this.bnImport);
            this.gbImages.Controls.Add(this.bnReadImgs);
            this.gbImages.Controls.Add(this.bnFolder);
            this.gbImages.Controls.Add(this.bnFile);
            this.gbImages.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.gbImages.Location = new System.Drawing.Point(0, 5);
            this.gbImages.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.gbImages.MinimumSize = new System.Drawing.Size(1, 1);
            this.gbImages.Name = "gbImages";
            this.gbImages.Padding = new System.Windows.Forms.Padding(0, 32, 0, 0);
            this.gbImages.Size = new System.Drawing.Size(276, 191);
            this.gbImages.TabIndex = 99;
            this.gbImages.Text = "输入图像选择";
            this.gbImages.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.gbImages.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // cbDie
            // 
            this.cbDie.DataSource = null;
            this.cbDie.DropDownStyle = Sunny.UI.UIDropDownStyle.DropDownList;
            this.cbDie.FillColor = System.Drawing.Color.White;
            this.cbDie.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbDie.Location = new System.Drawing.Point(142, 113);
            this.cbDie.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cbDie.MinimumSize = new System.Drawing.Size(63, 0);
            this.cbDie.Name = "cbDie";
            this.cbDie.Padding = new System.Windows.Forms.Padding(0, 0, 30, 2);
            this.cbDie.Size = new System.Drawing.Size(122, 29);
            this.cbDie.TabIndex = 117;
            this.cbDie.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.cbDie.Watermark = "";
            this.cbDie.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // uiLabel2
            // 
            this.uiLabel2.AutoSize = true;
            this.uiLabel2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiLabel2.Location = new System.Drawing.Point(39, 116);
            this.uiLabel2.Name = "uiLabel2";
            this.uiLabel2.Size = new System.Drawing.Size(93, 21);
            this.uiLabel2.TabIndex = 116;
            this.uiLabel2.Text = "DieIndex：";
            this.uiLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.uiLabel2.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // cbSiteIndex
            // 
            this.cbSiteIndex.DataSource = null;
            this.cbSiteIndex.DropDownStyle = Sunny.UI.UIDropDownStyle.DropDownList;
            this.cbSiteIndex.FillColor = System.Drawing.Color.White;
            this.cbSiteIndex.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbSiteIndex.Location = new System.Drawing.Point(142, 151);
            this.cbSiteIndex.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cbSiteIndex.MinimumSize = new System.Drawing.Size(63, 0);
            this.cbSiteIndex.Name = "cbSiteIndex";
            this.cbSiteIndex.Padding = new System.Windows.Forms.Padding(0, 0, 30, 2);
            this.cbSiteIndex.Size = new System.Drawing.Size(122, 29);
            this.cbSiteIndex.TabIndex = 115;
            this.cbSiteIndex.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.cbSiteIndex.Watermark = "";
            this.cbSiteIndex.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // uiLabel1
            // 
            this.uiLabel1.AutoSize = true;
            this.uiLabel1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.uiLabel1.Location = new System.Drawing.Point(39, 154);
            this.uiLabel1.Name = "uiLabel1";
            this.uiLabel1.Size = new System.Drawing.Size(96, 21);
            this.uiLabel1.TabIndex = 114;
            this.uiLabel1.Text = "SiteIndex：";
            this.uiLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.uiLabel1.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // bnImport
            // 
            this.bnImport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnImport.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnImport.Location = new System.Drawing.Point(14, 69);
            this.bnImport.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnImport.Name = "bnImport";
            this.bnImport.ShowFocusLine = true;
            this.bnImport.Size = new System.Drawing.Size(122, 35);
            this.bnImport.TabIndex = 42;
            this.bnImport.Text = "导入默认图片";
            this.bnImport.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnImport.Click += new System.EventHandler(this.bnImport_Click);
            // 
            // bnReadImgs
            // 
            this.bnReadImgs.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnReadImgs.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnReadImgs.Location = new System.Drawing.Point(142, 69);
            this.bnReadImgs.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnReadImgs.Name = "bnReadImgs";
            this.bnReadImgs.ShowFocusLine = true;
            this.bnReadImgs.Size = new System.Drawing.Size(122, 35);
            this.bnReadImgs.TabIndex = 41;
            this.bnReadImgs.Text = "批量读取照片";
            this.bnReadImgs.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnReadImgs.Click += new System.EventHandler(this.bnReadImgs_Click);
            // 
            // bnFolder
            // 
            this.bnFolder.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnFolder.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnFolder.Location = new System.Drawing.Point(142, 25);
            this.bnFolder.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnFolder.Name = "bnFolder";
            this.bnFolder.ShowFocusLine = true;
            this.bnFolder.Size = new System.Drawing.Size(122, 35);
            this.bnFolder.TabIndex = 6;
            this.bnFolder.Text = "选择文件夹.....";
            this.bnFolder.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnFolder.Click += new System.EventHandler(this.bnFolder_Click);
            // 
            // bnFile
            // 
            this.bnFile.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bnFile.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bnFile.Location = new System.Drawing.Point(14, 25);
            this.bnFile.MinimumSize = new System.Drawing.Size(1, 1);
            this.bnFile.Name = "bnFile";
            this.bnFile.ShowFocusLine = true;
            this.bnFile.Size = new System.Drawing.Size(122, 35);
            this.bnFile.TabIndex = 5;
            this.bnFile.Text = "选择文件";
            this.bnFile.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bnFile.Click += new System.EventHandler(this.bnFile_Click);
            // 
            // PanelParamSet
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.uiPanel1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "PanelParamSet";
            this.Size = new System.Drawing.Size(1600, 1200);
            this.Load += new System.EventHandler(this.PanelParamSet_Load);
            this.uiPanel1.ResumeLayout(false);
            this.tableLayoutAll.ResumeLayout(false);
            this.uiTabControl2.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.uiTabControl3.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tableLayoutMain.ResumeLayout(false);
            this.pnUp.ResumeLayout(false);
            this.gpTest.ResumeLayout(false);
            this.gbImages.ResumeLayout(false);
            this.gbImages.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ListViewEX lvDefects;
        private Sunny.UI.UIPanel uiPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutAll;
        private Sunny.UI.UIPanel pnUp;
        private Sunny.UI.UITabControl uiTabControl2;
        private System.Windows.Forms.TabPage tpDefect;
        private Sunny.UI.UIGroupBox gbImages;
        private Sunny.UI.UIButton bnImport;
        private Sunny.UI.UIButton bnReadImgs;
        private Sunny.UI.UIButton bnFolder;
        private Sunny.UI.UIButton bnFile;
        private Sunny.UI.UIGroupBox gpTest;
        private Sunny.UI.UICheckBox ckShowMode;
        private Sunny.UI.UIButton bnPre;
        private Sunny.UI.UIButton bnCurr;
        private Sunny.UI.UIButton bnNext;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.FolderBrowserDialog FBD;
        private Sunny.UI.UITabControl uiTabControl3;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.PropertyGrid proGrid1;
        private Sunny.UI.UITreeView tvRegions;
        private System.Windows.Forms.TableLayoutPanel tableLayoutMain;
        private Sunny.UI.UIButton bnSave;
        private Sunny.UI.UIComboBox cbSiteIndex;
        private Sunny.UI.UILabel uiLabel1;
        private Sunny.UI.UILabel uiLblimageName;
        private Sunny.UI.UITextBox uiTxbImageName;
        private Sunny.UI.UIRadioButton rbSimulate;
        private Sunny.UI.UIRadioButton rbNormal;
        private Sunny.UI.UIButton bnMerge;
        private Sunny.UI.UIComboBox cbDie;
        private Sunny.UI.UILabel uiLabel2;
        private Sunny.UI.UICheckBox ckNeedle;
    }
}
