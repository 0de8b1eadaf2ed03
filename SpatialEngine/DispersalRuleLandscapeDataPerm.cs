using System;

namespace SpatialEngine
{
	/// <summary>
	/// Permeability (0..1) from a data landscape, multiplied over the cells crossed on the straight
	/// line from the start to the destination (the starting cell left out, the destination's cell
	/// included, each cell once), so 0 blocks that cell and what lies behind it. New rules use the
	/// values directly, or map 0..1 onto 0..1.
	/// </summary>
	public class DispersalRuleLandscapeDataPerm : DispersalRuleMapped
	{
		public DispersalRuleLandscapeDataPerm(SpatialProject prj)
			: base(prj, LandscapeTypes.LandscapeTypesEnum.Data, true, 0, 1) { }

		public override DispersalRuleTypes.DispersalRuleTypesEnum GetDispersalRuleType()
		{
			return DispersalRuleTypes.DispersalRuleTypesEnum.LandscapeData_Perm;
		}

		protected override float ValueToFactor(float v) { return MapValue(v, 0, 1); }

		internal override float GetFactor(int x0, int y0, int x, int y)
		{
			int row, col, lastRow, lastCol;
			if (!GetCell(x0, y0, out lastRow, out lastCol))
				return 1;
			int n = Math.Max(Math.Abs(x - x0), Math.Abs(y - y0));
			float f = 1;
			// One point per map unit along the line.
			for (int s = 1; s <= n && f > 0; s++)
			{
				GetCell(x0 + (int)Math.Round((double)s * (x - x0) / n, MidpointRounding.AwayFromZero),
					y0 + (int)Math.Round((double)s * (y - y0) / n, MidpointRounding.AwayFromZero), out row, out col);
				if (row != lastRow || col != lastCol)
					f *= m_Cells[row, col];
				lastRow = row;
				lastCol = col;
			}
			return f;
		}

		public override string ToString() { return Describe("Data landscape", "permeability"); }
	}
}
