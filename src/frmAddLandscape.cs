using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmAddLandscape : System.Windows.Forms.Form
	{
		public frmAddLandscape() { }
		public SpatialEngine.LandscapeTypes.LandscapeTypesEnum GetLandscapeType() { return SpatialEngine.LandscapeTypes.LandscapeTypesEnum.Picture; }
	}
}
