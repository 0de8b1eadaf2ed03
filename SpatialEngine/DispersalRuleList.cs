using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

namespace SpatialEngine
{
	/// <summary>
	/// The dispersal settings of one population: the default location probabilities (index =
	/// distance in map units moved in one time step, 0 to the maximum distance) and the rules.
	/// </summary>
	public class DispersalRuleList
	{
		/// <summary>For a maximum distance of 10; sums to 1 also when each value is rounded to two decimals.</summary>
		private static readonly float[] s_DefaultProbs = { 0.20f, 0.16f, 0.13f, 0.11f, 0.09f, 0.08f, 0.07f, 0.06f, 0.04f, 0.03f, 0.03f };

		private float[] m_Probs;
		private List<DispersalRule> m_Rules;
		private int m_BoundsX;
		private int m_BoundsY;

		public DispersalRuleList()
		{
			m_Probs = (float[])s_DefaultProbs.Clone();
			m_Rules = new List<DispersalRule>();
		}

		/// <summary>Reads a RuleList element written by ToXML; nav is on the element.</summary>
		internal DispersalRuleList(XPathNavigator nav, SpatialProject prj)
			: this()
		{
			string[] probs = nav.GetAttribute("Probs", "").Split(';');
			m_Probs = new float[probs.Length];
			for (int i = 0; i < probs.Length; i++)
				m_Probs[i] = float.Parse(probs[i], CultureInfo.InvariantCulture);
			XPathNodeIterator it = nav.Select("Rule");
			while (it.MoveNext())
				m_Rules.Add(DispersalRule.FromXML(it.Current, prj));
		}

		internal XmlElement ToXML(XmlDocument doc)
		{
			XmlElement e = doc.CreateElement("RuleList");
			string[] probs = new string[m_Probs.Length];
			for (int i = 0; i < m_Probs.Length; i++)
				probs[i] = m_Probs[i].ToString("R", CultureInfo.InvariantCulture);
			e.SetAttribute("Probs", string.Join(";", probs));
			foreach (DispersalRule r in m_Rules)
				e.AppendChild(r.ToXML(doc));
			return e;
		}

		/// <summary>The probabilities by distance, length = maximum distance + 1 (the forms spell it so).</summary>
		public float[] GetDefaultLoactionProbs() { return m_Probs; }
		public void SetDefaultLocationProbs(float[] probs) { m_Probs = (float[])probs.Clone(); }

		/// <summary>Adds a copy of the rule.</summary>
		public void Add(DispersalRule rule) { m_Rules.Add(rule.Copy()); }
		/// <summary>Adds a copy of each rule.</summary>
		public void Add(DispersalRule[] rules)
		{
			foreach (DispersalRule r in rules)
				Add(r);
		}
		public int NumRules() { return m_Rules.Count; }
		public DispersalRule GetRule(int index) { return m_Rules[index]; }
		public void Delete(int index) { m_Rules.RemoveAt(index); }

		/// <summary>A copy with copies of the rules, so edits to it leave this list alone.</summary>
		public DispersalRuleList Copy()
		{
			DispersalRuleList l = new DispersalRuleList();
			l.m_Probs = (float[])m_Probs.Clone();
			l.Add(m_Rules.ToArray());
			return l;
		}

		/// <summary>Loads what the rules read at the time step, for a population with these bounds (map units).</summary>
		public void PreloadRules(int timeStep, int boundsX, int boundsY)
		{
			m_BoundsX = boundsX;
			m_BoundsY = boundsY;
			foreach (DispersalRule r in m_Rules)
				r.Preload(timeStep, boundsX, boundsY);
		}

		public void UnloadRules()
		{
			foreach (DispersalRule r in m_Rules)
				r.Unload();
		}

		internal void PopulationDeleted(int index)
		{
			foreach (DispersalRule r in m_Rules)
				if (r is DispersalRulePopulationAttraction)
					((DispersalRulePopulationAttraction)r).PopulationDeleted(index);
		}

		/// <summary>Called when a landscape is deleted: rules on it are removed, rules on a later one move down one.</summary>
		internal void LandscapeDeleted(int index)
		{
			for (int i = m_Rules.Count - 1; i >= 0; i--)
				if (m_Rules[i] is DispersalRuleMapped && !((DispersalRuleMapped)m_Rules[i]).LandscapeDeleted(index))
					m_Rules.RemoveAt(i);
		}

		/// <summary>
		/// The relative weights of the destinations from (x, y) within the bounds given to
		/// PreloadRules: [direction, distance], direction 0 = north then clockwise by 45 degrees, the
		/// destination at distance d in direction k being (x + round(d sin 45k), y - round(d cos 45k)).
		/// Each starts at the default probability of its distance / 8 (distance 0 = staying put), its
		/// distance scaled by the rate rules in use, and is multiplied by the factor of each rule in
		/// use; destinations outside the bounds weigh 0. testRules[i] tells whether rule i is in use,
		/// null = all. Directions are those of the map; yFromNorth is not used.
		/// </summary>
		public float[,] TestCompile(int x, int y, ref float yFromNorth, bool[] testRules)
		{
			int maxDist = m_Probs.Length - 1;
			float[,] w = new float[8, maxDist + 1];
			List<DispersalRule> rules = new List<DispersalRule>();
			for (int i = 0; i < m_Rules.Count; i++)
				if (testRules == null || (i < testRules.Length && testRules[i]))
					rules.Add(m_Rules[i]);

			double rate = 1;
			foreach (DispersalRule r in rules)
				rate *= r.GetRate(x, y);

			for (int k = 0; k < 8; k++)
			{
				for (int d = 0; d <= maxDist; d++)
				{
					double nd = Math.Round(d * rate, MidpointRounding.AwayFromZero);
					if (nd <= maxDist)
						w[k, (int)nd] += m_Probs[d] / 8;
				}
				double sin = Math.Sin(k * Math.PI / 4), cos = Math.Cos(k * Math.PI / 4);
				for (int d = 0; d <= maxDist; d++)
				{
					if (w[k, d] == 0)
						continue;
					int dx = x + (int)Math.Round(d * sin, MidpointRounding.AwayFromZero);
					int dy = y - (int)Math.Round(d * cos, MidpointRounding.AwayFromZero);
					if (dx < 0 || dy < 0 || dx >= m_BoundsX || dy >= m_BoundsY)
					{
						w[k, d] = 0;
						continue;
					}
					foreach (DispersalRule r in rules)
						w[k, d] *= r.GetFactor(x, y, dx, dy);
				}
			}
			return w;
		}
	}
}
