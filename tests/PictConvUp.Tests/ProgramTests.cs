/*
 * Checks the two ways pictures reach the program from outside the window. One is paths on the
 * command line, handled once the main window appears. The other is paths handed to
 * ConvertRequestReceiver, which works until the window closes. In both cases the converted names
 * appear in the window's list and the files appear in the save folder.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace PictConvUp.Tests
{
	public class ProgramTests
	{
		private readonly string sourceFolder = TestSupport.NewFolder();
		private readonly string saveFolder = Path.Combine(TestSupport.NewFolder(), "converted");

		[Fact]
		public void PicturesOnTheCommandLineAreConvertedOnceTheWindowShows()
		{
			// Saving sets the save folder for the settings that the program's entry point loads.
			TestSupport.NewMainControl(saveFolder).Save();
			string[] args = { TestSupport.WritePicture(sourceFolder, "first.png", 30, 20), TestSupport.WritePicture(sourceFolder, "second.png", 20, 30) };

			string[] listed = null;
			TestSupport.Drive(() => typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { args }), () =>
			{
				MainForm form = TestSupport.OpenForm<MainForm>();
				// Done only once the window exists, no progress window is still open and both
				// pictures are listed.
				if (form == null || Application.OpenForms.OfType<ProgressForm>().Any() || TestSupport.Find<ListBox>(form, "listBoxConverted").Items.Count < 2)
				{
					return false;
				}
				listed = TestSupport.Find<ListBox>(form, "listBoxConverted").Items.Cast<string>().ToArray();
				form.Close();
				return true;
			});

			// Names are listed in the order the command line gave them.
			Assert.Equal(new[] { "first.png", "second.png" }, listed);
			Assert.True(File.Exists(Path.Combine(saveFolder, "first.png")));
			Assert.True(File.Exists(Path.Combine(saveFolder, "second.png")));
		}

		[Fact]
		public void HandedOverPicturesAreConvertedUntilTheWindowExits()
		{
			using (MainForm form = new MainForm(TestSupport.NewMainControl(saveFolder)))
			{
				form.Show();
				ConvertRequestReceiver receiver = new ConvertRequestReceiver { MainForm = form };

				// Another start's call arrives on a thread of its own.
				Task handOver = Task.Run(() => receiver.ConvertFiles(new[] { TestSupport.WritePicture(sourceFolder, "sent.png", 30, 30) }));
				// WaitFor keeps the UI thread's messages running while the handed-over call is in
				// progress, then any exception from the task is checked.
				TestSupport.WaitFor(() => handOver.IsCompleted);
				Assert.Null(handOver.Exception);
				TestSupport.WaitForBatches();
				Assert.Equal(new[] { "sent.png" }, TestSupport.Find<ListBox>(form, "listBoxConverted").Items.Cast<string>());

				form.Close();
				string late = TestSupport.WritePicture(sourceFolder, "late.png", 30, 30);
				// After the window has closed, a hand-over shows the finishing message instead of
				// converting, so the save folder still holds only sent.png.
				Assert.Equal(Properties.Resources.MessageOfFinishingSoCantConvert, TestSupport.Answer(() => receiver.ConvertFiles(new[] { late }), DialogResult.OK));
				Assert.Single(Directory.GetFiles(saveFolder));
			}
		}
	}
}
