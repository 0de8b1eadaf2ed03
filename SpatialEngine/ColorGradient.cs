using System;
using System.Drawing;

namespace SpatialEngine
{
	/// <summary>
	/// A linear colour scale between two colours over a value range, clamped at the ends.
	/// </summary>
	public class ColorGradient
	{
		private double m_Min;
		private double m_Max;
		private Color m_MinColor;
		private Color m_MaxColor;

		public ColorGradient(double min, double max, Color minColor, Color maxColor)
		{
			m_Min = min;
			m_Max = max;
			m_MinColor = minColor;
			m_MaxColor = maxColor;
		}

		/// <summary>The colour of a value: minColor at min, maxColor at max (and when min == max).</summary>
		public Color GetGradientColor(double value)
		{
			if (m_Max <= m_Min)
				return m_MaxColor;
			double t = (value - m_Min) / (m_Max - m_Min);
			if (double.IsNaN(t) || t < 0)
				t = 0;
			if (t > 1)
				t = 1;
			return Color.FromArgb(
				Mix(m_MinColor.A, m_MaxColor.A, t),
				Mix(m_MinColor.R, m_MaxColor.R, t),
				Mix(m_MinColor.G, m_MaxColor.G, t),
				Mix(m_MinColor.B, m_MaxColor.B, t));
		}

		private static int Mix(int a, int b, double t)
		{
			return (int)Math.Round(a + (b - a) * t);
		}
	}
}
