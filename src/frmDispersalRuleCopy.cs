using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmDispersalRuleCopy : System.Windows.Forms.Form
	{
		public frmDispersalRuleCopy(SpatialEngine.SpatialProject prj) { }
	}
}
