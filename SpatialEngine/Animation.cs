using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

namespace SpatialEngine
{
	/// <summary>
	/// An animation: its settings and an ordered list of layers, each with a drawn flag, rendered
	/// frame by frame into an AVI file. The settings are those of the last CreateAnimation (width
	/// and height 200, first time step 0, 24 frames per second and compression "None" before it);
	/// the last time step is always the default, the longest history among the population layers
	/// minus 1 (0 with none).
	/// </summary>
	/// <remarks>
	/// XML: an "Animation" element with Name, Width, Height, TimeStepStart, FPS and Compression
	/// children and one Layer child per layer, in order, with a Drawn attribute.
	/// </remarks>
	public class Animation
	{
		private string m_Name;
		private SpatialProject m_Project;
		private int m_Width = 200;
		private int m_Height = 200;
		private int m_TimeStepStart = 0;
		private int m_FPS = 24;
		private string m_Compression = "None";
		private List<PlotLayer> m_Layers = new List<PlotLayer>();
		private List<bool> m_LayerDrawn = new List<bool>();

		public Animation(string name, SpatialProject prj)
		{
			m_Name = name;
			m_Project = prj;
		}

		/// <summary>Reads the Animation element the navigator is on.</summary>
		public Animation(XPathNavigator nav, XmlDocument doc, SpatialProject prj, string fileLocation)
		{
			m_Project = prj;
			m_Name = PlotLayer.ReadText(nav, "Name");
			m_Width = PlotLayer.ReadInt(nav, "Width");
			m_Height = PlotLayer.ReadInt(nav, "Height");
			m_TimeStepStart = PlotLayer.ReadInt(nav, "TimeStepStart");
			m_FPS = PlotLayer.ReadInt(nav, "FPS");
			m_Compression = PlotLayer.ReadText(nav, "Compression");
			foreach (XPathNavigator layer in nav.Select("Layer"))
			{
				m_Layers.Add(PlotLayer.FromXML(layer, prj));
				m_LayerDrawn.Add(bool.Parse(layer.GetAttribute("Drawn", "")));
			}
		}

		public string Name() { return m_Name; }
		public void SetName(string name) { m_Name = name; }
		public int GetWidth() { return m_Width; }
		public int GetHeight() { return m_Height; }
		public int GetFPS() { return m_FPS; }
		/// <summary>"None", "MPEG 4" or "Indeo 5", as the form's list offers them.</summary>
		public string GetCompressionMode() { return m_Compression; }
		public int GetTimeStepStart() { return m_TimeStepStart; }

		/// <summary>The longest history among the population layers minus 1; 0 with none.</summary>
		public int GetTimeStepEnd()
		{
			int max = 0;
			foreach (PlotLayer layer in m_Layers)
				if (layer.GetPopulationIndex() >= 0)
					max = Math.Max(max, m_Project.GetPopulation(layer.GetPopulationIndex()).NumTimeStepsSimulated() - 1);
			return max;
		}

		public int NumLayers() { return m_Layers.Count; }
		public PlotLayer GetLayer(int index) { return m_Layers[index]; }
		/// <summary>Appends the layer, drawn, over the others.</summary>
		public void AddLayer(PlotLayer layer)
		{
			m_Layers.Add(layer);
			m_LayerDrawn.Add(true);
		}
		public void DeleteLayer(int index)
		{
			m_Layers.RemoveAt(index);
			m_LayerDrawn.RemoveAt(index);
		}
		/// <summary>Called by SpatialProject when a landscape (or population) is deleted: the layers drawn from it are deleted.</summary>
		internal void ItemDeleted(bool landscape, int index)
		{
			for (int i = m_Layers.Count - 1; i >= 0; i--)
				if (!m_Layers[i].ItemDeleted(landscape, index)) DeleteLayer(i);
		}
		/// <summary>Moves the layer at from, with its drawn flag, to index to; those in between shift by one.</summary>
		public void ReorderLayer(int from, int to)
		{
			PlotLayer layer = m_Layers[from];
			bool drawn = m_LayerDrawn[from];
			DeleteLayer(from);
			m_Layers.Insert(to, layer);
			m_LayerDrawn.Insert(to, drawn);
		}
		public bool GetLayerDrawn(int index) { return m_LayerDrawn[index]; }
		public void SetLayerDrawn(int index, bool drawn) { m_LayerDrawn[index] = drawn; }

		/// <summary>
		/// Writes an AVI file of one frame per time step from start to stop (by increment): the
		/// background, then the drawn layers in order, each at the frame's time step. The progress
		/// bar's maximum is the number of frames and it advances once per frame. The frames are
		/// always written uncompressed (24-bit): AviWriter stands in for the Windows codecs of the
		/// other compression choices. The settings used, compression included, are kept as the animation's.
		/// </summary>
		public void CreateAnimation(string fileName, ProgressBar progress, int timeStepStart, int timeStepStop, int timeStepIncrement, Color background,
			BlendMethods.BlendMethodsEnum blend, int width, int height, int fps, string compression)
		{
			if (timeStepIncrement <= 0 || timeStepStop < timeStepStart)
				throw new ArgumentException("The animation has no frames: check the time steps to begin and end it.");
			m_Width = width;
			m_Height = height;
			m_TimeStepStart = timeStepStart;
			m_FPS = fps;
			m_Compression = compression;

			int numFrames = (timeStepStop - timeStepStart) / timeStepIncrement + 1;
			progress.Minimum = 0;
			progress.Maximum = numFrames;
			progress.Value = 0;
			RectangleF view = new RectangleF(0, 0, 1, 1);
			AviWriter avi = new AviWriter(fileName, width, height, fps);
			try
			{
				using (Bitmap frame = new Bitmap(width, height))
				using (Graphics g = Graphics.FromImage(frame))
				{
					for (int t = timeStepStart; t <= timeStepStop; t += timeStepIncrement)
					{
						g.Clear(background);
						for (int i = 0; i < m_Layers.Count; i++)
							if (m_LayerDrawn[i]) m_Layers[i].Draw(g, blend, width, height, view, t);
						g.Flush();
						avi.AddFrame(frame);
						progress.Value++;
						progress.Refresh();
					}
				}
			}
			finally
			{
				avi.Close();
			}
		}

		public XmlElement ToXML(XmlDocument doc)
		{
			XmlElement animation = doc.CreateElement("Animation");
			PlotLayer.AppendText(doc, animation, "Name", m_Name);
			PlotLayer.AppendText(doc, animation, "Width", PlotLayer.ToText(m_Width));
			PlotLayer.AppendText(doc, animation, "Height", PlotLayer.ToText(m_Height));
			PlotLayer.AppendText(doc, animation, "TimeStepStart", PlotLayer.ToText(m_TimeStepStart));
			PlotLayer.AppendText(doc, animation, "FPS", PlotLayer.ToText(m_FPS));
			PlotLayer.AppendText(doc, animation, "Compression", m_Compression);
			for (int i = 0; i < m_Layers.Count; i++)
			{
				XmlElement layer = m_Layers[i].ToXML(doc);
				layer.SetAttribute("Drawn", m_LayerDrawn[i].ToString());
				animation.AppendChild(layer);
			}
			return animation;
		}
	}
}
