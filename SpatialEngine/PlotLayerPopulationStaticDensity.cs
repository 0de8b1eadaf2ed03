using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Xml.XPath;
using BioLib;

namespace SpatialEngine
{
	/// <summary>
	/// A layer showing how many individuals are near each point. The population's bounds are cut
	/// into square cells of radius map units (1 for radius 0); a cell counts the individuals within
	/// radius of its centre (those inside it for radius 0). A cell is coloured on the gradient from
	/// the min colour at 0 individuals to the max colour at GradientNumIndividuals or more; cells
	/// with none are drawn (in the min colour) only when GradientDrawMin is set. With colour
	/// criteria each criterion counts its matching individuals instead, and a cell takes the
	/// gradient towards the colour of the criterion nearest its number of individuals (the highest
	/// count / number). With HistoryAverage the counts are averaged over the history entries (up
	/// to an animation frame's step).
	/// </summary>
	/// <remarks>
	/// XML: TimeStep, GradientMinColor, GradientMaxColor, GradientDrawMin, GradientNumIndividuals,
	/// Radius and HistoryAverage, after the population layer's children.
	/// </remarks>
	public class PlotLayerPopulationStaticDensity : PlotLayerPopulation
	{
		private int m_TimeStep;
		private Color m_GradientMinColor;
		private Color m_GradientMaxColor;
		private bool m_GradientDrawMin;
		private double m_GradientNumIndividuals;
		private int m_Radius;
		private bool m_HistoryAverage;

		/// <summary>timeStep: the history entry to show, -1 for the current positions.</summary>
		public PlotLayerPopulationStaticDensity(string name, int popIndex, int timeStep, SpatialProject prj, Color gradientMinColor, Color gradientMaxColor,
			bool gradientDrawMin, double gradientNumIndividuals, int radius, bool historyAverage) : base(name, popIndex, prj)
		{
			m_TimeStep = timeStep;
			m_GradientMinColor = gradientMinColor;
			m_GradientMaxColor = gradientMaxColor;
			m_GradientDrawMin = gradientDrawMin;
			m_GradientNumIndividuals = gradientNumIndividuals;
			m_Radius = radius;
			m_HistoryAverage = historyAverage;
		}

		internal PlotLayerPopulationStaticDensity(XPathNavigator nav, SpatialProject prj) : base(nav, prj)
		{
			m_TimeStep = ReadInt(nav, "TimeStep");
			m_GradientMinColor = ReadColor(nav, "GradientMinColor");
			m_GradientMaxColor = ReadColor(nav, "GradientMaxColor");
			m_GradientDrawMin = ReadBool(nav, "GradientDrawMin");
			m_GradientNumIndividuals = ReadDouble(nav, "GradientNumIndividuals");
			m_Radius = ReadInt(nav, "Radius");
			m_HistoryAverage = ReadBool(nav, "HistoryAverage");
		}

		public override PlotTypes.PlotTypesEnum GetPlotType() { return PlotTypes.PlotTypesEnum.ePlotTypePopulationStaticDensity; }
		public int GetTimeStep() { return m_TimeStep; }
		public void SetTimeStep(int timeStep) { m_TimeStep = timeStep; }
		public int GetRadius() { return m_Radius; }
		public void SetRadius(int radius) { m_Radius = radius; }
		public double GetGradientNumIndividuals() { return m_GradientNumIndividuals; }
		public void SetGradientNumIndividuals(double num) { m_GradientNumIndividuals = num; }
		public bool GetHistoryAverage() { return m_HistoryAverage; }
		public void SetHistoryAverage(bool average) { m_HistoryAverage = average; }
		public Color GetGradientMaxColor() { return m_GradientMaxColor; }
		public void SetGradientMaxColor(Color c) { m_GradientMaxColor = c; }
		public Color GetGradientMinColor() { return m_GradientMinColor; }
		public void SetGradientMinColor(Color c) { m_GradientMinColor = c; }
		public bool GetGradientDrawMin() { return m_GradientDrawMin; }
		public void SetGradientDrawMin(bool drawMin) { m_GradientDrawMin = drawMin; }
		public int GetColorCriteriaNumIndividuals(int index) { return m_ColorCriteriaNumIndividuals[index]; }

		/// <summary>Criterion i of the list takes colors[i] at numIndividuals[i] individuals.</summary>
		public void SetColorCriteria(Color[] colors, int[] numIndividuals, IndividualCriteriaList list)
		{
			m_ColorCriteriaColors = colors;
			m_ColorCriteriaNumIndividuals = numIndividuals;
			m_ColorCriteria = list;
		}

		public override void Draw(Graphics g, BlendMethods.BlendMethodsEnum blend, int width, int height, RectangleF view, int frameTimeStep)
		{
			SPopulation pop = GetPopulation();
			int cell = Math.Max(m_Radius, 1);
			int cols = (pop.GetBoundsX() + cell - 1) / cell;
			int rows = (pop.GetBoundsY() + cell - 1) / cell;
			if (cols <= 0 || rows <= 0) return;

			List<int> steps;
			if (m_HistoryAverage)
				steps = GetHistorySteps(pop, 0, frameTimeStep >= 0 ? frameTimeStep : int.MaxValue);
			else
			{
				steps = new List<int>();
				steps.Add(frameTimeStep >= 0 ? frameTimeStep : m_TimeStep);
			}

			// One set of counts per criterion; without criteria one set counting every individual.
			int numSets = UsingColorCriteria() ? m_ColorCriteria.GetNumCriteria() : 1;
			double[,,] counts = new double[numSets, cols, rows];
			foreach (int t in steps)
			{
				foreach (Individual individual in GetIndividuals(pop, t))
				{
					for (int s = 0; s < numSets; s++)
					{
						if (UsingColorCriteria() && !m_ColorCriteria.IndividualMatches(s, individual)) continue;
						AddToCells(counts, s, individual.GetX(), individual.GetY(), cell, 1.0 / steps.Count);
					}
				}
			}

			int[] pixels = new int[cols * rows];
			for (int row = 0; row < rows; row++)
				for (int col = 0; col < cols; col++)
					pixels[row * cols + col] = BlendColor(GetCellColor(counts, col, row), blend).ToArgb();

			// The last column and row of cells may reach past the bounds.
			RectangleF area = new RectangleF(0, 0, (float)cols * cell / pop.GetBoundsX(), (float)rows * cell / pop.GetBoundsY());
			DrawPixels(g, pixels, cols, rows, area, view, width, height, BlendMethods.BlendMethodsEnum.Normal);
		}

		/// <summary>Adds weight to set s of every cell counting an individual at (x, y).</summary>
		private void AddToCells(double[,,] counts, int s, int x, int y, int cell, double weight)
		{
			int cols = counts.GetLength(1), rows = counts.GetLength(2);
			if (m_Radius == 0)
			{
				if (x >= 0 && x < cols && y >= 0 && y < rows) counts[s, x, y] += weight;
				return;
			}
			int firstCol = Math.Max((int)Math.Floor((double)(x - m_Radius) / cell), 0);
			int lastCol = Math.Min((int)Math.Floor((double)(x + m_Radius) / cell), cols - 1);
			int firstRow = Math.Max((int)Math.Floor((double)(y - m_Radius) / cell), 0);
			int lastRow = Math.Min((int)Math.Floor((double)(y + m_Radius) / cell), rows - 1);
			double r2 = (double)m_Radius * m_Radius;
			for (int col = firstCol; col <= lastCol; col++)
			{
				for (int row = firstRow; row <= lastRow; row++)
				{
					double dx = x - (col + 0.5) * cell, dy = y - (row + 0.5) * cell;
					if (dx * dx + dy * dy <= r2) counts[s, col, row] += weight;
				}
			}
		}

		/// <summary>The cell's colour; transparent when it is not drawn.</summary>
		private Color GetCellColor(double[,,] counts, int col, int row)
		{
			int best = 0;
			double bestRatio = -1;
			for (int s = 0; s < counts.GetLength(0); s++)
			{
				double ratio = counts[s, col, row] / Math.Max(GetSetNum(s), double.Epsilon);
				if (ratio > bestRatio)
				{
					best = s;
					bestRatio = ratio;
				}
			}
			double count = counts[best, col, row];
			if (count <= 0)
				return m_GradientDrawMin ? m_GradientMinColor : Color.Transparent;
			Color max = UsingColorCriteria() ? m_ColorCriteriaColors[best] : m_GradientMaxColor;
			return new ColorGradient(0, GetSetNum(best), m_GradientMinColor, max).GetGradientColor(count);
		}

		/// <summary>The number of individuals at which set s reaches its full colour.</summary>
		private double GetSetNum(int s)
		{
			return UsingColorCriteria() ? m_ColorCriteriaNumIndividuals[s] : m_GradientNumIndividuals;
		}

		protected override void WriteXML(XmlDocument doc, XmlElement layer)
		{
			base.WriteXML(doc, layer);
			AppendText(doc, layer, "TimeStep", ToText(m_TimeStep));
			AppendText(doc, layer, "GradientMinColor", ToText(m_GradientMinColor));
			AppendText(doc, layer, "GradientMaxColor", ToText(m_GradientMaxColor));
			AppendText(doc, layer, "GradientDrawMin", m_GradientDrawMin.ToString());
			AppendText(doc, layer, "GradientNumIndividuals", ToText(m_GradientNumIndividuals));
			AppendText(doc, layer, "Radius", ToText(m_Radius));
			AppendText(doc, layer, "HistoryAverage", m_HistoryAverage.ToString());
		}
	}
}
