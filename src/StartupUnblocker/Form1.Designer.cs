namespace StartupUnblocker
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ScrollNotifyListView lv;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colFilename;
        private System.Windows.Forms.ColumnHeader colEnabled;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ComboBox selector;
        private System.Windows.Forms.ImageList stateImageList;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Button errorShow;
        private System.Windows.Forms.ComboBox errorDialog;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.selector = new System.Windows.Forms.ComboBox();
            this.stateImageList = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.errorShow = new System.Windows.Forms.Button();
            this.errorDialog = new System.Windows.Forms.ComboBox();
            this.lv = new StartupUnblocker.ScrollNotifyListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colFilename = new System.Windows.Forms.ColumnHeader();
            this.colEnabled = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "file.bmp");
            // 
            // button1
            // 
            this.button1.AccessibleDescription = null;
            this.button1.AccessibleName = null;
            resources.ApplyResources(this.button1, "button1");
            this.button1.BackgroundImage = null;
            this.button1.Name = "button1";
            this.toolTip1.SetToolTip(this.button1, resources.GetString("button1.ToolTip"));
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // selector
            // 
            this.selector.AccessibleDescription = null;
            this.selector.AccessibleName = null;
            resources.ApplyResources(this.selector, "selector");
            this.selector.BackgroundImage = null;
            this.selector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selector.FormattingEnabled = true;
            this.selector.Items.AddRange(new object[] {
            resources.GetString("selector.Items"),
            resources.GetString("selector.Items1")});
            this.selector.Name = "selector";
            this.toolTip1.SetToolTip(this.selector, resources.GetString("selector.ToolTip"));
            this.selector.SelectedIndexChanged += new System.EventHandler(this.selector_SelectedIndexChanged);
            // 
            // stateImageList
            // 
            this.stateImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("stateImageList.ImageStream")));
            this.stateImageList.TransparentColor = System.Drawing.Color.Fuchsia;
            this.stateImageList.Images.SetKeyName(0, "security.bmp");
            this.stateImageList.Images.SetKeyName(1, "question.bmp");
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 0;
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label1.Name = "label1";
            this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // linkLabel1
            // 
            this.linkLabel1.AccessibleDescription = null;
            this.linkLabel1.AccessibleName = null;
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.toolTip1.SetToolTip(this.linkLabel1, resources.GetString("linkLabel1.ToolTip"));
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // checkBox1
            // 
            this.checkBox1.AccessibleDescription = null;
            this.checkBox1.AccessibleName = null;
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.BackgroundImage = null;
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox1.Name = "checkBox1";
            this.toolTip1.SetToolTip(this.checkBox1, resources.GetString("checkBox1.ToolTip"));
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // errorShow
            // 
            this.errorShow.AccessibleDescription = null;
            this.errorShow.AccessibleName = null;
            resources.ApplyResources(this.errorShow, "errorShow");
            this.errorShow.BackgroundImage = null;
            this.errorShow.Font = null;
            this.errorShow.Name = "errorShow";
            this.toolTip1.SetToolTip(this.errorShow, resources.GetString("errorShow.ToolTip"));
            this.errorShow.UseVisualStyleBackColor = true;
            this.errorShow.Click += new System.EventHandler(this.errorShow_Click);
            // 
            // errorDialog
            // 
            this.errorDialog.AccessibleDescription = null;
            this.errorDialog.AccessibleName = null;
            resources.ApplyResources(this.errorDialog, "errorDialog");
            this.errorDialog.BackgroundImage = null;
            this.errorDialog.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.errorDialog.Font = null;
            this.errorDialog.FormattingEnabled = true;
            this.errorDialog.Name = "errorDialog";
            this.toolTip1.SetToolTip(this.errorDialog, resources.GetString("errorDialog.ToolTip"));
            // 
            // lv
            // 
            this.lv.AccessibleDescription = null;
            this.lv.AccessibleName = null;
            resources.ApplyResources(this.lv, "lv");
            this.lv.BackgroundImage = null;
            this.lv.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colFilename,
            this.colEnabled});
            this.lv.FullRowSelect = true;
            this.lv.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("lv.Groups"))),
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("lv.Groups1"))),
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("lv.Groups2"))),
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("lv.Groups3")))});
            this.lv.MultiSelect = false;
            this.lv.Name = "lv";
            this.lv.SmallImageList = this.imageList;
            this.lv.StateImageList = this.stateImageList;
            this.toolTip1.SetToolTip(this.lv, resources.GetString("lv.ToolTip"));
            this.lv.UseCompatibleStateImageBehavior = false;
            this.lv.View = System.Windows.Forms.View.Details;
            this.lv.Resize += new System.EventHandler(this.OnLVScroll);
            this.lv.ItemMouseHover += new System.Windows.Forms.ListViewItemMouseHoverEventHandler(this.OnItemMouseHover);
            this.lv.SelectedIndexChanged += new System.EventHandler(this.OnLVSelChange);
            this.lv.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnLVColumnClick);
            this.lv.OnScroll += new System.EventHandler(this.OnLVScroll);
            this.lv.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnLVMouseMove);
            this.lv.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnLVKeyUp);
            this.lv.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.OnColWidthChange);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            // 
            // colFilename
            // 
            resources.ApplyResources(this.colFilename, "colFilename");
            // 
            // colEnabled
            // 
            resources.ApplyResources(this.colEnabled, "colEnabled");
            // 
            // Form1
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.errorDialog);
            this.Controls.Add(this.errorShow);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.selector);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lv);
            this.Font = null;
            this.Name = "Form1";
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
