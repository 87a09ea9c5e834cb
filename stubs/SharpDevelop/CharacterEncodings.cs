// Stand-in for SharpDevelop's ICSharpCode.Core.Properties.CharacterEncodings: the encoding lists of
// オプション and grep検索 and the encoding menu show Names, and map list index <-> code page through it.
using System;

namespace ICSharpCode.Core.Properties
{
	public static class CharacterEncodings
	{
		// Same order as Names. UTF-8 comes first: it is Encoding.Default under Mono, the default setting.
		static readonly int[] codePages = { 65001, 932, 51932, 50220, 1200, 1201, 20127, 28591, 1252 };

		public static readonly string[] Names = {
			"Unicode (UTF-8)",
			"日本語 (Shift_JIS)",
			"日本語 (EUC-JP)",
			"日本語 (ISO-2022-JP)",
			"Unicode (UTF-16)",
			"Unicode (UTF-16BE)",
			"US-ASCII",
			"西ヨーロッパ (ISO-8859-1)",
			"西ヨーロッパ (Windows-1252)",
		};

		// An index outside the list throws; the callers catch it and keep the encoding they had.
		public static int GetCodePageByIndex(int index)
		{
			return codePages[index];
		}

		// -1 for a code page not in the list: the callers assign this to ComboBox.SelectedIndex,
		// where -1 means nothing selected.
		public static int GetEncodingIndex(int codePage)
		{
			// Mono names 50220 "csISO2022JP", and the callers' Encoding.GetEncoding(WebName) turns that into 50221.
			if (codePage == 50221 || codePage == 50222) {
				codePage = 50220;
			}
			return Array.IndexOf(codePages, codePage);
		}
	}
}
