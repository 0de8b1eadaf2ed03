using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Spatial
{
	/// <summary>
	/// Makes a new dispersal rule: the user picks its type, then fills it in with that type's
	/// dialog. After OK, GetRules returns the rule made.
	/// </summary>
	public class frmAddRule : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioDataAttract;
		private System.Windows.Forms.RadioButton radioDataPerm;
		private System.Windows.Forms.RadioButton radioDataRate;
		private System.Windows.Forms.RadioButton radioLandscape;
		private System.Windows.Forms.RadioButton radioPopulation;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		private SpatialEngine.SpatialProject m_Project;
		private int m_PopIndex;
		private SpatialEngine.DispersalRule[] m_Rules;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// popIndex is the population the rule is for, or -1 when it is for all populations.
		/// </summary>
		public frmAddRule(SpatialEngine.SpatialProject prj, int popIndex)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_Project = prj;
			m_PopIndex = popIndex;
			m_Rules = new SpatialEngine.DispersalRule[0];

			// A type is offered only when the project has something for it to refer to.
			bool data = false;
			bool picture = false;
			for (int i = 0; i < m_Project.NumLandscapes(); i++)
			{
				if (m_Project.GetLandscape(i).GetLandscapeType() == SpatialEngine.LandscapeTypes.LandscapeTypesEnum.Data)
					data = true;
				else if (m_Project.GetLandscape(i).GetLandscapeType() == SpatialEngine.LandscapeTypes.LandscapeTypesEnum.Picture)
					picture = true;
			}
			radioDataAttract.Enabled = data;
			radioDataPerm.Enabled = data;
			radioDataRate.Enabled = data;
			radioLandscape.Enabled = picture;
			// The rule's own population is not offered, so a rule for one population needs a
			// second one.
			radioPopulation.Enabled = m_Project.NumPopulations() > (popIndex >= 0 ? 1 : 0);

			// The first type offered is checked; with none, only Cancel is left.
			RadioButton[] radios = new RadioButton[] { radioDataAttract, radioDataPerm, radioDataRate, radioLandscape, radioPopulation };
			cmdOK.Enabled = false;
			for (int i = 0; i < radios.Length && !cmdOK.Enabled; i++)
			{
				if (radios[i].Enabled)
				{
					radios[i].Checked = true;
					cmdOK.Enabled = true;
				}
			}
		}

		/// <summary>
		/// The rules made (one), or an empty array before OK.
		/// </summary>
		public SpatialEngine.DispersalRule[] GetRules()
		{
			return m_Rules;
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioPopulation = new System.Windows.Forms.RadioButton();
			this.radioLandscape = new System.Windows.Forms.RadioButton();
			this.radioDataRate = new System.Windows.Forms.RadioButton();
			this.radioDataPerm = new System.Windows.Forms.RadioButton();
			this.radioDataAttract = new System.Windows.Forms.RadioButton();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.radioPopulation,
																				this.radioLandscape,
																				this.radioDataRate,
																				this.radioDataPerm,
																				this.radioDataAttract});
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(312, 192);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Type of rule:";
			// 
			// radioPopulation
			// 
			this.radioPopulation.Location = new System.Drawing.Point(8, 152);
			this.radioPopulation.Name = "radioPopulation";
			this.radioPopulation.Size = new System.Drawing.Size(296, 32);
			this.radioPopulation.TabIndex = 5;
			this.radioPopulation.Text = "Population: attraction to or repulsion from another population.";
			// 
			// radioLandscape
			// 
			this.radioLandscape.Location = new System.Drawing.Point(8, 120);
			this.radioLandscape.Name = "radioLandscape";
			this.radioLandscape.Size = new System.Drawing.Size(296, 32);
			this.radioLandscape.TabIndex = 4;
			this.radioLandscape.Text = "Picture landscape: brightness gives the attractiveness of each destination.";
			// 
			// radioDataRate
			// 
			this.radioDataRate.Location = new System.Drawing.Point(8, 88);
			this.radioDataRate.Name = "radioDataRate";
			this.radioDataRate.Size = new System.Drawing.Size(296, 32);
			this.radioDataRate.TabIndex = 3;
			this.radioDataRate.Text = "Data landscape: values give a rate that scales the distances moved.";
			// 
			// radioDataPerm
			// 
			this.radioDataPerm.Location = new System.Drawing.Point(8, 56);
			this.radioDataPerm.Name = "radioDataPerm";
			this.radioDataPerm.Size = new System.Drawing.Size(296, 32);
			this.radioDataPerm.TabIndex = 2;
			this.radioDataPerm.Text = "Data landscape: values give the permeability of the cells crossed.";
			// 
			// radioDataAttract
			// 
			this.radioDataAttract.Checked = true;
			this.radioDataAttract.Location = new System.Drawing.Point(8, 24);
			this.radioDataAttract.Name = "radioDataAttract";
			this.radioDataAttract.Size = new System.Drawing.Size(296, 32);
			this.radioDataAttract.TabIndex = 1;
			this.radioDataAttract.TabStop = true;
			this.radioDataAttract.Text = "Data landscape: values give the attractiveness of each destination.";
			// 
			// btnCancel
			// 
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(200, 208);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 24);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			// 
			// cmdOK
			// 
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.cmdOK.Location = new System.Drawing.Point(264, 208);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 6;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// frmAddRule
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(330, 240);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																	this.btnCancel,
																	this.cmdOK,
																	this.groupBox1});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAddRule";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Rule";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A new rule of the checked type.
		/// </summary>
		private SpatialEngine.DispersalRule NewRule()
		{
			if (radioDataPerm.Checked)
				return new SpatialEngine.DispersalRuleLandscapeDataPerm(m_Project);
			if (radioDataRate.Checked)
				return new SpatialEngine.DispersalRuleLandscapeDataRate(m_Project);
			if (radioLandscape.Checked)
				return new SpatialEngine.DispersalRuleLandscape(m_Project);
			if (radioPopulation.Checked)
				return new SpatialEngine.DispersalRulePopulationAttraction(m_Project);
			return new SpatialEngine.DispersalRuleLandscapeDataAttract(m_Project);
		}

		/// <summary>
		/// The rule's own dialog: each rule type has its own. The rule list window uses it too.
		/// </summary>
		internal static Form GetRuleForm(SpatialEngine.SpatialProject prj, SpatialEngine.DispersalRule rule, int popIndex)
		{
			switch (rule.GetDispersalRuleType())
			{
				case SpatialEngine.DispersalRuleTypes.DispersalRuleTypesEnum.Landscape:
					return new frmDispersalRuleLandscape(prj, (SpatialEngine.DispersalRuleLandscape)rule);
				case SpatialEngine.DispersalRuleTypes.DispersalRuleTypesEnum.Population:
					return new frmDispersalRulePopulationAttraction(prj, (SpatialEngine.DispersalRulePopulationAttraction)rule, popIndex);
				case SpatialEngine.DispersalRuleTypes.DispersalRuleTypesEnum.LandscapeData_Perm:
					return new frmDispersalRuleLandscapeDataPerm(prj, (SpatialEngine.DispersalRuleLandscapeDataPerm)rule);
				case SpatialEngine.DispersalRuleTypes.DispersalRuleTypesEnum.LandscapeData_Rate:
					return new frmDispersalRuleLandscapeDataRate(prj, (SpatialEngine.DispersalRuleLandscapeDataRate)rule);
				default:
					return new frmDispersalRuleLandscapeDataAttract(prj, (SpatialEngine.DispersalRuleLandscapeDataAttract)rule);
			}
		}

		/// <summary>
		/// Opens the rule's own dialog on it; true when that dialog ended with OK.
		/// </summary>
		private bool EditRule(SpatialEngine.DispersalRule rule)
		{
			Form f = GetRuleForm(m_Project, rule, m_PopIndex);
			bool ok = (f.ShowDialog(this) == DialogResult.OK);
			f.Dispose();
			return ok;
		}

		/// <summary>
		/// Keeps the rule filled in by its dialog as the result and ends this dialog with OK.
		/// </summary>
		private void Accept(SpatialEngine.DispersalRule rule)
		{
			m_Rules = new SpatialEngine.DispersalRule[] { rule };
			DialogResult = DialogResult.OK;
			// The dialog is hidden rather than closed, so the caller can still read DialogResult
			// and the rules from it.
			this.Hide();
		}

		/// <summary>
		/// When the rule's dialog is cancelled this one stays open, so another type can be
		/// picked.
		/// </summary>
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			SpatialEngine.DispersalRule rule = NewRule();
			if (EditRule(rule))
				Accept(rule);
		}
	}
}
