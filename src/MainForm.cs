/*
 * Main window of a tabbed text editor. Each tab page holds one TextEditorControl as its first
 * control; that editor's Tag carries the page's unsaved-changes flag, and its FileName is null for
 * an untitled document. The constructor first builds the designer layout and loads the option
 * file. It then fills the dynamic menus and recent-file lists, restores the window bounds and
 * opens the command-line files, so each later step can rely on the properties and recent-file
 * managers being ready. Most menu, toolbar and key handlers act on the selected tab through
 * GetCurrentTextEditorControl, while OpenFile and SaveFile handle gzip files themselves and keep
 * tab titles, the recent list and the window title in step. Find, replace, grep and compile-error
 * windows live one at a time in fields that their Closed handlers reset, and on closing every
 * modified tab is offered for saving before the window state and recent lists are written.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;

using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;
using ICSharpCode.TextEditor.Actions;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpDevelop.DefaultEditor;
using ICSharpCode.Core.Properties;

namespace CyviRen.GalsaVia
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu;

		private System.Windows.Forms.MenuItem menuItemFile;

		private System.Windows.Forms.TabControl tabControl;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Per-user directory under the application-data folder, ending in a separator so that file
		/// names such as "option.xml" or "window.xml" can be appended directly. Every configuration
		/// and list file the form reads or writes is built from this prefix.
		/// </summary>
		private static readonly string configDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + ".CyviRen" + Path.DirectorySeparatorChar + AssemblyUtility.ApplicationName + Path.DirectorySeparatorChar;
		private static readonly string configFile = "option.xml";
		/// <summary>
		/// Holds the recently opened file paths; it is created in InitFileRecentFilesMenu, so
		/// anything that calls UpdateFilename (every open or save) needs Init to have run first.
		/// </summary>
		private RecentFileManager recentFileManager = null;
		private MenuItem menuItemFileNew;
		private MenuItem menuItemFileOpen;
		private MenuItem menuItemFileSave;
		private MenuItem menuItemFileSaveWithFilename;
		private ToolBar toolBar;
		private MenuItem menuItemEdit;
		private MenuItem menuItemView;
		private MenuItem menuItemTool;
		private MenuItem menuItemHelp;
		private MenuItem menuItemHelpAbout;
		private MenuItem menuItemToolOption;
		private MenuItem menuItemEditUndo;
		private MenuItem menuItemEditRedo;
		private MenuItem menuItemWindow;
		private MenuItem menuItemWindowSplit;
		private MenuItem menuItemFileSplit1;
		private StatusBar statusBar;
		private MenuItem menuItemFileClose;
		private MenuItem menuItemFileAllSave;
		private MenuItem menuItem1;
		private MenuItem menuItemEditCopy;
		private MenuItem menuItem3;
		private MenuItem menuItemEditPaste;
		private MenuItem menuItemEditCut;
		private MenuItem menuItemEditDelete;
		private MenuItem menuItem4;
		private MenuItem menuItemEditSelectAll;
		private MenuItem menuItemEditFormat;
		private MenuItem menuItemEditFormatIndent;
		private MenuItem menuItem5;
		private MenuItem menuItemEditMode;
		/// <summary>
		/// Position and client size recorded right after the saved bounds are restored at startup;
		/// SaveWindowState writes these instead of the live values whenever the window is not in
		/// the normal state.
		/// </summary>
		private Rectangle initBounds = Rectangle.Empty;
		private ToolBarButton toolBarButton4;
		private ContextMenu textEditorContextMenu;
		private MenuItem menuItemEditFormatToComment;
		private MenuItem menuItemWindowCloseAllDocument;
		private MenuItem menuItem6;
		/// <summary>
		/// Single options object handed to every editor by ApplyPropertiesToTextEditor and loaded
		/// from and saved to ConfigFilename; toggles such as ShowSpaces and ShowTabs change it and
		/// then refresh the editors.
		/// </summary>
		private GalsaViaProperties properties = new GalsaViaProperties();
		private ContextMenu tabControlContextMenu;
		private MenuItem tabControlMenuItemClose;
		private MenuItem menuItemFileReopen;
		private ToolBarButton toolBarButtonNew;
		private ToolBarButton toolBarButtonOpen;
		private ToolBarButton toolBarButtonSave;
		private ToolBarButton toolBarButtonCut;
		private ToolBarButton toolBarButtonCopy;
		private ToolBarButton toolBarButtonPaste;
		private ToolBarButton toolBarButton3;
		private ToolBarButton toolBarButtonUndo;
		private ToolBarButton toolBarButtonRedo;
		private System.Windows.Forms.ImageList toolBarImageList;
		private ToolBarButton toolBarButton2;
		private ToolBarButton toolBarButtonPreview;
		private ToolBarButton toolBarButtonPrint;
		private MenuItem menuItemFilePreview;
		private MenuItem menuItemFilePrint;
		private MenuItem menuItem8;
		private MenuItem menuItemEditBookmark;
		private MenuItem menuItemEditBookmarkInsertRemove;
		private MenuItem menuItemEditBookmarkBackward;
		private MenuItem menuItemEditBookmarkAllRemove;
		private MenuItem menuItemHelpWeb;
		private MenuItem menuItemHelpWebSD;
		private MenuItem menuItemHelpWebSELTALIA;
		private MenuItem menuItemHelpWebGalsaVia;
		private MenuItem menuItem2;
		private StatusBarPanel statusBarPanelMessage;
		/// <summary>
		/// Pattern of the last find or replace, kept so that F3 in a text area can repeat the
		/// search without the dialog; it stays null until the first search.
		/// </summary>
		private Regex lastRegex = null;
		private StatusBarPanel statusBarPanelPosition;
		private StatusBarPanel statusBarPanelNone;
		private StatusBarPanel statusBarPanelInsertMode;
		private MenuItem menuItemViewZoomIn;
		private MenuItem menuItemViewZoomOut;
		private MenuItem menuItemViewZoomDefault;
		private ToolBarButton toolBarButtonBookmarkForward;
		private ToolBarButton toolBarButtonBookmarkBackward;
		private ToolBarButton toolBarButtonBookmarkAllRemove;
		private ToolBarButton toolBarButton1;
		private MenuItem menuItemEditBookmarkForward;
		private System.Windows.Forms.Timer statusBarMessageTimer;
		private MenuItem menuItemEditFind;
		/// <summary>
		/// At most one find window exists at a time: the menu handler creates it only while this is
		/// null, and findForm_Closed sets it back to null.
		/// </summary>
		private FindForm findForm = null;
		private MenuItem menuItemViewToolBar;
		private MenuItem menuItemViewStatusBar;
		private MenuItem menuItem7;
		private MenuItem menuItem10;
		private MenuItem menuItemEditGotoLine;
		private MenuItem menuItemEditReplace;
		private ReplaceForm replaceForm = null;
		private OpenFileDialog openFileDialog = null;
		private SaveFileDialog saveFileDialog = null;
		private MenuItem menuItemHelpWebGPL2;
		private MenuItem menuItem9;
		private MenuItem menuItemEditFormatRlWs;
		private MenuItem menuItemEditFormatRtWs;
		private MenuItem menuItem13;
		private MenuItem menuItemEditFormatUpperCase;
		private MenuItem menuItemEditFormatLowerCase;
		private MenuItem menuItemEditFormatTab2Space;
		private MenuItem menuItem17;
		private MenuItem menuItemEditFormatSpace2Tab;
		private MenuItem menuItemEditFormatLdTab2Space;
		private MenuItem menuItemEditFormatLdSpace2Tab;
		private MenuItem menuItemEditFormatInvertCaseAction;
		private MenuItem menuItemFilePageSetting;
		private MenuItem menuItemHelpTipsOfDay;
		private ToolBarButton toolBarButtonBookmarkInsertRemove;
		private MenuItem menuItemHelpSettingFileDirectEdit;
		private MenuItem menuItem12;
		private MenuItem menuItemViewEncode;
		private MenuItem menuItem14;
		private GrepSearchForm grepSearchForm = null;
		private MenuItem menuItemFileQuit;
		private MenuItem menuItemFileRecentFiles;
		private MenuItem menuItemFileRecentFileSeparator;
		private MenuItem menuItemToolGrepSearch;
		private MenuItem menuItem15;
		/// <summary>
		/// Same kind of list as recentFileManager, but for file-group files; it shares the same
		/// maximum count from the options.
		/// </summary>
		private RecentFileManager recentFileGroupManager = null;
		private MenuItem menuItemFileGroup;
		private MenuItem menuItemFileGroupOpen;
		private MenuItem menuItemFileGroupSaveAs;
		private MenuItem menuItemFileGroupRecentFiles;
		private MenuItem menuItemFileGroupRecentFileSeparator;
		/// <summary>
		/// Extension used both in the file-group open and save filters and as the save dialog's
		/// default extension.
		/// </summary>
		private static string fileGroupExt = "fgf";
		private ToolBarButton toolBarButton5;
		private MenuItem menuItemViewTabs;
		private MenuItem menuItemViewSpaces;
		private ToolBarButton toolBarButtonShowSpaces;
		private ToolBarButton toolBarButtonShowTabs;
		private MenuItem tabControlMenuItemFileNameCopy;
		private MenuItem menuItem16;
		private MenuItem menuItemToolUrlRead;
		private MenuItem menuItemToolCompileAndRun;
		/// <summary>
		/// Error window from the last failed compile, reused by ShowCompileErrors; a later
		/// successful compile closes it and clears this field.
		/// </summary>
		private CompileErrorForm compileErrorForm = null;

		/// <summary>
		/// Title and tooltip of a tab with no file, and the name shown in the save prompt for such
		/// a tab.
		/// </summary>
		private const string unnamedFilename = "無題";
		/// <summary>
		/// Marker appended to a tab's text while it has unsaved changes; SetDirtyTabPage adds it
		/// and strips its single character again.
		/// </summary>
		private const string dirtyFileSuffix = "*";


		/// <summary>
		/// The order of steps matters: properties must be loaded before Init sizes the recent-file
		/// lists from them, and Init must create those lists before ProcessArgs opens files,
		/// because opening a file adds it to the recent list.
		/// </summary>
		public MainForm(string[] args) {
			//
			// コンストラクタ
			//
			InitializeComponent();

			// Starts with no tab selected, so IsExistActiveTabPage reports false until the first
			// file or untitled page is opened.
			tabControl.SelectedTab = null;

			// With no tabs open yet, this only applies the loaded options to the toolbar toggle
			// states.
			LoadProperties();

			// Builds the dynamic menus and restores the window position and size before any
			// document tab is created.
			Init();

			// コマンドライン引数の処理
			ProcessArgs(args);

			// スタートアップメッセージ
			ShowStartupMessage();
		}

		/// <summary>
		/// Picks one hint at random and shows it through SetStatusBarMessage, so it returns to the
		/// ready text after the message timer fires; the Help menu calls this again on demand.
		/// </summary>
		private void ShowStartupMessage() {
			string[] startupMessageArray = {
											   "Ctrlボタンを押しながらホイールを回転させると拡大・縮小するよ",
											   "F9でブックマークを登録、削除できるよ",
											   "F10で前のブックマークに移動できるよ",
											   "F11で次のブックマークに移動できるよ",
											   "F12ですべてのブックマークを削除できるよ",
											   "Ctrlボタンを押しながら'I'キーを押すと自動的にインデントするよ(一部のファイル形式のみ)",
											   "設定ファイルは \"" + ConfigFilename + "\" に保存されます",
											   "Ctrl + Rを押すとファイルを読み直します。修正している場合は保存するかどうか尋ねられるので安心です",
											   "readme.txt, changelog.txtはGalsaViaによって作成されました :)",
											   "[バックアップを常に生成]にチェックすると、自動的に\".bak\"というファイルが生成されるよ",
											   "[エンコード]はファイルの保存・読み込みのときに影響します",
											   "コマンドラインから起動するとき、-l <行>と-c <列>が使えるよ",
											   "重要なファイルは必ずバックアップをとるようにしてください",
											   "Alt + 左右キーでタブを移動できるよ"

										   };

			// Random.Next with the array length returns an index from zero to length minus one, so
			// each entry can be chosen and none falls outside the array.
			Random rm = new Random();
			int number = rm.Next(startupMessageArray.Length);
			SetStatusBarMessage("【Tips of day】 " + startupMessageArray[number]);
		}

		/// <summary>
		/// Adds one entry per highlighting definition, named by its key; menuItemEditMode_Click
		/// later passes that same text to SetHighlighting, so the item text must stay equal to the
		/// definition name.
		/// </summary>
		private void InitEditModeMenu() {
			// デフォルト以外の補完モードをメニューに登録
			HighlightingManager manager = HighlightingManager.Manager;

			foreach(DictionaryEntry entry in manager.HighlightingDefinitions) {
				MenuItem menutItem = new MenuItem((string)entry.Key, new EventHandler(menuItemEditMode_Click));
				menuItemEditMode.MenuItems.Add(menutItem);
			}
		}

		/// <summary>
		/// The encoding submenu is hidden in the designer, so this loop only runs if that item is
		/// made visible. The items are added in CharacterEncodings.Names order, and both
		/// menuItemEditEncode_Click and menuItemViewEncode_Popup map a menu position back to a code
		/// page through that same order.
		/// </summary>
		private void InitViewEncodeMenu() {
			if (menuItemViewEncode.Visible) {
				// 指定可能なエンコードをメニューに登録
				foreach (string encoding in CharacterEncodings.Names) {
					MenuItem encodingItem = new MenuItem(encoding, new EventHandler(menuItemEditEncode_Click));
					menuItemViewEncode.MenuItems.Add(encodingItem);
				}
			}
		}

		/// <summary>
		/// Builds the editor's right-click menu from copies of main-menu items. Init calls this
		/// after InitEditModeMenu, so the copied mode item already carries the list of highlighting
		/// modes.
		/// </summary>
		private void InitTextEditorContextMenu() {
			textEditorContextMenu.MenuItems.Add(menuItemEditCut.CloneMenu());
			textEditorContextMenu.MenuItems.Add(menuItemEditCopy.CloneMenu());
			textEditorContextMenu.MenuItems.Add(menuItemEditPaste.CloneMenu());
			textEditorContextMenu.MenuItems.Add(menuItemEditDelete.CloneMenu());
			textEditorContextMenu.MenuItems.Add(new MenuItem("-"));
			textEditorContextMenu.MenuItems.Add(menuItemFileSave.CloneMenu());
			textEditorContextMenu.MenuItems.Add(menuItemFileSaveWithFilename.CloneMenu());
			textEditorContextMenu.MenuItems.Add(menuItemFileClose.CloneMenu());
			textEditorContextMenu.MenuItems.Add(new MenuItem("-"));
			textEditorContextMenu.MenuItems.Add(menuItemEditFormatToComment.CloneMenu());
			textEditorContextMenu.MenuItems.Add(menuItemEditFormatIndent.CloneMenu());
			textEditorContextMenu.MenuItems.Add(menuItemEditMode.CloneMenu());
			textEditorContextMenu.MenuItems.Add(new MenuItem("-"));
			textEditorContextMenu.MenuItems.Add(menuItemToolOption.CloneMenu());
		}

		/// <summary>
		/// XML or number-format errors in the saved window file are ignored, and the form keeps the
		/// position and size it had before loading.
		/// </summary>
		private void RestoreWindowBounds() {
			try {
				LoadWindowState();
			} catch (XmlException) {
			} catch (FormatException) {}

			// The location and client size are recorded after restoring, so SaveWindowState can
			// fall back to them when the window is not in the normal state.
			initBounds = new Rectangle(Location, ClientSize);
		}

		/// <summary>
		/// ファイル/最近使ったファイルメニューの内容を生成
		/// </summary>
		private void BuildFileRecentFilesMenu() {
			// The submenu is rebuilt from scratch on each call, so the manager's order and count
			// always decide what is shown. Each item's text is the full path that
			// recentFileMenuItem_Click opens.
			menuItemFileRecentFiles.MenuItems.Clear();
			MenuItem menuItem;

			for (int i=0; i<recentFileManager.Count; i++) {
				menuItem = new MenuItem((string) recentFileManager[i]);
				menuItem.Click += new EventHandler(recentFileMenuItem_Click);
				menuItemFileRecentFiles.MenuItems.Add(menuItem);
			}
		}

		/// <summary>
		/// ファイル/ファイルグループ/最近使ったファイルグループメニューの内容を生成
		/// </summary>
		private void BuildFileGroupRecentFilesMenu() {
			menuItemFileGroupRecentFiles.MenuItems.Clear();
			MenuItem menuItem;

			for (int i=0; i<recentFileGroupManager.Count; i++) {
				menuItem = new MenuItem((string) recentFileGroupManager[i]);
				menuItem.Click += new EventHandler(recentFileGroupMenuItem_Click);
				menuItemFileGroupRecentFiles.MenuItems.Add(menuItem);
			}
		}

		/// <summary>
		/// A corrupt list is reported and the program goes on with an empty one.
		/// </summary>
		private void InitFileRecentFilesMenu() {
			// 最近使ったファイルマネージャの初期化
			recentFileManager = new RecentFileManager(properties.RecentFileCount);
			// A missing list file is left to the manager; only an XmlException is handled here, by
			// warning and emptying the list so the menu starts blank.
			try {
				recentFileManager.Load(RecentFileListFilename);
			} catch (XmlException) {
				MessageBox.Show(RecentFileListFilename + "が壊れていましたが処理を継続します",
								AssemblyUtility.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				recentFileManager.Clear();
			}
			// 最近使ったファイルグループマネージャの初期化
			recentFileGroupManager = new RecentFileManager(properties.RecentFileCount);
			try {
				recentFileGroupManager.Load(RecentFileGroupListFilename);
			} catch (XmlException) {
				MessageBox.Show(RecentFileGroupListFilename + "が壊れていましたが処理を継続します",
								AssemblyUtility.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				recentFileGroupManager.Clear();
			}
			// UI描画
			BuildFileGroupRecentFilesMenu();
			BuildFileRecentFilesMenu();
		}

		/// <summary>
		/// Sets the plain application name as the title and prepends it to the quit and about menu
		/// texts, whose designer text is only the suffix. For example, the designer quit text
		/// "の終了(&amp;Q)" becomes the application name followed by that suffix.
		/// </summary>
		private void Init() {
			Text = AssemblyUtility.ApplicationName;

			// The menu builders run before InitTextEditorContextMenu copies their items, and
			// before the recent lists are loaded and drawn.
			InitViewEncodeMenu();
			InitEditModeMenu();
			InitTextEditorContextMenu();
			InitFileRecentFilesMenu();

			// 動的にメニューテキストを更新
			menuItemFileQuit.Text = AssemblyUtility.ApplicationName + menuItemFileQuit.Text;
			menuItemHelpAbout.Text = AssemblyUtility.ApplicationName + menuItemHelpAbout.Text;

			// ヘルプメニューに登録
			menuItemHelpWebGalsaVia.Text = AssemblyUtility.ApplicationName;

			RestoreWindowBounds();
		}

		/// <summary>
		/// Example: "a.txt -l 10 -c 5" opens a.txt, moves the caret to line index 9 through
		/// GotoLine, then sets column index 4. An unknown option such as "-x" does nothing, so the
		/// argument after it is read as a file name.
		/// </summary>
		private void ProcessArgs(string[] args) {
			bool isExistCmdLineArgs = false;
			TextEditorControl activeTextEditor = null;

			// Options apply to the editor selected at that moment, so "-l" and "-c" must come
			// after the file name. A value that does not parse is reported, and its argument is
			// skipped all the same.
			for (int i=0; i<args.Length; i++) {
				// A lone "-" is skipped; any other dash argument is an option that acts on the
				// selected editor, which is null if no file has been opened yet, in which case the
				// option is ignored without consuming its value.
				if (args[i].StartsWith("-")) {
					if (args[i].Length < 2) {
						// おかしな引数
						continue;
					}

					// オプションを指定された
					activeTextEditor = GetCurrentTextEditorControl();

					try {
						switch (args[i][1]) {
							case 'l': // 指定した行へ移動
								// 解析可能な場合のみ移動する
								if (activeTextEditor != null && i+1 < args.Length) {
									// GotoLine converts the 1-based number to the caret's 0-based
									// line; i is advanced only after the move, so a failed parse
									// leaves i for the catch block to advance.
									GotoLine(activeTextEditor, int.Parse(args[i+1]));
									i++;
								}
								break;
							case 'c': // 指定した列へ移動
								// 解析可能な場合のみ移動する
								if (activeTextEditor != null && i+1 < args.Length) {
									// The command-line column is 1-based, so "-c 1" puts the caret
									// at column index 0.
									activeTextEditor.ActiveTextAreaControl.Caret.Column = int.Parse(args[i+1]) - 1;
									activeTextEditor.ActiveTextAreaControl.ScrollToCaret();
									SetCaretPosition(activeTextEditor);
									i++;
								}
								break;
						}
					}
					catch (Exception ex) {
						MessageBox.Show("不正な引数 :" + args[i] + "\r\n" + ex.Message,
										AssemblyUtility.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						// Skips the value that failed to parse, so it is not then taken as a file
						// name.
						i++;
					}
				}
				else {
					// ファイルを指定された
					OpenFile(Path.GetFullPath(args[i]));
					isExistCmdLineArgs=true;
				}
			}

			// エディットファイルが1つもないとき用の対応
			if (!isExistCmdLineArgs) {
				// With no file names given, one untitled, empty tab is opened so the editor always
				// starts with a page.
				OpenFile((string)null);
			}
		}

		private static string RecentFileListFilename
		{
			get
			{
				return configDir + "recentfile.xml";
			}
		}
		private static string RecentFileGroupListFilename
		{
			get
			{
				return configDir + "recentfilegroup.xml";
			}
		}

		// ウィンドウ情報の保存ファイルのパス
		private static string WindowStateFilename
		{
			get
			{
				return configDir + "window.xml";
			}
		}

		/// <summary>
		/// While the window is maximized or minimized the live Location and ClientSize are not the
		/// normal bounds, so the bounds recorded at startup are written instead. Any failure,
		/// including creating the directory, is swallowed so that closing the window is never
		/// blocked.
		/// </summary>
		private void SaveWindowState() {
			// ウィンドウが最大化されているとき、元に戻してから保存する
			Rectangle rectangle = initBounds;
			if (WindowState == FormWindowState.Normal) {
				rectangle = new Rectangle(Location.X, Location.Y, ClientSize.Width, ClientSize.Height);
			}

			XmlTextWriter writer = null;
			try {
				// Creates the configuration directory on first save, since the writer cannot
				// create the file in a missing folder.
				Directory.CreateDirectory(configDir);
				writer = new XmlTextWriter(WindowStateFilename, Encoding.UTF8);

				writer.Formatting = System.Xml.Formatting.Indented;

				writer.WriteStartDocument(true);
				writer.WriteComment(DateTime.Now.ToString());

				writer.WriteStartElement("GalsaViaWindowState");
				writer.WriteStartAttribute("version",""); writer.WriteString(AssemblyUtility.Version); writer.WriteEndAttribute();

				writer.WriteElementString("X", rectangle.X.ToString());
				writer.WriteElementString("Y", rectangle.Y.ToString());
				writer.WriteElementString("Width", rectangle.Width.ToString());
				writer.WriteElementString("Height", rectangle.Height.ToString());
				writer.WriteElementString("ShowStatusBar", statusBar.Visible.ToString());
				writer.WriteElementString("ShowToolBar", toolBar.Visible.ToString());

				writer.WriteEndElement();
				writer.WriteEndDocument();
			}
			catch (Exception) {
				// ウィンドウの位置はソフトの終了には
				// 影響がないのでスローしない
			}
			finally {
				if (writer != null) {
					writer.Close();
				}
			}
		}

		/// <summary>
		/// Only elements with known names are applied; missing ones keep the designer's position
		/// and size. Bad numbers or booleans throw FormatException, which RestoreWindowBounds
		/// catches; the bounds read so far are then not applied.
		/// </summary>
		private void LoadWindowState() {
			// Without a saved file the system default location is used, overriding the Manual
			// start position set in the designer.
			if (!File.Exists(WindowStateFilename)) {
				StartPosition = FormStartPosition.WindowsDefaultLocation;
				return;
			}

			XmlTextReader reader = null;
			try {
				reader = new XmlTextReader(WindowStateFilename);

				// Starts from the current bounds, so any element missing from the file keeps its
				// present value.
				Rectangle bounds = new Rectangle(Location.X, Location.Y, ClientSize.Width, ClientSize.Height);

				// 読み込み
				while (reader.Read()) {
					switch (reader.NodeType) {
						case XmlNodeType.Element:
							switch (reader.LocalName) {
								case "X":
									bounds.X = int.Parse(reader.ReadString());
									break;
								case "Y":
									bounds.Y = int.Parse(reader.ReadString());
									break;
								case "Width":
									bounds.Width = int.Parse(reader.ReadString());
									break;
								case "Height":
									bounds.Height = int.Parse(reader.ReadString());
									break;
								case "ShowStatusBar":
									statusBar.Visible = bool.Parse(reader.ReadString());
									break;
								case "ShowToolBar":
									toolBar.Visible = bool.Parse(reader.ReadString());
									break;
							}
							break;
					}
				}

				// ウインドウ再配置
				Location = bounds.Location;
				// Client size rather than outer size is restored, matching what SaveWindowState
				// writes.
				ClientSize = bounds.Size;
			}
			finally {
				if (reader != null) {
					reader.Close();
				}
			}
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designerで作成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。この部分の内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemFileNew = new System.Windows.Forms.MenuItem();
			this.menuItemFileOpen = new System.Windows.Forms.MenuItem();
			this.menuItemFileClose = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemFileSave = new System.Windows.Forms.MenuItem();
			this.menuItemFileSaveWithFilename = new System.Windows.Forms.MenuItem();
			this.menuItemFileReopen = new System.Windows.Forms.MenuItem();
			this.menuItemFileAllSave = new System.Windows.Forms.MenuItem();
			this.menuItemFileGroup = new System.Windows.Forms.MenuItem();
			this.menuItemFileGroupOpen = new System.Windows.Forms.MenuItem();
			this.menuItemFileGroupSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItemFileGroupRecentFileSeparator = new System.Windows.Forms.MenuItem();
			this.menuItemFileGroupRecentFiles = new System.Windows.Forms.MenuItem();
			this.menuItemFileSplit1 = new System.Windows.Forms.MenuItem();
			this.menuItemFilePageSetting = new System.Windows.Forms.MenuItem();
			this.menuItemFilePreview = new System.Windows.Forms.MenuItem();
			this.menuItemFilePrint = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItemFileRecentFiles = new System.Windows.Forms.MenuItem();
			this.menuItemFileRecentFileSeparator = new System.Windows.Forms.MenuItem();
			this.menuItemFileQuit = new System.Windows.Forms.MenuItem();
			this.menuItemEdit = new System.Windows.Forms.MenuItem();
			this.menuItemEditUndo = new System.Windows.Forms.MenuItem();
			this.menuItemEditRedo = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemEditCut = new System.Windows.Forms.MenuItem();
			this.menuItemEditCopy = new System.Windows.Forms.MenuItem();
			this.menuItemEditPaste = new System.Windows.Forms.MenuItem();
			this.menuItemEditDelete = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemEditMode = new System.Windows.Forms.MenuItem();
			this.menuItemEditFormat = new System.Windows.Forms.MenuItem();
			this.menuItemEditFormatIndent = new System.Windows.Forms.MenuItem();
			this.menuItemEditFormatToComment = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItemEditFormatRlWs = new System.Windows.Forms.MenuItem();
			this.menuItemEditFormatRtWs = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItemEditFormatUpperCase = new System.Windows.Forms.MenuItem();
			this.menuItemEditFormatLowerCase = new System.Windows.Forms.MenuItem();
			this.menuItemEditFormatInvertCaseAction = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuItemEditFormatTab2Space = new System.Windows.Forms.MenuItem();
			this.menuItemEditFormatSpace2Tab = new System.Windows.Forms.MenuItem();
			this.menuItemEditFormatLdTab2Space = new System.Windows.Forms.MenuItem();
			this.menuItemEditFormatLdSpace2Tab = new System.Windows.Forms.MenuItem();
			this.menuItemEditBookmark = new System.Windows.Forms.MenuItem();
			this.menuItemEditBookmarkInsertRemove = new System.Windows.Forms.MenuItem();
			this.menuItemEditBookmarkForward = new System.Windows.Forms.MenuItem();
			this.menuItemEditBookmarkBackward = new System.Windows.Forms.MenuItem();
			this.menuItemEditBookmarkAllRemove = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemEditFind = new System.Windows.Forms.MenuItem();
			this.menuItemEditReplace = new System.Windows.Forms.MenuItem();
			this.menuItemEditGotoLine = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItemEditSelectAll = new System.Windows.Forms.MenuItem();
			this.menuItemView = new System.Windows.Forms.MenuItem();
			this.menuItemViewZoomIn = new System.Windows.Forms.MenuItem();
			this.menuItemViewZoomOut = new System.Windows.Forms.MenuItem();
			this.menuItemViewZoomDefault = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItemViewEncode = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItemViewToolBar = new System.Windows.Forms.MenuItem();
			this.menuItemViewStatusBar = new System.Windows.Forms.MenuItem();
			this.menuItemViewSpaces = new System.Windows.Forms.MenuItem();
			this.menuItemViewTabs = new System.Windows.Forms.MenuItem();
			this.menuItemTool = new System.Windows.Forms.MenuItem();
			this.menuItemToolGrepSearch = new System.Windows.Forms.MenuItem();
			this.menuItemToolUrlRead = new System.Windows.Forms.MenuItem();
			this.menuItemToolCompileAndRun = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItemToolOption = new System.Windows.Forms.MenuItem();
			this.menuItemWindow = new System.Windows.Forms.MenuItem();
			this.menuItemWindowSplit = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItemWindowCloseAllDocument = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItemHelpWeb = new System.Windows.Forms.MenuItem();
			this.menuItemHelpWebSD = new System.Windows.Forms.MenuItem();
			this.menuItemHelpWebSELTALIA = new System.Windows.Forms.MenuItem();
			this.menuItemHelpWebGalsaVia = new System.Windows.Forms.MenuItem();
			this.menuItemHelpWebGPL2 = new System.Windows.Forms.MenuItem();
			this.menuItemHelpTipsOfDay = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemHelpSettingFileDirectEdit = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItemHelpAbout = new System.Windows.Forms.MenuItem();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanelMessage = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelPosition = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelNone = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelInsertMode = new System.Windows.Forms.StatusBarPanel();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonOpen = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSave = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonCut = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonCopy = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPaste = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonUndo = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonRedo = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPreview = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPrint = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonBookmarkInsertRemove = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonBookmarkForward = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonBookmarkBackward = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonBookmarkAllRemove = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonShowSpaces = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonShowTabs = new System.Windows.Forms.ToolBarButton();
			this.toolBarImageList = new System.Windows.Forms.ImageList(this.components);
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabControlContextMenu = new System.Windows.Forms.ContextMenu();
			this.tabControlMenuItemFileNameCopy = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.tabControlMenuItemClose = new System.Windows.Forms.MenuItem();
			this.textEditorContextMenu = new System.Windows.Forms.ContextMenu();
			this.statusBarMessageTimer = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelMessage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPosition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelNone)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelInsertMode)).BeginInit();
			this.SuspendLayout();
			//
			// mainMenu
			//
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuItemFile,
																					 this.menuItemEdit,
																					 this.menuItemView,
																					 this.menuItemTool,
																					 this.menuItemWindow,
																					 this.menuItemHelp});
			//
			// menuItemFile
			//
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemFileNew,
																						 this.menuItemFileOpen,
																						 this.menuItemFileClose,
																						 this.menuItem1,
																						 this.menuItemFileSave,
																						 this.menuItemFileSaveWithFilename,
																						 this.menuItemFileReopen,
																						 this.menuItemFileAllSave,
																						 this.menuItemFileGroup,
																						 this.menuItemFileSplit1,
																						 this.menuItemFilePageSetting,
																						 this.menuItemFilePreview,
																						 this.menuItemFilePrint,
																						 this.menuItem8,
																						 this.menuItemFileRecentFiles,
																						 this.menuItemFileRecentFileSeparator,
																						 this.menuItemFileQuit});
			this.menuItemFile.Text = "ファイル(&F)";
			this.menuItemFile.Popup += new System.EventHandler(this.menuItemFile_Popup);
			//
			// menuItemFileNew
			//
			this.menuItemFileNew.Index = 0;
			this.menuItemFileNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.menuItemFileNew.Text = "新規(&N)";
			this.menuItemFileNew.Click += new System.EventHandler(this.menuItemFileNew_Click);
			//
			// menuItemFileOpen
			//
			this.menuItemFileOpen.Index = 1;
			this.menuItemFileOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuItemFileOpen.Text = "開く(&O)...";
			this.menuItemFileOpen.Click += new System.EventHandler(this.menuItemFileOpen_Click);
			//
			// menuItemFileClose
			//
			this.menuItemFileClose.Index = 2;
			this.menuItemFileClose.Shortcut = System.Windows.Forms.Shortcut.CtrlW;
			this.menuItemFileClose.Text = "閉じる(&C)";
			this.menuItemFileClose.Click += new System.EventHandler(this.menuItemFileClose_Click);
			//
			// menuItem1
			//
			this.menuItem1.Index = 3;
			this.menuItem1.Text = "-";
			//
			// menuItemFileSave
			//
			this.menuItemFileSave.Index = 4;
			this.menuItemFileSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuItemFileSave.Text = "上書き保存(&S)";
			this.menuItemFileSave.Click += new System.EventHandler(this.menuItemFileSave_Click);
			//
			// menuItemFileSaveWithFilename
			//
			this.menuItemFileSaveWithFilename.Index = 5;
			this.menuItemFileSaveWithFilename.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
			this.menuItemFileSaveWithFilename.Text = "名前をつけて保存(&A)...";
			this.menuItemFileSaveWithFilename.Click += new System.EventHandler(this.menuItemFileSaveWithFilename_Click);
			//
			// menuItemFileReopen
			//
			this.menuItemFileReopen.Index = 6;
			this.menuItemFileReopen.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
			this.menuItemFileReopen.Text = "再読込み(&R)";
			this.menuItemFileReopen.Click += new System.EventHandler(this.menuItemFileReopen_Click);
			//
			// menuItemFileAllSave
			//
			this.menuItemFileAllSave.Index = 7;
			this.menuItemFileAllSave.Text = "すべてを保存(&L)";
			this.menuItemFileAllSave.Click += new System.EventHandler(this.menuItemFileAllSave_Click);
			//
			// menuItemFileGroup
			//
			this.menuItemFileGroup.Index = 8;
			this.menuItemFileGroup.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.menuItemFileGroupOpen,
																							  this.menuItemFileGroupSaveAs,
																							  this.menuItemFileGroupRecentFileSeparator,
																							  this.menuItemFileGroupRecentFiles});
			this.menuItemFileGroup.Text = "ファイルグループ(&G)";
			//
			// menuItemFileGroupOpen
			//
			this.menuItemFileGroupOpen.Index = 0;
			this.menuItemFileGroupOpen.Text = "開く(&O)...";
			this.menuItemFileGroupOpen.Click += new System.EventHandler(this.menuItemFileGroupOpen_Click);
			//
			// menuItemFileGroupSaveAs
			//
			this.menuItemFileGroupSaveAs.Index = 1;
			this.menuItemFileGroupSaveAs.Text = "名前をつけて保存(&A)...";
			this.menuItemFileGroupSaveAs.Click += new System.EventHandler(this.menuItemFileGroupSaveAs_Click);
			//
			// menuItemFileGroupRecentFileSeparator
			//
			this.menuItemFileGroupRecentFileSeparator.Index = 2;
			this.menuItemFileGroupRecentFileSeparator.Text = "-";
			//
			// menuItemFileGroupRecentFiles
			//
			this.menuItemFileGroupRecentFiles.Index = 3;
			this.menuItemFileGroupRecentFiles.Text = "最近使ったファイルグループ(&F)";
			//
			// menuItemFileSplit1
			//
			this.menuItemFileSplit1.Index = 9;
			this.menuItemFileSplit1.Text = "-";
			//
			// menuItemFilePageSetting
			//
			this.menuItemFilePageSetting.Index = 10;
			this.menuItemFilePageSetting.Text = "ページ設定(&U)...";
			this.menuItemFilePageSetting.Click += new System.EventHandler(this.menuItemFilePageSetting_Click);
			//
			// menuItemFilePreview
			//
			this.menuItemFilePreview.Index = 11;
			this.menuItemFilePreview.Text = "印刷プレビュー(&V)...";
			this.menuItemFilePreview.Click += new System.EventHandler(this.menuItemFilePreview_Click);
			//
			// menuItemFilePrint
			//
			this.menuItemFilePrint.Index = 12;
			this.menuItemFilePrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.menuItemFilePrint.Text = "印刷(&P)...";
			this.menuItemFilePrint.Click += new System.EventHandler(this.menuItemFilePrint_Click);
			//
			// menuItem8
			//
			this.menuItem8.Index = 13;
			this.menuItem8.Text = "-";
			//
			// menuItemFileRecentFiles
			//
			this.menuItemFileRecentFiles.Index = 14;
			this.menuItemFileRecentFiles.Text = "最近使ったファイル(&F)";
			//
			// menuItemFileRecentFileSeparator
			//
			this.menuItemFileRecentFileSeparator.Index = 15;
			this.menuItemFileRecentFileSeparator.Text = "-";
			//
			// menuItemFileQuit
			//
			this.menuItemFileQuit.Index = 16;
			this.menuItemFileQuit.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftQ;
			this.menuItemFileQuit.Text = "の終了(&Q)";
			this.menuItemFileQuit.Click += new System.EventHandler(this.menuItemFileQuit_Click);
			//
			// menuItemEdit
			//
			this.menuItemEdit.Index = 1;
			this.menuItemEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemEditUndo,
																						 this.menuItemEditRedo,
																						 this.menuItem3,
																						 this.menuItemEditCut,
																						 this.menuItemEditCopy,
																						 this.menuItemEditPaste,
																						 this.menuItemEditDelete,
																						 this.menuItem4,
																						 this.menuItemEditMode,
																						 this.menuItemEditFormat,
																						 this.menuItemEditBookmark,
																						 this.menuItem5,
																						 this.menuItemEditFind,
																						 this.menuItemEditReplace,
																						 this.menuItemEditGotoLine,
																						 this.menuItem10,
																						 this.menuItemEditSelectAll});
			this.menuItemEdit.Text = "編集(&E)";
			this.menuItemEdit.Popup += new System.EventHandler(this.menuItemEdit_Popup);
			//
			// menuItemEditUndo
			//
			this.menuItemEditUndo.Index = 0;
			this.menuItemEditUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlU;
			this.menuItemEditUndo.Text = "元に戻す(&U)";
			this.menuItemEditUndo.Click += new System.EventHandler(this.menuItemEditUndo_Click);
			//
			// menuItemEditRedo
			//
			this.menuItemEditRedo.Index = 1;
			this.menuItemEditRedo.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
			this.menuItemEditRedo.Text = "やり直し(&R)";
			this.menuItemEditRedo.Click += new System.EventHandler(this.menuItemEditRedo_Click);
			//
			// menuItem3
			//
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			//
			// menuItemEditCut
			//
			this.menuItemEditCut.Index = 3;
			this.menuItemEditCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.menuItemEditCut.Text = "切り取り(&T)";
			this.menuItemEditCut.Click += new System.EventHandler(this.menuItemEditCut_Click);
			//
			// menuItemEditCopy
			//
			this.menuItemEditCopy.Index = 4;
			this.menuItemEditCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.menuItemEditCopy.Text = "コピー(&C)";
			this.menuItemEditCopy.Click += new System.EventHandler(this.menuItemEditCopy_Click);
			//
			// menuItemEditPaste
			//
			this.menuItemEditPaste.Index = 5;
			this.menuItemEditPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.menuItemEditPaste.Text = "貼り付け(&P)";
			this.menuItemEditPaste.Click += new System.EventHandler(this.menuItemEditPaste_Click);
			//
			// menuItemEditDelete
			//
			this.menuItemEditDelete.Index = 6;
			this.menuItemEditDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.menuItemEditDelete.Text = "削除(&D)";
			this.menuItemEditDelete.Click += new System.EventHandler(this.menuItemEditDelete_Click);
			//
			// menuItem4
			//
			this.menuItem4.Index = 7;
			this.menuItem4.Text = "-";
			//
			// menuItemEditMode
			//
			this.menuItemEditMode.Index = 8;
			this.menuItemEditMode.Text = "モード(&M)";
			this.menuItemEditMode.Popup += new System.EventHandler(this.menuItemEditMode_Popup);
			//
			// menuItemEditFormat
			//
			this.menuItemEditFormat.Index = 9;
			this.menuItemEditFormat.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							   this.menuItemEditFormatIndent,
																							   this.menuItemEditFormatToComment,
																							   this.menuItem9,
																							   this.menuItemEditFormatRlWs,
																							   this.menuItemEditFormatRtWs,
																							   this.menuItem13,
																							   this.menuItemEditFormatUpperCase,
																							   this.menuItemEditFormatLowerCase,
																							   this.menuItemEditFormatInvertCaseAction,
																							   this.menuItem17,
																							   this.menuItemEditFormatTab2Space,
																							   this.menuItemEditFormatSpace2Tab,
																							   this.menuItemEditFormatLdTab2Space,
																							   this.menuItemEditFormatLdSpace2Tab});
			this.menuItemEditFormat.Text = "フォーマット(&F)";
			//
			// menuItemEditFormatIndent
			//
			this.menuItemEditFormatIndent.Index = 0;
			this.menuItemEditFormatIndent.Shortcut = System.Windows.Forms.Shortcut.CtrlI;
			this.menuItemEditFormatIndent.Text = "インデント(&I)";
			this.menuItemEditFormatIndent.Click += new System.EventHandler(this.menuItemEditFormatIndent_Click);
			//
			// menuItemEditFormatToComment
			//
			this.menuItemEditFormatToComment.Index = 1;
			this.menuItemEditFormatToComment.Text = "選択範囲をコメント化";
			this.menuItemEditFormatToComment.Click += new System.EventHandler(this.menuItemEditFormatToComment_Click);
			//
			// menuItem9
			//
			this.menuItem9.Index = 2;
			this.menuItem9.Text = "-";
			//
			// menuItemEditFormatRlWs
			//
			this.menuItemEditFormatRlWs.Index = 3;
			this.menuItemEditFormatRlWs.Text = "行頭のホワイトスペースを削除";
			this.menuItemEditFormatRlWs.Click += new System.EventHandler(this.menuItemEditFormatRlWs_Click);
			//
			// menuItemEditFormatRtWs
			//
			this.menuItemEditFormatRtWs.Index = 4;
			this.menuItemEditFormatRtWs.Text = "行末のホワイトスペースを削除";
			this.menuItemEditFormatRtWs.Click += new System.EventHandler(this.menuItemEditFormatRtWs_Click);
			//
			// menuItem13
			//
			this.menuItem13.Index = 5;
			this.menuItem13.Text = "-";
			//
			// menuItemEditFormatUpperCase
			//
			this.menuItemEditFormatUpperCase.Index = 6;
			this.menuItemEditFormatUpperCase.Text = "大文字に変換";
			this.menuItemEditFormatUpperCase.Click += new System.EventHandler(this.menuItemEditFormatUpperCase_Click);
			//
			// menuItemEditFormatLowerCase
			//
			this.menuItemEditFormatLowerCase.Index = 7;
			this.menuItemEditFormatLowerCase.Text = "小文字に変換";
			this.menuItemEditFormatLowerCase.Click += new System.EventHandler(this.menuItemEditFormatLowerCase_Click);
			//
			// menuItemEditFormatInvertCaseAction
			//
			this.menuItemEditFormatInvertCaseAction.Index = 8;
			this.menuItemEditFormatInvertCaseAction.Text = "大文字小文字変換";
			this.menuItemEditFormatInvertCaseAction.Click += new System.EventHandler(this.menuItemEditFormatInvertCaseAction_Click);
			//
			// menuItem17
			//
			this.menuItem17.Index = 9;
			this.menuItem17.Text = "-";
			//
			// menuItemEditFormatTab2Space
			//
			this.menuItemEditFormatTab2Space.Index = 10;
			this.menuItemEditFormatTab2Space.Text = "タブをスペースに変換";
			this.menuItemEditFormatTab2Space.Click += new System.EventHandler(this.menuItemEditFormatTab2Space_Click);
			//
			// menuItemEditFormatSpace2Tab
			//
			this.menuItemEditFormatSpace2Tab.Index = 11;
			this.menuItemEditFormatSpace2Tab.Text = "スペースをタブに変換";
			this.menuItemEditFormatSpace2Tab.Click += new System.EventHandler(this.menuItemEditFormatSpace2Tab_Click);
			//
			// menuItemEditFormatLdTab2Space
			//
			this.menuItemEditFormatLdTab2Space.Index = 12;
			this.menuItemEditFormatLdTab2Space.Text = "行頭のタブをスペースに変換";
			this.menuItemEditFormatLdTab2Space.Click += new System.EventHandler(this.menuItemEditFormatLdTab2Space_Click);
			//
			// menuItemEditFormatLdSpace2Tab
			//
			this.menuItemEditFormatLdSpace2Tab.Index = 13;
			this.menuItemEditFormatLdSpace2Tab.Text = "行頭のスペースをタブに変換";
			this.menuItemEditFormatLdSpace2Tab.Click += new System.EventHandler(this.menuItemEditFormatLdSpace2Tab_Click);
			//
			// menuItemEditBookmark
			//
			this.menuItemEditBookmark.Index = 10;
			this.menuItemEditBookmark.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.menuItemEditBookmarkInsertRemove,
																								 this.menuItemEditBookmarkForward,
																								 this.menuItemEditBookmarkBackward,
																								 this.menuItemEditBookmarkAllRemove});
			this.menuItemEditBookmark.Text = "ブックマーク(&B)";
			//
			// menuItemEditBookmarkInsertRemove
			//
			this.menuItemEditBookmarkInsertRemove.Index = 0;
			this.menuItemEditBookmarkInsertRemove.Shortcut = System.Windows.Forms.Shortcut.F9;
			this.menuItemEditBookmarkInsertRemove.Text = "挿入/削除(&I)";
			this.menuItemEditBookmarkInsertRemove.Click += new System.EventHandler(this.menuItemEditBookmarkInsertRemove_Click);
			//
			// menuItemEditBookmarkForward
			//
			this.menuItemEditBookmarkForward.Index = 1;
			this.menuItemEditBookmarkForward.Shortcut = System.Windows.Forms.Shortcut.F10;
			this.menuItemEditBookmarkForward.Text = "前へ(&F)";
			this.menuItemEditBookmarkForward.Click += new System.EventHandler(this.menuItemEditBookmarkForward_Click);
			//
			// menuItemEditBookmarkBackward
			//
			this.menuItemEditBookmarkBackward.Index = 2;
			this.menuItemEditBookmarkBackward.Shortcut = System.Windows.Forms.Shortcut.F11;
			this.menuItemEditBookmarkBackward.Text = "次へ(&B)";
			this.menuItemEditBookmarkBackward.Click += new System.EventHandler(this.menuItemEditBookmarkBackward_Click);
			//
			// menuItemEditBookmarkAllRemove
			//
			this.menuItemEditBookmarkAllRemove.Index = 3;
			this.menuItemEditBookmarkAllRemove.Shortcut = System.Windows.Forms.Shortcut.F12;
			this.menuItemEditBookmarkAllRemove.Text = "すべて削除(&R)";
			this.menuItemEditBookmarkAllRemove.Click += new System.EventHandler(this.menuItemEditBookmarkAllRemove_Click);
			//
			// menuItem5
			//
			this.menuItem5.Index = 11;
			this.menuItem5.Text = "-";
			//
			// menuItemEditFind
			//
			this.menuItemEditFind.Index = 12;
			this.menuItemEditFind.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.menuItemEditFind.Text = "検索(&F)...";
			this.menuItemEditFind.Click += new System.EventHandler(this.menuItemEditFind_Click);
			//
			// menuItemEditReplace
			//
			this.menuItemEditReplace.Index = 13;
			this.menuItemEditReplace.Shortcut = System.Windows.Forms.Shortcut.CtrlH;
			this.menuItemEditReplace.Text = "置換(&R)...";
			this.menuItemEditReplace.Click += new System.EventHandler(this.menuItemEditReplace_Click);
			//
			// menuItemEditGotoLine
			//
			this.menuItemEditGotoLine.Index = 14;
			this.menuItemEditGotoLine.Shortcut = System.Windows.Forms.Shortcut.CtrlG;
			this.menuItemEditGotoLine.Text = "指定した行へ移動(&G)...";
			this.menuItemEditGotoLine.Click += new System.EventHandler(this.menuItemEditGotoLine_Click);
			//
			// menuItem10
			//
			this.menuItem10.Index = 15;
			this.menuItem10.Text = "-";
			//
			// menuItemEditSelectAll
			//
			this.menuItemEditSelectAll.Index = 16;
			this.menuItemEditSelectAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.menuItemEditSelectAll.Text = "すべて選択(&A)";
			this.menuItemEditSelectAll.Click += new System.EventHandler(this.menuItemEditSelectAll_Click);
			//
			// menuItemView
			//
			this.menuItemView.Index = 2;
			this.menuItemView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemViewZoomIn,
																						 this.menuItemViewZoomOut,
																						 this.menuItemViewZoomDefault,
																						 this.menuItem7,
																						 this.menuItemViewEncode,
																						 this.menuItem14,
																						 this.menuItemViewToolBar,
																						 this.menuItemViewStatusBar,
																						 this.menuItemViewSpaces,
																						 this.menuItemViewTabs});
			this.menuItemView.Text = "表示(&V)";
			this.menuItemView.Popup += new System.EventHandler(this.menuItemView_Popup);
			//
			// menuItemViewZoomIn
			//
			this.menuItemViewZoomIn.Index = 0;
			this.menuItemViewZoomIn.Text = "拡大(&+)";
			this.menuItemViewZoomIn.Click += new System.EventHandler(this.menuItemViewZoomIn_Click);
			//
			// menuItemViewZoomOut
			//
			this.menuItemViewZoomOut.Index = 1;
			this.menuItemViewZoomOut.Text = "縮小(&-)";
			this.menuItemViewZoomOut.Click += new System.EventHandler(this.menuItemViewZoomOut_Click);
			//
			// menuItemViewZoomDefault
			//
			this.menuItemViewZoomDefault.Index = 2;
			this.menuItemViewZoomDefault.Text = "等倍(&0)";
			this.menuItemViewZoomDefault.Click += new System.EventHandler(this.menuItemViewZoomDefault_Click);
			//
			// menuItem7
			//
			this.menuItem7.Index = 3;
			this.menuItem7.Text = "-";
			//
			// menuItemViewEncode
			//
			this.menuItemViewEncode.Index = 4;
			this.menuItemViewEncode.Text = "エンコード(&E)";
			this.menuItemViewEncode.Visible = false;
			this.menuItemViewEncode.Popup += new System.EventHandler(this.menuItemViewEncode_Popup);
			//
			// menuItem14
			//
			this.menuItem14.Index = 5;
			this.menuItem14.Text = "-";
			this.menuItem14.Visible = false;
			//
			// menuItemViewToolBar
			//
			this.menuItemViewToolBar.Index = 6;
			this.menuItemViewToolBar.Text = "ツールバー(&T)";
			this.menuItemViewToolBar.Click += new System.EventHandler(this.menuItemViewToolBar_Click);
			//
			// menuItemViewStatusBar
			//
			this.menuItemViewStatusBar.Index = 7;
			this.menuItemViewStatusBar.Text = "ステータスバー(&S)";
			this.menuItemViewStatusBar.Click += new System.EventHandler(this.menuItemViewStatusBar_Click);
			//
			// menuItemViewSpaces
			//
			this.menuItemViewSpaces.Index = 8;
			this.menuItemViewSpaces.Text = "スペース(&P)";
			this.menuItemViewSpaces.Click += new System.EventHandler(this.menuItemViewSpaces_Click);
			//
			// menuItemViewTabs
			//
			this.menuItemViewTabs.Index = 9;
			this.menuItemViewTabs.Text = "タブ(&B)";
			this.menuItemViewTabs.Click += new System.EventHandler(this.menuItemViewTabs_Click);
			//
			// menuItemTool
			//
			this.menuItemTool.Index = 3;
			this.menuItemTool.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemToolGrepSearch,
																						 this.menuItemToolUrlRead,
																						 this.menuItemToolCompileAndRun,
																						 this.menuItem15,
																						 this.menuItemToolOption});
			this.menuItemTool.Text = "ツール(&T)";
			this.menuItemTool.Popup += new System.EventHandler(this.menuItemTool_Popup);
			//
			// menuItemToolGrepSearch
			//
			this.menuItemToolGrepSearch.Index = 0;
			this.menuItemToolGrepSearch.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftG;
			this.menuItemToolGrepSearch.Text = "grep検索(&G)...";
			this.menuItemToolGrepSearch.Click += new System.EventHandler(this.menuItemToolGrepSearch_Click);
			//
			// menuItemToolUrlRead
			//
			this.menuItemToolUrlRead.Index = 1;
			this.menuItemToolUrlRead.Text = "URLを指定してテキストを読み込み(&U)...";
			this.menuItemToolUrlRead.Click += new System.EventHandler(this.menuItemToolUrlRead_Click);
			//
			// menuItemToolCompileAndRun
			//
			this.menuItemToolCompileAndRun.Index = 2;
			this.menuItemToolCompileAndRun.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.menuItemToolCompileAndRun.Text = "コンパイル・実行(&C)";
			this.menuItemToolCompileAndRun.Click += new System.EventHandler(this.menuItemToolCompileAndRun_Click);
			//
			// menuItem15
			//
			this.menuItem15.Index = 3;
			this.menuItem15.Text = "-";
			//
			// menuItemToolOption
			//
			this.menuItemToolOption.Index = 4;
			this.menuItemToolOption.Text = "オプション(&O)...";
			this.menuItemToolOption.Click += new System.EventHandler(this.menuItemToolOption_Click);
			//
			// menuItemWindow
			//
			this.menuItemWindow.Index = 4;
			this.menuItemWindow.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.menuItemWindowSplit,
																						   this.menuItem6,
																						   this.menuItemWindowCloseAllDocument});
			this.menuItemWindow.Text = "ウィンドウ(&W)";
			this.menuItemWindow.Popup += new System.EventHandler(this.menuItemWindow_Popup);
			//
			// menuItemWindowSplit
			//
			this.menuItemWindowSplit.Index = 0;
			this.menuItemWindowSplit.Text = "分割(&S)";
			this.menuItemWindowSplit.Click += new System.EventHandler(this.menuItemWindowSplit_Click);
			//
			// menuItem6
			//
			this.menuItem6.Index = 1;
			this.menuItem6.Text = "-";
			//
			// menuItemWindowCloseAllDocument
			//
			this.menuItemWindowCloseAllDocument.Index = 2;
			this.menuItemWindowCloseAllDocument.Text = "すべてのドキュメントを閉じる(&L)";
			this.menuItemWindowCloseAllDocument.Click += new System.EventHandler(this.menuItemWindowCloseAllDocument_Click);
			//
			// menuItemHelp
			//
			this.menuItemHelp.Index = 5;
			this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemHelpWeb,
																						 this.menuItemHelpTipsOfDay,
																						 this.menuItem2,
																						 this.menuItemHelpSettingFileDirectEdit,
																						 this.menuItem12,
																						 this.menuItemHelpAbout});
			this.menuItemHelp.Text = "ヘルプ(&H)";
			this.menuItemHelp.Popup += new System.EventHandler(this.menuItemHelp_Popup);
			//
			// menuItemHelpWeb
			//
			this.menuItemHelpWeb.Index = 0;
			this.menuItemHelpWeb.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.menuItemHelpWebSD,
																							 this.menuItemHelpWebSELTALIA,
																							 this.menuItemHelpWebGalsaVia,
																							 this.menuItemHelpWebGPL2});
			this.menuItemHelpWeb.Text = "Web(&W)";
			//
			// menuItemHelpWebSD
			//
			this.menuItemHelpWebSD.Index = 0;
			this.menuItemHelpWebSD.Text = "SharpDevelop @ic#code";
			this.menuItemHelpWebSD.Click += new System.EventHandler(this.menuItemHelpWebSD_Click);
			//
			// menuItemHelpWebSELTALIA
			//
			this.menuItemHelpWebSELTALIA.Index = 1;
			this.menuItemHelpWebSELTALIA.Text = "SharpDevelop-jp";
			this.menuItemHelpWebSELTALIA.Click += new System.EventHandler(this.menuItemHelpWebSELTALIA_Click);
			//
			// menuItemHelpWebGalsaVia
			//
			this.menuItemHelpWebGalsaVia.Index = 2;
			this.menuItemHelpWebGalsaVia.Text = "<ApplicationName>";
			this.menuItemHelpWebGalsaVia.Click += new System.EventHandler(this.menuItemHelpWebGalsaVia_Click);
			//
			// menuItemHelpWebGPL2
			//
			this.menuItemHelpWebGPL2.Index = 3;
			this.menuItemHelpWebGPL2.Text = "GNU GENERAL PUBLIC LICENSE Version 2";
			this.menuItemHelpWebGPL2.Click += new System.EventHandler(this.menuItemHelpWebGPL2_Click);
			//
			// menuItemHelpTipsOfDay
			//
			this.menuItemHelpTipsOfDay.Index = 1;
			this.menuItemHelpTipsOfDay.Text = "今日のTipsをステータスバーに表示(&T)";
			this.menuItemHelpTipsOfDay.Click += new System.EventHandler(this.menuItemHelpTipsOfDay_Click);
			//
			// menuItem2
			//
			this.menuItem2.Index = 2;
			this.menuItem2.Text = "-";
			//
			// menuItemHelpSettingFileDirectEdit
			//
			this.menuItemHelpSettingFileDirectEdit.Index = 3;
			this.menuItemHelpSettingFileDirectEdit.Text = "設定ファイルを直接編集(&D)";
			//
			// menuItem12
			//
			this.menuItem12.Index = 4;
			this.menuItem12.Text = "-";
			//
			// menuItemHelpAbout
			//
			this.menuItemHelpAbout.Index = 5;
			this.menuItemHelpAbout.Text = "のバージョン情報(&A)...";
			this.menuItemHelpAbout.Click += new System.EventHandler(this.menuItemHelpAbout_Click);
			//
			// statusBar
			//
			this.statusBar.Location = new System.Drawing.Point(0, 236);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.statusBarPanelMessage,
																						 this.statusBarPanelPosition,
																						 this.statusBarPanelNone,
																						 this.statusBarPanelInsertMode});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(448, 22);
			this.statusBar.TabIndex = 0;
			//
			// statusBarPanelMessage
			//
			this.statusBarPanelMessage.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusBarPanelMessage.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
			this.statusBarPanelMessage.Text = "レディ";
			this.statusBarPanelMessage.Width = 362;
			//
			// statusBarPanelPosition
			//
			this.statusBarPanelPosition.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.statusBarPanelPosition.Width = 10;
			//
			// statusBarPanelNone
			//
			this.statusBarPanelNone.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.statusBarPanelNone.Width = 10;
			//
			// statusBarPanelInsertMode
			//
			this.statusBarPanelInsertMode.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.statusBarPanelInsertMode.MinWidth = 50;
			this.statusBarPanelInsertMode.Width = 50;
			//
			// toolBar
			//
			this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.toolBarButtonNew,
																					   this.toolBarButtonOpen,
																					   this.toolBarButtonSave,
																					   this.toolBarButton4,
																					   this.toolBarButtonCut,
																					   this.toolBarButtonCopy,
																					   this.toolBarButtonPaste,
																					   this.toolBarButton3,
																					   this.toolBarButtonUndo,
																					   this.toolBarButtonRedo,
																					   this.toolBarButton2,
																					   this.toolBarButtonPreview,
																					   this.toolBarButtonPrint,
																					   this.toolBarButton1,
																					   this.toolBarButtonBookmarkInsertRemove,
																					   this.toolBarButtonBookmarkForward,
																					   this.toolBarButtonBookmarkBackward,
																					   this.toolBarButtonBookmarkAllRemove,
																					   this.toolBarButton5,
																					   this.toolBarButtonShowSpaces,
																					   this.toolBarButtonShowTabs});
			this.toolBar.Divider = false;
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.toolBarImageList;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(448, 25);
			this.toolBar.TabIndex = 1;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			//
			// toolBarButtonNew
			//
			this.toolBarButtonNew.ImageIndex = 0;
			this.toolBarButtonNew.ToolTipText = "新規作成";
			//
			// toolBarButtonOpen
			//
			this.toolBarButtonOpen.ImageIndex = 1;
			this.toolBarButtonOpen.ToolTipText = "開く";
			//
			// toolBarButtonSave
			//
			this.toolBarButtonSave.ImageIndex = 2;
			this.toolBarButtonSave.ToolTipText = "保存";
			//
			// toolBarButton4
			//
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonCut
			//
			this.toolBarButtonCut.ImageIndex = 3;
			this.toolBarButtonCut.ToolTipText = "切り取り";
			//
			// toolBarButtonCopy
			//
			this.toolBarButtonCopy.ImageIndex = 4;
			this.toolBarButtonCopy.ToolTipText = "コピー";
			//
			// toolBarButtonPaste
			//
			this.toolBarButtonPaste.ImageIndex = 5;
			this.toolBarButtonPaste.ToolTipText = "貼り付け";
			//
			// toolBarButton3
			//
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonUndo
			//
			this.toolBarButtonUndo.ImageIndex = 6;
			this.toolBarButtonUndo.ToolTipText = "元に戻す";
			//
			// toolBarButtonRedo
			//
			this.toolBarButtonRedo.ImageIndex = 7;
			this.toolBarButtonRedo.ToolTipText = "やり直し";
			//
			// toolBarButton2
			//
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonPreview
			//
			this.toolBarButtonPreview.ImageIndex = 8;
			this.toolBarButtonPreview.ToolTipText = "プレビュー";
			//
			// toolBarButtonPrint
			//
			this.toolBarButtonPrint.ImageIndex = 9;
			this.toolBarButtonPrint.ToolTipText = "印刷";
			//
			// toolBarButton1
			//
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonBookmarkInsertRemove
			//
			this.toolBarButtonBookmarkInsertRemove.ImageIndex = 10;
			this.toolBarButtonBookmarkInsertRemove.ToolTipText = "ブックマークを挿入/削除";
			//
			// toolBarButtonBookmarkForward
			//
			this.toolBarButtonBookmarkForward.ImageIndex = 11;
			this.toolBarButtonBookmarkForward.ToolTipText = "前のブックマークへ";
			//
			// toolBarButtonBookmarkBackward
			//
			this.toolBarButtonBookmarkBackward.ImageIndex = 12;
			this.toolBarButtonBookmarkBackward.ToolTipText = "次のブックマークへ";
			//
			// toolBarButtonBookmarkAllRemove
			//
			this.toolBarButtonBookmarkAllRemove.ImageIndex = 13;
			this.toolBarButtonBookmarkAllRemove.ToolTipText = "すべてのブックマークを削除";
			//
			// toolBarButton5
			//
			this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonShowSpaces
			//
			this.toolBarButtonShowSpaces.ImageIndex = 14;
			this.toolBarButtonShowSpaces.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarButtonShowSpaces.ToolTipText = "スペースを表示";
			//
			// toolBarButtonShowTabs
			//
			this.toolBarButtonShowTabs.ImageIndex = 15;
			this.toolBarButtonShowTabs.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarButtonShowTabs.ToolTipText = "タブを表示";
			//
			// toolBarImageList
			//
			this.toolBarImageList.ImageSize = new System.Drawing.Size(16, 15);
			this.toolBarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolBarImageList.ImageStream")));
			this.toolBarImageList.TransparentColor = System.Drawing.Color.Silver;
			//
			// tabControl
			//
			this.tabControl.ContextMenu = this.tabControlContextMenu;
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 25);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.ShowToolTips = true;
			this.tabControl.Size = new System.Drawing.Size(448, 211);
			this.tabControl.TabIndex = 2;
			this.tabControl.TabStop = false;
			this.tabControl.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
			this.tabControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControl_KeyDown);
			this.tabControl.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
			this.tabControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tabControl_MouseDown);
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			//
			// tabControlContextMenu
			//
			this.tabControlContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								  this.tabControlMenuItemFileNameCopy,
																								  this.menuItem16,
																								  this.tabControlMenuItemClose});
			this.tabControlContextMenu.Popup += new System.EventHandler(this.tabControlContextMenu_Popup);
			//
			// tabControlMenuItemFileNameCopy
			//
			this.tabControlMenuItemFileNameCopy.Index = 0;
			this.tabControlMenuItemFileNameCopy.Text = "ファイル名をコピー(&F)";
			this.tabControlMenuItemFileNameCopy.Click += new System.EventHandler(this.tabControlMenuItemFileNameCopy_Click);
			//
			// menuItem16
			//
			this.menuItem16.Index = 1;
			this.menuItem16.Text = "-";
			//
			// tabControlMenuItemClose
			//
			this.tabControlMenuItemClose.Index = 2;
			this.tabControlMenuItemClose.Text = "閉じる(&C)";
			this.tabControlMenuItemClose.Click += new System.EventHandler(this.tabControlMenuItemClose_Click);
			//
			// statusBarMessageTimer
			//
			this.statusBarMessageTimer.Interval = 5000;
			this.statusBarMessageTimer.Tick += new System.EventHandler(this.statusBarMessageTimer_Tick);
			//
			// MainForm
			//
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			// The size restored from window.xml is kept as it is: Mono would scale it again at every start.
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(448, 258);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.statusBar);
			this.Menu = this.mainMenu;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelMessage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPosition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelNone)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelInsertMode)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.Run(new MainForm(args));
		}

		private void menuItemHelpAbout_Click(object sender, System.EventArgs e)
		{
			// バージョン情報表示
			AboutForm dlg = new AboutForm();
			dlg.ShowDialog();
		}

		private static string ConfigFilename	// 設定ファイルの完全パス
		{
			get
			{
				return configDir + configFile;
			}
		}

		/// <summary>
		/// Failures are reported with the configuration path in the text and the exception message
		/// as the caption; the program carries on with the in-memory options.
		/// </summary>
		private void SaveProperties() {
			try {
				properties.Save(ConfigFilename);
			}
			catch (Exception ex) {
				MessageBox.Show("保存に失敗しました。\"" + ConfigFilename + "\" に対する書き込み権限があるか確認してください", ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Every editor receives the same properties object, so changes made to properties later
		/// are applied again through ApplyPropertiesToTextEditors.
		/// </summary>
		private void ApplyPropertiesToTextEditor(TextEditorControl textEditor) {
			// プロパティをテキストエディタにセットする
			textEditor.TextEditorProperties = properties;
		}

		/// <summary>
		/// Walks every tab, not only the selected one, and then syncs the toolbar toggles with the
		/// ShowTabs and ShowSpaces options.
		/// </summary>
		private void ApplyPropertiesToTextEditors() {
			// 現在開いているテキストエディタに対してプロパティをセットする
			foreach (TabPage page in tabControl.TabPages) {
				ApplyPropertiesToTextEditor(GetTextEditorControlFromTabPage(page));
			}
			UpdateToolBarButtons();
		}

		/// <summary>
		/// A missing option file keeps the defaults of a new GalsaViaProperties. A load failure is
		/// reported and then the option dialog is opened, so the user can save a fresh file from
		/// whatever values loaded.
		/// </summary>
		private void LoadProperties() {
			if (!File.Exists(ConfigFilename)) {
				// xml未作成のとき
				ApplyPropertiesToTextEditors();
				return;
			}

			try {
				properties.Load(ConfigFilename);
				ApplyPropertiesToTextEditors();
			}
			catch (Exception ex) {
				MessageBox.Show("読み込みに失敗しました。設定ファイルが壊れている可能性があります。[OK]ボタンを押すとオプション画面を表示しますので、再設定の後、OKボタンを押してください",
								ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// ShowOptionForm tries the load again, ignoring the error, and applies the options
				// to the editors only if the dialog is confirmed.
				ShowOptionForm();
				if (IsExistActiveTabPage()) {
					GetCurrentTextEditorControl().Refresh();
				}
			}
		}

		/// <summary>
		/// Reloads the option file before showing the dialog, so it shows what is on disk; a failed
		/// load keeps the current values. On OK the dialog's values are written back into
		/// properties and saved at once.
		/// </summary>
		private void ShowOptionForm() {
			OptionForm dlg = new OptionForm();

			try {
				properties.Load(ConfigFilename);
			}
			catch (Exception) {} // optionファイルを再度読み込む
			dlg.SetProperties(properties);
			dlg.clearRecentFilesButton.Click += new System.EventHandler(this.optionFormClearRecentFilesButton_Click);

			// The clear-recent-files button is wired before the dialog is shown modally, so that
			// clearing takes effect even if the dialog is then cancelled.
			if (dlg.ShowDialog() == DialogResult.OK) {
				// ファイル保存
				dlg.GetProperties(properties);
				SaveProperties();

				// 最近使ったファイル最大保存数
				if (recentFileManager != null && recentFileManager.Max != properties.RecentFileCount) {
					// Both recent lists share RecentFileCount, so a new maximum resizes and
					// redraws both menus.
					recentFileManager.Max = properties.RecentFileCount;
					BuildFileRecentFilesMenu();
					recentFileGroupManager.Max = properties.RecentFileCount;
					BuildFileGroupRecentFilesMenu();
				}

				// 現在開いているテキストエディタに対するプロパティのセット
				ApplyPropertiesToTextEditors();
			}
		}

		private void menuItemToolOption_Click(object sender, System.EventArgs e)
		{
			// オプション画面表示
			ShowOptionForm();
		}

		private void menuItemEditUndo_Click(object sender, System.EventArgs e) {
			if (IsExistActiveTabPage()) {
				GetCurrentTextEditorControl().Undo();
			}
		}

		private void menuItemEditRedo_Click(object sender, System.EventArgs e) {
			if (IsExistActiveTabPage()) {
				GetCurrentTextEditorControl().Redo();
			}
		}

		private void menuItemWindowSplit_Click(object sender, System.EventArgs e) {
			if (IsExistActiveTabPage()) {
				GetCurrentTextEditorControl().Split();
			}
		}

		/// <summary>
		/// Both checks are kept: either a selected index of -1 or a null SelectedTab means there is
		/// no active page, as after the constructor clears the selection.
		/// </summary>
		private bool IsExistActiveTabPage() {
			if (tabControl.SelectedIndex == -1 || GetCurrentTabPage() == null) {
				return false;
			}
			return true;
		}

		private TabPage GetCurrentTabPage() {
			return tabControl.SelectedTab;
		}

		/// <summary>
		/// Returns null when no page is active; callers that go straight to the editor's members
		/// rely on their menus being disabled while no tab exists.
		/// </summary>
		private TextEditorControl GetCurrentTextEditorControl() {
			if (!IsExistActiveTabPage()) {
				return null;
			}
			return GetTextEditorControlFromTabPage(GetCurrentTabPage());
		}

		/// <summary>
		/// Layout is suspended while several files open, so the tab strip is laid out once at the
		/// end.
		/// </summary>
		private void OpenFile(string[] filenames) {
			tabControl.SuspendLayout();
			foreach (string filename in filenames) {
				OpenFile(filename);
			}
			tabControl.ResumeLayout();
		}

		/// <summary>
		/// Handlers are attached to the editor's ActiveTextAreaControl at creation time. The caret
		/// position and insert-mode panels are filled at once, since the caret events only fire on
		/// later changes.
		/// </summary>
		private void InitTextEditor(TextEditorControl textEditor) {
			// ファイル編集中に表示されるコンテキストメニューを登録
			textEditor.ContextMenu = textEditorContextMenu;

			// ドラッグアンドドロップをサポートする
			textEditor.ActiveTextAreaControl.TextArea.DragEnter += new DragEventHandler(this.OnDragEnter);
			textEditor.ActiveTextAreaControl.TextArea.DragDrop += new DragEventHandler(this.OnDragDrop);

			// カーソルの移動に反応するコールバックメソッドを登録
			textEditor.ActiveTextAreaControl.Caret.PositionChanged += new EventHandler(textEditor_PositionChanged);
			textEditor.ActiveTextAreaControl.Caret.CaretModeChanged += new EventHandler(textEditor_CaretModeChanged);

			// キーが押されたときに反応するコールバックメソッドを登録
			textEditor.ActiveTextAreaControl.TextArea.KeyDown += new KeyEventHandler(textArea_KeyDown);

			// 編集されたときに反応するコールバックメソッドを登録
			textEditor.Document.DocumentChanged += new DocumentEventHandler(textEditor_DocumentChanged);

			// ステータスバーのセットを強制的に呼ぶ
			SetCaretPosition(textEditor);
			SetCaretMode(textEditor);

			// プロパティをテキストエディタにセット
			ApplyPropertiesToTextEditor(textEditor);
		}

		/// <summary>
		/// Example: "notes.xml.gz" yields ".xml". A ".svgz" name has no ".gz" suffix, so ".svgz" is
		/// returned unchanged.
		/// </summary>
		private static string GetExtWithoutGZipExt(string filename) {
			if (Path.GetExtension(filename) == ".gz") {
				filename = filename.Substring(0, filename.Length-".gz".Length);
				return Path.GetExtension(filename);
			}
			else {
				return Path.GetExtension(filename);
			}
		}

		/// <summary>
		/// Example: "notes.xml.gz" becomes "notes.xml"; any other name is returned as given,
		/// ".svgz" included.
		/// </summary>
		private static string GetFilenameWithoutGZipExt(string filename) {
			if (Path.GetExtension(filename) == ".gz") {
				return filename.Substring(0, filename.Length-".gz".Length);
			}
			else {
				return filename;
			}
		}

		/// <summary>
		/// Only the last extension is checked, so "a.gz" and "b.svgz" count as gzip but "c.gz.txt"
		/// does not.
		/// </summary>
		private static bool IsGZipFile(string filename) {
			bool isGZipFile = false;
			switch (Path.GetExtension(filename)) {
				case ".gz":
				case ".svgz":
					isGZipFile = true;
					break;
			}
			return isGZipFile;
		}

		/// <summary>
		/// A null name marks an untitled document. A real name sets the tab text to the bare file
		/// name, adds the full path to the top of the recent list and redraws that menu. The
		/// rewritten text drops any dirty suffix, so callers set the dirty flag afterwards.
		/// </summary>
		private void UpdateFilename(TabPage tabPage, string filename) {
			if (filename == null) {
				// 新規作成のとき
				tabPage.ToolTipText = unnamedFilename;
				tabPage.Text = tabPage.ToolTipText;
			}
			else {
				tabPage.ToolTipText = filename;
				tabPage.Text = Path.GetFileName(filename);

				recentFileManager.Add(filename);
				BuildFileRecentFilesMenu();
			}

			UpdateWindowTitle();
		}

		// Activates / Deactivates the context-sensitive formatting for the current text editor
		private void SetFormattingStrategy(TextEditorControl textEditor, string ext)
		{
			// The extension is matched case-insensitively; ".VB" files also copy
			// EnableEndConstructs into the strategy's DoInsertion. An empty extension, as from a
			// mode without extensions, falls through to the default strategy.
			switch (ext.ToLower()) {
				case ".cs":
					textEditor.Document.FormattingStrategy
					  = new CSharpBinding.FormattingStrategy.CSharpFormattingStrategy();
					break;
				case ".vb":
					textEditor.Document.FormattingStrategy
					  = new VBBinding.FormattingStrategy.VBFormattingStrategy();
					((VBBinding.FormattingStrategy.VBFormattingStrategy)textEditor.Document.FormattingStrategy).DoInsertion
					  = properties.EnableEndConstructs;
					break;
				case ".cpp":
				case ".c":
				case ".hpp":
				case ".h":
					textEditor.Document.FormattingStrategy
					  = new CPPBinding.FormattingStrategy.CPPFormattingStrategy();
					break;
				case ".java":
				case ".jsl":
				case ".js":
					textEditor.Document.FormattingStrategy
					  = new JavaBinding.FormattingStrategy.JavaFormattingStrategy();
					break;
				case ".html":
				case ".htm":
				case ".aspx":
				case ".ascx":
				case ".asp":
				case ".xml":
				case ".xfrm":
				case ".svg":
				case ".svgz":
					textEditor.Document.FormattingStrategy = new XmlFormattingStrategy();
					break;
				default:
					Console.WriteLine("Not found FormattingStrategy : {0}", ext);
					textEditor.Document.FormattingStrategy = new DefaultFormattingStrategy();
					break;
			}
		}

		/// <summary>
		/// Example: for "page.html.gz" the highlighting is chosen from "page.html" and formatting
		/// from ".html". For ".svg" and ".svgz", SetHighlightingWithExt then forces XML
		/// highlighting after the file-based choice.
		/// </summary>
		private void SetHighlightingStrategyAndFormattingStrategy(TextEditorControl textEditor, string filename)
		{
			string ext;
			if (IsGZipFile(filename)) {
				ext = GetExtWithoutGZipExt(filename);
				filename = GetFilenameWithoutGZipExt(filename);
			}
			else {
				ext = Path.GetExtension(filename);
			}

			// Name/拡張子 からハイライトを設定する
			textEditor.Document.HighlightingStrategy = HighlightingStrategyFactory.CreateHighlightingStrategyForFile(filename);
			// .svg/.svgz は XML として強制的に設定する
			SetHighlightingWithExt(textEditor, ext);

			SetFormattingStrategy(textEditor, ext);
		}

		/// <summary>
		/// A null filename leaves the editor empty for a new document. Either way the page ends up
		/// clean with a refreshed title and toolbar, and BeginUpdate is always paired with the
		/// EndUpdate at the end because load errors are caught inside.
		/// </summary>
		private void OpenFileTextEditorControl(TabPage tabPage, TextEditorControl textEditor, string filename) {
			textEditor.BeginUpdate();

			try {
				if (filename != null) {
					// 読み込みのとき
					if (IsGZipFile(filename)) {
						// Gzip files are decompressed and decoded with the editor's current
						// encoding; LoadFile is not used for them, so FileName is set by hand.
						using (Stream gzipStream = new GZipInputStream(File.OpenRead(filename))) {
							using (StreamReader reader = new StreamReader(gzipStream, textEditor.Encoding))	{
								textEditor.Text = reader.ReadToEnd();
							}
						}
						textEditor.FileName = filename;
					}
					else {
						// Plain files go through the editor's own loader, which also records
						// FileName.
						textEditor.LoadFile(filename, false);
					}
					SetHighlightingStrategyAndFormattingStrategy(textEditor, filename);
				}
			}
			catch (Exception ex) {
				MessageBox.Show(ex.Message, AssemblyUtility.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// A file that failed to load leaves the tab untitled and stays out of the recent-file list.
				filename = null;
			}

			// On failure filename is null here, so the tab shows the untitled name.
			UpdateFilename(tabPage, filename);

			SetDirtyTabPage(tabPage, false);
			UpdateToolBarButtons();

			textEditor.EndUpdate();
		}

		/// <summary>
		/// Flow: a missing file is reported and nothing opens; a file already open only has its tab
		/// selected; a clean untitled selected tab is reused; otherwise a new tab is added.
		/// Example: after startup with no arguments, opening a.txt fills the untitled tab instead
		/// of adding a second one.
		/// </summary>
		private void OpenFile(string filename) {

			if (filename != null && !File.Exists(filename)) {
				MessageBox.Show("ファイルが見つかりません\r\n" + filename,
								AssemblyUtility.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			TextEditorControl textEditor;
			// Names are compared as exact strings, so the same file reached through a differently
			// written path opens in a second tab.
			if (filename != null) {
				// 変更しているファイル名かどうか
				foreach (TabPage tabPage in tabControl.TabPages) {
					textEditor = GetTextEditorControlFromTabPage(tabPage);
					if (textEditor.FileName == filename) {
						tabControl.SelectedTab = tabPage;
						return;
					}
				}

				// いま開いているファイルがから無名のときは、
				// ファイルを新たに開かずに今のファイルを使いまわす

				// 1. いまテキストエディタで開いているファイルの中身
				textEditor = GetCurrentTextEditorControl();

				// 2. 1 に対応するTabPage
				TabPage currentTabPage = GetCurrentTabPage();

				// currentTabPage is checked first because textEditor is null when no tab exists.
				if (currentTabPage != null && textEditor.FileName == null) {
					if (!IsDirtyTabPage(currentTabPage)) { // かつ編集されていないとき
						OpenFileTextEditorControl(currentTabPage, textEditor, filename);
						return;
					}
				}
			}

			// Tag must hold a bool before any dirty-flag call, since IsDirtyTabPage and
			// SetDirtyTabPage cast it directly.
			textEditor = new TextEditorControl();
			// False is stored first so that SetDirtyTabPage(false) just below sees no change and
			// returns early.
			textEditor.Tag = false; // not dirty

			TabPage newTabPage = new TabPage();
			textEditor.Dock = DockStyle.Fill;
			newTabPage.Controls.Add(textEditor);
			tabControl.TabPages.Add(newTabPage);
			tabControl.SelectedTab = newTabPage;

			SetDirtyTabPage(newTabPage, false);
			InitTextEditor(textEditor);
			OpenFileTextEditorControl(newTabPage, textEditor, filename);
		}

		/// <summary>
		/// Only ".svg" and ".svgz" are forced to XML here; any other extension keeps whatever
		/// highlighting was chosen from the file name.
		/// </summary>
		private void SetHighlightingWithExt(TextEditorControl textEditor, string ext) {
			switch (ext.ToLower()) {
				case ".svg":
				case ".svgz":
					textEditor.SetHighlighting("XML");
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// The dialog allows several files, and all are opened through the array overload.
		/// </summary>
		private void menuItemFileOpen_Click(object sender, System.EventArgs e) {
			if (OpenFileDialog.ShowDialog() == DialogResult.OK) {
				OpenFile(OpenFileDialog.FileNames);
			}
		}

		/// <summary>
		/// Relies on every tab page holding its editor as its first and only control, as OpenFile
		/// builds them.
		/// </summary>
		private static TextEditorControl GetTextEditorControlFromTabPage(TabPage tabPage) {
			return (TextEditorControl) tabPage.Controls[0];
		}

		/// <summary>
		/// Gzip targets are compressed here and written as the bytes from Encoding.GetBytes, which
		/// carry no byte-order mark; other files go through the editor's SaveFile. On any failure
		/// the method returns before the name and dirty flag change, so the tab stays dirty, which
		/// CloseFile and OnClosing check.
		/// </summary>
		private void SaveFile(TabPage tabPage, string filename) {
			TextEditorControl textEditor = GetTextEditorControlFromTabPage(tabPage);

			try {
				if (IsGZipFile(filename)) {
					if (properties.CreateBackupCopy && File.Exists(filename)) {
						try {
							// The backup copies the file on disk before it is overwritten.
							File.Copy(filename, filename + ".bak", true);
						}
						catch (Exception ex) {
							MessageBox.Show(ex.Message, AssemblyUtility.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
					// File.Create truncates an existing file, and disposing the gzip stream
					// finishes the compressed data and closes the file.
					using (Stream gzipStream = new GZipOutputStream(File.Create(filename))) {
						byte[] data = textEditor.Encoding.GetBytes(textEditor.Text);
						gzipStream.Write(data, 0, data.Length);
					}

					textEditor.FileName = filename;
				}
				else {
					textEditor.SaveFile(filename);
				}

				// Saving under a new name can change the file type, so highlighting and formatting
				// are chosen again from the new name.
				SetHighlightingStrategyAndFormattingStrategy(textEditor, filename);
			}
			catch (Exception ex) {
				MessageBox.Show(ex.Message, AssemblyUtility.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			UpdateFilename(tabPage, filename);

			SetDirtyTabPage(tabPage, false);
		}

		/// <summary>
		/// A clean tab is left alone. An untitled tab asks for a name, and cancelling that dialog
		/// leaves the tab dirty.
		/// </summary>
		private void SaveFile(TabPage tabPage) {
			TextEditorControl textEditor = GetTextEditorControlFromTabPage(tabPage);
			if (!IsDirtyTabPage(tabPage)) { // ファイルが更新されていないときは何もしない
				return;
			}

			if (textEditor.FileName != null) {
				SaveFile(tabPage, textEditor.FileName);
			}
			else {
				// FileName is null on this branch, so the dialog opens with an empty name field.
				SaveFileDialog.FileName = textEditor.FileName;
				if (SaveFileDialog.ShowDialog() == DialogResult.OK) {
					SaveFile(tabPage, SaveFileDialog.FileName);
				}
			}
		}

		private void SaveFile() {
			SaveFile(GetCurrentTabPage());
		}

		/// <summary>
		/// Closes only the selected tab, doing nothing when none exists.
		/// </summary>
		private void CloseFile() {
			if (IsExistActiveTabPage()) {
				CloseFile(GetCurrentTabPage());
			}
		}
		private void CloseFile(TabPage tabPage) {
			CloseFile(tabPage, true);
		}
		/// <summary>
		/// With remove false this only offers to save and refreshes the toolbar; reload uses that
		/// form to keep the page and editor. Answering No drops the changes when the page is
		/// removed.
		/// </summary>
		private void CloseFile(TabPage tabPage, bool remove) {
			TextEditorControl textEditor = GetTextEditorControlFromTabPage(tabPage);

			if (IsDirtyTabPage(tabPage)) {
				string message = textEditor.FileName;
				if (message == null) {
					message = unnamedFilename;
				}
				if (MessageBox.Show("'" + message + "' への変更を保存しますか？", "保存しますか？",
					MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes) {
					SaveFile(tabPage);
					// A cancelled or failed save keeps the tab and its text.
					if (IsDirtyTabPage(tabPage)) {
						return;
					}
				}
			}

			if (remove) {
				// A neighbour is selected first: Mono's TabControl leaves the next page hidden when
				// the selected one is removed.
				if (tabPage == GetCurrentTabPage() && tabControl.TabCount > 1) {
					// Example: with three tabs and the last one (index 2) selected, index 1 is
					// chosen; with the first selected, index 1 is chosen too.
					tabControl.SelectedIndex = (tabControl.SelectedIndex + 1 < tabControl.TabCount) ? tabControl.SelectedIndex + 1 : tabControl.SelectedIndex - 1;
				}
				// The editor is disposed before its page leaves the tab control.
				textEditor.Dispose();
				tabControl.TabPages.Remove(tabPage);
			}

			UpdateToolBarButtons();
		}

		private void menuItemFileClose_Click(object sender, System.EventArgs e) {
			CloseFile();
		}

		private void menuItemFileSave_Click(object sender, System.EventArgs e) {
			SaveFile();
		}

		/// <summary>
		/// Clean tabs are skipped by SaveFile, and each dirty untitled tab shows its own save
		/// dialog.
		/// </summary>
		private void menuItemFileAllSave_Click(object sender, System.EventArgs e) {
			foreach (TabPage page in tabControl.TabPages) {
				SaveFile(page);
			}
		}

		/// <summary>
		/// The .NET Framework raises the Edit menu's Popup before it acts on one of its shortcuts,
		/// and Mono does not, so 元に戻す's state is brought up to date before Ctrl+U here.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			if (keyData == (Keys)menuItemEditUndo.Shortcut) {
				menuItemEdit_Popup(menuItemEdit, EventArgs.Empty);
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Each Edit item's state is read from the selected editor each time the menu opens; with
		/// no tab, every item is disabled.
		/// </summary>
		private void menuItemEdit_Popup(object sender, System.EventArgs e) {
			if (IsExistActiveTabPage()) {
				TextEditorControl textEditor = GetCurrentTextEditorControl();
				menuItemEditUndo.Enabled = textEditor.EnableUndo;
				menuItemEditRedo.Enabled = textEditor.EnableRedo;
				menuItemEditCut.Enabled = textEditor.ActiveTextAreaControl.TextArea.ClipboardHandler.EnableCut;
				menuItemEditCopy.Enabled = textEditor.ActiveTextAreaControl.TextArea.ClipboardHandler.EnableCopy;
				menuItemEditPaste.Enabled = textEditor.ActiveTextAreaControl.TextArea.ClipboardHandler.EnablePaste;
				menuItemEditDelete.Enabled = textEditor.ActiveTextAreaControl.TextArea.ClipboardHandler.EnableDelete;
				menuItemEditSelectAll.Enabled = textEditor.ActiveTextAreaControl.TextArea.ClipboardHandler.EnableSelectAll;
				menuItemEditFormat.Enabled = true;
				menuItemEditBookmark.Enabled = true;
				menuItemEditMode.Enabled = true;
				menuItemEditFind.Enabled = true;
				menuItemEditReplace.Enabled = true;
				menuItemEditGotoLine.Enabled = true;
			}
			else {
				menuItemEditUndo.Enabled = false;
				menuItemEditRedo.Enabled = false;
				menuItemEditCut.Enabled = false;
				menuItemEditCopy.Enabled = false;
				menuItemEditPaste.Enabled = false;
				menuItemEditDelete.Enabled = false;
				menuItemEditSelectAll.Enabled = false;
				menuItemEditFormat.Enabled = false;
				menuItemEditMode.Enabled = false;
				menuItemEditBookmark.Enabled = false;
				menuItemEditFind.Enabled = false;
				menuItemEditReplace.Enabled = false;
				menuItemEditGotoLine.Enabled = false;
			}
		}

		/// <summary>
		/// Always writes, even when the tab is clean, and the dialog starts from the current file
		/// name.
		/// </summary>
		private void menuItemFileSaveWithFilename_Click(object sender, System.EventArgs e) {
			SaveFileDialog.FileName = GetCurrentTextEditorControl().FileName;
			if (SaveFileDialog.ShowDialog() == DialogResult.OK) {
				SaveFile(GetCurrentTabPage(), SaveFileDialog.FileName);
			}
		}

		private void menuItemFileNew_Click(object sender, System.EventArgs e) {
			OpenFile((string)null);
		}

		/// <summary>
		/// Reload is enabled only for a tab with a file name. The recent-file submenus and their
		/// separators are hidden while their lists are empty.
		/// </summary>
		private void menuItemFile_Popup(object sender, System.EventArgs e) {
			bool exists = IsExistActiveTabPage();
			menuItemFileClose.Enabled = exists;
			menuItemFileSave.Enabled = exists;
			menuItemFileSaveWithFilename.Enabled = exists;
			menuItemFileAllSave.Enabled = exists;
			menuItemFilePreview.Enabled = exists;
			menuItemFilePrint.Enabled = exists;
			menuItemFilePageSetting.Enabled = exists;

			if (exists && GetCurrentTextEditorControl().FileName != null) {
			    menuItemFileReopen.Enabled = true;
			}
			else {
			    menuItemFileReopen.Enabled = false;
			}

			// 最近使ったファイル・ファイルグループの表示
			menuItemFileRecentFiles.Visible = (recentFileManager.Count > 0);
			menuItemFileRecentFileSeparator.Visible = menuItemFileRecentFiles.Visible;
			menuItemFileGroupRecentFiles.Visible = (recentFileGroupManager.Count > 0);
			menuItemFileGroupRecentFileSeparator.Visible = menuItemFileGroupRecentFiles.Visible;
		}

		/// <summary>
		/// Marks the selected tab dirty, so an edit counts only once the tab shows it as modified.
		/// </summary>
		private void textEditor_DocumentChanged(object sender, DocumentEventArgs e) {
			if (IsExistActiveTabPage()) {
				SetDirtyTabPage(GetCurrentTabPage());
			}
		}

		private void menuItemEditCut_Click(object sender, System.EventArgs e) {
			if (IsExistActiveTabPage()) {
				TextEditorControl textEditor = GetCurrentTextEditorControl();
				textEditor.ActiveTextAreaControl.TextArea.ClipboardHandler.Cut(sender, e);
			}
		}

		private void menuItemEditCopy_Click(object sender, System.EventArgs e) {
			if (IsExistActiveTabPage()) {
				TextEditorControl textEditor = GetCurrentTextEditorControl();
				textEditor.ActiveTextAreaControl.TextArea.ClipboardHandler.Copy(sender, e);
			}
		}

		private void menuItemEditPaste_Click(object sender, System.EventArgs e) {
			if (IsExistActiveTabPage()) {
				TextEditorControl textEditor = GetCurrentTextEditorControl();
				textEditor.ActiveTextAreaControl.TextArea.ClipboardHandler.Paste(sender, e);
			}
		}

		private void menuItemEditDelete_Click(object sender, System.EventArgs e) {
			if (IsExistActiveTabPage()) {
				TextEditorControl textEditor = GetCurrentTextEditorControl();
				textEditor.ActiveTextAreaControl.TextArea.ClipboardHandler.Delete(sender, e);
			}
		}

		private void menuItemEditSelectAll_Click(object sender, System.EventArgs e) {
			if (IsExistActiveTabPage()) {
				TextEditorControl textEditor = GetCurrentTextEditorControl();
				textEditor.ActiveTextAreaControl.TextArea.ClipboardHandler.SelectAll(sender, e);
			}
		}

		/// <summary>
		/// Example: a tab showing "a.txt*" has a Tag of true here.
		/// </summary>
		private bool IsDirtyTabPage(TabPage tabPage) {
			TextEditorControl textEditor = GetTextEditorControlFromTabPage(tabPage);
			return (bool) textEditor.Tag;
		}
		private void SetDirtyTabPage(TabPage tabPage) {
			SetDirtyTabPage(tabPage, true);
		}
		/// <summary>
		/// Leaves at once if the flag already has that value, so the suffix is never added twice.
		/// Example: "a.txt" becomes "a.txt*" when dirty and goes back to "a.txt" when clean, and
		/// the window title follows.
		/// </summary>
		private void SetDirtyTabPage(TabPage tabPage, bool dirty) {
			TextEditorControl textEditor = GetTextEditorControlFromTabPage(tabPage);
			if (dirty == (bool) textEditor.Tag) {
				return;
			}

			textEditor.Tag = dirty;

			if (dirty) { // dirty
				if (!tabPage.Text.EndsWith(dirtyFileSuffix)) {
					tabPage.Text += dirtyFileSuffix;
				}
			}
			else { // not dirty
				if (tabPage.Text.EndsWith(dirtyFileSuffix)) {
					// Removes exactly one character, the length of dirtyFileSuffix.
					tabPage.Text = tabPage.Text.Substring(0, tabPage.Text.Length - 1);
				}
			}

			UpdateWindowTitle();
		}

		private void menuItemEditFormatIndent_Click(object sender, System.EventArgs e) {
			if (IsExistActiveTabPage()) {
				TextEditorControl textEditor = GetCurrentTextEditorControl();
				ICSharpCode.TextEditor.TextArea textArea
				  = textEditor.ActiveTextAreaControl.TextArea;
				textArea.BeginUpdate();
				if (textArea.SelectionManager.HasSomethingSelected) {
					foreach (ISelection selection in textArea.SelectionManager.SelectionCollection) {
						textEditor.Document.FormattingStrategy.IndentLines(
							textArea,
							selection.StartPosition.Y,
							selection.EndPosition.Y
						);
					}
				}
				else {
					textEditor.Document.FormattingStrategy.IndentLines(
						textArea,
						0,
						textArea.Document.TotalNumberOfLines - 1
					);
				}
				textArea.EndUpdate();

				SetDirtyTabPage(GetCurrentTabPage());
			}
		}

		/// <summary>
		/// The clicked item's position in the submenu picks the code page, so its order must match
		/// CharacterEncodings. Only the options change; open documents keep their text until
		/// reloaded. Unknown code pages are ignored without a message.
		/// </summary>
		private void menuItemEditEncode_Click(object sender, System.EventArgs e) {
			MenuItem menuItem = (MenuItem)sender;
			try {
				Encoding encoding = Encoding.GetEncoding(
					CharacterEncodings.GetCodePageByIndex(menuItemViewEncode.MenuItems.IndexOf(menuItem))
				);
				properties.Encoding = encoding;
				SetStatusBarMessage("開いているファイルを指定したエンコードで開きなおすには再読込み(Ctrl+R)を実行してください");
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// After the highlighting is switched by the item's text, the mode's first listed extension
		/// picks the formatting strategy. Example: a mode whose extensions begin with ".cs" gets C#
		/// formatting; a mode without extensions gets the default one.
		/// </summary>
		private void menuItemEditMode_Click(object sender, System.EventArgs e) {
			// エディットモード(?)変更
			MenuItem item = (MenuItem) sender;

			TextEditorControl textEditor = GetCurrentTextEditorControl();
			textEditor.SetHighlighting(item.Text);

			IHighlightingStrategy highlightingStrategy = textEditor.Document.HighlightingStrategy;
			if (highlightingStrategy.Extensions.Length > 0) {
				SetFormattingStrategy(textEditor, highlightingStrategy.Extensions[0]);
			}
			else {
				SetFormattingStrategy(textEditor, "");
			}
		}

		/// <summary>
		/// Ticks only the item whose text equals the current highlighting name; with no editor
		/// every item is unticked.
		/// </summary>
		private void menuItemEditMode_Popup(object sender, System.EventArgs e) {
			TextEditorControl textEditor = GetCurrentTextEditorControl();
			MenuItem menuItemTop = (MenuItem) sender;
			// メニュー内で現在の編集モードのチェックを付ける
			foreach (MenuItem item in  menuItemTop.MenuItems) {
				if (textEditor != null && textEditor.Document.HighlightingStrategy.Name == item.Text) {
					item.Checked = true;
				}
				else {
					item.Checked = false;
				}
			}
		}


		private void OnDragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                //ファイルがドラッグされているとき、カーソル表示を変更する
                e.Effect = DragDropEffects.All;
            } else {
                e.Effect = DragDropEffects.None;
            }
		}

		/// <summary>
		/// Every dropped path is opened, each going through OpenFile's checks for missing or
		/// already open files.
		/// </summary>
		private void OnDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
            string[] fileName = (string[]) e.Data.GetData("FileDrop");
            OpenFile(fileName);
		}

		private void menuItemEditFormatToComment_Click(object sender, System.EventArgs e)
		{
			// 選択範囲をコメント化
			ExecuteAction(new ICSharpCode.TextEditor.Actions.ToggleComment());
		}

		private void CloseAllFile()
		{
            // 編集内容をすべて保存してクローズ
			// A copy is walked: under Mono the live collection skips pages removed while it is walked.
			foreach (TabPage page in new ArrayList(tabControl.TabPages)) {
				CloseFile(page);
			}

		}

		private void menuItemWindowCloseAllDocument_Click(object sender, System.EventArgs e)
		{
			CloseAllFile();
		}

		private void menuItemWindow_Popup(object sender, System.EventArgs e)
		{
			bool exists = IsExistActiveTabPage();
			menuItemWindowCloseAllDocument.Enabled = exists;
			menuItemWindowSplit.Enabled = exists;
		}

		private void tabControlMenuItemClose_Click(object sender, System.EventArgs e)
		{
			CloseFile();
		}

		/// <summary>
		/// Only a right click selects a tab, so the context menu's actions apply to the tab under
		/// the pointer. A click outside every tab rectangle leaves the selection unchanged.
		/// </summary>
		private void tabControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right) {
				// 右クリックされたターゲットのTabPageを選択状態にしてからコンテキストメニュー表示
				Point mousePoint = new Point(e.X, e.Y);
				for (int i=0; i<tabControl.TabCount; i++) {
					Rectangle rectangle = tabControl.GetTabRect(i);
					if (rectangle.Contains(mousePoint)) {
						tabControl.SelectedIndex = i;
						return;
					}
				}
			}
		}

		private void menuItemFileReopen_Click(object sender, System.EventArgs e) {
			TextEditorControl textEditor = GetCurrentTextEditorControl();

			if (!File.Exists(textEditor.FileName)) {
				MessageBox.Show("ファイルが見つかりません", AssemblyUtility.ApplicationName,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// ファイルを再読込
			CloseFile(GetCurrentTabPage(), false);
			// The editor is reloaded in place from the same FileName, using the current encoding,
			// and the page is then marked clean.
			try {
                OpenFileTextEditorControl(GetCurrentTabPage(), textEditor, textEditor.FileName);
				SetDirtyTabPage(GetCurrentTabPage(), false);
			}
			catch (Exception ex) {
				MessageBox.Show(ex.Message, AssemblyUtility.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Toolbar enablement depends only on whether a tab is active; the two toggle buttons
		/// mirror the saved options whether or not any tab is open.
		/// </summary>
		private void UpdateToolBarButtons() {
			bool enabled = IsExistActiveTabPage();
			toolBarButtonSave.Enabled = enabled;
			toolBarButtonCut.Enabled = enabled;
			toolBarButtonCopy.Enabled = enabled;
			toolBarButtonPaste.Enabled = enabled;
			toolBarButtonUndo.Enabled = enabled;
			toolBarButtonRedo.Enabled = enabled;
			toolBarButtonPreview.Enabled = enabled;
			toolBarButtonPrint.Enabled = enabled;
			toolBarButtonBookmarkInsertRemove.Enabled = enabled;
			toolBarButtonBookmarkForward.Enabled = enabled;
			toolBarButtonBookmarkBackward.Enabled = enabled;
			toolBarButtonBookmarkAllRemove.Enabled = enabled;
			toolBarButtonShowTabs.Pushed = properties.ShowTabs;
			toolBarButtonShowSpaces.Pushed = properties.ShowSpaces;
		}

		/// <summary>
		/// Values are the buttons' positions in the toolbar, separators included, in the order the
		/// designer adds them; toolBar_ButtonClick casts a button's index to this type, so both
		/// lists must stay in step.
		/// </summary>
		private enum ToolBarButtons {
			New = 0,
			Open,
			Save,
			Separator1,
			Cut,
			Copy,
			Paste,
			Separator2,
			Undo,
			Redo,
			Separator3,
			Preview,
			Print,
			Separator4,
			BookmarkInsertRemove,
			BookmarkForward,
			BookmarkBackward,
			BookmarkAllRemove,
			Separator5,
			ShowSpace,
			ShowTab,
		}
		/// <summary>
		/// Each button runs the matching menu handler with a null sender; separators and unknown
		/// indexes fall to default and do nothing.
		/// </summary>
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch ((ToolBarButtons)toolBar.Buttons.IndexOf(e.Button)) {
				case ToolBarButtons.New:
					menuItemFileNew_Click(null, e);
					break;
				case ToolBarButtons.Open:
					menuItemFileOpen_Click(null, e);
					break;
				case ToolBarButtons.Save:
					menuItemFileSave_Click(null, e);
					break;
				case ToolBarButtons.Cut:
					menuItemEditCut_Click(null, e);
					break;
				case ToolBarButtons.Copy:
					menuItemEditCopy_Click(null, e);
					break;
				case ToolBarButtons.Paste:
					menuItemEditPaste_Click(null, e);
					break;
				case ToolBarButtons.Undo:
					menuItemEditUndo_Click(null, e);
					break;
				case ToolBarButtons.Redo:
					menuItemEditRedo_Click(null, e);
					break;
				case ToolBarButtons.Preview:
					menuItemFilePreview_Click(null, e);
					break;
				case ToolBarButtons.Print:
					menuItemFilePrint_Click(null, e);
					break;
				case ToolBarButtons.BookmarkInsertRemove:
					menuItemEditBookmarkInsertRemove_Click(null, e);
					break;
				case ToolBarButtons.BookmarkForward:
					menuItemEditBookmarkForward_Click(null, e);
					break;
				case ToolBarButtons.BookmarkBackward:
					menuItemEditBookmarkBackward_Click(null, e);
					break;
				case ToolBarButtons.BookmarkAllRemove:
					menuItemEditBookmarkAllRemove_Click(null, e);
					break;
				case ToolBarButtons.ShowSpace:
					menuItemViewSpaces_Click(null, e);
					break;
				case ToolBarButtons.ShowTab:
					menuItemViewTabs_Click(null, e);
					break;
				default:
					break;
			}
			// Mono's ToolBar takes the focus on a click; the text gets it back.
			if (IsExistActiveTabPage()) {
				GetCurrentTextEditorControl().ActiveTextAreaControl.TextArea.Focus();
			}
		}

		/// <summary>
		/// Page settings are stored on the selected editor's PrintDocument, which preview and print
		/// then use.
		/// </summary>
		private void menuItemFilePageSetting_Click(object sender, System.EventArgs e) {
			PageSetupDialog dlg = new PageSetupDialog();
			dlg.Document = GetCurrentTextEditorControl().PrintDocument;
			dlg.EnableMetric = true;
			dlg.ShowDialog();
		}

		private void menuItemFilePreview_Click(object sender, System.EventArgs e) {
			PrintPreviewDialog dlg = new PrintPreviewDialog();
			TextEditorControl textEditor = GetCurrentTextEditorControl();
			dlg.Document = textEditor.PrintDocument;
			dlg.ShowDialog();
		}

		private void menuItemFilePrint_Click(object sender, System.EventArgs e) {
			PrintDialog dlg = new PrintDialog();
			TextEditorControl textEditor = GetCurrentTextEditorControl();
			dlg.Document = textEditor.PrintDocument;
			if (dlg.ShowDialog() == DialogResult.OK) {
				textEditor.PrintDocument.Print();
			}
		}

		/// <summary>
		/// The status panel shows the visual column, which expands tabs, alongside the caret's
		/// character column. With no editor the panel is emptied.
		/// </summary>
		private void SetCaretPosition(TextEditorControl textEditor)
		{
			if (textEditor != null) {
				Caret caret = textEditor.ActiveTextAreaControl.Caret;
				SetCaretPosition(textEditor.ActiveTextAreaControl.TextArea.TextView.GetVisualColumn(caret.Line, caret.Column), caret.Line, caret.Column);
			} else {
				statusBarPanelPosition.Text = string.Empty;
			}
		}
		private void SetCaretPosition(int x, int y, int charOffset)
		{
			statusBarPanelPosition.Text = String.Format("{0}行 {1}列 {2}文字", y + 1, x + 1, charOffset + 1);
		}

		private void textEditor_PositionChanged(object sender, System.EventArgs e) {
			TextEditorControl textEditor = GetCurrentTextEditorControl();
			SetCaretPosition(textEditor);
		}

		private void SetCaretMode(TextEditorControl textEditor)
		{
			SetCaretMode(textEditor.ActiveTextAreaControl.Caret.CaretMode);
		}
		private void SetCaretMode(CaretMode caretMode)
		{
			if (caretMode == CaretMode.InsertMode) {
				statusBarPanelInsertMode.Text = "挿入";
			} else {
				statusBarPanelInsertMode.Text = "上書";
			}
		}
		private void textEditor_CaretModeChanged(object sender, System.EventArgs e)
		{
			TextEditorControl textEditor = GetCurrentTextEditorControl();
			SetCaretMode(textEditor);
		}

		/// <summary>
		/// Toggles the bookmark on the caret line, then redraws only that line so the marker
		/// appears.
		/// </summary>
		private void menuItemEditBookmarkInsertRemove_Click(object sender, System.EventArgs e) {
			TextEditorControl textEditor = GetCurrentTextEditorControl();
			ICSharpCode.TextEditor.TextArea textArea = textEditor.ActiveTextAreaControl.TextArea;
			
            textArea.Document.BookmarkManager.ToggleMarkAt(textArea.Caret.Line);
			textArea.Document.RequestUpdate(new TextAreaUpdate(TextAreaUpdateType.SingleLine, textArea.Caret.Line));
			textArea.Document.CommitUpdate();
		}

		/// <summary>
		/// GetNextMark's result is used only if it is a valid line index; otherwise the caret stays
		/// put. The selection is cleared in both cases.
		/// </summary>
		private void menuItemEditBookmarkBackward_Click(object sender, System.EventArgs e) {
			// Backwardは前方に移動
			TextEditorControl textEditor = GetCurrentTextEditorControl();
			ICSharpCode.TextEditor.TextArea textArea = textEditor.ActiveTextAreaControl.TextArea;

			// 前方で現在行にはまらない行位置と取得
			int nextBookmarkLine = textArea.Document.BookmarkManager.GetNextMark(textArea.Caret.Line);
			if (nextBookmarkLine >= 0 && nextBookmarkLine < textArea.Document.TotalNumberOfLines) {
				textArea.Caret.Line = nextBookmarkLine;
			}
			textArea.SelectionManager.ClearSelection();
		}

		/// <summary>
		/// Clears every bookmark of the selected document and redraws the whole text area, since
		/// the markers can be on any line.
		/// </summary>
		private void menuItemEditBookmarkAllRemove_Click(object sender, System.EventArgs e) {
			TextEditorControl textEditor = GetCurrentTextEditorControl();
			ICSharpCode.TextEditor.TextArea textArea = textEditor.ActiveTextAreaControl.TextArea;
			
            textArea.Document.BookmarkManager.Clear();
			textArea.Document.RequestUpdate(new TextAreaUpdate(TextAreaUpdateType.WholeTextArea));
			textArea.Document.CommitUpdate();
		}

		private void menuItemHelpWebSD_Click(object sender, System.EventArgs e) {
			System.Diagnostics.Process.Start("http://icsharpcode.net/OpenSource/SD/");
		}

		private void menuItemHelpWebSELTALIA_Click(object sender, System.EventArgs e) {
			System.Diagnostics.Process.Start("http://www.editor-community.example/");
		}

		private void menuItemHelpWebGalsaVia_Click(object sender, System.EventArgs e) {
			System.Diagnostics.Process.Start(AssemblyUtility.ProductURL);
		}

		private void menuItemHelpWebGPL2_Click(object sender, System.EventArgs e) {
			System.Diagnostics.Process.Start("http://www.gnu.org/licenses/gpl.txt");
		}

		/// <summary>
		/// Example: 10 points becomes 12 here, and 縮小 turns 12 back into 10. Only the selected
		/// editor's font changes.
		/// </summary>
		private void menuItemViewZoomIn_Click(object sender, System.EventArgs e) {
			TextEditorControl textEditor = GetCurrentTextEditorControl();
			// Each step scales the current size; 縮小 divides by the same factor, so in then out
			// gives the original.
			textEditor.Font = new Font(textEditor.Font.Name, textEditor.Font.SizeInPoints * 1.2f);
		}

		private void menuItemViewZoomOut_Click(object sender, System.EventArgs e) {
			TextEditorControl textEditor = GetCurrentTextEditorControl();
			textEditor.Font = new Font(textEditor.Font.Name, textEditor.Font.SizeInPoints / 1.2f);
		}

		/// <summary>
		/// Resets the zoom by reading the option file again and reapplying it to every editor, so
		/// any other unsaved option changes are replaced as well.
		/// </summary>
		private void menuItemViewZoomDefault_Click(object sender, System.EventArgs e) {
			properties.Load(ConfigFilename);
			ApplyPropertiesToTextEditors();
		}

		/// <summary>
		/// The checked states are read from the live status bar, toolbar and options each time the
		/// menu opens.
		/// </summary>
		private void menuItemView_Popup(object sender, System.EventArgs e) {
			bool exists = IsExistActiveTabPage();
			menuItemViewZoomIn.Enabled = exists;
			menuItemViewZoomOut.Enabled = exists;
			menuItemViewZoomDefault.Enabled = exists;
			menuItemViewEncode.Enabled = exists;

			menuItemViewStatusBar.Checked = statusBar.Visible;
			menuItemViewToolBar.Checked = toolBar.Visible;

			menuItemViewSpaces.Checked = properties.ShowSpaces;
			menuItemViewTabs.Checked = properties.ShowTabs;
		}

		/// <summary>
		/// GetPrevMark's result is used only when it is a valid line index; the selection is
		/// cleared either way.
		/// </summary>
		private void menuItemEditBookmarkForward_Click(object sender, System.EventArgs e) {
			// Forwardは後方に移動
			TextEditorControl textEditor = GetCurrentTextEditorControl();
			ICSharpCode.TextEditor.TextArea textArea = textEditor.ActiveTextAreaControl.TextArea;

			int prevBookmarkLine = textArea.Document.BookmarkManager.GetPrevMark(textArea.Caret.Line);
			if (prevBookmarkLine >= 0 && prevBookmarkLine < textArea.Document.TotalNumberOfLines) {
				textArea.Caret.Line = prevBookmarkLine;
			}
			textArea.SelectionManager.ClearSelection();
		}

		/// <summary>
		/// Restarting the timer gives each new message a full interval before the ready text
		/// returns, even if an earlier message was still showing.
		/// </summary>
		private void SetStatusBarMessage(string message)
		{
			statusBarMessageTimer.Enabled = false;
			statusBarPanelMessage.Text = message;
			statusBarMessageTimer.Enabled = true;
		}

		/// <summary>
		/// The timer is one-shot in effect: it restores "レディ" once and disables itself.
		/// </summary>
		private void statusBarMessageTimer_Tick(object sender, System.EventArgs e) {
			statusBarPanelMessage.Text = "レディ";
			statusBarMessageTimer.Enabled = false;
		}

		private void menuItemViewToolBar_Click(object sender, System.EventArgs e) {
			toolBar.Visible = !toolBar.Visible;
		}

		private void menuItemViewStatusBar_Click(object sender, System.EventArgs e) {
			statusBar.Visible = !statusBar.Visible;
		}

		/// <summary>
		/// Tabs are handled from a snapshot and each is removed from the control once dealt with,
		/// so the loop is not walking the live collection it changes. Cancel puts every page from
		/// the snapshot back in its old order and stops the close.
		/// </summary>
		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e) {
			ArrayList tabPages = new ArrayList(tabControl.TabPages.Count);
			for (int i=0; i<tabControl.TabPages.Count; i++) {
				tabPages.Add(tabControl.TabPages[i]);
			}

			TextEditorControl textEditor = null;
			foreach (TabPage tabPage in tabPages) {
				textEditor = GetTextEditorControlFromTabPage(tabPage);
                string message = textEditor.FileName;
				if (message == null) {
					message = unnamedFilename;
				}
				if (IsDirtyTabPage(tabPage)) {
					// The dirty tab is selected first so the prompt shows it, and so that the
					// parameterless SaveFile below saves this tab.
					tabControl.SelectedTab = tabPage;
					switch (MessageBox.Show("'" + message + "' への変更を保存しますか？", "保存しますか？",
						MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information)) {
						case DialogResult.Cancel:
							// 閉じる処理をキャンセル
							tabControl.SuspendLayout();
							// Pages removed earlier in the loop are restored too, not just the
							// remaining ones.
							tabControl.TabPages.Clear();
							for (int i=0; i<tabPages.Count; i++) {
								tabControl.TabPages.Add((TabPage) tabPages[i]);
							}
							tabControl.SelectedTab = tabPage;
							tabControl.ResumeLayout();

							SetCaretMode(textEditor);
							UpdateWindowTitle();
							textEditor.Focus();
							e.Cancel = true;
							return;
						case DialogResult.Yes:
							SaveFile();
							// A cancelled or failed save cancels the close, as Cancel does.
							if (IsDirtyTabPage(tabPage)) {
								goto case DialogResult.Cancel;
							}
							break;
					}
				}
				// Removed whether it was clean, saved or dropped; only a cancel puts pages back.
				tabControl.TabPages.Remove(tabPage);
			}

            // 終了処理
			SaveWindowState();
			// Reached only when no dirty tab cancelled the close; the recent lists are written
			// after the window state.
			recentFileManager.Save(RecentFileListFilename);
			recentFileGroupManager.Save(RecentFileGroupListFilename);
		}


		/// <summary>
		/// Takes a 1-based line, clamps it to the document, then selects that line's text. Example:
		/// in a 5-line document, 0 selects the first line and 9 selects the fifth.
		/// </summary>
		private void SelectLine(TextEditorControl textEditor, int line) {
			// 行範囲チェック
			line = Math.Min(textEditor.Document.TotalNumberOfLines, Math.Max(1, line)) - 1;

			// 行へ移動
			if (line >= textEditor.Document.LineSegmentCollection.Count) {
				SetSelection(textEditor,
							 new Point(textEditor.ActiveTextAreaControl.Caret.Column, line),
							 new Point(textEditor.ActiveTextAreaControl.Caret.Column, line));
			}
			else {
				// The selection runs from column 0 to the line's length, so the line ending is
				// left out.
				LineSegment lineSegment = (LineSegment) textEditor.Document.LineSegmentCollection[line];
				SetSelection(textEditor, new Point(0, line), new Point(lineSegment.Length, line));
			}
		}

		/// <summary>
		/// The dialog's line number goes through SelectLine's clamping before anything is selected.
		/// </summary>
		private void GotoLine() {
			GotoLineForm dlg = new GotoLineForm();

			if(dlg.ShowDialog() == DialogResult.OK) {
				TextEditorControl textEditor = GetCurrentTextEditorControl();
				SelectLine(textEditor, dlg.LineNumber);
			}
		}

		/// <summary>
		/// Unlike SelectLine, no clamping is done here: the 1-based number is only shifted down by
		/// one.
		/// </summary>
		private void GotoLine(TextEditorControl textEditor, int lineNum) {
			textEditor.ActiveTextAreaControl.Caret.Line = lineNum - 1;
			textEditor.ActiveTextAreaControl.ScrollToCaret();
			SetCaretPosition(textEditor);
		}

		/// <summary>
		/// Both numbers are 1-based; the compile-error window passes them in this form.
		/// </summary>
		private void GotoPos(TextEditorControl textEditor, int lineNum, int columnNum) {
			textEditor.ActiveTextAreaControl.Caret.Line = lineNum - 1;
			textEditor.ActiveTextAreaControl.Caret.Column = columnNum - 1;
			textEditor.ActiveTextAreaControl.ScrollToCaret();
			SetCaretPosition(textEditor);
		}

		private void menuItemEditGotoLine_Click(object sender, System.EventArgs e) {
			GotoLine();
		}

		/// <summary>
		/// A second request only raises the existing window, whose FindNext event and Closed
		/// handler were wired when it was created.
		/// </summary>
		private void menuItemEditFind_Click(object sender, System.EventArgs e) {
			if (findForm == null) {
				findForm = new FindForm();
				findForm.Owner = this;
				findForm.FindNext += new FindNextEventHandler(findForm_FindNext);
				findForm.Closed += new EventHandler(findForm_Closed);
				findForm.Show();
			}
			else {
				findForm.BringToFront();
			}		
		}

		private void findForm_FindNext(object sender) {
			FindForm findForm = (FindForm)sender;
			FindNext(findForm.Regex, findForm.uppperRadioButton.Checked);
		}

		/// <summary>
		/// Like the find window, one instance is kept and its replace buttons are wired to this
		/// form's handlers when it is created.
		/// </summary>
		private void menuItemEditReplace_Click(object sender, System.EventArgs e) {
			if (replaceForm == null) {
				replaceForm = new ReplaceForm();
				replaceForm.Owner = this;
				replaceForm.FindNext += new FindNextEventHandler(replaceForm_FindNext);
				replaceForm.replaceButton.Click += new EventHandler(replaceFormReplaceButton_Click);
				replaceForm.replaceAllButton.Click += new EventHandler(replaceFormReplaceAllButton_Click);
				replaceForm.Closed += new EventHandler(replaceForm_Closed);
				replaceForm.Show();
			}
			else {
				replaceForm.BringToFront();
			}		
		}

		private void findForm_Closed(object sender, System.EventArgs e)	{
			findForm = null;
		}
			
		private void replaceForm_FindNext(object sender) {
			ReplaceForm replaceForm = (ReplaceForm)sender;
			FindNext(replaceForm.Regex, replaceForm.uppperRadioButton.Checked);
		}

		private void replaceForm_Closed(object sender, System.EventArgs e) {
			replaceForm = null;
		}

		/// <summary>
		/// UIを通じて正規表現のチェックが既に済んでる前提
		/// </summary>
		/// <param name="regex"></param>
		/// <param name="upper"></param>
		private void FindNext(Regex regex, bool upper) {
			// Saved before the editor check, so F3 can repeat it later even if no tab was open
			// now.
			lastRegex = regex;

			TextEditorControl textEditor = GetCurrentTextEditorControl();
			// With every tab closed there is nothing to search.
			if (textEditor == null) {
				return;
			}
			// The caret position is turned into a text offset, and every match in the whole text
			// is computed to search around it.
			int startOffset = textEditor.Document.PositionToOffset(new Point(textEditor.ActiveTextAreaControl.Caret.Column, textEditor.ActiveTextAreaControl.Caret.Line));

			Match match = null;
			MatchCollection matchs = regex.Matches(textEditor.Text);
			// Example with matches at offsets 3, 10 and 20 and the caret at 10: upward picks 3,
			// the last match before the caret. With the caret at 2 there is none, so it wraps to
			// the last match, 20.
			if (upper) {
				for (int i=matchs.Count-1; i >= 0; i--) {
					if (matchs[i].Index < startOffset) {
						match = matchs[i];
						break;
					}
				}
				if (match == null) {
					for (int i=matchs.Count-1; i >= 0; i--) {
						// Matches at the very end of the text, such as an empty match, are not
						// used for the wrap.
						if (matchs[i].Index < textEditor.Text.Length) {
							match = matchs[i];
							break;
						}
					}
				}
			}
			else {
				if (textEditor.ActiveTextAreaControl.TextArea.SelectionManager.IsSelected(startOffset)) {
					// 選択されていたら文字列が同じなのでもうひとつ後ろにずらす
					startOffset++;
				}

				// Example with matches at 3, 10 and 20: if the caret is at 10 and that spot is
				// selected, the start moves to 11 and 20 is chosen. Without the selection 10
				// itself is found again.
				for (int i=0; i < matchs.Count; i++) {
					if (matchs[i].Index >= startOffset) {
						match = matchs[i];
						break;
					}
				}
				// Wraps to the first match when nothing lies at or after the start offset.
				if (match == null && matchs.Count > 0) {
					match = matchs[0];
				}
			}

			if (match != null && match.Success) {
				SetSelection(textEditor, textEditor.Document.OffsetToPosition(match.Index),
					textEditor.Document.OffsetToPosition(match.Index + match.Length));
			}
		}

		/// <summary>
		/// Replace only replaces when the match begins exactly at the caret and that spot is
		/// selected, i.e. the match found by the last search, and then selects the next match.
		/// Otherwise it just selects the next match, so the first press finds and the second
		/// replaces.
		/// </summary>
		private void Replace(Regex regex, string replaceString, bool upper) {
			// Uses the same match choice as FindNext, except that a match starting at the caret
			// itself counts in both directions.
			lastRegex = regex;
			TextEditorControl textEditor = GetCurrentTextEditorControl();
			if (textEditor == null) {
				return;
			}
			int currentLine = textEditor.ActiveTextAreaControl.Caret.Line;
			int currentColumn = textEditor.ActiveTextAreaControl.Caret.Column;
			int offset = textEditor.Document.PositionToOffset(new Point(currentColumn, currentLine));

			Match match = null;
			MatchCollection matchs = regex.Matches(textEditor.Text);
			if (upper) {
				for (int i=matchs.Count-1; i >= 0; i--) {
					// Example: with matches at 3 and 10 and the caret at 10, upward picks 10, so a
					// selected match at the caret can be replaced.
					if (matchs[i].Index <= offset) {
						match = matchs[i];
						break;
					}
				}
				if (match == null) {
					for (int i=matchs.Count-1; i >= 0; i--) {
						if (matchs[i].Index < textEditor.Text.Length) {
							match = matchs[i];
							break;
						}
					}
				}
			}
			else {
				for (int i=0; i < matchs.Count; i++) {
					if (matchs[i].Index >= offset) {
						match = matchs[i];
						break;
					}
				}
				if (match == null && matchs.Count > 0) {
					match = matchs[0];
				}
			}

			// Example: after a search has selected the match at the caret, the first branch
			// replaces it; if the caret sits elsewhere, the second branch only selects the chosen
			// match.
			if (match != null && match.Success) {
				Point matchPoint = textEditor.Document.OffsetToPosition(match.Index);
				if (matchPoint.Y == currentLine && matchPoint.X == currentColumn
						&& textEditor.ActiveTextAreaControl.TextArea.SelectionManager.IsSelected(offset)) {
					// replaceString is inserted as it stands; the match's length is removed from
					// the caret offset, which equals match.Index here.
					textEditor.Document.Replace(offset, match.Length, replaceString);

					SetDirtyTabPage(GetCurrentTabPage());

					// The next match is searched from past the inserted text, or from before it
					// upward, so the inserted text is not matched again.
					Point nextPoint = textEditor.Document.OffsetToPosition(upper ? offset : offset + replaceString.Length);
					SetSelection(textEditor, nextPoint, nextPoint);
					FindNext(regex, upper);
				}
				else {
					SetSelection(textEditor, matchPoint,
						textEditor.Document.OffsetToPosition(match.Index + match.Length));
				}
			}
		}

		/// <summary>
		/// Rewrites the whole text at once with Regex.Replace, so "$1" and similar group references
		/// in replaceText are expanded, unlike in Replace. Selections are cleared first so none
		/// points past the new text.
		/// </summary>
		private void ReplaceAll(Regex regex, string replaceText) {
			TextEditorControl textEditor = GetCurrentTextEditorControl();
			if (textEditor == null) {
				return;
			}
			textEditor.ActiveTextAreaControl.TextArea.BeginUpdate();
			textEditor.ActiveTextAreaControl.TextArea.SelectionManager.SelectionCollection.Clear();
			textEditor.Text = regex.Replace(textEditor.Text, replaceText);
			textEditor.ActiveTextAreaControl.TextArea.EndUpdate();
		}

		/// <summary>
		/// The caret moves to the start point and is scrolled into view before the range is
		/// selected, so the selection is visible.
		/// </summary>
		private void SetSelection(TextEditorControl textEditor, Point startPoint, Point endPoint) {
			textEditor.ActiveTextAreaControl.Caret.Line = startPoint.Y;
			textEditor.ActiveTextAreaControl.Caret.Column = startPoint.X;
			textEditor.ActiveTextAreaControl.ScrollToCaret();
			textEditor.ActiveTextAreaControl.TextArea.SelectionManager.SetSelection(
				new ICSharpCode.TextEditor.Document.DefaultSelection(
					textEditor.Document, startPoint, endPoint
				)
			);
		}

		private void replaceFormReplaceButton_Click(object sender, System.EventArgs e) {
			ReplaceForm replaceForm = (ReplaceForm)((Button)sender).FindForm();
			Replace(replaceForm.Regex, replaceForm.replaceStringTextBox.Text, replaceForm.uppperRadioButton.Checked);
		}

		private void replaceFormReplaceAllButton_Click(object sender, System.EventArgs e) {
			ReplaceForm replaceForm = (ReplaceForm)((Button)sender).FindForm();
			ReplaceAll(replaceForm.Regex, replaceForm.replaceStringTextBox.Text);
		}

		private void menuItemEditFormatRlWs_Click(object sender, System.EventArgs e) {
			ExecuteAction(new ICSharpCode.TextEditor.Actions.RemoveLeadingWS());
		}

		private void menuItemEditFormatRtWs_Click(object sender, System.EventArgs e) {
			ExecuteAction(new ICSharpCode.TextEditor.Actions.RemoveTrailingWS());
		}

		private void menuItemEditFormatUpperCase_Click(object sender, System.EventArgs e) {
			ExecuteAction(new ICSharpCode.TextEditor.Actions.ToUpperCase());
		}

		private void menuItemEditFormatLowerCase_Click(object sender, System.EventArgs e) {
			ExecuteAction(new ICSharpCode.TextEditor.Actions.ToLowerCase());
		}

		private void menuItemEditFormatTab2Space_Click(object sender, System.EventArgs e) {
			ExecuteAction(new ICSharpCode.TextEditor.Actions.ConvertTabsToSpaces());
		}

		private void menuItemEditFormatSpace2Tab_Click(object sender, System.EventArgs e) {
			ExecuteAction(new ICSharpCode.TextEditor.Actions.ConvertSpacesToTabs());
		}

		private void menuItemEditFormatLdTab2Space_Click(object sender, System.EventArgs e) {
			ExecuteAction(new ICSharpCode.TextEditor.Actions.ConvertLeadingTabsToSpaces());
		}

		private void menuItemEditFormatLdSpace2Tab_Click(object sender, System.EventArgs e) {
			ExecuteAction(new ICSharpCode.TextEditor.Actions.ConvertLeadingSpacesToTabs());
		}

		private void menuItemEditFormatInvertCaseAction_Click(object sender, System.EventArgs e) {
			ExecuteAction(new ICSharpCode.TextEditor.Actions.InvertCaseAction());
		}

		/// <summary>
		/// Runs a text-editor action on the selected text area and marks the tab dirty whether or
		/// not the action changed anything.
		/// </summary>
		private void ExecuteAction(IEditAction action) {
			TextEditorControl textEditor = GetCurrentTextEditorControl();
			ICSharpCode.TextEditor.TextArea textArea = textEditor.ActiveTextAreaControl.TextArea;
			action.Execute(textArea);
			SetDirtyTabPage(GetCurrentTabPage());
		}

		private void menuItemHelpTipsOfDay_Click(object sender, System.EventArgs e) {
			ShowStartupMessage();
		}

		/// <summary>
		/// Example: a selected tab showing "a.txt*" gives the title "a.txt* - " followed by the
		/// application name. A tab with empty text leaves the title unchanged.
		/// </summary>
		private void UpdateWindowTitle() {
			if (IsExistActiveTabPage()) {
				if (tabControl.SelectedTab.Text.Length > 0) {
					Text = tabControl.SelectedTab.Text + " - " + AssemblyUtility.ApplicationName;
				}
			}
			else {
				Text = AssemblyUtility.ApplicationName;
			}
		}

		/// <summary>
		/// Called on every change of selected tab, so the title and caret panel follow the visible
		/// document.
		/// </summary>
		private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e) {
			UpdateWindowTitle();
			if (IsExistActiveTabPage()) {
				SetCaretPosition(GetCurrentTextEditorControl());
			}
		}

		/// <summary>
		/// F3 repeats the last search downward and Shift+F3 upward; the radio buttons of any open
		/// find or replace window are set to the same direction.
		/// </summary>
		private void textArea_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			// F3キーが押下された
			if (e.KeyCode == Keys.F3 && lastRegex != null) {
				FindNext(lastRegex, e.Shift);

				// 検索ダイアログを見えるようにする(UI上)
				if (findForm != null) {
					findForm.uppperRadioButton.Checked = e.Shift;
					findForm.lowerRadioButton.Checked = !e.Shift;
				}
				if (replaceForm != null) {
					replaceForm.uppperRadioButton.Checked = e.Shift;
					replaceForm.lowerRadioButton.Checked = !e.Shift;
				}
			}
		}

		/// <summary>
		/// The clicked item's text is a file name inside configDir, built by menuItemHelp_Popup,
		/// and the file opens as an ordinary tab.
		/// </summary>
		private void menuItemHelpSettingFileDirectEdit_Click(object sender, System.EventArgs e) {
			MenuItem menu = (MenuItem)sender;
			// どのエンコーディングでも処理できるように
			MessageBox.Show("設定ファイルを直接編集して保存する際、設定ファイル中のencoding属性がエンコーディングの設定 (現在は '"
							+ properties.Encoding.WebName + "') と一致しているか注意してください",
							AssemblyUtility.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			OpenFile(configDir + menu.Text);
		}

		/// <summary>
		/// Ticks the submenu item whose code page equals the current encoding; positions map to
		/// code pages through CharacterEncodings.
		/// </summary>
		private void menuItemViewEncode_Popup(object sender, System.EventArgs e) {
			int codePage = properties.Encoding.CodePage;
			for (int i=0; i<menuItemViewEncode.MenuItems.Count; i++) {
				if (codePage == CharacterEncodings.GetCodePageByIndex(i)) {
					menuItemViewEncode.MenuItems[i].Checked = true;
				} else {
					menuItemViewEncode.MenuItems[i].Checked = false;
				}
			}
		}

		private void menuItemFileQuit_Click(object sender, System.EventArgs e) {
			// MainForm がすべてのキッカケだと思われ
			// ここで Close するのがベスト
			Close();
		}

		/// <summary>
		/// The item's text is the full path. A path that no longer exists is reported and removed
		/// from both the menu and the manager.
		/// </summary>
		private void recentFileMenuItem_Click(object sender, System.EventArgs e) {
			MenuItem item = (MenuItem) sender;
			if (!File.Exists(item.Text)) {
				MessageBox.Show("ファイルが見つかりません", AssemblyUtility.ApplicationName);

				// 最近使ったファイルリストからも除去
				menuItemFileRecentFiles.MenuItems.Remove(item);
				recentFileManager.Remove(item.Text);
				BuildFileRecentFilesMenu();
				return;
			}
			OpenFile(item.Text);
		}

		/// <summary>
		/// Works like recentFileMenuItem_Click, but the existing file is opened as a file group,
		/// which reopens every file listed in it.
		/// </summary>
		private void recentFileGroupMenuItem_Click(object sender, System.EventArgs e) {
			MenuItem item = (MenuItem) sender;
			if (!File.Exists(item.Text)) {
				MessageBox.Show("ファイルが見つかりません", AssemblyUtility.ApplicationName);

				// 最近使ったファイルリストからも除去
				menuItemFileGroupRecentFiles.MenuItems.Remove(item);
				recentFileGroupManager.Remove(item.Text);
				BuildFileGroupRecentFilesMenu();
				return;
			}
			OpenFileGroupFile(item.Text);
		}

		/// <summary>
		/// Both lists are emptied in memory; only the recent-file list's file is deleted from disk.
		/// </summary>
		private void optionFormClearRecentFilesButton_Click(object sender, System.EventArgs e) {
			recentFileManager.Clear();
			recentFileGroupManager.Clear();
			File.Delete(RecentFileListFilename);
		}

		/// <summary>
		/// The grep window is created once with the configuration directory; its starting folder is
		/// taken from the selected file when there is one, and its encoding from the options.
		/// </summary>
		private void menuItemToolGrepSearch_Click(object sender, System.EventArgs e) {
			if (grepSearchForm == null) {
				grepSearchForm = new GrepSearchForm(configDir);
				grepSearchForm.Owner = this;
				if (IsExistActiveTabPage() && GetCurrentTextEditorControl().FileName != null) {
					grepSearchForm.DirectoryName = Path.GetDirectoryName(GetCurrentTextEditorControl().FileName);
				}
				grepSearchForm.TextEncoding = properties.Encoding;
				grepSearchForm.FileSelected += new FileSelectEventHandler(grepSearchForm_FileSelected);
				grepSearchForm.Closed += new EventHandler(grepSearchForm_Closed);
				grepSearchForm.Show();
			}
			else {
				grepSearchForm.BringToFront();
			}
		}

		/// <summary>
		/// lineNum is 1-based and goes through SelectLine's clamping. The line is selected only
		/// when the file was opened.
		/// </summary>
		private void grepSearchForm_FileSelected(object sender, string fileName, int lineNum) {
			OpenFile(fileName);
			if (IsExistActiveTabPage() && GetCurrentTextEditorControl().FileName == fileName) {
				TextEditorControl textEditor = GetCurrentTextEditorControl();
				SelectLine(textEditor, lineNum);
				textEditor.Focus();
			}
		}

		/// <summary>
		/// Created on first use and then reused, so the dialog keeps its filter and settings
		/// between calls; several files can be chosen at once.
		/// </summary>
		private OpenFileDialog OpenFileDialog {
			get {
				if (openFileDialog == null) {
					openFileDialog = new OpenFileDialog();
					openFileDialog.Filter = "すべてのファイル (*.*)|*.*|" +
						"テキスト ファイル (*.txt)|*.txt|" +
						"C# ファイル (*.cs)|*.cs|" +
						"Visual Basic ファイル (*.vb)|*.vb|" +
						"Visual C++ ファイル (*.c;*.cpp;*.hpp;*.h)|*.c;*.cpp;*.hpp;*.h|" +
						"Visual J# ファイル (*.jsl;*.java)|*.jsl;*.java|" +
						"JavaScript ファイル (*.js)|*.js|" +
						"XML ファイル (*.xml)|*.xml|" +
						"HTML ファイル (*.html;*.htm)|*.html;*.htm|" +
						"ASP.NET ファイル (*.aspx;*.ascx;*.asp)|*.aspx;*.ascx;*.asp";
					openFileDialog.Multiselect = true;
					openFileDialog.RestoreDirectory = true;
				}
				return openFileDialog;
			}
		}
		/// <summary>
		/// Created on first use and shared by "save" of untitled tabs and "save as", which set its
		/// FileName before each use.
		/// </summary>
		private SaveFileDialog SaveFileDialog {
			get {
				if (saveFileDialog == null) {
					saveFileDialog = new SaveFileDialog();
					saveFileDialog.Filter = "すべてのファイル (*.*)|*.*|" +
						"テキスト ファイル (*.txt)|*.txt|" +
						"C# ファイル (*.cs)|*.cs|" +
						"Visual Basic ファイル (*.vb)|*.vb|" +
						"Visual C++ ファイル (*.c;*.cpp;*.hpp;*.h)|*.c;*.cpp;*.hpp;*.h|" +
						"Visual J# ファイル (*.jsl;*.java)|*.jsl;*.java|" +
						"JavaScript ファイル (*.js)|*.js|" +
						"XML ファイル (*.xml)|*.xml|" +
						"HTML ファイル (*.html;*.htm)|*.html;*.htm|" +
						"ASP.NET ファイル (*.aspx;*.ascx;*.asp)|*.aspx;*.ascx;*.asp";
					saveFileDialog.RestoreDirectory = true;
				}
				return saveFileDialog;
			}
		}


		/// <summary>
		/// The submenu is rebuilt each time the Help menu opens, listing every ".xml" file in
		/// configDir; it stays empty if that folder does not exist yet.
		/// </summary>
		private void menuItemHelp_Popup(object sender, System.EventArgs e) {
			menuItemHelpSettingFileDirectEdit.MenuItems.Clear();
			if (!Directory.Exists(MainForm.configDir)) {
				return;
			}
			string[] files = Directory.GetFiles(MainForm.configDir, "*.xml");
			foreach (string filename in files) {
				MenuItem menuItem = menuItemHelpSettingFileDirectEdit.MenuItems.Add(Path.GetFileName(filename));
				menuItem.Click += new EventHandler(menuItemHelpSettingFileDirectEdit_Click);
			}
		}

		/// <summary>
		/// The toggle is saved to the option file immediately, the toolbar button follows it, and
		/// only the selected editor is redrawn.
		/// </summary>
		private void menuItemViewSpaces_Click(object sender, System.EventArgs e) {
			properties.ShowSpaces = !properties.ShowSpaces;
			SaveProperties();
			UpdateToolBarButtons();
			if (IsExistActiveTabPage()) {
				GetCurrentTextEditorControl().Refresh();
			}
		}

		private void menuItemViewTabs_Click(object sender, System.EventArgs e) {
			properties.ShowTabs = !properties.ShowTabs;
			SaveProperties();
			UpdateToolBarButtons();
			if (IsExistActiveTabPage()) {
				GetCurrentTextEditorControl().Refresh();
			}
		}

		/// <summary>
		/// A fetched response opens in a new untitled tab. Any failure, whether fetching or
		/// opening, is shown with the full exception text.
		/// </summary>
		private void menuItemToolUrlRead_Click(object sender, System.EventArgs e) {
			UrlInputForm urlInputForm = new UrlInputForm();

			// URLを入力させる
			if (urlInputForm.ShowDialog() == DialogResult.OK) {
				Web web = new Web(urlInputForm.Url);
				try {
					// Webからレスポンス取得
					string response = web.GetResponse();

					// A null name always adds a new tab, so the response never overwrites an
					// existing document.
					OpenFile((string)null);

					TextEditorControl textEditor = GetCurrentTextEditorControl();
					textEditor.Text = response;
				}
				catch (Exception ex) {
					MessageBox.Show(ex.ToString());
				}
			}
		}


		private void grepSearchForm_Closed(object sender, System.EventArgs e) {
			grepSearchForm = null;
		}

		/// <summary>
		/// The full path of the selected tab's file is copied, and SetDataObject's second argument
		/// keeps it on the clipboard after the program exits.
		/// </summary>
		private void tabControlMenuItemFileNameCopy_Click(object sender, System.EventArgs e) {
			if (IsExistActiveTabPage() && GetCurrentTextEditorControl().FileName != null) {
				Clipboard.SetDataObject(GetCurrentTextEditorControl().FileName, true);
			}
		}


		private void tabControlContextMenu_Popup(object sender, System.EventArgs e) {
			if (IsExistActiveTabPage() && GetCurrentTextEditorControl().FileName != null) {
				tabControlMenuItemFileNameCopy.Enabled = true;
			}
			else {
				tabControlMenuItemFileNameCopy.Enabled = false;
			}
		}

		/// <summary>
		/// Opens each listed file in turn through OpenFile, then records the group file in its
		/// recent list.
		/// </summary>
		private void OpenFileGroupFile(string filename) {
			object[] filenames = FileGroupManager.Load(filename);
			foreach (string file in filenames) {
				OpenFile(file);
			}

			recentFileGroupManager.Add(filename);
			BuildFileGroupRecentFilesMenu();
		}

		private void menuItemFileGroupOpen_Click(object sender, System.EventArgs e) {
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "テキスト ファイル (*." + fileGroupExt + ")|*." + fileGroupExt  +"|" + "すべてのファイル (*.*)|*.*";
			dlg.Multiselect = false;
			dlg.RestoreDirectory = true;
			if (dlg.ShowDialog() == DialogResult.OK) {
				OpenFileGroupFile(dlg.FileName);
			}
		}

		private void menuItemFileGroupSaveAs_Click(object sender, System.EventArgs e) {
			// Untitled tabs have no file to list, so they are skipped.
			ArrayList list = new ArrayList();
			foreach (TabPage tabPage in tabControl.TabPages) {
				if (GetTextEditorControlFromTabPage(tabPage).FileName != null) {
					list.Add(GetTextEditorControlFromTabPage(tabPage).FileName);
				}
			}

			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "テキスト ファイル (*." + fileGroupExt + ")|*." + fileGroupExt  +"|" + "すべてのファイル (*.*)|*.*";
			dlg.DefaultExt = fileGroupExt;
			dlg.RestoreDirectory = true;
			if (dlg.ShowDialog() == DialogResult.OK) {
				FileGroupManager.Save(dlg.FileName, list.ToArray());

				recentFileGroupManager.Add(dlg.FileName);
				BuildFileGroupRecentFilesMenu();
			}
		}

		/// <summary>
		/// Example with tabs A, B, C and B selected: Alt+Right moves B to the end and keeps it
		/// selected, while Ctrl+Right only selects C. At either end nothing happens.
		/// </summary>
		private void tabControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			TabPage currTabPage = GetCurrentTabPage();
			int currTabPageIndex = tabControl.SelectedIndex;
			int nextTabPageIndex = 0;

			if ((currTabPage == null) || (currTabPageIndex == -1)) {
				return;
			}

			if ((e.KeyCode == Keys.Left) || (e.KeyCode == Keys.Right)) {
				// Handled keeps the TabControl from stepping the selection itself as well.
				e.Handled = e.Alt || e.Control;
				if (e.KeyCode == Keys.Right) {
					nextTabPageIndex = currTabPageIndex + 1;
					if (nextTabPageIndex >= tabControl.TabPages.Count) {
						return;
					}
				}
				else if (e.KeyCode == Keys.Left) {
					nextTabPageIndex = currTabPageIndex - 1;
					if (nextTabPageIndex < 0) {
						return;
					}
				}

				if (e.Alt) {
					// Mono's TabPages indexer setter drops a page, so the tab is moved by Remove and Insert.
					tabControl.TabPages.Remove(currTabPage);
					tabControl.TabPages.Insert(nextTabPageIndex, currTabPage);
					tabControl.SelectedIndex = nextTabPageIndex;
				}
				else if (e.Control) {
					tabControl.SelectedIndex = nextTabPageIndex;
				}
			}
		}

		/// <summary>
		/// The highlighting mode's first extension picks the compiler service; a mode without
		/// extensions falls back to the extension of the tab's text.
		/// </summary>
		private static ICompilerService GetCompilerService(TabPage tabPage)
		{
			TextEditorControl textEditor = GetTextEditorControlFromTabPage(tabPage);
			ICompilerService compilerService = null;

			if (textEditor.Document.HighlightingStrategy.Extensions.Length == 0) {
				compilerService = ICompilerService.GetCompilerService(Path.GetExtension(tabPage.Text));
			}
			else {
				compilerService = ICompilerService.GetCompilerService(textEditor.Document.HighlightingStrategy.Extensions[0]);
			}
			return compilerService;
		}

		/// <summary>
		/// Compile and run is enabled only when a compiler service exists for the selected tab.
		/// </summary>
		private void menuItemTool_Popup(object sender, System.EventArgs e)
		{
			TextEditorControl textEditor = GetCurrentTextEditorControl();
			TabPage tabPage = GetCurrentTabPage();
			ICompilerService compilerService = (tabPage == null) ? null : GetCompilerService(tabPage);
			if (compilerService == null) {
				menuItemToolCompileAndRun.Enabled = false;
			}
			else {
				menuItemToolCompileAndRun.Enabled = true;
			}
		}

		private void ShowCompileErrors(TabPage tabPage, CompileError[] compileErrors)
		{
			// An existing error window is reused; it takes the tab and the error list of this compile.
			if (compileErrorForm == null) {
				compileErrorForm = new CompileErrorForm();
				compileErrorForm.Owner = this;
				compileErrorForm.Closed += new EventHandler(compileErrorForm_Closed);
				compileErrorForm.ErrorSelected += new CompileErrorForm.ErrorSelectEventHandler(compileErrorForm_ErrorSelected);
			}
			compileErrorForm.TabPage = tabPage;
			compileErrorForm.CompileErrors = compileErrors;
			compileErrorForm.Show();
		}

		/// <summary>
		/// After confirmation the selected text is compiled under the tab's text as its name.
		/// Errors open the error window; a successful compile closes any earlier error window
		/// before running, and the run's message is shown as success or failure.
		/// </summary>
		private void menuItemToolCompileAndRun_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("現在表示しているテキストをコンパイル、実行します。よろしいですか？", AssemblyUtility.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK) {
				return;
			}

			TextEditorControl textEditor = GetCurrentTextEditorControl();
			TabPage tabPage = GetCurrentTabPage();
			ICompilerService compilerService = GetCompilerService(tabPage);

			// A using block accepts a null resource and skips disposal for it, so the null check
			// can sit inside the block.
			using (compilerService) {
				if (compilerService == null) {
					return;
				}

				if (!compilerService.Compile(textEditor.Text, tabPage.Text)) {
					ShowCompileErrors(tabPage, compilerService.CompileErrors);
					return;
				}
				if (compileErrorForm != null) {
					compileErrorForm.Close();
					compileErrorForm = null;
				}
                string message;
				if (!compilerService.Execute(out message)) {
					MessageBox.Show(message, "実行に失敗しました", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				MessageBox.Show(message, AssemblyUtility.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void compileErrorForm_Closed(object sender, System.EventArgs e)
		{
			compileErrorForm = null;
		}

		/// <summary>
		/// The chosen error's tab is selected first, then the caret moves to its 1-based line and
		/// column and the editor takes focus.
		/// </summary>
		private void compileErrorForm_ErrorSelected(object sender, TabPage tabPage, int lineNum, int columnNum)
		{
			tabControl.SelectedTab = tabPage;
			if (IsExistActiveTabPage()) {
				TextEditorControl textEditor = GetCurrentTextEditorControl();
				GotoPos(textEditor, lineNum, columnNum);
				textEditor.Focus();
			}
		}
	}
}
