using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Spatial
{
	/// <summary>
	/// Lets the user choose one of the project's populations. The list is in project order, so the
	/// selected row is the population index.
	/// </summary>
	public class frmPopulationPicker : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox lstPopulations;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		private int m_PopIndex;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Lists the populations with the current one selected. GetPopIndex returns currentPopIndex
		/// until OK is pressed.
		/// </summary>
		public frmPopulationPicker(SpatialEngine.SpatialProject prj, int currentPopIndex)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_PopIndex = currentPopIndex;
			for (int i = 0; i < prj.NumPopulations(); i++)
				lstPopulations.Items.Add(prj.GetPopulation(i).Name());
			if (currentPopIndex >= 0 && currentPopIndex < lstPopulations.Items.Count)
				lstPopulations.SelectedIndex = currentPopIndex;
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
			this.lstPopulations = new System.Windows.Forms.ListBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(248, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "Select a population:";
			// 
			// lstPopulations
			// 
			this.lstPopulations.Location = new System.Drawing.Point(8, 32);
			this.lstPopulations.Name = "lstPopulations";
			this.lstPopulations.Size = new System.Drawing.Size(248, 147);
			this.lstPopulations.TabIndex = 1;
			// 
			// btnCancel
			// 
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(136, 192);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// cmdOK
			// 
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.cmdOK.Location = new System.Drawing.Point(200, 192);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 2;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// frmPopulationPicker
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(266, 224);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																	this.btnCancel,
																	this.cmdOK,
																	this.lstPopulations,
																	this.label1});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPopulationPicker";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Population";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>The project index of the population chosen with OK.</summary>
		public int GetPopIndex()
		{
			return m_PopIndex;
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			if (lstPopulations.SelectedIndex < 0)
			{
				MessageBox.Show(this, "You must select a population.");
				return;
			}

			m_PopIndex = lstPopulations.SelectedIndex;
			DialogResult = DialogResult.OK;
			// Hidden rather than closed, so the caller can still read the choice.
			this.Hide();
		}
	}
}
