/*
 * Loads a population attraction rule into the dialog's controls and, on OK, writes the edited
 * values back into the same rule object. The population combo lists every project population
 * except popIndex, and m_PopIndices keeps the project-wide index of each combo entry so that combo
 * positions can be mapped both ways. Radius and strength are checked when focus leaves each box
 * and again on OK. The rule is changed only after every check passes, so Cancel leaves it as it
 * was.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Spatial
{
	/// <summary>
	/// Edits a population rule: attraction to, or repulsion from, the individuals of another
	/// population within a radius of each destination.
	/// </summary>
	public class frmDispersalRulePopulationAttraction : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox cboPopulation;
		private System.Windows.Forms.RadioButton radioAttract;
		private System.Windows.Forms.RadioButton radioRepel;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtRadius;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtStrength;
		private System.Windows.Forms.Label lblHint;
		/// <summary>
		/// Edited in place; only cmdOK_Click writes to it.
		/// </summary>
		private SpatialEngine.DispersalRulePopulationAttraction m_Rule;
		private SpatialEngine.SpatialProject m_Project;
		/// <summary>
		/// The project-wide index of each population in the combo.
		/// </summary>
		private System.Collections.Generic.List<int> m_PopIndices;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// popIndex is the population whose rule this is; it is not offered. With -1 (a rule for
		/// all populations) every population is offered.
		/// </summary>
		public frmDispersalRulePopulationAttraction(SpatialEngine.SpatialProject prj, SpatialEngine.DispersalRulePopulationAttraction rule, int popIndex)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_Rule = rule;
			m_Project = prj;

			txtName.Text = m_Rule.GetName();
			txtRadius.Text = m_Rule.GetRadius().ToString();
			txtStrength.Text = m_Rule.GetStrength().ToString();
			// Both radio buttons sit in the same group box, so checking one unchecks the other;
			// this overrides the designer's default of attract.
			if (m_Rule.GetAttract())
				radioAttract.Checked = true;
			else
				radioRepel.Checked = true;

			// ---------------------- Populations Combo ---------------------------
			m_PopIndices = new System.Collections.Generic.List<int>();
			// Example: with three populations and popIndex 1, the combo shows populations 0 and 2
			// and m_PopIndices is [0, 2]. With popIndex -1 no index matches, so all three are
			// listed.
			for (int i = 0; i < m_Project.NumPopulations(); i++)
			{
				if (i == popIndex)
					continue;
				cboPopulation.Items.Add(((BioLib.Population)m_Project.GetPopulation(i)).Name());
				m_PopIndices.Add(i);
			}

			// The rule's population is selected; the first one offered when it is not in the
			// combo (for example a new rule, which starts on population 0).
			if (cboPopulation.Items.Count > 0)
				cboPopulation.SelectedIndex = Math.Max(0, m_PopIndices.IndexOf(m_Rule.GetPopulationIndex()));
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
			this.lblHint = new System.Windows.Forms.Label();
			this.txtStrength = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtRadius = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.radioRepel = new System.Windows.Forms.RadioButton();
			this.radioAttract = new System.Windows.Forms.RadioButton();
			this.cboPopulation = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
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
																				this.lblHint,
																				this.txtStrength,
																				this.label5,
																				this.txtRadius,
																				this.label3,
																				this.radioRepel,
																				this.radioAttract,
																				this.cboPopulation,
																				this.label6});
			this.groupBox1.Location = new System.Drawing.Point(8, 48);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(312, 240);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Population rule details:";
			// 
			// lblHint
			// 
			this.lblHint.Location = new System.Drawing.Point(8, 184);
			this.lblHint.Name = "lblHint";
			this.lblHint.Size = new System.Drawing.Size(296, 48);
			this.lblHint.TabIndex = 18;
			this.lblHint.Text = "With n of its individuals within the radius of a destination, the destination\'s w" +
				"eight is multiplied (attraction) or divided (repulsion) by 1 + strength x n.";
			// 
			// txtStrength
			// 
			this.txtStrength.Location = new System.Drawing.Point(152, 152);
			this.txtStrength.Name = "txtStrength";
			this.txtStrength.Size = new System.Drawing.Size(48, 21);
			this.txtStrength.TabIndex = 17;
			this.txtStrength.Text = "1";
			this.txtStrength.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtStrength.Validating += new System.ComponentModel.CancelEventHandler(this.txtStrength_Validating);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 152);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(136, 17);
			this.label5.TabIndex = 16;
			this.label5.Text = "Strength:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtRadius
			// 
			this.txtRadius.Location = new System.Drawing.Point(152, 120);
			this.txtRadius.Name = "txtRadius";
			this.txtRadius.Size = new System.Drawing.Size(48, 21);
			this.txtRadius.TabIndex = 15;
			this.txtRadius.Text = "10";
			this.txtRadius.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtRadius.Validating += new System.ComponentModel.CancelEventHandler(this.txtRadius_Validating);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 120);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(136, 17);
			this.label3.TabIndex = 14;
			this.label3.Text = "Radius (map units):";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// radioRepel
			// 
			this.radioRepel.Location = new System.Drawing.Point(8, 88);
			this.radioRepel.Name = "radioRepel";
			this.radioRepel.Size = new System.Drawing.Size(296, 24);
			this.radioRepel.TabIndex = 13;
			this.radioRepel.Text = "Individuals are repelled by this population.";
			// 
			// radioAttract
			// 
			this.radioAttract.Checked = true;
			this.radioAttract.Location = new System.Drawing.Point(8, 64);
			this.radioAttract.Name = "radioAttract";
			this.radioAttract.Size = new System.Drawing.Size(296, 24);
			this.radioAttract.TabIndex = 12;
			this.radioAttract.TabStop = true;
			this.radioAttract.Text = "Individuals are attracted to this population.";
			// 
			// cboPopulation
			// 
			this.cboPopulation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPopulation.Location = new System.Drawing.Point(120, 32);
			this.cboPopulation.Name = "cboPopulation";
			this.cboPopulation.Size = new System.Drawing.Size(184, 21);
			this.cboPopulation.TabIndex = 11;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 32);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(112, 17);
			this.label6.TabIndex = 10;
			this.label6.Text = "Population:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnCancel
			// 
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(192, 296);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// cmdOK
			// 
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.cmdOK.Location = new System.Drawing.Point(256, 296);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 3;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// frmDispersalRulePopulationAttraction
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(330, 328);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																	this.btnCancel,
																	this.cmdOK,
																	this.groupBox1,
																	this.label1,
																	this.txtName});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDispersalRulePopulationAttraction";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Population Rule";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The message to show, or null when the text is a number above 0.
		/// </summary>
		private static string CheckPositive(string text, string what)
		{
			float value;
			// Empty or non-numeric text fails here; TryParse and the Convert.ToSingle used on OK
			// both read the current culture, so text accepted here also converts there.
			if (!float.TryParse(text, out value))
				return "Please enter a numeric value.";
			// Zero is rejected along with negatives, so "0" and "-2" both give the range message.
			if (value <= 0)
				return "The " + what + " must be greater than 0.";
			return null;
		}

		/// <summary>
		/// Shows the message, if any; true when there was one.
		/// </summary>
		private bool ShowError(string message)
		{
			// Null from CheckPositive means the text passed.
			if (message == null)
				return false;
			MessageBox.Show(this, message);
			return true;
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// Trimming makes a name of only spaces count as empty.
			if (txtName.Text.Trim().Equals(""))
			{
				MessageBox.Show(this, "You must select a name for this rule.");
				return;
			}
			// The constructor selects an entry whenever the combo has items, and the drop-down
			// list cannot be cleared, so this is reached only when no population other than
			// popIndex exists.
			if (cboPopulation.SelectedIndex < 0)
			{
				MessageBox.Show(this, "There is no other population for this rule to refer to.");
				return;
			}
			// Checked again in case a box's validation was skipped.
			if (ShowError(CheckPositive(txtRadius.Text, "radius")) || ShowError(CheckPositive(txtStrength.Text, "strength")))
				return;

			// Written only after all checks, so a rejected OK leaves the rule untouched.
			m_Rule.SetName(txtName.Text.Trim());
			// The combo position is turned back into the project-wide population index.
			m_Rule.SetPopulationIndex(m_PopIndices[cboPopulation.SelectedIndex]);
			// Unchecked attract means repel, the only other choice.
			m_Rule.SetAttract(radioAttract.Checked);
			m_Rule.SetRadius(Convert.ToSingle(txtRadius.Text));
			m_Rule.SetStrength(Convert.ToSingle(txtStrength.Text));

			DialogResult = DialogResult.OK;
			// The dialog is hidden rather than closed, so the caller can still read DialogResult
			// from it.
			this.Hide();
		}

		/// <summary>
		/// Example: "abc" shows the numeric message and "0" shows the radius message; either keeps
		/// focus here.
		/// </summary>
		private void txtRadius_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling keeps focus in the box until the entry passes.
			e.Cancel = ShowError(CheckPositive(txtRadius.Text, "radius"));
		}

		private void txtStrength_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Same check as the radius box, with the strength message.
			e.Cancel = ShowError(CheckPositive(txtStrength.Text, "strength"));
		}
	}
}
