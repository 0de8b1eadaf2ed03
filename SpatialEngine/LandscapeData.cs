using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace SpatialEngine
{
	/// <summary>
	/// A landscape whose subscapes are ASCII grids (ncols, nrows, xllcorner, yllcorner, cellsize,
	/// NODATA_value, then rows of numbers, the first row being the north edge), all of one size.
	/// </summary>
	/// <remarks>
	/// XML adds MinColor, MaxColor and NoDataColor (ARGB integers) to the Landscape element.
	/// </remarks>
	public class LandscapeData : Landscape
	{
		/// <summary>One grid per subscape, [row, col]; no-data cells hold NaN.</summary>
		private List<float[,]> m_Data = new List<float[,]>();
		private float m_NoData = -9999;
		private float m_Min;
		private float m_Max;
		private Color m_MinColor = Color.Blue;
		private Color m_MaxColor = Color.Red;
		private Color m_NoDataColor = Color.White;

		public LandscapeData() { }

		/// <summary>Reads a landscape XML file written by ToXML(string).</summary>
		public LandscapeData(string fileLocation)
		{
			LoadXMLFile(fileLocation);
		}

		/// <summary>Reads the Landscape element nav is on; fileLocation is the folder the subscape files are looked for in.</summary>
		public LandscapeData(XPathNavigator nav, XmlDocument doc, string fileLocation)
		{
			LoadXML(nav, fileLocation);
		}

		public override LandscapeTypes.LandscapeTypesEnum GetLandscapeType() { return LandscapeTypes.LandscapeTypesEnum.Data; }

		/// <summary>Appends the ASCII grid in the file; false when it cannot be read or its size differs from the other subscapes'.</summary>
		public override bool AddSubscape(string fileName)
		{
			float[,] grid;
			float noData;
			if (!ReadGrid(fileName, out grid, out noData)) return false;
			int rows = grid.GetLength(0), cols = grid.GetLength(1);
			if (GetNumSubscapes() == 0)
			{
				m_Width = cols;
				m_Height = rows;
				m_NoData = noData;
			}
			else if (cols != m_Width || rows != m_Height) return false;
			m_Data.Add(grid);
			AddSubscapeEntry(fileName);
			UpdateRange();
			return true;
		}

		/// <summary>Reads an ASCII grid; header keys in any case, NODATA_value optional (-9999). False when it is not one.</summary>
		private static bool ReadGrid(string fileName, out float[,] grid, out float noData)
		{
			grid = null;
			noData = -9999;
			try
			{
				string[] tokens = File.ReadAllText(fileName).Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
				int cols = -1, rows = -1, t = 0;
				while (t + 1 < tokens.Length && char.IsLetter(tokens[t][0]))
				{
					string key = tokens[t].ToLowerInvariant();
					string value = tokens[t + 1];
					if (key == "ncols") cols = int.Parse(value, CultureInfo.InvariantCulture);
					else if (key == "nrows") rows = int.Parse(value, CultureInfo.InvariantCulture);
					else if (key == "nodata_value") noData = float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
					t += 2;
				}
				if (cols <= 0 || rows <= 0 || tokens.Length - t != rows * cols) return false;
				grid = new float[rows, cols];
				for (int r = 0; r < rows; r++)
				{
					for (int c = 0; c < cols; c++)
					{
						float v = float.Parse(tokens[t++], NumberStyles.Float, CultureInfo.InvariantCulture);
						grid[r, c] = v == noData ? float.NaN : v;
					}
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		protected override void RemoveSubscapeData(int index)
		{
			m_Data.RemoveAt(index);
			UpdateRange();
		}

		/// <summary>Min and max over every subscape, no-data cells left out; 0 and 0 with no values.</summary>
		private void UpdateRange()
		{
			float min = float.MaxValue, max = float.MinValue;
			foreach (float[,] grid in m_Data)
			{
				foreach (float v in grid)
				{
					if (float.IsNaN(v)) continue;
					if (v < min) min = v;
					if (v > max) max = v;
				}
			}
			if (min > max) min = max = 0;
			m_Min = min;
			m_Max = max;
		}

		/// <summary>Each pixel takes the colour of the cell under it (nearest cell).</summary>
		protected override Bitmap DrawSubscape(int index, int width, int height)
		{
			float[,] grid = m_Data[index];
			ColorGradient gradient = new ColorGradient(m_Min, m_Max, m_MinColor, m_MaxColor);
			int[] cellColors = new int[m_Height * m_Width];
			for (int r = 0; r < m_Height; r++)
				for (int c = 0; c < m_Width; c++)
					cellColors[r * m_Width + c] = float.IsNaN(grid[r, c]) ? m_NoDataColor.ToArgb() : gradient.GetGradientColor(grid[r, c]).ToArgb();
			int[] pixels = new int[width * height];
			for (int y = 0; y < height; y++)
			{
				int row = (int)((long)y * m_Height / height);
				for (int x = 0; x < width; x++)
					pixels[y * width + x] = cellColors[row * m_Width + (int)((long)x * m_Width / width)];
			}
			return PlotLayer.NewBitmap(pixels, width, height);
		}

		protected override void WriteXML(XmlDocument doc, XmlElement element)
		{
			AppendText(doc, element, "MinColor", m_MinColor.ToArgb().ToString(CultureInfo.InvariantCulture));
			AppendText(doc, element, "MaxColor", m_MaxColor.ToArgb().ToString(CultureInfo.InvariantCulture));
			AppendText(doc, element, "NoDataColor", m_NoDataColor.ToArgb().ToString(CultureInfo.InvariantCulture));
		}

		protected override void ReadXML(XPathNavigator nav)
		{
			m_MinColor = ReadColor(nav, "MinColor", m_MinColor);
			m_MaxColor = ReadColor(nav, "MaxColor", m_MaxColor);
			m_NoDataColor = ReadColor(nav, "NoDataColor", m_NoDataColor);
		}

		private static Color ReadColor(XPathNavigator nav, string child, Color missing)
		{
			string text = ChildText(nav, child);
			return text.Length == 0 ? missing : Color.FromArgb(int.Parse(text, CultureInfo.InvariantCulture));
		}

		public Color GetGradientMinColor() { return m_MinColor; }
		public Color GetGradientMaxColor() { return m_MaxColor; }
		public Color GetGradientNoDataColor() { return m_NoDataColor; }
		public void SetGradientMinColor(Color c) { m_MinColor = c; }
		public void SetGradientMaxColor(Color c) { m_MaxColor = c; }
		public void SetGradientNoDataColor(Color c) { m_NoDataColor = c; }
		/// <summary>Min and max over the values of every subscape, no-data cells left out.</summary>
		public float GetMinVal() { return m_Min; }
		public float GetMaxVal() { return m_Max; }
		/// <summary>The NODATA_value of the first subscape's file; no-data cells of every subscape read as it.</summary>
		public float GetNoDataValue() { return m_NoData; }
		public float GetDataPoint(int subscape, int row, int col)
		{
			float v = m_Data[subscape][row, col];
			return float.IsNaN(v) ? m_NoData : v;
		}
	}
}
