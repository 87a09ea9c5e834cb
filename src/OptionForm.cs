/*
 * Shows a fixed-size tabbed dialog that edits a GalsaViaProperties object for the text editor. The
 * constructor builds the controls and fills the encoding, font-size, font-name and recent-count
 * lists. SetProperties then loads current values into the controls, and GetProperties writes them
 * back onto a properties object. The two methods mirror each other field by field: check boxes
 * become booleans, combo indexes become enum values, and text boxes become numbers, with
 * unparsable numbers keeping the old value. The font list is owner-drawn so each name appears in
 * its own face.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using ICSharpCode.Core.Properties;
using ICSharpCode.TextEditor.Document;
using System.Drawing.Text;

namespace CyviRen.GalsaVia {
	/// <summary>
	/// Summary description for OptionForm.
	/// </summary>
	public class OptionForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPageCommon;
		private System.Windows.Forms.Button okButton;
		/// <summary>
		/// Public, so code outside the form can reach it; the form closes with DialogResult.Cancel
		/// through it.
		/// </summary>
		public System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.TabPage tabPageMarkerAndRule;
		private System.Windows.Forms.TabPage tabPageBehavior;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox enableAAFontRenderingCheckBox;
		private System.Windows.Forms.CheckBox mouseWheelZoomCheckBox;
		/// <summary>
		/// Holds only family-name strings, which the DrawItem handler casts back to string.
		/// </summary>
		private System.Windows.Forms.ComboBox fontListComboBox;
		/// <summary>
		/// Editable combo; GetProperties reads its Text as a float, not its SelectedIndex.
		/// </summary>
		private System.Windows.Forms.ComboBox fontSizeComboBox;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ComboBox textEncodingComboBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox showHRulerCheckBox;
		private System.Windows.Forms.CheckBox showVRulerCheckBox;
		private System.Windows.Forms.CheckBox showLineNumberCheckBox;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Item 0 stands for LineViewerStyle.None; every other index reads back as FullRow.
		/// </summary>
		private System.Windows.Forms.ComboBox lineMarkerStyleComboBox;
		private System.Windows.Forms.CheckBox showBracketHighlighterCheckBox;
		private System.Windows.Forms.CheckBox showInvalidLinesCheckBox;
		private System.Windows.Forms.CheckBox showEOLMarkersCheckBox;
		private System.Windows.Forms.CheckBox showSpaceCharsCheckBox;
		private System.Windows.Forms.CheckBox showTabCharsCheckBox;
		private System.Windows.Forms.Label label5;
		/// <summary>
		/// Starts with the designer value "40" until SetProperties overwrites it.
		/// </summary>
		private System.Windows.Forms.TextBox vRulerRowTextBox;
		/// <summary>
		/// Item 0 reads back as BracketMatchingStyle.Before and any other index as After.
		/// </summary>
		private System.Windows.Forms.ComboBox bracketMatchingStyleComboBox;
		private System.Windows.Forms.TabPage tabPageOther;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label label6;
		/// <summary>
		/// Starts empty, so GetProperties called before SetProperties keeps the existing TabIndent.
		/// </summary>
		private System.Windows.Forms.TextBox tabSizeTextBox;
		private System.Windows.Forms.CheckBox convertTabsToSpacesCheckBox;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.CheckBox caretBehindEOLCheckBox;
		private System.Windows.Forms.CheckBox hideMouseCursorCheckBox;
		private System.Windows.Forms.Label label9;
		/// <summary>
		/// Item 0 maps to MouseWheelScrollDown being true and item 1 to false.
		/// </summary>
		private System.Windows.Forms.ComboBox mouseWhellDirectionComboBox;
		private System.Windows.Forms.GroupBox groupBox7;
		private System.Windows.Forms.CheckBox enableEndConstructsCheckBox;
		private System.Windows.Forms.CheckBox enableCasingCheckBox;
		private System.Windows.Forms.GroupBox groupBox9;
		private System.Windows.Forms.Label label11;
		/// <summary>
		/// Item order matches NewLineType values, since both methods cast between the index and the
		/// enum.
		/// </summary>
		private System.Windows.Forms.ComboBox lineTerminatorStyleComboBox;
		private System.Windows.Forms.CheckBox createBackupCopyCheckBox;
		private System.Windows.Forms.GroupBox groupBox10;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.ComboBox recentFileCountComboBox;
		/// <summary>
		/// Public, so code outside the form can attach a Click handler; none is attached in this
		/// class.
		/// </summary>
		public System.Windows.Forms.Button clearRecentFilesButton;
		private System.Windows.Forms.CheckBox enableFoldingCheckBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The text as a whole number, or current when it is empty or not a number.
		/// </summary>
		static int ParseInt(string text, int current)
		{
			int value;
			// Negative text such as "-3" parses and is returned as is, so any range limit is left
			// to the caller.
			return int.TryParse(text, out value) ? value : current;
		}

		/// <summary>
		/// Copies the dialog state into the given properties object, one field at a time. A number
		/// field that does not parse keeps its previous value.
		/// </summary>
		public void GetProperties(GalsaViaProperties properties)
		{
			// "4" stores 4, while "" or "four" leaves TabIndent unchanged.
			properties.TabIndent                = ParseInt(tabSizeTextBox.Text, properties.TabIndent);
			properties.AllowCaretBeyondEOL      = caretBehindEOLCheckBox.Checked;
			properties.ShowMatchingBracket      = showBracketHighlighterCheckBox.Checked;
			properties.ShowLineNumbers          = showLineNumberCheckBox.Checked;
			properties.ShowSpaces               = showSpaceCharsCheckBox.Checked;
			properties.ShowTabs                 = showTabCharsCheckBox.Checked;
			properties.ShowEOLMarker            = showEOLMarkersCheckBox.Checked;
			properties.ShowInvalidLines         = showInvalidLinesCheckBox.Checked;
			properties.EnableFolding            = enableFoldingCheckBox.Checked;
			properties.ShowHorizontalRuler      = showHRulerCheckBox.Checked;
			properties.ShowVerticalRuler        = showVRulerCheckBox.Checked;
			properties.ConvertTabsToSpaces      = convertTabsToSpacesCheckBox.Checked;
			properties.UseAntiAliasedFont       = enableAAFontRenderingCheckBox.Checked;
			// Index 0 gives true; index 1, or -1 when nothing is selected, gives false.
			properties.MouseWheelScrollDown     = mouseWhellDirectionComboBox.SelectedIndex == 0;
			properties.MouseWheelTextZoom       = mouseWheelZoomCheckBox.Checked;
			properties.HideMouseCursor          = hideMouseCursorCheckBox.Checked;
			try {
				// GetCodePageByIndex turns the combo position into a code page, and
				// Encoding.GetEncoding builds the encoding from it. If either throws, the catch
				// swallows it and properties.Encoding keeps its previous value.
				properties.Encoding = System.Text.Encoding.GetEncoding(CharacterEncodings.GetCodePageByIndex(textEncodingComboBox.SelectedIndex));
			} catch (Exception) {
			}
			properties.VerticalRulerRow         = ParseInt(vRulerRowTextBox.Text, properties.VerticalRulerRow);
			// Index 0 gives None; any other index, including -1, gives FullRow.
			properties.LineViewerStyle          = lineMarkerStyleComboBox.SelectedIndex == 0 ? LineViewerStyle.None : LineViewerStyle.FullRow;
			// The size may be fractional, such as "10.5" from SizeInPoints. A size that does not
			// parse, or of zero or below, keeps the current font.
			float fontSize;
			if (float.TryParse(fontSizeComboBox.Text, out fontSize) && fontSize > 0) {
				properties.Font                     = new Font(fontListComboBox.Text, fontSize);
			}
			// Only index 0 gives Before; 1 or -1 gives After.
			properties.BracketMatchingStyle     = bracketMatchingStyleComboBox.SelectedIndex == 0 ? BracketMatchingStyle.Before : BracketMatchingStyle.After;
			properties.EnableEndConstructs      = enableEndConstructsCheckBox.Checked;
			properties.EnableCasing             = enableCasingCheckBox.Checked;
			properties.CreateBackupCopy         = createBackupCopyCheckBox.Checked;
			// The index is cast straight to the enum: 0, 1 and 2 become the NewLineType values 0,
			// 1 and 2.
			properties.NewLineType              = (NewLineType)lineTerminatorStyleComboBox.SelectedIndex;
			// The combo is editable, so typed values above 20 are accepted if they parse. A count
			// below 1 keeps the previous one: a recent list needs room for at least one file.
			int recentFileCount = ParseInt(recentFileCountComboBox.Text, properties.RecentFileCount);
			if (recentFileCount > 0) {
				properties.RecentFileCount      = recentFileCount;
			}
		}


		/// <summary>
		/// Loads properties into the controls, the reverse of GetProperties. It assigns
		/// SelectedIndex on combos whose items the constructor adds, so it must run after
		/// construction; an index outside a combo's items throws ArgumentOutOfRangeException.
		/// </summary>
		public void SetProperties(GalsaViaProperties properties)
		{
			tabSizeTextBox.Text                 = properties.TabIndent.ToString();
			caretBehindEOLCheckBox.Checked      = properties.AllowCaretBeyondEOL;
			showBracketHighlighterCheckBox.Checked = properties.ShowMatchingBracket;
			showLineNumberCheckBox.Checked      = properties.ShowLineNumbers;
			showSpaceCharsCheckBox.Checked      = properties.ShowSpaces;
			showTabCharsCheckBox.Checked        = properties.ShowTabs;
			showEOLMarkersCheckBox.Checked      = properties.ShowEOLMarker;
			showInvalidLinesCheckBox.Checked    = properties.ShowInvalidLines;
			enableFoldingCheckBox.Checked       = properties.EnableFolding;
			showHRulerCheckBox.Checked          = properties.ShowHorizontalRuler;
			showVRulerCheckBox.Checked          = properties.ShowVerticalRuler;
			convertTabsToSpacesCheckBox.Checked = properties.ConvertTabsToSpaces;
			enableAAFontRenderingCheckBox.Checked = properties.UseAntiAliasedFont;
			// The inverse of GetProperties: true selects item 0.
			mouseWhellDirectionComboBox.SelectedIndex = properties.MouseWheelScrollDown ? 0 : 1;
			mouseWheelZoomCheckBox.Checked      = properties.MouseWheelTextZoom;
			hideMouseCursorCheckBox.Checked     = properties.HideMouseCursor;
			// The encoding is fetched again by WebName and its CodePage handed to
			// GetEncodingIndex. The result is used as the position in the list the constructor
			// filled from CharacterEncodings.Names.
			textEncodingComboBox.SelectedIndex  = CharacterEncodings.GetEncodingIndex(System.Text.Encoding.GetEncoding(properties.Encoding.WebName).CodePage);
			vRulerRowTextBox.Text               = properties.VerticalRulerRow.ToString();
			lineMarkerStyleComboBox.SelectedIndex = properties.LineViewerStyle == LineViewerStyle.None ? 0 : 1;
			fontListComboBox.Text               = properties.Font.Name;
			// SizeInPoints can be fractional. GetProperties parses this text back as a float.
			fontSizeComboBox.Text               = properties.Font.SizeInPoints.ToString();
			// The enum value is used directly as the index. It pairs with GetProperties, which
			// reads index 0 as Before, when Before is 0 and After is 1.
			bracketMatchingStyleComboBox.SelectedIndex   = (properties.BracketMatchingStyle == BracketMatchingStyle.Before) ? (int)BracketMatchingStyle.Before : (int)BracketMatchingStyle.After;
			enableEndConstructsCheckBox.Checked = properties.EnableEndConstructs;
			enableCasingCheckBox.Checked        = properties.EnableCasing;
			createBackupCopyCheckBox.Checked    = properties.CreateBackupCopy;
			lineTerminatorStyleComboBox.SelectedIndex = (int)properties.NewLineType;
			// Written as text rather than an index, since the editable combo may hold counts
			// outside its 1 to 20 items.
			recentFileCountComboBox.Text        = properties.RecentFileCount.ToString();
		}
		/// <summary>
		/// Builds the controls, then fills the lists that SetProperties indexes into. BeginUpdate
		/// and EndUpdate around each fill keep a combo from repainting once per added item.
		/// </summary>
		public OptionForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			textEncodingComboBox.BeginUpdate();
			foreach (string encodingName in CharacterEncodings.Names) {
				textEncodingComboBox.Items.Add(encodingName);
			}
			textEncodingComboBox.EndUpdate();

			fontSizeComboBox.BeginUpdate();
			// Sizes are added as int items, so 12 shows as "12", which GetProperties parses back
			// as a float.
			for (int i = 6; i <= 24; ++i) {
				fontSizeComboBox.Items.Add(i);
			}
			fontSizeComboBox.EndUpdate();

			fontListComboBox.BeginUpdate();
			InstalledFontCollection fc = new System.Drawing.Text.InstalledFontCollection();
			foreach (FontFamily ff in fc.Families) {
				// Families lacking any one of the regular, bold or italic styles are left out of
				// the list.
				if (ff.IsStyleAvailable(FontStyle.Regular) &&
				    ff.IsStyleAvailable(FontStyle.Bold) &&
				    ff.IsStyleAvailable(FontStyle.Italic)) {
					fontListComboBox.Items.Add(ff.Name);
				}
			}
			// Only the name strings are kept in the combo, so the collection can be disposed once
			// the loop ends.
			fc.Dispose();
			fontListComboBox.EndUpdate();

			recentFileCountComboBox.BeginUpdate();
			// These are suggestions only; GetProperties reads whatever number is typed, if it is 1
			// or more.
			for (int i = 1; i <= 20; ++i) {
				recentFileCountComboBox.Items.Add(i);
			}
			recentFileCountComboBox.EndUpdate();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are disposed only when disposing is true; base.Dispose runs in
			// both cases.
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
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageCommon = new System.Windows.Forms.TabPage();
			this.groupBox10 = new System.Windows.Forms.GroupBox();
			this.clearRecentFilesButton = new System.Windows.Forms.Button();
			this.recentFileCountComboBox = new System.Windows.Forms.ComboBox();
			this.label12 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textEncodingComboBox = new System.Windows.Forms.ComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.fontSizeComboBox = new System.Windows.Forms.ComboBox();
			this.fontListComboBox = new System.Windows.Forms.ComboBox();
			this.mouseWheelZoomCheckBox = new System.Windows.Forms.CheckBox();
			this.enableAAFontRenderingCheckBox = new System.Windows.Forms.CheckBox();
			this.tabPageMarkerAndRule = new System.Windows.Forms.TabPage();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.enableFoldingCheckBox = new System.Windows.Forms.CheckBox();
			this.bracketMatchingStyleComboBox = new System.Windows.Forms.ComboBox();
			this.vRulerRowTextBox = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.showTabCharsCheckBox = new System.Windows.Forms.CheckBox();
			this.showSpaceCharsCheckBox = new System.Windows.Forms.CheckBox();
			this.showEOLMarkersCheckBox = new System.Windows.Forms.CheckBox();
			this.showInvalidLinesCheckBox = new System.Windows.Forms.CheckBox();
			this.showBracketHighlighterCheckBox = new System.Windows.Forms.CheckBox();
			this.lineMarkerStyleComboBox = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.showLineNumberCheckBox = new System.Windows.Forms.CheckBox();
			this.showVRulerCheckBox = new System.Windows.Forms.CheckBox();
			this.showHRulerCheckBox = new System.Windows.Forms.CheckBox();
			this.tabPageBehavior = new System.Windows.Forms.TabPage();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.mouseWhellDirectionComboBox = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.hideMouseCursorCheckBox = new System.Windows.Forms.CheckBox();
			this.caretBehindEOLCheckBox = new System.Windows.Forms.CheckBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.convertTabsToSpacesCheckBox = new System.Windows.Forms.CheckBox();
			this.tabSizeTextBox = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.tabPageOther = new System.Windows.Forms.TabPage();
			this.groupBox9 = new System.Windows.Forms.GroupBox();
			this.lineTerminatorStyleComboBox = new System.Windows.Forms.ComboBox();
			this.label11 = new System.Windows.Forms.Label();
			this.createBackupCopyCheckBox = new System.Windows.Forms.CheckBox();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.enableCasingCheckBox = new System.Windows.Forms.CheckBox();
			this.enableEndConstructsCheckBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.tabPageCommon.SuspendLayout();
			this.groupBox10.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPageMarkerAndRule.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.tabPageBehavior.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.tabPageOther.SuspendLayout();
			this.groupBox9.SuspendLayout();
			this.groupBox7.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPageCommon);
			this.tabControl.Controls.Add(this.tabPageMarkerAndRule);
			this.tabControl.Controls.Add(this.tabPageBehavior);
			this.tabControl.Controls.Add(this.tabPageOther);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Top;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(458, 384);
			this.tabControl.TabIndex = 0;
			// 
			// tabPageCommon
			// 
			this.tabPageCommon.Controls.Add(this.groupBox10);
			this.tabPageCommon.Controls.Add(this.groupBox2);
			this.tabPageCommon.Controls.Add(this.groupBox1);
			this.tabPageCommon.Location = new System.Drawing.Point(4, 21);
			this.tabPageCommon.Name = "tabPageCommon";
			this.tabPageCommon.Size = new System.Drawing.Size(450, 359);
			this.tabPageCommon.TabIndex = 0;
			this.tabPageCommon.Text = "共\u901a";
			// 
			// groupBox10
			// 
			this.groupBox10.Controls.Add(this.clearRecentFilesButton);
			this.groupBox10.Controls.Add(this.recentFileCountComboBox);
			this.groupBox10.Controls.Add(this.label12);
			this.groupBox10.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox10.Location = new System.Drawing.Point(8, 256);
			this.groupBox10.Name = "groupBox10";
			this.groupBox10.Size = new System.Drawing.Size(424, 72);
			this.groupBox10.TabIndex = 3;
			this.groupBox10.TabStop = false;
			this.groupBox10.Text = "最近使ったファイル";
			// 
			// clearRecentFilesButton
			// 
			this.clearRecentFilesButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.clearRecentFilesButton.Location = new System.Drawing.Point(264, 32);
			this.clearRecentFilesButton.Name = "clearRecentFilesButton";
			this.clearRecentFilesButton.Size = new System.Drawing.Size(128, 23);
			this.clearRecentFilesButton.TabIndex = 2;
			this.clearRecentFilesButton.Text = "ファイルリストのクリア";
			// 
			// recentFileCountComboBox
			// 
			this.recentFileCountComboBox.Location = new System.Drawing.Point(88, 32);
			this.recentFileCountComboBox.Name = "recentFileCountComboBox";
			this.recentFileCountComboBox.Size = new System.Drawing.Size(88, 20);
			this.recentFileCountComboBox.TabIndex = 1;
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(16, 32);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(64, 16);
			this.label12.TabIndex = 0;
			this.label12.Text = "\u4fdd\u5b58\u3059\u308b\u6570:";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.textEncodingComboBox);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(8, 160);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(432, 80);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "\u30d5\u30a1\u30a4\u30eb\u30a8\u30f3\u30b3\u30fc\u30c7\u30a3\u30f3\u30b0";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(168, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "\u30a8\u30f3\u30b3\u30fc\u30c7\u30a3\u30f3\u30b0(&E):";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textEncodingComboBox
			// 
			this.textEncodingComboBox.Location = new System.Drawing.Point(16, 48);
			this.textEncodingComboBox.Name = "textEncodingComboBox";
			this.textEncodingComboBox.Size = new System.Drawing.Size(376, 20);
			this.textEncodingComboBox.TabIndex = 1;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.fontSizeComboBox);
			this.groupBox1.Controls.Add(this.fontListComboBox);
			this.groupBox1.Controls.Add(this.mouseWheelZoomCheckBox);
			this.groupBox1.Controls.Add(this.enableAAFontRenderingCheckBox);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(432, 136);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "フォント";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(304, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 16);
			this.label3.TabIndex = 2;
			this.label3.Text = "サイズ:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "テキストフォント:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// fontSizeComboBox
			// 
			this.fontSizeComboBox.Location = new System.Drawing.Point(304, 48);
			this.fontSizeComboBox.Name = "fontSizeComboBox";
			this.fontSizeComboBox.Size = new System.Drawing.Size(88, 20);
			this.fontSizeComboBox.TabIndex = 3;
			// 
			// fontListComboBox
			// 
			this.fontListComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.fontListComboBox.Location = new System.Drawing.Point(16, 48);
			this.fontListComboBox.Name = "fontListComboBox";
			this.fontListComboBox.Size = new System.Drawing.Size(264, 20);
			this.fontListComboBox.TabIndex = 1;
			this.fontListComboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.fontListComboBox_DrawItem);
			// 
			// mouseWheelZoomCheckBox
			// 
			this.mouseWheelZoomCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.mouseWheelZoomCheckBox.Location = new System.Drawing.Point(16, 104);
			this.mouseWheelZoomCheckBox.Name = "mouseWheelZoomCheckBox";
			this.mouseWheelZoomCheckBox.Size = new System.Drawing.Size(136, 24);
			this.mouseWheelZoomCheckBox.TabIndex = 5;
			this.mouseWheelZoomCheckBox.Text = "マウスホイールでズーム";
			// 
			// enableAAFontRenderingCheckBox
			// 
			this.enableAAFontRenderingCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.enableAAFontRenderingCheckBox.Location = new System.Drawing.Point(16, 80);
			this.enableAAFontRenderingCheckBox.Name = "enableAAFontRenderingCheckBox";
			this.enableAAFontRenderingCheckBox.Size = new System.Drawing.Size(144, 24);
			this.enableAAFontRenderingCheckBox.TabIndex = 4;
			this.enableAAFontRenderingCheckBox.Text = "アンチエイリアスを有効";
			// 
			// tabPageMarkerAndRule
			// 
			this.tabPageMarkerAndRule.Controls.Add(this.groupBox4);
			this.tabPageMarkerAndRule.Location = new System.Drawing.Point(4, 21);
			this.tabPageMarkerAndRule.Name = "tabPageMarkerAndRule";
			this.tabPageMarkerAndRule.Size = new System.Drawing.Size(450, 359);
			this.tabPageMarkerAndRule.TabIndex = 1;
			this.tabPageMarkerAndRule.Text = "マーカーとルール";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.enableFoldingCheckBox);
			this.groupBox4.Controls.Add(this.bracketMatchingStyleComboBox);
			this.groupBox4.Controls.Add(this.vRulerRowTextBox);
			this.groupBox4.Controls.Add(this.label5);
			this.groupBox4.Controls.Add(this.showTabCharsCheckBox);
			this.groupBox4.Controls.Add(this.showSpaceCharsCheckBox);
			this.groupBox4.Controls.Add(this.showEOLMarkersCheckBox);
			this.groupBox4.Controls.Add(this.showInvalidLinesCheckBox);
			this.groupBox4.Controls.Add(this.showBracketHighlighterCheckBox);
			this.groupBox4.Controls.Add(this.lineMarkerStyleComboBox);
			this.groupBox4.Controls.Add(this.label4);
			this.groupBox4.Controls.Add(this.showLineNumberCheckBox);
			this.groupBox4.Controls.Add(this.showVRulerCheckBox);
			this.groupBox4.Controls.Add(this.showHRulerCheckBox);
			this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox4.Location = new System.Drawing.Point(8, 8);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(432, 336);
			this.groupBox4.TabIndex = 0;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "マーカーとルール";
			// 
			// enableFoldingCheckBox
			// 
			this.enableFoldingCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.enableFoldingCheckBox.Location = new System.Drawing.Point(16, 176);
			this.enableFoldingCheckBox.Name = "enableFoldingCheckBox";
			this.enableFoldingCheckBox.Size = new System.Drawing.Size(200, 24);
			this.enableFoldingCheckBox.TabIndex = 14;
			this.enableFoldingCheckBox.Text = "行番号とのセパレータを表示(&F)";
			// 
			// bracketMatchingStyleComboBox
			// 
			this.bracketMatchingStyleComboBox.Items.AddRange(new object[] {
			                                                              	"キャレット前",
			                                                              	"キャレット後"});
			this.bracketMatchingStyleComboBox.Location = new System.Drawing.Point(200, 200);
			this.bracketMatchingStyleComboBox.Name = "bracketMatchingStyleComboBox";
			this.bracketMatchingStyleComboBox.Size = new System.Drawing.Size(121, 20);
			this.bracketMatchingStyleComboBox.TabIndex = 9;
			// 
			// vRulerRowTextBox
			// 
			this.vRulerRowTextBox.Location = new System.Drawing.Point(96, 80);
			this.vRulerRowTextBox.Name = "vRulerRowTextBox";
			this.vRulerRowTextBox.TabIndex = 3;
			this.vRulerRowTextBox.Text = "40";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(64, 80);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(24, 16);
			this.label5.TabIndex = 2;
			this.label5.Text = "列:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// showTabCharsCheckBox
			// 
			this.showTabCharsCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.showTabCharsCheckBox.Location = new System.Drawing.Point(16, 296);
			this.showTabCharsCheckBox.Name = "showTabCharsCheckBox";
			this.showTabCharsCheckBox.Size = new System.Drawing.Size(192, 24);
			this.showTabCharsCheckBox.TabIndex = 13;
			this.showTabCharsCheckBox.Text = "タブを表示(&T)";
			// 
			// showSpaceCharsCheckBox
			// 
			this.showSpaceCharsCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.showSpaceCharsCheckBox.Location = new System.Drawing.Point(16, 272);
			this.showSpaceCharsCheckBox.Name = "showSpaceCharsCheckBox";
			this.showSpaceCharsCheckBox.Size = new System.Drawing.Size(200, 24);
			this.showSpaceCharsCheckBox.TabIndex = 12;
			this.showSpaceCharsCheckBox.Text = "スペースを表示(&S)";
			// 
			// showEOLMarkersCheckBox
			// 
			this.showEOLMarkersCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.showEOLMarkersCheckBox.Location = new System.Drawing.Point(16, 248);
			this.showEOLMarkersCheckBox.Name = "showEOLMarkersCheckBox";
			this.showEOLMarkersCheckBox.Size = new System.Drawing.Size(192, 24);
			this.showEOLMarkersCheckBox.TabIndex = 11;
			this.showEOLMarkersCheckBox.Text = "EOLマーカーを表示(&E)";
			// 
			// showInvalidLinesCheckBox
			// 
			this.showInvalidLinesCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.showInvalidLinesCheckBox.Location = new System.Drawing.Point(16, 224);
			this.showInvalidLinesCheckBox.Name = "showInvalidLinesCheckBox";
			this.showInvalidLinesCheckBox.Size = new System.Drawing.Size(152, 24);
			this.showInvalidLinesCheckBox.TabIndex = 10;
			this.showInvalidLinesCheckBox.Text = "無効な行を表示(&I)";
			// 
			// showBracketHighlighterCheckBox
			// 
			this.showBracketHighlighterCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.showBracketHighlighterCheckBox.Location = new System.Drawing.Point(16, 200);
			this.showBracketHighlighterCheckBox.Name = "showBracketHighlighterCheckBox";
			this.showBracketHighlighterCheckBox.Size = new System.Drawing.Size(184, 24);
			this.showBracketHighlighterCheckBox.TabIndex = 8;
			this.showBracketHighlighterCheckBox.Text = "一致するブロックをハイライト(&M)";
			// 
			// lineMarkerStyleComboBox
			// 
			this.lineMarkerStyleComboBox.Items.AddRange(new object[] {
			                                                         	"なし",
			                                                         	"1行"});
			this.lineMarkerStyleComboBox.Location = new System.Drawing.Point(152, 118);
			this.lineMarkerStyleComboBox.Name = "lineMarkerStyleComboBox";
			this.lineMarkerStyleComboBox.Size = new System.Drawing.Size(121, 20);
			this.lineMarkerStyleComboBox.TabIndex = 5;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 120);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(136, 16);
			this.label4.TabIndex = 4;
			this.label4.Text = "ラインマーカースタイル(&A):";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// showLineNumberCheckBox
			// 
			this.showLineNumberCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.showLineNumberCheckBox.Location = new System.Drawing.Point(16, 152);
			this.showLineNumberCheckBox.Name = "showLineNumberCheckBox";
			this.showLineNumberCheckBox.Size = new System.Drawing.Size(144, 24);
			this.showLineNumberCheckBox.TabIndex = 6;
			this.showLineNumberCheckBox.Text = "行番号を表示(&L)";
			// 
			// showVRulerCheckBox
			// 
			this.showVRulerCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.showVRulerCheckBox.Location = new System.Drawing.Point(16, 48);
			this.showVRulerCheckBox.Name = "showVRulerCheckBox";
			this.showVRulerCheckBox.Size = new System.Drawing.Size(160, 24);
			this.showVRulerCheckBox.TabIndex = 1;
			this.showVRulerCheckBox.Text = "行ルーラを表示(&C)";
			// 
			// showHRulerCheckBox
			// 
			this.showHRulerCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.showHRulerCheckBox.Location = new System.Drawing.Point(16, 24);
			this.showHRulerCheckBox.Name = "showHRulerCheckBox";
			this.showHRulerCheckBox.Size = new System.Drawing.Size(168, 24);
			this.showHRulerCheckBox.TabIndex = 0;
			this.showHRulerCheckBox.Text = "水平ルーラを表示(&H)";
			// 
			// tabPageBehavior
			// 
			this.tabPageBehavior.Controls.Add(this.groupBox6);
			this.tabPageBehavior.Controls.Add(this.groupBox5);
			this.tabPageBehavior.Location = new System.Drawing.Point(4, 21);
			this.tabPageBehavior.Name = "tabPageBehavior";
			this.tabPageBehavior.Size = new System.Drawing.Size(450, 359);
			this.tabPageBehavior.TabIndex = 2;
			this.tabPageBehavior.Text = "動作";
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.mouseWhellDirectionComboBox);
			this.groupBox6.Controls.Add(this.label9);
			this.groupBox6.Controls.Add(this.hideMouseCursorCheckBox);
			this.groupBox6.Controls.Add(this.caretBehindEOLCheckBox);
			this.groupBox6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox6.Location = new System.Drawing.Point(8, 104);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(432, 120);
			this.groupBox6.TabIndex = 1;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "動作";
			// 
			// mouseWhellDirectionComboBox
			// 
			this.mouseWhellDirectionComboBox.Items.AddRange(new object[] {
			                                                             	"標準",
			                                                             	"反転"});
			this.mouseWhellDirectionComboBox.Location = new System.Drawing.Point(152, 80);
			this.mouseWhellDirectionComboBox.Name = "mouseWhellDirectionComboBox";
			this.mouseWhellDirectionComboBox.Size = new System.Drawing.Size(121, 20);
			this.mouseWhellDirectionComboBox.TabIndex = 5;
			this.mouseWhellDirectionComboBox.Text = "標準";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(16, 80);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(136, 23);
			this.label9.TabIndex = 4;
			this.label9.Text = "マウスホイールの方向(&M)";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// hideMouseCursorCheckBox
			// 
			this.hideMouseCursorCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.hideMouseCursorCheckBox.Location = new System.Drawing.Point(16, 48);
			this.hideMouseCursorCheckBox.Name = "hideMouseCursorCheckBox";
			this.hideMouseCursorCheckBox.Size = new System.Drawing.Size(232, 24);
			this.hideMouseCursorCheckBox.TabIndex = 3;
			this.hideMouseCursorCheckBox.Text = "文字入力中はマウスカーソルを隠す(&H)";
			// 
			// caretBehindEOLCheckBox
			// 
			this.caretBehindEOLCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.caretBehindEOLCheckBox.Location = new System.Drawing.Point(16, 24);
			this.caretBehindEOLCheckBox.Name = "caretBehindEOLCheckBox";
			this.caretBehindEOLCheckBox.Size = new System.Drawing.Size(184, 24);
			this.caretBehindEOLCheckBox.TabIndex = 0;
			this.caretBehindEOLCheckBox.Text = "EOLを越えてカーソルを移動";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.convertTabsToSpacesCheckBox);
			this.groupBox5.Controls.Add(this.tabSizeTextBox);
			this.groupBox5.Controls.Add(this.label6);
			this.groupBox5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox5.Location = new System.Drawing.Point(8, 8);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(432, 80);
			this.groupBox5.TabIndex = 0;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "タブ";
			// 
			// convertTabsToSpacesCheckBox
			// 
			this.convertTabsToSpacesCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.convertTabsToSpacesCheckBox.Location = new System.Drawing.Point(16, 48);
			this.convertTabsToSpacesCheckBox.Name = "convertTabsToSpacesCheckBox";
			this.convertTabsToSpacesCheckBox.Size = new System.Drawing.Size(152, 24);
			this.convertTabsToSpacesCheckBox.TabIndex = 6;
			this.convertTabsToSpacesCheckBox.Text = "タブをスペースに変換(&O)";
			// 
			// tabSizeTextBox
			// 
			this.tabSizeTextBox.Location = new System.Drawing.Point(112, 24);
			this.tabSizeTextBox.Name = "tabSizeTextBox";
			this.tabSizeTextBox.Size = new System.Drawing.Size(56, 19);
			this.tabSizeTextBox.TabIndex = 1;
			this.tabSizeTextBox.Text = "";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(16, 24);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(80, 16);
			this.label6.TabIndex = 0;
			this.label6.Text = "タブサイズ(&T)";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tabPageOther
			// 
			this.tabPageOther.Controls.Add(this.groupBox9);
			this.tabPageOther.Controls.Add(this.groupBox7);
			this.tabPageOther.Location = new System.Drawing.Point(4, 21);
			this.tabPageOther.Name = "tabPageOther";
			this.tabPageOther.Size = new System.Drawing.Size(450, 359);
			this.tabPageOther.TabIndex = 3;
			this.tabPageOther.Text = "その他";
			// 
			// groupBox9
			// 
			this.groupBox9.Controls.Add(this.lineTerminatorStyleComboBox);
			this.groupBox9.Controls.Add(this.label11);
			this.groupBox9.Controls.Add(this.createBackupCopyCheckBox);
			this.groupBox9.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox9.Location = new System.Drawing.Point(8, 8);
			this.groupBox9.Name = "groupBox9";
			this.groupBox9.Size = new System.Drawing.Size(424, 96);
			this.groupBox9.TabIndex = 2;
			this.groupBox9.TabStop = false;
			this.groupBox9.Text = "保存";
			// 
			// lineTerminatorStyleComboBox
			// 
			this.lineTerminatorStyleComboBox.Items.AddRange(new object[] {
			                                                             	"Windows (CRLF)",
			                                                             	"Unix (LF)",
			                                                             	"Macintosh (CR)"});
			this.lineTerminatorStyleComboBox.Location = new System.Drawing.Point(104, 56);
			this.lineTerminatorStyleComboBox.Name = "lineTerminatorStyleComboBox";
			this.lineTerminatorStyleComboBox.Size = new System.Drawing.Size(160, 20);
			this.lineTerminatorStyleComboBox.TabIndex = 2;
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(16, 56);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(80, 23);
			this.label11.TabIndex = 1;
			this.label11.Text = "行末スタイル(&I)";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// createBackupCopyCheckBox
			// 
			this.createBackupCopyCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.createBackupCopyCheckBox.Location = new System.Drawing.Point(16, 24);
			this.createBackupCopyCheckBox.Name = "createBackupCopyCheckBox";
			this.createBackupCopyCheckBox.Size = new System.Drawing.Size(248, 24);
			this.createBackupCopyCheckBox.TabIndex = 0;
			this.createBackupCopyCheckBox.Text = "バックアップを常に生成(&A)";
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add(this.enableCasingCheckBox);
			this.groupBox7.Controls.Add(this.enableEndConstructsCheckBox);
			this.groupBox7.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox7.Location = new System.Drawing.Point(8, 120);
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new System.Drawing.Size(424, 96);
			this.groupBox7.TabIndex = 0;
			this.groupBox7.TabStop = false;
			this.groupBox7.Text = "VBフォーマットオプション";
			// 
			// enableCasingCheckBox
			// 
			this.enableCasingCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.enableCasingCheckBox.Location = new System.Drawing.Point(16, 56);
			this.enableCasingCheckBox.Name = "enableCasingCheckBox";
			this.enableCasingCheckBox.Size = new System.Drawing.Size(216, 24);
			this.enableCasingCheckBox.TabIndex = 1;
			this.enableCasingCheckBox.Text = "キーワードを自動的に囲む";
			// 
			// enableEndConstructsCheckBox
			// 
			this.enableEndConstructsCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.enableEndConstructsCheckBox.Location = new System.Drawing.Point(16, 24);
			this.enableEndConstructsCheckBox.Name = "enableEndConstructsCheckBox";
			this.enableEndConstructsCheckBox.Size = new System.Drawing.Size(232, 24);
			this.enableEndConstructsCheckBox.TabIndex = 0;
			this.enableEndConstructsCheckBox.Text = "自動的にEndステートメントを挿入";
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(280, 400);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(368, 400);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "キャンセル";
			// 
			// OptionForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(458, 431);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionForm";
			this.ShowInTaskbar = false;
			this.Text = "オプション";
			this.tabControl.ResumeLayout(false);
			this.tabPageCommon.ResumeLayout(false);
			this.groupBox10.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.tabPageMarkerAndRule.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.tabPageBehavior.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.tabPageOther.ResumeLayout(false);
			this.groupBox9.ResumeLayout(false);
			this.groupBox7.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Hooked up in InitializeComponent, where the combo is set to OwnerDrawFixed. It draws
		/// each family name in that family at the form's own point size.
		/// </summary>
		void fontListComboBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			Graphics g = e.Graphics;
			e.DrawBackground();
			// The cast holds because only name strings are added to this combo. e.Index is -1 when
			// there is no item to draw, and then only the background is drawn.
			if (e.Index >= 0) {
				string fontname = (string)fontListComboBox.Items[e.Index];
				// Font here is the form's Font property. The sample font and brush are made per
				// item and disposed right after drawing.
				using (Font font = new Font(fontname, Font.SizeInPoints))
				using (SolidBrush brush = new SolidBrush(e.ForeColor)) {
					g.DrawString(fontname, font, brush, e.Bounds);
				}
			}
			// Drawn last, after the text, so the focus cue shows over the item when it has focus.
			e.DrawFocusRectangle();
		}
	}
}
