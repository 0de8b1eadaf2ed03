using System;
using System.Drawing;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Spatial
{
	/// <summary>
	/// Builds one criterion, "variable operator value" (for example "Age >= 2"), from the
	/// population's variables. OK accepts it only when IndividualCriteriaList parses it against the
	/// population.
	/// </summary>
	public class frmCriteria : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cboVariable;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cboOperator;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		private SpatialEngine.SPopulation m_Population;
		private string m_Criteria;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The variable combo lists Name, X and Y, then the population's additional variables. A
		/// simple criterion passed in ("X &lt; 5") is split into the three controls; anything else,
		/// such as criteria joined with AND or OR, leaves the first variable, "=" and an empty value.
		/// </summary>
		public frmCriteria(SpatialEngine.SPopulation pop, string criteria)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_Population = pop;
			m_Criteria = criteria;

			cboVariable.Items.Add("Name");
			cboVariable.Items.Add("X");
			cboVariable.Items.Add("Y");
			for (int i = 0; i < pop.NumAdditionalVars(); i++)
				cboVariable.Items.Add(pop.GetAdditionalVarName(i));
			cboVariable.SelectedIndex = 0;
			cboOperator.SelectedIndex = 0;

			if (criteria == null || Regex.IsMatch(criteria, @"\s(AND|OR)\s", RegexOptions.IgnoreCase)
				|| new BioLib.IndividualCriteriaList().BuildCriteria(pop, new string[] { criteria }) >= 0)
				return;
			// The criterion parses, so it has a variable name before its first operator character
			// and an operator starting there. Two-character operators are tried first, as the
			// parser does.
			int at = criteria.IndexOfAny(new char[] { '<', '>', '=', '!' });
			string op = "=";
			foreach (string candidate in new string[] { "<=", ">=", "!=", "=", "<", ">" })
			{
				if (string.CompareOrdinal(criteria, at, candidate, 0, candidate.Length) == 0)
				{
					op = candidate;
					break;
				}
			}
			// FindStringExact ignores case, as the parser does for Name, X and Y.
			int var = cboVariable.FindStringExact(criteria.Substring(0, at).Trim());
			if (var >= 0)
				cboVariable.SelectedIndex = var;
			cboOperator.SelectedIndex = cboOperator.Items.IndexOf(op);
			txtValue.Text = criteria.Substring(at + op.Length).Trim();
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
			this.cboVariable = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cboOperator = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "Variable:";
			// 
			// cboVariable
			// 
			this.cboVariable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboVariable.Location = new System.Drawing.Point(8, 28);
			this.cboVariable.Name = "cboVariable";
			this.cboVariable.Size = new System.Drawing.Size(136, 21);
			this.cboVariable.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(152, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 17);
			this.label2.TabIndex = 2;
			this.label2.Text = "Operator:";
			// 
			// cboOperator
			// 
			this.cboOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboOperator.Items.AddRange(new object[] {
															"=",
															"!=",
															"<",
															"<=",
															">",
															">="});
			this.cboOperator.Location = new System.Drawing.Point(152, 28);
			this.cboOperator.Name = "cboOperator";
			this.cboOperator.Size = new System.Drawing.Size(56, 21);
			this.cboOperator.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(216, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(120, 17);
			this.label3.TabIndex = 4;
			this.label3.Text = "Value:";
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(216, 28);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(120, 21);
			this.txtValue.TabIndex = 5;
			this.txtValue.Text = "";
			// 
			// btnCancel
			// 
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(216, 64);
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
			this.cmdOK.Location = new System.Drawing.Point(280, 64);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 6;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// frmCriteria
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(346, 96);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																	this.btnCancel,
																	this.cmdOK,
																	this.txtValue,
																	this.label3,
																	this.cboOperator,
																	this.label2,
																	this.cboVariable,
																	this.label1});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCriteria";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Criteria";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>The criterion accepted with OK; before that, the text passed in.</summary>
		public string GetCriteria()
		{
			return m_Criteria;
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			string criteria = cboVariable.Text + " " + cboOperator.Text + " " + txtValue.Text.Trim();
			// BuildCriteria returns -1 when the text parses; otherwise the value does not fit the
			// variable's type (for example letters for X) or is empty.
			if (new BioLib.IndividualCriteriaList().BuildCriteria(m_Population, new string[] { criteria }) >= 0)
			{
				MessageBox.Show(this, "The value does not suit the variable " + cboVariable.Text + ".");
				return;
			}

			m_Criteria = criteria;
			DialogResult = DialogResult.OK;
			// Hidden rather than closed, so the caller can still read the criterion.
			this.Hide();
		}
	}
}
