using System;
using System.Windows.Forms;

namespace Spatial
{
	// PLACEHOLDER: replaced by the real dialog.
	public class frmAskInt : System.Windows.Forms.Form
	{
		public frmAskInt(string caption, string prompt, int min, int max, int defaultValue) { }
		public int AskInt { get { return 0; } }
	}
}
