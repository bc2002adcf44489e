/*
 * Converts a slice of image paths, count entries from index start, on a BackgroundWorker while
 * this dialog shows progress and lists each failure. Work starts when the form is shown. Each
 * image is reported before it is converted, and each success is added under a lock to the shared
 * ImageManagement list and collected for the clipboard. The parent's refresh delegate runs once
 * after the loop. Closing is refused until the worker completes; a close attempt requests
 * cancellation instead, which takes effect after the current image. On completion the window
 * closes or stays open with the result, depending on ActionOfWorkedWindow and whether any image
 * failed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PictConvUp
{
	/// <summary>
	/// 画像の変換状態の進行状況を表示する　フォーム
	/// </summary>
	internal partial class ProgressForm : Form
	{
		/// <summary>
		/// 変換前の画像へのファイルパスを入れた 配列
		/// </summary>
		private string[] imPath;

		/// <summary>
		/// 画像の変換を始める配列のインデックス番号
		/// </summary>
		private int start;

		/// <summary>
		/// 何枚の画像を変換するかを指定する値
		/// </summary>
		private int count;

		/// <summary>
		/// 画像の変換器
		/// </summary>
		private Converter conv;
		/// <summary>
		/// Refresh delegate from the parent, invoked once on the UI thread after the loop ends.
		/// </summary>
		private MethodInvoker renewer;

		private MainControl mainCtrl;
		private ImageManagement iman;

		/// <summary>
		/// Set only in RunWorkerCompleted; until then FormClosing cancels every close.
		/// </summary>
		private bool allowClose;
		/// <summary>
		/// Set on the worker thread when any Convert call throws. It is read after completion to
		/// choose whether to close and which message to show.
		/// </summary>
		private bool failed;

		/// <summary>
		/// True until the batch has finished, while the window refuses to close.
		/// </summary>
		internal bool Converting => !allowClose;

		/// <summary>
		/// 進行状況画面を制御するコンストラクタ
		/// </summary>
		///　<param name="imPath">変換前の画像へのファイルパスを入れた 配列</param>
		///　<param name="start">画像の変換を始める配列のインデックス番号</param>
		///　<param name="count">何枚の画像を変換するかを指定する値</param>
		///　<param name="conv">画像の変換器</param>
		/// <param name="renewListBoxDelegate">親コントロールの、ListBoxを再描画するデリゲート</param>        
		public ProgressForm(string[] imPath, int start, int count, MainControl mainCtrl, ImageManagement iman, Converter conv, MethodInvoker renewListBoxDelegate)
		{
			InitializeComponent();
			Disposed += ProgressForm_Disposed;
			this.conv = conv;
			this.imPath = imPath;
			this.start = start;
			this.count = count;
			this.iman = iman;
			this.mainCtrl = mainCtrl;
			this.renewer = renewListBoxDelegate;
			// The bar counts images, not percent: Value takes the zero-based index of the image
			// being converted.
			this.progressBar1.Maximum = count;
		}

		private void ProgressForm_Disposed(object sender, EventArgs e)
		{
			// The worker is created in InitializeComponent without being added to components, so
			// it is disposed here.
			this.backgroundWorkerConvertingImage.Dispose();
		}

		private void ProgressForm_Shown(object sender, EventArgs e)
		{
			// Starting here rather than in the constructor means the window handle exists before
			// the worker calls Invoke on it.
			backgroundWorkerConvertingImage.RunWorkerAsync();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			CancelWorking();
		}

		private void CancelWorking()
		{
			backgroundWorkerConvertingImage.CancelAsync();
			// The button is disabled only while work is still running; after completion it stays
			// usable as the close button.
			if (this.backgroundWorkerConvertingImage.IsBusy)
			{
				buttonCancel.Enabled = false;
			}
		}

		private void ProgressForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.Dispose();
		}

		private void ProgressForm_Load(object sender, EventArgs e)
		{
			SetWidthOfContents_ListViewConvFail();
		}

		private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Until allowClose is set, a close attempt is cancelled and turned into a cancellation
			// request. RunWorkerCompleted then closes the window because e.Cancelled is true.
			e.Cancel = !allowClose;
			this.CancelWorking();
		}

		private void backgroundWorkerConvertingImage_DoWork(object sender, DoWorkEventArgs e)
		{
			var inam = InterpolationMode.HighQualityBicubic;

			StringCollection sclConvertedImagePath = new StringCollection();
			ConvertedImageInfo cii = null;
			conv.CreateDirectoryOfConvertedSaveLocation();
			// Processes indices start through start + count - 1; for example, start 3 and count 2
			// converts imPath[3] and imPath[4].
			for (int i = start; i < start + count; i++)
			{
				var item = imPath[i];
				// The report carries the path, its position in this batch and the batch size. It
				// is sent before conversion so the label names the file being worked on.
				backgroundWorkerConvertingImage.ReportProgress(0, new object[] { item, i - start, count });

				string pathOfConvertedImage = null;
				try
				{
					pathOfConvertedImage = conv.Convert(item, inam);
				}
				catch (Exception exce)
				{
					// A thrown exception marks the batch as failed. The file is listed on the UI
					// thread, with the exception kept in Tag for the detail view.
					failed = true;
					this.Invoke(new MethodInvoker(() =>
					{
						string fileName;
						try
						{
							// If the path cannot be parsed for a file name, the full string is
							// shown instead.
							fileName = System.IO.Path.GetFileName(item);
						}
						catch
						{
							fileName = item;
						}
						ListViewItem lvi = new ListViewItem(fileName);
						lvi.Tag = exce;
						listViewConvertedFailedFiles.Items.Add(lvi);
						SetWidthOfContents_ListViewConvFail();
					}));
				}
				// A Convert call that returns null without throwing is neither listed as failed
				// nor added to the results.
				if (pathOfConvertedImage != null)
				{
					//　画像の変換に成功すると、変換後の画像情報（完成系の画像情報）クラスを作成し、
					cii = new ConvertedImageInfo(imPath[i], pathOfConvertedImage);
					// 変換済み画像情報リストに追加するとともに、
					// Batches run side by side, so the list is locked while it is changed or read.
					lock (iman.ConvertedImageList)
					{
						iman.ConvertedImageList.Add(cii);
					}
					//　クリップボードに入れる情報に使用する、パスの配列に変換後の画像のファイルパスを登録する。
					sclConvertedImagePath.Add(cii.ConvertedPath);
				}
				//　ユーザからバックグラウンド処理の停止を検知したら、停止する。
				if (backgroundWorkerConvertingImage.CancellationPending)
				{
					// Cancellation is checked after each image, so the image in progress always
					// finishes first.
					break;
				}
			}
			// The 100 report carries no user state; ProgressChanged treats it as the final step.
			this.backgroundWorkerConvertingImage.ReportProgress(100);

			//　図などを並び替えて、画面に一番新しいものを表示する。
			this.Invoke(new MethodInvoker(() =>
			{
				renewer();
			}));


			//　変換によって作成されたconvertedImagePaths のパス名情報だけを、ドキュメント形式で、
			//　クリップボードに入れる。すなわち、アプリケーションで[Ctrl+V]すると、
			//　ファイルパスそのものがコピーされるようなよい感じになる。

			this.Invoke(new MethodInvoker(() =>
			{

				// Clipboard calls run through Invoke on the UI thread. Any other setting, such as
				// None, leaves the clipboard untouched.
				switch (mainCtrl.Configuration.ActionWhenConvertImage)
				{
					case KindOfDataToSetToClipboard.SetFilePathString:
						if (sclConvertedImagePath.Count > 0)
						{
							StringBuilder sb = new StringBuilder();

							foreach (string s in sclConvertedImagePath)
							{
								// Each path is quoted and followed by a newline, and the last
								// newline is removed below. Two paths a and b give "a", a newline,
								// then "b".
								sb.Append("\"" + s + "\"" + Environment.NewLine);
							}
							sb.Remove(sb.Length - Environment.NewLine.Length, Environment.NewLine.Length);

							Clipboard.SetText(sb.ToString());
						}
						else
						{
							// With no successful conversion, the clipboard is emptied rather than
							// left with older content.
							Clipboard.Clear();
						}
						break;
					case KindOfDataToSetToClipboard.SetFileDropInfo:
						if (sclConvertedImagePath.Count > 0)
						{
							Clipboard.SetFileDropList(sclConvertedImagePath);
						}
						else
						{
							Clipboard.Clear();
						}
						break;
				}
			}));


			// Setting e.Cancel makes RunWorkerCompleted see e.Cancelled and close the window.
			if (backgroundWorkerConvertingImage.CancellationPending)
			{
				e.Cancel = true;
			}
		}


		private void backgroundWorkerConvertingImage_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// For the final report UserState is null; that branch returns before state is read.
			object[] state = (object[])e.UserState;
			if (!this.IsDisposed)
			{

				if (e.ProgressPercentage == 100)
				{
					this.BeginInvoke(new MethodInvoker(() =>
					{
						this.SuspendLayout();
						labelCount.Text = PictConvUp.Properties.Resources.ProgressInfoFormLastProcess;
						labelPath.Text = PictConvUp.Properties.Resources.ProgressInfoFormPleaseWait;
						progressBar1.Value = progressBar1.Maximum;
						this.ResumeLayout();
					}));
					return;
				}
				this.BeginInvoke(new MethodInvoker(() =>
				{
					this.SuspendLayout();
					try
					{
						// A path that cannot be parsed leaves the previous label text in place.
						labelPath.Text = Path.GetFileName((string)state[0]);
					}
					catch
					{
					}
					// The count shown is one-based: for index 2 of 4 it passes "3" and "4", while
					// the bar is set to 2.
					labelCount.Text = string.Format(PictConvUp.Properties.Resources.ProgressInfoFormConvertingCount,
		(((int)state[1]) + 1).ToString(), count.ToString());
					progressBar1.Value = (int)state[1];
					this.ResumeLayout();
				}));

			}
		}

		private void backgroundWorkerConvertingImage_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// An error that ended the work, such as a failed clipboard call, is shown before the
			// window closes or tells that the conversion finished.
			if (e.Error != null)
			{
				ConvErrorMessageBoxShow.ShowMessageBoxConvertError(this, null, this.Text, e.Error);
			}
			this.allowClose = true;
			// Making the relabelled button the accept button lets Enter act on it once the work is
			// over.
			this.AcceptButton = buttonCancel;
			// 変換が終了したら、現在の変換は変換ウィンドウを 閉じて終了する。
			if (e.Cancelled || mainCtrl.Configuration.ActionOfConvertWindowWhenConverted == ActionOfWorkedWindow.Close ||
			(!failed && mainCtrl.Configuration.ActionOfConvertWindowWhenConverted == ActionOfWorkedWindow.DontCloseOnlyWhenFailed))
			{
				// Mono ignores a close while another form's dialog (ShowDialog or MessageBox.Show) is
				// the active form or has this one disabled, so Close is tried again whenever the
				// application is idle until this window is gone.
				EventHandler closeWhenIdle = (s, a) => this.Close();
				Application.Idle += closeWhenIdle;
				// Removing the handler on disposal stops the static Application.Idle event from
				// holding the disposed form and calling Close on it.
				this.Disposed += (s, a) => Application.Idle -= closeWhenIdle;
				this.Close();
				return;
			}

			if (!this.IsDisposed)
			{
				this.Invoke(new MethodInvoker(() =>
				{
					// 変換が終了したら、完了したと表示を行う。
					this.labelCount.Text = PictConvUp.Properties.Resources.MessageOfConversionFinished;

					// The second line reports failures only when some image failed; otherwise it
					// is cleared.
					this.labelPath.Text = failed ? PictConvUp.Properties.Resources.MessageOfSomePicturesFailedToConvert : "";

					buttonCancel.Text = PictConvUp.Properties.Resources.ButtonTextClose;
					buttonCancel.Enabled = true;
					this.Refresh();
				}));
			}
		}

		private void listViewConvertedFailedFiles_Click(object sender, EventArgs e)
		{
			listViewConvertedFailedFiles_Selected();
		}

		private void listViewConvertedFailedFiles_Selected()
		{
			try
			{
				// A click on blank space leaves nothing selected. The whole lookup is wrapped, so
				// showing the details never throws out of the handler.
				if (listViewConvertedFailedFiles.SelectedItems.Count == 0) return;
				var selected = listViewConvertedFailedFiles.SelectedItems[0];
				ConvErrorMessageBoxShow.ShowMessageBoxConvertError(
				this, string.Format(PictConvUp.Properties.Resources.ErrorMessageBoxPrefixFromImage, selected?.Text ?? ""),
				selected.Text, selected.Tag as Exception);
			}
			catch { }
		}

		private void SetWidthOfContents_ListViewConvFail()
		{
			// In WinForms, width -1 sizes a column to its longest item and -2 to its header, with
			// the last column stretched to fill the rest. This runs on load, on resize and after
			// each added failure.
			listViewConvertedFailedFiles.Columns[0].Width = -1;
			listViewConvertedFailedFiles.Columns[1].Width = -2;
		}

		private void ProgressForm_Resize(object sender, EventArgs e)
		{
			SetWidthOfContents_ListViewConvFail();
		}

		private void listViewConvertedFailedFiles_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				// Suppressing the key press stops the matching KeyPress once the details are
				// shown.
				e.SuppressKeyPress = true;
				listViewConvertedFailedFiles_Selected();
			}
		}

		private void listViewConvertedFailedFiles_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				// Marking Return as an input key lets it reach KeyDown instead of being taken by
				// the form as a dialog key.
				e.IsInputKey = true;
			}
		}
	}
}
