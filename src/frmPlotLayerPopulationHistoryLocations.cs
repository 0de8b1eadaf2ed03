using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmPlotLayerPopulationHistoryLocations : System.Windows.Forms.Form
	{
		public frmPlotLayerPopulationHistoryLocations(SpatialEngine.SpatialProject prj, SpatialEngine.PlotLayerPopulationHistoryLocations layer) { }
	}
}
