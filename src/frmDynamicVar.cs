using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmDynamicVar : System.Windows.Forms.Form
	{
		public frmDynamicVar(SpatialEngine.SpatialProject prj, SpatialEngine.SPopulation pop, int addlVarIndex) { }
	}
}
