using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmDispersalRuleLandscapeDataPerm : System.Windows.Forms.Form
	{
		public frmDispersalRuleLandscapeDataPerm(SpatialEngine.SpatialProject prj, SpatialEngine.DispersalRuleLandscapeDataPerm rule) { }
	}
}
