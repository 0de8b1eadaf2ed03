using System;

namespace SpatialEngine
{
	/// <summary>
	/// A rate (at least 0) from a data landscape at the starting cell that scales the distances
	/// moved: the weight of distance d moves to distance d x rate (rounded), and what would lie
	/// beyond the maximum distance is dropped. New rules use the values directly, or map 0..1 onto 0..2.
	/// </summary>
	public class DispersalRuleLandscapeDataRate : DispersalRuleMapped
	{
		public DispersalRuleLandscapeDataRate(SpatialProject prj)
			: base(prj, LandscapeTypes.LandscapeTypesEnum.Data, true, 0, 2) { }

		public override DispersalRuleTypes.DispersalRuleTypesEnum GetDispersalRuleType()
		{
			return DispersalRuleTypes.DispersalRuleTypesEnum.LandscapeData_Rate;
		}

		protected override float ValueToFactor(float v) { return MapValue(v, 0, float.MaxValue); }

		internal override float GetRate(int x, int y) { return CellFactor(x, y); }

		public override string ToString() { return Describe("Data landscape", "rate"); }
	}
}
