/*
 * Holds the editor's settings on top of the base text-editor properties and persists them as XML.
 * Save reads each public property by reflection and writes one element per property, with a type
 * attribute that says how its value was encoded. Load reads those elements back and sets the
 * same-named properties by reflection. The line terminator is not restored directly; it is rebuilt
 * from NewLineType afterwards, so only LF, CR or CRLF survive a round trip.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Reflection;
using System.Drawing;
using ICSharpCode.TextEditor.Document;

namespace CyviRen.GalsaVia
{
	[Serializable]
	public class GalsaViaProperties : DefaultTextEditorProperties
	{
		bool enableEndConstructs = false;
		bool enableCasing = false;
		/// <summary>
		/// Default of five recent files, which is saved and reloaded through RecentFileCount like
		/// any other int property.
		/// </summary>
		int recentFileCount = 5;

		/// <summary>
		/// Replaces base defaults with a 9-point font, visible tabs, folding, the system default
		/// encoding and the platform newline; values read by Load override these.
		/// </summary>
		public GalsaViaProperties() : base()
		{
			IsIconBarVisible     = true;
			CreateBackupCopy     = false;
			UseCustomLine        = false;
			EnableFolding        = true;
			ShowEOLMarker        = false;
			ShowInvalidLines     = false;
			Font                 = new Font("ＭＳ ゴシック", 9);
			ShowSpaces           = false;
			ShowTabs             = true;
			HideMouseCursor      = true;
			Encoding             = Encoding.Default;
			LineTerminator       = Environment.NewLine;
		}

		public int RecentFileCount
		{
			get
			{
				return recentFileCount;
			}
			set
			{
				recentFileCount = value;
			}
		}

		public static string NewLineTypeToString(NewLineType newLineType)
		{
			string newLine = Environment.NewLine;
			switch (newLineType)
			{
				case NewLineType.LF:
					newLine = "\n";
					break;
				case NewLineType.CR:
					newLine = "\r";
					break;
				case NewLineType.CRLF:
					newLine = "\r\n";
					break;
			}

			return newLine;
		}

		/// <summary>
		/// Anything other than a lone "\n" or "\r" maps to CRLF, including "\r\n", an empty string
		/// or null.
		/// </summary>
		public static NewLineType StringToNewLineType(string newLine)
		{
			switch (newLine)
			{
				case "\n":
					return NewLineType.LF;
				case "\r":
					return NewLineType.CR;
				default:
					return NewLineType.CRLF;
			}
		}

		/// <summary>
		/// Has no storage of its own and is a view of LineTerminator: setting LF writes "\n" there,
		/// and reading classifies whatever terminator is current.
		/// </summary>
		public NewLineType NewLineType
		{
			set
			{
				LineTerminator = NewLineTypeToString(value);
			}

			get
			{
				return StringToNewLineType(LineTerminator);
			}
		}

		public bool EnableEndConstructs
		{
			get
			{
				return enableEndConstructs;
			}

			set
			{
				enableEndConstructs = value;
			}
		}

		public bool EnableCasing
		{
			set
			{
				enableCasing = value;
			}

			get
			{
				return enableCasing;
			}
		}
		
		public void Save(string filename)
		{
			XmlTextWriter textWriter = null;
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
				
				textWriter = new XmlTextWriter(filename, System.Text.Encoding.UTF8);
				textWriter.Formatting = Formatting.Indented;
				textWriter.WriteStartDocument(true);
				textWriter.WriteComment(DateTime.Now.ToString());
				textWriter.WriteStartElement("GalsaViaOption");
				textWriter.WriteStartAttribute("version", "");
				textWriter.WriteString(AssemblyUtility.Version);
				textWriter.WriteEndAttribute();

				Type type = typeof(GalsaViaProperties);
				// Each public property is written, so a new public property is persisted
				// automatically if its value is one of the handled types.
				foreach (MemberInfo member in type.GetMembers())
				{
					switch (member.MemberType)
					{
						case MemberTypes.Property:
							object val = type.InvokeMember(member.Name, BindingFlags.GetProperty, null, this, null);

							textWriter.WriteStartElement(member.Name);
							textWriter.WriteStartAttribute("type", "");
							if (val is System.Enum)
							{
								textWriter.WriteString("Enum");
								textWriter.WriteEndAttribute();
								// Stores the enum's numeric value, which Load turns back into the
								// enum with Enum.Parse.
								textWriter.WriteString(((int)val).ToString());
							}
							else if (val is int)
							{
								textWriter.WriteString("int");
								textWriter.WriteEndAttribute();
								textWriter.WriteString(((int)val).ToString());
							}
							else if (val is bool)
							{
								textWriter.WriteString("bool");
								textWriter.WriteEndAttribute();
								textWriter.WriteString(((bool)val).ToString());
							}
							else if (val is Font)
							{
								textWriter.WriteString("Font");
								textWriter.WriteEndAttribute();
							
								Font font = (Font)val;
								textWriter.WriteElementString("Name", font.Name);
								// The size is saved in points, the unit the Font(string, float)
								// constructor in Load assumes.
								textWriter.WriteElementString("Size", font.SizeInPoints.ToString());
							}
							else if (val is string)
							{
								textWriter.WriteString("string");
								textWriter.WriteEndAttribute();
								textWriter.WriteString((string)val);
							}
							else if (val is Encoding)
							{
								textWriter.WriteString("Encoding");
								textWriter.WriteEndAttribute();
								textWriter.WriteString(((Encoding)val).WebName);
							}

							textWriter.WriteEndElement();
							break;
						default:
							break;
					}
				}
				textWriter.WriteEndElement();
				textWriter.WriteEndDocument();
			}
			finally
			{
				if (textWriter != null)
				{
					textWriter.Close();
				}
			}
		}

		public void Load(string filename)
		{
			// A missing file leaves all current values untouched and also skips the terminator
			// normalisation in the finally block.
			if (!File.Exists(filename))
			{
				return;
			}

			XmlTextReader reader = null;
			try
			{
				reader = new XmlTextReader(filename);
				reader.XmlResolver = null;
				Type type = typeof(GalsaViaProperties);

				object[] param = new object[1];
				string fontName = null;
				float fontSize = 0;

				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
						{
							string localName = reader.LocalName;
						
							// Cleared for each element so that an element with no or unknown type
							// attribute, such as the root, is not given the previous element's
							// value.
							param[0] = null;

							switch (reader.GetAttribute("type"))
							{
								case "Enum":
									// Only these enum properties are restored. Other enum
									// elements are skipped.
									if (reader.LocalName == "IndentStyle")
									{
										// ReadString returns the saved integer text, and
										// Enum.Parse accepts numeric strings, so "1" yields the
										// member whose value is 1.
										param[0] = Enum.Parse(typeof(ICSharpCode.TextEditor.Document.IndentStyle), reader.ReadString());
									}
									else if (reader.LocalName == "DocumentSelectionMode")
									{
										param[0] = Enum.Parse(typeof(ICSharpCode.TextEditor.Document.DocumentSelectionMode), reader.ReadString());
									}
									else if (reader.LocalName == "LineViewerStyle")
									{
										param[0] = Enum.Parse(typeof(ICSharpCode.TextEditor.Document.LineViewerStyle), reader.ReadString());
									}
									else if (reader.LocalName == "BracketMatchingStyle")
									{
										param[0] = Enum.Parse(typeof(ICSharpCode.TextEditor.Document.BracketMatchingStyle), reader.ReadString());
									}
									else if (reader.LocalName == "NewLineType")
									{
										param[0] = Enum.Parse(typeof(NewLineType), reader.ReadString());
									}
									break;
								case "int":
									// Malformed text throws here and ends the load; properties
									// already set keep their new values.
									param[0] = int.Parse(reader.ReadString());
									break;
								case "bool":
									param[0] = bool.Parse(reader.ReadString());
									break;
								case "string":
									param[0] = reader.ReadString();
									break;
								case "Encoding":
									param[0] = Encoding.GetEncoding(reader.ReadString());
									break;
								case "Font":
									bool isFontName = false;
									bool isFontSize = false;
									// Reads forward through the child elements until both Name and
									// Size have been seen, then builds the font; if the file ends
									// first, no font is set.
									while (reader.Read())
									{
										if (reader.LocalName == "Name")
										{
											fontName = reader.ReadString();
											isFontName = true;
										}
										else if (reader.LocalName == "Size")
										{
											fontSize = float.Parse(reader.ReadString());
											isFontSize = true;
										}

										if (isFontName && isFontSize)
										{
											param[0] = new Font(fontName, fontSize);
											break;
										}
									}
									break;
								default:
									break;
							}

							if (param[0] != null)
							{
								// LineTerminator is skipped because the NewLineType element
								// restores it, and the finally block normalises it either way.
								if (localName != "LineTerminator")
								{
									try
									{
										// An unknown name or a property without a setter raises
										// MissingMethodException, which is swallowed so one stale
										// element does not stop the rest of the file.
										type.InvokeMember(localName, BindingFlags.SetProperty, null, this, param);
									}
									catch (MissingMethodException)
									{
									}
								}
							}
						}
							break;
					}
				}
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}

				// Runs even after a parse failure. Mapping through NewLineType turns any
				// terminator other than "\n" or "\r" into "\r\n"; an empty string, for example,
				// becomes CRLF.
				LineTerminator = NewLineTypeToString(NewLineType);
			}
		}
	}
}
