/*
 * Builds a frmPopulation window in one of two ways, and the caller fetches it with GetPopulation
 * after an OK result. The seed path reads the name, count, seed method and area size straight from
 * the controls. The file path hands control to frmAddPopulationHistory and takes the population
 * that dialog produced. Validating handlers keep the numeric boxes whole and above 0 before OK can
 * read them. The Cancel button does not cause validation, so it can be pressed while a box holds
 * bad text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Spatial
{
	/// <summary>
	/// Adds a population, either seeded over an area of the given width and height or loaded
	/// from files through frmAddPopulationHistory. GetPopulation returns the population's window.
	/// </summary>
	public class frmAddPopulation : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RadioButton radioSeed;
		private System.Windows.Forms.GroupBox grpSeed;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtNumber;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cboSeedMethod;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtWidth;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtHeight;
		private System.Windows.Forms.RadioButton radioFiles;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		private SpatialEngine.SpatialProject m_Project;
		private string m_Folder;
		/// <summary>
		/// Stays null until OK succeeds, so after Cancel the caller gets null.
		/// </summary>
		private frmPopulation m_Population;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// defaultFolder is where the file dialog starts when the population comes from files.
		/// </summary>
		public frmAddPopulation(SpatialEngine.SpatialProject prj, string defaultFolder)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_Project = prj;
			m_Folder = defaultFolder;
			m_Population = null;
			// The proposed name counts the populations already in the project: with 2 present it
			// offers "Population 3".
			txtName.Text = "Population " + (m_Project.NumPopulations() + 1).ToString();
			// The combo lists the seed methods in the enum's order, so its index is the value.
			foreach(string method in Enum.GetNames(typeof(BioLib.SpatialSeedMethods.SpatialSeedMethodsEnum)))
				cboSeedMethod.Items.Add(method);
			// Starts on the first name in the enum, which maps to the enum's first value.
			cboSeedMethod.SelectedIndex = 0;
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
			this.radioSeed = new System.Windows.Forms.RadioButton();
			this.grpSeed = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.cboSeedMethod = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtWidth = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtHeight = new System.Windows.Forms.TextBox();
			this.radioFiles = new System.Windows.Forms.RadioButton();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.grpSeed.SuspendLayout();
			this.SuspendLayout();
			// 
			// radioSeed
			// 
			this.radioSeed.Checked = true;
			this.radioSeed.Location = new System.Drawing.Point(8, 8);
			this.radioSeed.Name = "radioSeed";
			this.radioSeed.Size = new System.Drawing.Size(304, 24);
			this.radioSeed.TabIndex = 0;
			this.radioSeed.TabStop = true;
			this.radioSeed.Text = "Seed a new population over an area";
			this.radioSeed.CheckedChanged += new System.EventHandler(this.radioSeed_CheckedChanged);
			// 
			// grpSeed
			// 
			this.grpSeed.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.txtHeight,
																				  this.label5,
																				  this.txtWidth,
																				  this.label4,
																				  this.cboSeedMethod,
																				  this.label3,
																				  this.txtNumber,
																				  this.label2,
																				  this.txtName,
																				  this.label1});
			this.grpSeed.Location = new System.Drawing.Point(24, 36);
			this.grpSeed.Name = "grpSeed";
			this.grpSeed.Size = new System.Drawing.Size(288, 152);
			this.grpSeed.TabIndex = 1;
			this.grpSeed.TabStop = false;
			this.grpSeed.Text = "Seeded population:";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(128, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(136, 20);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(144, 21);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 52);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(128, 17);
			this.label2.TabIndex = 2;
			this.label2.Text = "Number of individuals:";
			// 
			// txtNumber
			// 
			this.txtNumber.Location = new System.Drawing.Point(136, 48);
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new System.Drawing.Size(64, 21);
			this.txtNumber.TabIndex = 3;
			this.txtNumber.Text = "100";
			this.txtNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtNumber.Validating += new System.ComponentModel.CancelEventHandler(this.txtPositive_Validating);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 80);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(128, 17);
			this.label3.TabIndex = 4;
			this.label3.Text = "Seed method:";
			// 
			// cboSeedMethod
			// 
			this.cboSeedMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSeedMethod.Location = new System.Drawing.Point(136, 76);
			this.cboSeedMethod.Name = "cboSeedMethod";
			this.cboSeedMethod.Size = new System.Drawing.Size(144, 21);
			this.cboSeedMethod.TabIndex = 5;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 108);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(128, 17);
			this.label4.TabIndex = 6;
			this.label4.Text = "Width and height:";
			// 
			// txtWidth
			// 
			this.txtWidth.Location = new System.Drawing.Point(136, 104);
			this.txtWidth.Name = "txtWidth";
			this.txtWidth.Size = new System.Drawing.Size(64, 21);
			this.txtWidth.TabIndex = 7;
			this.txtWidth.Text = "100";
			this.txtWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtWidth.Validating += new System.ComponentModel.CancelEventHandler(this.txtPositive_Validating);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(204, 108);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(12, 17);
			this.label5.TabIndex = 8;
			this.label5.Text = "x";
			// 
			// txtHeight
			// 
			this.txtHeight.Location = new System.Drawing.Point(216, 104);
			this.txtHeight.Name = "txtHeight";
			this.txtHeight.Size = new System.Drawing.Size(64, 21);
			this.txtHeight.TabIndex = 9;
			this.txtHeight.Text = "100";
			this.txtHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtHeight.Validating += new System.ComponentModel.CancelEventHandler(this.txtPositive_Validating);
			// 
			// radioFiles
			// 
			this.radioFiles.Location = new System.Drawing.Point(8, 196);
			this.radioFiles.Name = "radioFiles";
			this.radioFiles.Size = new System.Drawing.Size(304, 32);
			this.radioFiles.TabIndex = 2;
			this.radioFiles.Text = "Load a population from text or XML files (the earlier files become its history)";
			// 
			// btnCancel
			// 
			this.btnCancel.CausesValidation = false;
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(192, 236);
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
			this.cmdOK.Location = new System.Drawing.Point(256, 236);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 3;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// frmAddPopulation
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(320, 268);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.cmdOK,
																		  this.radioFiles,
																		  this.grpSeed,
																		  this.radioSeed});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAddPopulation";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Population";
			this.grpSeed.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public frmPopulation GetPopulation()
		{
			return m_Population;
		}

		/// <summary>
		/// A single handler is enough, since checking either radio button unchecks the other; the
		/// seed fields are greyed out while files are chosen.
		/// </summary>
		private void radioSeed_CheckedChanged(object sender, System.EventArgs e)
		{
			grpSeed.Enabled = radioSeed.Checked;
		}

		/// <summary>
		/// The number of individuals, the width and the height must each be a whole number above 0.
		/// </summary>
		private void txtPositive_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Convert.ToInt32 throws on blank, non-numeric or out-of-range text, and the catch
				// treats that like a value of 0 or less. For example "0" and "-3" fail here, "abc"
				// fails through the catch, and "12" passes.
				if(Convert.ToInt32(((TextBox)sender).Text) <= 0)
				{
					MessageBox.Show(this, "Please enter a whole number greater than 0.");
					// Cancelling the validation keeps focus in the box until its value is
					// acceptable.
					e.Cancel = true;
				}
			}
			catch
			{
				MessageBox.Show(this, "Please enter a whole number greater than 0.");
				e.Cancel = true;
			}
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			if(radioFiles.Checked)
			{
				// The file list needs a folder that exists; a project opened on another machine
				// may name one that does not.
				string folder = Directory.Exists(m_Folder) ? m_Folder : Application.StartupPath;
				frmAddPopulationHistory frm = new frmAddPopulationHistory(m_Project, folder);
				bool loaded = frm.ShowDialog(this)==DialogResult.OK;
				if(loaded)
					m_Population = frm.GetPopulation();
				// The population was read before the history dialog is disposed, so it remains
				// usable afterwards.
				frm.Dispose();
				// Cancelling the file dialog leaves this one open for another choice.
				if(!loaded)
					return;
			}
			else
			{
				// A name made only of spaces counts as empty and keeps the dialog open.
				if(txtName.Text.Trim().Equals(""))
				{
					MessageBox.Show(this, "You must enter a name for this population.");
					return;
				}
				// The Validating handlers keep the three numbers whole and above 0.
				m_Population = new frmPopulation(m_Project, txtName.Text.Trim(), Convert.ToInt32(txtNumber.Text),
					(BioLib.SpatialSeedMethods.SpatialSeedMethodsEnum)cboSeedMethod.SelectedIndex,
					Convert.ToInt32(txtWidth.Text), Convert.ToInt32(txtHeight.Text));
			}
			DialogResult = DialogResult.OK;
			// Hidden rather than closed, so the caller can still read the population.
			this.Hide();
		}
	}
}
