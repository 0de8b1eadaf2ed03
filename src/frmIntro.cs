using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmIntro : System.Windows.Forms.Form
	{
		public frmIntro(int tabIndex) { }
		public int GetTab() { return 0; }
		public string GetName() { return ""; }
		public string GetFolder() { return ""; }
		public string GetNotes() { return ""; }
		public string GetFileName() { return ""; }
	}
}
