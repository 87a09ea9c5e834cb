// Stand-ins for SharpDevelop's CSharpFormattingStrategy, CPPFormattingStrategy and JavaFormattingStrategy
// (MainForm: .cs; .cpp, .c, .hpp, .h; .java, .jsl, .js): a line sits one level deeper for each { still open
// above it, one less when it starts with }. Braces in strings, characters and comments don't count.
using System;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.SharpDevelop.DefaultEditor
{
	public abstract class BraceFormattingStrategy : LevelFormattingStrategy
	{
		protected override int[] GetLevels(IDocument document, int last)
		{
			int[] levels = new int[last + 1];
			int depth = 0;
			bool inComment = false;
			for (int line = 0; line <= last; line++) {
				string text = GetLineText(document, line);
				levels[line] = inComment ? -1 : Math.Max(0, text.TrimStart().StartsWith("}") ? depth - 1 : depth);
				depth += CountBraces(text, ref inComment);
			}
			return levels;
		}

		// Opened minus closed braces in the code of text; inComment carries a /* */ comment from line to line.
		static int CountBraces(string text, ref bool inComment)
		{
			int count = 0;
			for (int i = 0; i < text.Length; i++) {
				char c = text[i];
				char next = i + 1 < text.Length ? text[i + 1] : '\0';
				if (inComment) {
					if (c == '*' && next == '/') {
						inComment = false;
						i++;
					}
				} else if (c == '/' && next == '/') {
					break;
				} else if (c == '/' && next == '*') {
					inComment = true;
					i++;
				} else if (c == '"' || c == '\'') {
					// A C# @"..." has no backslash escapes; its "" reads as two strings in a row.
					bool verbatim = c == '"' && i > 0 && text[i - 1] == '@';
					for (i++; i < text.Length && text[i] != c; i++) {
						if (text[i] == '\\' && !verbatim) {
							i++;
						}
					}
				} else if (c == '{') {
					count++;
				} else if (c == '}') {
					count--;
				}
			}
			return count;
		}
	}
}

namespace CSharpBinding.FormattingStrategy
{
	public class CSharpFormattingStrategy : ICSharpCode.SharpDevelop.DefaultEditor.BraceFormattingStrategy
	{
	}
}

namespace CPPBinding.FormattingStrategy
{
	public class CPPFormattingStrategy : ICSharpCode.SharpDevelop.DefaultEditor.BraceFormattingStrategy
	{
	}
}

namespace JavaBinding.FormattingStrategy
{
	public class JavaFormattingStrategy : ICSharpCode.SharpDevelop.DefaultEditor.BraceFormattingStrategy
	{
	}
}
