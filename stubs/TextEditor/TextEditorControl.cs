// Stand-in for part of the ICSharpCode.TextEditor control: the control itself (TextEditorControl,
// TextAreaControl), written from this program's callers. It holds one document, one or two views
// of it (Split), the editor properties, file loading and saving, and printing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Actions;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor
{
	/// <summary>
	/// One view of the document: a panel holding its text area.
	/// </summary>
	public class TextAreaControl : Panel
	{
		TextArea textArea;

		internal TextAreaControl(TextArea textArea) {
			this.textArea = textArea;
			textArea.Dock = DockStyle.Fill;
			Controls.Add(textArea);
		}

		public TextArea TextArea {
			get { return textArea; }
		}

		public Caret Caret {
			get { return textArea.Caret; }
		}

		public void ScrollToCaret() {
			textArea.ScrollToCaret();
		}
	}

	public class TextEditorControl : UserControl
	{
		// Initialised before the base constructor runs, since it may read Text or Font.
		DefaultDocument document = new DefaultDocument();
		ITextEditorProperties textEditorProperties = new DefaultTextEditorProperties();
		List<TextAreaControl> views = new List<TextAreaControl>();
		TextAreaControl activeTextAreaControl;
		Splitter splitter;
		string fileName;
		PrintDocument printDocument;
		// The next line to print.
		int printLine;
		static readonly StringFormat noClip = new StringFormat(StringFormatFlags.NoClip);

		public TextEditorControl() {
			activeTextAreaControl = new TextAreaControl(new TextArea(this, document, null));
			activeTextAreaControl.Dock = DockStyle.Fill;
			AddView(activeTextAreaControl);
			document.UpdateCommitted += new EventHandler(DocumentUpdateCommitted);
			Font = textEditorProperties.Font;

			printDocument = new PrintDocument();
			printDocument.BeginPrint += new PrintEventHandler(BeginPrint);
			printDocument.PrintPage += new PrintPageEventHandler(PrintPage);
		}

		public IDocument Document {
			get { return document; }
		}

		/// <summary>
		/// The view that last had the focus (the first one until then).
		/// </summary>
		public TextAreaControl ActiveTextAreaControl {
			get { return activeTextAreaControl; }
		}

		/// <summary>
		/// Setting applies the properties, the font included.
		/// </summary>
		public ITextEditorProperties TextEditorProperties {
			get { return textEditorProperties; }
			set {
				textEditorProperties = value;
				Font = value.Font;
			}
		}

		/// <summary>
		/// The whole document; setting it starts a fresh undo history.
		/// </summary>
		public override string Text {
			get { return document.TextContent; }
			set { document.TextContent = value; }
		}

		/// <summary>
		/// null for an untitled document.
		/// </summary>
		public string FileName {
			get { return fileName; }
			set { fileName = value; }
		}

		public Encoding Encoding {
			get { return textEditorProperties.Encoding; }
			set { textEditorProperties.Encoding = value; }
		}

		public bool EnableUndo {
			get { return document.CanUndo; }
		}

		public bool EnableRedo {
			get { return document.CanRedo; }
		}

		// Set to the standard controller on each use: Mono leaves the preview's or print dialog's on it.
		public PrintDocument PrintDocument {
			get {
				printDocument.PrintController = new StandardPrintController();
				return printDocument;
			}
		}

		/// <summary>
		/// Reads the file in Encoding (a byte-order mark wins); with autoLoadHighlighting the
		/// highlighting follows the file name.
		/// </summary>
		public void LoadFile(string fileName, bool autoLoadHighlighting) {
			using (StreamReader reader = new StreamReader(fileName, Encoding, true)) {
				Text = reader.ReadToEnd();
			}
			FileName = fileName;
			if (autoLoadHighlighting) {
				document.HighlightingStrategy = HighlightingStrategyFactory.CreateHighlightingStrategyForFile(fileName);
			}
		}

		/// <summary>
		/// Writes the text in Encoding, first copying an existing file to fileName + ".bak" when
		/// CreateBackupCopy is on.
		/// </summary>
		public void SaveFile(string fileName) {
			if (textEditorProperties.CreateBackupCopy && File.Exists(fileName)) {
				File.Copy(fileName, fileName + ".bak", true);
			}
			using (StreamWriter writer = new StreamWriter(fileName, false, Encoding)) {
				writer.Write(Text);
			}
			FileName = fileName;
		}

		public void SetHighlighting(string name) {
			document.HighlightingStrategy = HighlightingManager.Manager.FindHighlighter(name);
		}

		/// <summary>
		/// Changes made until EndUpdate are undone as one step.
		/// </summary>
		public void BeginUpdate() {
			document.BeginUndoGroup();
		}

		public void EndUpdate() {
			document.EndUndoGroup();
		}

		public void Undo() {
			activeTextAreaControl.TextArea.UndoStep();
		}

		public void Redo() {
			activeTextAreaControl.TextArea.RedoStep();
		}

		/// <summary>
		/// Shows a second view of the document above the first, or removes it again.
		/// </summary>
		public void Split() {
			if (views.Count == 1) {
				TextArea primary = views[0].TextArea;
				TextAreaControl second = new TextAreaControl(new TextArea(this, document, primary));
				second.Dock = DockStyle.Top;
				second.Height = ClientSize.Height / 2;
				splitter = new Splitter();
				splitter.Dock = DockStyle.Top;
				Controls.Add(splitter);
				AddView(second);
				second.Caret.Offset = primary.Caret.Offset;
			} else {
				TextAreaControl second = views[1];
				views.RemoveAt(1);
				activeTextAreaControl = views[0];
				Controls.Remove(second);
				Controls.Remove(splitter);
				second.Dispose();
				splitter.Dispose();
				splitter = null;
			}
		}

		void AddView(TextAreaControl view) {
			view.TextArea.Font = Font;
			view.TextArea.ContextMenu = ContextMenu;
			views.Add(view);
			Controls.Add(view);
		}

		internal void SetActiveTextArea(TextArea textArea) {
			foreach (TextAreaControl view in views) {
				if (view.TextArea == textArea) {
					activeTextAreaControl = view;
				}
			}
		}

		protected override void OnFontChanged(EventArgs e) {
			base.OnFontChanged(e);
			foreach (TextAreaControl view in views) {
				view.TextArea.Font = Font;
				// Mono's TextBox shrinks to one line on a font change; docking sizes it again.
				view.PerformLayout();
			}
		}

		// The menu set on the control opens on a right-click in the text.
		protected override void OnContextMenuChanged(EventArgs e) {
			base.OnContextMenuChanged(e);
			foreach (TextAreaControl view in views) {
				view.TextArea.ContextMenu = ContextMenu;
			}
		}

		protected override void OnGotFocus(EventArgs e) {
			base.OnGotFocus(e);
			activeTextAreaControl.TextArea.Focus();
		}

		void DocumentUpdateCommitted(object sender, EventArgs e) {
			foreach (TextAreaControl view in views) {
				view.TextArea.Invalidate();
			}
		}

		void BeginPrint(object sender, PrintEventArgs e) {
			printLine = 0;
		}

		// Draws the document's lines in the control's font inside the margins (tabs expanded to
		// TabIndent stops, a long line wrapping within them), and asks for another page while
		// lines are left. Mono's printer Graphics places text in points whatever its PageUnit, and
		// has an empty clip: hence the scale from hundredths of an inch, and NoClip.
		void PrintPage(object sender, PrintPageEventArgs e) {
			Graphics graphics = e.Graphics;
			float scale = printDocument.PrintController.IsPreview ? 1 : 0.72f;
			Font font = Font;
			RectangleF area = e.MarginBounds;
			float lineHeight = font.GetHeight(graphics);
			int tabIndent = Math.Max(1, textEditorProperties.TabIndent);
			float y = area.Top;
			while (printLine < document.TotalNumberOfLines) {
				LineSegment segment = document.GetLineSegment(printLine);
				string line = EditActionHelper.TabsToSpaces(document.GetText(segment.Offset, segment.Length), tabIndent);
				float height = Math.Max(lineHeight, graphics.MeasureString(line, font, new SizeF(area.Width, float.MaxValue)).Height);
				if (y + height > area.Bottom && y > area.Top) {
					break;
				}
				graphics.DrawString(line, font, Brushes.Black, new RectangleF(area.Left * scale, y * scale, area.Width * scale, Math.Min(height, area.Bottom - y) * scale), noClip);
				y += height;
				printLine++;
			}
			e.HasMorePages = printLine < document.TotalNumberOfLines;
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				printDocument.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
