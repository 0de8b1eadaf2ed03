using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmPlotLayerPreview : System.Windows.Forms.Form
	{
		public frmPlotLayerPreview(SpatialEngine.PlotLayer layer) { }
	}
}
