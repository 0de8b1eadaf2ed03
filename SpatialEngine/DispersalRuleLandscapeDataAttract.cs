using System;

namespace SpatialEngine
{
	/// <summary>
	/// Attractiveness (-1..1) from a data landscape at the destination; the factor is
	/// 1 + attractiveness, so -1 forbids the destination. New rules use the values directly,
	/// or map 0..1 onto -1..1.
	/// </summary>
	public class DispersalRuleLandscapeDataAttract : DispersalRuleMapped
	{
		public DispersalRuleLandscapeDataAttract(SpatialProject prj)
			: base(prj, LandscapeTypes.LandscapeTypesEnum.Data, true, -1, 1) { }

		public override DispersalRuleTypes.DispersalRuleTypesEnum GetDispersalRuleType()
		{
			return DispersalRuleTypes.DispersalRuleTypesEnum.LandscapeData_Attract;
		}

		protected override float ValueToFactor(float v) { return 1 + MapValue(v, -1, 1); }

		internal override float GetFactor(int x0, int y0, int x, int y) { return CellFactor(x, y); }

		public override string ToString() { return Describe("Data landscape", "attractiveness"); }
	}
}
