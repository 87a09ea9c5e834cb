/*
 * Runs a text search over a directory tree from a dialog: the user enters a pattern, a file mask,
 * a folder and options, and matching lines appear in a list. Pressing start reads every control on
 * the UI thread, builds a Regex and hands a closure to a low-priority background thread. That
 * thread walks the folders depth-first, reads each file line by line and posts results back
 * through BeginInvoke, so only the UI thread touches controls. The two threads share the abortFlag
 * field: Abort sets it and waits for the thread, offering a forced abort every ten seconds. The
 * three history combo boxes are loaded from an XML file in the constructor and saved on closing,
 * and double-clicking a result raises FileSelected with the path and line number.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.Text.RegularExpressions;
using ICSharpCode.Core.Properties;

namespace CyviRen.GalsaVia {
	public class GrepSearchForm : System.Windows.Forms.Form {
		#region 設定ファイル関連
		// 最後に更新したときの検索文字列を保存するコンボボックスアイテムの最大数 
		private const int maxComboBoxItemCount = 20;

		/// <summary>
		/// 設定ファイルのファイル名を取得
		/// </summary>
		private string ConfigFilename {
			get {
				// configDir is joined with no separator added, so it must already end with one;
				// for example "C:\cfg\" gives "C:\cfg\grephistory.xml".
				return configDir + "grephistory.xml";
			}
		}

		/// <summary>
		/// 設定ファイルから前回最後に更新したときの検索文字列などをロード
		/// </summary>
		public void LoadHistory() {
			// ファイルが存在しなければ処理を終える
			if(!File.Exists(ConfigFilename))
				return;
			
			// コントロールに登録されているアイテムを削除
			searchPatternComboBox.Items.Clear();
			// The lists are cleared only after the existence check, so a missing file leaves them
			// as they are rather than empty.
			directoryComboBox.Items.Clear();
			fileMaskComboBox.Items.Clear();

			XmlTextReader xmlIn = null;
			try {
				xmlIn = new XmlTextReader(ConfigFilename);
				// The file is read as a flat stream, and nesting is ignored: any Keyword,
				// Directory or FileMask element adds its text as one item, in file order, which
				// keeps the newest-first order SaveHistory wrote. The root element and unknown
				// names fall through the inner switch.
				while(xmlIn.Read()) {
					switch (xmlIn.NodeType) {
					case XmlNodeType.Element:
						switch(xmlIn.LocalName) {
						case "Keyword":
							searchPatternComboBox.Items.Add(xmlIn.ReadString());
							break;
						case "Directory":
							directoryComboBox.Items.Add(xmlIn.ReadString());
							break;
						case "FileMask":
							fileMaskComboBox.Items.Add(xmlIn.ReadString());
							break;
						}
						break;
					}
				}
			}
			finally {
				// A malformed file throws XmlException to the caller, which is the constructor;
				// items added before the error stay in the lists.
				if (xmlIn != null)
					xmlIn.Close();
			}
		}

		/// <summary>
		/// 現在の検索文字列などを設定ファイルに保存
		/// </summary>
		public void SaveHistory() {
			XmlTextWriter xmlOut = null;
			try {
				// 設定保存ディレクトリが存在しない場合は作成
				Directory.CreateDirectory(configDir);

				// This overwrites any existing history file. WriteStartDocument(true) writes
				// standalone="yes" alongside the UTF-8 declaration.
				xmlOut = new XmlTextWriter(ConfigFilename, Encoding.UTF8);
				xmlOut.Formatting = Formatting.Indented;
	    
				xmlOut.WriteStartDocument(true);
				xmlOut.WriteComment(System.DateTime.Now.ToString());
				xmlOut.WriteStartElement("GalsaViaGrepSearchHistory");
				xmlOut.WriteStartAttribute("version", "");
				xmlOut.WriteString(AssemblyUtility.Version);
				xmlOut.WriteEndAttribute();

				int i;
				// Each list is written in its current order, capped at 20 entries. Start inserts
				// at index 0, so with 25 keywords the 20 newest are kept. The string casts hold
				// because every item added in this class is a string.
				for(i=0; i<searchPatternComboBox.Items.Count && i<maxComboBoxItemCount; i++)
					xmlOut.WriteElementString("Keyword", (string)searchPatternComboBox.Items[i]);
				for(i=0; i<directoryComboBox.Items.Count && i<maxComboBoxItemCount; i++)
					xmlOut.WriteElementString("Directory", (string)directoryComboBox.Items[i]);
				for(i=0; i<fileMaskComboBox.Items.Count && i<maxComboBoxItemCount; i++)
					xmlOut.WriteElementString("FileMask", (string)fileMaskComboBox.Items[i]);

				xmlOut.WriteEndElement();
				xmlOut.WriteEndDocument();
			}
			finally {
				if (xmlOut != null)
					xmlOut.Close();
			}
		}
		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox searchPatternComboBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox includeSubdirectoriesCheckBox;
		private System.Windows.Forms.CheckBox matchCaseCheckBox;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.Button startButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button abortButton;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.CheckBox useSpecialSearchStrategyCheckBox;
		private System.Windows.Forms.ComboBox specialSearchStrategyComboBox;
		private System.Windows.Forms.ListView resultListView;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox textEncodingComboBox;
		private System.Windows.Forms.ComboBox directoryComboBox;
		private System.Windows.Forms.ComboBox fileMaskComboBox;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.CheckBox enableFirstMatchOnlyCheckBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		
		/// <summary>
		/// Directory prefix for the history file, set once by the constructor.
		/// </summary>
		private string configDir = null;
		/// <summary>
		/// The latest search thread, replaced on each start and checked by Abort.
		/// </summary>
		private Thread searchThread = null;
		/// <summary>
		/// Written by the UI thread and polled by the search thread before each line, file and
		/// directory.
		/// </summary>
		private bool abortFlag = false;

		public GrepSearchForm(string configDir)
		{
			this.configDir = configDir;
			InitializeComponent();

			// コンボボックスの初期化: codepage順で正しい順番になっていないので、
			// まず、CharacterEncodingsのindexを利用し、正しい順番の名前をリストに登録
			// 名前のデータは登録したリストのindexに対応
			textEncodingComboBox.BeginUpdate();
			// The item index is the index that CharacterEncodings.GetCodePageByIndex takes in
			// Start and that GetEncodingIndex returns in the TextEncoding setter.
			foreach(string name in CharacterEncodings.Names) {
				textEncodingComboBox.Items.Add(name);
			}
			textEncodingComboBox.EndUpdate();

			// 設定ファイルから前回最後に更新したときの検索文字列を読み込み
			try {
				// This must follow InitializeComponent because it fills the combo boxes. Only
				// XmlException is caught here; other exceptions leave the constructor.
				LoadHistory();
			}
			catch (XmlException) {
				MessageBox.Show(ConfigFilename + "が壊れていましたが処理を継続します", AssemblyUtility.ApplicationName, 
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// コンボボックスの初期選択を設定			
			if (searchPatternComboBox.Items.Count > 0) {
				// Index 0 is the most recently used entry.
				searchPatternComboBox.SelectedIndex = 0;
			}
			if (directoryComboBox.Items.Count > 0) {
				directoryComboBox.SelectedIndex = 0;
			}
			if (fileMaskComboBox.Items.Count > 0) {
				fileMaskComboBox.SelectedIndex = 0;
			} else {
				// ファイルフィルタが保存されていなければ初期値を登録
				fileMaskComboBox.Text = "*";
			}

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.searchPatternComboBox = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.includeSubdirectoriesCheckBox = new System.Windows.Forms.CheckBox();
			this.matchCaseCheckBox = new System.Windows.Forms.CheckBox();
			this.useSpecialSearchStrategyCheckBox = new System.Windows.Forms.CheckBox();
			this.browseButton = new System.Windows.Forms.Button();
			this.startButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.enableFirstMatchOnlyCheckBox = new System.Windows.Forms.CheckBox();
			this.specialSearchStrategyComboBox = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textEncodingComboBox = new System.Windows.Forms.ComboBox();
			this.abortButton = new System.Windows.Forms.Button();
			this.resultListView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.directoryComboBox = new System.Windows.Forms.ComboBox();
			this.fileMaskComboBox = new System.Windows.Forms.ComboBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "検索文字列:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// searchPatternComboBox
			// 
			this.searchPatternComboBox.Location = new System.Drawing.Point(96, 16);
			this.searchPatternComboBox.Name = "searchPatternComboBox";
			this.searchPatternComboBox.Size = new System.Drawing.Size(328, 20);
			this.searchPatternComboBox.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "ファイルフィルタ:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 80);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "ディレクトリ:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// includeSubdirectoriesCheckBox
			// 
			this.includeSubdirectoriesCheckBox.Checked = true;
			this.includeSubdirectoriesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.includeSubdirectoriesCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.includeSubdirectoriesCheckBox.Location = new System.Drawing.Point(16, 24);
			this.includeSubdirectoriesCheckBox.Name = "includeSubdirectoriesCheckBox";
			this.includeSubdirectoriesCheckBox.Size = new System.Drawing.Size(152, 24);
			this.includeSubdirectoriesCheckBox.TabIndex = 0;
			this.includeSubdirectoriesCheckBox.Text = "サブディレクトリを含む";
			// 
			// matchCaseCheckBox
			// 
			this.matchCaseCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.matchCaseCheckBox.Location = new System.Drawing.Point(16, 48);
			this.matchCaseCheckBox.Name = "matchCaseCheckBox";
			this.matchCaseCheckBox.Size = new System.Drawing.Size(184, 24);
			this.matchCaseCheckBox.TabIndex = 1;
			this.matchCaseCheckBox.Text = "大文字と小文字を区別する";
			// 
			// useSpecialSearchStrategyCheckBox
			// 
			this.useSpecialSearchStrategyCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.useSpecialSearchStrategyCheckBox.Location = new System.Drawing.Point(16, 72);
			this.useSpecialSearchStrategyCheckBox.Name = "useSpecialSearchStrategyCheckBox";
			this.useSpecialSearchStrategyCheckBox.Size = new System.Drawing.Size(48, 24);
			this.useSpecialSearchStrategyCheckBox.TabIndex = 2;
			this.useSpecialSearchStrategyCheckBox.Text = "条件";
			this.useSpecialSearchStrategyCheckBox.CheckedChanged += new System.EventHandler(this.useSpecialSearchStrategyCheckBox_CheckedChanged);
			// 
			// browseButton
			// 
			this.browseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.browseButton.Location = new System.Drawing.Point(424, 80);
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new System.Drawing.Size(24, 24);
			this.browseButton.TabIndex = 6;
			this.browseButton.Text = "...";
			this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
			// 
			// startButton
			// 
			this.startButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.startButton.Location = new System.Drawing.Point(464, 16);
			this.startButton.Name = "startButton";
			this.startButton.TabIndex = 8;
			this.startButton.Text = "検索";
			this.startButton.Click += new System.EventHandler(this.startButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(472, 401);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 11;
			this.cancelButton.Text = "閉じる";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.enableFirstMatchOnlyCheckBox,
																					this.specialSearchStrategyComboBox,
																					this.includeSubdirectoriesCheckBox,
																					this.matchCaseCheckBox,
																					this.useSpecialSearchStrategyCheckBox,
																					this.label4,
																					this.textEncodingComboBox});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 112);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(536, 104);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "オプション";
			// 
			// enableFirstMatchOnlyCheckBox
			// 
			this.enableFirstMatchOnlyCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.enableFirstMatchOnlyCheckBox.Location = new System.Drawing.Point(232, 48);
			this.enableFirstMatchOnlyCheckBox.Name = "enableFirstMatchOnlyCheckBox";
			this.enableFirstMatchOnlyCheckBox.Size = new System.Drawing.Size(280, 24);
			this.enableFirstMatchOnlyCheckBox.TabIndex = 6;
			this.enableFirstMatchOnlyCheckBox.Text = "最初に一致した行のみ表示";
			// 
			// specialSearchStrategyComboBox
			// 
			this.specialSearchStrategyComboBox.Enabled = false;
			this.specialSearchStrategyComboBox.Items.AddRange(new object[] {
																			   "ワイルドカード",
																			   "正規表現"});
			this.specialSearchStrategyComboBox.Location = new System.Drawing.Point(72, 72);
			this.specialSearchStrategyComboBox.Name = "specialSearchStrategyComboBox";
			this.specialSearchStrategyComboBox.Size = new System.Drawing.Size(112, 20);
			this.specialSearchStrategyComboBox.TabIndex = 3;
			this.specialSearchStrategyComboBox.Text = "ワイルドカード";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(232, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(88, 23);
			this.label4.TabIndex = 4;
			this.label4.Text = "エンコーディング:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textEncodingComboBox
			// 
			this.textEncodingComboBox.Location = new System.Drawing.Point(320, 24);
			this.textEncodingComboBox.Name = "textEncodingComboBox";
			this.textEncodingComboBox.Size = new System.Drawing.Size(200, 20);
			this.textEncodingComboBox.TabIndex = 5;
			this.textEncodingComboBox.Text = "comboBox1";
			// 
			// abortButton
			// 
			this.abortButton.Enabled = false;
			this.abortButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.abortButton.Location = new System.Drawing.Point(464, 56);
			this.abortButton.Name = "abortButton";
			this.abortButton.TabIndex = 9;
			this.abortButton.Text = "中断";
			this.abortButton.Click += new System.EventHandler(this.abortButton_Click);
			// 
			// resultListView
			// 
			this.resultListView.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.resultListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.columnHeader1,
																							 this.columnHeader4,
																							 this.columnHeader2,
																							 this.columnHeader3});
			this.resultListView.FullRowSelect = true;
			this.resultListView.GridLines = true;
			this.resultListView.Location = new System.Drawing.Point(8, 224);
			this.resultListView.MultiSelect = false;
			this.resultListView.Name = "resultListView";
			this.resultListView.Size = new System.Drawing.Size(544, 169);
			this.resultListView.TabIndex = 10;
			this.resultListView.TabStop = false;
			this.resultListView.View = System.Windows.Forms.View.Details;
			this.resultListView.DoubleClick += new System.EventHandler(this.resultListView_DoubleClick);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "ファイル名";
			this.columnHeader1.Width = 180;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "フルパス";
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "行";
			this.columnHeader2.Width = 45;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "文字列";
			this.columnHeader3.Width = 307;
			// 
			// directoryComboBox
			// 
			this.directoryComboBox.Location = new System.Drawing.Point(96, 80);
			this.directoryComboBox.Name = "directoryComboBox";
			this.directoryComboBox.Size = new System.Drawing.Size(328, 20);
			this.directoryComboBox.TabIndex = 5;
			// 
			// fileMaskComboBox
			// 
			this.fileMaskComboBox.Location = new System.Drawing.Point(96, 48);
			this.fileMaskComboBox.Name = "fileMaskComboBox";
			this.fileMaskComboBox.Size = new System.Drawing.Size(328, 20);
			this.fileMaskComboBox.TabIndex = 3;
			// 
			// GrepSearchForm
			// 
			this.AcceptButton = this.startButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(560, 438);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.fileMaskComboBox,
																		  this.directoryComboBox,
																		  this.resultListView,
																		  this.abortButton,
																		  this.groupBox1,
																		  this.cancelButton,
																		  this.startButton,
																		  this.browseButton,
																		  this.label3,
																		  this.label2,
																		  this.searchPatternComboBox,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(560, 464);
			this.Name = "GrepSearchForm";
			this.ShowInTaskbar = false;
			this.Text = "grep検索";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.GrepSearchForm_Closing);
			this.Activated += new System.EventHandler(this.GrepSearchForm_Activated);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	
		/// <summary>
		/// [閉じる]ボタンがクリックされて時の処理
		/// </summary>
		private void cancelButton_Click(object sender, System.EventArgs e) {
			// Closing then runs GrepSearchForm_Closing, which stops any search and saves the
			// history.
			Close();
		}

		/// <summary>
		/// [検索]ボタンがクリックされて時の処理
		/// </summary>
		private void startButton_Click(object sender, System.EventArgs e) {
			// 検索文字列が入力されているかチェック
			if (searchPatternComboBox.Text.Length == 0) {
				MessageBox.Show("検索文字列を入力してください", AssemblyUtility.ApplicationName,
								MessageBoxButtons.OK, MessageBoxIcon.Error);
				searchPatternComboBox.Focus();
				return;
			}
			// ディレクトリが入力されているかチェック
			if (!Directory.Exists(directoryComboBox.Text)) {
				// Directory.Exists is false for empty text or for a path to a file, so both are
				// rejected.
				MessageBox.Show("有効なディレクトリ名を入力してください", AssemblyUtility.ApplicationName,
								MessageBoxButtons.OK, MessageBoxIcon.Error);
				directoryComboBox.Focus();
				return;
			}
			// 検索スレッドが実行中なら中断
			if (searchThread != null && searchThread.IsAlive)
				Abort();

			// 検索スレッド作成
			searchThread = new Thread(Start());
			// Start() has already run on the UI thread by now. It read the controls, updated the
			// history and switched the buttons; the thread only runs the delegate it returned.
			searchThread.Priority = ThreadPriority.Lowest;
			// The old thread is awaited before Start resets abortFlag to false. In the reverse
			// order, the old thread could see false and keep posting rows into the cleared list.
			searchThread.Start();
		}

		/// <summary>
		///  1ファイルを検索
		/// </summary>
		/// <param name="fileName">検索対象のファイル名</param>
		/// <param name="regex">1行の検索パターン</param>
		/// <param name="encoding">テキストのエンコーディング</param>
		private void SearchFile(string fileName, Regex regex, Encoding encoding, bool enableFirstMatchOnly) {
			// An IOException or UnauthorizedAccessException skips the rest of this file; rows
			// already posted stay.
			try {
				using(StreamReader reader = new StreamReader(fileName, encoding)) {
					// BeginInvoke queues the title change without waiting, so reading continues at
					// once.
					BeginInvoke((MethodInvoker)delegate { this.Text = fileName + "を検索中..."; });

					int n = 0;
					string line;
					// n is the 1-based line number: the first line read gives n = 1. The loop ends
					// at end of file or when abortFlag is set.
					while((line=reader.ReadLine()) != null && !abortFlag) {
						n++;
						Match m = regex.Match(line);
						if (m.Success) {	// マッチした?
							// Subitems follow the column order: name, full path, line, text. The
							// double-click handler reads SubItems[1] and [2], so this order must
							// not change.
							ListViewItem item = new ListViewItem(new string[]{
																					  Path.GetFileName(fileName),	// ファイル名
																					  fileName,						// フルパス
																					  n.ToString(),					// 行数
																					  line							// 文字列
																				  });
							// A new item is created on each match and captured by the delegate, so
							// each queued add gets its own row.
							BeginInvoke((MethodInvoker)delegate { resultListView.Items.Add(item); });
							// This stops reading only the current file; the remaining files are
							// still searched.
							if (enableFirstMatchOnly)
								break;

						}
					}
				}
			}
			catch(IOException) {
				// ファイルを読み込めない場合は例外するので.はじく
			}
			catch(UnauthorizedAccessException) {
				// 読み込む権限のないファイルもはじく
			}
		}

		/// <summary>
		///  ディレクトリ検索
		/// </summary>
		/// <param name="directoryName">ディレクトリ名</param>
		/// <param name="fileMask">ファイル検索フィルタ</param>
		/// <param name="regex">1行の検索パターン</param>
		/// <param name="includeSubdirectories">サブディレクトリを含める場合はtrue</param>
		/// <param name="encoding">テキストのエンコーディング</param>
		private void SearchDirectories(string directoryName, string fileMask, 
			Regex regex, bool includeSubdirectories, Encoding encoding, bool enableFirstMatchOnly) {

			// Recursion is depth-first, with a folder's own files before its subfolders: for A
			// containing B, A's files are read, then B's.
			if (abortFlag)
				return;

			try {
				// ファイル
				string[] files = Directory.GetFiles(directoryName, fileMask);
				foreach(string filename in files) {
					if (abortFlag)
						break;
					SearchFile(filename, regex, encoding, enableFirstMatchOnly);
				}
				
				// サブディレクトリ
				if (includeSubdirectories && !abortFlag) {
					string[] directories = Directory.GetDirectories(directoryName);
					foreach(string dirname in directories) {
						if (abortFlag)
							break;
						SearchDirectories(dirname, fileMask, regex, includeSubdirectories, encoding, enableFirstMatchOnly);
					}
				}
			}
			catch(UnauthorizedAccessException) {
				// 読み込む権限のないディレクトリは飛ばす
			}
		}

		/// <summary>
		/// 検索開始: コントロールの値を取得し、検索スレッドで実行する処理を返す
		/// </summary>
		private ThreadStart Start() {
			// SearchFile changes the title for each file; this value is restored when the search
			// ends.
			string oldText = this.Text;

			abortFlag = false;
			abortButton.Enabled = true;
			startButton.Enabled = false;

			// 各コントロールから値を取得
			string keyword = searchPatternComboBox.Text;
			string fileMask = fileMaskComboBox.Text;
			string directoryName = directoryComboBox.Text;
			bool enableFirstMatchOnly = enableFirstMatchOnlyCheckBox.Checked;
			bool includeSubdirectories = includeSubdirectoriesCheckBox.Checked;
			
			// 一つ前の検索からの検索条件が取得できるようにする
			int i;
			// Move-to-front with no duplicates: for [a, b, c] and keyword b, the list becomes [b,
			// a, c].
			if ((i=searchPatternComboBox.Items.IndexOf(keyword)) != -1)
				searchPatternComboBox.Items.RemoveAt(i);
			searchPatternComboBox.Items.Insert(0, keyword);
			searchPatternComboBox.SelectedIndex = 0;

			if ((i=directoryComboBox.Items.IndexOf(directoryName)) != -1)
				directoryComboBox.Items.RemoveAt(i);
			directoryComboBox.Items.Insert(0, directoryName);
			directoryComboBox.SelectedIndex = 0;
			
			// An empty mask is not stored in the history, and the search uses "*" in its place.
			if (fileMask.Length > 0) {
				if ((i=fileMaskComboBox.Items.IndexOf(fileMask)) != -1)
					fileMaskComboBox.Items.RemoveAt(i);
				fileMaskComboBox.Items.Insert(0, fileMask);
				fileMaskComboBox.SelectedIndex = 0;
			}

			// ファイルフィルタが指定されていなければ全ファイルを検索対象に
			if (fileMask.Length == 0)
				fileMask = "*";

			// 正規表現の文字列を求める
			RegexGenerator.ConditionType ct;
			// With the checkbox on, index 0 selects WildCard; any other index, including -1 when
			// nothing is selected, selects RegularExpression.
			if (!useSpecialSearchStrategyCheckBox.Checked)
				ct = RegexGenerator.ConditionType.None;
			else
				ct = (specialSearchStrategyComboBox.SelectedIndex == 0) ? RegexGenerator.ConditionType.WildCard :
					RegexGenerator.ConditionType.RegularExpression;

			// 検索文字列を正規表現に ( DOT_MATCH_ALL = falseで指定 )
			Regex regex = RegexGenerator.Create(keyword, ct, matchCaseCheckBox.Checked, false, true);

			// 検索結果の表示をクリア
			resultListView.Items.Clear();

			// テキストエンコーディングの取得
			Encoding encoding;
			try {
				// Any exception from the code-page lookup or from GetEncoding falls back to
				// Encoding.Default.
				encoding = Encoding.GetEncoding(CharacterEncodings.GetCodePageByIndex(textEncodingComboBox.SelectedIndex));
			} 
			catch(Exception) {		// BadCharacterとNotSupportedの例外を捕捉
				encoding = Encoding.Default;
			}

			// 検索開始 (コントロールの変更はダイアログのスレッドで)
			return delegate {
				// The delegate captures only local copies of the control values, so the background
				// thread reads no control; the field it shares with the UI thread is abortFlag.
				try {
					SearchDirectories(directoryName, fileMask, regex, includeSubdirectories, encoding,
						enableFirstMatchOnly);
				}
				catch (ThreadAbortException) {
					// ThreadAbortException is raised again at the end of this catch, so the
					// finally block still runs.
					MessageBox.Show("検索を強制的に中断しました", AssemblyUtility.ApplicationName,
									MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				finally {
					// Runs on normal completion and on a forced abort, so the buttons and title are
					// always restored, after the rows this search posted.
					BeginInvoke((MethodInvoker)delegate {
						abortButton.Enabled = false;
						startButton.Enabled = true;
						this.Text = oldText;
					});
				}
			};
		}

		/// <summary>
		/// 検索スレッドを中断
		/// </summary>
		private void Abort() {
			// スレッドが処理中の場合は中断し、終了を待つ
			abortFlag = true;

			// Join(10000) waits up to 10 seconds per round. Yes calls Thread.Abort and the loop
			// joins again; No waits another 10 seconds. The loop ends only when the thread has
			// ended, and abortFlag stays true until the next Start.
			if (searchThread != null && searchThread.IsAlive) {
				// スレッドが終了するまで待ち、終わらなかった場合は強制終了
				while(!searchThread.Join(10000)) {
					if (MessageBox.Show("検索が正常に終了しませんでした。スレッドを強制的に終了させますか？",
						AssemblyUtility.ApplicationName,
						MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
						searchThread.Abort();
					}
				}
			}
		}

		/// <summary>
		/// [中断]ボタンがクリックされたときの処理
		/// </summary>
		private void abortButton_Click(object sender, System.EventArgs e) {
			// 検索スレッドが実行中なら中断
			Abort();
			// ボタンを[検索]に切り替え
			abortButton.Enabled = false;
			// The thread's finally also queues this same button state, so the order of the two
			// updates does not matter.
			startButton.Enabled = true;
		}

		/// <summary>
		/// ディレクトリ検索ボタンの処理
		/// </summary>
		private void browseButton_Click(object sender, System.EventArgs e) {
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			// The folder dialog starts at the current directory text; Cancel leaves the text
			// unchanged.
			dlg.SelectedPath = DirectoryName;
			dlg.ShowNewFolderButton = false;
			dlg.Description = "検索対象となるディレクトリを選択してください";
			if (dlg.ShowDialog() == DialogResult.OK) {
				directoryComboBox.Text = dlg.SelectedPath;
			}
		}

		/// <summary>
		/// 特殊モードチェックチェンジを処理
		/// </summary>
		private void useSpecialSearchStrategyCheckBox_CheckedChanged(object sender, System.EventArgs e) {
			// Start reads the strategy combo only when this checkbox is checked.
			specialSearchStrategyComboBox.Enabled = useSpecialSearchStrategyCheckBox.Checked;
		}

		/// <summary>
		/// クローズ処理
		/// </summary>
		private void GrepSearchForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			// Aborting first means the search thread has ended, and posts nothing more to the
			// dialog, before the history is saved and the dialog closes.
			Abort();
			SaveHistory();
		}

		/// <summary>
		/// 検索結果のダブルクリック時の処理
		/// </summary>
		private void resultListView_DoubleClick(object sender, System.EventArgs e) {
			// SubItems[1] is the full path and SubItems[2] the line number that SearchFile wrote.
			// The event is raised only when a row is selected and a handler is attached.
			if (resultListView.SelectedItems.Count > 0 && FileSelected != null) {
				FileSelected(this,resultListView.SelectedItems[0].SubItems[1].Text, 
					int.Parse(resultListView.SelectedItems[0].SubItems[2].Text));
			}
		}

		/// <summary>
		/// アクティブ時の処理
		/// </summary>
		private void GrepSearchForm_Activated(object sender, System.EventArgs e) {
			// The text is selected on each activation, so typing replaces the previous pattern.
			searchPatternComboBox.Focus();
			searchPatternComboBox.SelectAll();
		}

		/// <summary>
		/// テキストエンコーディングを設定
		/// </summary>
		public Encoding TextEncoding {
			set {
				// The encoding is mapped by WebName to a code page and then to its index in the
				// encoding list, and that index selects the combo item.
				textEncodingComboBox.SelectedIndex = 
					CharacterEncodings.GetEncodingIndex(Encoding.GetEncoding(value.WebName).CodePage);
			}
		}

		/// <summary>
		/// 検索対象のディレクトリを取得/設定
		/// </summary>
		public string DirectoryName {
			get {
				return directoryComboBox.Text;
			}
			set {
				// Setting the index to -1 clears any selected history entry before the text is
				// set. The value enters the history only when a search starts.
				directoryComboBox.SelectedIndex = -1;
				directoryComboBox.Text = value;
			}
		}

		/// <summary>
		/// 検索結果のダブルクリック時のイベント
		/// </summary>
		public event FileSelectEventHandler FileSelected;
	}
}
