using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmDispersalRulePopulationAttraction : System.Windows.Forms.Form
	{
		public frmDispersalRulePopulationAttraction(SpatialEngine.SpatialProject prj, SpatialEngine.DispersalRulePopulationAttraction rule, int popIndex) { }
	}
}
