using System;

namespace CyviRen.GalsaVia {
	/// <summary>
	/// Raised by FindForm and ReplaceForm with the dialog itself as sender.
	/// </summary>
	public delegate void FindNextEventHandler(object sender);
}
