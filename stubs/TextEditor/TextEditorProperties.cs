// Stand-in for part of the ICSharpCode.TextEditor control: the editor's option set
// (ITextEditorProperties, DefaultTextEditorProperties and their enums), written from this
// program's callers. Display options are stored only; the stand-in draws none of them.
using System;
using System.Drawing;
using System.Text;

namespace ICSharpCode.TextEditor.Document
{
	public enum IndentStyle
	{
		None,
		Auto,
		Smart
	}

	public enum DocumentSelectionMode
	{
		Normal,
		Additive
	}

	public enum LineViewerStyle
	{
		None,
		FullRow
	}

	public enum BracketMatchingStyle
	{
		Before = 0,
		After = 1
	}

	/// <summary>
	/// The library's interface has more members, among them CutCopyWholeLine and
	/// AutoInsertCurlyBracket; this stub declares only the ones listed here.
	/// </summary>
	public interface ITextEditorProperties
	{
		int TabIndent { get; set; }
		IndentStyle IndentStyle { get; set; }
		DocumentSelectionMode DocumentSelectionMode { get; set; }
		bool AllowCaretBeyondEOL { get; set; }
		bool ShowMatchingBracket { get; set; }
		bool ShowLineNumbers { get; set; }
		bool ShowSpaces { get; set; }
		bool ShowTabs { get; set; }
		bool ShowEOLMarker { get; set; }
		bool ShowInvalidLines { get; set; }
		bool IsIconBarVisible { get; set; }
		bool EnableFolding { get; set; }
		bool ShowHorizontalRuler { get; set; }
		bool ShowVerticalRuler { get; set; }
		int VerticalRulerRow { get; set; }
		bool ConvertTabsToSpaces { get; set; }
		bool UseAntiAliasedFont { get; set; }
		bool CreateBackupCopy { get; set; }
		bool MouseWheelScrollDown { get; set; }
		bool MouseWheelTextZoom { get; set; }
		bool HideMouseCursor { get; set; }
		Encoding Encoding { get; set; }
		string LineTerminator { get; set; }
		bool UseCustomLine { get; set; }
		LineViewerStyle LineViewerStyle { get; set; }
		BracketMatchingStyle BracketMatchingStyle { get; set; }
		Font Font { get; set; }
	}

	/// <summary>
	/// A plain property bag. GalsaViaProperties derives from it and saves every public property
	/// by reflection, so it has exactly the properties of ITextEditorProperties and no others.
	/// </summary>
	public class DefaultTextEditorProperties : ITextEditorProperties
	{
		public int TabIndent { get; set; } = 4;
		public IndentStyle IndentStyle { get; set; } = IndentStyle.Smart;
		public DocumentSelectionMode DocumentSelectionMode { get; set; } = DocumentSelectionMode.Normal;
		public bool AllowCaretBeyondEOL { get; set; } = false;
		public bool ShowMatchingBracket { get; set; } = true;
		public bool ShowLineNumbers { get; set; } = true;
		public bool ShowSpaces { get; set; } = false;
		public bool ShowTabs { get; set; } = false;
		public bool ShowEOLMarker { get; set; } = false;
		public bool ShowInvalidLines { get; set; } = false;
		public bool IsIconBarVisible { get; set; } = false;
		public bool EnableFolding { get; set; } = true;
		public bool ShowHorizontalRuler { get; set; } = false;
		public bool ShowVerticalRuler { get; set; } = true;
		public int VerticalRulerRow { get; set; } = 80;
		public bool ConvertTabsToSpaces { get; set; } = false;
		public bool UseAntiAliasedFont { get; set; } = false;
		public bool CreateBackupCopy { get; set; } = false;
		public bool MouseWheelScrollDown { get; set; } = true;
		public bool MouseWheelTextZoom { get; set; } = true;
		public bool HideMouseCursor { get; set; } = false;
		public Encoding Encoding { get; set; } = Encoding.UTF8;
		public string LineTerminator { get; set; } = "\r\n";
		public bool UseCustomLine { get; set; } = false;
		public LineViewerStyle LineViewerStyle { get; set; } = LineViewerStyle.None;
		public BracketMatchingStyle BracketMatchingStyle { get; set; } = BracketMatchingStyle.After;
		public Font Font { get; set; } = new Font(FontFamily.GenericMonospace, 10);
	}
}
