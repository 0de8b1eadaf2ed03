/*
 * Edits a dispersal rule that turns a data landscape's values into attractiveness, changing the
 * rule object it is given in place. The constructor lists the project's data landscapes, selects
 * the rule's landscape by name and loads the rule's name and ranges into the controls. The combo
 * handler refreshes the value-range label and whether the direct option is allowed. The Validating
 * handlers keep each minimum below its maximum and the attractiveness range within -1 to 1. OK
 * writes every field back to the rule, while Cancel leaves the rule untouched.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Spatial
{
	public class frmDispersalRuleLandscapeDataAttract : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox cboLandscape;
		/// <summary>
		/// The rule being edited; it is only written in cmdOK_Click, so closing with Cancel changes
		/// nothing.
		/// </summary>
		private SpatialEngine.DispersalRuleLandscapeDataAttract m_Rule;
		private System.Windows.Forms.Label lblValRange;
		private System.Windows.Forms.RadioButton radioUseValsDirectly;
		private System.Windows.Forms.RadioButton radioIndirect;
		private System.Windows.Forms.TextBox txtSourceMin;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtSourceMax;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtTargetMax;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtTargetMin;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button btnRangeDefaults;
		/// <summary>
		/// Used both to look landscapes up by name and to turn the chosen name back into a
		/// project-wide index.
		/// </summary>
		private SpatialEngine.SpatialProject m_Project;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public frmDispersalRuleLandscapeDataAttract(SpatialEngine.SpatialProject prj, SpatialEngine.DispersalRuleLandscapeDataAttract rule)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_Rule = rule;
			m_Project = prj;

			// ---------------------- Landscapes Combo ---------------------------
			for (int i = 0; i < m_Project.NumLandscapes(); i++)
			{
				// Only Data landscapes are listed because every handler casts the looked-up
				// landscape to LandscapeData.
				if (m_Project.GetLandscape(i).GetLandscapeType() == SpatialEngine.LandscapeTypes.LandscapeTypesEnum.Data)
					cboLandscape.Items.Add(m_Project.GetLandscape(i).Name());
			}

			// With no data landscapes the constructor stops here, so the name and range boxes keep
			// their designer text ("" and "10"), and OK refuses because nothing is selected.
			if (cboLandscape.Items.Count == 0)
				return;

			// The rule stores the project-wide landscape index, but this combo lists only DATA
			// landscapes, so the item is found by the stored landscape's name; setting it fires
			// SelectedIndexChanged, which refreshes the range label and radio buttons before the
			// rest of the constructor runs.
			cboLandscape.SelectedIndex = cboLandscape.Items.IndexOf(m_Project.GetLandscape(rule.GetLandscapeIndex()).Name());
			
			
			txtName.Text = m_Rule.GetName();
			// Direct use is allowed only when the landscape's values already fit the
			// attractiveness range: min -0.5 and max 0.8 enable it, while max 5 disables it.
			radioUseValsDirectly.Enabled = ((SpatialEngine.LandscapeData)m_Project.GetLandscape(
				cboLandscape.SelectedItem.ToString())).GetMinVal() >= -1
				&& ((SpatialEngine.LandscapeData)m_Project.GetLandscape(cboLandscape.SelectedItem.ToString())).GetMaxVal() <= 1;
			lblValRange.Text = "Value Range = " + ((SpatialEngine.LandscapeData)m_Project.GetLandscape(
				cboLandscape.SelectedItem.ToString())).GetMinVal().ToString() + " to " + ((SpatialEngine.LandscapeData)m_Project.GetLandscape(
				cboLandscape.SelectedItem.ToString())).GetMaxVal().ToString();
			txtSourceMin.Text = rule.GetRangeSourceMin().ToString();
			txtSourceMax.Text = rule.GetRangeSourceMax().ToString();
			txtTargetMin.Text = rule.GetRangeTargetMin().ToString();
			txtTargetMax.Text = rule.GetRangeTargetMax().ToString();

			// The rule's stored preference is honoured only if direct use is still allowed for
			// this landscape; otherwise the indirect option is checked.
			if (rule.GetUseValsDirectly() && radioUseValsDirectly.Enabled == true)
				radioUseValsDirectly.Checked = true;
			else
				radioIndirect.Checked = true;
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
			this.radioIndirect = new System.Windows.Forms.RadioButton();
			this.radioUseValsDirectly = new System.Windows.Forms.RadioButton();
			this.lblValRange = new System.Windows.Forms.Label();
			this.cboLandscape = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.txtSourceMin = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtSourceMax = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtTargetMax = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtTargetMin = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.btnRangeDefaults = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(4, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(37, 17);
			this.label1.TabIndex = 2;
			this.label1.Text = "Name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(60, 8);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(260, 21);
			this.txtName.TabIndex = 3;
			this.txtName.Text = "";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.btnRangeDefaults,
																				this.txtTargetMax,
																				this.label4,
																				this.txtTargetMin,
																				this.label5,
																				this.txtSourceMax,
																				this.label2,
																				this.txtSourceMin,
																				this.label3,
																				this.radioIndirect,
																				this.radioUseValsDirectly,
																				this.lblValRange,
																				this.cboLandscape,
																				this.label6});
			this.groupBox1.Location = new System.Drawing.Point(8, 48);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(312, 280);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Landscape rule details:";
			// 
			// radioIndirect
			// 
			this.radioIndirect.Location = new System.Drawing.Point(8, 136);
			this.radioIndirect.Name = "radioIndirect";
			this.radioIndirect.Size = new System.Drawing.Size(296, 32);
			this.radioIndirect.TabIndex = 20;
			this.radioIndirect.Text = "Landscape values make up a range from which Attractiveness values are determined.";
			// 
			// radioUseValsDirectly
			// 
			this.radioUseValsDirectly.Checked = true;
			this.radioUseValsDirectly.Location = new System.Drawing.Point(8, 104);
			this.radioUseValsDirectly.Name = "radioUseValsDirectly";
			this.radioUseValsDirectly.Size = new System.Drawing.Size(296, 24);
			this.radioUseValsDirectly.TabIndex = 19;
			this.radioUseValsDirectly.TabStop = true;
			this.radioUseValsDirectly.Text = "Landscape values directly represent Attractiveness.";
			// 
			// lblValRange
			// 
			this.lblValRange.Location = new System.Drawing.Point(8, 72);
			this.lblValRange.Name = "lblValRange";
			this.lblValRange.Size = new System.Drawing.Size(240, 17);
			this.lblValRange.TabIndex = 18;
			this.lblValRange.Text = "Value Range = undefined";
			this.lblValRange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cboLandscape
			// 
			this.cboLandscape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLandscape.Location = new System.Drawing.Point(120, 32);
			this.cboLandscape.Name = "cboLandscape";
			this.cboLandscape.Size = new System.Drawing.Size(184, 21);
			this.cboLandscape.TabIndex = 17;
			this.cboLandscape.SelectedIndexChanged += new System.EventHandler(this.cboLandscape_SelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 32);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(112, 17);
			this.label6.TabIndex = 16;
			this.label6.Text = "Data Landscape:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnCancel
			// 
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(192, 336);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 24);
			this.btnCancel.TabIndex = 23;
			this.btnCancel.Text = "Cancel";
			// 
			// cmdOK
			// 
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.cmdOK.Location = new System.Drawing.Point(256, 336);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 22;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// txtSourceMin
			// 
			this.txtSourceMin.Location = new System.Drawing.Point(152, 184);
			this.txtSourceMin.Name = "txtSourceMin";
			this.txtSourceMin.Size = new System.Drawing.Size(48, 21);
			this.txtSourceMin.TabIndex = 22;
			this.txtSourceMin.Text = "10";
			this.txtSourceMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtSourceMin.Validating += new System.ComponentModel.CancelEventHandler(this.txtSourceMin_Validating);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(56, 184);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(87, 16);
			this.label3.TabIndex = 21;
			this.label3.Text = "Landscape Min:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtSourceMax
			// 
			this.txtSourceMax.Location = new System.Drawing.Point(248, 184);
			this.txtSourceMax.Name = "txtSourceMax";
			this.txtSourceMax.Size = new System.Drawing.Size(48, 21);
			this.txtSourceMax.TabIndex = 24;
			this.txtSourceMax.Text = "10";
			this.txtSourceMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtSourceMax.Validating += new System.ComponentModel.CancelEventHandler(this.txtSourceMax_Validating);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(208, 184);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(32, 17);
			this.label2.TabIndex = 23;
			this.label2.Text = "Max:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtTargetMax
			// 
			this.txtTargetMax.Location = new System.Drawing.Point(248, 216);
			this.txtTargetMax.Name = "txtTargetMax";
			this.txtTargetMax.Size = new System.Drawing.Size(48, 21);
			this.txtTargetMax.TabIndex = 28;
			this.txtTargetMax.Text = "10";
			this.txtTargetMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtTargetMax.Validating += new System.ComponentModel.CancelEventHandler(this.txtTargetMax_Validating);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(208, 216);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(32, 17);
			this.label4.TabIndex = 27;
			this.label4.Text = "Max:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtTargetMin
			// 
			this.txtTargetMin.Location = new System.Drawing.Point(152, 216);
			this.txtTargetMin.Name = "txtTargetMin";
			this.txtTargetMin.Size = new System.Drawing.Size(48, 21);
			this.txtTargetMin.TabIndex = 26;
			this.txtTargetMin.Text = "10";
			this.txtTargetMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtTargetMin.Validating += new System.ComponentModel.CancelEventHandler(this.txtTargetMin_Validating);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(40, 216);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(104, 16);
			this.label5.TabIndex = 25;
			this.label5.Text = "Attractiveness Min:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnRangeDefaults
			// 
			this.btnRangeDefaults.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnRangeDefaults.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnRangeDefaults.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnRangeDefaults.Location = new System.Drawing.Point(248, 248);
			this.btnRangeDefaults.Name = "btnRangeDefaults";
			this.btnRangeDefaults.Size = new System.Drawing.Size(48, 24);
			this.btnRangeDefaults.TabIndex = 29;
			this.btnRangeDefaults.Text = "Defaults";
			this.btnRangeDefaults.Click += new System.EventHandler(this.btnRangeDefaults_Click);
			// 
			// frmDispersalRuleLandscapeDataAttract
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(330, 368);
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
			this.Name = "frmDispersalRuleLandscapeDataAttract";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Data Landscape Rule";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// Trim makes whitespace-only names count as empty.
			if (txtName.Text.Equals("") || txtName.Text.Trim().Equals(""))
			{
				MessageBox.Show(this, "You must select a name for this rule.");
				return;
			}
			if (cboLandscape.SelectedItem == null)
			{
				MessageBox.Show(this, "The project has no data landscape for this rule.");
				return;
			}

			m_Rule.SetName(txtName.Text.Trim());

			// The combo holds names, so the name is converted back to the project-wide landscape
			// index that the rule stores.
			m_Rule.SetLandscapeIndex(m_Project.GetLandscapeIndex(cboLandscape.SelectedItem.ToString()));
			m_Rule.SetUseValsDirectly(radioUseValsDirectly.Checked);
			// These conversions are not guarded here; the Validating handlers are what reject
			// non-numeric text as focus leaves each box.
			m_Rule.SetRangeTargetMin(Convert.ToSingle(txtTargetMin.Text));
			m_Rule.SetRangeTargetMax(Convert.ToSingle(txtTargetMax.Text));
			m_Rule.SetRangeSourceMin(Convert.ToSingle(txtSourceMin.Text));
			m_Rule.SetRangeSourceMax(Convert.ToSingle(txtSourceMax.Text));

			// Hiding rather than closing returns control to the caller with an OK result.
			DialogResult = DialogResult.OK;
			this.Hide();
		}

		/// <summary>
		/// Runs on every selection change, including the one the constructor triggers, and
		/// re-applies the rule's stored direct/indirect choice each time.
		/// </summary>
		private void cboLandscape_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			lblValRange.Text = "Value Range = " + ((SpatialEngine.LandscapeData)m_Project.GetLandscape(
				cboLandscape.SelectedItem.ToString())).GetMinVal().ToString() + " to " + ((SpatialEngine.LandscapeData)m_Project.GetLandscape(
				cboLandscape.SelectedItem.ToString())).GetMaxVal().ToString();
			radioUseValsDirectly.Enabled = ((SpatialEngine.LandscapeData)m_Project.GetLandscape(
				cboLandscape.SelectedItem.ToString())).GetMinVal() >= -1
				&& ((SpatialEngine.LandscapeData)m_Project.GetLandscape(cboLandscape.SelectedItem.ToString())).GetMaxVal() <= 1;
			if (m_Rule.GetUseValsDirectly() && radioUseValsDirectly.Enabled == true)
				radioUseValsDirectly.Checked = true;
			else
				radioIndirect.Checked = true;
		}

		/// <summary>
		/// Setting e.Cancel keeps focus in the box until it is valid. The check reads the other
		/// box's current text, so a non-numeric maximum also lands in the catch and gives the
		/// numeric message. Equal values fail: 5 and 5 is rejected.
		/// </summary>
		private void txtSourceMin_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				float min = Convert.ToSingle(txtSourceMin.Text);
				if (min >= Convert.ToSingle(txtSourceMax.Text))
				{
					MessageBox.Show(this, "The minimum value must be less than the maximum.");
					e.Cancel = true;
				}
			}
			catch
			{
				MessageBox.Show(this, "Please enter a numeric value.");
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Mirrors the minimum check: the maximum must be strictly greater than the minimum.
		/// </summary>
		private void txtSourceMax_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				float max = Convert.ToSingle(txtSourceMax.Text);
				if (max <= Convert.ToSingle(txtSourceMin.Text))
				{
					MessageBox.Show(this, "The maximum value must be greater than the minimum.");
					e.Cancel = true;
				}
			}
			catch
			{
				MessageBox.Show(this, "Please enter a numeric value.");
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Adds a floor of -1 on top of the ordering check, so -1.5 is rejected, as is -1 when the
		/// maximum is also -1.
		/// </summary>
		private void txtTargetMin_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				float min = Convert.ToSingle(txtTargetMin.Text);
				if (min < -1 || min >= Convert.ToSingle(txtTargetMax.Text))
				{
					MessageBox.Show(this, "The minimum allowable value for attractiveness is -1, and the value must be less than the maximum.");
					e.Cancel = true;
				}
			}
			catch
			{
				MessageBox.Show(this, "Please enter a numeric value.");
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Caps the attractiveness maximum at 1, so 1.2 is rejected, and it must still be strictly
		/// above the minimum.
		/// </summary>
		private void txtTargetMax_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				float max = Convert.ToSingle(txtTargetMax.Text);
				if (max > 1 || max <= Convert.ToSingle(txtTargetMin.Text))
				{
					MessageBox.Show(this, "The maximum attractiveness must be less than or equal to 1 and greater than the minimum.");
					e.Cancel = true;
				}
			}
			catch
			{
				MessageBox.Show(this, "Please enter a numeric value.");
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Copies the landscape's actual min and max into the source range and sets the full -1 to
		/// 1 attractiveness range. The boxes are set in code, so none of the Validating checks run
		/// for them.
		/// </summary>
		private void btnRangeDefaults_Click(object sender, System.EventArgs e)
		{
			if (cboLandscape.SelectedItem == null)
				return;
			txtSourceMin.Text = ((SpatialEngine.LandscapeData)m_Project.GetLandscape(cboLandscape.SelectedItem.ToString())).GetMinVal().ToString();
			txtSourceMax.Text = ((SpatialEngine.LandscapeData)m_Project.GetLandscape(cboLandscape.SelectedItem.ToString())).GetMaxVal().ToString();
			txtTargetMin.Text = "-1.0";
			txtTargetMax.Text = "1.0";
		}
	}
}
