using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmPlotLayerPopulationStaticLocations : System.Windows.Forms.Form
	{
		public frmPlotLayerPopulationStaticLocations(SpatialEngine.SpatialProject prj, SpatialEngine.PlotLayerPopulationStaticLocations layer) { }
	}
}
