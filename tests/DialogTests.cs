/*
 * Drives the file and solution dialogs of DbUtilities and DataSetCodeGenerator by answering them
 * from a timer while the call under test blocks in its modal loop. Answering runs the call, hands
 * each modal form it finds to the next answer in turn, and returns the captions in the order the
 * forms appeared, which the tests compare with localized strings from CNLS. Press and Choose build
 * answers that click a button by its text or type a path and confirm it. Each test writes its
 * files to a fresh temp folder removed on Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using IBM.Data.Tools.CommandCache.nongui;
using IBM.Data.Tools.CommandCache.nongui.utilities;
using IBM.Data.Tools.Utilities.Common;
using Xunit;
using Env = VisualStudio.StandIn.Environment;

namespace IBM.Data.Tools.Tests
{
	[Collection("Environment")]
	public class DialogTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "dialogs-" + Guid.NewGuid().ToString("N"));

		public DialogTests()
		{
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Runs the action and answers the modal dialogs it shows, one answer each in order; the
		/// captions of the dialogs are returned. A dialog left unanswered is closed after a few
		/// seconds, so no test hangs.
		/// </summary>
		private static List<string> Answering(Action run, params Action<Form>[] answers)
		{
			List<string> captions = new List<string>();
			List<Form> answered = new List<Form>();
			// One counter serves all answered forms: each tick that still finds one open adds to
			// it, and past 30 ticks, about three seconds at 100 ms, that form is closed.
			int ticks = 0;
			// A Windows Forms timer raises Tick on the UI thread only while a message loop runs,
			// which the modal dialog's own loop provides during run().
			using (Timer timer = new Timer())
			{
				timer.Interval = 100;
				timer.Tick += delegate
				{
					// Copied first, since answering or closing a form changes OpenForms while it
					// is being walked.
					foreach (Form form in new ArrayList(Application.OpenForms))
					{
						// Modeless forms are ignored.
						if (!form.Modal)
							continue;
						if (answered.Contains(form))
						{
							if (++ticks > 30)
								form.Close();
							continue;
						}
						answered.Add(form);
						captions.Add(form.Text);
						// Forms beyond the supplied answers are closed at once, after their
						// caption is recorded.
						if (answered.Count > answers.Length)
							form.Close();
						else
							answers[answered.Count - 1](form);
					}
				};
				timer.Start();
				run();
			}
			return captions;
		}

		private static Action<Form> Press(string button)
		{
			return form =>
			{
				// Clicks every button whose text matches exactly; a form with no such button is
				// left alone.
				foreach (Control control in form.Controls)
					if (control is Button && control.Text == button)
						((Button)control).PerformClick();
			};
		}

		private static Action<Form> Choose(string file)
		{
			return form =>
			{
				// Types the path into each editable combo box.
				foreach (Control control in form.Controls)
					if (control is ComboBox && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
						control.Text = file;
				// Both buttons are tried so one answer serves open and save dialogs alike; the
				// button a form lacks is simply not found.
				Press("Open")(form);
				Press("Save")(form);
			};
		}

		[Fact]
		public void FileDialogs()
		{
			string script = Path.Combine(folder, "a.db2"), saved = Path.Combine(folder, "b.sql"), other = Path.Combine(folder, "c.sql");
			File.WriteAllText(script, "-- a");
			string result = null;
			bool ok = false;

			// The title passed in becomes the caption, and the chosen path is returned.
			Assert.Equal(new[] { "Pick" }, Answering(() => result = DbUtilities.ShowOpenFileDialog("All (*.*)|*.*", "Pick", null), Choose(script)));
			Assert.Equal(script, result);
			// This variant supplies its own localized title.
			Assert.Equal(new[] { CNLS.loadString("WIZ_SELECT_FILE") }, Answering(() => result = DbUtilities.ShowOpenDbFileDialog(null), Choose(script)));
			Assert.Equal(script, result);

			// Saving writes the given text to the chosen file.
			Answering(() => DbUtilities.ShowSaveFileDialog("SQL (*.sql)|*.sql", "Save", "select 1", null), Choose(saved));
			Assert.Equal("select 1", File.ReadAllText(saved));
			// Cancel makes TrySaveFile return false; choosing a file returns true and writes it.
			Answering(() => ok = DbUtilities.TrySaveFile("SQL (*.sql)|*.sql", "Save", "select 2", null), Press("Cancel"));
			Assert.False(ok);
			Answering(() => ok = DbUtilities.TrySaveFile("SQL (*.sql)|*.sql", "Save", "select 2", null), Choose(other));
			Assert.True(ok);
			Assert.Equal("select 2", File.ReadAllText(other));

			File.Delete(other);
			// These two return the chosen path without writing anything, so the deleted file is
			// still absent afterwards.
			Answering(() => result = DbUtilities.ShowSaveFileDialogPath("SQL (*.sql)|*.sql", "Save", "first.sql", null), Choose(other));
			Assert.Equal(other, result);
			Answering(() => result = DbUtilities.PromptSaveFileName("SQL (*.sql)|*.sql", "Save", null), Choose(other));
			Assert.Equal(other, result);
			Assert.False(File.Exists(other));
		}

		[Fact]
		public void ReadingAMissingFileShowsWhy()
		{
			string missing = Path.Combine(folder, "missing.db2");
			string text = "";
			// Reading a missing file shows a message whose caption names the file, and returns
			// null once it is dismissed.
			List<string> captions = Answering(() => text = DbUtilities.ReadFileText(missing), Press("OK"));
			Assert.Null(text);
			Assert.Contains("missing.db2", Assert.Single(captions));
		}

		[Fact]
		public void OpeningASolutionClosesTheOpenOne()
		{
			// A fresh environment with First.sln open; no Shop is needed since only solutions are
			// handled.
			Env env = new Env();
			string first = Path.Combine(folder, "First.sln"), second = Path.Combine(folder, "Second.sln");
			File.WriteAllText(first, "");
			File.WriteAllText(second, "");
			env.OpenSolution(first);
			bool opened = true;

			// A path that does not exist shows an error and leaves the open solution in place.
			Assert.Equal(new[] { CNLS.loadString("CLR_INVALID_SLN_FILE") }, Answering(() => opened = DataSetCodeGenerator.OpenOrCreateSolution(env.Dte, Path.Combine(folder, "None.sln")), Press("OK")));
			Assert.False(opened);
			// Cancelling the close prompt also keeps the first solution open.
			Assert.Equal(new[] { CNLS.loadString("CLR_CLOSE_SOLUTION") }, Answering(() => opened = DataSetCodeGenerator.OpenOrCreateSolution(env.Dte, second), Press("Cancel")));
			Assert.False(opened);
			Assert.Equal(first, env.Solution.FullName);

			// Yes closes the open solution with saving, then opens the given one.
			Answering(() => opened = DataSetCodeGenerator.OpenOrCreateSolution(env.Dte, second), Press("Yes"));
			Assert.True(opened);
			Assert.Equal(true, env.Solution.SavedOnClose);
			Assert.Equal(second, env.Solution.FullName);

			// With no file given, the user picks one after the open solution is closed unsaved.
			List<string> captions = Answering(() => opened = DataSetCodeGenerator.OpenOrCreateSolution(env.Dte, null), Press("No"), Choose(first));
			// The captions give the order: the close prompt first, then the file dialog.
			Assert.Equal(new[] { CNLS.loadString("CLR_CLOSE_SOLUTION"), CNLS.loadString("CLR_OPEN_SOLUTION") }, captions);
			Assert.True(opened);
			// No closed the previous solution without saving.
			Assert.Equal(false, env.Solution.SavedOnClose);
			Assert.Equal(first, env.Solution.FullName);
		}
	}
}
