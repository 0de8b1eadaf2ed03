using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

namespace SpatialEngine
{
	/// <summary>
	/// The simulation settings: the number of time steps and, for each population of the project,
	/// an include flag and a DispersalRuleList.
	/// </summary>
	public class DispersalSimulatorInfo
	{
		private int m_NumTimeSteps;
		private List<bool> m_Included;
		private List<DispersalRuleList> m_RuleLists;

		public DispersalSimulatorInfo(SpatialProject prj)
		{
			m_NumTimeSteps = 10;
			m_Included = new List<bool>();
			m_RuleLists = new List<DispersalRuleList>();
			Grow(prj.NumPopulations() - 1);
		}

		/// <summary>Reads the SimulationInfo element the navigator is on.</summary>
		public DispersalSimulatorInfo(XPathNavigator nav, XmlDocument doc, SpatialProject prj)
		{
			m_NumTimeSteps = int.Parse(nav.GetAttribute("NumTimeSteps", ""), CultureInfo.InvariantCulture);
			m_Included = new List<bool>();
			m_RuleLists = new List<DispersalRuleList>();
			XPathNodeIterator it = nav.Select("Population");
			while (it.MoveNext())
			{
				m_Included.Add(bool.Parse(it.Current.GetAttribute("Include", "")));
				m_RuleLists.Add(new DispersalRuleList(it.Current.SelectSingleNode("RuleList"), prj));
			}
		}

		public XmlElement ToXML(XmlDocument doc)
		{
			XmlElement e = doc.CreateElement("SimulationInfo");
			e.SetAttribute("NumTimeSteps", m_NumTimeSteps.ToString(CultureInfo.InvariantCulture));
			for (int i = 0; i < m_Included.Count; i++)
			{
				XmlElement p = doc.CreateElement("Population");
				p.SetAttribute("Include", m_Included[i].ToString());
				p.AppendChild(m_RuleLists[i].ToXML(doc));
				e.AppendChild(p);
			}
			return e;
		}

		/// <summary>Populations added after this was made start included, with a new rule list.</summary>
		private void Grow(int popIndex)
		{
			while (m_Included.Count <= popIndex)
			{
				m_Included.Add(true);
				m_RuleLists.Add(new DispersalRuleList());
			}
		}

		public bool GetIncludedPopulation(int popIndex)
		{
			Grow(popIndex);
			return m_Included[popIndex];
		}

		public void SetIncludedPopulation(int popIndex, bool include)
		{
			Grow(popIndex);
			m_Included[popIndex] = include;
		}

		public DispersalRuleList GetRuleList(int popIndex)
		{
			Grow(popIndex);
			return m_RuleLists[popIndex];
		}

		public void SetRuleList(int popIndex, DispersalRuleList list)
		{
			Grow(popIndex);
			m_RuleLists[popIndex] = list;
		}

		public int GetNumTimeSteps() { return m_NumTimeSteps; }
		public void SetNumTimeSteps(int steps) { m_NumTimeSteps = steps; }

		/// <summary>
		/// Called by SpatialProject.DeletePopulation, so later populations keep their settings.
		/// Population rules pointing at later populations follow; those pointing at the deleted one get -1 (no effect).
		/// </summary>
		public void DeletePopulation(int index)
		{
			if (index < m_Included.Count)
			{
				m_Included.RemoveAt(index);
				m_RuleLists.RemoveAt(index);
			}
			foreach (DispersalRuleList l in m_RuleLists)
				l.PopulationDeleted(index);
		}

		/// <summary>Called by SpatialProject.DeleteLandscape, so the landscape rules keep reading the same landscapes.</summary>
		public void DeleteLandscape(int index)
		{
			foreach (DispersalRuleList l in m_RuleLists)
				l.LandscapeDeleted(index);
		}
	}
}
