using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace SpatialEngine
{
	/// <summary>
	/// A project: name, folder and notes, four ordered lists (landscapes, populations, plots,
	/// animations) and the simulation settings, saved as XML in a .spj file.
	/// </summary>
	/// <remarks>
	/// The file: a "SpatialProject" root with Name, Folder, Notes, then Landscapes (Landscape
	/// elements, their Type attribute choosing the class), Populations, Plots, Animations and,
	/// when there are simulation settings, SimulationInfo. Landscape files are written relative to
	/// the folder of the project file and found again relative to it, the folder being passed as
	/// fileLocation to the landscape and animation constructors.
	/// </remarks>
	public class SpatialProject
	{
		private string m_Name;
		private string m_Folder;
		private string m_Notes;
		private string m_SaveName = string.Empty;
		private List<Landscape> m_Landscapes = new List<Landscape>();
		private List<SPopulation> m_Populations = new List<SPopulation>();
		private List<Plot> m_Plots = new List<Plot>();
		private List<Animation> m_Animations = new List<Animation>();
		private DispersalSimulatorInfo m_SimulationInfo;

		public SpatialProject(string name, string folder, string notes)
		{
			m_Name = name;
			m_Folder = folder;
			m_Notes = notes;
		}

		/// <summary>
		/// Loads a project file. A file that cannot be read leaves what was read so far (the name
		/// being the file's title when none was read) and an empty save name, so it is never
		/// overwritten by Save.
		/// </summary>
		public SpatialProject(string fileName)
		{
			m_Name = Path.GetFileNameWithoutExtension(fileName);
			m_Folder = Path.GetDirectoryName(fileName);
			m_Notes = string.Empty;
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(fileName);
				string fileLocation = Path.GetDirectoryName(Path.GetFullPath(fileName));
				XPathNavigator root = doc.DocumentElement.CreateNavigator();
				m_Name = ChildText(root, "Name");
				m_Folder = ChildText(root, "Folder");
				m_Notes = ChildText(root, "Notes");
				foreach (XPathNavigator nav in root.Select("Landscapes/Landscape"))
				{
					if (nav.GetAttribute("Type", "") == LandscapeTypes.LandscapeTypesEnum.Picture.ToString())
						m_Landscapes.Add(new LandscapePicture(nav.Clone(), doc, fileLocation));
					else
						m_Landscapes.Add(new LandscapeData(nav.Clone(), doc, fileLocation));
				}
				foreach (XPathNavigator nav in root.Select("Populations/Population"))
					m_Populations.Add(new SPopulation(this, nav.Clone(), doc));
				foreach (XPathNavigator nav in root.Select("Plots/Plot"))
					m_Plots.Add(new Plot(nav.Clone(), doc, this));
				foreach (XPathNavigator nav in root.Select("Animations/Animation"))
					m_Animations.Add(new Animation(nav.Clone(), doc, this, fileLocation));
				XPathNavigator info = root.SelectSingleNode("SimulationInfo");
				if (info != null) m_SimulationInfo = new DispersalSimulatorInfo(info, doc, this);
				m_SaveName = fileName;
			}
			catch (Exception)
			{
				m_SaveName = string.Empty;
			}
		}

		private static string ChildText(XPathNavigator nav, string child)
		{
			XPathNavigator node = nav.SelectSingleNode(child);
			return node == null ? string.Empty : node.Value;
		}

		public string GetName() { return m_Name; }
		public string GetFolder() { return m_Folder; }
		public string GetNotes() { return m_Notes; }
		/// <summary>Empty until the project is first saved or when it was not loaded from a file.</summary>
		public string GetSaveName() { return m_SaveName; }

		/// <summary>Saves to the file it was last saved to or loaded from; false when there is none or on failure.</summary>
		public bool Save()
		{
			return m_SaveName.Length > 0 && Save(m_SaveName);
		}

		/// <summary>Writes the project file; on success the file becomes the save name. False on failure.</summary>
		public bool Save(string fileName)
		{
			try
			{
				string fileLocation = Path.GetDirectoryName(Path.GetFullPath(fileName));
				XmlDocument doc = new XmlDocument();
				doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
				XmlElement root = doc.CreateElement("SpatialProject");
				doc.AppendChild(root);
				AppendText(doc, root, "Name", m_Name);
				AppendText(doc, root, "Folder", m_Folder);
				AppendText(doc, root, "Notes", m_Notes);
				XmlElement list = AppendText(doc, root, "Landscapes", null);
				foreach (Landscape l in m_Landscapes) list.AppendChild(l.ToXML(doc, fileLocation));
				list = AppendText(doc, root, "Populations", null);
				foreach (SPopulation p in m_Populations) list.AppendChild(p.ToXML(doc));
				list = AppendText(doc, root, "Plots", null);
				foreach (Plot p in m_Plots) list.AppendChild(p.ToXML(doc));
				list = AppendText(doc, root, "Animations", null);
				foreach (Animation a in m_Animations) list.AppendChild(a.ToXML(doc));
				if (m_SimulationInfo != null) root.AppendChild(m_SimulationInfo.ToXML(doc));
				doc.Save(fileName);
				m_SaveName = fileName;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static XmlElement AppendText(XmlDocument doc, XmlElement parent, string name, string text)
		{
			XmlElement element = doc.CreateElement(name);
			if (text != null) element.InnerText = text;
			parent.AppendChild(element);
			return element;
		}

		public int NumLandscapes() { return m_Landscapes.Count; }
		public Landscape GetLandscape(int index) { return m_Landscapes[index]; }
		/// <summary>The first landscape with this name, or null.</summary>
		public Landscape GetLandscape(string name)
		{
			int index = GetLandscapeIndex(name);
			return index < 0 ? null : m_Landscapes[index];
		}
		/// <summary>The index of the first landscape with this name, or -1.</summary>
		public int GetLandscapeIndex(string name)
		{
			for (int i = 0; i < m_Landscapes.Count; i++)
				if (m_Landscapes[i].Name() == name) return i;
			return -1;
		}
		public void AddLandscape(Landscape l) { m_Landscapes.Add(l); }
		/// <summary>
		/// Also tells the simulation settings, so the landscape rules follow, and the plots and
		/// animations, so their layers follow.
		/// </summary>
		public void DeleteLandscape(int index)
		{
			m_Landscapes.RemoveAt(index);
			if (m_SimulationInfo != null) m_SimulationInfo.DeleteLandscape(index);
			LayersItemDeleted(true, index);
		}

		public int NumPopulations() { return m_Populations.Count; }
		public SPopulation GetPopulation(int index) { return m_Populations[index]; }
		public void AddPopulation(SPopulation p) { m_Populations.Add(p); }
		/// <summary>
		/// Also tells the simulation settings, when there are any, so their lists follow, the
		/// other populations, so their location references follow, and the plots and animations.
		/// </summary>
		public void DeletePopulation(int index)
		{
			m_Populations.RemoveAt(index);
			foreach (SPopulation p in m_Populations) p.PopulationDeleted(index);
			if (m_SimulationInfo != null) m_SimulationInfo.DeletePopulation(index);
			LayersItemDeleted(false, index);
		}

		/// <summary>An index of an item after a delete: false when it names the deleted item, else it moves down past it.</summary>
		internal static bool FollowDelete(ref int own, int index)
		{
			if (own == index) return false;
			if (own > index) own--;
			return true;
		}

		/// <summary>The layers drawn from the deleted landscape (or population) go; the others keep naming the same one.</summary>
		private void LayersItemDeleted(bool landscape, int index)
		{
			foreach (Plot p in m_Plots) p.ItemDeleted(landscape, index);
			foreach (Animation a in m_Animations) a.ItemDeleted(landscape, index);
		}

		public int NumPlots() { return m_Plots.Count; }
		public Plot GetPlot(int index) { return m_Plots[index]; }
		public void AddPlot(Plot p) { m_Plots.Add(p); }
		public void DeletePlot(int index) { m_Plots.RemoveAt(index); }

		public int NumAnimations() { return m_Animations.Count; }
		public Animation GetAnimation(int index) { return m_Animations[index]; }
		public void AddAnimation(Animation a) { m_Animations.Add(a); }
		public void DeleteAnimation(int index) { m_Animations.RemoveAt(index); }

		/// <summary>Null until the simulator window makes one.</summary>
		public DispersalSimulatorInfo GetSimulationInfo() { return m_SimulationInfo; }
		public void SetSimulationInfo(DispersalSimulatorInfo info) { m_SimulationInfo = info; }
	}
}
