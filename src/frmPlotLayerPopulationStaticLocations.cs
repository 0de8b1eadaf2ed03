/*
 * Edits a static locations layer: its name, population index, time step (or -1 for current
 * locations), dot colour and dot size. The constructor sets the time step controls before it fills
 * and selects the population, so the population change handler can override them. That handler
 * enables the time step choice only when the population has history, and otherwise forces current
 * locations. IsTimeStep measures against the selected population through NumTimeSteps, so both the
 * Validating handler and OK check the box against that population's range. OK writes every value
 * back and hides the form with DialogResult OK only after all checks pass.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Spatial
{
	/// <summary>
	/// Edits a static locations layer: its name, population, the time step whose locations are
	/// shown (or the current locations), the dot colour and the dot size. The layer is changed only
	/// by OK.
	/// </summary>
	public class frmPlotLayerPopulationStaticLocations : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox cboPopulation;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton radioCurrent;
		private System.Windows.Forms.RadioButton radioTimeStep;
		private System.Windows.Forms.TextBox txtTimeStep;
		private System.Windows.Forms.Label lblTimeSteps;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnColor;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtSize;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		/// <summary>
		/// The layer being edited; only cmdOK_Click writes to it.
		/// </summary>
		private SpatialEngine.PlotLayerPopulationStaticLocations m_Layer;
		private SpatialEngine.SpatialProject m_Project;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The population combo lists every population in project order, so its index is the
		/// population index. A stored time step of -1 means the current locations.
		/// </summary>
		public frmPlotLayerPopulationStaticLocations(SpatialEngine.SpatialProject prj, SpatialEngine.PlotLayerPopulationStaticLocations layer)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_Layer = layer;
			m_Project = prj;

			txtName.Text = m_Layer.GetName();
			this.Text = m_Layer.GetName();
			btnColor.BackColor = m_Layer.GetColor();
			// The size is shown as text, and IsSize and Convert.ToInt32 read it back.
			txtSize.Text = m_Layer.GetSize().ToString();
			// The time step is set before the population, whose change handler falls back to the
			// current locations when the population has no history.
			if (m_Layer.GetTimeStep() >= 0)
			{
				// Checking radioTimeStep unchecks radioCurrent, because both sit in groupBox2.
				radioTimeStep.Checked = true;
				txtTimeStep.Text = m_Layer.GetTimeStep().ToString();
			}
			for (int i = 0; i < m_Project.NumPopulations(); i++)
				cboPopulation.Items.Add(m_Project.GetPopulation(i).Name());
			// A stored index out of range falls back to the first population. With none, the
			// change handler never runs, the time step controls keep their constructor state, and
			// OK refuses for lack of a population.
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
			this.radioCurrent = new System.Windows.Forms.RadioButton();
			this.radioTimeStep = new System.Windows.Forms.RadioButton();
			this.txtTimeStep = new System.Windows.Forms.TextBox();
			this.lblTimeSteps = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnColor = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.txtSize = new System.Windows.Forms.TextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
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
																				this.lblTimeSteps,
																				this.txtTimeStep,
																				this.radioTimeStep,
																				this.radioCurrent});
			this.groupBox2.Location = new System.Drawing.Point(8, 104);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(312, 96);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Locations to show:";
			// 
			// radioCurrent
			// 
			this.radioCurrent.Checked = true;
			this.radioCurrent.Location = new System.Drawing.Point(8, 20);
			this.radioCurrent.Name = "radioCurrent";
			this.radioCurrent.Size = new System.Drawing.Size(296, 20);
			this.radioCurrent.TabIndex = 0;
			this.radioCurrent.TabStop = true;
			this.radioCurrent.Text = "Current locations";
			// 
			// radioTimeStep
			// 
			this.radioTimeStep.Location = new System.Drawing.Point(8, 44);
			this.radioTimeStep.Name = "radioTimeStep";
			this.radioTimeStep.Size = new System.Drawing.Size(176, 20);
			this.radioTimeStep.TabIndex = 1;
			this.radioTimeStep.Text = "Locations after time step:";
			// 
			// txtTimeStep
			// 
			this.txtTimeStep.Location = new System.Drawing.Point(192, 44);
			this.txtTimeStep.Name = "txtTimeStep";
			this.txtTimeStep.Size = new System.Drawing.Size(48, 21);
			this.txtTimeStep.TabIndex = 2;
			this.txtTimeStep.Text = "0";
			this.txtTimeStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtTimeStep.Validating += new System.ComponentModel.CancelEventHandler(this.txtTimeStep_Validating);
			// 
			// lblTimeSteps
			// 
			this.lblTimeSteps.Location = new System.Drawing.Point(24, 70);
			this.lblTimeSteps.Name = "lblTimeSteps";
			this.lblTimeSteps.Size = new System.Drawing.Size(280, 17);
			this.lblTimeSteps.TabIndex = 3;
			this.lblTimeSteps.Text = "No time steps simulated";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.txtSize,
																				this.label3,
																				this.btnColor,
																				this.label2});
			this.groupBox3.Location = new System.Drawing.Point(8, 208);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(312, 56);
			this.groupBox3.TabIndex = 4;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Drawing:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 26);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(35, 17);
			this.label2.TabIndex = 0;
			this.label2.Text = "Color:";
			// 
			// btnColor
			// 
			this.btnColor.BackColor = System.Drawing.Color.Black;
			this.btnColor.Location = new System.Drawing.Point(56, 26);
			this.btnColor.Name = "btnColor";
			this.btnColor.Size = new System.Drawing.Size(16, 16);
			this.btnColor.TabIndex = 1;
			this.btnColor.Click += new System.EventHandler(this.btnColor_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(136, 26);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(98, 17);
			this.label3.TabIndex = 2;
			this.label3.Text = "Dot size (pixels):";
			// 
			// txtSize
			// 
			this.txtSize.Location = new System.Drawing.Point(248, 24);
			this.txtSize.Name = "txtSize";
			this.txtSize.Size = new System.Drawing.Size(48, 21);
			this.txtSize.TabIndex = 3;
			this.txtSize.Text = "2";
			this.txtSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtSize.Validating += new System.ComponentModel.CancelEventHandler(this.txtSize_Validating);
			// 
			// btnCancel
			// 
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(192, 272);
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
			this.cmdOK.Location = new System.Drawing.Point(256, 272);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 5;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// frmPlotLayerPopulationStaticLocations
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(330, 304);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																	this.btnCancel,
																	this.cmdOK,
																	this.groupBox3,
																	this.groupBox2,
																	this.groupBox1,
																	this.label1,
																	this.txtName});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPlotLayerPopulationStaticLocations";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Population Static Locations Layer";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>Number of history entries of the chosen population; entry t holds the locations after time step t.</summary>
		private int NumTimeSteps()
		{
			// Reads the population selected now, so the result follows every change of the combo's
			// selection.
			return m_Project.GetPopulation(cboPopulation.SelectedIndex).NumTimeStepsSimulated();
		}

		/// <summary>True for a whole number from 0 to the chosen population's last time step.</summary>
		private bool IsTimeStep(string text)
		{
			int step;
			// The valid range is 0 to NumTimeSteps() - 1. With 10 entries, "0" to "9" pass and
			// "10" fails; with no entries no value passes.
			return int.TryParse(text, out step) && step >= 0 && step < NumTimeSteps();
		}

		/// <summary>True for a whole number of 1 or more.</summary>
		private static bool IsSize(string text)
		{
			int size;
			// The designer's default of "2" passes; "0" fails.
			return int.TryParse(text, out size) && size >= 1;
		}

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
			// The population may have changed since the time step box was last validated.
			if (radioTimeStep.Checked && !IsTimeStep(txtTimeStep.Text))
			{
				// The bound shown is the last entry; for a population with 10 entries the message
				// reads "from 0 to 9".
				MessageBox.Show(this, "Please enter a time step from 0 to " + (NumTimeSteps() - 1).ToString() + ".");
				return;
			}
			// The loaded size is validated only if the box gains and then loses focus, so OK
			// checks it again; a stored size of 0 would be caught here.
			if (!IsSize(txtSize.Text))
			{
				MessageBox.Show(this, "The dot size must be a whole number of 1 or more.");
				return;
			}

			m_Layer.SetName(txtName.Text.Trim());
			m_Layer.SetPopulationIndex(cboPopulation.SelectedIndex);
			// -1 is written for current locations, the value the constructor treats as not a time
			// step.
			if (radioTimeStep.Checked)
				m_Layer.SetTimeStep(Convert.ToInt32(txtTimeStep.Text));
			else
				m_Layer.SetTimeStep(-1);
			m_Layer.SetColor(btnColor.BackColor);
			m_Layer.SetSize(Convert.ToInt32(txtSize.Text));

			DialogResult = DialogResult.OK;
			// The dialog is hidden rather than closed, so the caller can still read DialogResult
			// from it.
			this.Hide();
		}

		/// <summary>
		/// Shows the chosen population's time step range. A population with no history offers only
		/// its current locations.
		/// </summary>
		private void cboPopulation_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int num = NumTimeSteps();
			// The radio button and its box are disabled together, so a time step cannot be chosen
			// for a population with no history.
			radioTimeStep.Enabled = num > 0;
			txtTimeStep.Enabled = num > 0;
			if (num > 0)
			{
				lblTimeSteps.Text = "Time steps 0 to " + (num - 1).ToString() + " were simulated.";
			}
			else
			{
				lblTimeSteps.Text = "No time steps simulated";
				// Forcing current locations keeps OK from checking a time step against an empty
				// range, where no value could pass.
				radioCurrent.Checked = true;
			}
		}

		private void txtTimeStep_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// When current locations is chosen, any text is accepted, since OK ignores the box in
			// that case.
			if (radioTimeStep.Checked && !IsTimeStep(txtTimeStep.Text))
			{
				MessageBox.Show(this, "Please enter a time step from 0 to " + (NumTimeSteps() - 1).ToString() + ".");
				// Cancelling keeps focus in this box until the entry passes.
				e.Cancel = true;
			}
		}

		private void txtSize_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Unlike the time step rule, this does not depend on the population, so it holds
			// whichever one is selected.
			if (!IsSize(txtSize.Text))
			{
				MessageBox.Show(this, "The dot size must be a whole number of 1 or more.");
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
