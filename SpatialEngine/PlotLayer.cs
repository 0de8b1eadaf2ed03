using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.XPath;
using BioLib;

namespace SpatialEngine
{
	/// <summary>
	/// One layer of a plot or an animation. Layers are drawn one over the other onto the same
	/// picture, which shows a part of the plot (the view) given as fractions of it.
	/// </summary>
	/// <remarks>
	/// XML: a "Layer" element whose Type attribute is the PlotTypesEnum name, with a Name child and
	/// the children of its type. Numbers use the invariant culture, colours are ARGB integers.
	/// </remarks>
	public abstract class PlotLayer
	{
		/// <summary>Opacity (of 255) of what a layer paints with eBlendMethodAlpha.</summary>
		internal const int ALPHA = 128;

		protected string m_Name;
		protected SpatialProject m_Project;

		protected PlotLayer(string name, SpatialProject prj)
		{
			m_Name = name;
			m_Project = prj;
		}

		/// <summary>Reads the Name child of the Layer element the navigator is on.</summary>
		protected PlotLayer(XPathNavigator nav, SpatialProject prj)
		{
			m_Name = ReadText(nav, "Name");
			m_Project = prj;
		}

		public string GetName() { return m_Name; }
		public void SetName(string name) { m_Name = name; }
		public abstract PlotTypes.PlotTypesEnum GetPlotType();
		/// <summary>The project index of the population the layer draws; -1 for layers without one.</summary>
		public virtual int GetPopulationIndex() { return -1; }

		/// <summary>
		/// Called when a landscape (landscape true) or population of the project is deleted: false
		/// when the layer is drawn from it, else true, an index naming a later one moving down one.
		/// </summary>
		internal virtual bool ItemDeleted(bool landscape, int index) { return true; }

		/// <summary>
		/// Draws the layer onto a width x height picture of the view: the visible part of the plot as
		/// fractions of it ((0, 0, 1, 1) is the whole plot; it may extend past 0..1). frameTimeStep
		/// is -1 to use the layer's own time step settings, else the time step of an animation frame.
		/// </summary>
		public abstract void Draw(Graphics g, BlendMethods.BlendMethodsEnum blend, int width, int height, RectangleF view, int frameTimeStep);

		/// <summary>The Layer element, read back by FromXML.</summary>
		public XmlElement ToXML(XmlDocument doc)
		{
			XmlElement layer = doc.CreateElement("Layer");
			layer.SetAttribute("Type", GetPlotType().ToString());
			AppendText(doc, layer, "Name", m_Name);
			WriteXML(doc, layer);
			return layer;
		}

		/// <summary>Appends the children of the layer's type to its Layer element.</summary>
		protected abstract void WriteXML(XmlDocument doc, XmlElement layer);

		/// <summary>Reads the Layer element the navigator is on, as ToXML writes it.</summary>
		public static PlotLayer FromXML(XPathNavigator nav, SpatialProject prj)
		{
			string type = nav.GetAttribute("Type", "");
			switch ((PlotTypes.PlotTypesEnum)Enum.Parse(typeof(PlotTypes.PlotTypesEnum), type))
			{
				case PlotTypes.PlotTypesEnum.ePlotTypeLandscape:
					return new PlotLayerLandscape(nav, prj);
				case PlotTypes.PlotTypesEnum.ePlotTypePopulationStaticLocations:
					return new PlotLayerPopulationStaticLocations(nav, prj);
				case PlotTypes.PlotTypesEnum.ePlotTypePopulationHistoryLocations:
					return new PlotLayerPopulationHistoryLocations(nav, prj);
				case PlotTypes.PlotTypesEnum.ePlotTypePopulationStaticDensity:
					return new PlotLayerPopulationStaticDensity(nav, prj);
				case PlotTypes.PlotTypesEnum.ePlotTypePopulationHistoryPieGraph:
					return new PlotLayerPopulationHistoryPieGraph(nav, prj);
				default:
					throw new FormatException("Unknown plot layer type '" + type + "'.");
			}
		}

		#region drawing helpers
		/// <summary>The pixel of a point of the plot given as fractions of it.</summary>
		internal static PointF ToPixel(double x, double y, RectangleF view, int width, int height)
		{
			return new PointF((float)((x - view.X) / view.Width * width), (float)((y - view.Y) / view.Height * height));
		}

		/// <summary>The colour as painted with the blend method: partly transparent for alpha.</summary>
		internal static Color BlendColor(Color c, BlendMethods.BlendMethodsEnum blend)
		{
			if (blend == BlendMethods.BlendMethodsEnum.eBlendMethodAlpha)
				return Color.FromArgb(c.A * ALPHA / 255, c);
			return c;
		}

		/// <summary>
		/// Draws the picture stretched over area (fractions of the plot), each of its pixels a sharp
		/// block, at partial opacity for alpha blending.
		/// </summary>
		internal static void DrawPicture(Graphics g, Bitmap picture, RectangleF area, RectangleF view, int width, int height, BlendMethods.BlendMethodsEnum blend)
		{
			DrawPixels(g, ReadPixels(picture), picture.Width, picture.Height, area, view, width, height, blend);
		}

		/// <summary>
		/// As DrawPicture, for ARGB pixels (row by row, columns x rows). The visible part is scaled
		/// here, to the nearest pixel, because GDI+ under Mono smooths scaled images whatever the
		/// interpolation mode, and is then drawn unscaled.
		/// </summary>
		internal static void DrawPixels(Graphics g, int[] pixels, int columns, int rows, RectangleF area, RectangleF view, int width, int height, BlendMethods.BlendMethodsEnum blend)
		{
			PointF topLeft = ToPixel(area.Left, area.Top, view, width, height);
			PointF bottomRight = ToPixel(area.Right, area.Bottom, view, width, height);
			int x0 = Math.Max(0, (int)Math.Floor(topLeft.X)), y0 = Math.Max(0, (int)Math.Floor(topLeft.Y));
			int x1 = Math.Min(width, (int)Math.Ceiling(bottomRight.X)), y1 = Math.Min(height, (int)Math.Ceiling(bottomRight.Y));
			if (x1 <= x0 || y1 <= y0) return;
			int[] sourceColumn = NearestSource(x0, x1, topLeft.X, bottomRight.X, columns);
			int[] sourceRow = NearestSource(y0, y1, topLeft.Y, bottomRight.Y, rows);
			int w = x1 - x0, h = y1 - y0;
			int[] scaled = new int[w * h];
			for (int y = 0; y < h; y++)
			{
				if (sourceRow[y] < 0) continue;
				for (int x = 0; x < w; x++)
				{
					if (sourceColumn[x] < 0) continue;
					int argb = pixels[sourceRow[y] * columns + sourceColumn[x]];
					if (blend == BlendMethods.BlendMethodsEnum.eBlendMethodAlpha)
						argb = (int)(((uint)argb >> 24) * ALPHA / 255) << 24 | (argb & 0xFFFFFF);
					scaled[y * w + x] = argb;
				}
			}
			using (Bitmap visible = NewBitmap(scaled, w, h)) g.DrawImage(visible, new Rectangle(x0, y0, w, h));
		}

		/// <summary>For each pixel from first to last (exclusive), the source pixel under its centre, -1 outside.</summary>
		private static int[] NearestSource(int first, int last, float start, float end, int count)
		{
			int[] source = new int[last - first];
			for (int i = 0; i < source.Length; i++)
			{
				double s = Math.Floor((first + i + 0.5 - start) / (end - start) * count);
				source[i] = s >= 0 && s < count ? (int)s : -1;
			}
			return source;
		}

		/// <summary>The bitmap's pixels as ARGB, row by row.</summary>
		internal static int[] ReadPixels(Bitmap bmp)
		{
			int[] pixels = new int[bmp.Width * bmp.Height];
			BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < bmp.Height; y++)
				Marshal.Copy(new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), pixels, y * bmp.Width, bmp.Width);
			bmp.UnlockBits(data);
			return pixels;
		}

		/// <summary>A new bitmap of ARGB pixels given row by row.</summary>
		internal static Bitmap NewBitmap(int[] pixels, int width, int height)
		{
			Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < height; y++)
				Marshal.Copy(pixels, y * width, new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), width);
			bmp.UnlockBits(data);
			return bmp;
		}
		#endregion

		#region XML helpers
		internal static XmlElement AppendText(XmlDocument doc, XmlElement parent, string name, string text)
		{
			XmlElement element = doc.CreateElement(name);
			if (text != null) element.InnerText = text;
			parent.AppendChild(element);
			return element;
		}

		internal static string ToText(int value) { return value.ToString(CultureInfo.InvariantCulture); }
		internal static string ToText(double value) { return value.ToString("R", CultureInfo.InvariantCulture); }
		internal static string ToText(Color value) { return value.ToArgb().ToString(CultureInfo.InvariantCulture); }

		/// <summary>The text of the named child, empty when there is none.</summary>
		internal static string ReadText(XPathNavigator nav, string name)
		{
			XPathNavigator child = nav.SelectSingleNode(name);
			return child == null ? string.Empty : child.Value;
		}

		internal static int ReadInt(XPathNavigator nav, string name) { return int.Parse(ReadText(nav, name), CultureInfo.InvariantCulture); }
		internal static double ReadDouble(XPathNavigator nav, string name) { return double.Parse(ReadText(nav, name), CultureInfo.InvariantCulture); }
		internal static bool ReadBool(XPathNavigator nav, string name) { return bool.Parse(ReadText(nav, name)); }
		internal static Color ReadColor(XPathNavigator nav, string name) { return Color.FromArgb(ReadInt(nav, name)); }

		/// <summary>A font as an element with Name, Size and Style attributes; nothing for null.</summary>
		internal static void AppendFont(XmlDocument doc, XmlElement parent, string name, Font font)
		{
			if (font == null) return;
			XmlElement element = AppendText(doc, parent, name, null);
			element.SetAttribute("Name", font.Name);
			element.SetAttribute("Size", font.Size.ToString("R", CultureInfo.InvariantCulture));
			element.SetAttribute("Style", font.Style.ToString());
		}

		/// <summary>The font AppendFont wrote, or null when there is no such element.</summary>
		internal static Font ReadFont(XPathNavigator nav, string name)
		{
			XPathNavigator child = nav.SelectSingleNode(name);
			if (child == null) return null;
			return new Font(child.GetAttribute("Name", ""), float.Parse(child.GetAttribute("Size", ""), CultureInfo.InvariantCulture),
				(FontStyle)Enum.Parse(typeof(FontStyle), child.GetAttribute("Style", "")));
		}
		#endregion
	}

	/// <summary>
	/// A layer drawing one population of the project, optionally coloured by criteria: criterion i
	/// has colour i (and, for density layers, a number of individuals).
	/// </summary>
	/// <remarks>
	/// XML: PopulationIndex, and when criteria are used a ColorCriteria element with one Criterion
	/// per criterion (its text, Color and optional NumIndividuals attributes); the criteria are
	/// built again from their text on loading.
	/// </remarks>
	public abstract class PlotLayerPopulation : PlotLayer
	{
		protected int m_PopIndex;
		/// <summary>Null when the layer does not use colour criteria.</summary>
		protected IndividualCriteriaList m_ColorCriteria;
		protected Color[] m_ColorCriteriaColors;
		/// <summary>Density layers only: the number of individuals at which criterion i reaches its colour.</summary>
		protected int[] m_ColorCriteriaNumIndividuals;

		protected PlotLayerPopulation(string name, int popIndex, SpatialProject prj) : base(name, prj)
		{
			m_PopIndex = popIndex;
		}

		protected PlotLayerPopulation(XPathNavigator nav, SpatialProject prj) : base(nav, prj)
		{
			m_PopIndex = ReadInt(nav, "PopulationIndex");
			XPathNodeIterator criteria = nav.Select("ColorCriteria/Criterion");
			if (criteria.Count == 0) return;
			string[] strings = new string[criteria.Count];
			Color[] colors = new Color[criteria.Count];
			int[] nums = new int[criteria.Count];
			bool hasNums = false;
			int i = 0;
			foreach (XPathNavigator criterion in criteria)
			{
				strings[i] = criterion.Value;
				colors[i] = Color.FromArgb(int.Parse(criterion.GetAttribute("Color", ""), CultureInfo.InvariantCulture));
				string num = criterion.GetAttribute("NumIndividuals", "");
				if (num.Length > 0)
				{
					nums[i] = int.Parse(num, CultureInfo.InvariantCulture);
					hasNums = true;
				}
				i++;
			}
			IndividualCriteriaList list = new IndividualCriteriaList();
			if (list.BuildCriteria(GetPopulation(), strings) >= 0) return;
			m_ColorCriteria = list;
			m_ColorCriteriaColors = colors;
			m_ColorCriteriaNumIndividuals = hasNums ? nums : null;
		}

		public override int GetPopulationIndex() { return m_PopIndex; }
		public void SetPopulationIndex(int index) { m_PopIndex = index; }
		internal override bool ItemDeleted(bool landscape, int index) { return landscape || SpatialProject.FollowDelete(ref m_PopIndex, index); }

		public bool UsingColorCriteria() { return m_ColorCriteria != null; }
		public void SetNotUsingColorCriteria()
		{
			m_ColorCriteria = null;
			m_ColorCriteriaColors = null;
			m_ColorCriteriaNumIndividuals = null;
		}
		/// <summary>Null when the layer does not use colour criteria.</summary>
		public IndividualCriteriaList GetColorCriteria() { return m_ColorCriteria; }
		public Color GetColorCriteriaColor(int index) { return m_ColorCriteriaColors[index]; }

		protected SPopulation GetPopulation() { return m_Project.GetPopulation(m_PopIndex); }

		protected override void WriteXML(XmlDocument doc, XmlElement layer)
		{
			AppendText(doc, layer, "PopulationIndex", ToText(m_PopIndex));
			if (m_ColorCriteria == null) return;
			XmlElement criteria = AppendText(doc, layer, "ColorCriteria", null);
			SPopulation pop = GetPopulation();
			for (int i = 0; i < m_ColorCriteria.GetNumCriteria(); i++)
			{
				XmlElement criterion = AppendText(doc, criteria, "Criterion", m_ColorCriteria.GetCriteriaString(pop, i));
				criterion.SetAttribute("Color", ToText(m_ColorCriteriaColors[i]));
				if (m_ColorCriteriaNumIndividuals != null) criterion.SetAttribute("NumIndividuals", ToText(m_ColorCriteriaNumIndividuals[i]));
			}
		}

		/// <summary>The individuals at a history entry; the current ones when the step is not in the history.</summary>
		protected static List<Individual> GetIndividuals(Population pop, int timeStep)
		{
			List<Individual> individuals = new List<Individual>();
			if (timeStep >= 0 && timeStep < pop.NumTimeStepsSimulated())
			{
				for (int i = 0; i < pop.NumHistoryIndividuals(timeStep); i++) individuals.Add(pop.GetHistoryIndividual(timeStep, i));
			}
			else
			{
				for (int i = 0; i < pop.NumIndividuals(); i++) individuals.Add(pop.GetIndividual(i));
			}
			return individuals;
		}

		/// <summary>
		/// The history entries from start to end that exist; when the population has no history,
		/// just -1 (the current individuals).
		/// </summary>
		protected static List<int> GetHistorySteps(Population pop, int start, int end)
		{
			List<int> steps = new List<int>();
			if (pop.NumTimeStepsSimulated() == 0)
			{
				steps.Add(-1);
				return steps;
			}
			for (int t = Math.Max(start, 0); t <= Math.Min(end, pop.NumTimeStepsSimulated() - 1); t++) steps.Add(t);
			return steps;
		}

		/// <summary>The pixel of a map location (x east, y south) of the population's bounds.</summary>
		protected static PointF ToPixel(SPopulation pop, double x, double y, RectangleF view, int width, int height)
		{
			return ToPixel(x / pop.GetBoundsX(), y / pop.GetBoundsY(), view, width, height);
		}
	}
}
