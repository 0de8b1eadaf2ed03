/*
 * Lets the user pick a folder, choose text or XML population files from it and arrange them in a
 * grid, then, on OK, build a population from the last file in the grid and add the other files to
 * it as history. The folder text box, browse button and validation all set the file list's Path.
 * The radio buttons switch the file pattern and turn the text-parsing inputs on or off. Callers
 * should read GetPopulation only after the dialog returns OK.
 */
namespace Spatial
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for frmAddPopulationHistory.
	/// </summary>
	public class frmAddPopulationHistory : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnFolderBrowse;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtFolder;
		private Microsoft.VisualBasic.Compatibility.VB6.FileListBox fileListBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.RadioButton radioText;
		private System.Windows.Forms.RadioButton radioXML;
		private C1.Win.C1FlexGrid.C1FlexGrid fgFiles;
		private System.Windows.Forms.TextBox txtDelimit;
		private System.Windows.Forms.TextBox txtNumLines;
		private System.Windows.Forms.Label lblHeader;
		private System.Windows.Forms.Label lblDelimit;
		private System.Windows.Forms.ProgressBar progressBar1;

		/// <summary>
		/// Assigned only in cmdOK_Click, so it is null until OK is pressed. After a failed history
		/// load it can still hold the base population.
		/// </summary>
		private frmPopulation m_Population; 
		private SpatialEngine.SpatialProject m_Project = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The default path feeds both the folder box and the file list. Setting the grid to one
		/// row keeps only row 0, the "Files To Load" header, so data rows always start at 1.
		/// </summary>
		public frmAddPopulationHistory(SpatialEngine.SpatialProject prj, string defaultPath)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_Project = prj;
			txtFolder.Text = defaultPath;
			fileListBox1.Path = defaultPath;


			//
			// Remove existing row(s).
			//
			fgFiles.Rows.Count = 1;	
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmAddPopulationHistory));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblDelimit = new System.Windows.Forms.Label();
			this.lblHeader = new System.Windows.Forms.Label();
			this.txtDelimit = new System.Windows.Forms.TextBox();
			this.txtNumLines = new System.Windows.Forms.TextBox();
			this.radioXML = new System.Windows.Forms.RadioButton();
			this.radioText = new System.Windows.Forms.RadioButton();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.fileListBox1 = new Microsoft.VisualBasic.Compatibility.VB6.FileListBox();
			this.fgFiles = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.btnFolderBrowse = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.txtFolder = new System.Windows.Forms.TextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fgFiles)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				    this.lblDelimit,
																				    this.lblHeader,
																				    this.txtDelimit,
																				    this.txtNumLines,
																				    this.radioXML,
																				    this.radioText,
																				    this.btnRemove,
																				    this.btnAdd,
																				    this.label1,
																				    this.fileListBox1,
																				    this.fgFiles,
																				    this.btnFolderBrowse,
																				    this.label4,
																				    this.txtFolder});
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(448, 320);
			this.groupBox1.TabIndex = 24;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Select the population files to load:";
			// 
			// lblDelimit
			// 
			this.lblDelimit.Location = new System.Drawing.Point(336, 288);
			this.lblDelimit.Name = "lblDelimit";
			this.lblDelimit.Size = new System.Drawing.Size(56, 16);
			this.lblDelimit.TabIndex = 37;
			this.lblDelimit.Text = "Delimiter";
			this.lblDelimit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblHeader
			// 
			this.lblHeader.Location = new System.Drawing.Point(224, 288);
			this.lblHeader.Name = "lblHeader";
			this.lblHeader.Size = new System.Drawing.Size(56, 16);
			this.lblHeader.TabIndex = 36;
			this.lblHeader.Text = "headers:";
			this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtDelimit
			// 
			this.txtDelimit.Location = new System.Drawing.Point(400, 288);
			this.txtDelimit.Name = "txtDelimit";
			this.txtDelimit.Size = new System.Drawing.Size(40, 21);
			this.txtDelimit.TabIndex = 35;
			this.txtDelimit.Text = ";";
			this.txtDelimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// txtNumLines
			// 
			this.txtNumLines.Location = new System.Drawing.Point(288, 288);
			this.txtNumLines.Name = "txtNumLines";
			this.txtNumLines.Size = new System.Drawing.Size(40, 21);
			this.txtNumLines.TabIndex = 34;
			this.txtNumLines.Text = "0";
			this.txtNumLines.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// radioXML
			// 
			this.radioXML.Location = new System.Drawing.Point(104, 288);
			this.radioXML.Name = "radioXML";
			this.radioXML.Size = new System.Drawing.Size(88, 16);
			this.radioXML.TabIndex = 33;
			this.radioXML.Text = "XML (*.xml)";
			this.radioXML.CheckedChanged += new System.EventHandler(this.radioXML_CheckedChanged);
			// 
			// radioText
			// 
			this.radioText.Checked = true;
			this.radioText.Location = new System.Drawing.Point(8, 288);
			this.radioText.Name = "radioText";
			this.radioText.Size = new System.Drawing.Size(80, 16);
			this.radioText.TabIndex = 32;
			this.radioText.TabStop = true;
			this.radioText.Text = "Text (*.txt)";
			this.radioText.CheckedChanged += new System.EventHandler(this.radioText_CheckedChanged);
			// 
			// btnRemove
			// 
			this.btnRemove.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnRemove.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnRemove.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnRemove.Location = new System.Drawing.Point(200, 136);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(28, 24);
			this.btnRemove.TabIndex = 31;
			this.btnRemove.Text = "<";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnAdd.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnAdd.Location = new System.Drawing.Point(200, 104);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(28, 24);
			this.btnAdd.TabIndex = 30;
			this.btnAdd.Text = ">";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(432, 32);
			this.label1.TabIndex = 29;
			this.label1.Text = "The files in the list at right wil be used to load the population.  Sort or reord" +
				"er the files in the list to identify the proper order for the time steps.";
			// 
			// fileListBox1
			// 
			this.fileListBox1.Location = new System.Drawing.Point(8, 104);
			this.fileListBox1.Name = "fileListBox1";
			this.fileListBox1.Pattern = "*.txt";
			this.fileListBox1.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.fileListBox1.Size = new System.Drawing.Size(184, 173);
			this.fileListBox1.TabIndex = 28;
			// 
			// fgFiles
			// 
			this.fgFiles.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.Rows;
			this.fgFiles.AllowEditing = false;
			this.fgFiles.BackColor = System.Drawing.SystemColors.Window;
			this.fgFiles.ColumnInfo = @"1,0,0,0,0,90,Columns:0{Caption:""Files To Load"";}	";
			this.fgFiles.ExtendLastCol = true;
			this.fgFiles.ForeColor = System.Drawing.SystemColors.WindowText;
			this.fgFiles.Location = new System.Drawing.Point(240, 104);
			this.fgFiles.Name = "fgFiles";
			this.fgFiles.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.fgFiles.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.fgFiles.Size = new System.Drawing.Size(200, 176);
			this.fgFiles.TabIndex = 27;
			// 
			// btnFolderBrowse
			// 
			this.btnFolderBrowse.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnFolderBrowse.Image = ((System.Drawing.Image)(resources.GetObject("btnFolderBrowse.Image")));
			this.btnFolderBrowse.Location = new System.Drawing.Point(408, 40);
			this.btnFolderBrowse.Name = "btnFolderBrowse";
			this.btnFolderBrowse.Size = new System.Drawing.Size(24, 24);
			this.btnFolderBrowse.TabIndex = 26;
			this.btnFolderBrowse.Click += new System.EventHandler(this.btnFolderBrowse_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(157, 14);
			this.label4.TabIndex = 25;
			this.label4.Text = "Folder where the data resides:";
			// 
			// txtFolder
			// 
			this.txtFolder.Location = new System.Drawing.Point(8, 40);
			this.txtFolder.Name = "txtFolder";
			this.txtFolder.Size = new System.Drawing.Size(392, 21);
			this.txtFolder.TabIndex = 24;
			this.txtFolder.Text = "C:\\...";
			this.txtFolder.Validating += new System.ComponentModel.CancelEventHandler(this.txtFolder_Validating);
			this.txtFolder.TextChanged += new System.EventHandler(this.txtFolder_TextChanged);
			// 
			// btnCancel
			// 
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(336, 336);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 24);
			this.btnCancel.TabIndex = 28;
			this.btnCancel.Text = "Cancel";
			// 
			// cmdOK
			// 
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.cmdOK.Location = new System.Drawing.Point(400, 336);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 27;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(8, 336);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(320, 24);
			this.progressBar1.TabIndex = 29;
			// 
			// frmAddPopulationHistory
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(464, 366);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.progressBar1,
																		  this.btnCancel,
																		  this.cmdOK,
																		  this.groupBox1});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "frmAddPopulationHistory";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "frmAddPopulationHistory";
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fgFiles)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns whatever cmdOK_Click last stored, or null if OK never got as far as creating a
		/// population.
		/// </summary>
		public frmPopulation GetPopulation()
		{
			return this.m_Population;
		}

		private void btnFolderBrowse_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			if(dlg.ShowDialog() == DialogResult.OK)
			{
				this.txtFolder.Text = dlg.SelectedPath;
				this.fileListBox1.Path = this.txtFolder.Text;
			}
			// Disposed whether or not the user confirmed a folder.
			dlg.Dispose();
		}

		/// <summary>
		/// CheckedChanged fires on both radio buttons when the choice changes, so each handler acts
		/// only when its own button becomes checked.
		/// </summary>
		private void radioText_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.radioText.Checked)
			{
				this.fileListBox1.Pattern = "*.txt";
				this.lblHeader.Enabled = true;
				this.lblDelimit.Enabled = true;
				this.txtDelimit.Enabled = true;
				this.txtNumLines.Enabled = true;
			}
		}

		private void radioXML_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.radioXML.Checked)
			{
				this.fileListBox1.Pattern = "*.xml";
				this.lblHeader.Enabled = false;
				this.lblDelimit.Enabled = false;
				this.txtDelimit.Enabled = false;
				this.txtNumLines.Enabled = false;
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			for (int i=0; i<this.fileListBox1.SelectedItems.Count; i++)
			{
				// Searches column 0 starting at row 1 so the header is never matched. A result
				// below 1 means the name is not yet listed, so adding the same file twice leaves
				// one row.
				if (this.fgFiles.FindRow(this.fileListBox1.SelectedItems[i].ToString(), 1, 0, false) < 1)
				{
					this.fgFiles.Rows.Add();
					this.fgFiles[this.fgFiles.Rows.Count-1, 0] = this.fileListBox1.SelectedItems[i].ToString();
				}
			}
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			// i advances only when nothing is removed, because a removal shifts the next row into
			// index i. With rows 1 and 2 selected, row 1 is removed, old row 2 becomes row 1, and
			// it is removed on the next pass.
			for (int i=1; i<this.fgFiles.Rows.Count; )
			{
				if (this.fgFiles.Rows[i].Selected)
					this.fgFiles.Rows.Remove(i);
				else
					i++;
			}
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			string firstFile;
			bool haspop;
			string[] filenames;
			int i, numLines;

			// A single row means the grid holds only the header.
			if (this.fgFiles.Rows.Count == 1)
			{
				MessageBox.Show(this, "You must select files in order to create the population.");
				return;
			}
			// The last grid row is loaded as the base population. The path is the folder text
			// joined with a backslash.
			firstFile = this.txtFolder.Text + @"\" + this.fgFiles[this.fgFiles.Rows.Count-1, 0].ToString();
			if (! System.IO.File.Exists(firstFile))
			{
				MessageBox.Show(this, "Cannot find the file " + firstFile);
				return;
			}
			// The number of header lines to skip in each text file must be a whole number.
			if (this.radioText.Checked && !int.TryParse(this.txtNumLines.Text, out numLines))
			{
				MessageBox.Show(this, "Please enter a whole number of header lines.");
				return;
			}
			// First load the last file in the list into a population.
			if (this.radioText.Checked)
				this.m_Population = new frmPopulation(this.m_Project, firstFile, Convert.ToInt32(txtNumLines.Text),this.txtDelimit.Text);
			else
				this.m_Population = new frmPopulation(this.m_Project, firstFile);
			// If the base file yields no initialized population, the history files are never read.
			if (!this.m_Population.GetPopulation().Initialized())
			{
				MessageBox.Show(this, "Cannot create a population from the specified files.");
				return;
			}
			// Next load the history population.
			haspop = false;
			// Rows 1 to Count-2 become history, leaving out the header and the last row. For
			// example, with 4 rows (header plus 3 files), rows 1 and 2 become history and row 3 is
			// the base. With a single file the array is empty.
			filenames = new string[this.fgFiles.Rows.Count-2];
			for (i=1; i<this.fgFiles.Rows.Count-1; i++)
				filenames[i-1] = this.txtFolder.Text + @"\" + this.fgFiles[i, 0].ToString();
			if (this.radioText.Checked)
				haspop = this.m_Population.GetPopulation().AddHistoryText(filenames, Convert.ToInt32(txtNumLines.Text), this.txtDelimit.Text, this.progressBar1);
			else
				haspop = this.m_Population.GetPopulation().AddHistoryXML(filenames, this.progressBar1);
			if (! haspop)
			{
				MessageBox.Show(this, "Cannot create a population from the specified files.");
				return;
			}

			// DialogResult is set before closing so the caller sees OK only after both loads
			// succeeded.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void txtFolder_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void txtFolder_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				this.fileListBox1.Path = this.txtFolder.Text;
			}
			catch
			{
				// An unusable folder cancels validation, which keeps focus in the folder box.
				e.Cancel = true;
			}
		}

	}
}
