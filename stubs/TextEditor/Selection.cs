// Stand-in for part of the ICSharpCode.TextEditor control: selections (ISelection,
// DefaultSelection, SelectionManager), written from this program's callers. The text area keeps
// the selection in document offsets and shows it in its TextBox.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace ICSharpCode.TextEditor.Document
{
	public interface ISelection
	{
		Point StartPosition { get; }
		Point EndPosition { get; }
		int Offset { get; }
		int Length { get; }
	}

	/// <summary>
	/// The text between two positions (X = column, Y = line); the earlier one is the start.
	/// </summary>
	public class DefaultSelection : ISelection
	{
		IDocument document;
		Point startPosition;
		Point endPosition;

		public DefaultSelection(IDocument document, Point startPosition, Point endPosition) {
			this.document = document;
			if (document.PositionToOffset(endPosition) < document.PositionToOffset(startPosition)) {
				Point swap = startPosition;
				startPosition = endPosition;
				endPosition = swap;
			}
			this.startPosition = startPosition;
			this.endPosition = endPosition;
		}

		public Point StartPosition {
			get { return startPosition; }
		}

		public Point EndPosition {
			get { return endPosition; }
		}

		public int Offset {
			get { return document.PositionToOffset(startPosition); }
		}

		public int Length {
			get { return document.PositionToOffset(endPosition) - Offset; }
		}
	}

	public class SelectionManager
	{
		// The list handed out by SelectionCollection: clearing it clears the selection.
		class SelectionList : Collection<ISelection>
		{
			SelectionManager manager;

			public SelectionList(SelectionManager manager, IList<ISelection> selections) : base(selections) {
				this.manager = manager;
			}

			protected override void ClearItems() {
				base.ClearItems();
				manager.ClearSelection();
			}
		}

		TextArea textArea;

		internal SelectionManager(TextArea textArea) {
			this.textArea = textArea;
		}

		public bool HasSomethingSelected {
			get { return textArea.SelectedLength > 0; }
		}

		/// <summary>
		/// The current selection (none or one) as ISelection; Clear() on the list clears it.
		/// </summary>
		public Collection<ISelection> SelectionCollection {
			get {
				List<ISelection> selections = new List<ISelection>();
				if (HasSomethingSelected) {
					IDocument document = textArea.Document;
					int start = textArea.SelectionOffset;
					selections.Add(new DefaultSelection(document, document.OffsetToPosition(start),
						document.OffsetToPosition(start + textArea.SelectedLength)));
				}
				return new SelectionList(this, selections);
			}
		}

		/// <summary>
		/// Selects the selection's text; the caret stays where it is.
		/// </summary>
		public void SetSelection(ISelection selection) {
			textArea.SelectRange(selection.Offset, selection.Length);
		}

		public bool IsSelected(int offset) {
			int start = textArea.SelectionOffset;
			return HasSomethingSelected && offset >= start && offset < start + textArea.SelectedLength;
		}

		public void ClearSelection() {
			textArea.SelectRange(textArea.Caret.Offset, 0);
		}
	}
}
