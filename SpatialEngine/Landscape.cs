using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace SpatialEngine
{
	/// <summary>
	/// A landscape: an ordered list of subscapes of one size, each in force from its transition
	/// time step on (the first one's is 0).
	/// </summary>
	/// <remarks>
	/// XML: a "Landscape" element with the attribute Type (Picture or Data) and the children Name,
	/// the children a derived class adds, and one Subscape (File, TransitionStep) per subscape.
	/// File is relative to the folder of the project or export file when it lies below it.
	/// </remarks>
	public abstract class Landscape
	{
		private string m_Name = "New Landscape";
		private List<string> m_Files = new List<string>();
		private List<int> m_Transitions = new List<int>();
		/// <summary>False when a landscape read from XML could not find or read its files.</summary>
		protected bool m_Initialized = true;
		/// <summary>The size of the subscapes; 0 while there are none.</summary>
		protected int m_Width;
		protected int m_Height;

		public string Name() { return m_Name; }
		public void SetName(string name) { m_Name = name; }
		public bool Initialized() { return m_Initialized; }
		public abstract LandscapeTypes.LandscapeTypesEnum GetLandscapeType();

		public int GetNumSubscapes() { return m_Files.Count; }
		/// <summary>Appends a subscape read from the file; false when the file is refused.</summary>
		public abstract bool AddSubscape(string fileName);

		/// <summary>Called by AddSubscape once the derived class has stored the data: appends the file and a transition one step after the last.</summary>
		protected void AddSubscapeEntry(string fileName)
		{
			m_Transitions.Add(m_Transitions.Count == 0 ? 0 : m_Transitions[m_Transitions.Count - 1] + 1);
			m_Files.Add(fileName);
		}

		/// <summary>Removes the data of subscape index held by the derived class.</summary>
		protected abstract void RemoveSubscapeData(int index);

		/// <summary>Draws subscape index (which exists) on a new width x height Bitmap.</summary>
		protected abstract Bitmap DrawSubscape(int index, int width, int height);

		public void DeleteSubscape(int index)
		{
			RemoveSubscapeData(index);
			m_Files.RemoveAt(index);
			m_Transitions.RemoveAt(index);
			if (m_Transitions.Count > 0) m_Transitions[0] = 0;
			else
			{
				m_Width = 0;
				m_Height = 0;
			}
		}

		public int GetWidth() { return m_Width; }
		public int GetHeight() { return m_Height; }
		public int GetSubscapeTransitionPointsAt(int index) { return m_Transitions[index]; }
		public void SetSubscapeTransitionPointsAt(int index, int timeStep) { m_Transitions[index] = timeStep; }

		/// <summary>
		/// The index of the subscape in force at the time step: the one with the largest transition
		/// step not after it (the later one on a tie; subscape 0 counts from 0); -1 when there is none.
		/// </summary>
		public int GetSubscapeAt(int timeStep)
		{
			if (m_Transitions.Count == 0) return -1;
			int best = 0, bestStep = 0;
			for (int i = 1; i < m_Transitions.Count; i++)
			{
				if (m_Transitions[i] <= timeStep && m_Transitions[i] >= bestStep)
				{
					best = i;
					bestStep = m_Transitions[i];
				}
			}
			return best;
		}

		/// <summary>A new Bitmap of the subscape at its own size; a blank one when there is no subscape.</summary>
		public Bitmap GetPicture(int index)
		{
			return GetPicture(index, Math.Max(1, m_Width), Math.Max(1, m_Height));
		}

		/// <summary>A new Bitmap of the subscape stretched to width x height; a blank (white) one when there is no subscape.</summary>
		public Bitmap GetPicture(int index, int width, int height)
		{
			if (index >= 0 && index < m_Files.Count) return DrawSubscape(index, width, height);
			Bitmap blank = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(blank)) g.Clear(Color.White);
			return blank;
		}

		public Bitmap GetSubscapePicture(int index, int width, int height)
		{
			return GetPicture(index, width, height);
		}

		/// <summary>Writes the landscape to an XML file and returns the message the form shows.</summary>
		public string ToXML(string fileName)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
				doc.AppendChild(ToXML(doc, FolderOf(fileName)));
				doc.Save(fileName);
				return "The landscape was exported to " + fileName + ".";
			}
			catch (Exception ex)
			{
				return "The landscape could not be exported: " + ex.Message;
			}
		}

		/// <summary>The landscape element of a project file; subscape files are written relative to fileLocation.</summary>
		public XmlElement ToXML(XmlDocument doc, string fileLocation)
		{
			XmlElement element = doc.CreateElement("Landscape");
			element.SetAttribute("Type", GetLandscapeType().ToString());
			AppendText(doc, element, "Name", m_Name);
			WriteXML(doc, element);
			for (int i = 0; i < m_Files.Count; i++)
			{
				XmlElement subscape = AppendText(doc, element, "Subscape", null);
				AppendText(doc, subscape, "File", RelativePath(m_Files[i], fileLocation));
				AppendText(doc, subscape, "TransitionStep", m_Transitions[i].ToString(CultureInfo.InvariantCulture));
			}
			return element;
		}

		/// <summary>Appends the children of the derived class after Name.</summary>
		protected virtual void WriteXML(XmlDocument doc, XmlElement element) { }

		/// <summary>Reads the children of the derived class; nav is on the Landscape element.</summary>
		protected virtual void ReadXML(XPathNavigator nav) { }

		/// <summary>
		/// Reads the Landscape element nav is on; the subscape files are looked for as stored, then
		/// relative to fileLocation, then by file name in fileLocation. A file that cannot be found
		/// or read leaves the landscape uninitialized.
		/// </summary>
		protected void LoadXML(XPathNavigator nav, string fileLocation)
		{
			try
			{
				m_Name = ChildText(nav, "Name");
				ReadXML(nav);
				foreach (XPathNavigator subscape in nav.Select("Subscape"))
				{
					if (!AddSubscape(FindFile(ChildText(subscape, "File"), fileLocation)))
					{
						m_Initialized = false;
						continue;
					}
					string step = ChildText(subscape, "TransitionStep");
					if (step.Length > 0) m_Transitions[m_Transitions.Count - 1] = int.Parse(step, CultureInfo.InvariantCulture);
				}
			}
			catch (Exception)
			{
				m_Initialized = false;
			}
		}

		/// <summary>Reads a landscape XML file written by ToXML(string); its files are found relative to its folder.</summary>
		protected void LoadXMLFile(string fileName)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(fileName);
				LoadXML(doc.DocumentElement.CreateNavigator(), FolderOf(fileName));
			}
			catch (Exception)
			{
				m_Initialized = false;
			}
		}

		protected static string ChildText(XPathNavigator nav, string child)
		{
			XPathNavigator node = nav.SelectSingleNode(child);
			return node == null ? string.Empty : node.Value;
		}

		protected static XmlElement AppendText(XmlDocument doc, XmlElement parent, string name, string text)
		{
			XmlElement element = doc.CreateElement(name);
			if (text != null) element.InnerText = text;
			parent.AppendChild(element);
			return element;
		}

		private static string FolderOf(string fileName)
		{
			return Path.GetDirectoryName(Path.GetFullPath(fileName));
		}

		/// <summary>The file relative to folder when it lies below it, else its full path.</summary>
		internal static string RelativePath(string fileName, string folder)
		{
			string full = Path.GetFullPath(fileName);
			string prefix = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return full.StartsWith(prefix, StringComparison.Ordinal) ? full.Substring(prefix.Length) : full;
		}

		/// <summary>The corrected path: stored as is when it exists, else relative to folder, else its file name in folder.</summary>
		internal static string FindFile(string stored, string folder)
		{
			if (Path.IsPathRooted(stored) && File.Exists(stored)) return stored;
			string relative = Path.Combine(folder, stored.Replace('\\', '/'));
			if (!Path.IsPathRooted(stored) && File.Exists(relative)) return relative;
			string name = stored.Substring(Math.Max(stored.LastIndexOf('\\'), stored.LastIndexOf('/')) + 1);
			string inFolder = Path.Combine(folder, name);
			return File.Exists(inFolder) ? inFolder : relative;
		}
	}
}
