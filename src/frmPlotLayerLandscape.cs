using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmPlotLayerLandscape : System.Windows.Forms.Form
	{
		public frmPlotLayerLandscape(SpatialEngine.SpatialProject prj, SpatialEngine.PlotLayerLandscape layer) { }
	}
}
