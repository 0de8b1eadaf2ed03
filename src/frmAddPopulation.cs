using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmAddPopulation : System.Windows.Forms.Form
	{
		public frmAddPopulation(SpatialEngine.SpatialProject prj, string defaultFolder) { }
		public frmPopulation GetPopulation() { return null; }
	}
}
