using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmAddRule : System.Windows.Forms.Form
	{
		public frmAddRule(SpatialEngine.SpatialProject prj, int popIndex) { }
		public SpatialEngine.DispersalRule[] GetRules() { return null; }
	}
}
