using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmCriteria : System.Windows.Forms.Form
	{
		public frmCriteria(SpatialEngine.SPopulation pop, string criteria) { }
		public string GetCriteria() { return ""; }
	}
}
