namespace Spatial
{
	/// <summary>
	/// Edits a rate rule: a data landscape whose values, used directly or mapped onto a range of
	/// rates (0 or more), scale the distances moved from each cell.
	/// </summary>
	public class frmDispersalRuleLandscapeDataRate : frmDispersalRuleMapped
	{
		public frmDispersalRuleLandscapeDataRate(SpatialEngine.SpatialProject prj, SpatialEngine.DispersalRuleLandscapeDataRate rule)
			: base(prj, rule, SpatialEngine.LandscapeTypes.LandscapeTypesEnum.Data,
				float.MinValue, float.MaxValue, "The minimum landscape value must be less than the maximum.",
				0, float.MaxValue, "Rates cannot be negative, and the minimum must be less than the maximum.")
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
			this.groupBox1.Text = "Rate rule details:";
			// 
			// radioIndirect
			// 
			this.radioIndirect.Text = "Landscape values make up a range from which Rate values are determined.";
			// 
			// radioUseValsDirectly
			// 
			this.radioUseValsDirectly.Text = "Landscape values directly represent Rate.";
			// 
			// label5
			// 
			this.label5.Text = "Rate Min:";
			// 
			// lblHint
			// 
			this.lblHint.Text = "Distances moved are multiplied by the rate: 0 stays put, 2 goes twice as far.";
			// 
			// frmDispersalRuleLandscapeDataRate
			// 
			this.Name = "frmDispersalRuleLandscapeDataRate";
			this.Text = "Rate Rule";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Direct use is offered only when no landscape value is negative.
		/// </summary>
		protected override bool DirectUseAllowed(SpatialEngine.LandscapeData l)
		{
			return l.GetMinVal() >= 0;
		}

		/// <summary>
		/// Defaults map the landscape's full value range onto rates from 0 (staying put) to 2
		/// (twice the distance), as for a new rule.
		/// </summary>
		protected override void ShowDefaults()
		{
			if (cboLandscape.SelectedItem == null)
				return;
			SpatialEngine.LandscapeData l = (SpatialEngine.LandscapeData)SelectedLandscape();
			txtSourceMin.Text = l.GetMinVal().ToString();
			txtSourceMax.Text = l.GetMaxVal().ToString();
			txtTargetMin.Text = "0.0";
			txtTargetMax.Text = "2.0";
		}
	}
}
