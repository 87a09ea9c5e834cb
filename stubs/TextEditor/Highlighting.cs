// Stand-in for part of the ICSharpCode.TextEditor control: the highlighting modes
// (IHighlightingStrategy, HighlightingManager, HighlightingStrategyFactory), written from this
// program's callers. A mode here is a name, its file extensions and its line-comment string;
// nothing is coloured.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;

namespace ICSharpCode.TextEditor.Document
{
	public interface IHighlightingStrategy
	{
		string Name { get; }
		// The file extensions of the mode, with the dot (".cs"); empty for "Default".
		string[] Extensions { get; }
		// What ToggleComment puts at the start of a line; null where the mode has none.
		string LineComment { get; }
	}

	internal class DefaultHighlightingStrategy : IHighlightingStrategy
	{
		string name;
		string[] extensions;
		string lineComment;

		public DefaultHighlightingStrategy(string name, string lineComment, params string[] extensions) {
			this.name = name;
			this.lineComment = lineComment;
			this.extensions = extensions;
		}

		public string Name {
			get { return name; }
		}

		public string[] Extensions {
			get { return extensions; }
		}

		public string LineComment {
			get { return lineComment; }
		}
	}

	public class HighlightingManager
	{
		static HighlightingManager manager = new HighlightingManager();

		OrderedDictionary definitions = new OrderedDictionary();

		HighlightingManager() {
			Add(new DefaultHighlightingStrategy("Default", null));
			Add(new DefaultHighlightingStrategy("C#", "//", ".cs"));
			Add(new DefaultHighlightingStrategy("VBNET", "'", ".vb"));
			Add(new DefaultHighlightingStrategy("C++.NET", "//", ".cpp", ".c", ".h", ".hpp"));
			Add(new DefaultHighlightingStrategy("Java", "//", ".java", ".jsl"));
			Add(new DefaultHighlightingStrategy("JavaScript", "//", ".js"));
			Add(new DefaultHighlightingStrategy("HTML", null, ".htm", ".html", ".aspx", ".ascx", ".asp"));
			Add(new DefaultHighlightingStrategy("XML", null, ".xml", ".xfrm"));
		}

		void Add(IHighlightingStrategy strategy) {
			definitions.Add(strategy.Name, strategy);
		}

		public static HighlightingManager Manager {
			get { return manager; }
		}

		/// <summary>
		/// Mode name to IHighlightingStrategy, in menu order.
		/// </summary>
		public IDictionary HighlightingDefinitions {
			get { return definitions; }
		}

		// The mode of that name, else "Default".
		internal IHighlightingStrategy FindHighlighter(string name) {
			IHighlightingStrategy strategy = name == null ? null : (IHighlightingStrategy)definitions[name];
			return strategy != null ? strategy : (IHighlightingStrategy)definitions["Default"];
		}

		// The mode whose extensions hold the file's extension (any case), else "Default".
		internal IHighlightingStrategy FindHighlighterForFile(string fileName) {
			string extension = Path.GetExtension(fileName);
			foreach (IHighlightingStrategy strategy in definitions.Values) {
				foreach (string candidate in strategy.Extensions) {
					if (string.Equals(candidate, extension, StringComparison.OrdinalIgnoreCase)) {
						return strategy;
					}
				}
			}
			return FindHighlighter("Default");
		}
	}

	public class HighlightingStrategyFactory
	{
		public static IHighlightingStrategy CreateHighlightingStrategyForFile(string fileName) {
			return HighlightingManager.Manager.FindHighlighterForFile(fileName);
		}
	}
}
