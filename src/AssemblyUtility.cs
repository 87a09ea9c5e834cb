using System;
using System.Windows.Forms;
using Forms = System.Windows.Forms;
using System.Reflection;

namespace CyviRen.GalsaVia {
	public class AssemblyUtility {
		public static string ApplicationName {
			get {
				// The assembly must carry an AssemblyProductAttribute; without one the lookup
				// yields null and reading Product throws.
				return ((AssemblyProductAttribute)Attribute.GetCustomAttribute(
					Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute))).Product;
			}
		}
		public static string Version {
			get {
				return Assembly.GetExecutingAssembly().GetName().Version.ToString();
			}
		}
		public static string Copyright {
			get {
				return ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(
					Assembly.GetExecutingAssembly(), typeof(AssemblyCopyrightAttribute))).Copyright;
			}
		}

		public static string ProductURL {
			get {
				return "http://editor-project.example/?Editor";
			}
		}
	}
}
