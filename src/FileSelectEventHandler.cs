using System;

namespace CyviRen.GalsaVia {
	/// <summary>
	/// Raised by GrepSearchForm with the file's full path and the 1-based line number.
	/// </summary>
	public delegate void FileSelectEventHandler(object sender, string fileName, int lineNum);
}
