/*
 * Covers the View, Window and Help menus: zoom, toggling bars and whitespace marks, the status-bar
 * position and insert-mode panels, split view, tab keys, closing all tabs, the About box and
 * editing the settings files. Handlers are invoked by name through App, and any setting saved to
 * option.xml is read back with a fresh GalsaViaProperties, then the file is deleted.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.TextEditor;
using CyviRen.GalsaVia;
using Xunit;

namespace GalsaVia.Tests {
	/// <summary>The View, Window and Help menus.</summary>
	public class ViewAndWindowTests : AppTest {
		[Fact]
		public void Zoom_InOutAndBackToTheSavedFont() {
			MainForm form = App.Start();
			TextEditorControl editor = App.Editor(form);
			float size = editor.Font.SizeInPoints;
			App.Click(form, "menuItemViewZoomIn_Click");
			// Zoom in multiplies the size by 1.2 and keeps the text area's font equal to the
			// control's; zoom out returns to the start within two decimals.
			Assert.Equal(size * 1.2f, editor.Font.SizeInPoints, 1);
			Assert.Equal(editor.Font, editor.ActiveTextAreaControl.TextArea.Font);
			App.Click(form, "menuItemViewZoomOut_Click");
			Assert.Equal(size, editor.Font.SizeInPoints, 2);
			App.Click(form, "menuItemViewZoomIn_Click");
			// Default returns to the size taken from the properties, undoing any zoom.
			App.Click(form, "menuItemViewZoomDefault_Click");
			Assert.Equal(size, editor.Font.SizeInPoints, 1);
			App.Quit(form);
		}

		[Fact]
		public void ToolBarStatusBarSpacesAndTabs_Toggle_AndSpacesAndTabsAreSaved() {
			MainForm form = App.Start();
			ToolBar toolBar = App.Field<ToolBar>(form, "toolBar");
			App.Click(form, "menuItemViewToolBar_Click");
			Assert.False(toolBar.Visible);
			App.Click(form, "menuItemViewToolBar_Click");
			Assert.True(toolBar.Visible);

			GalsaViaProperties properties = App.Field<GalsaViaProperties>(form, "properties");
			bool spaces = properties.ShowSpaces;
			bool tabs = properties.ShowTabs;
			ToolBarButton spaceButton = App.Field<ToolBarButton>(form, "toolBarButtonShowSpaces");
			// Spaces are toggled from the toolbar and tabs from the menu, and both routes update
			// the buttons, the menu check, the editor and option.xml.
			App.Call(form, "toolBar_ButtonClick", toolBar, new ToolBarButtonClickEventArgs(spaceButton));
			App.Click(form, "menuItemViewTabs_Click");
			Assert.Equal(!spaces, spaceButton.Pushed);
			Assert.Equal(!tabs, App.Field<ToolBarButton>(form, "toolBarButtonShowTabs").Pushed);
			App.Click(form, "menuItemView_Popup");
			Assert.Equal(!spaces, App.Field<MenuItem>(form, "menuItemViewSpaces").Checked);
			GalsaViaProperties saved = new GalsaViaProperties();
			saved.Load(App.ConfigDir + "option.xml");
			Assert.Equal(!spaces, saved.ShowSpaces);
			Assert.Equal(!tabs, saved.ShowTabs);
			Assert.Equal(!tabs, App.Editor(form).TextEditorProperties.ShowTabs);
			App.Quit(form);
			File.Delete(App.ConfigDir + "option.xml");
		}

		[Fact]
		public void StatusBar_FollowsTheCaret_TheInsertKey_AndReturnsToReady() {
			MainForm form = App.Start(App.WriteFile(App.TempDir(), "p.txt", "ab\tc\nx\n"));
			TextArea textArea = App.Editor(form).ActiveTextAreaControl.TextArea;
			textArea.Caret.Column = 3;
			// Caret Column 3 sits on c after a, b and a tab; the tab widens the shown column to 5,
			// while the character count is 4.
			Assert.Equal("1行 5列 4文字", App.StatusText(form, "statusBarPanelPosition"));
			textArea.Caret.Line = 1;
			Assert.Equal("2行 2列 2文字", App.StatusText(form, "statusBarPanelPosition"));

			Assert.Equal("挿入", App.StatusText(form, "statusBarPanelInsertMode"));
			// Insert switches to overwrite, so typing Y at column 0 replaces x instead of
			// inserting before it.
			App.Key(textArea, Keys.Insert);
			Assert.Equal("上書", App.StatusText(form, "statusBarPanelInsertMode"));
			textArea.Caret.Column = 0;
			Assert.Equal("2行 1列 1文字", App.StatusText(form, "statusBarPanelPosition"));
			App.Key(textArea, Keys.Y | Keys.Shift, 'Y');
			Assert.Equal("ab\tc\nY\n", textArea.Document.TextContent);
			App.Key(textArea, Keys.Insert);
			Assert.Equal("挿入", App.StatusText(form, "statusBarPanelInsertMode"));

			App.Call(form, "SetStatusBarMessage", "message");
			// A message starts a five-second timer, and its tick puts the ready text back into the
			// panel.
			Assert.Equal(5000, App.Field<Timer>(form, "statusBarMessageTimer").Interval);
			Assert.True(App.Field<Timer>(form, "statusBarMessageTimer").Enabled);
			App.Click(form, "statusBarMessageTimer_Tick");
			Assert.Equal("レディ", App.StatusText(form, "statusBarPanelMessage"));
			// The typed Y left the document modified, so quitting asks, and No discards it.
			App.Answer(DialogResult.No);
			App.Quit(form);
		}

		[Fact]
		public void Window_SplitTabKeysAndFileNameCopy_AndCloseAll() {
			string dir = App.TempDir();
			string a = App.WriteFile(dir, "a.txt", "a");
			MainForm form = App.Start(a, App.WriteFile(dir, "b.txt", "b"), App.WriteFile(dir, "c.txt", "c"));
			TabControl tabs = App.Tabs(form);
			TextEditorControl editor = App.Editor(form);
			// The editor shows c.txt; the split adds a second text area over the same document, so
			// inserting at offset 1 shows c! in both.
			App.Click(form, "menuItemWindowSplit_Click");
			int views = 0;
			editor.Document.Insert(1, "!");
			foreach (Control control in editor.Controls) {
				if (control is TextAreaControl) {
					Assert.Equal("c!", ((TextAreaControl)control).TextArea.Text);
					views++;
				}
			}
			Assert.Equal(2, views);

			// Ctrl+Left selects b.txt, Alt+Left moves that tab one place left so that b and a
			// swap, and Ctrl+Right then selects a.txt.
			App.Key(tabs, Keys.Left | Keys.Control);
			Assert.Equal("b.txt", tabs.SelectedTab.Text);
			App.Key(tabs, Keys.Left | Keys.Alt);
			Assert.Equal(0, tabs.SelectedIndex);
			Assert.Equal("b.txt", tabs.TabPages[0].Text);
			Assert.Equal("a.txt", tabs.TabPages[1].Text);
			App.Key(tabs, Keys.Right | Keys.Control);
			Assert.Equal("a.txt", tabs.SelectedTab.Text);

			App.Click(form, "tabControlContextMenu_Popup");
			Assert.True(App.Field<MenuItem>(form, "tabControlMenuItemFileNameCopy").Enabled);
			// The copy puts the full path of the selected tab on the clipboard.
			App.Click(form, "tabControlMenuItemFileNameCopy_Click");
			Assert.Equal(a, Clipboard.GetText());

			App.Answer(DialogResult.No);
			// The split tab is modified, so closing all asks and No discards it; with no tabs
			// left, Split is disabled.
			App.Click(form, "menuItemWindowCloseAllDocument_Click");
			Assert.Equal(0, tabs.TabCount);
			App.Click(form, "menuItemWindow_Popup");
			Assert.False(App.Field<MenuItem>(form, "menuItemWindowSplit").Enabled);
			App.Quit(form);
		}

		[Fact]
		public void TipsAndAbout_ShowTheNameVersionAndCopyright() {
			MainForm form = App.Start();
			// With no file open, the title shows the untitled name followed by the product name.
			Assert.Equal("無題 - GalsaVia", form.Text);
			Assert.Equal("GalsaViaの終了(&Q)", App.Field<MenuItem>(form, "menuItemFileQuit").Text);
			// The tick clears the start-up tip, so the tip checked next comes from the Help item.
			App.Click(form, "statusBarMessageTimer_Tick");
			App.Click(form, "menuItemHelpTipsOfDay_Click");
			Assert.StartsWith("【Tips of day】", App.StatusText(form, "statusBarPanelMessage"));

			string about = null;
			App.Answer(DialogResult.OK, dialog => about = App.Texts(dialog));
			App.Click(form, "menuItemHelpAbout_Click");
			Assert.StartsWith("GalsaViaのバージョン情報", about);
			Assert.Contains("GalsaVia 1.0.0.0", about);
			Assert.Contains("Copyright (C) CyviRen", about);
			App.Quit(form);
		}

		[Fact]
		public void SettingsFiles_AreListedAndOneOpens() {
			// The first start and quit writes window.xml, so the second start can list it among
			// the settings files.
			MainForm form = App.Start();
			App.Quit(form);
			form = App.Start();
			App.Click(form, "menuItemHelp_Popup");
			MenuItem window = App.FindItem(App.Field<MenuItem>(form, "menuItemHelpSettingFileDirectEdit"), "window.xml");
			App.Answer(DialogResult.OK);
			// Opening window.xml from the list loads it into the editor, where its root element
			// shows.
			App.Call(form, "menuItemHelpSettingFileDirectEdit_Click", window, EventArgs.Empty);
			Assert.Equal(App.ConfigDir + "window.xml", App.Editor(form).FileName);
			Assert.Contains("GalsaViaWindowState", App.Editor(form).Text);
			App.Quit(form);
		}
	}
}
