/*
 * Tests the non-UI rules directly: regex building, the recent-file list and its file, file groups,
 * option saving, newline mapping, compiler-output parsing and service choice, gzip names and the
 * dirty-tab marker. Private members are reached by name through App.Call. Each parser reads its
 * input from a temporary file written by Parse.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using CyviRen.GalsaVia;
using Xunit;

namespace GalsaVia.Tests {
	/// <summary>The rules the menus rest on, tested where they live.</summary>
	public class RuleTests : AppTest {
		[Fact]
		public void RegexGenerator_PlainWildcardAndRegexModes_AndTheCaseFlag() {
			// Plain text: metacharacters are literal.
			Regex plain = RegexGenerator.Create("a.b*", RegexGenerator.ConditionType.None, true, false, false);
			Assert.Matches(plain, "xa.b*y");
			// As a pattern, a.b* would match axbbb; as plain text it needs the literal dot and
			// star.
			Assert.DoesNotMatch(plain, "axbbb");
			// Wildcard: '*' is any run, '?' one character, everything else literal.
			Regex wild = RegexGenerator.Create("a*.t?t", RegexGenerator.ConditionType.WildCard, true, false, false);
			Assert.Matches(wild, "abc.txt");
			// The dot stays literal in wildcard mode, so abcxtxt fails where abc.txt passes.
			Assert.DoesNotMatch(wild, "abcxtxt");
			// Regular expression: used as typed.
			Regex regex = RegexGenerator.Create("^b\\d+$", RegexGenerator.ConditionType.RegularExpression, true, false, false);
			// ^ and $ match at the line breaks inside the input, so the expression runs in
			// multiline mode.
			Assert.Matches(regex, "a\nb12\nc");
			// The flag means case-sensitive when true.
			Assert.DoesNotMatch(RegexGenerator.Create("ABC", RegexGenerator.ConditionType.None, true, false, false), "abc");
			Assert.Matches(RegexGenerator.Create("ABC", RegexGenerator.ConditionType.None, false, false, false), "abc");
			// In regular-expression mode an unbalanced parenthesis reaches the Regex constructor,
			// which throws.
			Assert.Throws<ArgumentException>(() => RegexGenerator.Create("(", RegexGenerator.ConditionType.RegularExpression, true, false, false));
			// Whole words only: no word character just before or after.
			Regex word = RegexGenerator.Create("cat", RegexGenerator.ConditionType.None, true, true, false);
			Assert.Matches(word, "a cat.");
			Assert.DoesNotMatch(word, "concatenate");
		}

		[Fact]
		public void RecentFileManager_KeepsNewestLast_MovesRepeats_AndHoldsTheCap() {
			RecentFileManager manager = new RecentFileManager(3);
			manager.Add("a");
			manager.Add("b");
			manager.Add("c");
			// Adding an entry that is already present moves it to the newest end instead of adding
			// it twice.
			manager.Add("b");
			Assert.Equal(new object[] { "a", "c", "b" }, App.ToArray(manager));
			// At the cap of three, adding d drops a, the entry at the oldest end.
			manager.Add("d");
			Assert.Equal(new object[] { "c", "b", "d" }, App.ToArray(manager));
			// Lowering Max trims the oldest end at once, so c goes. Inserting at index 2, past the
			// cap of two, keeps e and drops b.
			manager.Max = 2;
			Assert.Equal(new object[] { "b", "d" }, App.ToArray(manager));
			manager.Insert(2, "e");
			Assert.Equal(new object[] { "d", "e" }, App.ToArray(manager));

			// The sub folder does not exist yet, so Save has to create it.
			string file = Path.Combine(App.TempDir(), "sub" + Path.DirectorySeparatorChar + "recent.xml");
			manager.Save(file);
			RecentFileManager loaded = new RecentFileManager(1);
			loaded.Add("kept only without a file");
			// Load replaces what was added before and, with a cap of one, keeps only the newest
			// entry, e.
			loaded.Load(file);
			Assert.Equal(new object[] { "e" }, App.ToArray(loaded));
			// A missing file leaves the list as it was.
			loaded.Load(file + ".missing");
			Assert.Equal(new object[] { "e" }, App.ToArray(loaded));
		}

		[Fact]
		public void FileGroupManager_SavesAndLoadsTheListInOrder_NullForAMissingFile() {
			string file = Path.Combine(App.TempDir(), "group.fgf");
			FileGroupManager.Save(file, new object[] { "/x/b.cs", "/x/a.txt" });
			Assert.Equal(new object[] { "/x/b.cs", "/x/a.txt" }, FileGroupManager.Load(file));
			// A missing file gives null rather than an empty list.
			Assert.Null(FileGroupManager.Load(file + ".missing"));
		}

		[Fact]
		public void GalsaViaProperties_SaveAndLoad_RoundTripTheOptions() {
			string file = Path.Combine(App.TempDir(), "option.xml");
			GalsaViaProperties saved = new GalsaViaProperties();
			saved.TabIndent = 7;
			saved.ShowSpaces = true;
			saved.ConvertTabsToSpaces = true;
			saved.RecentFileCount = 9;
			saved.EnableEndConstructs = true;
			saved.Encoding = Encoding.GetEncoding(932);
			saved.Font = new System.Drawing.Font(saved.Font.Name, 13);
			saved.IndentStyle = ICSharpCode.TextEditor.Document.IndentStyle.Auto;
			saved.BracketMatchingStyle = ICSharpCode.TextEditor.Document.BracketMatchingStyle.Before;
			// The CRLF choice comes back as a carriage return plus line feed in LineTerminator.
			saved.NewLineType = NewLineType.CRLF;
			saved.Save(file);

			GalsaViaProperties loaded = new GalsaViaProperties();
			loaded.Load(file);
			Assert.Equal(7, loaded.TabIndent);
			Assert.True(loaded.ShowSpaces);
			Assert.True(loaded.ConvertTabsToSpaces);
			Assert.Equal(9, loaded.RecentFileCount);
			Assert.True(loaded.EnableEndConstructs);
			Assert.Equal(932, loaded.Encoding.CodePage);
			Assert.Equal(13f, loaded.Font.SizeInPoints);
			Assert.Equal(ICSharpCode.TextEditor.Document.IndentStyle.Auto, loaded.IndentStyle);
			Assert.Equal(ICSharpCode.TextEditor.Document.BracketMatchingStyle.Before, loaded.BracketMatchingStyle);
			Assert.Equal("\r\n", loaded.LineTerminator);

			// A non-numeric value for an int option makes Load throw FormatException instead of
			// keeping the default.
			File.WriteAllText(file, "<GalsaViaOption><TabIndent type=\"int\">x</TabIndent>");
			Assert.Throws<FormatException>(() => new GalsaViaProperties().Load(file));
		}

		[Fact]
		public void NewLineType_MapsToAndFromTheTerminators() {
			Assert.Equal("\n", GalsaViaProperties.NewLineTypeToString(NewLineType.LF));
			Assert.Equal("\r", GalsaViaProperties.NewLineTypeToString(NewLineType.CR));
			Assert.Equal("\r\n", GalsaViaProperties.NewLineTypeToString(NewLineType.CRLF));
			Assert.Equal(NewLineType.LF, GalsaViaProperties.StringToNewLineType("\n"));
			// Any unknown terminator maps to CRLF.
			Assert.Equal(NewLineType.CRLF, GalsaViaProperties.StringToNewLineType("x"));
		}

		[Fact]
		public void CSharpErrorParser_SkipsThreeHeaderLines_AndReadsLineColumnAndMessage() {
			CSharpCompilerService service = new CSharpCompilerService();
			// Three header lines and nothing more count as success; only two lines, or any line
			// after the header, give false.
			Assert.True(Parse(service, "h1", "h2", "h3"));
			Assert.False(Parse(service, "h1", "h2"));
			Assert.False(Parse(service, "h1", "h2", "h3",
				"/tmp/a.tmp(3,14): error CS1501: No overload for method `M(int)' takes `2' arguments",
				"garbage"));
			Assert.Equal(2, service.CompileErrors.Length);
			Assert.Equal(3, service.CompileErrors[0].Line);
			Assert.Equal(14, service.CompileErrors[0].Column);
			Assert.Equal("error CS1501: No overload for method `M(int)' takes `2' arguments", service.CompileErrors[0].Message);
			Assert.Equal(-1, service.CompileErrors[1].Line);
			Assert.Equal("garbage", service.CompileErrors[1].Message);
		}

		[Fact]
		public void CppErrorParser_SkipsFourHeaderLines_AndReadsLineAndMessage() {
			CPPCompilerService service = new CPPCompilerService();
			// The C++ parser skips four header lines and reads only a line number, so Column stays
			// -1.
			Assert.True(Parse(service, "h1", "h2", "h3", "h4"));
			Assert.False(Parse(service, "h1", "h2", "h3"));
			Assert.False(Parse(service, "h1", "h2", "h3", "h4", "/tmp/a.tmp(5) : error: no matching function for call to 'f(int)'", "garbage"));
			Assert.Equal("garbage", service.CompileErrors[1].Message);
			Assert.Equal(5, service.CompileErrors[0].Line);
			Assert.Equal(-1, service.CompileErrors[0].Column);
			Assert.Equal("error: no matching function for call to 'f(int)'", service.CompileErrors[0].Message);
		}

		[Fact]
		public void CompilerService_IsChosenByExtension_IgnoringCase() {
			// Extensions are compared ignoring case. .c and .cpp share the C++ service, and other
			// extensions get null.
			Assert.IsType<CSharpCompilerService>(ICompilerService.GetCompilerService(".CS"));
			Assert.IsType<CPPCompilerService>(ICompilerService.GetCompilerService(".c"));
			Assert.IsType<CPPCompilerService>(ICompilerService.GetCompilerService(".cpp"));
			Assert.Null(ICompilerService.GetCompilerService(".txt"));
		}

		[Fact]
		public void GzipNames_StripOnlyATrailingGz_AndSvgzCountsAsGzip() {
			// Only a trailing .gz is stripped before the extension is taken. .svgz counts as gzip
			// and .gzip does not.
			Assert.Equal(".cs", App.Call(typeof(MainForm), "GetExtWithoutGZipExt", "a.cs.gz"));
			Assert.Equal(".txt", App.Call(typeof(MainForm), "GetExtWithoutGZipExt", "a.txt"));
			Assert.Equal("/x/a.cs", App.Call(typeof(MainForm), "GetFilenameWithoutGZipExt", "/x/a.cs.gz"));
			Assert.True((bool)App.Call(typeof(MainForm), "IsGZipFile", "a.svgz"));
			Assert.False((bool)App.Call(typeof(MainForm), "IsGZipFile", "a.gzip"));
		}

		[Fact]
		public void SetDirtyTabPage_AddsAndRemovesOneStar_AndTheWindowTitleFollows() {
			MainForm form = App.Start();
			System.Windows.Forms.TabPage tab = App.Tabs(form).SelectedTab;
			// Setting dirty twice adds only one star, and clearing twice removes it once. The
			// window title is the tab text followed by a suffix.
			App.Call(form, "SetDirtyTabPage", tab, true);
			App.Call(form, "SetDirtyTabPage", tab, true);
			Assert.Equal("無題*", tab.Text);
			Assert.Equal("無題* - GalsaVia", form.Text);
			App.Call(form, "SetDirtyTabPage", tab, false);
			App.Call(form, "SetDirtyTabPage", tab, false);
			Assert.Equal("無題", tab.Text);
			App.Quit(form);
		}

		/// <summary>
		/// Writes the lines to a temporary file, calls the private ParseOutput on it and returns
		/// its result.
		/// </summary>
		static bool Parse(ICompilerService service, params string[] lines) {
			string file = Path.GetTempFileName();
			File.WriteAllLines(file, lines);
			return (bool)App.Call(service, "ParseOutput", file);
		}
	}
}
