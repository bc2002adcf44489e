namespace PictConvUp
{
	partial class MainForm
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

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.labelDropHint = new System.Windows.Forms.Label();
			this.listBoxConverted = new System.Windows.Forms.ListBox();
			this.contextMenuStripConverted = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemOpenFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.labelSelectedInfo = new System.Windows.Forms.Label();
			this.buttonLoadFromClipboard = new System.Windows.Forms.Button();
			this.labelFrame = new System.Windows.Forms.Label();
			this.numericUpDownWidth = new System.Windows.Forms.NumericUpDown();
			this.labelTimes = new System.Windows.Forms.Label();
			this.numericUpDownHeight = new System.Windows.Forms.NumericUpDown();
			this.comboBoxPreset = new System.Windows.Forms.ComboBox();
			this.labelSizeMethod = new System.Windows.Forms.Label();
			this.comboBoxSizeMethod = new System.Windows.Forms.ComboBox();
			this.pictureBoxSizeMethod = new System.Windows.Forms.PictureBox();
			this.buttonTrimAlign = new System.Windows.Forms.Button();
			this.checkBoxAllowMagnify = new System.Windows.Forms.CheckBox();
			this.labelFormat = new System.Windows.Forms.Label();
			this.comboBoxFormat = new System.Windows.Forms.ComboBox();
			this.labelJpegQuality = new System.Windows.Forms.Label();
			this.numericUpDownJpegQuality = new System.Windows.Forms.NumericUpDown();
			this.labelClipboard = new System.Windows.Forms.Label();
			this.comboBoxClipboard = new System.Windows.Forms.ComboBox();
			this.labelProgressWindow = new System.Windows.Forms.Label();
			this.comboBoxProgressWindow = new System.Windows.Forms.ComboBox();
			this.labelSavePath = new System.Windows.Forms.Label();
			this.buttonSelectFolder = new System.Windows.Forms.Button();
			this.buttonMyPictures = new System.Windows.Forms.Button();
			this.checkBoxDeleteOnClose = new System.Windows.Forms.CheckBox();
			this.buttonAbout = new System.Windows.Forms.Button();
			this.contextMenuStripTrimAlign = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.folderBrowserDialogSaveTo = new System.Windows.Forms.FolderBrowserDialog();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSizeMethod)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownJpegQuality)).BeginInit();
			this.SuspendLayout();
			// 
			// labelDropHint
			// 
			this.labelDropHint.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.labelDropHint.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelDropHint.Location = new System.Drawing.Point(12, 12);
			this.labelDropHint.Name = "labelDropHint";
			this.labelDropHint.Size = new System.Drawing.Size(250, 40);
			this.labelDropHint.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelDropHint.TabIndex = 0;
			// 
			// listBoxConverted
			// 
			this.listBoxConverted.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.listBoxConverted.ContextMenuStrip = this.contextMenuStripConverted;
			this.listBoxConverted.FormattingEnabled = true;
			this.listBoxConverted.IntegralHeight = false;
			this.listBoxConverted.Location = new System.Drawing.Point(12, 58);
			this.listBoxConverted.Name = "listBoxConverted";
			this.listBoxConverted.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBoxConverted.Size = new System.Drawing.Size(250, 262);
			this.listBoxConverted.TabIndex = 1;
			this.listBoxConverted.SelectedIndexChanged += new System.EventHandler(this.listBoxConverted_SelectedIndexChanged);
			this.listBoxConverted.DoubleClick += new System.EventHandler(this.toolStripMenuItemOpen_Click);
			this.listBoxConverted.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxConverted_KeyDown);
			// 
			// contextMenuStripConverted
			// 
			this.contextMenuStripConverted.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripMenuItemOpen,
			this.toolStripMenuItemOpenFolder,
			this.toolStripMenuItemCopy});
			this.contextMenuStripConverted.Name = "contextMenuStripConverted";
			// 
			// toolStripMenuItemOpen
			// 
			this.toolStripMenuItemOpen.Name = "toolStripMenuItemOpen";
			this.toolStripMenuItemOpen.Text = "Open";
			this.toolStripMenuItemOpen.Click += new System.EventHandler(this.toolStripMenuItemOpen_Click);
			// 
			// toolStripMenuItemOpenFolder
			// 
			this.toolStripMenuItemOpenFolder.Name = "toolStripMenuItemOpenFolder";
			this.toolStripMenuItemOpenFolder.Text = "Open the folder";
			this.toolStripMenuItemOpenFolder.Click += new System.EventHandler(this.toolStripMenuItemOpenFolder_Click);
			// 
			// toolStripMenuItemCopy
			// 
			this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
			this.toolStripMenuItemCopy.ShortcutKeyDisplayString = "Ctrl+C";
			this.toolStripMenuItemCopy.Text = "Copy";
			this.toolStripMenuItemCopy.Click += new System.EventHandler(this.toolStripMenuItemCopy_Click);
			// 
			// labelSelectedInfo
			// 
			this.labelSelectedInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.labelSelectedInfo.Location = new System.Drawing.Point(12, 324);
			this.labelSelectedInfo.Name = "labelSelectedInfo";
			this.labelSelectedInfo.Size = new System.Drawing.Size(250, 56);
			this.labelSelectedInfo.TabIndex = 26;
			// 
			// buttonLoadFromClipboard
			// 
			this.buttonLoadFromClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.buttonLoadFromClipboard.Location = new System.Drawing.Point(12, 386);
			this.buttonLoadFromClipboard.Name = "buttonLoadFromClipboard";
			this.buttonLoadFromClipboard.Size = new System.Drawing.Size(250, 27);
			this.buttonLoadFromClipboard.UseVisualStyleBackColor = true;
			this.buttonLoadFromClipboard.TabIndex = 2;
			this.buttonLoadFromClipboard.Click += new System.EventHandler(this.buttonLoadFromClipboard_Click);
			// 
			// labelFrame
			// 
			this.labelFrame.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.labelFrame.Location = new System.Drawing.Point(276, 15);
			this.labelFrame.Name = "labelFrame";
			this.labelFrame.Size = new System.Drawing.Size(90, 18);
			this.labelFrame.Text = "Frame:";
			this.labelFrame.TabIndex = 3;
			// 
			// numericUpDownWidth
			// 
			this.numericUpDownWidth.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.numericUpDownWidth.Location = new System.Drawing.Point(370, 12);
			this.numericUpDownWidth.Name = "numericUpDownWidth";
			this.numericUpDownWidth.Maximum = new decimal(new int[] {
			100000,
			0,
			0,
			0});
			this.numericUpDownWidth.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numericUpDownWidth.Size = new System.Drawing.Size(90, 23);
			this.numericUpDownWidth.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numericUpDownWidth.TabIndex = 4;
			this.numericUpDownWidth.ValueChanged += new System.EventHandler(this.numericUpDownFrame_ValueChanged);
			// 
			// labelTimes
			// 
			this.labelTimes.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.labelTimes.Location = new System.Drawing.Point(462, 15);
			this.labelTimes.Name = "labelTimes";
			this.labelTimes.Size = new System.Drawing.Size(20, 18);
			this.labelTimes.Text = "x";
			this.labelTimes.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.labelTimes.TabIndex = 5;
			// 
			// numericUpDownHeight
			// 
			this.numericUpDownHeight.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.numericUpDownHeight.Location = new System.Drawing.Point(484, 12);
			this.numericUpDownHeight.Name = "numericUpDownHeight";
			this.numericUpDownHeight.Maximum = new decimal(new int[] {
			100000,
			0,
			0,
			0});
			this.numericUpDownHeight.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numericUpDownHeight.Size = new System.Drawing.Size(90, 23);
			this.numericUpDownHeight.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numericUpDownHeight.TabIndex = 6;
			this.numericUpDownHeight.ValueChanged += new System.EventHandler(this.numericUpDownFrame_ValueChanged);
			// 
			// comboBoxPreset
			// 
			this.comboBoxPreset.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.comboBoxPreset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPreset.FormattingEnabled = true;
			this.comboBoxPreset.Location = new System.Drawing.Point(370, 42);
			this.comboBoxPreset.Name = "comboBoxPreset";
			this.comboBoxPreset.Size = new System.Drawing.Size(218, 23);
			this.comboBoxPreset.TabIndex = 7;
			this.comboBoxPreset.SelectedIndexChanged += new System.EventHandler(this.comboBoxPreset_SelectedIndexChanged);
			this.comboBoxPreset.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.comboBoxPreset_Format);
			// 
			// labelSizeMethod
			// 
			this.labelSizeMethod.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.labelSizeMethod.Location = new System.Drawing.Point(276, 77);
			this.labelSizeMethod.Name = "labelSizeMethod";
			this.labelSizeMethod.Size = new System.Drawing.Size(90, 18);
			this.labelSizeMethod.Text = "Method:";
			this.labelSizeMethod.TabIndex = 8;
			// 
			// comboBoxSizeMethod
			// 
			this.comboBoxSizeMethod.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.comboBoxSizeMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSizeMethod.FormattingEnabled = true;
			this.comboBoxSizeMethod.Location = new System.Drawing.Point(370, 74);
			this.comboBoxSizeMethod.Name = "comboBoxSizeMethod";
			this.comboBoxSizeMethod.Size = new System.Drawing.Size(218, 23);
			this.comboBoxSizeMethod.TabIndex = 9;
			this.comboBoxSizeMethod.SelectedIndexChanged += new System.EventHandler(this.comboBoxSizeMethod_SelectedIndexChanged);
			// 
			// pictureBoxSizeMethod
			// 
			this.pictureBoxSizeMethod.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.pictureBoxSizeMethod.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxSizeMethod.Location = new System.Drawing.Point(370, 104);
			this.pictureBoxSizeMethod.Name = "pictureBoxSizeMethod";
			this.pictureBoxSizeMethod.Size = new System.Drawing.Size(96, 72);
			this.pictureBoxSizeMethod.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBoxSizeMethod.TabIndex = 10;
			// 
			// buttonTrimAlign
			// 
			this.buttonTrimAlign.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.buttonTrimAlign.Location = new System.Drawing.Point(474, 104);
			this.buttonTrimAlign.Name = "buttonTrimAlign";
			this.buttonTrimAlign.Size = new System.Drawing.Size(114, 27);
			this.buttonTrimAlign.UseVisualStyleBackColor = true;
			this.buttonTrimAlign.TabIndex = 11;
			this.buttonTrimAlign.Click += new System.EventHandler(this.buttonTrimAlign_Click);
			// 
			// checkBoxAllowMagnify
			// 
			this.checkBoxAllowMagnify.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.checkBoxAllowMagnify.Location = new System.Drawing.Point(370, 184);
			this.checkBoxAllowMagnify.Name = "checkBoxAllowMagnify";
			this.checkBoxAllowMagnify.Size = new System.Drawing.Size(218, 22);
			this.checkBoxAllowMagnify.Text = "Enlarge small pictures";
			this.checkBoxAllowMagnify.UseVisualStyleBackColor = true;
			this.checkBoxAllowMagnify.TabIndex = 12;
			this.checkBoxAllowMagnify.CheckedChanged += new System.EventHandler(this.checkBoxAllowMagnify_CheckedChanged);
			// 
			// labelFormat
			// 
			this.labelFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.labelFormat.Location = new System.Drawing.Point(276, 215);
			this.labelFormat.Name = "labelFormat";
			this.labelFormat.Size = new System.Drawing.Size(90, 18);
			this.labelFormat.Text = "Format:";
			this.labelFormat.TabIndex = 13;
			// 
			// comboBoxFormat
			// 
			this.comboBoxFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.comboBoxFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxFormat.FormattingEnabled = true;
			this.comboBoxFormat.Location = new System.Drawing.Point(370, 212);
			this.comboBoxFormat.Name = "comboBoxFormat";
			this.comboBoxFormat.Size = new System.Drawing.Size(218, 23);
			this.comboBoxFormat.TabIndex = 14;
			this.comboBoxFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxFormat_SelectedIndexChanged);
			// 
			// labelJpegQuality
			// 
			this.labelJpegQuality.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.labelJpegQuality.Location = new System.Drawing.Point(276, 245);
			this.labelJpegQuality.Name = "labelJpegQuality";
			this.labelJpegQuality.Size = new System.Drawing.Size(90, 18);
			this.labelJpegQuality.Text = "JPEG quality:";
			this.labelJpegQuality.TabIndex = 15;
			// 
			// numericUpDownJpegQuality
			// 
			this.numericUpDownJpegQuality.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.numericUpDownJpegQuality.Location = new System.Drawing.Point(370, 242);
			this.numericUpDownJpegQuality.Name = "numericUpDownJpegQuality";
			this.numericUpDownJpegQuality.Size = new System.Drawing.Size(60, 23);
			this.numericUpDownJpegQuality.TabIndex = 16;
			this.numericUpDownJpegQuality.ValueChanged += new System.EventHandler(this.numericUpDownJpegQuality_ValueChanged);
			// 
			// labelClipboard
			// 
			this.labelClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.labelClipboard.Location = new System.Drawing.Point(276, 275);
			this.labelClipboard.Name = "labelClipboard";
			this.labelClipboard.Size = new System.Drawing.Size(90, 18);
			this.labelClipboard.Text = "Clipboard:";
			this.labelClipboard.TabIndex = 17;
			// 
			// comboBoxClipboard
			// 
			this.comboBoxClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.comboBoxClipboard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxClipboard.FormattingEnabled = true;
			this.comboBoxClipboard.Items.AddRange(new object[] {
			"Leave as it is",
			"Paths of the pictures as text",
			"The pictures as files"});
			this.comboBoxClipboard.Location = new System.Drawing.Point(370, 272);
			this.comboBoxClipboard.Name = "comboBoxClipboard";
			this.comboBoxClipboard.Size = new System.Drawing.Size(218, 23);
			this.comboBoxClipboard.TabIndex = 18;
			this.comboBoxClipboard.SelectedIndexChanged += new System.EventHandler(this.comboBoxClipboard_SelectedIndexChanged);
			// 
			// labelProgressWindow
			// 
			this.labelProgressWindow.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.labelProgressWindow.Location = new System.Drawing.Point(276, 305);
			this.labelProgressWindow.Name = "labelProgressWindow";
			this.labelProgressWindow.Size = new System.Drawing.Size(90, 18);
			this.labelProgressWindow.Text = "When done:";
			this.labelProgressWindow.TabIndex = 19;
			// 
			// comboBoxProgressWindow
			// 
			this.comboBoxProgressWindow.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.comboBoxProgressWindow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxProgressWindow.FormattingEnabled = true;
			this.comboBoxProgressWindow.Items.AddRange(new object[] {
			"Close the progress window",
			"Close it unless some failed",
			"Keep the progress window open"});
			this.comboBoxProgressWindow.Location = new System.Drawing.Point(370, 302);
			this.comboBoxProgressWindow.Name = "comboBoxProgressWindow";
			this.comboBoxProgressWindow.Size = new System.Drawing.Size(218, 23);
			this.comboBoxProgressWindow.TabIndex = 20;
			this.comboBoxProgressWindow.SelectedIndexChanged += new System.EventHandler(this.comboBoxProgressWindow_SelectedIndexChanged);
			// 
			// labelSavePath
			// 
			this.labelSavePath.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.labelSavePath.Location = new System.Drawing.Point(276, 334);
			this.labelSavePath.Name = "labelSavePath";
			this.labelSavePath.Size = new System.Drawing.Size(312, 18);
			this.labelSavePath.TabIndex = 21;
			this.labelSavePath.Resize += new System.EventHandler(this.labelSavePath_Resize);
			// 
			// buttonSelectFolder
			// 
			this.buttonSelectFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.buttonSelectFolder.Location = new System.Drawing.Point(276, 356);
			this.buttonSelectFolder.Name = "buttonSelectFolder";
			this.buttonSelectFolder.Size = new System.Drawing.Size(150, 27);
			this.buttonSelectFolder.Text = "Choose folder...";
			this.buttonSelectFolder.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.buttonSelectFolder.UseVisualStyleBackColor = true;
			this.buttonSelectFolder.TabIndex = 22;
			this.buttonSelectFolder.Click += new System.EventHandler(this.buttonSelectFolder_Click);
			// 
			// buttonMyPictures
			// 
			this.buttonMyPictures.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.buttonMyPictures.Location = new System.Drawing.Point(432, 356);
			this.buttonMyPictures.Name = "buttonMyPictures";
			this.buttonMyPictures.Size = new System.Drawing.Size(156, 27);
			this.buttonMyPictures.Text = "My Pictures";
			this.buttonMyPictures.UseVisualStyleBackColor = true;
			this.buttonMyPictures.TabIndex = 23;
			this.buttonMyPictures.Click += new System.EventHandler(this.buttonMyPictures_Click);
			// 
			// checkBoxDeleteOnClose
			// 
			this.checkBoxDeleteOnClose.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.checkBoxDeleteOnClose.Location = new System.Drawing.Point(276, 390);
			this.checkBoxDeleteOnClose.Name = "checkBoxDeleteOnClose";
			this.checkBoxDeleteOnClose.Size = new System.Drawing.Size(226, 22);
			this.checkBoxDeleteOnClose.Text = "Delete converted pictures on exit";
			this.checkBoxDeleteOnClose.UseVisualStyleBackColor = true;
			this.checkBoxDeleteOnClose.TabIndex = 24;
			this.checkBoxDeleteOnClose.CheckedChanged += new System.EventHandler(this.checkBoxDeleteOnClose_CheckedChanged);
			// 
			// buttonAbout
			// 
			this.buttonAbout.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.buttonAbout.Location = new System.Drawing.Point(508, 388);
			this.buttonAbout.Name = "buttonAbout";
			this.buttonAbout.Size = new System.Drawing.Size(80, 27);
			this.buttonAbout.Text = "About...";
			this.buttonAbout.UseVisualStyleBackColor = true;
			this.buttonAbout.TabIndex = 25;
			this.buttonAbout.Click += new System.EventHandler(this.buttonAbout_Click);
			// 
			// contextMenuStripTrimAlign
			// 
			this.contextMenuStripTrimAlign.Name = "contextMenuStripTrimAlign";
			// 
			// MainForm
			// 
			this.AllowDrop = true;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(600, 425);
			this.Controls.Add(this.labelSelectedInfo);
			this.Controls.Add(this.buttonAbout);
			this.Controls.Add(this.checkBoxDeleteOnClose);
			this.Controls.Add(this.buttonMyPictures);
			this.Controls.Add(this.buttonSelectFolder);
			this.Controls.Add(this.labelSavePath);
			this.Controls.Add(this.comboBoxProgressWindow);
			this.Controls.Add(this.labelProgressWindow);
			this.Controls.Add(this.comboBoxClipboard);
			this.Controls.Add(this.labelClipboard);
			this.Controls.Add(this.numericUpDownJpegQuality);
			this.Controls.Add(this.labelJpegQuality);
			this.Controls.Add(this.comboBoxFormat);
			this.Controls.Add(this.labelFormat);
			this.Controls.Add(this.checkBoxAllowMagnify);
			this.Controls.Add(this.buttonTrimAlign);
			this.Controls.Add(this.pictureBoxSizeMethod);
			this.Controls.Add(this.comboBoxSizeMethod);
			this.Controls.Add(this.labelSizeMethod);
			this.Controls.Add(this.comboBoxPreset);
			this.Controls.Add(this.numericUpDownHeight);
			this.Controls.Add(this.labelTimes);
			this.Controls.Add(this.numericUpDownWidth);
			this.Controls.Add(this.labelFrame);
			this.Controls.Add(this.buttonLoadFromClipboard);
			this.Controls.Add(this.listBoxConverted);
			this.Controls.Add(this.labelDropHint);
			this.MinimumSize = new System.Drawing.Size(616, 464);
			this.Name = "MainForm";
			this.Text = "PictConvUp";
			this.Activated += new System.EventHandler(this.MainForm_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSizeMethod)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownJpegQuality)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Label labelDropHint;
		private System.Windows.Forms.ListBox listBoxConverted;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripConverted;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpen;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpenFolder;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopy;
		private System.Windows.Forms.Label labelSelectedInfo;
		private System.Windows.Forms.Button buttonLoadFromClipboard;
		private System.Windows.Forms.Label labelFrame;
		private System.Windows.Forms.NumericUpDown numericUpDownWidth;
		private System.Windows.Forms.Label labelTimes;
		private System.Windows.Forms.NumericUpDown numericUpDownHeight;
		private System.Windows.Forms.ComboBox comboBoxPreset;
		private System.Windows.Forms.Label labelSizeMethod;
		private System.Windows.Forms.ComboBox comboBoxSizeMethod;
		private System.Windows.Forms.PictureBox pictureBoxSizeMethod;
		private System.Windows.Forms.Button buttonTrimAlign;
		private System.Windows.Forms.CheckBox checkBoxAllowMagnify;
		private System.Windows.Forms.Label labelFormat;
		private System.Windows.Forms.ComboBox comboBoxFormat;
		private System.Windows.Forms.Label labelJpegQuality;
		private System.Windows.Forms.NumericUpDown numericUpDownJpegQuality;
		private System.Windows.Forms.Label labelClipboard;
		private System.Windows.Forms.ComboBox comboBoxClipboard;
		private System.Windows.Forms.Label labelProgressWindow;
		private System.Windows.Forms.ComboBox comboBoxProgressWindow;
		private System.Windows.Forms.Label labelSavePath;
		private System.Windows.Forms.Button buttonSelectFolder;
		private System.Windows.Forms.Button buttonMyPictures;
		private System.Windows.Forms.CheckBox checkBoxDeleteOnClose;
		private System.Windows.Forms.Button buttonAbout;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripTrimAlign;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogSaveTo;
	}
}
