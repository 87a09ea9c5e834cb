// Stand-in for part of the ICSharpCode.TextEditor control: the editing surface (TextArea, Caret,
// TextView, TextAreaClipboardHandler), written from this program's callers. The surface is a
// plain multi-line TextBox that mirrors the document character for character, so TextBox offsets
// are document offsets; every edit is made on the document and shown back in the TextBox.
// Mono's TextBox (6.8, measured) miscounts SelectionLength across line breaks, Select(start,
// length) can leave nothing selected, and SelectedText = ... can throw or garble when line breaks
// are involved. So the caret and the selection are kept here in document offsets; the TextBox
// selection is set as "collapse at start, then extend" and read as SelectionStart plus
// SelectedText.Length; and an edit is shown through SelectedText only when no line break is
// near it, else by setting the whole Text.
using System;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor
{
	public enum CaretMode
	{
		InsertMode,
		OverwriteMode
	}

	public class TextArea : TextBox
	{
		TextEditorControl motherTextEditorControl;
		DefaultDocument document;
		// For a second view (Split): the first view, whose KeyDown/DragEnter/DragDrop and caret
		// event handlers also hear this view.
		TextArea primary;
		Caret caret;
		SelectionManager selectionManager;
		TextAreaClipboardHandler clipboardHandler;
		TextView textView;
		// The selection, in document offsets.
		int selectionOffset;
		int selectionLength;
		// The fixed end of a selection made with the keyboard or the mouse.
		int anchor;
		// Set while this class writes into the TextBox, so the write is not taken as an edit.
		bool updating;
		// Set while an edit the TextBox made on its own is passed to the document.
		bool takingBoxEdit;
		static readonly char[] lineBreaks = new char[] { '\r', '\n' };

		internal TextArea(TextEditorControl motherTextEditorControl, DefaultDocument document, TextArea primary) {
			this.motherTextEditorControl = motherTextEditorControl;
			this.document = document;
			this.primary = primary;
			caret = new Caret(this, primary == null ? null : primary.Caret);
			selectionManager = new SelectionManager(this);
			clipboardHandler = new TextAreaClipboardHandler(this);
			textView = new TextView(this);

			Multiline = true;
			WordWrap = false;
			ScrollBars = ScrollBars.Both;
			AcceptsTab = true;
			AcceptsReturn = true;
			HideSelection = false;
			MaxLength = int.MaxValue;
			AllowDrop = true;
			updating = true;
			Text = document.TextContent;
			updating = false;
			document.DocumentChanged += new DocumentEventHandler(DocumentChangedHandler);
		}

		public IDocument Document {
			get { return document; }
		}

		public Caret Caret {
			get { return caret; }
		}

		public SelectionManager SelectionManager {
			get { return selectionManager; }
		}

		public TextAreaClipboardHandler ClipboardHandler {
			get { return clipboardHandler; }
		}

		public TextView TextView {
			get { return textView; }
		}

		public ITextEditorProperties TextEditorProperties {
			get { return motherTextEditorControl.TextEditorProperties; }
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

		internal void UndoStep() {
			int offset = document.Undo();
			if (offset >= 0) {
				caret.Offset = offset;
			}
		}

		internal void RedoStep() {
			int offset = document.Redo();
			if (offset >= 0) {
				caret.Offset = offset;
			}
		}

		internal int SelectionOffset {
			get { return selectionOffset; }
		}

		internal int SelectedLength {
			get { return selectionLength; }
		}

		// Selects (also in the TextBox); the caret keeps its offset.
		internal void SelectRange(int offset, int length) {
			selectionOffset = offset;
			selectionLength = length;
			updating = true;
			try {
				SetBoxSelection(offset, length);
			} finally {
				updating = false;
			}
			anchor = caret.Offset == offset ? offset + length : offset;
		}

		// Collapses at offset, then extends: the order in which Mono's TextBox selects right.
		void SetBoxSelection(int offset, int length) {
			SelectionLength = 0;
			SelectionStart = offset;
			if (length > 0) {
				SelectionLength = length;
			}
		}

		// Puts the TextBox caret at offset, with nothing selected.
		internal void ShowCaret(int offset) {
			SelectRange(offset, 0);
			anchor = offset;
		}

		// Replaces the selection, or inserts at the caret, and puts the caret after the new text.
		internal void ReplaceSelection(string text) {
			int start = selectionLength > 0 ? selectionOffset : caret.Offset;
			document.Replace(start, selectionLength, text);
			caret.Offset = start + text.Length;
		}

		void DocumentChangedHandler(object sender, DocumentEventArgs e) {
			if (takingBoxEdit) {
				TakeBoxCaret();
				return;
			}
			int oldCaret = caret.Offset;
			int newCaret;
			bool whole = e.Offset == 0 && e.Text.Length == document.TextLength;
			if (whole) {
				newCaret = Math.Min(oldCaret, document.TextLength);
			} else if (oldCaret >= e.Offset + e.Length) {
				newCaret = oldCaret + e.Text.Length - e.Length;
			} else if (oldCaret > e.Offset) {
				newCaret = e.Offset;
			} else {
				newCaret = oldCaret;
			}
			string text = document.TextContent;
			int end = e.Offset + e.Text.Length;
			bool nearBreak = whole || e.Text.IndexOfAny(lineBreaks) >= 0 || e.RemovedText.IndexOfAny(lineBreaks) >= 0
				|| (e.Offset > 0 && text[e.Offset - 1] == '\r') || (end < text.Length && text[end] == '\n');
			updating = true;
			try {
				if (nearBreak) {
					Text = text;
				} else {
					SetBoxSelection(e.Offset, e.Length);
					SelectedText = e.Text;
				}
			} finally {
				updating = false;
			}
			caret.SetOffset(newCaret, true);
		}

		// An edit the TextBox made by itself (one no key handler here covers) is passed to the
		// document as the replacement of the part that differs.
		void TakeBoxEdit() {
			string boxText = Text;
			string text = document.TextContent;
			if (boxText == text) {
				return;
			}
			int max = Math.Min(boxText.Length, text.Length);
			int prefix = 0;
			while (prefix < max && boxText[prefix] == text[prefix]) {
				prefix++;
			}
			int suffix = 0;
			while (suffix < max - prefix && boxText[boxText.Length - 1 - suffix] == text[text.Length - 1 - suffix]) {
				suffix++;
			}
			takingBoxEdit = true;
			try {
				document.Replace(prefix, text.Length - prefix - suffix, boxText.Substring(prefix, boxText.Length - prefix - suffix));
			} finally {
				takingBoxEdit = false;
			}
		}

		// Reads the caret from the TextBox after a key or the mouse moved it: the end of the
		// selection away from its anchor.
		void TakeBoxCaret() {
			if (updating) {
				return;
			}
			int start = SelectionStart;
			int length = SelectionLength > 0 ? SelectedText.Length : 0;
			selectionOffset = start;
			selectionLength = length;
			int offset;
			if (length == 0) {
				offset = start;
				anchor = start;
			} else if (start == anchor) {
				offset = start + length;
			} else if (start + length == anchor) {
				offset = start;
			} else {
				offset = start + length;
				anchor = start;
			}
			caret.SetOffset(offset, false);
		}

		protected override void OnTextChanged(EventArgs e) {
			base.OnTextChanged(e);
			if (!updating) {
				TakeBoxEdit();
			}
		}

		protected override void WndProc(ref Message m) {
			base.WndProc(ref m);
			switch (m.Msg) {
				case 0x100: // WM_KEYDOWN
				case 0x101: // WM_KEYUP
				case 0x104: // WM_SYSKEYDOWN
				case 0x201: // WM_LBUTTONDOWN
				case 0x202: // WM_LBUTTONUP
				case 0x203: // WM_LBUTTONDBLCLK
					TakeBoxCaret();
					break;
				case 0x200: // WM_MOUSEMOVE
					if (Control.MouseButtons != MouseButtons.None) {
						TakeBoxCaret();
					}
					break;
			}
		}

		// Keys that the TextBox, the form's menu or the context menu would otherwise take first.
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			switch (keyData) {
				case Keys.Control | Keys.Z:
					UndoStep();
					return true;
				case Keys.Control | Keys.Y:
					RedoStep();
					return true;
				case Keys.Control | Keys.X:
				case Keys.Shift | Keys.Delete:
					clipboardHandler.Cut(this, EventArgs.Empty);
					return true;
				case Keys.Control | Keys.C:
				case Keys.Control | Keys.Insert:
					clipboardHandler.Copy(this, EventArgs.Empty);
					return true;
				case Keys.Control | Keys.V:
				case Keys.Shift | Keys.Insert:
					clipboardHandler.Paste(this, EventArgs.Empty);
					return true;
				case Keys.Control | Keys.A:
					clipboardHandler.SelectAll(this, EventArgs.Empty);
					return true;
				case Keys.Delete:
					clipboardHandler.Delete(this, EventArgs.Empty);
					return true;
				case Keys.Insert:
					caret.CaretMode = caret.CaretMode == CaretMode.InsertMode ? CaretMode.OverwriteMode : CaretMode.InsertMode;
					return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
			if (primary != null && !e.Handled) {
				primary.RaiseKeyDown(e);
			}
			if (e.Handled || e.Alt) {
				return;
			}
			bool handled = true;
			switch (e.KeyCode) {
				case Keys.Enter:
					InsertLineTerminator();
					break;
				case Keys.Tab:
					if (e.Control) {
						handled = false;
					} else {
						InsertTab();
					}
					break;
				case Keys.Back:
					if (e.Control) {
						handled = false;
					} else {
						Backspace();
					}
					break;
				default:
					handled = false;
					break;
			}
			if (handled) {
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
		}

		// Typed characters; the TextBox never inserts one itself.
		protected override void OnKeyPress(KeyPressEventArgs e) {
			base.OnKeyPress(e);
			if (!e.Handled && !char.IsControl(e.KeyChar)) {
				int length = selectionLength;
				int start = length > 0 ? selectionOffset : caret.Offset;
				if (length == 0 && caret.CaretMode == CaretMode.OverwriteMode) {
					LineSegment segment = document.GetLineSegment(caret.Line);
					if (start < segment.Offset + segment.Length) {
						length = 1;
					}
				}
				document.Replace(start, length, e.KeyChar.ToString());
				caret.Offset = start + 1;
			}
			e.Handled = true;
		}

		protected override void OnMouseWheel(MouseEventArgs e) {
			if ((Control.ModifierKeys & Keys.Control) != 0 && TextEditorProperties.MouseWheelTextZoom) {
				Font font = motherTextEditorControl.Font;
				float size = font.SizeInPoints * (e.Delta > 0 ? 1.2f : 0.8f);
				if (size >= 1) {
					motherTextEditorControl.Font = new Font(font.Name, size);
				}
				HandledMouseEventArgs handledArgs = e as HandledMouseEventArgs;
				if (handledArgs != null) {
					handledArgs.Handled = true;
				}
				return;
			}
			base.OnMouseWheel(e);
		}

		protected override void OnEnter(EventArgs e) {
			base.OnEnter(e);
			motherTextEditorControl.SetActiveTextArea(this);
		}

		protected override void OnDragEnter(DragEventArgs e) {
			base.OnDragEnter(e);
			if (primary != null) {
				primary.RaiseDragEnter(e);
			}
		}

		protected override void OnDragDrop(DragEventArgs e) {
			base.OnDragDrop(e);
			if (primary != null) {
				primary.RaiseDragDrop(e);
			}
		}

		void RaiseKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
		}

		void RaiseDragEnter(DragEventArgs e) {
			base.OnDragEnter(e);
		}

		void RaiseDragDrop(DragEventArgs e) {
			base.OnDragDrop(e);
		}

		// Enter: the line terminator, then the formatting strategy formats the new line.
		void InsertLineTerminator() {
			document.BeginUndoGroup();
			try {
				ReplaceSelection(TextEditorProperties.LineTerminator);
				document.FormattingStrategy.FormatLine(this, caret.Line, caret.Offset, '\n');
			} finally {
				document.EndUndoGroup();
			}
		}

		// Tab: a tab, or spaces up to the next TabIndent stop when ConvertTabsToSpaces is on.
		void InsertTab() {
			ITextEditorProperties properties = TextEditorProperties;
			if (properties.ConvertTabsToSpaces) {
				int start = selectionLength > 0 ? selectionOffset : caret.Offset;
				Point position = document.OffsetToPosition(start);
				int tabIndent = Math.Max(1, properties.TabIndent);
				int column = textView.GetVisualColumn(position.Y, position.X);
				ReplaceSelection(new string(' ', tabIndent - column % tabIndent));
			} else {
				ReplaceSelection("\t");
			}
		}

		void Backspace() {
			if (selectionLength > 0) {
				ReplaceSelection("");
				return;
			}
			int offset = caret.Offset;
			if (offset > 0) {
				string text = document.TextContent;
				int length = (offset >= 2 && text[offset - 1] == '\n' && text[offset - 2] == '\r') ? 2 : 1;
				document.Remove(offset - length, length);
				caret.Offset = offset - length;
			}
		}

		internal void DeleteForward() {
			if (selectionLength > 0) {
				ReplaceSelection("");
				return;
			}
			int offset = caret.Offset;
			string text = document.TextContent;
			if (offset < text.Length) {
				int length = (text[offset] == '\r' && offset + 1 < text.Length && text[offset + 1] == '\n') ? 2 : 1;
				document.Remove(offset, length);
				caret.Offset = offset;
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				document.DocumentChanged -= new DocumentEventHandler(DocumentChangedHandler);
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// The insertion point of a text area, as a document offset and as line/column (0-based,
	/// column in characters).
	/// </summary>
	public class Caret
	{
		TextArea textArea;
		// The first view's caret, whose handlers also hear this one (Split).
		Caret primary;
		int offset;
		CaretMode caretMode = CaretMode.InsertMode;

		public event EventHandler PositionChanged;
		public event EventHandler CaretModeChanged;

		internal Caret(TextArea textArea, Caret primary) {
			this.textArea = textArea;
			this.primary = primary;
		}

		/// <summary>
		/// Setting clamps into the document and moves the visible caret.
		/// </summary>
		public int Offset {
			get { return offset; }
			set { SetOffset(Math.Max(0, Math.Min(value, textArea.Document.TextContent.Length)), true); }
		}

		public int Line {
			get { return textArea.Document.OffsetToPosition(offset).Y; }
			set {
				int line = Math.Max(0, Math.Min(value, textArea.Document.TotalNumberOfLines - 1));
				Offset = textArea.Document.PositionToOffset(new Point(Column, line));
			}
		}

		public int Column {
			get { return textArea.Document.OffsetToPosition(offset).X; }
			set { Offset = textArea.Document.PositionToOffset(new Point(value, Line)); }
		}

		public CaretMode CaretMode {
			get { return caretMode; }
			set {
				if (caretMode != value) {
					caretMode = value;
					RaiseCaretModeChanged();
				}
			}
		}

		// show: also put the TextBox caret there. PositionChanged is raised when the offset
		// changed, and always after a document change (show).
		internal void SetOffset(int newOffset, bool show) {
			bool moved = newOffset != offset;
			offset = newOffset;
			if (show) {
				textArea.ShowCaret(newOffset);
			}
			if (moved || show) {
				RaisePositionChanged();
			}
		}

		void RaisePositionChanged() {
			if (PositionChanged != null) {
				PositionChanged(this, EventArgs.Empty);
			}
			if (primary != null) {
				primary.RaisePositionChanged();
			}
		}

		void RaiseCaretModeChanged() {
			if (CaretModeChanged != null) {
				CaretModeChanged(this, EventArgs.Empty);
			}
			if (primary != null) {
				primary.RaiseCaretModeChanged();
			}
		}
	}

	public class TextView
	{
		TextArea textArea;

		internal TextView(TextArea textArea) {
			this.textArea = textArea;
		}

		/// <summary>
		/// The column on screen: tabs run to the next TabIndent stop.
		/// </summary>
		public int GetVisualColumn(int line, int column) {
			IDocument document = textArea.Document;
			LineSegment segment = document.GetLineSegment(line);
			string text = document.GetText(segment.Offset, segment.Length);
			int tabIndent = Math.Max(1, textArea.TextEditorProperties.TabIndent);
			int visual = 0;
			for (int i = 0; i < column; i++) {
				if (i < text.Length && text[i] == '\t') {
					visual = (visual / tabIndent + 1) * tabIndent;
				} else {
					visual++;
				}
			}
			return visual;
		}
	}

	/// <summary>
	/// The Edit menu commands of a text area; each edit goes through the document.
	/// </summary>
	public class TextAreaClipboardHandler
	{
		TextArea textArea;

		internal TextAreaClipboardHandler(TextArea textArea) {
			this.textArea = textArea;
		}

		public bool EnableCut {
			get { return textArea.SelectionManager.HasSomethingSelected; }
		}

		public bool EnableCopy {
			get { return textArea.SelectionManager.HasSomethingSelected; }
		}

		public bool EnablePaste {
			get { return Clipboard.ContainsText(); }
		}

		public bool EnableDelete {
			get { return textArea.SelectionManager.HasSomethingSelected || textArea.Caret.Offset < textArea.Document.TextContent.Length; }
		}

		public bool EnableSelectAll {
			get { return true; }
		}

		public void Cut(object sender, EventArgs e) {
			if (textArea.SelectionManager.HasSomethingSelected) {
				Copy(sender, e);
				textArea.ReplaceSelection("");
			}
		}

		public void Copy(object sender, EventArgs e) {
			if (textArea.SelectionManager.HasSomethingSelected) {
				Clipboard.SetDataObject(textArea.Document.GetText(textArea.SelectionOffset, textArea.SelectedLength), true);
			}
		}

		public void Paste(object sender, EventArgs e) {
			if (Clipboard.ContainsText()) {
				textArea.ReplaceSelection(Clipboard.GetText());
			}
		}

		/// <summary>
		/// Removes the selection, or with none the character (or line break) after the caret.
		/// </summary>
		public void Delete(object sender, EventArgs e) {
			textArea.DeleteForward();
		}

		/// <summary>
		/// Selects the whole text; the caret goes to its end.
		/// </summary>
		public void SelectAll(object sender, EventArgs e) {
			textArea.Caret.Offset = textArea.Document.TextContent.Length;
			textArea.SelectRange(0, textArea.Document.TextContent.Length);
		}
	}
}
