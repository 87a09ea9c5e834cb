/*
 * Saves and loads a list of file names as XML, one File element per name, under a
 * GalsaViaFileGroup root stamped with the application version. Only static methods are offered.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;

namespace CyviRen.GalsaVia {
	public class FileGroupManager {
		private const string XmlLocalName = "File";

		private FileGroupManager() {
		}

		/// <summary>
		/// Returns null when the file is missing and an empty array when it has no File elements.
		/// File elements are matched at any depth, and their text is collected as strings.
		/// </summary>
		public static object[] Load(string filename){
			if (!File.Exists(filename)) {
				return null;
			}
			ArrayList list = new ArrayList();

			XmlTextReader reader = null;
			try {
				reader = new XmlTextReader(filename);
				// Ignoring the DTD and clearing the resolver stop the reader from loading any DTD
				// or external resource.
				reader.DtdProcessing = DtdProcessing.Ignore;
				reader.XmlResolver = null;
				while (reader.Read()) {
					if (reader.NodeType == XmlNodeType.Element && reader.LocalName == XmlLocalName) {
						list.Add(reader.ReadString());
					}
				}
			} finally {
				if (reader != null) {
					reader.Close();
				}
			}
			return list.ToArray();
		}
		/// <summary>
		/// Every entry must be a string, or the cast throws.
		/// </summary>
		public static void Save(string filename, object[] files){
			XmlTextWriter writer = null;
			try {
				// A bare file name is saved in the current folder.
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
				writer = new XmlTextWriter(filename, Encoding.UTF8);
				writer.Formatting = Formatting.Indented;
				writer.WriteStartDocument(true);
				writer.WriteComment(DateTime.Now.ToString());
				writer.WriteStartElement("GalsaViaFileGroup");
				writer.WriteStartAttribute("version", null);
				writer.WriteString(AssemblyUtility.Version);
				writer.WriteEndAttribute();
				for (int i = 0; i < files.Length; ++i) {
					writer.WriteElementString(XmlLocalName, (string)files[i]);
				}
				writer.WriteEndElement();
				writer.WriteEndDocument();
			} finally {
				if (writer != null) {
					writer.Close();
				}
			}
		}
	}
}
