// Stand-in for SharpDevelop's XmlFormattingStrategy (MainForm: XML, HTML, ASP.NET, .svg): a line sits one level
// deeper for each element still open above it, one less when it starts with an end tag. Self-closing elements,
// <?...?>, <!...>, comments, CDATA and <%...%> open nothing.
using System;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.SharpDevelop.DefaultEditor
{
	public class XmlFormattingStrategy : LevelFormattingStrategy
	{
		static readonly string[] openings = { "<!--", "<![CDATA[", "<?", "<%", "<!" };
		static readonly string[] closings = { "-->", "]]>", "?>", "%>", ">" };

		protected override int[] GetLevels(IDocument document, int last)
		{
			int[] levels = new int[last + 1];
			int depth = 0;
			string until = null;	// the end of the comment, CDATA, <?..?>, <!..> or <%..%> being read
			bool inTag = false, endTag = false;
			char quote = '\0';
			for (int line = 0; line <= last; line++) {
				string text = GetLineText(document, line);
				// Lines inside a comment or the like keep their indentation; the attributes of a tag that goes on
				// over several lines sit one level deeper than the tag.
				levels[line] = until != null ? -1 : inTag ? depth + 1 : Math.Max(0, text.TrimStart().StartsWith("</") ? depth - 1 : depth);
				for (int i = 0; i < text.Length; i++) {
					if (until != null) {
						if (string.CompareOrdinal(text, i, until, 0, until.Length) == 0) {
							i += until.Length - 1;
							until = null;
						}
					} else if (inTag) {
						if (quote != '\0') {
							if (text[i] == quote) {
								quote = '\0';
							}
						} else if (text[i] == '"' || text[i] == '\'') {
							quote = text[i];
						} else if (text[i] == '>') {
							inTag = false;
							if (endTag) {
								depth--;
							} else if (i == 0 || text[i - 1] != '/') {
								depth++;
							}
						}
					} else if (text[i] == '<') {
						int kind = Array.FindIndex(openings, opening => string.CompareOrdinal(text, i, opening, 0, opening.Length) == 0);
						if (kind >= 0) {
							until = closings[kind];
							i += openings[kind].Length - 1;
						} else {
							inTag = true;
							endTag = i + 1 < text.Length && text[i + 1] == '/';
						}
					}
				}
			}
			return levels;
		}
	}
}
