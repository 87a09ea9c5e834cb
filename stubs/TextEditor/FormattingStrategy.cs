// Stand-in for part of the ICSharpCode.TextEditor control: line formatting (IFormattingStrategy,
// DefaultFormattingStrategy), written from this program's callers. The language strategies derive
// from DefaultFormattingStrategy.
using System;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Actions;

namespace ICSharpCode.TextEditor.Document
{
	public interface IFormattingStrategy
	{
		void FormatLine(TextArea textArea, int line, int caretOffset, char charTyped);
		int IndentLine(TextArea textArea, int line);
		void IndentLines(TextArea textArea, int begin, int end);
	}

	/// <summary>
	/// Indents a line like the nearest non-blank line above it. Every change goes through the
	/// document, so it can be undone and raises DocumentChanged.
	/// </summary>
	public class DefaultFormattingStrategy : IFormattingStrategy
	{
		/// <summary>
		/// Called by the text area after Enter inserted the line terminator; line is the new caret
		/// line and charTyped '\n'. Indents the line and puts the caret after the indentation.
		/// </summary>
		public virtual void FormatLine(TextArea textArea, int line, int caretOffset, char charTyped) {
			if (charTyped == '\n') {
				int indentationLength = IndentLine(textArea, line);
				textArea.Caret.Line = line;
				textArea.Caret.Column = indentationLength;
			}
		}

		/// <summary>
		/// Gives the line the indentation of the nearest non-blank line above it (a line with
		/// none above keeps its own); returns the new indentation's length.
		/// </summary>
		public virtual int IndentLine(TextArea textArea, int line) {
			IDocument document = textArea.Document;
			for (int above = line - 1; above >= 0; above--) {
				if (GetLineText(document, above).Trim().Length > 0) {
					return SetIndentation(textArea, line, GetIndentation(textArea, above));
				}
			}
			return GetIndentation(textArea, line).Length;
		}

		/// <summary>
		/// Indents each line from begin to end, as one undo step.
		/// </summary>
		public virtual void IndentLines(TextArea textArea, int begin, int end) {
			textArea.BeginUpdate();
			try {
				for (int line = begin; line <= end; line++) {
					IndentLine(textArea, line);
				}
			} finally {
				textArea.EndUpdate();
			}
		}

		/// <summary>
		/// One indentation level: a tab, or TabIndent spaces when ConvertTabsToSpaces is on.
		/// </summary>
		protected string IndentationString(TextArea textArea) {
			ITextEditorProperties properties = textArea.TextEditorProperties;
			return properties.ConvertTabsToSpaces ? new string(' ', properties.TabIndent) : "\t";
		}

		/// <summary>
		/// The text of the line, without its break.
		/// </summary>
		protected static string GetLineText(IDocument document, int line) {
			LineSegment segment = document.GetLineSegment(line);
			return document.GetText(segment.Offset, segment.Length);
		}

		/// <summary>
		/// The leading tabs and spaces of the line.
		/// </summary>
		protected string GetIndentation(TextArea textArea, int line) {
			string text = GetLineText(textArea.Document, line);
			return text.Substring(0, EditActionHelper.LeadingWhitespaceLength(text));
		}

		/// <summary>
		/// Replaces the line's leading whitespace with indentation through the document and
		/// returns indentation.Length.
		/// </summary>
		protected int SetIndentation(TextArea textArea, int line, string indentation) {
			string old = GetIndentation(textArea, line);
			if (old != indentation) {
				textArea.Document.Replace(textArea.Document.GetLineSegment(line).Offset, old.Length, indentation);
			}
			return indentation.Length;
		}
	}
}
