/*
 * Drives the main form through start-up arguments, the File menu and the settings files written on
 * quit, using the shared App helpers to start the form, call private handlers by name, answer
 * dialogs and quit. Each test asserts on tabs, the editor, the status bar and files on disk. A
 * dialog's answer is registered before the action that shows it, and an answer's callback
 * registers the answer for the dialog that follows. Settings under App.ConfigDir carry from one
 * start to the next within a test, so a test that breaks one deletes it afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.TextEditor;
using CyviRen.GalsaVia;
using Xunit;

namespace GalsaVia.Tests {
	/// <summary>The start and the File menu.</summary>
	public class StartAndFileTests : AppTest {
		[Fact]
		public void Start_OpensTheFileMovesTheCaretShowsATip_AndRestoresTheWindow() {
			string file = App.WriteFile(App.TempDir(), "some.cs", "first\nsecond\nthird\n");
			// The current directory is switched so that the relative name some.cs in the arguments
			// resolves to the file just written.
			Directory.SetCurrentDirectory(Path.GetDirectoryName(file));
			MainForm form = App.Start("some.cs", "-l", "3", "-c", "2");
			Assert.Equal(file, App.Editor(form).FileName);
			Assert.Equal("some.cs", App.Tabs(form).SelectedTab.Text);
			Assert.Equal(2, App.Editor(form).ActiveTextAreaControl.Caret.Line);
			Assert.Equal(1, App.Editor(form).ActiveTextAreaControl.Caret.Column);
			// With no tab before the caret, the character count matches the shown column.
			Assert.Equal("3行 2列 2文字", App.StatusText(form, "statusBarPanelPosition"));
			Assert.StartsWith("【Tips of day】", App.StatusText(form, "statusBarPanelMessage"));
			// Position, size and a hidden status bar are all set before quitting, so the next
			// start can check that each of the three is restored.
			form.Location = new Point(40, 50);
			form.ClientSize = new Size(500, 300);
			App.Click(form, "menuItemViewStatusBar_Click");
			App.Quit(form);
			// Quitting writes the window, recent-file and recent-group settings, and the second
			// start reads them back.
			Assert.True(File.Exists(App.ConfigDir + "window.xml"));
			Assert.True(File.Exists(App.ConfigDir + "recentfile.xml"));
			Assert.True(File.Exists(App.ConfigDir + "recentfilegroup.xml"));

			// Started without files, the form opens one untitled tab rather than reopening
			// some.cs, while window.xml still supplies the window and status-bar state.
			MainForm again = App.Start();
			Assert.Equal(new Point(40, 50), again.Location);
			Assert.Equal(new Size(500, 300), again.ClientSize);
			Assert.False(App.Field<StatusBar>(again, "statusBar").Visible);
			Assert.Equal(1, App.Tabs(again).TabCount);
			Assert.Equal("無題", App.Tabs(again).SelectedTab.Text);
			// The status bar is turned back on so that the hidden state does not carry into later
			// starts.
			App.Click(again, "menuItemViewStatusBar_Click");
			App.Quit(again);

			// Collects the text of both boxes shown during this start.
			string shown = "";
			App.Answer(DialogResult.OK, box => {
				shown += App.Texts(box);
				App.Answer(DialogResult.OK, next => shown += App.Texts(next));
			});
			// The -l value x does not parse, so an invalid-argument box appears, yet the file
			// still opens with no not-found message and -c 2 still sets Column 1.
			again = App.Start(file, "-l", "x", "-c", "2");
			Assert.Contains("不正な引数 :-l", shown);
			Assert.DoesNotContain("ファイルが見つかりません", shown);
			Assert.Equal(1, App.Editor(again).ActiveTextAreaControl.Caret.Column);
			App.Quit(again);

			// A value that does not parse leaves the window where it is.
			File.WriteAllText(App.ConfigDir + "window.xml", "<GalsaViaWindowState><X>abc</X></GalsaViaWindowState>");
			// The finally removes the broken window.xml even if the start fails, so later starts
			// do not read it.
			try {
				App.Quit(App.Start());
			} finally {
				File.Delete(App.ConfigDir + "window.xml");
			}
		}

		[Fact]
		public void New_AddsAnUntitledTab() {
			MainForm form = App.Start();
			// New adds a second tab after the untitled one from start-up and selects it, with no
			// file name.
			App.Click(form, "menuItemFileNew_Click");
			Assert.Equal(2, App.Tabs(form).TabCount);
			Assert.Equal(1, App.Tabs(form).SelectedIndex);
			Assert.Equal("無題", App.Tabs(form).SelectedTab.Text);
			Assert.Null(App.Editor(form).FileName);
			App.Quit(form);
		}

		[Fact]
		public void Open_DroppedFilesReuseTheUntitledTab_ReadGzip_AndFollowTheExtension() {
			string dir = App.TempDir();
			string cs = App.WriteFile(dir, "a.cs", "class A {}\n");
			string gz = Path.Combine(dir, "b.vb.gz");
			// The gzip file holds VB text under a .vb.gz name, so the highlighting has to come
			// from the extension in front of .gz.
			using (Stream stream = new GZipOutputStream(File.Create(gz))) {
				byte[] data = Encoding.UTF8.GetBytes("Sub Main()\nEnd Sub\n");
				stream.Write(data, 0, data.Length);
			}
			MainForm form = App.Start();
			DataObject data2 = new DataObject(DataFormats.FileDrop, new string[] { cs, gz });
			// Two files are dropped together: the first takes over the untitled start-up tab, so
			// only two tabs result, and the last one opened is selected.
			App.Call(form, "OnDragDrop", form, new DragEventArgs(data2, 0, 0, 0, DragDropEffects.All, DragDropEffects.All));
			Assert.Equal(2, App.Tabs(form).TabCount);
			Assert.Equal("a.cs", App.Tabs(form).TabPages[0].Text);
			Assert.Equal("b.vb.gz", App.Tabs(form).TabPages[1].Text);
			Assert.Equal("Sub Main()\nEnd Sub\n", App.Editor(form).Text);
			Assert.Equal("VBNET", App.Editor(form).Document.HighlightingStrategy.Name);
			Assert.IsType<VBBinding.FormattingStrategy.VBFormattingStrategy>(App.Editor(form).Document.FormattingStrategy);

			// Opening a file that is already shown selects its tab instead of adding one, and the
			// editor switches back to C# highlighting and formatting.
			App.Call(form, "OpenFile", cs);
			Assert.Equal(2, App.Tabs(form).TabCount);
			Assert.Equal(0, App.Tabs(form).SelectedIndex);
			Assert.Equal("C#", App.Editor(form).Document.HighlightingStrategy.Name);
			Assert.IsType<CSharpBinding.FormattingStrategy.CSharpFormattingStrategy>(App.Editor(form).Document.FormattingStrategy);

			// bad.gz is plain text under a .gz name, so reading it fails and an error box is
			// answered; the failed file is left neither in the selected tab nor in the recent
			// list.
			string bad = App.WriteFile(dir, "bad.gz", "not gzip");
			App.Answer(DialogResult.OK);
			App.Call(form, "OpenFile", bad);
			Assert.Equal("無題", App.Tabs(form).SelectedTab.Text);
			Assert.Null(App.Editor(form).FileName);
			Assert.False(App.Field<RecentFileManager>(form, "recentFileManager").Contains(bad));
			App.Quit(form);
		}

		[Fact]
		public void Save_WritesInTheEncoding_KeepsABackup_GzipsAndClearsTheStar() {
			string dir = App.TempDir();
			string file = App.WriteFile(dir, "s.txt", "old\n");
			string other = App.WriteFile(dir, "t.txt", "other\n");
			MainForm form = App.Start(file, other);
			GalsaViaProperties properties = App.Field<GalsaViaProperties>(form, "properties");
			properties.CreateBackupCopy = true;
			// Code page 932 encodes the Japanese text differently from UTF-8, so the byte
			// comparison shows which encoding was used; the new properties reach the editors only
			// through ApplyPropertiesToTextEditors.
			properties.Encoding = Encoding.GetEncoding(932);
			App.Call(form, "ApplyPropertiesToTextEditors");

			App.Tabs(form).SelectedIndex = 0;
			App.Editor(form).Document.Insert(0, "日本語 ");
			// An edit marks the tab with a trailing star, and saving removes it.
			Assert.Equal("s.txt*", App.Tabs(form).SelectedTab.Text);
			App.Click(form, "menuItemFileSave_Click");
			Assert.Equal("s.txt", App.Tabs(form).SelectedTab.Text);
			Assert.Equal(Encoding.GetEncoding(932).GetBytes("日本語 old\n"), File.ReadAllBytes(file));
			// The backup holds the file's content from before the save.
			Assert.Equal("old\n", File.ReadAllText(file + ".bak"));

			string gz = App.WriteFile(dir, "s.txt.gz", "before");
			// Saving under a .gz name writes compressed text in the same encoding, backs up the
			// old gz file and renames the tab.
			App.Call(form, "SaveFile", App.Tabs(form).SelectedTab, gz);
			Assert.Equal("before", File.ReadAllText(gz + ".bak"));
			Assert.Equal("s.txt.gz", App.Tabs(form).SelectedTab.Text);
			using (StreamReader reader = new StreamReader(new GZipInputStream(File.OpenRead(gz)), Encoding.GetEncoding(932))) {
				Assert.Equal("日本語 old\n", reader.ReadToEnd());
			}

			// Three tabs are left modified: the gz tab, t.txt and a new untitled one, with t.txt
			// selected before Save All runs.
			App.Editor(form).Document.Insert(0, "x");
			App.Tabs(form).SelectedIndex = 1;
			App.Editor(form).Document.Insert(0, "y");
			App.Click(form, "menuItemFileNew_Click");
			App.Editor(form).Document.Insert(0, "z");
			App.Tabs(form).SelectedIndex = 1;
			string offered = null;
			App.Answer(DialogResult.Cancel, dialog => offered = App.Field<SaveFileDialog>(form, "saveFileDialog").FileName);
			App.Click(form, "menuItemFileAllSave_Click");
			// For the untitled tab the save dialog offers an empty name, and cancelling it leaves
			// the two named files saved with their stars cleared.
			Assert.Equal("", offered);
			Assert.Equal("yother\n", File.ReadAllText(other, Encoding.GetEncoding(932)));
			Assert.Equal("t.txt", App.Tabs(form).TabPages[1].Text);
			Assert.Equal("s.txt.gz", App.Tabs(form).TabPages[0].Text);
			// The untitled tab is still modified, so quitting asks, and No discards it.
			App.Answer(DialogResult.No);
			App.Quit(form);
		}

		[Fact]
		public void Close_AsksToSaveAModifiedTab_AndCancelOnQuitKeepsEveryTab() {
			string dir = App.TempDir();
			string file = App.WriteFile(dir, "c.txt", "keep\n");
			string other = App.WriteFile(dir, "d.txt", "other\n");
			// b.txt, c.txt and d.txt are opened, then a new untitled tab is added and edited.
			MainForm form = App.Start(App.WriteFile(dir, "b.txt", ""), file, other);
			App.Click(form, "menuItemFileNew_Click");
			App.Editor(form).Document.Insert(0, "draft");
			// Yes to saving leads to the save dialog, and cancelling that keeps the tab open and
			// still starred.
			App.Answer(DialogResult.Yes, box => App.Answer(DialogResult.Cancel));
			App.Click(form, "menuItemFileClose_Click");
			Assert.Equal("無題*", App.Tabs(form).SelectedTab.Text);
			// No discards the draft and closes the tab, leaving the three file tabs.
			App.Answer(DialogResult.No);
			App.Click(form, "menuItemFileClose_Click");
			Assert.Equal(3, App.Tabs(form).TabCount);
			App.Tabs(form).SelectedIndex = 0;
			// Closing the first tab selects c.txt, and the window title follows the selected file.
			App.Click(form, "menuItemFileClose_Click");
			Assert.Equal(2, App.Tabs(form).TabCount);
			Assert.Equal("c.txt - GalsaVia", form.Text);
			Assert.True(App.Tabs(form).SelectedTab.Visible);

			App.Tabs(form).SelectedIndex = 0;
			App.Editor(form).Document.Insert(0, "changed ");
			App.Tabs(form).SelectedIndex = 1;
			App.Editor(form).Document.Insert(0, "more ");
			// Cancel at the first save prompt on quit stops the quit, so the form lives on and
			// both tabs keep their stars.
			App.Answer(DialogResult.Cancel);
			App.Click(form, "menuItemFileQuit_Click");
			Assert.False(form.IsDisposed);
			Assert.Equal(2, App.Tabs(form).TabCount);
			Assert.Equal("c.txt*", App.Tabs(form).TabPages[0].Text);
			Assert.Equal("d.txt*", App.Tabs(form).TabPages[1].Text);

			App.Click(form, "menuItemFileNew_Click");
			App.Editor(form).Document.Insert(0, "draft");
			// On quit each modified tab is asked in turn: Yes saves c.txt and d.txt, Yes for the
			// untitled tab opens the save dialog, and its Cancel stops the quit after the two
			// files were already written.
			App.Answer(DialogResult.Yes, c => App.Answer(DialogResult.Yes, d => App.Answer(DialogResult.Yes, box => App.Answer(DialogResult.Cancel))));
			App.Click(form, "menuItemFileQuit_Click");
			Assert.False(form.IsDisposed);
			Assert.Equal(3, App.Tabs(form).TabCount);
			Assert.Equal("無題*", App.Tabs(form).SelectedTab.Text);
			Assert.Equal("changed keep\n", File.ReadAllText(file));
			Assert.Equal("more other\n", File.ReadAllText(other));

			App.Answer(DialogResult.No);
			App.Quit(form);
		}

		[Fact]
		public void Reload_ReadsTheFileAgainAfterThePrompt() {
			string file = App.WriteFile(App.TempDir(), "r.txt", "one\n");
			MainForm form = App.Start(file);
			App.Editor(form).Document.Insert(0, "edit ");
			File.WriteAllText(file, "two\n");
			// The editor holds unsaved edits, so reopening asks first, and after No the file's new
			// text replaces the edits and the star is gone.
			App.Answer(DialogResult.No);
			App.Click(form, "menuItemFileReopen_Click");
			Assert.Equal("two\n", App.Editor(form).Text);
			Assert.Equal("r.txt", App.Tabs(form).SelectedTab.Text);
			App.Quit(form);
		}

		[Fact]
		public void RecentFiles_AreKeptInRecentfileXml_AndAMissingOneIsDropped() {
			string dir = App.TempDir();
			string a = App.WriteFile(dir, "a.txt", "a");
			string b = App.WriteFile(dir, "b.txt", "b");
			MainForm form = App.Start(a, b);
			App.Quit(form);
			object[] saved = LoadRecent(App.ConfigDir + "recentfile.xml");
			// The two files are the newest entries at the end of the saved list, in the order they
			// were opened.
			Assert.Equal(new object[] { a, b }, new object[] { saved[saved.Length - 2], saved[saved.Length - 1] });

			// b is deleted, so choosing it from the menu shows an error box and removes it from
			// both the manager and the menu, while a still opens.
			File.Delete(b);
			form = App.Start();
			MenuItem recent = App.Field<MenuItem>(form, "menuItemFileRecentFiles");
			App.Answer(DialogResult.OK);
			App.Call(form, "recentFileMenuItem_Click", App.FindItem(recent, b), EventArgs.Empty);
			Assert.False(App.Field<RecentFileManager>(form, "recentFileManager").Contains(b));
			Assert.Null(App.FindItem(recent, b));
			App.Call(form, "recentFileMenuItem_Click", App.FindItem(recent, a), EventArgs.Empty);
			Assert.Equal(a, App.Editor(form).FileName);
			App.Quit(form);

			// A broken recentfile.xml shows an error box at start, after which the File menu hides
			// the recent-files item.
			File.WriteAllText(App.ConfigDir + "recentfile.xml", "<broken");
			App.Answer(DialogResult.OK);
			form = App.Start();
			App.Click(form, "menuItemFile_Popup");
			Assert.False(App.Field<MenuItem>(form, "menuItemFileRecentFiles").Visible);
			App.Quit(form);
		}

		[Fact]
		public void FileGroup_OpensItsFilesTogether_AndIsRememberedInRecentfilegroupXml() {
			string dir = App.TempDir();
			string a = App.WriteFile(dir, "a.txt", "a");
			string b = App.WriteFile(dir, "b.txt", "b");
			string group = Path.Combine(dir, "g.fgf");
			// The group lists a then b, and opening it fills two tabs in that order in place of
			// the untitled start-up tab.
			FileGroupManager.Save(group, new object[] { a, b });
			MainForm form = App.Start();
			App.Call(form, "OpenFileGroupFile", group);
			Assert.Equal(2, App.Tabs(form).TabCount);
			Assert.Equal("a.txt", App.Tabs(form).TabPages[0].Text);
			Assert.Equal("b.txt", App.Tabs(form).TabPages[1].Text);
			App.Quit(form);
			Assert.Contains(group, LoadRecent(App.ConfigDir + "recentfilegroup.xml"));

			form = App.Start();
			// Choosing the group from the recent-group menu opens both files again, leaving b, the
			// last one, selected.
			App.Call(form, "recentFileGroupMenuItem_Click", App.FindItem(App.Field<MenuItem>(form, "menuItemFileGroupRecentFiles"), group), EventArgs.Empty);
			Assert.Equal(2, App.Tabs(form).TabCount);
			Assert.Equal(b, App.Editor(form).FileName);
			App.Quit(form);
		}

		/// <summary>
		/// Reads a recent-file list into a manager with room for 20 entries and returns those
		/// entries.
		/// </summary>
		static object[] LoadRecent(string file) {
			RecentFileManager manager = new RecentFileManager(20);
			manager.Load(file);
			return App.ToArray(manager);
		}
	}
}
