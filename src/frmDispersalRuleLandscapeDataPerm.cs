namespace Spatial
{
	/// <summary>
	/// Edits a permeability rule: a data landscape whose values, used directly or mapped onto a
	/// range within 0..1, give how freely individuals cross each cell.
	/// </summary>
	public class frmDispersalRuleLandscapeDataPerm : frmDispersalRuleMapped
	{
		public frmDispersalRuleLandscapeDataPerm(SpatialEngine.SpatialProject prj, SpatialEngine.DispersalRuleLandscapeDataPerm rule)
			: base(prj, rule, SpatialEngine.LandscapeTypes.LandscapeTypesEnum.Data,
				float.MinValue, float.MaxValue, "The minimum landscape value must be less than the maximum.",
				0, 1, "Permeability lies from 0 to 1, and the minimum must be less than the maximum.")
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			this.groupBox1.Text = "Permeability rule details:";
			// 
			// radioIndirect
			// 
			this.radioIndirect.Text = "Landscape values make up a range from which Permeability values are determined.";
			// 
			// radioUseValsDirectly
			// 
			this.radioUseValsDirectly.Text = "Landscape values directly represent Permeability.";
			// 
			// label5
			// 
			this.label5.Text = "Permeability Min:";
			// 
			// lblHint
			// 
			this.lblHint.Text = "0 blocks movement across a cell, 1 leaves it free.";
			// 
			// frmDispersalRuleLandscapeDataPerm
			// 
			this.Name = "frmDispersalRuleLandscapeDataPerm";
			this.Text = "Permeability Rule";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Direct use is offered only when every landscape value already lies in 0..1.
		/// </summary>
		protected override bool DirectUseAllowed(SpatialEngine.LandscapeData l)
		{
			return l.GetMinVal() >= 0 && l.GetMaxVal() <= 1;
		}

		/// <summary>
		/// Defaults map the landscape's full value range onto the whole permeability range of 0
		/// to 1.
		/// </summary>
		protected override void ShowDefaults()
		{
			if (cboLandscape.SelectedItem == null)
				return;
			SpatialEngine.LandscapeData l = (SpatialEngine.LandscapeData)SelectedLandscape();
			txtSourceMin.Text = l.GetMinVal().ToString();
			txtSourceMax.Text = l.GetMaxVal().ToString();
			txtTargetMin.Text = "0.0";
			txtTargetMax.Text = "1.0";
		}
	}
}
