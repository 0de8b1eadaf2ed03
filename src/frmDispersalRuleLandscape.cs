namespace Spatial
{
	/// <summary>
	/// Edits a picture landscape rule: the brightness (0..1) of each pixel, used directly or mapped
	/// onto a range within -1..1, gives the attractiveness of the destination.
	/// </summary>
	public class frmDispersalRuleLandscape : frmDispersalRuleMapped
	{
		public frmDispersalRuleLandscape(SpatialEngine.SpatialProject prj, SpatialEngine.DispersalRuleLandscape rule)
			: base(prj, rule, SpatialEngine.LandscapeTypes.LandscapeTypesEnum.Picture,
				0, 1, "Brightness lies from 0 to 1, and the minimum must be less than the maximum.",
				-1, 1, "Attractiveness lies from -1 to 1, and the minimum must be less than the maximum.")
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Brightness always lies in 0..1, within the attractiveness range, so direct use is
			// always possible.
			if (rule.GetUseValsDirectly())
				radioUseValsDirectly.Checked = true;
			else
				radioIndirect.Checked = true;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Text = "Landscape rule details:";
			// 
			// radioIndirect
			// 
			this.radioIndirect.Text = "Pixel brightness makes up a range from which Attractiveness values are determined.";
			// 
			// radioUseValsDirectly
			// 
			this.radioUseValsDirectly.Text = "Pixel brightness directly represents Attractiveness.";
			// 
			// lblValRange
			// 
			this.lblValRange.Size = new System.Drawing.Size(296, 17);
			this.lblValRange.Text = "Brightness runs from 0 (black) to 1 (white).";
			// 
			// label6
			// 
			this.label6.Text = "Picture Landscape:";
			// 
			// label3
			// 
			this.label3.Text = "Brightness Min:";
			// 
			// label5
			// 
			this.label5.Text = "Attractiveness Min:";
			// 
			// lblHint
			// 
			this.lblHint.Text = "-1 forbids a destination, 0 has no effect, 1 doubles its weight.";
			// 
			// frmDispersalRuleLandscape
			// 
			this.Name = "frmDispersalRuleLandscape";
			this.Text = "Picture Landscape Rule";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Defaults map the whole brightness range onto the whole attractiveness range, so black
		/// forbids a destination and white doubles its weight.
		/// </summary>
		protected override void ShowDefaults()
		{
			txtSourceMin.Text = "0.0";
			txtSourceMax.Text = "1.0";
			txtTargetMin.Text = "-1.0";
			txtTargetMax.Text = "1.0";
		}
	}
}
