using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmProjectInfo : System.Windows.Forms.Form
	{
		public frmProjectInfo(SpatialEngine.SpatialProject prj) { }
	}
}
