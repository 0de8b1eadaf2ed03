/*
 * Edits a dispersal rule that reads a landscape, for dialogs that pass their own value limits,
 * messages, direct-use test and defaults. The constructor copies the rule into the boxes and lists
 * the project's landscapes of one type. It then selects the rule's landscape, which fires the
 * combo handler to show the value range and the direct or mapped choice. The source and target
 * ranges are checked as each box loses focus and again on OK. Only OK writes back into the rule
 * before hiding with DialogResult.OK; Cancel leaves the rule untouched.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Spatial
{
	/// <summary>
	/// The common dialog of the rules that read a landscape (SpatialEngine.DispersalRuleMapped): the
	/// landscape of the given type, its values used directly or mapped from a source range onto a
	/// target range. Each rule's form sets its texts, limits, direct-use condition and Defaults.
	/// </summary>
	public class frmDispersalRuleMapped : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		protected System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		protected System.Windows.Forms.Label label6;
		protected System.Windows.Forms.ComboBox cboLandscape;
		protected System.Windows.Forms.Label lblValRange;
		protected System.Windows.Forms.RadioButton radioUseValsDirectly;
		protected System.Windows.Forms.RadioButton radioIndirect;
		protected System.Windows.Forms.TextBox txtSourceMin;
		protected System.Windows.Forms.Label label3;
		protected System.Windows.Forms.TextBox txtSourceMax;
		private System.Windows.Forms.Label label2;
		protected System.Windows.Forms.TextBox txtTargetMax;
		private System.Windows.Forms.Label label4;
		protected System.Windows.Forms.TextBox txtTargetMin;
		protected System.Windows.Forms.Label label5;
		protected System.Windows.Forms.Label lblHint;
		private System.Windows.Forms.Button btnRangeDefaults;
		/// <summary>
		/// Edited in place, and only once every check in cmdOK_Click has passed.
		/// </summary>
		private SpatialEngine.DispersalRuleMapped m_Rule;
		private SpatialEngine.SpatialProject m_Project;
		private SpatialEngine.LandscapeTypes.LandscapeTypesEnum m_Type;
		/// <summary>
		/// Inclusive limits for the source and target boxes, handed to CheckRange on every check
		/// and fixed for the dialog's life.
		/// </summary>
		private float m_SourceLo, m_SourceHi, m_TargetLo, m_TargetHi;
		private string m_SourceMessage, m_TargetMessage;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Lists the project's landscapes of the given type and shows the rule. The source and
		/// target ranges must lie within lo..hi, else their message is shown.
		/// </summary>
		protected frmDispersalRuleMapped(SpatialEngine.SpatialProject prj, SpatialEngine.DispersalRuleMapped rule,
			SpatialEngine.LandscapeTypes.LandscapeTypesEnum type, float sourceLo, float sourceHi, string sourceMessage,
			float targetLo, float targetHi, string targetMessage)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_Rule = rule;
			m_Project = prj;
			m_Type = type;
			m_SourceLo = sourceLo;
			m_SourceHi = sourceHi;
			m_SourceMessage = sourceMessage;
			m_TargetLo = targetLo;
			m_TargetHi = targetHi;
			m_TargetMessage = targetMessage;

			// These values replace the designer's "0" and "1" before any landscape is selected.
			txtName.Text = m_Rule.GetName();
			txtSourceMin.Text = rule.GetRangeSourceMin().ToString();
			txtSourceMax.Text = rule.GetRangeSourceMax().ToString();
			txtTargetMin.Text = rule.GetRangeTargetMin().ToString();
			txtTargetMax.Text = rule.GetRangeTargetMax().ToString();

			// ---------------------- Landscapes Combo ---------------------------
			for (int i = 0; i < m_Project.NumLandscapes(); i++)
			{
				if (m_Project.GetLandscape(i).GetLandscapeType() == m_Type)
					cboLandscape.Items.Add(m_Project.GetLandscape(i).Name());
			}

			// With no landscape of the type, nothing is selected and the handler never runs, so
			// the label stays "undefined" and OK refuses the rule.
			if (cboLandscape.Items.Count == 0)
				return;

			// The rule stores the project-wide landscape index, but the combo lists only landscapes
			// of the type, so the item is found by the landscape's name (the first one when the
			// index names none of them). Setting it fires SelectedIndexChanged, which shows a data
			// landscape's value range and the direct/mapped choice.
			int sel = 0;
			// The bounds test keeps an unset or stale index, such as -1, away from GetLandscape.
			if (rule.GetLandscapeIndex() >= 0 && rule.GetLandscapeIndex() < m_Project.NumLandscapes())
				sel = Math.Max(0, cboLandscape.Items.IndexOf(m_Project.GetLandscape(rule.GetLandscapeIndex()).Name()));
			cboLandscape.SelectedIndex = sel;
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
			this.lblHint = new System.Windows.Forms.Label();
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
																				this.lblHint,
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
			this.groupBox1.Text = "Rule details:";
			// 
			// radioIndirect
			// 
			this.radioIndirect.Location = new System.Drawing.Point(8, 136);
			this.radioIndirect.Name = "radioIndirect";
			this.radioIndirect.Size = new System.Drawing.Size(296, 32);
			this.radioIndirect.TabIndex = 20;
			this.radioIndirect.Text = "Landscape values make up a range from which the rule's values are determined.";
			// 
			// radioUseValsDirectly
			// 
			this.radioUseValsDirectly.Checked = true;
			this.radioUseValsDirectly.Location = new System.Drawing.Point(8, 104);
			this.radioUseValsDirectly.Name = "radioUseValsDirectly";
			this.radioUseValsDirectly.Size = new System.Drawing.Size(296, 24);
			this.radioUseValsDirectly.TabIndex = 19;
			this.radioUseValsDirectly.TabStop = true;
			this.radioUseValsDirectly.Text = "Landscape values directly represent the rule's values.";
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
			this.txtSourceMin.Text = "0";
			this.txtSourceMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtSourceMin.Validating += new System.ComponentModel.CancelEventHandler(this.txtSource_Validating);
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
			this.txtSourceMax.Text = "1";
			this.txtSourceMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtSourceMax.Validating += new System.ComponentModel.CancelEventHandler(this.txtSource_Validating);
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
			this.txtTargetMax.Text = "1";
			this.txtTargetMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtTargetMax.Validating += new System.ComponentModel.CancelEventHandler(this.txtTarget_Validating);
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
			this.txtTargetMin.Text = "0";
			this.txtTargetMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtTargetMin.Validating += new System.ComponentModel.CancelEventHandler(this.txtTarget_Validating);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(40, 216);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(104, 16);
			this.label5.TabIndex = 25;
			this.label5.Text = "Target Min:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblHint
			// 
			this.lblHint.Location = new System.Drawing.Point(8, 248);
			this.lblHint.Name = "lblHint";
			this.lblHint.Size = new System.Drawing.Size(232, 28);
			this.lblHint.TabIndex = 30;
			this.lblHint.Text = "";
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
			// frmDispersalRuleMapped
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
			this.Name = "frmDispersalRuleMapped";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Mapped Rule";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		protected SpatialEngine.Landscape SelectedLandscape()
		{
			// Finds the landscape by the name shown in the combo, the same name the constructor
			// listed, so it needs an item to be selected.
			return m_Project.GetLandscape(cboLandscape.SelectedItem.ToString());
		}

		/// <summary>
		/// Whether the values of the selected data landscape may be used directly.
		/// </summary>
		protected virtual bool DirectUseAllowed(SpatialEngine.LandscapeData l)
		{
			// The base form allows direct use for every data landscape.
			return true;
		}

		/// <summary>
		/// Fills the range boxes with the rule's defaults.
		/// </summary>
		protected virtual void ShowDefaults()
		{
		}

		/// <summary>
		/// The message to show, or null when both texts are numbers with lo &lt;= min &lt; max &lt;= hi.
		/// </summary>
		private static string CheckRange(string minText, string maxText, float lo, float hi, string message)
		{
			float min, max;
			if (!float.TryParse(minText, out min) || !float.TryParse(maxText, out max))
				return "Please enter a numeric value.";
			// Both limits are inclusive and min must stay below max. With lo 0 and hi 10, "0" and
			// "10" pass, "5" and "5" fail, "-1" and "5" fail, and "x" gives the numeric message.
			if (min < lo || max > hi || min >= max)
				return message;
			return null;
		}

		private string CheckSource()
		{
			return CheckRange(txtSourceMin.Text, txtSourceMax.Text, m_SourceLo, m_SourceHi, m_SourceMessage);
		}

		private string CheckTarget()
		{
			return CheckRange(txtTargetMin.Text, txtTargetMax.Text, m_TargetLo, m_TargetHi, m_TargetMessage);
		}

		/// <summary>
		/// Shows the message, if any; true when there was one.
		/// </summary>
		private bool ShowError(string message)
		{
			if (message == null)
				return false;
			// Shown modally with this dialog as owner.
			MessageBox.Show(this, message);
			return true;
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// A name of only spaces counts as empty.
			if (txtName.Text.Trim().Equals(""))
			{
				MessageBox.Show(this, "You must select a name for this rule.");
				return;
			}
			// With a drop-down list that the constructor always selects when it has items, this is
			// null only when no landscape of the type exists.
			if (cboLandscape.SelectedItem == null)
			{
				MessageBox.Show(this, "The project has no " + m_Type.ToString().ToLower() + " landscape for this rule.");
				return;
			}
			// Checked again in case a box's validation was skipped.
			if (ShowError(CheckSource()) || ShowError(CheckTarget()))
				return;

			m_Rule.SetName(txtName.Text.Trim());
			// The combo text is turned back into the project-wide landscape index.
			m_Rule.SetLandscapeIndex(m_Project.GetLandscapeIndex(cboLandscape.SelectedItem.ToString()));
			// When direct use is disabled the handler has already checked radioIndirect, so false
			// is stored.
			m_Rule.SetUseValsDirectly(radioUseValsDirectly.Checked);
			// The texts already passed float.TryParse in CheckRange under the same culture, so
			// these conversions do not fail here.
			m_Rule.SetRangeTargetMin(Convert.ToSingle(txtTargetMin.Text));
			m_Rule.SetRangeTargetMax(Convert.ToSingle(txtTargetMax.Text));
			m_Rule.SetRangeSourceMin(Convert.ToSingle(txtSourceMin.Text));
			m_Rule.SetRangeSourceMax(Convert.ToSingle(txtSourceMax.Text));

			DialogResult = DialogResult.OK;
			// The dialog is hidden rather than closed, so the caller can still read DialogResult
			// from it.
			this.Hide();
		}

		/// <summary>
		/// For a data landscape: shows its value range and offers direct use only where
		/// DirectUseAllowed; a stored direct choice is shown only while the landscape permits it.
		/// Other landscapes keep the label and choice their form set.
		/// </summary>
		private void cboLandscape_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SpatialEngine.LandscapeData l = SelectedLandscape() as SpatialEngine.LandscapeData;
			if (l == null)
				return;
			// Reports the landscape's own extremes, which may differ from the source range in the
			// boxes.
			lblValRange.Text = "Value Range = " + l.GetMinVal().ToString() + " to " + l.GetMaxVal().ToString();
			radioUseValsDirectly.Enabled = DirectUseAllowed(l);
			// Tests the choice stored in the rule, not the radio's current state, so changing
			// landscape resets any unsaved choice to the rule's.
			if (m_Rule.GetUseValsDirectly() && radioUseValsDirectly.Enabled)
				radioUseValsDirectly.Checked = true;
			else
				radioIndirect.Checked = true;
		}

		private void txtSource_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling keeps focus in the box until the entry passes.
			e.Cancel = ShowError(CheckSource());
		}

		private void txtTarget_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Both target boxes check the pair together, so raising min above the old max is
			// refused until max is changed first.
			e.Cancel = ShowError(CheckTarget());
		}

		private void btnRangeDefaults_Click(object sender, System.EventArgs e)
		{
			// The form for each rule fills the boxes; the base form leaves them as they are.
			ShowDefaults();
		}
	}
}
