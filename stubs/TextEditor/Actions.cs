// Stand-in for part of the ICSharpCode.TextEditor control: the edit actions of the format menu
// (IEditAction and its implementations), written from this program's callers. Each works on the
// selection (the lines it touches, for the line-wise ones), or with nothing selected on the whole
// document, and makes its change as one Replace on the document.
using System;
using System.Text;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor.Actions
{
	public interface IEditAction
	{
		void Execute(TextArea textArea);
	}

	internal static class EditActionHelper
	{
		// The selected text, or the whole document, through convert.
		public static void ConvertText(TextArea textArea, Func<string, string> convert) {
			bool selected = textArea.SelectionManager.HasSomethingSelected;
			int offset = selected ? textArea.SelectionOffset : 0;
			int length = selected ? textArea.SelectedLength : textArea.Document.TextContent.Length;
			Replace(textArea, offset, length, convert(textArea.Document.GetText(offset, length)), selected);
		}

		// The lines the selection touches (a selection ending at a line start leaves that line
		// out), else the caret's line (caretLine) or every line.
		public static void GetLines(TextArea textArea, bool caretLine, out int first, out int last) {
			IDocument document = textArea.Document;
			if (textArea.SelectionManager.HasSomethingSelected) {
				int start = textArea.SelectionOffset;
				int end = start + textArea.SelectedLength;
				first = document.OffsetToPosition(start).Y;
				last = document.OffsetToPosition(end).Y;
				if (last > first && document.GetLineSegment(last).Offset == end) {
					last--;
				}
			} else if (caretLine) {
				first = last = textArea.Caret.Line;
			} else {
				first = 0;
				last = document.TotalNumberOfLines - 1;
			}
		}

		// Each line from first to last (without its break) through convert, which gets the line
		// and TabIndent.
		public static void ConvertLines(TextArea textArea, int first, int last, Func<string, int, string> convert) {
			IDocument document = textArea.Document;
			int tabIndent = Math.Max(1, textArea.TextEditorProperties.TabIndent);
			int offset = document.GetLineSegment(first).Offset;
			LineSegment lastSegment = document.GetLineSegment(last);
			int length = lastSegment.Offset + lastSegment.Length - offset;
			StringBuilder builder = new StringBuilder();
			for (int line = first; line <= last; line++) {
				LineSegment segment = document.GetLineSegment(line);
				builder.Append(convert(document.GetText(segment.Offset, segment.Length), tabIndent));
				if (line < last) {
					int lineEnd = segment.Offset + segment.Length;
					builder.Append(document.GetText(lineEnd, document.GetLineSegment(line + 1).Offset - lineEnd));
				}
			}
			Replace(textArea, offset, length, builder.ToString(), textArea.SelectionManager.HasSomethingSelected);
		}

		public static void ConvertLines(TextArea textArea, Func<string, int, string> convert) {
			int first;
			int last;
			GetLines(textArea, false, out first, out last);
			ConvertLines(textArea, first, last, convert);
		}

		// One undoable change, made only when the text differs; reselect selects the new text.
		static void Replace(TextArea textArea, int offset, int length, string text, bool reselect) {
			IDocument document = textArea.Document;
			if (document.GetText(offset, length) == text) {
				return;
			}
			document.Replace(offset, length, text);
			if (reselect) {
				textArea.SelectionManager.SetSelection(new DefaultSelection(document,
					document.OffsetToPosition(offset), document.OffsetToPosition(offset + text.Length)));
			}
		}

		public static int LeadingWhitespaceLength(string line) {
			int length = 0;
			while (length < line.Length && (line[length] == ' ' || line[length] == '\t')) {
				length++;
			}
			return length;
		}

		// Tabs become spaces up to the next tab stop, counting columns from the line start.
		public static string TabsToSpaces(string text, int tabIndent) {
			StringBuilder builder = new StringBuilder();
			foreach (char c in text) {
				if (c == '\t') {
					builder.Append(' ', tabIndent - builder.Length % tabIndent);
				} else {
					builder.Append(c);
				}
			}
			return builder.ToString();
		}

		// Runs of spaces that reach a tab stop become tabs (a lone space before a stop stays).
		public static string SpacesToTabs(string text, int tabIndent) {
			StringBuilder builder = new StringBuilder();
			int column = 0;
			int i = 0;
			while (i < text.Length) {
				if (text[i] != ' ') {
					column = text[i] == '\t' ? (column / tabIndent + 1) * tabIndent : column + 1;
					builder.Append(text[i]);
					i++;
					continue;
				}
				int end = i;
				while (end < text.Length && text[end] == ' ') {
					end++;
				}
				int endColumn = column + end - i;
				int stop = (column / tabIndent + 1) * tabIndent;
				while (stop <= endColumn) {
					builder.Append(stop - column > 1 ? '\t' : ' ');
					column = stop;
					stop += tabIndent;
				}
				builder.Append(' ', endColumn - column);
				column = endColumn;
				i = end;
			}
			return builder.ToString();
		}
	}

	/// <summary>
	/// Puts the mode's line-comment string at the start of the selected lines (or the caret's
	/// line), or removes it when the first of them starts with it. Nothing in a mode without one.
	/// </summary>
	public class ToggleComment : IEditAction
	{
		public void Execute(TextArea textArea) {
			string comment = textArea.Document.HighlightingStrategy.LineComment;
			if (string.IsNullOrEmpty(comment)) {
				return;
			}
			int first;
			int last;
			EditActionHelper.GetLines(textArea, true, out first, out last);
			LineSegment segment = textArea.Document.GetLineSegment(first);
			bool remove = textArea.Document.GetText(segment.Offset, segment.Length).StartsWith(comment);
			EditActionHelper.ConvertLines(textArea, first, last, delegate(string line, int tabIndent) {
				if (remove) {
					return line.StartsWith(comment) ? line.Substring(comment.Length) : line;
				}
				return comment + line;
			});
		}
	}

	public class RemoveLeadingWS : IEditAction
	{
		public void Execute(TextArea textArea) {
			EditActionHelper.ConvertLines(textArea, delegate(string line, int tabIndent) {
				return line.Substring(EditActionHelper.LeadingWhitespaceLength(line));
			});
		}
	}

	public class RemoveTrailingWS : IEditAction
	{
		public void Execute(TextArea textArea) {
			EditActionHelper.ConvertLines(textArea, delegate(string line, int tabIndent) {
				return line.TrimEnd(' ', '\t');
			});
		}
	}

	public class ToUpperCase : IEditAction
	{
		public void Execute(TextArea textArea) {
			EditActionHelper.ConvertText(textArea, delegate(string text) {
				return text.ToUpper();
			});
		}
	}

	public class ToLowerCase : IEditAction
	{
		public void Execute(TextArea textArea) {
			EditActionHelper.ConvertText(textArea, delegate(string text) {
				return text.ToLower();
			});
		}
	}

	public class InvertCaseAction : IEditAction
	{
		public void Execute(TextArea textArea) {
			EditActionHelper.ConvertText(textArea, delegate(string text) {
				char[] chars = text.ToCharArray();
				for (int i = 0; i < chars.Length; i++) {
					if (char.IsUpper(chars[i])) {
						chars[i] = char.ToLower(chars[i]);
					} else if (char.IsLower(chars[i])) {
						chars[i] = char.ToUpper(chars[i]);
					}
				}
				return new string(chars);
			});
		}
	}

	/// <summary>
	/// Every tab in the lines becomes spaces up to its TabIndent stop.
	/// </summary>
	public class ConvertTabsToSpaces : IEditAction
	{
		public void Execute(TextArea textArea) {
			EditActionHelper.ConvertLines(textArea, EditActionHelper.TabsToSpaces);
		}
	}

	/// <summary>
	/// Spaces in the lines that fill up to a TabIndent stop become tabs.
	/// </summary>
	public class ConvertSpacesToTabs : IEditAction
	{
		public void Execute(TextArea textArea) {
			EditActionHelper.ConvertLines(textArea, EditActionHelper.SpacesToTabs);
		}
	}

	public class ConvertLeadingTabsToSpaces : IEditAction
	{
		public void Execute(TextArea textArea) {
			EditActionHelper.ConvertLines(textArea, delegate(string line, int tabIndent) {
				int length = EditActionHelper.LeadingWhitespaceLength(line);
				return EditActionHelper.TabsToSpaces(line.Substring(0, length), tabIndent) + line.Substring(length);
			});
		}
	}

	public class ConvertLeadingSpacesToTabs : IEditAction
	{
		public void Execute(TextArea textArea) {
			EditActionHelper.ConvertLines(textArea, delegate(string line, int tabIndent) {
				int length = EditActionHelper.LeadingWhitespaceLength(line);
				int width = EditActionHelper.TabsToSpaces(line.Substring(0, length), tabIndent).Length;
				return new string('\t', width / tabIndent) + new string(' ', width % tabIndent) + line.Substring(length);
			});
		}
	}
}
