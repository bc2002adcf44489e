namespace PictConvUp
{
	partial class ProgressForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressForm));
			this.labelPath = new System.Windows.Forms.Label();
			this.labelCount = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.backgroundWorkerConvertingImage = new System.ComponentModel.BackgroundWorker();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.listViewConvertedFailedFiles = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// labelPath
			// 
			resources.ApplyResources(this.labelPath, "labelPath");
			this.labelPath.AutoEllipsis = true;
			this.labelPath.Name = "labelPath";
			// 
			// labelCount
			// 
			resources.ApplyResources(this.labelCount, "labelCount");
			this.labelCount.AutoEllipsis = true;
			this.labelCount.Name = "labelCount";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// backgroundWorkerConvertingImage
			// 
			this.backgroundWorkerConvertingImage.WorkerReportsProgress = true;
			this.backgroundWorkerConvertingImage.WorkerSupportsCancellation = true;
			this.backgroundWorkerConvertingImage.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerConvertingImage_DoWork);
			this.backgroundWorkerConvertingImage.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerConvertingImage_ProgressChanged);
			this.backgroundWorkerConvertingImage.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerConvertingImage_RunWorkerCompleted);
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.MarqueeAnimationSpeed = 1;
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Step = 1;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// listViewConvertedFailedFiles
			// 
			this.listViewConvertedFailedFiles.Activation = System.Windows.Forms.ItemActivation.OneClick;
			resources.ApplyResources(this.listViewConvertedFailedFiles, "listViewConvertedFailedFiles");
			this.listViewConvertedFailedFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1,
			this.columnHeader2});
			this.listViewConvertedFailedFiles.FullRowSelect = true;
			this.listViewConvertedFailedFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listViewConvertedFailedFiles.HideSelection = false;
			this.listViewConvertedFailedFiles.MultiSelect = false;
			this.listViewConvertedFailedFiles.Name = "listViewConvertedFailedFiles";
			this.listViewConvertedFailedFiles.UseCompatibleStateImageBehavior = false;
			this.listViewConvertedFailedFiles.View = System.Windows.Forms.View.Details;
			this.listViewConvertedFailedFiles.Click += new System.EventHandler(this.listViewConvertedFailedFiles_Click);
			this.listViewConvertedFailedFiles.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewConvertedFailedFiles_KeyDown);
			this.listViewConvertedFailedFiles.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.listViewConvertedFailedFiles_PreviewKeyDown);
			// 
			// ProgressForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.listViewConvertedFailedFiles);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.labelCount);
			this.Controls.Add(this.labelPath);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgressForm";
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProgressForm_FormClosed);
			this.Load += new System.EventHandler(this.ProgressForm_Load);
			this.Shown += new System.EventHandler(this.ProgressForm_Shown);
			this.Resize += new System.EventHandler(this.ProgressForm_Resize);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label labelPath;
		private System.Windows.Forms.Label labelCount;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.BackgroundWorker backgroundWorkerConvertingImage;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView listViewConvertedFailedFiles;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
	}
}
