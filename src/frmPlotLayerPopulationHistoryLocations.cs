/*
 * Edits a history locations layer: its name, population index, start and end time steps, and
 * colour. The constructor copies the layer's values into the controls and fills the population
 * combo. Selecting a population raises the handler that reports how many time steps that
 * population has simulated. Each time step box is checked by IsTimeStep when focus leaves it. OK
 * checks every field again, including start no later than end, before writing all values back and
 * hiding the form with DialogResult OK. The colour button's BackColor carries the chosen colour
 * from the colour dialog to OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Spatial
{
	/// <summary>
	/// Edits a history locations layer: its name, population, the time steps whose tracks are drawn
	/// and the line colour. The layer is changed only by OK.
	/// </summary>
	public class frmPlotLayerPopulationHistoryLocations : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox cboPopulation;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtTimeStepStart;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtTimeStepEnd;
		private System.Windows.Forms.Label lblTimeSteps;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button btnColor;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		/// <summary>
		/// The layer being edited; only cmdOK_Click writes to it.
		/// </summary>
		private SpatialEngine.PlotLayerPopulationHistoryLocations m_Layer;
		private SpatialEngine.SpatialProject m_Project;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The population combo lists every population in project order, so its index is the
		/// population index.
		/// </summary>
		public frmPlotLayerPopulationHistoryLocations(SpatialEngine.SpatialProject prj, SpatialEngine.PlotLayerPopulationHistoryLocations layer)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_Layer = layer;
			m_Project = prj;

			txtName.Text = m_Layer.GetName();
			this.Text = m_Layer.GetName();
			// The steps are shown as decimal text so that IsTimeStep and Convert.ToInt32 can read
			// them back.
			txtTimeStepStart.Text = m_Layer.GetTimeStepStart().ToString();
			txtTimeStepEnd.Text = m_Layer.GetTimeStepEnd().ToString();
			// btnColor.BackColor is the working copy of the colour until OK stores it.
			btnColor.BackColor = m_Layer.GetColor();
			for (int i = 0; i < m_Project.NumPopulations(); i++)
				cboPopulation.Items.Add(m_Project.GetPopulation(i).Name());
			// A stored index out of range falls back to the first population. With no populations
			// nothing is selected, and OK refuses.
			if (m_Layer.GetPopulationIndex() >= 0 && m_Layer.GetPopulationIndex() < cboPopulation.Items.Count)
				cboPopulation.SelectedIndex = m_Layer.GetPopulationIndex();
			else if (cboPopulation.Items.Count > 0)
				cboPopulation.SelectedIndex = 0;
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
			this.txtName = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cboPopulation = new System.Windows.Forms.ComboBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtTimeStepStart = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtTimeStepEnd = new System.Windows.Forms.TextBox();
			this.lblTimeSteps = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.btnColor = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(4, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(37, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(60, 8);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(260, 21);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.cboPopulation});
			this.groupBox1.Location = new System.Drawing.Point(8, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(312, 56);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Population:";
			// 
			// cboPopulation
			// 
			this.cboPopulation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPopulation.Location = new System.Drawing.Point(8, 24);
			this.cboPopulation.Name = "cboPopulation";
			this.cboPopulation.Size = new System.Drawing.Size(296, 21);
			this.cboPopulation.TabIndex = 0;
			this.cboPopulation.SelectedIndexChanged += new System.EventHandler(this.cboPopulation_SelectedIndexChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.btnColor,
																				this.label4,
																				this.lblTimeSteps,
																				this.txtTimeStepEnd,
																				this.label3,
																				this.txtTimeStepStart,
																				this.label2});
			this.groupBox2.Location = new System.Drawing.Point(8, 104);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(312, 104);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Tracks to draw:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 17);
			this.label2.TabIndex = 0;
			this.label2.Text = "From time step:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtTimeStepStart
			// 
			this.txtTimeStepStart.Location = new System.Drawing.Point(112, 24);
			this.txtTimeStepStart.Name = "txtTimeStepStart";
			this.txtTimeStepStart.Size = new System.Drawing.Size(48, 21);
			this.txtTimeStepStart.TabIndex = 1;
			this.txtTimeStepStart.Text = "0";
			this.txtTimeStepStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtTimeStepStart.Validating += new System.ComponentModel.CancelEventHandler(this.txtTimeStep_Validating);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(176, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 17);
			this.label3.TabIndex = 2;
			this.label3.Text = "to time step:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtTimeStepEnd
			// 
			this.txtTimeStepEnd.Location = new System.Drawing.Point(256, 24);
			this.txtTimeStepEnd.Name = "txtTimeStepEnd";
			this.txtTimeStepEnd.Size = new System.Drawing.Size(48, 21);
			this.txtTimeStepEnd.TabIndex = 3;
			this.txtTimeStepEnd.Text = "0";
			this.txtTimeStepEnd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtTimeStepEnd.Validating += new System.ComponentModel.CancelEventHandler(this.txtTimeStep_Validating);
			// 
			// lblTimeSteps
			// 
			this.lblTimeSteps.Location = new System.Drawing.Point(8, 48);
			this.lblTimeSteps.Name = "lblTimeSteps";
			this.lblTimeSteps.Size = new System.Drawing.Size(296, 17);
			this.lblTimeSteps.TabIndex = 4;
			this.lblTimeSteps.Text = "No time steps simulated";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 76);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(35, 17);
			this.label4.TabIndex = 5;
			this.label4.Text = "Color:";
			// 
			// btnColor
			// 
			this.btnColor.BackColor = System.Drawing.Color.Black;
			this.btnColor.Location = new System.Drawing.Point(56, 76);
			this.btnColor.Name = "btnColor";
			this.btnColor.Size = new System.Drawing.Size(16, 16);
			this.btnColor.TabIndex = 6;
			this.btnColor.Click += new System.EventHandler(this.btnColor_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(192, 216);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 24);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			// 
			// cmdOK
			// 
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.cmdOK.Location = new System.Drawing.Point(256, 216);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 4;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// frmPlotLayerPopulationHistoryLocations
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(330, 248);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																	this.btnCancel,
																	this.cmdOK,
																	this.groupBox2,
																	this.groupBox1,
																	this.label1,
																	this.txtName});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPlotLayerPopulationHistoryLocations";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Population History Locations Layer";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>True for a whole number of 0 or more.</summary>
		private static bool IsTimeStep(string text)
		{
			int step;
			// TryParse fails on empty text, non-numbers and values beyond int range; "-1" parses
			// but fails step >= 0, while "3" passes.
			return int.TryParse(text, out step) && step >= 0;
		}

		/// <summary>
		/// The range may reach past the last simulated time step; only the steps that exist are
		/// drawn.
		/// </summary>
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			if (txtName.Text.Trim().Equals(""))
			{
				MessageBox.Show(this, "You must select a name for this layer.");
				return;
			}
			if (cboPopulation.SelectedIndex < 0)
			{
				MessageBox.Show(this, "You must select a population.");
				return;
			}
			// The || short-circuits, so Convert.ToInt32 only sees text that IsTimeStep has already
			// parsed. For example, start 5 and end 3 is refused, while start 3 and end 3 is
			// accepted and draws a single step.
			if (!IsTimeStep(txtTimeStepStart.Text) || !IsTimeStep(txtTimeStepEnd.Text)
				|| Convert.ToInt32(txtTimeStepStart.Text) > Convert.ToInt32(txtTimeStepEnd.Text))
			{
				MessageBox.Show(this, "The first time step must be 0 or more and no later than the last.");
				return;
			}

			// Nothing is written until every check above has passed.
			m_Layer.SetName(txtName.Text.Trim());
			m_Layer.SetPopulationIndex(cboPopulation.SelectedIndex);
			m_Layer.SetTimeStepStart(Convert.ToInt32(txtTimeStepStart.Text));
			m_Layer.SetTimeStepEnd(Convert.ToInt32(txtTimeStepEnd.Text));
			m_Layer.SetColor(btnColor.BackColor);

			DialogResult = DialogResult.OK;
			// The dialog is hidden rather than closed, so the caller can still read DialogResult
			// from it.
			this.Hide();
		}

		private void cboPopulation_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The label shows the last index, num - 1; a population with 10 steps reads "0 to 9".
			// Only the label changes, and the boxes are not limited by it.
			int num = m_Project.GetPopulation(cboPopulation.SelectedIndex).NumTimeStepsSimulated();
			if (num > 0)
				lblTimeSteps.Text = "Time steps 0 to " + (num - 1).ToString() + " were simulated.";
			else
				lblTimeSteps.Text = "No time steps simulated";
		}

		/// <summary>Shared by the start and end boxes.</summary>
		private void txtTimeStep_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The box is taken from sender, so this one handler checks whichever of the two boxes
			// raised the event.
			if (!IsTimeStep(((TextBox)sender).Text))
			{
				MessageBox.Show(this, "Please enter a time step of 0 or more.");
				// Cancelling keeps focus in this box until the entry passes.
				e.Cancel = true;
			}
		}

		private void btnColor_Click(object sender, System.EventArgs e)
		{
			// The dialog opens on the current colour. Only its OK replaces the button colour, and
			// it is disposed after each use.
			ColorDialog colorDlg = new ColorDialog();
			colorDlg.Color = btnColor.BackColor;
			if (colorDlg.ShowDialog(this) == DialogResult.OK)
				btnColor.BackColor = colorDlg.Color;
			colorDlg.Dispose();
		}
	}
}
