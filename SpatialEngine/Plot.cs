using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Xml.XPath;

namespace SpatialEngine
{
	/// <summary>
	/// A plot: a name and an ordered list of layers drawn one over the other, the first at the
	/// bottom.
	/// </summary>
	/// <remarks>XML: a "Plot" element with a Name child and one Layer child per layer, in order.</remarks>
	public class Plot
	{
		private string m_Name;
		private List<PlotLayer> m_Layers = new List<PlotLayer>();

		public Plot(string name, SpatialProject prj)
		{
			m_Name = name;
		}

		/// <summary>Reads the Plot element the navigator is on.</summary>
		public Plot(XPathNavigator nav, XmlDocument doc, SpatialProject prj)
		{
			m_Name = PlotLayer.ReadText(nav, "Name");
			foreach (XPathNavigator layer in nav.Select("Layer")) m_Layers.Add(PlotLayer.FromXML(layer, prj));
		}

		public string Name() { return m_Name; }
		public void SetName(string name) { m_Name = name; }

		public int NumLayers() { return m_Layers.Count; }
		public PlotLayer GetLayer(int index) { return m_Layers[index]; }
		/// <summary>Appends the layer, so it is drawn over the others.</summary>
		public void AddLayer(PlotLayer layer) { m_Layers.Add(layer); }
		public void DeleteLayer(int index) { m_Layers.RemoveAt(index); }
		/// <summary>Called by SpatialProject when a landscape (or population) is deleted: the layers drawn from it are deleted.</summary>
		internal void ItemDeleted(bool landscape, int index)
		{
			for (int i = m_Layers.Count - 1; i >= 0; i--)
				if (!m_Layers[i].ItemDeleted(landscape, index)) DeleteLayer(i);
		}
		/// <summary>Moves the layer at from to index to; the layers in between shift by one.</summary>
		public void ReorderLayer(int from, int to)
		{
			PlotLayer layer = m_Layers[from];
			m_Layers.RemoveAt(from);
			m_Layers.Insert(to, layer);
		}

		/// <summary>A new Bitmap of the whole plot.</summary>
		public Bitmap GetPicture(Color background, BlendMethods.BlendMethodsEnum blend, int width, int height)
		{
			return GetPicture(background, blend, width, height, 0.5f, 0.5f, 1, 1);
		}

		/// <summary>
		/// A new Bitmap of part of the plot: centre as fractions of the plot, scale 1 the whole plot,
		/// so the picture shows [centreX - 0.5 / scaleX, centreX + 0.5 / scaleX] across (likewise down).
		/// </summary>
		public Bitmap GetPicture(Color background, BlendMethods.BlendMethodsEnum blend, int width, int height, float centerX, float centerY, float scaleX, float scaleY)
		{
			Bitmap picture = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(picture))
				GetPicture(g, background, blend, width, height, centerX, centerY, scaleX, scaleY);
			return picture;
		}

		/// <summary>Draws part of the plot, as the overload above, into the top left width x height of g, background first.</summary>
		public void GetPicture(Graphics g, Color background, BlendMethods.BlendMethodsEnum blend, int width, int height, float centerX, float centerY, float scaleX, float scaleY)
		{
			RectangleF view = new RectangleF(centerX - 0.5f / scaleX, centerY - 0.5f / scaleY, 1 / scaleX, 1 / scaleY);
			GraphicsState state = g.Save();
			g.SetClip(new Rectangle(0, 0, width, height));
			using (Brush brush = new SolidBrush(background)) g.FillRectangle(brush, 0, 0, width, height);
			foreach (PlotLayer layer in m_Layers) layer.Draw(g, blend, width, height, view, -1);
			g.Restore(state);
		}

		public XmlElement ToXML(XmlDocument doc)
		{
			XmlElement plot = doc.CreateElement("Plot");
			PlotLayer.AppendText(doc, plot, "Name", m_Name);
			foreach (PlotLayer layer in m_Layers) plot.AppendChild(layer.ToXML(doc));
			return plot;
		}
	}
}
