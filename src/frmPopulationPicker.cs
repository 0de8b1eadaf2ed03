using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmPopulationPicker : System.Windows.Forms.Form
	{
		public frmPopulationPicker(SpatialEngine.SpatialProject prj, int currentPopIndex) { }
		public int GetPopIndex() { return 0; }
	}
}
