using System;

namespace SpatialEngine
{
	/// <summary>The kinds of plot layer; ERROR when none was chosen.</summary>
	public class PlotTypes
	{
		public enum PlotTypesEnum
		{
			ERROR = -1,
			ePlotTypeLandscape,
			ePlotTypePopulationStaticLocations,
			ePlotTypePopulationHistoryLocations,
			ePlotTypePopulationStaticDensity,
			ePlotTypePopulationHistoryPieGraph
		}
	}
}
