/*
 * Keeps an ordered list of recently used file paths, with the oldest at index 0 and a capped
 * length, and saves it to or loads it from an XML file of File elements. Add and Insert move an
 * entry that is already present instead of duplicating it, and they evict the oldest entry when
 * the list is full. The Max setter and Load trim from the front in the same way. The remaining
 * list members pass straight through to the inner ArrayList.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;

namespace CyviRen.GalsaVia
{
	/// <summary>
	/// Recent filelist managed with file.
	/// </summary>
	public class RecentFileManager : IList
	{
		const string XmlLocalName = "File";

		ArrayList files = new ArrayList();
		int max;

		public RecentFileManager(int max)
		{
			this.max = max;
		}

		public int Max
		{
			get
			{
				return max;
			}
			set
			{
				max = value;

				if (files.Count > max)
				{
					// Drops the oldest entries: with six files and Max set to 4, indexes 0 and 1
					// are removed.
					files.RemoveRange(0, files.Count - max);
				}
			}
		}

		public void Save(string filename)
		{
			XmlTextWriter xmlWriter = null;
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
				
				xmlWriter = new XmlTextWriter(filename, System.Text.Encoding.UTF8);
				xmlWriter.Formatting = Formatting.Indented;
				xmlWriter.WriteStartDocument(true);
				xmlWriter.WriteComment(DateTime.Now.ToString());
				xmlWriter.WriteStartElement("GalsaViaRecentFiles");
				xmlWriter.WriteStartAttribute("version", "");
				xmlWriter.WriteString(AssemblyUtility.Version);
				xmlWriter.WriteEndAttribute();

				for (int i = 0; i < files.Count; ++i)
				{
					// Writes entries in list order so that Load rebuilds the same order, oldest
					// first.
					xmlWriter.WriteElementString(XmlLocalName, (string)files[i]);
				}
			
				xmlWriter.WriteEndElement();
				xmlWriter.WriteEndDocument();
			}
			finally
			{
				if (xmlWriter != null)
				{
					xmlWriter.Close();
				}
			}
		}
		
		public void Load(string filename)
		{
			if (!File.Exists(filename))
			{
				return;
			}

			// Cleared only once the file is known to exist, so a missing file keeps the current
			// list.
			files.Clear();

			// ここでファイルから設定を読み出して、files に突っ込んで行く
			XmlTextReader reader = null;
			try
			{
				reader = new XmlTextReader(filename);
				reader.XmlResolver = null;

				while (reader.Read())
				{
					switch (reader.NodeType)
					{
					case XmlNodeType.Element:
						// Any File element at any depth is taken, in document order.
						if (reader.LocalName == XmlLocalName)
						{
							files.Add(reader.ReadString());
						}
						break;
					case XmlNodeType.EndElement:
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

				// Trims after reading so that a file written under a larger cap keeps its newest
				// entries: with max 5, seven stored files lose the first two.
				if (files.Count > max)
				{
					files.RemoveRange(0, files.Count - max);
				}
			}
		}

		#region IList メンバ

		public bool IsReadOnly
		{
			get	{ return files.IsReadOnly; }
		}

		public object this[int index]
		{
			get	{ return files[index];        }
			set { files[index] = value;       }
		}

		public void RemoveAt(int index)
		{
			files.RemoveAt(index);
		}

		public void Insert(int index, object value)
		{
			// An existing entry is moved rather than duplicated. Its removal comes before the cap
			// check, so re-adding it never evicts another entry. The index then refers to the
			// shortened list, and an index past its end appends.
			int removeIndex = files.IndexOf(value);
		
			if (removeIndex > -1)
			{
				files.RemoveAt(removeIndex);
			}

			if (files.Count >= max)
			{
				files.RemoveAt(0);
			}
			files.Insert(Math.Min(index, files.Count), value);
		}

		public void Remove(object value)
		{
			files.Remove(value);
		}

		public bool Contains(object value)
		{
			return files.Contains(value);
		}

		public void Clear()
		{
			files.Clear();
		}

		public int IndexOf(object value)
		{
			return files.IndexOf(value);
		}

		public int Add(object value)
		{
			// Re-adding a present entry moves it to the end, so Add(b) on [a,b,c] gives [a,c,b]
			// with nothing evicted, while Add(d) with max 3 gives [b,c,d].
			int removeIndex = files.IndexOf(value);
		
			if (removeIndex > -1)
			{
				files.RemoveAt(removeIndex);
			}

			if (files.Count >= max)
			{
				files.RemoveAt(0);
			}
			return files.Add(value);
		}
		
		public bool IsFixedSize
		{
			get	{ return files.IsFixedSize; }
		}

		#endregion

		#region ICollection メンバ

		public bool IsSynchronized
		{
			get	{ return files.IsSynchronized; }
		}

		public int Count
		{
			get	{ return files.Count; }
		}

		public void CopyTo(Array array, int index)
		{
			files.CopyTo(array, index);
		}

		public object SyncRoot
		{
			get	{ return files.SyncRoot; }
		}

		#endregion

		#region IEnumerable メンバ

		public IEnumerator GetEnumerator()
		{
			return files.GetEnumerator();
		}

		#endregion
	}
}
