using System;
using System.Drawing;
using System.Xml;
using System.Xml.XPath;

namespace SpatialEngine
{
	/// <summary>A layer showing each individual of a population as a dot, at one time step of its history.</summary>
	/// <remarks>XML: TimeStep, Color and Size, after the population layer's children.</remarks>
	public class PlotLayerPopulationStaticLocations : PlotLayerPopulation
	{
		private int m_TimeStep;
		private Color m_Color;
		private int m_Size;

		/// <summary>timeStep: the history entry to show, -1 for the current positions.</summary>
		public PlotLayerPopulationStaticLocations(string name, int popIndex, int timeStep, SpatialProject prj, Color color, int size) : base(name, popIndex, prj)
		{
			m_TimeStep = timeStep;
			m_Color = color;
			m_Size = size;
		}

		internal PlotLayerPopulationStaticLocations(XPathNavigator nav, SpatialProject prj) : base(nav, prj)
		{
			m_TimeStep = ReadInt(nav, "TimeStep");
			m_Color = ReadColor(nav, "Color");
			m_Size = ReadInt(nav, "Size");
		}

		public override PlotTypes.PlotTypesEnum GetPlotType() { return PlotTypes.PlotTypesEnum.ePlotTypePopulationStaticLocations; }
		public int GetTimeStep() { return m_TimeStep; }
		public void SetTimeStep(int timeStep) { m_TimeStep = timeStep; }
		public Color GetColor() { return m_Color; }
		public void SetColor(Color color) { m_Color = color; }
		public int GetSize() { return m_Size; }
		public void SetSize(int size) { m_Size = size; }

		/// <summary>The individuals at the layer's (or the frame's) time step; the current ones when the step is not in the history.</summary>
		public override void Draw(Graphics g, BlendMethods.BlendMethodsEnum blend, int width, int height, RectangleF view, int frameTimeStep)
		{
			SPopulation pop = GetPopulation();
			int step = frameTimeStep >= 0 ? frameTimeStep : m_TimeStep;
			int? timeStep = null;
			if (step >= 0 && step < pop.NumTimeStepsSimulated()) timeStep = step;
			pop.DrawPopulationStaticLocations(g, blend, width, height, m_Size, m_Color, null, m_ColorCriteria, m_ColorCriteriaColors, false, timeStep, view);
		}

		protected override void WriteXML(XmlDocument doc, XmlElement layer)
		{
			base.WriteXML(doc, layer);
			AppendText(doc, layer, "TimeStep", ToText(m_TimeStep));
			AppendText(doc, layer, "Color", ToText(m_Color));
			AppendText(doc, layer, "Size", ToText(m_Size));
		}
	}
}
