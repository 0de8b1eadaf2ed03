using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using BioLib;

namespace SpatialEngine
{
	/// <summary>
	/// A layer with one pie per region. Regions are rows of a double[n, 7]: centre x, centre y,
	/// width, height (fractions of the plot), shape (0 rectangle, else ellipse), pie centre x and y
	/// (fractions). Slice i of a pie counts, over the history entries from start to end, the
	/// individuals inside the region that match colour criterion i, and has criterion i's colour;
	/// slices are drawn clockwise from the east in criterion order. Labels show each slice's total,
	/// its average per time step or its percent of the pie; the title is the region's name.
	/// </summary>
	/// <remarks>
	/// XML: TimeStepStart, TimeStepEnd, PieRadius, Region elements (attributes X, Y, Width, Height,
	/// Shape, PieX, PieY), RegionName elements, TitlePosition, TitleFont, TitleColor, LabelType,
	/// LabelFont and LabelColor, after the population layer's children. No Region element means no
	/// regions (null), no RegionName element no names; a missing font is null.
	/// </remarks>
	public class PlotLayerPopulationHistoryPieGraph : PlotLayerPopulation
	{
		private static readonly string[] m_RegionColumns = { "X", "Y", "Width", "Height", "Shape", "PieX", "PieY" };

		private int m_TimeStepStart;
		private int m_TimeStepEnd;
		private int m_PieRadius;
		private double[,] m_Regions;
		private string[] m_RegionNames;
		private TitlePositions.TitlePositionsEnum m_TitlePosition;
		private Font m_TitleFont;
		private Color m_TitleColor;
		private PlotLabelTypes.PlotLabelTypesEnum m_LabelType;
		private Font m_LabelFont;
		private Color m_LabelColor;

		/// <summary>pieRadius is in pixels; the fonts may be null (then no title or labels are drawn).</summary>
		public PlotLayerPopulationHistoryPieGraph(string name, int popIndex, SpatialProject prj, int timeStepStart, int timeStepEnd, int pieRadius,
			double[,] regions, string[] regionNames, TitlePositions.TitlePositionsEnum titlePosition, Font titleFont, Color titleColor,
			PlotLabelTypes.PlotLabelTypesEnum labelType, Font labelFont, Color labelColor) : base(name, popIndex, prj)
		{
			m_TimeStepStart = timeStepStart;
			m_TimeStepEnd = timeStepEnd;
			m_PieRadius = pieRadius;
			m_Regions = regions;
			m_RegionNames = regionNames;
			m_TitlePosition = titlePosition;
			m_TitleFont = titleFont;
			m_TitleColor = titleColor;
			m_LabelType = labelType;
			m_LabelFont = labelFont;
			m_LabelColor = labelColor;
		}

		internal PlotLayerPopulationHistoryPieGraph(XPathNavigator nav, SpatialProject prj) : base(nav, prj)
		{
			m_TimeStepStart = ReadInt(nav, "TimeStepStart");
			m_TimeStepEnd = ReadInt(nav, "TimeStepEnd");
			m_PieRadius = ReadInt(nav, "PieRadius");
			XPathNodeIterator regions = nav.Select("Region");
			if (regions.Count > 0)
			{
				m_Regions = new double[regions.Count, 7];
				int i = 0;
				foreach (XPathNavigator region in regions)
				{
					for (int c = 0; c < 7; c++) m_Regions[i, c] = double.Parse(region.GetAttribute(m_RegionColumns[c], ""), CultureInfo.InvariantCulture);
					i++;
				}
			}
			XPathNodeIterator names = nav.Select("RegionName");
			if (names.Count > 0)
			{
				m_RegionNames = new string[names.Count];
				int i = 0;
				foreach (XPathNavigator regionName in names) m_RegionNames[i++] = regionName.Value;
			}
			m_TitlePosition = (TitlePositions.TitlePositionsEnum)Enum.Parse(typeof(TitlePositions.TitlePositionsEnum), ReadText(nav, "TitlePosition"));
			m_TitleFont = ReadFont(nav, "TitleFont");
			m_TitleColor = ReadColor(nav, "TitleColor");
			m_LabelType = (PlotLabelTypes.PlotLabelTypesEnum)Enum.Parse(typeof(PlotLabelTypes.PlotLabelTypesEnum), ReadText(nav, "LabelType"));
			m_LabelFont = ReadFont(nav, "LabelFont");
			m_LabelColor = ReadColor(nav, "LabelColor");
		}

		public override PlotTypes.PlotTypesEnum GetPlotType() { return PlotTypes.PlotTypesEnum.ePlotTypePopulationHistoryPieGraph; }
		public int GetTimeStepStart() { return m_TimeStepStart; }
		public void SetTimeStepStart(int timeStep) { m_TimeStepStart = timeStep; }
		public int GetTimeStepEnd() { return m_TimeStepEnd; }
		public void SetTimeStepEnd(int timeStep) { m_TimeStepEnd = timeStep; }
		public int GetPieRadius() { return m_PieRadius; }
		public void SetPieRadius(int radius) { m_PieRadius = radius; }
		/// <summary>Null when there are no regions.</summary>
		public double[,] GetRegions() { return m_Regions; }
		public void SetRegions(double[,] regions) { m_Regions = regions; }
		/// <summary>Null when there are no names; name i belongs to region i.</summary>
		public string[] GetRegionNames() { return m_RegionNames; }
		public void SetRegionNames(string[] names) { m_RegionNames = names; }
		public TitlePositions.TitlePositionsEnum GetTitlePosition() { return m_TitlePosition; }
		public void SetTitlePosition(TitlePositions.TitlePositionsEnum position) { m_TitlePosition = position; }
		public Font GetTitleFont() { return m_TitleFont; }
		public void SetTitleFont(Font font) { m_TitleFont = font; }
		public Color GetTitleColor() { return m_TitleColor; }
		public void SetTitleColor(Color c) { m_TitleColor = c; }
		public PlotLabelTypes.PlotLabelTypesEnum GetLabelType() { return m_LabelType; }
		public void SetLabelType(PlotLabelTypes.PlotLabelTypesEnum labelType) { m_LabelType = labelType; }
		public Font GetLabelFont() { return m_LabelFont; }
		public void SetLabelFont(Font font) { m_LabelFont = font; }
		public Color GetLabelColor() { return m_LabelColor; }
		public void SetLabelColor(Color c) { m_LabelColor = c; }

		/// <summary>Slice i takes colors[i] and counts the individuals matching criterion i.</summary>
		public void SetColorCriteria(Color[] colors, IndividualCriteriaList criteria)
		{
			m_ColorCriteriaColors = colors;
			m_ColorCriteria = criteria;
			m_ColorCriteriaNumIndividuals = null;
		}

		/// <summary>
		/// A pie with no individuals counted (or no criteria) is drawn as an outline. In an
		/// animation frame the counts stop at the frame's time step.
		/// </summary>
		public override void Draw(Graphics g, BlendMethods.BlendMethodsEnum blend, int width, int height, RectangleF view, int frameTimeStep)
		{
			if (m_Regions == null) return;
			SPopulation pop = GetPopulation();
			int end = frameTimeStep >= 0 ? Math.Min(m_TimeStepEnd, frameTimeStep) : m_TimeStepEnd;
			List<int> steps = GetHistorySteps(pop, m_TimeStepStart, end);
			int numCriteria = UsingColorCriteria() ? m_ColorCriteria.GetNumCriteria() : 0;
			int numRegions = m_Regions.GetLength(0);
			double[,] counts = new double[numRegions, numCriteria];
			foreach (int t in steps)
			{
				foreach (Individual individual in GetIndividuals(pop, t))
				{
					double x = (double)individual.GetX() / pop.GetBoundsX(), y = (double)individual.GetY() / pop.GetBoundsY();
					for (int r = 0; r < numRegions; r++)
					{
						if (!InRegion(r, x, y)) continue;
						for (int c = 0; c < numCriteria; c++)
							if (m_ColorCriteria.IndividualMatches(c, individual)) counts[r, c]++;
					}
				}
			}
			for (int r = 0; r < numRegions; r++) DrawPie(g, blend, r, counts, steps.Count, ToPixel(m_Regions[r, 5], m_Regions[r, 6], view, width, height));
		}

		/// <summary>Whether the point (fractions of the plot) lies in region r.</summary>
		private bool InRegion(int r, double x, double y)
		{
			double dx = (x - m_Regions[r, 0]) / (m_Regions[r, 2] / 2);
			double dy = (y - m_Regions[r, 1]) / (m_Regions[r, 3] / 2);
			if (m_Regions[r, 4] == 0) return Math.Abs(dx) <= 1 && Math.Abs(dy) <= 1;
			return dx * dx + dy * dy <= 1;
		}

		private void DrawPie(Graphics g, BlendMethods.BlendMethodsEnum blend, int r, double[,] counts, int numSteps, PointF centre)
		{
			int size = m_PieRadius;
			RectangleF pie = new RectangleF(centre.X - size, centre.Y - size, size * 2, size * 2);
			double total = 0;
			for (int c = 0; c < counts.GetLength(1); c++) total += counts[r, c];
			if (total <= 0)
			{
				using (Pen pen = new Pen(BlendColor(Color.Black, blend), 1)) g.DrawEllipse(pen, pie);
			}
			else
			{
				float start = 0;
				for (int c = 0; c < counts.GetLength(1); c++)
				{
					float sweep = (float)(360 * counts[r, c] / total);
					if (sweep <= 0) continue;
					using (Brush slice = new SolidBrush(BlendColor(m_ColorCriteriaColors[c], blend))) g.FillPie(slice, pie.X, pie.Y, pie.Width, pie.Height, start, sweep);
					if (m_LabelType != PlotLabelTypes.PlotLabelTypesEnum.None && m_LabelFont != null)
						DrawLabel(g, blend, GetLabelText(counts[r, c], total, numSteps), centre, start + sweep / 2);
					start += sweep;
				}
			}
			if (m_TitlePosition != TitlePositions.TitlePositionsEnum.None && m_TitleFont != null && m_RegionNames != null && r < m_RegionNames.Length)
				DrawTitle(g, blend, m_RegionNames[r], centre);
		}

		private string GetLabelText(double count, double total, int numSteps)
		{
			switch (m_LabelType)
			{
				case PlotLabelTypes.PlotLabelTypesEnum.Percent:
					return Math.Round(100 * count / total).ToString(CultureInfo.CurrentCulture) + "%";
				case PlotLabelTypes.PlotLabelTypesEnum.Average:
					return (count / numSteps).ToString("0.##", CultureInfo.CurrentCulture);
				default:
					return count.ToString(CultureInfo.CurrentCulture);
			}
		}

		/// <summary>The label sits on the rim at the angle (degrees clockwise from east), pushed outward by its size plus 1 px.</summary>
		private void DrawLabel(Graphics g, BlendMethods.BlendMethodsEnum blend, string text, PointF centre, float angle)
		{
			SizeF labelSize = g.MeasureString(text, m_LabelFont);
			double radians = angle * Math.PI / 180;
			float x = centre.X + m_PieRadius * (float)Math.Cos(radians);
			float y = centre.Y + m_PieRadius * (float)Math.Sin(radians);
			x = x < centre.X ? x - labelSize.Width - 1 : x + 1;
			y = y < centre.Y ? y - labelSize.Height - 1 : y + 1;
			using (Brush brush = new SolidBrush(BlendColor(m_LabelColor, blend))) g.DrawString(text, m_LabelFont, brush, x, y);
		}

		private void DrawTitle(Graphics g, BlendMethods.BlendMethodsEnum blend, string title, PointF centre)
		{
			SizeF s = g.MeasureString(title, m_TitleFont);
			float x = centre.X, y = centre.Y, size = m_PieRadius;
			switch (m_TitlePosition)
			{
				case TitlePositions.TitlePositionsEnum.TopLeft: x -= size + s.Width; y -= size + s.Height; break;
				case TitlePositions.TitlePositionsEnum.Top: x -= s.Width / 2; y -= size + s.Height + 2; break;
				case TitlePositions.TitlePositionsEnum.TopRight: x += size; y -= size + s.Height; break;
				case TitlePositions.TitlePositionsEnum.Right: x += size + 2; y -= s.Height / 2; break;
				case TitlePositions.TitlePositionsEnum.BottomRight: x += size; y += size; break;
				case TitlePositions.TitlePositionsEnum.Bottom: x -= s.Width / 2; y += size + 2; break;
				case TitlePositions.TitlePositionsEnum.BottomLeft: x -= size + s.Width; y += size; break;
				default: x -= size + s.Width + 2; y -= s.Height / 2; break;
			}
			using (Brush brush = new SolidBrush(BlendColor(m_TitleColor, blend))) g.DrawString(title, m_TitleFont, brush, x, y);
		}

		protected override void WriteXML(XmlDocument doc, XmlElement layer)
		{
			base.WriteXML(doc, layer);
			AppendText(doc, layer, "TimeStepStart", ToText(m_TimeStepStart));
			AppendText(doc, layer, "TimeStepEnd", ToText(m_TimeStepEnd));
			AppendText(doc, layer, "PieRadius", ToText(m_PieRadius));
			if (m_Regions != null)
			{
				for (int i = 0; i < m_Regions.GetLength(0); i++)
				{
					XmlElement region = AppendText(doc, layer, "Region", null);
					for (int c = 0; c < 7; c++) region.SetAttribute(m_RegionColumns[c], ToText(m_Regions[i, c]));
				}
			}
			if (m_RegionNames != null)
				foreach (string regionName in m_RegionNames) AppendText(doc, layer, "RegionName", regionName);
			AppendText(doc, layer, "TitlePosition", m_TitlePosition.ToString());
			AppendFont(doc, layer, "TitleFont", m_TitleFont);
			AppendText(doc, layer, "TitleColor", ToText(m_TitleColor));
			AppendText(doc, layer, "LabelType", m_LabelType.ToString());
			AppendFont(doc, layer, "LabelFont", m_LabelFont);
			AppendText(doc, layer, "LabelColor", ToText(m_LabelColor));
		}
	}
}
