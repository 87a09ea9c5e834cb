using System;

namespace CyviRen.GalsaVia {
	/// <summary>
	/// The order matches the 行末スタイル list in OptionForm, which casts the list index to this type.
	/// </summary>
	public enum NewLineType {
		CRLF,
		LF,
		CR,
	}
}
