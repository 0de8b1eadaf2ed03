using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmPlot : System.Windows.Forms.Form
	{
		public frmPlot(string name, SpatialEngine.SpatialProject prj) { }
		public frmPlot(SpatialEngine.SpatialProject prj, SpatialEngine.Plot plot) { }
		public SpatialEngine.Plot GetPlot() { return null; }
		public void SetIndex(int index) { }
	}
}
