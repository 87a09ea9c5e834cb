using System;
using System.IO;
using System.Net;
using System.Text;

namespace CyviRen.GalsaVia {
	/// <summary>
	/// Reads a URL as text.
	/// </summary>
	public class Web {
		private string url;

		/// <summary>
		/// Only stores the URL; a bad address throws later, from GetResponse.
		/// </summary>
		public Web(string url) {
			this.url = url;
		}

		/// <summary>
		/// GETs the URL and returns the body, decoded by the charset the response names, else by
		/// Encoding.Default. Any failure throws.
		/// </summary>
		public string GetResponse() {
			WebRequest request = WebRequest.Create(url);
			using (WebResponse response = request.GetResponse()) {
				Encoding encoding = GetEncoding(response.ContentType);
				using (StreamReader reader = new StreamReader(response.GetResponseStream(), encoding)) {
					return reader.ReadToEnd();
				}
			}
		}

		/// <summary>
		/// Takes the charset parameter of a Content-Type value such as
		/// "text/html; charset=Shift_JIS". HttpWebResponse.CharacterSet is not used because it
		/// answers ISO-8859-1 when a text type names no charset.
		/// </summary>
		private static Encoding GetEncoding(string contentType) {
			if (contentType != null) {
				foreach (string parameter in contentType.Split(';')) {
					string[] pair = parameter.Split(new char[] {'='}, 2);
					if (pair.Length == 2 && string.Compare(pair[0].Trim(), "charset", StringComparison.OrdinalIgnoreCase) == 0) {
						string charset = pair[1].Trim().Trim('"');
						if (charset.Length > 0) {
							return Encoding.GetEncoding(charset);
						}
					}
				}
			}
			return Encoding.Default;
		}
	}
}
