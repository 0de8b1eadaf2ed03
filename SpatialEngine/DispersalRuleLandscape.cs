using System;
using System.Drawing;

namespace SpatialEngine
{
	/// <summary>
	/// Attractiveness from the brightness (0..1) of the destination's pixel in a picture landscape,
	/// used directly or mapped as in DispersalRuleLandscapeDataAttract; the factor is
	/// 1 + attractiveness. New rules map brightness 0..1 onto -1..1 (black forbids).
	/// </summary>
	public class DispersalRuleLandscape : DispersalRuleMapped
	{
		public DispersalRuleLandscape(SpatialProject prj)
			: base(prj, LandscapeTypes.LandscapeTypesEnum.Picture, false, -1, 1) { }

		public override DispersalRuleTypes.DispersalRuleTypesEnum GetDispersalRuleType()
		{
			return DispersalRuleTypes.DispersalRuleTypesEnum.Landscape;
		}

		protected override float ValueToFactor(float v) { return 1 + MapValue(v, -1, 1); }

		/// <summary>Loads the picture of the subscape in force, never finer than one pixel per map unit.</summary>
		internal override void Preload(int timeStep, int boundsX, int boundsY)
		{
			SetLoadedCells(null, boundsX, boundsY);
			Landscape l = GetLandscape();
			if (l == null || l.GetSubscapeAt(timeStep) < 0)
				return;
			int w = Math.Max(1, Math.Min(l.GetWidth(), boundsX));
			int h = Math.Max(1, Math.Min(l.GetHeight(), boundsY));
			float[,] cells = new float[h, w];
			using (Bitmap b = l.GetSubscapePicture(l.GetSubscapeAt(timeStep), w, h))
			{
				for (int r = 0; r < h; r++)
					for (int c = 0; c < w; c++)
						cells[r, c] = ValueToFactor(b.GetPixel(c, r).GetBrightness());
			}
			SetLoadedCells(cells, boundsX, boundsY);
		}

		internal override float GetFactor(int x0, int y0, int x, int y) { return CellFactor(x, y); }

		public override string ToString() { return Describe("Picture landscape", "attractiveness"); }
	}
}
