/*
 * Drives the main window's Edit menu end to end. Each test writes a file to a fresh temporary
 * folder, starts the application on it, calls menu and key handlers by name through App, and then
 * checks the editor text, the selection or the caret. Positions are zero-based and written as
 * Point(column, line). Tests that change text call App.Answer(DialogResult.No) before quitting or
 * closing all documents, to answer the prompt about the unsaved change.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;
using CyviRen.GalsaVia;
using Xunit;

namespace GalsaVia.Tests {
	/// <summary>The Edit menu.</summary>
	public class EditTests : AppTest {
		static MainForm StartWith(string name, string text) {
			return App.Start(App.WriteFile(App.TempDir(), name, text));
		}

		static string SelectedText(TextEditorControl editor) {
			ISelection selection = editor.ActiveTextAreaControl.TextArea.SelectionManager.SelectionCollection[0];
			return editor.Document.GetText(selection.Offset, selection.Length);
		}

		static void Select(TextEditorControl editor, int line, int column, int endLine, int endColumn) {
			editor.ActiveTextAreaControl.TextArea.SelectionManager.SetSelection(
				new DefaultSelection(editor.Document, new Point(column, line), new Point(endColumn, endLine)));
		}

		[Fact]
		public void Edit_UndoRedoCutCopyPasteDeleteSelectAll_AndTheMenuEnabling() {
			MainForm form = StartWith("e.txt", "alpha beta\ngamma\n");
			TextEditorControl editor = App.Editor(form);
			// The Popup handler recomputes the enabled states; with no edits and no selection yet,
			// Undo and Cut start disabled.
			App.Click(form, "menuItemEdit_Popup");
			Assert.False(App.Field<MenuItem>(form, "menuItemEditUndo").Enabled);
			Assert.False(App.Field<MenuItem>(form, "menuItemEditCut").Enabled);
			editor.Document.Insert(0, "xyz");
			// The insert goes through the document, so it is on the undo stack and Ctrl+U on the
			// text area takes it back.
			App.Key(editor.ActiveTextAreaControl.TextArea, Keys.U | Keys.Control);
			Assert.Equal("alpha beta\ngamma\n", editor.Text);

			Select(editor, 0, 0, 0, 6);
			App.Click(form, "menuItemEdit_Popup");
			Assert.True(App.Field<MenuItem>(form, "menuItemEditCut").Enabled);
			App.Click(form, "menuItemEditCut_Click");
			Assert.Equal("beta\ngamma\n", editor.Text);
			Assert.Equal("e.txt*", App.Tabs(form).SelectedTab.Text);
			editor.ActiveTextAreaControl.Caret.Line = 1;
			editor.ActiveTextAreaControl.Caret.Column = 0;
			App.Click(form, "menuItemEditPaste_Click");
			Assert.Equal("beta\nalpha gamma\n", editor.Text);

			App.Click(form, "menuItemEditUndo_Click");
			Assert.Equal("beta\ngamma\n", editor.Text);
			App.Click(form, "menuItemEditRedo_Click");
			Assert.Equal("beta\nalpha gamma\n", editor.Text);

			Select(editor, 0, 0, 0, 4);
			App.Click(form, "menuItemEditCopy_Click");
			// "beta" is copied before it is deleted, so the clipboard still holds it for the paste
			// below.
			App.Click(form, "menuItemEditDelete_Click");
			Assert.Equal("\nalpha gamma\n", editor.Text);
			editor.ActiveTextAreaControl.Caret.Column = 0;
			// With no selection, Delete removes the character after the caret, here the newline
			// that ended the now-empty first line.
			App.Click(form, "menuItemEditDelete_Click");
			Assert.Equal("alpha gamma\n", editor.Text);
			App.Click(form, "menuItemEditPaste_Click");
			Assert.Equal("betaalpha gamma\n", editor.Text);

			App.Click(form, "menuItemEditSelectAll_Click");
			Assert.Equal("betaalpha gamma\n", SelectedText(editor));
			App.Answer(DialogResult.No);
			App.Quit(form);
		}

		[Fact]
		public void Mode_SetsTheHighlightingAndTheFormatting_AndChecksTheCurrentOne() {
			MainForm form = StartWith("m.txt", "x\n");
			MenuItem mode = App.Field<MenuItem>(form, "menuItemEditMode");
			MenuItem java = App.FindItem(mode, "Java");
			// The Java item is passed as the sender, and that alone decides which mode is applied.
			App.Call(form, "menuItemEditMode_Click", java, EventArgs.Empty);
			Assert.Equal("Java", App.Editor(form).Document.HighlightingStrategy.Name);
			Assert.IsType<JavaBinding.FormattingStrategy.JavaFormattingStrategy>(App.Editor(form).Document.FormattingStrategy);
			App.Call(form, "menuItemEditMode_Popup", mode, EventArgs.Empty);
			foreach (MenuItem item in mode.MenuItems) {
				Assert.Equal(item == java, item.Checked);
			}
			App.Quit(form);
		}

		[Fact]
		public void Format_IndentCommentWhitespaceCaseAndTabs() {
			MainForm form = StartWith("f.cs", "class A {\nvoid M() {\n  int x; // }\n}\n}\n");
			TextEditorControl editor = App.Editor(form);
			// Indent rebuilds leading whitespace as one tab per open brace. The } inside the //
			// comment is not counted, so the following line closes at one tab and the class brace
			// at none.
			App.Click(form, "menuItemEditFormatIndent_Click");
			Assert.Equal("class A {\n\tvoid M() {\n\t\tint x; // }\n\t}\n}\n", editor.Text);

			Select(editor, 1, 0, 2, 3);
			// Toggling puts // at column 0 of each line the selection touches, and the same
			// selection run again strips it.
			App.Click(form, "menuItemEditFormatToComment_Click");
			Assert.Equal("class A {\n//\tvoid M() {\n//\t\tint x; // }\n\t}\n}\n", editor.Text);
			Select(editor, 1, 0, 2, 3);
			App.Click(form, "menuItemEditFormatToComment_Click");
			Assert.Equal("class A {\n\tvoid M() {\n\t\tint x; // }\n\t}\n}\n", editor.Text);

			editor.Text = "\tAb c  \n  dE\t\n";
			// Only trailing spaces and tabs go; the leading tab and the two leading spaces stay.
			App.Click(form, "menuItemEditFormatRtWs_Click");
			Assert.Equal("\tAb c\n  dE\n", editor.Text);
			App.Click(form, "menuItemEditFormatInvertCaseAction_Click");
			Assert.Equal("\taB C\n  De\n", editor.Text);
			App.Click(form, "menuItemEditFormatUpperCase_Click");
			Assert.Equal("\tAB C\n  DE\n", editor.Text);
			Select(editor, 1, 0, 1, 4);
			App.Click(form, "menuItemEditFormatLowerCase_Click");
			Assert.Equal("\tAB C\n  de\n", editor.Text);
			editor.ActiveTextAreaControl.TextArea.SelectionManager.ClearSelection();
			App.Click(form, "menuItemEditFormatLdTab2Space_Click");
			Assert.Equal("    AB C\n  de\n", editor.Text);
			App.Click(form, "menuItemEditFormatLdSpace2Tab_Click");
			Assert.Equal("\tAB C\n  de\n", editor.Text);
			editor.Text = "a\tb\n        c\n";
			// A tab expands to the next stop of four, so the tab after "a" at column 1 becomes
			// three spaces. Space2Tab then turns that run back into a tab, and eight leading
			// spaces into two tabs.
			App.Click(form, "menuItemEditFormatTab2Space_Click");
			Assert.Equal("a   b\n        c\n", editor.Text);
			App.Click(form, "menuItemEditFormatSpace2Tab_Click");
			Assert.Equal("a\tb\n\t\tc\n", editor.Text);
			App.Click(form, "menuItemEditFormatRlWs_Click");
			Assert.Equal("a\tb\nc\n", editor.Text);
			App.Answer(DialogResult.No);
			App.Quit(form);
		}

		[Fact]
		public void Bookmarks_ToggleMoveBothWaysWithWrapping_AndClear() {
			MainForm form = StartWith("b.txt", "0\n1\n2\n3\n4\n");
			Caret caret = App.Editor(form).ActiveTextAreaControl.Caret;
			caret.Line = 1;
			App.Click(form, "menuItemEditBookmarkInsertRemove_Click");
			caret.Line = 3;
			App.Click(form, "menuItemEditBookmarkInsertRemove_Click");
			caret.Line = 0;
			App.Click(form, "menuItemEditBookmarkBackward_Click");
			Assert.Equal(1, caret.Line);
			App.Click(form, "menuItemEditBookmarkBackward_Click");
			Assert.Equal(3, caret.Line);
			App.Click(form, "menuItemEditBookmarkBackward_Click");
			Assert.Equal(1, caret.Line);
			App.Click(form, "menuItemEditBookmarkForward_Click");
			Assert.Equal(3, caret.Line);
			ToolBar toolBar = App.Field<ToolBar>(form, "toolBar");
			App.Call(form, "toolBar_ButtonClick", toolBar, new ToolBarButtonClickEventArgs(App.Field<ToolBarButton>(form, "toolBarButtonBookmarkForward")));
			Assert.Equal(1, caret.Line);

			App.Click(form, "menuItemEditBookmarkInsertRemove_Click");
			App.Click(form, "menuItemEditBookmarkBackward_Click");
			Assert.Equal(3, caret.Line);
			App.Click(form, "menuItemEditBookmarkAllRemove_Click");
			caret.Line = 0;
			App.Click(form, "menuItemEditBookmarkBackward_Click");
			Assert.Equal(0, caret.Line);
			App.Quit(form);
		}

		[Fact]
		public void Find_PlainWildcardAndRegex_UpAndDownWithWrapping_AndF3() {
			MainForm form = StartWith("s.txt", "Foo bar\nfoo baz\nfxo\n");
			TextEditorControl editor = App.Editor(form);
			App.Click(form, "menuItemEditFind_Click");
			FindForm find = App.Field<FindForm>(form, "findForm");
			find.findStringTextBox.Text = "foo";
			App.Call(find, "nextFindButton_Click", null, EventArgs.Empty);
			Assert.Equal(new Point(0, 0), Selection(editor).StartPosition);
			App.Call(find, "nextFindButton_Click", null, EventArgs.Empty);
			Assert.Equal(new Point(0, 1), Selection(editor).StartPosition);
			App.Call(find, "nextFindButton_Click", null, EventArgs.Empty);
			Assert.Equal(new Point(0, 0), Selection(editor).StartPosition);

			find.matchCaseCheckBox.Checked = true;
			App.Call(find, "nextFindButton_Click", null, EventArgs.Empty);
			Assert.Equal(new Point(0, 1), Selection(editor).StartPosition);
			find.uppperRadioButton.Checked = true;
			App.Call(find, "nextFindButton_Click", null, EventArgs.Empty);
			Assert.Equal(new Point(0, 1), Selection(editor).StartPosition);
			find.matchCaseCheckBox.Checked = false;
			App.Call(find, "nextFindButton_Click", null, EventArgs.Empty);
			Assert.Equal(new Point(0, 0), Selection(editor).StartPosition);
			App.Call(find, "nextFindButton_Click", null, EventArgs.Empty);
			Assert.Equal(new Point(0, 1), Selection(editor).StartPosition);

			App.Field<CheckBox>(find, "useSpecialSearchStrategyCheckBox").Checked = true;
			find.findStringTextBox.Text = "f*o";
			find.lowerRadioButton.Checked = true;
			App.Call(find, "nextFindButton_Click", null, EventArgs.Empty);
			Assert.Equal("fxo", SelectedText(editor));
			App.Field<ComboBox>(find, "specialSearchStrategyComboBox").SelectedIndex = 1;
			find.findStringTextBox.Text = "ba[rz]";
			App.Call(find, "nextFindButton_Click", null, EventArgs.Empty);
			Assert.Equal(new Point(4, 0), Selection(editor).StartPosition);

			TextArea textArea = editor.ActiveTextAreaControl.TextArea;
			// F3 in the text area searches down with the dialog's settings. Shift+F3 searches up
			// and also checks the dialog's upward button.
			App.Call(form, "textArea_KeyDown", textArea, new KeyEventArgs(Keys.F3));
			Assert.Equal(new Point(4, 1), Selection(editor).StartPosition);
			App.Call(form, "textArea_KeyDown", textArea, new KeyEventArgs(Keys.F3 | Keys.Shift));
			Assert.Equal(new Point(4, 0), Selection(editor).StartPosition);
			Assert.True(find.uppperRadioButton.Checked);

			// With every document closed there is nothing to search, and the test passes as long
			// as Find Next does not throw.
			App.Click(form, "menuItemWindowCloseAllDocument_Click");
			App.Call(find, "nextFindButton_Click", null, EventArgs.Empty);
			App.Quit(form);
		}

		[Fact]
		public void Replace_ReplacesTheFoundMatchAndFindsTheNext_AndReplacesAll() {
			MainForm form = StartWith("r.txt", "cat dog cat\ncat\n");
			TextEditorControl editor = App.Editor(form);
			App.Click(form, "menuItemEditReplace_Click");
			ReplaceForm replace = App.Field<ReplaceForm>(form, "replaceForm");
			replace.findStringTextBox.Text = "cat";
			replace.replaceStringTextBox.Text = "cow";
			// The first Replace only finds and selects the first cat, since no match was selected
			// yet. The second replaces it and selects the next cat, at column 8.
			replace.replaceButton.PerformClick();
			Assert.Equal("cat dog cat\ncat\n", editor.Text);
			Assert.Equal(new Point(0, 0), Selection(editor).StartPosition);
			replace.replaceButton.PerformClick();
			Assert.Equal("cow dog cat\ncat\n", editor.Text);
			Assert.Equal(new Point(8, 0), Selection(editor).StartPosition);
			Assert.Equal("r.txt*", App.Tabs(form).SelectedTab.Text);
			replace.replaceAllButton.PerformClick();
			Assert.Equal("cow dog cow\ncow\n", editor.Text);

			editor.Text = "x foo";
			replace.findStringTextBox.Text = "foo";
			replace.replaceStringTextBox.Text = "foobar";
			replace.uppperRadioButton.Checked = true;
			// Searching upward, the first click selects foo and the second replaces it. The
			// inserted foobar is not matched again, so the text shows a single replacement.
			replace.replaceButton.PerformClick();
			replace.replaceButton.PerformClick();
			Assert.Equal("x foobar", editor.Text);
			App.Answer(DialogResult.No);
			App.Click(form, "menuItemWindowCloseAllDocument_Click");
			replace.replaceButton.PerformClick();
			replace.replaceAllButton.PerformClick();
			App.Quit(form);
		}

		[Fact]
		public void GotoLine_SelectsTheLine_AndClampsToTheLast() {
			MainForm form = StartWith("g.txt", "one\ntwo\nthree\nfour");
			TextEditorControl editor = App.Editor(form);
			// The answer is set up before the click that opens the dialog and fills in its line
			// box. Line numbers are one-based, so 3 selects line index 2, the whole of "three".
			App.Answer(DialogResult.OK, dialog => App.Field<TextBox>(dialog, "lineNumberTextBox").Text = "3");
			App.Click(form, "menuItemEditGotoLine_Click");
			Assert.Equal("three", SelectedText(editor));
			Assert.Equal(2, editor.ActiveTextAreaControl.Caret.Line);
			// A number past the end goes to the last line, which has no trailing newline.
			App.Answer(DialogResult.OK, dialog => App.Field<TextBox>(dialog, "lineNumberTextBox").Text = "999");
			App.Click(form, "menuItemEditGotoLine_Click");
			Assert.Equal("four", SelectedText(editor));
			App.Quit(form);
		}

		static ISelection Selection(TextEditorControl editor) {
			return editor.ActiveTextAreaControl.TextArea.SelectionManager.SelectionCollection[0];
		}
	}
}
