// Stand-in for part of the ICSharpCode.TextEditor control: the document model (IDocument and its
// implementation, line segments, the undo history, bookmarks, change events), written from this
// program's callers.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ICSharpCode.TextEditor.Document
{
	public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);

	/// <summary>
	/// One change: at Offset, Length characters were replaced by Text.
	/// </summary>
	public class DocumentEventArgs : EventArgs
	{
		IDocument document;
		int offset;
		int length;
		string text;
		string removedText = "";

		public DocumentEventArgs(IDocument document, int offset, int length, string text) {
			this.document = document;
			this.offset = offset;
			this.length = length;
			this.text = text;
		}

		internal DocumentEventArgs(IDocument document, int offset, string removedText, string text) : this(document, offset, removedText.Length, text) {
			this.removedText = removedText;
		}

		internal string RemovedText {
			get { return removedText; }
		}

		public IDocument Document {
			get { return document; }
		}

		public int Offset {
			get { return offset; }
		}

		public int Length {
			get { return length; }
		}

		public string Text {
			get { return text; }
		}
	}

	/// <summary>
	/// A line of the document: Offset of its first character, Length without the line break.
	/// </summary>
	public class LineSegment
	{
		int offset;
		int length;

		internal LineSegment(int offset, int length) {
			this.offset = offset;
			this.length = length;
		}

		public int Offset {
			get { return offset; }
		}

		public int Length {
			get { return length; }
		}
	}

	public enum TextAreaUpdateType
	{
		WholeTextArea,
		SingleLine
	}

	/// <summary>
	/// A part of the views to redraw; the stand-in redraws them whole on CommitUpdate.
	/// </summary>
	public class TextAreaUpdate
	{
		public TextAreaUpdate(TextAreaUpdateType type, int line) {
		}

		public TextAreaUpdate(TextAreaUpdateType type) {
		}
	}

	public interface IDocument
	{
		string TextContent { get; set; }
		int TotalNumberOfLines { get; }
		List<LineSegment> LineSegmentCollection { get; }
		LineSegment GetLineSegment(int line);
		Point OffsetToPosition(int offset);
		int PositionToOffset(Point position);
		string GetText(int offset, int length);
		void Insert(int offset, string text);
		void Remove(int offset, int length);
		void Replace(int offset, int length, string text);
		IFormattingStrategy FormattingStrategy { get; set; }
		IHighlightingStrategy HighlightingStrategy { get; set; }
		BookmarkManager BookmarkManager { get; }
		void RequestUpdate(TextAreaUpdate update);
		void CommitUpdate();
		event DocumentEventHandler DocumentChanged;
	}

	/// <summary>
	/// The single source of truth of a TextEditorControl: its text, lines, undo history and
	/// bookmarks. Every change, from any source, goes through Replace (or TextContent) and raises
	/// DocumentChanged afterwards.
	/// </summary>
	internal class DefaultDocument : IDocument
	{
		class Change
		{
			public int Offset;
			public string Removed;
			public string Inserted;
		}

		string text = "";
		List<LineSegment> lines = new List<LineSegment>();
		List<List<Change>> undoStack = new List<List<Change>>();
		List<List<Change>> redoStack = new List<List<Change>>();
		List<Change> openGroup;
		int groupLevel;
		IFormattingStrategy formattingStrategy = new DefaultFormattingStrategy();
		IHighlightingStrategy highlightingStrategy = HighlightingManager.Manager.FindHighlighter("Default");
		BookmarkManager bookmarkManager = new BookmarkManager();

		public event DocumentEventHandler DocumentChanged;

		// Raised by CommitUpdate so that the views repaint.
		internal event EventHandler UpdateCommitted;

		public DefaultDocument() {
			UpdateLines();
		}

		/// <summary>
		/// Setting replaces the whole text and starts a fresh undo history.
		/// </summary>
		public string TextContent {
			get { return text; }
			set {
				undoStack.Clear();
				redoStack.Clear();
				Apply(0, text.Length, value == null ? "" : value, false);
			}
		}

		public int TextLength {
			get { return text.Length; }
		}

		public int TotalNumberOfLines {
			get { return lines.Count; }
		}

		public List<LineSegment> LineSegmentCollection {
			get { return lines; }
		}

		public LineSegment GetLineSegment(int line) {
			return lines[line];
		}

		public int GetLineNumberForOffset(int offset) {
			int low = 0;
			int high = lines.Count - 1;
			while (low < high) {
				int middle = (low + high + 1) / 2;
				if (lines[middle].Offset <= offset) {
					low = middle;
				} else {
					high = middle - 1;
				}
			}
			return low;
		}

		public Point OffsetToPosition(int offset) {
			offset = Math.Max(0, Math.Min(offset, text.Length));
			int line = GetLineNumberForOffset(offset);
			LineSegment segment = lines[line];
			return new Point(Math.Min(offset - segment.Offset, segment.Length), line);
		}

		public int PositionToOffset(Point position) {
			int line = Math.Max(0, Math.Min(position.Y, lines.Count - 1));
			LineSegment segment = lines[line];
			return segment.Offset + Math.Max(0, Math.Min(position.X, segment.Length));
		}

		public string GetText(int offset, int length) {
			return text.Substring(offset, length);
		}

		public void Insert(int offset, string text) {
			Replace(offset, 0, text);
		}

		public void Remove(int offset, int length) {
			Replace(offset, length, "");
		}

		public void Replace(int offset, int length, string text) {
			if (length == 0 && string.IsNullOrEmpty(text)) {
				return;
			}
			Apply(offset, length, text == null ? "" : text, true);
		}

		public IFormattingStrategy FormattingStrategy {
			get { return formattingStrategy; }
			set { formattingStrategy = value; }
		}

		public IHighlightingStrategy HighlightingStrategy {
			get { return highlightingStrategy; }
			set { highlightingStrategy = value; }
		}

		public BookmarkManager BookmarkManager {
			get { return bookmarkManager; }
		}

		// The views are redrawn whole on CommitUpdate, so a request needs no record.
		public void RequestUpdate(TextAreaUpdate update) {
		}

		public void CommitUpdate() {
			if (UpdateCommitted != null) {
				UpdateCommitted(this, EventArgs.Empty);
			}
		}

		public bool CanUndo {
			get { return undoStack.Count > 0; }
		}

		public bool CanRedo {
			get { return redoStack.Count > 0; }
		}

		/// <summary>
		/// Changes made between BeginUndoGroup and EndUndoGroup are undone as one step.
		/// </summary>
		public void BeginUndoGroup() {
			groupLevel++;
		}

		public void EndUndoGroup() {
			if (groupLevel > 0 && --groupLevel == 0 && openGroup != null) {
				undoStack.Add(openGroup);
				openGroup = null;
			}
		}

		/// <summary>
		/// Reverts the last step; returns the offset just after the restored text, or -1.
		/// </summary>
		public int Undo() {
			return Step(undoStack, redoStack, true);
		}

		public int Redo() {
			return Step(redoStack, undoStack, false);
		}

		int Step(List<List<Change>> from, List<List<Change>> to, bool undo) {
			if (from.Count == 0) {
				return -1;
			}
			List<Change> group = from[from.Count - 1];
			from.RemoveAt(from.Count - 1);
			int caret = -1;
			for (int i = 0; i < group.Count; i++) {
				Change change = group[undo ? group.Count - 1 - i : i];
				string oldText = undo ? change.Inserted : change.Removed;
				string newText = undo ? change.Removed : change.Inserted;
				Apply(change.Offset, oldText.Length, newText, false);
				caret = change.Offset + newText.Length;
			}
			to.Add(group);
			return caret;
		}

		void Apply(int offset, int length, string newText, bool record) {
			string removed = text.Substring(offset, length);
			int firstLine = GetLineNumberForOffset(offset);
			int oldLineCount = lines.Count;
			text = text.Substring(0, offset) + newText + text.Substring(offset + length);
			UpdateLines();
			bookmarkManager.MoveMarks(firstLine, lines.Count - oldLineCount);

			if (record) {
				redoStack.Clear();
				Change change = new Change();
				change.Offset = offset;
				change.Removed = removed;
				change.Inserted = newText;
				if (groupLevel > 0) {
					if (openGroup == null) {
						openGroup = new List<Change>();
					}
					openGroup.Add(change);
				} else {
					List<Change> group = new List<Change>();
					group.Add(change);
					undoStack.Add(group);
				}
			}
			if (DocumentChanged != null) {
				DocumentChanged(this, new DocumentEventArgs(this, offset, removed, newText));
			}
		}

		// Lines break at "\r\n", "\n" and "\r"; the last line has no break.
		void UpdateLines() {
			lines.Clear();
			int start = 0;
			int i = 0;
			while (i < text.Length) {
				char c = text[i];
				if (c == '\r' || c == '\n') {
					int delimiter = (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ? 2 : 1;
					lines.Add(new LineSegment(start, i - start));
					i += delimiter;
					start = i;
				} else {
					i++;
				}
			}
			lines.Add(new LineSegment(start, text.Length - start));
		}
	}

	/// <summary>
	/// The marked lines of a document. Marks below an edit move with the lines added or removed.
	/// </summary>
	public class BookmarkManager
	{
		List<int> marks = new List<int>();

		public void ToggleMarkAt(int line) {
			if (!marks.Remove(line)) {
				marks.Add(line);
				marks.Sort();
			}
		}

		/// <summary>
		/// The first marked line after line, else the first mark; -1 with none.
		/// </summary>
		public int GetNextMark(int line) {
			foreach (int mark in marks) {
				if (mark > line) {
					return mark;
				}
			}
			return marks.Count > 0 ? marks[0] : -1;
		}

		/// <summary>
		/// The last marked line before line, else the last mark; -1 with none.
		/// </summary>
		public int GetPrevMark(int line) {
			for (int i = marks.Count - 1; i >= 0; i--) {
				if (marks[i] < line) {
					return marks[i];
				}
			}
			return marks.Count > 0 ? marks[marks.Count - 1] : -1;
		}

		public void Clear() {
			marks.Clear();
		}

		// An edit starting on firstLine changed the line count by delta: marks after firstLine
		// move, and marks on removed lines go.
		internal void MoveMarks(int firstLine, int delta) {
			if (delta == 0) {
				return;
			}
			List<int> moved = new List<int>();
			foreach (int mark in marks) {
				if (mark <= firstLine) {
					moved.Add(mark);
				} else if (mark + delta > firstLine) {
					moved.Add(mark + delta);
				}
			}
			marks = moved;
		}
	}
}
