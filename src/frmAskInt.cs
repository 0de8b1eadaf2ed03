using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Spatial
{
	/// <summary>
	/// Asks for a whole number within a range; after OK the number is in AskInt.
	/// </summary>
	public class frmAskInt : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblPrompt;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.Label lblRange;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		private int m_Min;
		private int m_Max;
		private int m_Value;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmAskInt(string caption, string prompt, int min, int max, int defaultValue)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_Min = min;
			m_Max = max;
			m_Value = defaultValue;

			this.Text = caption;
			lblPrompt.Text = prompt;
			lblRange.Text = "(a whole number from " + min.ToString() + " to " + max.ToString() + ")";
			txtValue.Text = defaultValue.ToString();
		}

		/// <summary>
		/// The number entered; the default value until OK is pressed.
		/// </summary>
		public int AskInt
		{
			get { return m_Value; }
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
			this.lblPrompt = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.lblRange = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblPrompt
			// 
			this.lblPrompt.Location = new System.Drawing.Point(8, 8);
			this.lblPrompt.Name = "lblPrompt";
			this.lblPrompt.Size = new System.Drawing.Size(264, 32);
			this.lblPrompt.TabIndex = 0;
			this.lblPrompt.Text = "Enter a number:";
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(8, 48);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(56, 21);
			this.txtValue.TabIndex = 1;
			this.txtValue.Text = "0";
			this.txtValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtValue.Validating += new System.ComponentModel.CancelEventHandler(this.txtValue_Validating);
			// 
			// lblRange
			// 
			this.lblRange.Location = new System.Drawing.Point(72, 48);
			this.lblRange.Name = "lblRange";
			this.lblRange.Size = new System.Drawing.Size(200, 21);
			this.lblRange.TabIndex = 2;
			this.lblRange.Text = "(a whole number)";
			this.lblRange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnCancel
			// 
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(152, 80);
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
			this.cmdOK.Location = new System.Drawing.Point(216, 80);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 3;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// frmAskInt
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(280, 112);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																	this.btnCancel,
																	this.cmdOK,
																	this.lblRange,
																	this.txtValue,
																	this.lblPrompt});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAskInt";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "frmAskInt";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The message to show, or null when the text is a whole number from min to max.
		/// </summary>
		private string CheckValue()
		{
			int value;
			if (!int.TryParse(txtValue.Text.Trim(), out value) || value < m_Min || value > m_Max)
				return "Please enter a whole number from " + m_Min.ToString() + " to " + m_Max.ToString() + ".";
			return null;
		}

		private void txtValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			string message = CheckValue();
			if (message != null)
			{
				MessageBox.Show(this, message);
				// Cancelling keeps focus in this box until the entry passes.
				e.Cancel = true;
			}
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// Checked again in case the box's validation was skipped.
			string message = CheckValue();
			if (message != null)
			{
				MessageBox.Show(this, message);
				return;
			}

			m_Value = Convert.ToInt32(txtValue.Text.Trim());

			DialogResult = DialogResult.OK;
			// The dialog is hidden rather than closed, so the caller can still read DialogResult
			// and AskInt from it.
			this.Hide();
		}
	}
}
