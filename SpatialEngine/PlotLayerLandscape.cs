/*
 * Stores a landscape index and a subscape index, reads and writes them as XML children, and draws
 * that subscape's picture stretched over the whole plot. Draw looks up the landscape through the
 * project on every call, so the stored index must name a landscape there. A frame time step of
 * zero or more takes the subscape from the landscape at that step instead of the stored one.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.XPath;

namespace SpatialEngine
{
	/// <summary>A layer showing a landscape's picture over the whole plot.</summary>
	/// <remarks>XML: LandscapeIndex and SubscapeIndex.</remarks>
	public class PlotLayerLandscape : PlotLayer
	{
		private int m_LandscapeIndex;
		private int m_SubscapeIndex;

		public PlotLayerLandscape(SpatialProject prj, int landscapeIndex, int subscapeIndex) : base("New Landscape Layer", prj)
		{
			m_LandscapeIndex = landscapeIndex;
			m_SubscapeIndex = subscapeIndex;
		}

		internal PlotLayerLandscape(XPathNavigator nav, SpatialProject prj) : base(nav, prj)
		{
			m_LandscapeIndex = ReadInt(nav, "LandscapeIndex");
			m_SubscapeIndex = ReadInt(nav, "SubscapeIndex");
		}

		public override PlotTypes.PlotTypesEnum GetPlotType() { return PlotTypes.PlotTypesEnum.ePlotTypeLandscape; }
		public int GetLandscapeIndex() { return m_LandscapeIndex; }
		public void SetLandscapeIndex(int index) { m_LandscapeIndex = index; }
		/// <summary>
		/// A deletion of anything other than a landscape leaves the layer valid; for a landscape
		/// deletion the result, and any change to the stored index, come from FollowDelete, which
		/// gets the index by reference.
		/// </summary>
		internal override bool ItemDeleted(bool landscape, int index) { return !landscape || SpatialProject.FollowDelete(ref m_LandscapeIndex, index); }
		public int GetSubscapeIndex() { return m_SubscapeIndex; }
		public void SetSubscapeIndex(int index) { m_SubscapeIndex = index; }

		/// <summary>
		/// Draws the layer's subscape, or in an animation frame the subscape in force at the
		/// frame's time step; nothing when there is none.
		/// </summary>
		public override void Draw(Graphics g, BlendMethods.BlendMethodsEnum blend, int width, int height, RectangleF view, int frameTimeStep)
		{
			Landscape landscape = m_Project.GetLandscape(m_LandscapeIndex);
			int subscape = frameTimeStep >= 0 ? landscape.GetSubscapeAt(frameTimeStep) : m_SubscapeIndex;
			// An index outside the landscape's subscapes, such as -1 or a stale stored value,
			// draws nothing.
			if (subscape < 0 || subscape >= landscape.GetNumSubscapes()) return;
			// The bitmap is disposed once drawn; the unit rectangle places it over the full plot.
			using (Bitmap picture = landscape.GetPicture(subscape))
				DrawPicture(g, picture, new RectangleF(0, 0, 1, 1), view, width, height, blend);
		}

		protected override void WriteXML(XmlDocument doc, XmlElement layer)
		{
			AppendText(doc, layer, "LandscapeIndex", ToText(m_LandscapeIndex));
			AppendText(doc, layer, "SubscapeIndex", ToText(m_SubscapeIndex));
		}
	}
}
