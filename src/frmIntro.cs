/*
 * Collects what the caller needs to create or open a project; once OK hides the form, the caller
 * reads the results through the Get methods. Each change to the name, folder or file name, and
 * each tab switch, runs Fields_Changed, which recomputes from FieldsComplete whether OK is
 * enabled. The browse buttons only fill the text boxes, so their results go through the same
 * check.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Spatial
{
	/// <summary>
	/// The New/Open dialog. Tab 0 describes a new project (name, folder, notes), tab 1 names a
	/// saved project file. OK is offered only when the shown tab has what it needs.
	/// </summary>
	public class frmIntro : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabIntro;
		private System.Windows.Forms.TabPage tbpNew;
		private System.Windows.Forms.TabPage tbpOpen;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtFolder;
		private System.Windows.Forms.Button btnFolderBrowse;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtNotes;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtFileName;
		private System.Windows.Forms.Button btnFileBrowse;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// tabIndex is the page shown first: 0 for a new project, 1 to open one.
		/// </summary>
		public frmIntro(int tabIndex)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Starts in the user's documents folder, so with the default name a new project can
			// usually be created at once.
			txtFolder.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			tabIntro.SelectedIndex = tabIndex;
			// Sets the enabled state even when the tab and folder assignments above change
			// nothing.
			UpdateOK();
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
			this.tabIntro = new System.Windows.Forms.TabControl();
			this.tbpNew = new System.Windows.Forms.TabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtFolder = new System.Windows.Forms.TextBox();
			this.btnFolderBrowse = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.txtNotes = new System.Windows.Forms.TextBox();
			this.tbpOpen = new System.Windows.Forms.TabPage();
			this.label4 = new System.Windows.Forms.Label();
			this.txtFileName = new System.Windows.Forms.TextBox();
			this.btnFileBrowse = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.tabIntro.SuspendLayout();
			this.tbpNew.SuspendLayout();
			this.tbpOpen.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabIntro
			// 
			this.tabIntro.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.tbpNew,
																				   this.tbpOpen});
			this.tabIntro.Location = new System.Drawing.Point(8, 8);
			this.tabIntro.Name = "tabIntro";
			this.tabIntro.SelectedIndex = 0;
			this.tabIntro.Size = new System.Drawing.Size(352, 208);
			this.tabIntro.TabIndex = 0;
			this.tabIntro.SelectedIndexChanged += new System.EventHandler(this.Fields_Changed);
			// 
			// tbpNew
			// 
			this.tbpNew.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.txtNotes,
																				 this.label3,
																				 this.btnFolderBrowse,
																				 this.txtFolder,
																				 this.label2,
																				 this.txtName,
																				 this.label1});
			this.tbpNew.Location = new System.Drawing.Point(4, 22);
			this.tbpNew.Name = "tbpNew";
			this.tbpNew.Size = new System.Drawing.Size(344, 182);
			this.tbpNew.TabIndex = 0;
			this.tbpNew.Text = "New Project";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(72, 8);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(264, 21);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "New Project";
			this.txtName.TextChanged += new System.EventHandler(this.Fields_Changed);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 44);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 17);
			this.label2.TabIndex = 2;
			this.label2.Text = "Folder:";
			// 
			// txtFolder
			// 
			this.txtFolder.Location = new System.Drawing.Point(72, 40);
			this.txtFolder.Name = "txtFolder";
			this.txtFolder.Size = new System.Drawing.Size(208, 21);
			this.txtFolder.TabIndex = 3;
			this.txtFolder.Text = "";
			this.txtFolder.TextChanged += new System.EventHandler(this.Fields_Changed);
			// 
			// btnFolderBrowse
			// 
			this.btnFolderBrowse.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnFolderBrowse.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnFolderBrowse.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnFolderBrowse.Location = new System.Drawing.Point(284, 38);
			this.btnFolderBrowse.Name = "btnFolderBrowse";
			this.btnFolderBrowse.Size = new System.Drawing.Size(52, 24);
			this.btnFolderBrowse.TabIndex = 4;
			this.btnFolderBrowse.Text = "Browse";
			this.btnFolderBrowse.Click += new System.EventHandler(this.btnFolderBrowse_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 76);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 17);
			this.label3.TabIndex = 5;
			this.label3.Text = "Notes:";
			// 
			// txtNotes
			// 
			this.txtNotes.AcceptsReturn = true;
			this.txtNotes.Location = new System.Drawing.Point(72, 72);
			this.txtNotes.Multiline = true;
			this.txtNotes.Name = "txtNotes";
			this.txtNotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNotes.Size = new System.Drawing.Size(264, 100);
			this.txtNotes.TabIndex = 6;
			this.txtNotes.Text = "";
			// 
			// tbpOpen
			// 
			this.tbpOpen.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.btnFileBrowse,
																				  this.txtFileName,
																				  this.label4});
			this.tbpOpen.Location = new System.Drawing.Point(4, 22);
			this.tbpOpen.Name = "tbpOpen";
			this.tbpOpen.Size = new System.Drawing.Size(344, 182);
			this.tbpOpen.TabIndex = 1;
			this.tbpOpen.Text = "Open Project";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 12);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(56, 17);
			this.label4.TabIndex = 0;
			this.label4.Text = "File:";
			// 
			// txtFileName
			// 
			this.txtFileName.Location = new System.Drawing.Point(72, 8);
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.Size = new System.Drawing.Size(208, 21);
			this.txtFileName.TabIndex = 1;
			this.txtFileName.Text = "";
			this.txtFileName.TextChanged += new System.EventHandler(this.Fields_Changed);
			// 
			// btnFileBrowse
			// 
			this.btnFileBrowse.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnFileBrowse.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnFileBrowse.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnFileBrowse.Location = new System.Drawing.Point(284, 6);
			this.btnFileBrowse.Name = "btnFileBrowse";
			this.btnFileBrowse.Size = new System.Drawing.Size(52, 24);
			this.btnFileBrowse.TabIndex = 2;
			this.btnFileBrowse.Text = "Browse";
			this.btnFileBrowse.Click += new System.EventHandler(this.btnFileBrowse_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(240, 224);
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
			this.cmdOK.Location = new System.Drawing.Point(304, 224);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 1;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// frmIntro
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(368, 256);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.cmdOK,
																		  this.tabIntro});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmIntro";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Spatial Analysis - New or Open Project";
			this.tabIntro.ResumeLayout(false);
			this.tbpNew.ResumeLayout(false);
			this.tbpOpen.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public int GetTab()
		{
			return tabIntro.SelectedIndex;
		}

		/// <summary>
		/// Name, folder and file name come back trimmed; notes keep their text exactly, line breaks
		/// included.
		/// </summary>
		public string GetName()
		{
			return txtName.Text.Trim();
		}

		public string GetFolder()
		{
			return txtFolder.Text.Trim();
		}

		public string GetNotes()
		{
			return txtNotes.Text;
		}

		public string GetFileName()
		{
			return txtFileName.Text.Trim();
		}

		/// <summary>
		/// A new project needs a name and a folder that exists; opening needs a file that exists.
		/// </summary>
		private bool FieldsComplete()
		{
			// Example: a name of "  " trims to empty, so OK stays disabled whatever the folder.
			if(GetTab()==0)
				return GetName().Length > 0 && Directory.Exists(GetFolder());
			// Any tab other than 0 is treated as the open tab; an empty path or a folder path
			// makes File.Exists false.
			return File.Exists(GetFileName());
		}

		/// <summary>
		/// The OK link is enabled only while the shown tab is complete, so no message is needed.
		/// </summary>
		private void UpdateOK()
		{
			cmdOK.Enabled = FieldsComplete();
		}

		private void Fields_Changed(object sender, System.EventArgs e)
		{
			UpdateOK();
		}

		private void btnFolderBrowse_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			// The browser starts at the typed folder only if that folder exists.
			if(Directory.Exists(GetFolder()))
				dlg.SelectedPath = GetFolder();
			// A chosen folder replaces the text, whose TextChanged event re-runs the OK check.
			if(dlg.ShowDialog(this)==DialogResult.OK)
				txtFolder.Text = dlg.SelectedPath;
			// The dialog is disposed whether or not a folder was chosen.
			dlg.Dispose();
		}

		private void btnFileBrowse_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.DefaultExt = ".spj";
			dlg.Filter = "Spatial Project Files (*.spj)|*.spj";
			// Starts in the named file's folder, else in the home folder (Mono's default may not exist).
			string folder = txtFileName.Text.Trim().Length > 0 ? Path.GetDirectoryName(Path.GetFullPath(txtFileName.Text.Trim())) : "";
			dlg.InitialDirectory = Directory.Exists(folder) ? folder : Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
			// A chosen file replaces the text, which re-runs the OK check.
			if(dlg.ShowDialog(this)==DialogResult.OK)
				txtFileName.Text = dlg.FileName;
			dlg.Dispose();
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// The link is disabled while fields are missing; this check keeps a stale click out.
			if(!FieldsComplete())
				return;
			// Set before hiding so the caller sees OK; Cancel gets its result from the button's
			// DialogResult.
			DialogResult = DialogResult.OK;
			// Hidden rather than closed, so the caller can still read the fields.
			this.Hide();
		}
	}
}
