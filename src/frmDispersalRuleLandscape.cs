using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmDispersalRuleLandscape : System.Windows.Forms.Form
	{
		public frmDispersalRuleLandscape(SpatialEngine.SpatialProject prj, SpatialEngine.DispersalRuleLandscape rule) { }
	}
}
