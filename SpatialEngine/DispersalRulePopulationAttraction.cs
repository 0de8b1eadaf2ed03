using System;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

namespace SpatialEngine
{
	/// <summary>
	/// Attraction to (or repulsion from) another population (project-wide index): with n of its
	/// individuals within the radius of the destination, the factor is 1 + strength x n when
	/// attracted and 1 / (1 + strength x n) when repelled. The positions are those at preload time.
	/// </summary>
	public class DispersalRulePopulationAttraction : DispersalRule
	{
		private int m_PopulationIndex;
		private float m_Radius;
		private bool m_Attract;
		private float m_Strength;

		private int[] m_X;
		private int[] m_Y;

		public DispersalRulePopulationAttraction(SpatialProject prj)
			: base(prj)
		{
			m_PopulationIndex = 0;
			m_Radius = 10;
			m_Attract = true;
			m_Strength = 1;
		}

		public override DispersalRuleTypes.DispersalRuleTypesEnum GetDispersalRuleType()
		{
			return DispersalRuleTypes.DispersalRuleTypesEnum.Population;
		}

		public int GetPopulationIndex() { return m_PopulationIndex; }
		public void SetPopulationIndex(int index) { m_PopulationIndex = index; }
		public float GetRadius() { return m_Radius; }
		public void SetRadius(float radius) { m_Radius = radius; }
		/// <summary>True when attracted, false when repelled.</summary>
		public bool GetAttract() { return m_Attract; }
		public void SetAttract(bool attract) { m_Attract = attract; }
		public float GetStrength() { return m_Strength; }
		public void SetStrength(float strength) { m_Strength = strength; }

		internal override void Preload(int timeStep, int boundsX, int boundsY)
		{
			m_X = m_Y = null;
			if (m_PopulationIndex < 0 || m_PopulationIndex >= m_Project.NumPopulations())
				return;
			SPopulation p = m_Project.GetPopulation(m_PopulationIndex);
			m_X = new int[p.NumIndividuals()];
			m_Y = new int[m_X.Length];
			for (int i = 0; i < m_X.Length; i++)
			{
				m_X[i] = p.GetIndividual(i).GetX();
				m_Y[i] = p.GetIndividual(i).GetY();
			}
		}

		internal override void Unload() { m_X = m_Y = null; }

		internal override float GetFactor(int x0, int y0, int x, int y)
		{
			if (m_X == null)
				return 1;
			int n = 0;
			double r2 = (double)m_Radius * m_Radius;
			for (int i = 0; i < m_X.Length; i++)
			{
				double dx = m_X[i] - x, dy = m_Y[i] - y;
				if (dx * dx + dy * dy <= r2)
					n++;
			}
			return m_Attract ? 1 + m_Strength * n : 1 / (1 + m_Strength * n);
		}

		/// <summary>Called when a population is deleted, so the index keeps pointing at the same one (-1 when it was the deleted one).</summary>
		internal void PopulationDeleted(int index)
		{
			if (m_PopulationIndex == index)
				m_PopulationIndex = -1;
			else if (m_PopulationIndex > index)
				m_PopulationIndex--;
		}

		public override string ToString()
		{
			string name = (m_PopulationIndex >= 0 && m_PopulationIndex < m_Project.NumPopulations())
				? "'" + m_Project.GetPopulation(m_PopulationIndex).Name() + "'" : "(none)";
			return (m_Attract ? "Attracted to" : "Repelled by") + " population " + name + " within " + m_Radius + " map units, strength " + m_Strength;
		}

		protected override void WriteFields(XmlElement e)
		{
			e.SetAttribute("Population", m_PopulationIndex.ToString(CultureInfo.InvariantCulture));
			e.SetAttribute("Radius", Num(m_Radius));
			e.SetAttribute("Attract", m_Attract.ToString());
			e.SetAttribute("Strength", Num(m_Strength));
		}

		protected override void ReadFields(XPathNavigator nav)
		{
			m_PopulationIndex = int.Parse(nav.GetAttribute("Population", ""), CultureInfo.InvariantCulture);
			m_Radius = ParseNum(nav.GetAttribute("Radius", ""));
			m_Attract = bool.Parse(nav.GetAttribute("Attract", ""));
			m_Strength = ParseNum(nav.GetAttribute("Strength", ""));
		}
	}
}
