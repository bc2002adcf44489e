/*
 * Runs batches in ProgressForm shown modally, then checks the files written, the failures it lists
 * and the clipboard it sets afterwards. All tests share one ImageManagement, into which the batch
 * records each converted picture, and the tests read that record. The last step passed to the form
 * runs after the batch; a throwing step shows its error and the form is still disposed.
 */
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PictConvUp.Tests
{
	public class ProgressFormTests
	{
		private readonly string sourceFolder = TestSupport.NewFolder();
		private readonly string saveFolder = Path.Combine(TestSupport.NewFolder(), "converted");
		/// <summary>
		/// The form records each converted picture here, so the tests can read the converted paths
		/// in order.
		/// </summary>
		private readonly ImageManagement imageManagement = new ImageManagement();

		/// <summary>
		/// Converts two pictures and a text file in the progress window, and returns the failures
		/// that it lists once it has finished and stayed open.
		/// </summary>
		private string[] ConvertBatch(MainControl mainCtrl)
		{
			string[] files =
			{
				TestSupport.WritePicture(sourceFolder, "first.png", 400, 200),
				Path.Combine(sourceFolder, "notes.txt"),
				TestSupport.WritePicture(sourceFolder, "second.png", 200, 400),
			};
			// The middle file gets text content, so exactly one of the three fails to convert.
			File.WriteAllText(files[1], "not a picture");
			string[] failures = null;
			ProgressForm form = new ProgressForm(files, 0, files.Length, mainCtrl, imageManagement, new Converter(mainCtrl), () => { });
			TestSupport.Drive(() => form.ShowDialog(), () =>
			{
				// The count label shows the finished message once the batch ends; until then the
				// step returns false and keeps polling.
				if (TestSupport.Find<Label>(form, "labelCount").Text != Properties.Resources.MessageOfConversionFinished)
				{
					return false;
				}
				// Failures are listed by file name only, which is why the test expects "notes.txt"
				// and not the full path.
				failures = TestSupport.Find<ListView>(form, "listViewConvertedFailedFiles").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
				form.Close();
				return true;
			});
			return failures;
		}

		[Fact]
		public void BatchConvertsThePicturesListsTheFailureAndCopiesThePaths()
		{
			MainControl mainCtrl = TestSupport.NewMainControl(saveFolder);
			mainCtrl.Configuration.SizeOfFrameOfConvertedImage = new Size(100, 100);
			mainCtrl.Configuration.WayOfDecideImageSize = WayOfDecideImageSize.PutAllRangeOfImageInFrame;
			mainCtrl.Configuration.ToConvertExtension = ".gif";
			mainCtrl.Configuration.ActionWhenConvertImage = KindOfDataToSetToClipboard.SetFilePathString;

			// The text file is the only failure; the two pictures still convert around it.
			Assert.Equal(new[] { "notes.txt" }, ConvertBatch(mainCtrl));

			string[] converted = { Path.Combine(saveFolder, "first.gif"), Path.Combine(saveFolder, "second.gif") };
			Assert.Equal(converted, imageManagement.ConvertedImageList.Select(i => i.ConvertedPath));
			using (Image first = Image.FromFile(converted[0]))
			using (Image second = Image.FromFile(converted[1]))
			{
				// Fitting into 100 x 100 halves the longer side's scale: 400 x 200 becomes 100 x
				// 50 and 200 x 400 becomes 50 x 100.
				Assert.Equal(new Size(100, 50), first.Size);
				Assert.Equal(new Size(50, 100), second.Size);
			}
			// In path-string mode the clipboard holds each converted path in double quotes, joined
			// by newlines in batch order.
			Assert.Equal("\"" + converted[0] + "\"" + System.Environment.NewLine + "\"" + converted[1] + "\"", Clipboard.GetText());
		}

		[Fact]
		public void BatchCanPutTheConvertedFilesOnTheClipboard()
		{
			MainControl mainCtrl = TestSupport.NewMainControl(saveFolder);
			mainCtrl.Configuration.ActionWhenConvertImage = KindOfDataToSetToClipboard.SetFileDropInfo;

			ConvertBatch(mainCtrl);

			StringCollection dropList = Clipboard.GetFileDropList();
			// In file-drop mode the clipboard's drop list matches the recorded converted paths in
			// order.
			Assert.Equal(imageManagement.ConvertedImageList.Select(i => i.ConvertedPath), dropList.Cast<string>());
		}

		[Fact]
		public void BatchShowsAnErrorOfItsLastStepsBeforeTheWindowCloses()
		{
			MainControl mainCtrl = TestSupport.NewMainControl(saveFolder);
			string[] files = { TestSupport.WritePicture(sourceFolder, "first.png", 40, 20) };
			// The last step throws, so the test can check that an error in it is shown before the
			// window closes.
			ProgressForm form = new ProgressForm(files, 0, files.Length, mainCtrl, imageManagement, new Converter(mainCtrl), () => throw new IOException("The list could not be renewed."));

			// Mono's Invoke wraps the error, so the box shows the message inside the wrapper's text.
			Assert.Contains("The list could not be renewed.", TestSupport.Answer(() => form.ShowDialog(), DialogResult.OK));
			// After the error box is answered, the form has been disposed as well as closed.
			Assert.True(form.IsDisposed);
		}
	}
}
