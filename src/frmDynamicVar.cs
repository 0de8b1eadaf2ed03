using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BioLib;

namespace Spatial
{
	/// <summary>
	/// Makes an additional variable of a population dynamic: a set amount is added to every
	/// individual's value on each simulated time step (an age, for example). An amount of 0 means
	/// the variable is not dynamic. Only Integer and Decimal variables can be dynamic.
	/// </summary>
	public class frmDynamicVar : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cboVar;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtAmount;
		private System.Windows.Forms.Label lblNote;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		private SpatialEngine.SPopulation m_Population;
		/// <summary>
		/// The type names in the order of DataTypesEnum, as the add-variable dialog shows them.
		/// </summary>
		private static readonly string[] m_TypeNames = { "True/False", "Integer", "Decimal", "Text" };
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// addlVarIndex is the variable selected first.
		/// </summary>
		public frmDynamicVar(SpatialEngine.SpatialProject prj, SpatialEngine.SPopulation pop, int addlVarIndex)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_Population = pop;
			for(int i=0; i<m_Population.NumAdditionalVars(); i++)
				cboVar.Items.Add(m_Population.GetAdditionalVarName(i));
			if(cboVar.Items.Count==0)
			{
				cboVar.Enabled = false;
				txtAmount.Enabled = false;
				cmdOK.Enabled = false;
				lblNote.Text = "This population has no additional variables. Add one in the population window first.";
				return;
			}
			// Setting the index fires SelectedIndexChanged, which shows the variable.
			cboVar.SelectedIndex = addlVarIndex;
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
			this.cboVar = new System.Windows.Forms.ComboBox();
			this.lblType = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtAmount = new System.Windows.Forms.TextBox();
			this.lblNote = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(152, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "Variable:";
			// 
			// cboVar
			// 
			this.cboVar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboVar.Location = new System.Drawing.Point(160, 8);
			this.cboVar.Name = "cboVar";
			this.cboVar.Size = new System.Drawing.Size(152, 21);
			this.cboVar.TabIndex = 1;
			this.cboVar.SelectedIndexChanged += new System.EventHandler(this.cboVar_SelectedIndexChanged);
			// 
			// lblType
			// 
			this.lblType.Location = new System.Drawing.Point(160, 36);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(152, 17);
			this.lblType.TabIndex = 2;
			this.lblType.Text = "Type:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 64);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(152, 17);
			this.label2.TabIndex = 3;
			this.label2.Text = "Amount added per time step:";
			// 
			// txtAmount
			// 
			this.txtAmount.Location = new System.Drawing.Point(160, 60);
			this.txtAmount.Name = "txtAmount";
			this.txtAmount.Size = new System.Drawing.Size(64, 21);
			this.txtAmount.TabIndex = 4;
			this.txtAmount.Text = "0";
			this.txtAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtAmount.Validating += new System.ComponentModel.CancelEventHandler(this.txtAmount_Validating);
			// 
			// lblNote
			// 
			this.lblNote.Location = new System.Drawing.Point(8, 92);
			this.lblNote.Name = "lblNote";
			this.lblNote.Size = new System.Drawing.Size(304, 44);
			this.lblNote.TabIndex = 5;
			this.lblNote.Text = "";
			// 
			// btnCancel
			// 
			this.btnCancel.CausesValidation = false;
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(192, 144);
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
			this.cmdOK.Location = new System.Drawing.Point(256, 144);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 6;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// frmDynamicVar
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(320, 176);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.cmdOK,
																		  this.lblNote,
																		  this.txtAmount,
																		  this.label2,
																		  this.lblType,
																		  this.cboVar,
																		  this.label1});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDynamicVar";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Dynamic Variable";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Only Integer and Decimal values can grow by an amount.
		/// </summary>
		private bool IsNumeric(int varIndex)
		{
			DataTypes.DataTypesEnum type = m_Population.GetAdditionalVarType(varIndex);
			return type==DataTypes.DataTypesEnum.INTEGER || type==DataTypes.DataTypesEnum.DECIMAL;
		}

		private void cboVar_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int index = cboVar.SelectedIndex;
			lblType.Text = "Type: " + m_TypeNames[(int)m_Population.GetAdditionalVarType(index)];
			txtAmount.Text = m_Population.GetAdditionalVarDynamicAmount(index).ToString();
			txtAmount.Enabled = IsNumeric(index);
			cmdOK.Enabled = IsNumeric(index);
			if(IsNumeric(index))
				lblNote.Text = "The amount is added to every individual's value on each simulated time step. An amount of 0 means the variable is not dynamic.";
			else
				lblNote.Text = "A text or true/false variable cannot be made dynamic.";
		}

		/// <summary>
		/// The amount must be a number, and a whole number for an Integer variable.
		/// </summary>
		private void txtAmount_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				double amount = Convert.ToDouble(txtAmount.Text);
				if(m_Population.GetAdditionalVarType(cboVar.SelectedIndex)==DataTypes.DataTypesEnum.INTEGER && amount!=Math.Floor(amount))
				{
					MessageBox.Show(this, "An integer variable can only change by a whole number.");
					e.Cancel = true;
				}
			}
			catch
			{
				MessageBox.Show(this, "Please enter a numeric value.");
				e.Cancel = true;
			}
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// The link is disabled for a text or true/false variable; this keeps a stale click out.
			if(cboVar.SelectedIndex<0 || !IsNumeric(cboVar.SelectedIndex))
				return;
			m_Population.SetAdditionalVarDynamicAmount(cboVar.SelectedIndex, Convert.ToDouble(txtAmount.Text));
			DialogResult = DialogResult.OK;
			this.Hide();
		}
	}
}
