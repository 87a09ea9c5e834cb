using System.Text;
using System.Text.RegularExpressions;

namespace CyviRen.GalsaVia
{
	/// <summary>
	/// Generate strategy regular expression.
	/// </summary>
	public class RegexGenerator
	{
		public enum ConditionType
		{
			None,
			WildCard,
			RegularExpression,
		}

		private RegexGenerator()
		{
		}

		/// <summary>
		/// matchCase true is a case-sensitive search, as the dialogs' 大文字と小文字を区別する box
		/// asks; false applies IgnoreCase.
		/// </summary>
		public static Regex Create(string pattern, ConditionType conditionType, bool matchCase, bool wholeWordOnly, bool singleLine)
		{
			pattern = NormalizeSearchPattern(pattern, conditionType);

			// A whole word has no word character just before or after it.
			if (wholeWordOnly)
			{
				pattern = @"(?<!\w)(?:" + pattern + @")(?!\w)";
			}

			RegexOptions options = RegexOptions.None;

			// Singleline lets '.' match newlines. Multiline makes ^ and $ match at each line.
			if (singleLine)
			{
				options |= RegexOptions.Singleline;
			}
			else
			{
				options |= RegexOptions.Multiline;
			}

			if (!matchCase)
			{
				options |= RegexOptions.IgnoreCase;
			}

			return new Regex(pattern, options);
		}

		/// <summary>
		/// Escapes metacharacters so text matches literally. In wildcard mode "a*.txt" becomes
		/// "a.*\.txt", and '?' stands for one character.
		/// </summary>
		static string EscapeMetaCharactor(string pattern, bool useWildcard)
		{
			// No character grows to more than two, so this capacity is never exceeded.
			StringBuilder builder = new StringBuilder(pattern.Length * 2);

			for (int i = 0; i < pattern.Length; ++i)
			{
				switch (pattern[i])
				{
					case '*':
						if (useWildcard)
						{
							builder.Append(".*");
							continue;
						}
						// Without wildcards a star is escaped like any other metacharacter.
						goto case '.';
					case '?':
						if (useWildcard)
						{
							builder.Append(".");
							continue;
						}
						goto case '.';
					case '.':
					case '+':
					case '{':
					case '}':
					case '[':
					case ']':
					case '(':
					case ')':
					case '|':
					case '^':
					case '$':
					case '&':
					case '\\':
						builder.Append(@"\");
						break;
				}

				builder.Append(pattern[i]);
			}

			return builder.ToString();
		}

		static string NormalizeSearchPattern(string pattern, ConditionType conditionType)
		{
			switch (conditionType)
			{
				case ConditionType.None:
					return EscapeMetaCharactor(pattern, false);
				case ConditionType.WildCard:
					return EscapeMetaCharactor(pattern, true);
				default:
					// The pattern is used as typed, so an invalid expression throws when the Regex
					// is built.
					return pattern;
			}
		}
	}
}
