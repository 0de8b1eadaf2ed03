/*
 * Edits a project's dispersal simulation settings and runs the simulation. The constructor makes
 * sure the project holds a DispersalSimulatorInfo, then DisplayInfo fills the grid with one row
 * per population (name, include flag, rule count) and fills the time-step box. Each edit writes
 * straight back to that shared info object: grid edits set include flags, a validated time-step
 * box sets the step count, and the rule dialogs append or replace rule lists before redrawing.
 * Simulate copies the grid and box into the info once more, then runs a DispersalSimulator with
 * the form's progress bar and status label.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SpatialEngine;

namespace Spatial
{
	public class frmSimulator : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox grpPop;
		private C1.Win.C1FlexGrid.C1FlexGrid fgPops;
		private System.Windows.Forms.GroupBox grpSim;

		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button btnSimulate;
		private System.Windows.Forms.Button cmdOK;

		private SpatialProject m_Project;
		private System.Windows.Forms.TextBox txtTimeSteps;
		private System.Windows.Forms.LinkLabel lnkAddRuleAllPops;
		private System.Windows.Forms.LinkLabel lnkCopyRule;

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblSim;
		private System.Windows.Forms.ProgressBar progressBar1;

		public frmSimulator(SpatialProject ProjectReference)
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			//initialize our new simulation information object, if necessary.
			m_Project = ProjectReference;

			//set up our information
			if( m_Project.GetSimulationInfo() == null ) 
				m_Project.SetSimulationInfo( new DispersalSimulatorInfo( m_Project ) );

			// DisplayInfo reads the project's simulation info, so it must run after that info is
			// created above.
			DisplayInfo();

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
			this.grpPop = new System.Windows.Forms.GroupBox();
			this.lnkCopyRule = new System.Windows.Forms.LinkLabel();
			this.lnkAddRuleAllPops = new System.Windows.Forms.LinkLabel();
			this.fgPops = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.grpSim = new System.Windows.Forms.GroupBox();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.btnSimulate = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.txtTimeSteps = new System.Windows.Forms.TextBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.lblSim = new System.Windows.Forms.Label();
			this.grpPop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fgPops)).BeginInit();
			this.grpSim.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpPop
			// 
			this.grpPop.Controls.Add(this.lnkCopyRule);
			this.grpPop.Controls.Add(this.lnkAddRuleAllPops);
			this.grpPop.Controls.Add(this.fgPops);
			this.grpPop.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.grpPop.Location = new System.Drawing.Point(8, 8);
			this.grpPop.Name = "grpPop";
			this.grpPop.Size = new System.Drawing.Size(272, 392);
			this.grpPop.TabIndex = 0;
			this.grpPop.TabStop = false;
			this.grpPop.Text = "Populations";
			// 
			// lnkCopyRule
			// 
			this.lnkCopyRule.Location = new System.Drawing.Point(8, 360);
			this.lnkCopyRule.Name = "lnkCopyRule";
			this.lnkCopyRule.Size = new System.Drawing.Size(256, 16);
			this.lnkCopyRule.TabIndex = 2;
			this.lnkCopyRule.TabStop = true;
			this.lnkCopyRule.Text = "Copy rules from one population to another";
			this.lnkCopyRule.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCopyRule_LinkClicked);
			// 
			// lnkAddRuleAllPops
			// 
			this.lnkAddRuleAllPops.Location = new System.Drawing.Point(8, 336);
			this.lnkAddRuleAllPops.Name = "lnkAddRuleAllPops";
			this.lnkAddRuleAllPops.Size = new System.Drawing.Size(256, 16);
			this.lnkAddRuleAllPops.TabIndex = 1;
			this.lnkAddRuleAllPops.TabStop = true;
			this.lnkAddRuleAllPops.Text = "Add a new rule to all populations";
			this.lnkAddRuleAllPops.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkAddRuleAllPops_LinkClicked);
			// 
			// fgPops
			// 
			this.fgPops.BackColor = System.Drawing.SystemColors.Window;
			this.fgPops.ColumnInfo = "3,0,0,0,0,90,Columns:0{Width:112;Caption:\"Name\";DataType:System.String;TextAlign:Le" +
				"ftCenter;}\t1{Width:58;Caption:\"Simulate\";DataType:System.Boolean;TextAlign:Center" +
				"Center;TextAlignFixed:CenterCenter;ImageAlign:CenterCenter;}\t2{Width:53;Caption" +
				":\"Rules\";DataType:System.Int16;TextAlign:CenterCenter;TextAlignFixed:CenterCent" +
				"er;ComboList:\"...\";}\t";
			this.fgPops.ExtendLastCol = true;
			this.fgPops.ForeColor = System.Drawing.SystemColors.WindowText;
			this.fgPops.Location = new System.Drawing.Point(8, 16);
			this.fgPops.Name = "fgPops";
			this.fgPops.Size = new System.Drawing.Size(256, 312);
			this.fgPops.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Tahoma, 8.25pt;}\tFixed{BackColor:Control;ForeColor:ControlText;Border" +
				":Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText" +
				";}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;" +
				"}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tGrandTo" +
				"tal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;Fore" +
				"Color:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{" +
				"BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark" +
				";ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubto" +
				"tal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
			this.fgPops.TabIndex = 0;
			this.fgPops.Click += new System.EventHandler(this.fgPops_Click);
			this.fgPops.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgPops_CellButtonClick);
			this.fgPops.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgPops_AfterEdit);
			// 
			// grpSim
			// 
			this.grpSim.Controls.Add(this.lblSim);
			this.grpSim.Controls.Add(this.progressBar1);
			this.grpSim.Controls.Add(this.btnSimulate);
			this.grpSim.Controls.Add(this.label4);
			this.grpSim.Controls.Add(this.txtTimeSteps);
			this.grpSim.Location = new System.Drawing.Point(288, 8);
			this.grpSim.Name = "grpSim";
			this.grpSim.Size = new System.Drawing.Size(280, 360);
			this.grpSim.TabIndex = 1;
			this.grpSim.TabStop = false;
			this.grpSim.Text = "Simulation Settings";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(88, 304);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(184, 24);
			this.progressBar1.Step = 1;
			this.progressBar1.TabIndex = 46;
			// 
			// btnSimulate
			// 
			this.btnSimulate.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnSimulate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnSimulate.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnSimulate.Location = new System.Drawing.Point(8, 304);
			this.btnSimulate.Name = "btnSimulate";
			this.btnSimulate.Size = new System.Drawing.Size(72, 48);
			this.btnSimulate.TabIndex = 35;
			this.btnSimulate.Text = "Simulate";
			this.btnSimulate.Click += new System.EventHandler(this.btnSimulate_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(8, 32);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(175, 17);
			this.label4.TabIndex = 33;
			this.label4.Text = "Number of time steps to simulate:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtTimeSteps
			// 
			this.txtTimeSteps.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtTimeSteps.Location = new System.Drawing.Point(216, 32);
			this.txtTimeSteps.Name = "txtTimeSteps";
			this.txtTimeSteps.Size = new System.Drawing.Size(56, 21);
			this.txtTimeSteps.TabIndex = 34;
			this.txtTimeSteps.Text = "100";
			this.txtTimeSteps.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtTimeSteps.Validating += new System.ComponentModel.CancelEventHandler(this.txtTimeSteps_Validating);
			this.txtTimeSteps.Validated += new System.EventHandler(this.txtTimeSteps_Validated);
			// 
			// cmdOK
			// 
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.cmdOK.Location = new System.Drawing.Point(512, 376);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 49;
			this.cmdOK.Text = "Close";
			// 
			// lblSim
			// 
			this.lblSim.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSim.Location = new System.Drawing.Point(88, 328);
			this.lblSim.Name = "lblSim";
			this.lblSim.Size = new System.Drawing.Size(184, 24);
			this.lblSim.TabIndex = 47;
			this.lblSim.Text = "Ready.";
			this.lblSim.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmSimulator
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(576, 406);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.grpSim);
			this.Controls.Add(this.grpPop);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSimulator";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "frmSimulator";
			this.grpPop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fgPops)).EndInit();
			this.grpSim.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void DisplayInfo()
		{

			DispersalSimulatorInfo Info = m_Project.GetSimulationInfo();
			
			//set up the data grid
			fgPops.Rows.Count = m_Project.NumPopulations() + 1;

			//set up teh data grid, including information about the populatins themselves.
			for( int Index = 0; Index < m_Project.NumPopulations(); Index ++ )
			{
				// Grid row Index + 1 holds population Index because data starts below row 0;
				// population 2 sits in row 3.
				fgPops[ Index + 1, 0 ] = m_Project.GetPopulation( Index ).Name();
				fgPops[ Index + 1, 1 ] = Info.GetIncludedPopulation( Index );
				fgPops[ Index + 1, 2 ] = Info.GetRuleList( Index ).NumRules();
			}

			//set up the simulation grid
			txtTimeSteps.Text = Info.GetNumTimeSteps().ToString();

		}
		private void txtTimeSteps_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{

			int steps;
			// Cancelling keeps focus in the box: empty, blank, non-numeric or below-1 text such as
			// "0" or "abc" is rejected, while "25" passes.
			e.Cancel = ( txtTimeSteps.Text.Equals( string.Empty ) || txtTimeSteps.Text.Trim().Equals( string.Empty ) || !int.TryParse( txtTimeSteps.Text, out steps ) || steps < 1 );

		}


		private void btnSimulate_Click(object sender, System.EventArgs e)
		{
			//copy values from gid to simulation info
			SetSimInfo();

			//Create the simulator and run it.
			DispersalSimulator Sim = new DispersalSimulator( m_Project );
			// The simulator is built from the project, so it sees the values SetSimInfo just
			// copied into the project's info.
			Sim.Simulate(progressBar1, lblSim);

		}

		private void fgPops_Click(object sender, System.EventArgs e)
		{

		}

		private void SetSimInfo()
		{
			//get the simulation info from the gui and update our simulation info.
			DispersalSimulatorInfo info = m_Project.GetSimulationInfo();

			//values to be copied
			int Cnt;
			int NumPops = m_Project.NumPopulations();
			// The Validating handler rejects text that is not a whole number of at least 1.
			info.SetNumTimeSteps( Convert.ToInt32( txtTimeSteps.Text ) );
			for( Cnt = 0;Cnt < NumPops;Cnt ++ ) 
				info.SetIncludedPopulation( Cnt , Convert.ToBoolean( fgPops[ Cnt + 1, 1  ]));

		}

		private void lnkAddRuleAllPops_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			//Add a rule to all populations

			//show our dialog with a clean rule template.
			frmAddRule f = new Spatial.frmAddRule( m_Project, -1 );
			
			// A cancelled dialog leaves every rule list unchanged; with OK the same rule array is
			// added to each population's list.
			if( f.ShowDialog() == DialogResult.OK )
			{
				//Retreive the rule set from the dialog.
				DispersalRule[] newRules = f.GetRules();
				DispersalRuleList ruleList;

				//add the new rule set to each environment.
				for( int cnt = 0; cnt < m_Project.NumPopulations(); cnt ++ )
				{
					ruleList = m_Project.GetSimulationInfo().GetRuleList( cnt );
					ruleList.Add( newRules );
				}

				//update the display.
				DisplayInfo();
			}
			f.Dispose();

		}

		private void fgPops_CellButtonClick(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{

			//show our dialog
			frmDispersalRuleList f = new frmDispersalRuleList( m_Project, e.Row - 1, null );
			// Grid rows are offset by the header row, so row e.Row edits population e.Row - 1; OK
			// replaces that population's whole rule list.
			if( f.ShowDialog() == DialogResult.OK )
			{
				//update our rule list.
				m_Project.GetSimulationInfo().SetRuleList( e.Row - 1, f.GetModifiedRuleList() );
				
				//update displayed information
				DisplayInfo();

			}
			f.Dispose();

		}

		private void txtTimeSteps_Validated(object sender, System.EventArgs e)
		{
			// Runs only when Validating did not cancel, so the text here parses as an integer.
			m_Project.GetSimulationInfo().SetNumTimeSteps( Convert.ToInt32( txtTimeSteps.Text )  );
		}

		private void fgPops_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// Reads the Simulate column of the edited row whatever column was edited; ticking row
			// 2 updates population 1.
			m_Project.GetSimulationInfo().SetIncludedPopulation( e.Row - 1, Convert.ToBoolean( fgPops[ e.Row, 1  ] ) );
		}

		private void lnkCopyRule_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			//create our dialog
			frmDispersalRuleCopy ruleCopy = new Spatial.frmDispersalRuleCopy( m_Project );
			
			// Rule counts shown in the grid are refreshed only when the copy dialog returns OK.
			if( ruleCopy.ShowDialog( this ) == DialogResult.OK ) DisplayInfo();
			ruleCopy.Dispose();
		}
	}
}
