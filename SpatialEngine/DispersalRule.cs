using System;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

namespace SpatialEngine
{
	public class DispersalRuleTypes
	{
		public enum DispersalRuleTypesEnum { Landscape, Population, LandscapeData_Attract, LandscapeData_Perm, LandscapeData_Rate }
	}

	/// <summary>
	/// A dispersal rule: a factor on the weight of each destination (GetFactor) and/or a rate
	/// scaling the distances moved from a start (GetRate). PreloadRules loads what the rule reads
	/// for one time step, Unload releases it.
	/// </summary>
	public abstract class DispersalRule
	{
		protected SpatialProject m_Project;
		private string m_Name;

		protected DispersalRule(SpatialProject prj)
		{
			m_Project = prj;
			m_Name = "New Rule";
		}

		public string GetName() { return m_Name; }
		public void SetName(string name) { m_Name = name; }

		public abstract DispersalRuleTypes.DispersalRuleTypesEnum GetDispersalRuleType();

		/// <summary>A copy with the same settings and nothing loaded.</summary>
		public DispersalRule Copy()
		{
			DispersalRule r = (DispersalRule)MemberwiseClone();
			r.Unload();
			return r;
		}

		internal virtual void Preload(int timeStep, int boundsX, int boundsY) { }
		internal virtual void Unload() { }

		/// <summary>The factor on the weight of moving from (x0, y0) to (x, y); 1 = no effect.</summary>
		internal virtual float GetFactor(int x0, int y0, int x, int y) { return 1; }

		/// <summary>The factor on the distances moved from (x, y); 1 = no effect.</summary>
		internal virtual float GetRate(int x, int y) { return 1; }

		protected abstract void WriteFields(XmlElement e);
		protected abstract void ReadFields(XPathNavigator nav);

		internal XmlElement ToXML(XmlDocument doc)
		{
			XmlElement e = doc.CreateElement("Rule");
			e.SetAttribute("Type", GetDispersalRuleType().ToString());
			e.SetAttribute("Name", m_Name);
			WriteFields(e);
			return e;
		}

		/// <summary>Reads a Rule element written by ToXML; nav is on the element.</summary>
		internal static DispersalRule FromXML(XPathNavigator nav, SpatialProject prj)
		{
			DispersalRule r;
			switch ((DispersalRuleTypes.DispersalRuleTypesEnum)Enum.Parse(typeof(DispersalRuleTypes.DispersalRuleTypesEnum), nav.GetAttribute("Type", "")))
			{
				case DispersalRuleTypes.DispersalRuleTypesEnum.Landscape: r = new DispersalRuleLandscape(prj); break;
				case DispersalRuleTypes.DispersalRuleTypesEnum.Population: r = new DispersalRulePopulationAttraction(prj); break;
				case DispersalRuleTypes.DispersalRuleTypesEnum.LandscapeData_Attract: r = new DispersalRuleLandscapeDataAttract(prj); break;
				case DispersalRuleTypes.DispersalRuleTypesEnum.LandscapeData_Perm: r = new DispersalRuleLandscapeDataPerm(prj); break;
				default: r = new DispersalRuleLandscapeDataRate(prj); break;
			}
			r.m_Name = nav.GetAttribute("Name", "");
			r.ReadFields(nav);
			return r;
		}

		protected static string Num(float f) { return f.ToString("R", CultureInfo.InvariantCulture); }
		protected static float ParseNum(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	}

	/// <summary>
	/// The common part of the rules that read a landscape (project-wide index): each cell's value is
	/// used directly or mapped linearly from [source min, source max] (clamped to it) onto
	/// [target min, target max], then turned into the cell's factor. The subscape in force at the
	/// time step is stretched over the population's bounds.
	/// </summary>
	public abstract class DispersalRuleMapped : DispersalRule
	{
		private int m_LandscapeIndex;
		private bool m_UseValsDirectly;
		private float m_SourceMin;
		private float m_SourceMax;
		private float m_TargetMin;
		private float m_TargetMax;

		/// <summary>The factor of each cell, row 0 = north; null when nothing is loaded.</summary>
		protected float[,] m_Cells;
		private int m_BoundsX;
		private int m_BoundsY;

		/// <summary>Starts on the first landscape of the given type (0 when there is none), source range 0..1.</summary>
		protected DispersalRuleMapped(SpatialProject prj, LandscapeTypes.LandscapeTypesEnum type, bool useValsDirectly, float targetMin, float targetMax)
			: base(prj)
		{
			for (int i = prj.NumLandscapes() - 1; i >= 0; i--)
				if (prj.GetLandscape(i).GetLandscapeType() == type)
					m_LandscapeIndex = i;
			m_UseValsDirectly = useValsDirectly;
			m_SourceMin = 0;
			m_SourceMax = 1;
			m_TargetMin = targetMin;
			m_TargetMax = targetMax;
		}

		public int GetLandscapeIndex() { return m_LandscapeIndex; }
		public void SetLandscapeIndex(int index) { m_LandscapeIndex = index; }
		/// <summary>Called when a landscape is deleted: false when the rule reads it, else its index follows.</summary>
		internal bool LandscapeDeleted(int index) { return SpatialProject.FollowDelete(ref m_LandscapeIndex, index); }
		public bool GetUseValsDirectly() { return m_UseValsDirectly; }
		public void SetUseValsDirectly(bool direct) { m_UseValsDirectly = direct; }
		public float GetRangeSourceMin() { return m_SourceMin; }
		public float GetRangeSourceMax() { return m_SourceMax; }
		public float GetRangeTargetMin() { return m_TargetMin; }
		public float GetRangeTargetMax() { return m_TargetMax; }
		public void SetRangeSourceMin(float f) { m_SourceMin = f; }
		public void SetRangeSourceMax(float f) { m_SourceMax = f; }
		public void SetRangeTargetMin(float f) { m_TargetMin = f; }
		public void SetRangeTargetMax(float f) { m_TargetMax = f; }

		/// <summary>The factor of a cell with the landscape value v.</summary>
		protected abstract float ValueToFactor(float v);

		/// <summary>v used directly or mapped onto the target range, then clamped to lo..hi.</summary>
		protected float MapValue(float v, float lo, float hi)
		{
			if (!m_UseValsDirectly)
			{
				if (m_SourceMax > m_SourceMin)
				{
					float t = (v - m_SourceMin) / (m_SourceMax - m_SourceMin);
					t = Math.Max(0, Math.Min(1, t));
					v = m_TargetMin + t * (m_TargetMax - m_TargetMin);
				}
				else
					v = m_TargetMax;
			}
			return Math.Max(lo, Math.Min(hi, v));
		}

		/// <summary>The landscape the rule reads, or null when the index points nowhere.</summary>
		protected Landscape GetLandscape()
		{
			if (m_LandscapeIndex < 0 || m_LandscapeIndex >= m_Project.NumLandscapes())
				return null;
			return m_Project.GetLandscape(m_LandscapeIndex);
		}

		/// <summary>
		/// Loads the data subscape in force at the step. No-data cells get factor 1 (no effect:
		/// attractiveness 0, permeability 1, rate 1). Nothing is loaded (every factor 1) when the
		/// landscape is missing, not a data landscape or has no subscape at the step.
		/// </summary>
		internal override void Preload(int timeStep, int boundsX, int boundsY)
		{
			m_BoundsX = boundsX;
			m_BoundsY = boundsY;
			m_Cells = null;
			LandscapeData d = GetLandscape() as LandscapeData;
			if (d == null)
				return;
			int sub = d.GetSubscapeAt(timeStep);
			if (sub < 0)
				return;
			float noData = d.GetNoDataValue();
			float[,] cells = new float[d.GetHeight(), d.GetWidth()];
			for (int r = 0; r < cells.GetLength(0); r++)
				for (int c = 0; c < cells.GetLength(1); c++)
				{
					float v = d.GetDataPoint(sub, r, c);
					cells[r, c] = (v == noData) ? 1 : ValueToFactor(v);
				}
			m_Cells = cells;
		}

		/// <summary>For rules reading something else than data values (pictures).</summary>
		protected void SetLoadedCells(float[,] cells, int boundsX, int boundsY)
		{
			m_Cells = cells;
			m_BoundsX = boundsX;
			m_BoundsY = boundsY;
		}

		internal override void Unload() { m_Cells = null; }

		/// <summary>The loaded factor at map point (x, y), as (row, col) in cell; false when nothing is loaded.</summary>
		protected bool GetCell(int x, int y, out int row, out int col)
		{
			row = col = 0;
			if (m_Cells == null || m_BoundsX <= 0 || m_BoundsY <= 0)
				return false;
			int h = m_Cells.GetLength(0), w = m_Cells.GetLength(1);
			col = (int)Math.Max(0, Math.Min(w - 1, (long)x * w / m_BoundsX));
			row = (int)Math.Max(0, Math.Min(h - 1, (long)y * h / m_BoundsY));
			return true;
		}

		protected float CellFactor(int x, int y)
		{
			int row, col;
			return GetCell(x, y, out row, out col) ? m_Cells[row, col] : 1;
		}

		/// <summary>E.g. "Data landscape 'Elev', values -1..1 used directly as attractiveness".</summary>
		protected string Describe(string kind, string quantity)
		{
			Landscape l = GetLandscape();
			string s = kind + " " + (l == null ? "(none)" : "'" + l.Name() + "'") + ", ";
			if (m_UseValsDirectly)
				return s + "values used directly as " + quantity;
			return s + "values " + m_SourceMin + ".." + m_SourceMax + " mapped to " + quantity + " " + m_TargetMin + ".." + m_TargetMax;
		}

		protected override void WriteFields(XmlElement e)
		{
			e.SetAttribute("Landscape", m_LandscapeIndex.ToString(CultureInfo.InvariantCulture));
			e.SetAttribute("UseValsDirectly", m_UseValsDirectly.ToString());
			e.SetAttribute("SourceMin", Num(m_SourceMin));
			e.SetAttribute("SourceMax", Num(m_SourceMax));
			e.SetAttribute("TargetMin", Num(m_TargetMin));
			e.SetAttribute("TargetMax", Num(m_TargetMax));
		}

		protected override void ReadFields(XPathNavigator nav)
		{
			m_LandscapeIndex = int.Parse(nav.GetAttribute("Landscape", ""), CultureInfo.InvariantCulture);
			m_UseValsDirectly = bool.Parse(nav.GetAttribute("UseValsDirectly", ""));
			m_SourceMin = ParseNum(nav.GetAttribute("SourceMin", ""));
			m_SourceMax = ParseNum(nav.GetAttribute("SourceMax", ""));
			m_TargetMin = ParseNum(nav.GetAttribute("TargetMin", ""));
			m_TargetMax = ParseNum(nav.GetAttribute("TargetMax", ""));
		}
	}
}
