/*
 * Exercises the Tools menu: grep over a folder, reading a URL into a tab, compile and run for C#
 * and C++, and the options dialog. Grep runs on a background thread, so its start button is
 * clicked and messages are pumped until the button is enabled again. The URL test serves one
 * response from a local HttpListener on a port found free by a throwaway TcpListener, then reuses
 * the closed port to force a failure. The options test reads option.xml back after each dialog and
 * finally plants a broken one to check start-up.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.TextEditor;
using CyviRen.GalsaVia;
using Xunit;

namespace GalsaVia.Tests {
	/// <summary>The Tools menu.</summary>
	public class ToolTests : AppTest {
		[Fact]
		public void Grep_SearchesTheFolder_KeepsHistory_AndOpensAResultAtItsLine() {
			string dir = App.TempDir();
			// With the *.txt mask and no subfolders, a case-insensitive search counts Hello and
			// hello again in a.txt, giving 2; c.log is never matched because of the mask.
			string a = App.WriteFile(dir, "a.txt", "Hello\nworld\nhello again\n");
			Directory.CreateDirectory(Path.Combine(dir, "sub"));
			string b = App.WriteFile(dir, "sub" + Path.DirectorySeparatorChar + "b.txt", "say hello\nhello\n");
			App.WriteFile(dir, "c.log", "hello\n");
			MainForm form = App.Start();
			App.Click(form, "menuItemToolGrepSearch_Click");
			GrepSearchForm grep = App.Field<GrepSearchForm>(form, "grepSearchForm");
			App.Field<ComboBox>(grep, "searchPatternComboBox").Text = "hello";
			grep.DirectoryName = dir;
			App.Field<ComboBox>(grep, "fileMaskComboBox").Text = "*.txt";
			App.Field<CheckBox>(grep, "includeSubdirectoriesCheckBox").Checked = false;
			ListView results = App.Field<ListView>(grep, "resultListView");
			Button start = App.Field<Button>(grep, "startButton");
			// 検索 as clicked: the rows come from the search thread through the dialog, which enables 検索 again last.
			Action search = () => {
				start.PerformClick();
				// Waiting on Enabled instead of sleeping ties the check to the dialog's own
				// end-of-search step.
				while (!start.Enabled) {
					Application.DoEvents();
				}
			};
			search();
			Assert.Equal(2, results.Items.Count);

			App.Field<CheckBox>(grep, "includeSubdirectoriesCheckBox").Checked = true;
			App.Field<CheckBox>(grep, "matchCaseCheckBox").Checked = true;
			// With subfolders and case matching: hello again in a.txt plus both lines of b.txt
			// give 3; first match only keeps one per file, giving 2.
			search();
			Assert.Equal(3, results.Items.Count);
			App.Field<CheckBox>(grep, "enableFirstMatchOnlyCheckBox").Checked = true;
			search();
			Assert.Equal(2, results.Items.Count);
			App.Field<CheckBox>(grep, "enableFirstMatchOnlyCheckBox").Checked = false;
			App.Field<CheckBox>(grep, "matchCaseCheckBox").Checked = false;
			App.Field<CheckBox>(grep, "useSpecialSearchStrategyCheckBox").Checked = true;
			App.Field<ComboBox>(grep, "specialSearchStrategyComboBox").SelectedIndex = 1;
			App.Field<ComboBox>(grep, "searchPatternComboBox").Text = "^hel+o";
			// The regular expression ^hel+o without case matching finds Hello and hello again in
			// a.txt and the bare hello line in b.txt, giving 3.
			search();
			Assert.Equal(3, results.Items.Count);

			foreach (ListViewItem item in results.Items) {
				item.Selected = item.SubItems[1].Text == a && item.SubItems[2].Text == "3";
			}
			App.Call(grep, "resultListView_DoubleClick", results, EventArgs.Empty);
			Assert.Equal(a, App.Editor(form).FileName);
			Assert.Equal(2, App.Editor(form).ActiveTextAreaControl.Caret.Line);
			Assert.True(App.Editor(form).ActiveTextAreaControl.TextArea.SelectionManager.HasSomethingSelected);

			// With b deleted, opening its row shows an error box and leaves the caret where it
			// was.
			File.Delete(b);
			foreach (ListViewItem item in results.Items) {
				item.Selected = item.SubItems[1].Text == b;
			}
			App.Answer(DialogResult.OK);
			App.Call(grep, "resultListView_DoubleClick", results, EventArgs.Empty);
			Assert.Equal(2, App.Editor(form).ActiveTextAreaControl.Caret.Line);

			// Closing the dialog writes the search history, which includes the last pattern.
			grep.Close();
			Assert.Contains("<Keyword>^hel+o</Keyword>", File.ReadAllText(App.ConfigDir + "grephistory.xml"));
			App.Quit(form);
		}

		[Fact]
		public void Url_ReadsTheResponseIntoANewTab_AndShowsAFailure() {
			// Port 0 lets the system pick a free port, which is released again for the
			// HttpListener.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			// Serves exactly one request, sending Shift_JIS bytes with a matching charset so that
			// the Japanese text only survives if that charset is used.
			listener.BeginGetContext(delegate(IAsyncResult result) {
				HttpListenerContext context = listener.EndGetContext(result);
				byte[] body = Encoding.GetEncoding(932).GetBytes("こんにちは\nweb");
				context.Response.ContentType = "text/plain; charset=Shift_JIS";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}, null);

			MainForm form = App.Start();
			App.Answer(DialogResult.OK, dialog => App.Field<TextBox>(dialog, "urlTextBox").Text = "http://127.0.0.1:" + port + "/page");
			App.Click(form, "menuItemToolUrlRead_Click");
			Assert.Equal("こんにちは\nweb", App.Editor(form).Text);
			// Once the listener is closed nothing answers on the port, so the second read fails
			// and the WebException appears in a box.
			listener.Close();

			string error = null;
			App.Answer(DialogResult.OK, dialog => {
				App.Field<TextBox>(dialog, "urlTextBox").Text = "http://127.0.0.1:" + port + "/";
				App.Answer(DialogResult.OK, box => error = App.Texts(box));
			});
			App.Click(form, "menuItemToolUrlRead_Click");
			Assert.Contains("WebException", error);
			// The tab read from the URL holds unsaved text, so quitting asks, and No discards it.
			App.Answer(DialogResult.No);
			App.Quit(form);
		}

		/// <summary>
		/// Each row gives a file name, a program printing one and two, a broken program, and the
		/// one-based line and column of its first and second errors; for C++ the first error's
		/// column is expected to be -1.
		/// </summary>
		[Theory]
		[InlineData("p.cs", "class P {\n\tstatic void Main() {\n\t\tSystem.Console.WriteLine(\"one\");\n\t\tSystem.Console.WriteLine(\"two\");\n\t}\n}\n",
			"class P {\n\tstatic void Main() {\n\t\tint x = \"s\";\n\t\t  y = 1;\n\t}\n}\n", 3, 11, 4, 5)]
		[InlineData("p.cpp", "#include <cstdio>\nint main() {\n\tputs(\"one\");\n\tputs(\"two\");\n}\n",
			"int main() {\n\tint x = ;\n\ty = 1;\n}\n", 2, 1, 3, 1)]
		public void CompileAndRun_ShowsTheOutput_OrListsTheErrorsAndJumpsToOne(string name, string good, string bad, int line1, int column1, int line2, int column2) {
			string file = App.WriteFile(App.TempDir(), name, bad);
			MainForm form = App.Start(file);
			App.Click(form, "menuItemTool_Popup");
			Assert.True(App.Field<MenuItem>(form, "menuItemToolCompileAndRun").Enabled);
			App.Answer(DialogResult.OK);
			// The broken source fails to compile, a box is answered, and the error list holds two
			// entries.
			App.Click(form, "menuItemToolCompileAndRun_Click");
			CompileErrorForm errors = App.Field<CompileErrorForm>(form, "compileErrorForm");
			Assert.Equal(2, errors.CompileErrors.Length);
			ListView list = App.Field<ListView>(errors, "listView");
			// List rows show one-based lines; double-clicking the second row moves the caret to
			// zero-based line2 - 1 and column2 - 1.
			Assert.Equal(line2.ToString(), list.Items[1].SubItems[0].Text);
			list.Items[1].Selected = true;
			App.Call(errors, "listView_DoubleClick", list, EventArgs.Empty);
			Caret caret = App.Editor(form).ActiveTextAreaControl.Caret;
			Assert.Equal(line2 - 1, caret.Line);
			Assert.Equal(column2 - 1, caret.Column);
			Assert.Equal(line1, errors.CompileErrors[0].Line);
			Assert.Equal(name.EndsWith(".cs") ? column1 : -1, errors.CompileErrors[0].Column);

			// A second file with the same name in another folder reuses the same error form, which
			// then points at the new tab.
			App.Call(form, "OpenFile", App.WriteFile(App.TempDir(), name, bad));
			App.Answer(DialogResult.OK);
			App.Click(form, "menuItemToolCompileAndRun_Click");
			Assert.Same(App.Tabs(form).SelectedTab, errors.TabPage);

			App.Editor(form).Text = good;
			string output = null;
			// After a good compile two boxes follow; the second holds the program's output, and
			// the error form is released.
			App.Answer(DialogResult.OK, dialog => App.Answer(DialogResult.OK, box => output = App.Texts(box)));
			App.Click(form, "menuItemToolCompileAndRun_Click");
			Assert.Contains("one\ntwo\n", output);
			Assert.Null(App.Field<CompileErrorForm>(form, "compileErrorForm"));

			// An untitled tab has no source type, so compile and run is disabled.
			App.Click(form, "menuItemFileNew_Click");
			App.Click(form, "menuItemTool_Popup");
			Assert.False(App.Field<MenuItem>(form, "menuItemToolCompileAndRun").Enabled);
			App.Answer(DialogResult.No);
			App.Quit(form);
		}

		[Fact]
		public void Options_AreSavedAndApplied_ClearTheRecentLists_AndABrokenFileReopensTheDialog() {
			string file = App.WriteFile(App.TempDir(), "o.txt", "x\n");
			MainForm form = App.Start(file);
			// Starts at a value the combo box never reports, so the assertion also shows that the
			// callback ran.
			int shownEncoding = -2;
			App.Answer(DialogResult.OK, dialog => {
				shownEncoding = App.Field<ComboBox>(dialog, "textEncodingComboBox").SelectedIndex;
				App.Field<TextBox>(dialog, "tabSizeTextBox").Text = "8";
				App.Field<CheckBox>(dialog, "convertTabsToSpacesCheckBox").Checked = true;
				App.Field<CheckBox>(dialog, "createBackupCopyCheckBox").Checked = true;
				App.Field<ComboBox>(dialog, "recentFileCountComboBox").Text = "2";
				// Tab size, tab conversion, backups, recent count and encoding are changed, and OK
				// applies them to the open editor and writes option.xml.
				App.Field<ComboBox>(dialog, "textEncodingComboBox").SelectedIndex = ICSharpCode.Core.Properties.CharacterEncodings.GetEncodingIndex(932);
			});
			App.Click(form, "menuItemToolOption_Click");
			// Before the change, the dialog shows the system default encoding.
			Assert.Equal(ICSharpCode.Core.Properties.CharacterEncodings.GetEncodingIndex(Encoding.Default.CodePage), shownEncoding);
			TextEditorControl editor = App.Editor(form);
			Assert.Equal(8, editor.TextEditorProperties.TabIndent);
			Assert.True(editor.TextEditorProperties.ConvertTabsToSpaces);
			Assert.Equal(932, editor.Encoding.CodePage);
			Assert.Equal(2, App.Field<RecentFileManager>(form, "recentFileManager").Max);
			GalsaViaProperties saved = new GalsaViaProperties();
			saved.Load(App.ConfigDir + "option.xml");
			Assert.Equal(8, saved.TabIndent);
			Assert.True(saved.CreateBackupCopy);
			Assert.Equal(2, saved.RecentFileCount);

			// The clear button empties the recent list and deletes recentfile.xml even though the
			// dialog is then cancelled.
			App.Answer(DialogResult.Cancel, dialog => ((OptionForm)dialog).clearRecentFilesButton.PerformClick());
			App.Click(form, "menuItemToolOption_Click");
			Assert.Empty(App.Field<RecentFileManager>(form, "recentFileManager"));
			Assert.False(File.Exists(App.ConfigDir + "recentfile.xml"));

			// Fields that don't parse, or a recent count below 1, keep their values; a fractional size is kept.
			App.Answer(DialogResult.OK, dialog => {
				App.Field<TextBox>(dialog, "tabSizeTextBox").Text = "";
				App.Field<ComboBox>(dialog, "fontSizeComboBox").Text = (10.5).ToString();
				App.Field<ComboBox>(dialog, "recentFileCountComboBox").Text = "0";
				ComboBox fonts = App.Field<ComboBox>(dialog, "fontListComboBox");
				using (Graphics graphics = fonts.CreateGraphics()) {
					// Calls the draw handler with index -1 to cover the case where no item is
					// drawn.
					App.Call(dialog, "fontListComboBox_DrawItem", fonts, new DrawItemEventArgs(graphics, fonts.Font, fonts.ClientRectangle, -1, DrawItemState.None));
				}
			});
			App.Click(form, "menuItemToolOption_Click");
			// The blank tab size and the recent count 0 keep 8 and 2, while 10.5 is stored as a
			// fractional font size.
			saved.Load(App.ConfigDir + "option.xml");
			Assert.Equal(8, saved.TabIndent);
			Assert.Equal(10.5f, saved.Font.SizeInPoints);
			Assert.Equal(2, saved.RecentFileCount);
			// Confirming the dialog once more keeps the 10.5 size in the live properties.
			App.Answer(DialogResult.OK);
			App.Click(form, "menuItemToolOption_Click");
			Assert.Equal(10.5f, App.Field<GalsaViaProperties>(form, "properties").Font.SizeInPoints);
			App.Quit(form);

			// A broken option.xml shows an error box at start, followed by the options dialog,
			// which the nested callback answers.
			File.WriteAllText(App.ConfigDir + "option.xml", "<GalsaViaOption><TabIndent type=\"int\">broken</TabIndent></GalsaViaOption>");
			bool optionsShown = false;
			App.Answer(DialogResult.OK, box => App.Answer(DialogResult.OK, dialog => optionsShown = dialog is OptionForm));
			form = App.Start();
			Assert.True(optionsShown);
			// Loading again checks that the file rewritten by the dialog parses.
			saved.Load(App.ConfigDir + "option.xml");
			App.Quit(form);
			File.Delete(App.ConfigDir + "option.xml");
		}
	}
}
