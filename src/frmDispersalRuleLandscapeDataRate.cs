using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmDispersalRuleLandscapeDataRate : System.Windows.Forms.Form
	{
		public frmDispersalRuleLandscapeDataRate(SpatialEngine.SpatialProject prj, SpatialEngine.DispersalRuleLandscapeDataRate rule) { }
	}
}
