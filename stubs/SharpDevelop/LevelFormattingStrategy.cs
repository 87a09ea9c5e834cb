// Base of the stand-ins for SharpDevelop's language formatting strategies that MainForm.SetFormattingStrategy
// creates: each works out the level every line should have, and indents by it for Ctrl+I (IndentLines) and Enter.
using System.Text;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.SharpDevelop.DefaultEditor
{
	public abstract class LevelFormattingStrategy : DefaultFormattingStrategy
	{
		// The level of each of the lines 0..last, or -1 for a line to leave as it is (inside a comment).
		protected abstract int[] GetLevels(IDocument document, int last);

		// A line of unknown level takes the indentation of the line above, as by default.
		public override int IndentLine(TextArea textArea, int line)
		{
			int level = GetLevels(textArea.Document, line)[line];
			return level < 0 ? base.IndentLine(textArea, line) : Indent(textArea, line, level);
		}

		// One undo step; blank lines are left as they are.
		public override void IndentLines(TextArea textArea, int begin, int end)
		{
			int[] levels = GetLevels(textArea.Document, end);
			textArea.BeginUpdate();
			try {
				for (int line = begin; line <= end; line++) {
					if (levels[line] >= 0 && GetLineText(textArea.Document, line).Trim().Length > 0) {
						Indent(textArea, line, levels[line]);
					}
				}
			} finally {
				textArea.EndUpdate();
			}
		}

		int Indent(TextArea textArea, int line, int level)
		{
			StringBuilder indentation = new StringBuilder();
			for (int i = 0; i < level; i++) {
				indentation.Append(IndentationString(textArea));
			}
			return SetIndentation(textArea, line, indentation.ToString());
		}
	}
}
