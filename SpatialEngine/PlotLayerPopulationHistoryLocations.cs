/*
 * Draws each individual's track across the population's history as straight one-colour segments
 * between its positions at successive recorded steps. The tracks run from the start step to the
 * end step, or to the animation frame's step when that is earlier. Individuals are matched across
 * steps by name. The start step, end step and colour are saved as XML after the population layer's
 * own data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Xml.XPath;
using BioLib;

namespace SpatialEngine
{
	/// <summary>
	/// A layer showing where each individual went over time steps start to end of the history:
	/// a line joining its positions, the individual being known by its name.
	/// </summary>
	/// <remarks>XML: TimeStepStart, TimeStepEnd and Color, after the population layer's children.</remarks>
	public class PlotLayerPopulationHistoryLocations : PlotLayerPopulation
	{
		private int m_TimeStepStart;
		private int m_TimeStepEnd;
		private Color m_Color;

		public PlotLayerPopulationHistoryLocations(string name, int popIndex, int timeStepStart, int timeStepEnd, SpatialProject prj, Color color) : base(name, popIndex, prj)
		{
			m_TimeStepStart = timeStepStart;
			m_TimeStepEnd = timeStepEnd;
			m_Color = color;
		}

		internal PlotLayerPopulationHistoryLocations(XPathNavigator nav, SpatialProject prj) : base(nav, prj)
		{
			m_TimeStepStart = ReadInt(nav, "TimeStepStart");
			m_TimeStepEnd = ReadInt(nav, "TimeStepEnd");
			m_Color = ReadColor(nav, "Color");
		}

		public override PlotTypes.PlotTypesEnum GetPlotType() { return PlotTypes.PlotTypesEnum.ePlotTypePopulationHistoryLocations; }
		public int GetTimeStepStart() { return m_TimeStepStart; }
		public void SetTimeStepStart(int timeStep) { m_TimeStepStart = timeStep; }
		public int GetTimeStepEnd() { return m_TimeStepEnd; }
		public void SetTimeStepEnd(int timeStep) { m_TimeStepEnd = timeStep; }
		public Color GetColor() { return m_Color; }
		public void SetColor(Color color) { m_Color = color; }

		/// <summary>In an animation frame the tracks stop at the frame's time step.</summary>
		public override void Draw(Graphics g, BlendMethods.BlendMethodsEnum blend, int width, int height, RectangleF view, int frameTimeStep)
		{
			SPopulation pop = GetPopulation();
			// End 50 with frame 30 gives 30; end 50 with frame -1 (no animation) gives 50.
			int end = frameTimeStep >= 0 ? Math.Min(m_TimeStepEnd, frameTimeStep) : m_TimeStepEnd;
			// Maps each individual's key to its pixel position at the last step it appeared, so an
			// individual absent at some steps is joined from its last known point.
			Dictionary<string, PointF> last = new Dictionary<string, PointF>();
			using (Pen pen = new Pen(BlendColor(m_Color, blend), 1))
			{
				foreach (int t in GetHistorySteps(pop, m_TimeStepStart, end))
				{
					List<Individual> individuals = GetIndividuals(pop, t);
					for (int i = 0; i < individuals.Count; i++)
					{
						// An unnamed individual is keyed by its index in this step's list, so
						// unnamed ones are matched by list order; two individuals sharing a name
						// merge into one track.
						string key = individuals[i].GetName() ?? i.ToString();
						PointF p = ToPixel(pop, individuals[i].GetX(), individuals[i].GetY(), view, width, height);
						PointF previous;
						// The first appearance of a key draws nothing and only records the point.
						if (last.TryGetValue(key, out previous)) g.DrawLine(pen, previous, p);
						last[key] = p;
					}
				}
			}
		}

		protected override void WriteXML(XmlDocument doc, XmlElement layer)
		{
			// Writing the base data first keeps the order the XML constructor reads it in.
			base.WriteXML(doc, layer);
			AppendText(doc, layer, "TimeStepStart", ToText(m_TimeStepStart));
			AppendText(doc, layer, "TimeStepEnd", ToText(m_TimeStepEnd));
			AppendText(doc, layer, "Color", ToText(m_Color));
		}
	}
}
