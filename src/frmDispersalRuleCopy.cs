/*
 * Appends copies of one population's rules to another population's rule list in the project's
 * simulation settings. The constructor fills both combo boxes in project order, and the OK handler
 * uses the selected positions directly as population indices to fetch the two lists.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Spatial
{
	/// <summary>
	/// Copies the rules of one population to another in the project's simulation settings.
	/// </summary>
	public class frmDispersalRuleCopy : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cboSource;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cboTarget;
		private System.Windows.Forms.Label lblHint;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		private SpatialEngine.SpatialProject m_Project;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmDispersalRuleCopy(SpatialEngine.SpatialProject prj)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_Project = prj;

			// Both combos list every population, so a combo position is the population index.
			for (int i = 0; i < m_Project.NumPopulations(); i++)
			{
				cboSource.Items.Add(((BioLib.Population)m_Project.GetPopulation(i)).Name());
				cboTarget.Items.Add(((BioLib.Population)m_Project.GetPopulation(i)).Name());
			}

			if (m_Project.NumPopulations() > 0)
			{
				cboSource.SelectedIndex = 0;
				// The target defaults to the second population, or to the first when only one
				// exists. With 3 populations the pair starts as 0 and 1; with 1 it starts as 0 and
				// 0, which OK then rejects as the same population.
				cboTarget.SelectedIndex = Math.Min(1, m_Project.NumPopulations() - 1);
			}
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
			this.label1 = new System.Windows.Forms.Label();
			this.cboSource = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cboTarget = new System.Windows.Forms.ComboBox();
			this.lblHint = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "Copy the rules of:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cboSource
			// 
			this.cboSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSource.Location = new System.Drawing.Point(128, 16);
			this.cboSource.Name = "cboSource";
			this.cboSource.Size = new System.Drawing.Size(192, 21);
			this.cboSource.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(112, 17);
			this.label2.TabIndex = 2;
			this.label2.Text = "To the population:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cboTarget
			// 
			this.cboTarget.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTarget.Location = new System.Drawing.Point(128, 48);
			this.cboTarget.Name = "cboTarget";
			this.cboTarget.Size = new System.Drawing.Size(192, 21);
			this.cboTarget.TabIndex = 3;
			// 
			// lblHint
			// 
			this.lblHint.Location = new System.Drawing.Point(8, 80);
			this.lblHint.Name = "lblHint";
			this.lblHint.Size = new System.Drawing.Size(312, 32);
			this.lblHint.TabIndex = 4;
			this.lblHint.Text = "The copies are added after the rules the second population already has.";
			// 
			// btnCancel
			// 
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(200, 120);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 24);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			// 
			// cmdOK
			// 
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.cmdOK.Location = new System.Drawing.Point(264, 120);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 5;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// frmDispersalRuleCopy
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(330, 152);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																	this.btnCancel,
																	this.cmdOK,
																	this.lblHint,
																	this.cboTarget,
																	this.label2,
																	this.cboSource,
																	this.label1});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDispersalRuleCopy";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Copy Rules";
			this.ResumeLayout(false);

		}
		#endregion

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// With no populations both positions are -1, which this also rejects.
			if (cboSource.SelectedIndex == cboTarget.SelectedIndex)
			{
				MessageBox.Show(this, "Please choose two different populations.");
				return;
			}

			// Both lists are fetched from the project itself, so the target changes in place as
			// soon as OK runs and there is nothing left for Cancel to undo.
			SpatialEngine.DispersalRuleList source = m_Project.GetSimulationInfo().GetRuleList(cboSource.SelectedIndex);
			SpatialEngine.DispersalRuleList target = m_Project.GetSimulationInfo().GetRuleList(cboTarget.SelectedIndex);
			// Add stores a copy of each rule, so later edits to one population's rules leave the
			// other's alone.
			for (int i = 0; i < source.NumRules(); i++)
				target.Add(source.GetRule(i));

			DialogResult = DialogResult.OK;
			// The dialog is hidden rather than closed, so the caller can still read DialogResult
			// from it.
			this.Hide();
		}
	}
}
