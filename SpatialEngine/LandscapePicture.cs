using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Xml.XPath;

namespace SpatialEngine
{
	/// <summary>A landscape whose subscapes are image files; its size is the first picture's.</summary>
	public class LandscapePicture : Landscape
	{
		/// <summary>A copy of each picture, so the files are not held open.</summary>
		private List<Bitmap> m_Pictures = new List<Bitmap>();

		public LandscapePicture() { }

		/// <summary>Reads a landscape XML file written by ToXML(string).</summary>
		public LandscapePicture(string fileLocation)
		{
			LoadXMLFile(fileLocation);
		}

		/// <summary>Reads the Landscape element nav is on; fileLocation is the folder the picture files are looked for in.</summary>
		public LandscapePicture(XPathNavigator nav, XmlDocument doc, string fileLocation)
		{
			LoadXML(nav, fileLocation);
		}

		public override LandscapeTypes.LandscapeTypesEnum GetLandscapeType() { return LandscapeTypes.LandscapeTypesEnum.Picture; }

		/// <summary>Appends the picture in the file; false when the file is not an image.</summary>
		public override bool AddSubscape(string fileName)
		{
			Bitmap picture;
			try
			{
				using (Image image = Image.FromFile(fileName)) picture = new Bitmap(image);
			}
			catch (Exception)
			{
				return false;
			}
			if (GetNumSubscapes() == 0)
			{
				m_Width = picture.Width;
				m_Height = picture.Height;
			}
			m_Pictures.Add(picture);
			AddSubscapeEntry(fileName);
			return true;
		}

		protected override void RemoveSubscapeData(int index)
		{
			m_Pictures[index].Dispose();
			m_Pictures.RemoveAt(index);
		}

		protected override Bitmap DrawSubscape(int index, int width, int height)
		{
			Bitmap bmp = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;
				g.PixelOffsetMode = PixelOffsetMode.Half;
				g.DrawImage(m_Pictures[index], new Rectangle(0, 0, width, height), 0, 0, m_Pictures[index].Width, m_Pictures[index].Height, GraphicsUnit.Pixel);
			}
			return bmp;
		}
	}
}
