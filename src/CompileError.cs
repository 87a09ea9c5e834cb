using System;

namespace CyviRen.GalsaVia {
	/// <summary>
	/// One error reported by a compiler. A line or column of -1 means unknown.
	/// </summary>
	public class CompileError {
		private int line;
		private int column;
		private string message;

		public CompileError(int line, int column, string message) {
			this.line = line;
			this.column = column;
			this.message = message;
		}

		public int Line {
			get {
				return line;
			}
			set {
				line = value;
			}
		}

		public int Column {
			get {
				return column;
			}
			set {
				column = value;
			}
		}

		public string Message {
			get {
				return message;
			}
			set {
				message = value;
			}
		}
	}
}
