// Stand-in for SharpDevelop's VBFormattingStrategy (MainForm: .vb, DoInsertion from 自動的にEndステートメントを挿入):
// the lines inside a block sit one level deeper than its first line, Else, ElseIf, Case, Catch and Finally at the
// block's own level; with DoInsertion, Enter after a line that opens a block not yet closed below inserts the
// block's closing line under the new caret line.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;

namespace VBBinding.FormattingStrategy
{
	public class VBFormattingStrategy : ICSharpCode.SharpDevelop.DefaultEditor.LevelFormattingStrategy
	{
		// The blocks, named by the word that follows End in their closing line.
		static readonly string[] blocks = { "If", "Sub", "Function", "Property", "Get", "Set", "Operator", "Class", "Module",
			"Structure", "Interface", "Enum", "Namespace", "For", "While", "Do", "Select", "Try", "With", "Using", "SyncLock" };
		static readonly string[] middles = { "Else", "ElseIf", "Case", "Catch", "Finally" };
		static readonly string[] modifiers = { "Public", "Private", "Protected", "Friend", "Shared", "Shadows", "Overloads",
			"Overrides", "Overridable", "NotOverridable", "MustInherit", "NotInheritable", "MustOverride", "Partial",
			"ReadOnly", "WriteOnly", "Default", "Static", "Widening", "Narrowing" };

		class Block
		{
			public string Name;
			public int First, Last;	// the lines of the statement that opens it
		}

		public bool DoInsertion { get; set; }

		protected override int[] GetLevels(IDocument document, int last)
		{
			int[] levels = new int[last + 1];
			Walk(document, last, levels);
			return levels;
		}

		public override void FormatLine(TextArea textArea, int line, int caretOffset, char charTyped)
		{
			base.FormatLine(textArea, line, caretOffset, charTyped);
			if (!DoInsertion || charTyped != '\n') {
				return;
			}
			IDocument document = textArea.Document;
			Block block = Walk(document, document.TotalNumberOfLines - 1, null).Find(b => b.Last == line - 1);
			if (block != null) {
				int column = textArea.Caret.Column;
				LineSegment segment = document.GetLineSegment(line);
				string closing = block.Name == "For" ? "Next" : block.Name == "Do" ? "Loop" : "End " + block.Name;
				document.Insert(segment.Offset + segment.Length, textArea.TextEditorProperties.LineTerminator + GetIndentation(textArea, block.First) + closing);
				textArea.Caret.Line = line;
				textArea.Caret.Column = column;
			}
		}

		// Walks the statements on lines 0..last, filling levels when given. Returns the blocks left unclosed:
		// those still open at the end, and those whose closing line is missing before an outer block's.
		List<Block> Walk(IDocument document, int last, int[] levels)
		{
			List<Block> open = new List<Block>(), unclosed = new List<Block>();
			for (int line = 0; line <= last; line++) {
				// A statement goes on over the lines that end in " _".
				int first = line;
				string code = Code(GetLineText(document, line));
				while (line < last && Regex.IsMatch(code, @"(^|\s)_$")) {
					code = code.Substring(0, code.Length - 1) + " " + Code(GetLineText(document, ++line));
				}
				string[] words = Regex.Replace(code, @"^<[^>]*>", "").Split(new char[] { ' ', '\t', '(' }, StringSplitOptions.RemoveEmptyEntries);
				string word = words.Length > 0 ? words[0] : "";

				string closes = null;
				if (Is(word, "End") && words.Length > 1) {
					closes = Find(blocks, words[1]);
				} else if (Is(word, "Next") || Is(word, "Loop") || Is(word, "Wend")) {
					closes = Is(word, "Next") ? "For" : Is(word, "Loop") ? "Do" : "While";
				}
				int level = open.Count - (closes != null || Find(middles, word) != null ? 1 : 0);
				if (closes != null) {
					int match = open.FindLastIndex(b => b.Name == closes);
					if (match >= 0) {
						level = match;
						unclosed.AddRange(open.GetRange(match + 1, open.Count - match - 1));
						open.RemoveRange(match, open.Count - match);
					}
				}
				if (levels != null) {
					for (int l = first; l <= line; l++) {
						levels[l] = Math.Max(0, level) + (l > first ? 1 : 0);
					}
				}

				string opens = Opens(words, open.Count > 0 ? open[open.Count - 1].Name : null);
				if (opens != null) {
					open.Add(new Block { Name = opens, First = first, Last = line });
				}
			}
			unclosed.AddRange(open);
			return unclosed;
		}

		// The block a statement opens, if any; inside an Interface, members have no body.
		static string Opens(string[] words, string enclosing)
		{
			int i = 0;
			while (i < words.Length && Find(modifiers, words[i]) != null) {
				if (Is(words[i++], "MustOverride")) {
					return null;
				}
			}
			string name = i < words.Length ? Find(blocks, words[i]) : null;
			if (name == "If") {
				return Is(words[words.Length - 1], "Then") ? name : null;
			}
			if (enclosing == "Interface" && (name == "Sub" || name == "Function" || name == "Property" || name == "Operator")) {
				return null;
			}
			return name;
		}

		// The code of a line, trimmed, without its comment (' or REM).
		static string Code(string text)
		{
			bool inString = false;
			for (int i = 0; i < text.Length; i++) {
				if (text[i] == '"') {
					inString = !inString;
				} else if (text[i] == '\'' && !inString) {
					text = text.Substring(0, i);
					break;
				}
			}
			text = text.Trim();
			return Regex.IsMatch(text, @"^rem(\s|$)", RegexOptions.IgnoreCase) ? "" : text;
		}

		static bool Is(string word, string keyword)
		{
			return string.Equals(word, keyword, StringComparison.OrdinalIgnoreCase);
		}

		static string Find(string[] keywords, string word)
		{
			return Array.Find(keywords, keyword => Is(word, keyword));
		}
	}
}
