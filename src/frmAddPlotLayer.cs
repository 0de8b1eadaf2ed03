/*
 * Lets the user pick which kind of plot layer to add to a project. The constructor enables each
 * radio button only when the project holds matching data: landscapes, any populations, or a
 * population with simulated time steps. It also disables OK when there are neither landscapes nor
 * populations. After the dialog closes, the caller reads the choice through GetPlotLayerType,
 * which finds the checked button in the group box and maps its control name to a PlotTypesEnum
 * value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SpatialEngine;

namespace Spatial
{
	public class frmAddPlotLayer : System.Windows.Forms.Form
	{

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioLandscape;
		private System.Windows.Forms.RadioButton radioPopulationStaticLocations;
		private System.Windows.Forms.RadioButton radioPopulationHistoryLocations;
		private System.Windows.Forms.RadioButton radioPopulationStaticDensity;
		private System.Windows.Forms.RadioButton radioPopulationHistoryPieGraph;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Landscape, checked by default in the designer, is unchecked when there are no
		/// landscapes; the dialog then returns ERROR until the user picks another type.
		/// </summary>
		public frmAddPlotLayer(SpatialProject prjRef)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//Disable the radio buttons if there are no datasets of a given type...

			//landscapes
			radioLandscape.Enabled = (prjRef.NumLandscapes() > 0);
			// Without this line, the designer's default check would stay on a disabled button and
			// let OK return a landscape layer for a project with no landscapes.
			radioLandscape.Checked = radioLandscape.Enabled;

			//Static Locations
			//	there are populations
			radioPopulationStaticLocations.Enabled = (prjRef.NumPopulations() > 0);
			// Density needs the same data as static locations, so both buttons follow one
			// condition.
			radioPopulationStaticDensity.Enabled = radioPopulationStaticLocations.Enabled;

			//	If population history isn't available, then they're not available for each, respecitvely
			radioPopulationHistoryLocations.Enabled = false;

			//	If there is at least one population with history then display the radio button
			if( prjRef.NumPopulations() > 0 )
			{
				bool HistoryFound = false;
				// The scan does not stop at the first hit; for three populations with 0, 0 and 5
				// simulated steps the flag ends true.
				for( int Index = 0; Index < prjRef.NumPopulations(); Index ++ )
				{
					if( prjRef.GetPopulation( Index ).NumTimeStepsSimulated() > 0 )
					{
						HistoryFound = true;
					}
				}
				radioPopulationHistoryLocations.Enabled = HistoryFound;
			}//End of if at least one population
			// Pie graphs, like location history, need at least one population with simulated
			// steps.
			radioPopulationHistoryPieGraph.Enabled = radioPopulationHistoryLocations.Enabled;
			// With no data at all there is nothing to choose.
			cmdOK.Enabled = radioLandscape.Enabled || radioPopulationStaticLocations.Enabled;

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioPopulationHistoryPieGraph = new System.Windows.Forms.RadioButton();
			this.radioPopulationStaticDensity = new System.Windows.Forms.RadioButton();
			this.radioPopulationHistoryLocations = new System.Windows.Forms.RadioButton();
			this.radioPopulationStaticLocations = new System.Windows.Forms.RadioButton();
			this.radioLandscape = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(232, 312);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 24);
			this.btnCancel.TabIndex = 23;
			this.btnCancel.Text = "Cancel";
			// 
			// cmdOK
			// 
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.cmdOK.Location = new System.Drawing.Point(296, 312);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 22;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radioPopulationHistoryPieGraph);
			this.groupBox1.Controls.Add(this.radioPopulationStaticDensity);
			this.groupBox1.Controls.Add(this.radioPopulationHistoryLocations);
			this.groupBox1.Controls.Add(this.radioPopulationStaticLocations);
			this.groupBox1.Controls.Add(this.radioLandscape);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(344, 296);
			this.groupBox1.TabIndex = 21;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Which type of layer would you like to add?";
			// 
			// radioPopulationHistoryPieGraph
			// 
			this.radioPopulationHistoryPieGraph.Location = new System.Drawing.Point(16, 152);
			this.radioPopulationHistoryPieGraph.Name = "radioPopulationHistoryPieGraph";
			this.radioPopulationHistoryPieGraph.Size = new System.Drawing.Size(320, 32);
			this.radioPopulationHistoryPieGraph.TabIndex = 5;
			this.radioPopulationHistoryPieGraph.Text = "Create a layer with pie graphs representing variable information";
			this.radioPopulationHistoryPieGraph.CheckedChanged += new System.EventHandler(this.radioPopulationHistoryPieGraph_CheckedChanged);
			// 
			// radioPopulationStaticDensity
			// 
			this.radioPopulationStaticDensity.Location = new System.Drawing.Point(16, 120);
			this.radioPopulationStaticDensity.Name = "radioPopulationStaticDensity";
			this.radioPopulationStaticDensity.Size = new System.Drawing.Size(320, 24);
			this.radioPopulationStaticDensity.TabIndex = 3;
			this.radioPopulationStaticDensity.Text = "Create a layer representing population density.";
			// 
			// radioPopulationHistoryLocations
			// 
			this.radioPopulationHistoryLocations.Location = new System.Drawing.Point(12, 88);
			this.radioPopulationHistoryLocations.Name = "radioPopulationHistoryLocations";
			this.radioPopulationHistoryLocations.Size = new System.Drawing.Size(320, 24);
			this.radioPopulationHistoryLocations.TabIndex = 2;
			this.radioPopulationHistoryLocations.Text = "Create a layer representing individual locations over time.";
			// 
			// radioPopulationStaticLocations
			// 
			this.radioPopulationStaticLocations.Location = new System.Drawing.Point(16, 48);
			this.radioPopulationStaticLocations.Name = "radioPopulationStaticLocations";
			this.radioPopulationStaticLocations.Size = new System.Drawing.Size(320, 32);
			this.radioPopulationStaticLocations.TabIndex = 1;
			this.radioPopulationStaticLocations.Text = "Create a layer representing individual locations from a single time step.";
			// 
			// radioLandscape
			// 
			this.radioLandscape.Checked = true;
			this.radioLandscape.Location = new System.Drawing.Point(16, 24);
			this.radioLandscape.Name = "radioLandscape";
			this.radioLandscape.Size = new System.Drawing.Size(320, 16);
			this.radioLandscape.TabIndex = 0;
			this.radioLandscape.TabStop = true;
			this.radioLandscape.Text = "Create a layer representing landscape data.";
			// 
			// frmAddPlotLayer
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(362, 344);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.groupBox1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAddPlotLayer";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "frmAddPlotLayer";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public SpatialEngine.PlotTypes.PlotTypesEnum GetPlotLayerType()
		{
			//Loop through controls, find which is checked.
			int Index = 0;
			string cntrlName = string.Empty;
			// Stops at the first checked button; with none checked the name stays empty and the
			// switch falls to ERROR.
			while( Index < groupBox1.Controls.Count && cntrlName.Equals( string.Empty ) )
			{
				// The cast assumes every control in the group box is a RadioButton; a control of
				// any other type added there would throw InvalidCastException.
				if( ((RadioButton)groupBox1.Controls[Index]).Checked )
					cntrlName = groupBox1.Controls[Index].Name;
				Index++;
			}


			// Matches on the Name strings set in InitializeComponent, so renaming a radio button
			// in the designer sends its choice to ERROR.
			switch( cntrlName )
			{
				case "radioLandscape":
					return SpatialEngine.PlotTypes.PlotTypesEnum.ePlotTypeLandscape;
				case "radioPopulationStaticLocations":
					return SpatialEngine.PlotTypes.PlotTypesEnum.ePlotTypePopulationStaticLocations;
				case "radioPopulationHistoryLocations":
					return SpatialEngine.PlotTypes.PlotTypesEnum.ePlotTypePopulationHistoryLocations;
				case "radioPopulationStaticDensity":
					return SpatialEngine.PlotTypes.PlotTypesEnum.ePlotTypePopulationStaticDensity;
				case "radioPopulationHistoryPieGraph":
					return SpatialEngine.PlotTypes.PlotTypesEnum.ePlotTypePopulationHistoryPieGraph;
				default:
					return SpatialEngine.PlotTypes.PlotTypesEnum.ERROR;
			}

		}

		/// <summary>
		/// OK closes the dialog through its DialogResult property, so no code is needed here.
		/// </summary>
		private void cmdOK_Click(object sender, System.EventArgs e)
		{

		}

		private void radioPopulationHistoryPieGraph_CheckedChanged(object sender, System.EventArgs e)
		{

		}

	}

}
