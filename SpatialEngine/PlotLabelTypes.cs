using System;

namespace SpatialEngine
{
	/// <summary>The labels put on the slices of a pie graph.</summary>
	public class PlotLabelTypes
	{
		public enum PlotLabelTypesEnum { None, Average, Total, Percent }
	}
}
