/*
 * Modal dialog that records one landscape kind for its caller, who shows it and reads the choice
 * from GetLandscapeType after an OK result. The OK handler only sets the result and hides the
 * form, so the radio buttons are still readable once ShowDialog returns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SpatialEngine;

namespace Spatial
{
	/// <summary>
	/// Asks which kind of landscape to add: one made of pictures or one made of ASCII data grids.
	/// Point landscapes are listed but not offered, as the main window has no window for them.
	/// </summary>
	public class frmAddLandscape : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioPicture;
		private System.Windows.Forms.RadioButton radioData;
		private System.Windows.Forms.RadioButton radioPoint;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmAddLandscape()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			this.radioPicture = new System.Windows.Forms.RadioButton();
			this.radioData = new System.Windows.Forms.RadioButton();
			this.radioPoint = new System.Windows.Forms.RadioButton();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radioPoint,
																					this.radioData,
																					this.radioPicture});
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(256, 112);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Type of landscape:";
			// 
			// radioPicture
			// 
			this.radioPicture.Checked = true;
			this.radioPicture.Location = new System.Drawing.Point(8, 20);
			this.radioPicture.Name = "radioPicture";
			this.radioPicture.Size = new System.Drawing.Size(240, 24);
			this.radioPicture.TabIndex = 0;
			this.radioPicture.TabStop = true;
			this.radioPicture.Text = "Picture (image files)";
			// 
			// radioData
			// 
			this.radioData.Location = new System.Drawing.Point(8, 48);
			this.radioData.Name = "radioData";
			this.radioData.Size = new System.Drawing.Size(240, 24);
			this.radioData.TabIndex = 1;
			this.radioData.Text = "Data (ASCII grid files)";
			// 
			// radioPoint
			// 
			this.radioPoint.Enabled = false;
			this.radioPoint.Location = new System.Drawing.Point(8, 76);
			this.radioPoint.Name = "radioPoint";
			this.radioPoint.Size = new System.Drawing.Size(240, 24);
			this.radioPoint.TabIndex = 2;
			this.radioPoint.Text = "Point (not available yet)";
			// 
			// btnCancel
			// 
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(144, 128);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// cmdOK
			// 
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.cmdOK.Location = new System.Drawing.Point(208, 128);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 1;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// frmAddLandscape
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(272, 160);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.cmdOK,
																		  this.groupBox1});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAddLandscape";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Landscape";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Checks Data first, then Point, and otherwise answers Picture. Because the radio buttons
		/// share one group, at most one is checked, and Picture is also the fallback if none were.
		/// </summary>
		public LandscapeTypes.LandscapeTypesEnum GetLandscapeType()
		{
			if(radioData.Checked)
				return LandscapeTypes.LandscapeTypesEnum.Data;
			if(radioPoint.Checked)
				return LandscapeTypes.LandscapeTypesEnum.Point;
			return LandscapeTypes.LandscapeTypesEnum.Picture;
		}

		/// <summary>
		/// Cancel needs no handler: its DialogResult property, together with the form's
		/// CancelButton, closes the dialog with Cancel.
		/// </summary>
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			this.Hide();
		}
	}
}
