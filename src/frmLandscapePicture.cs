/*
 * Edits a picture landscape in an MDI child form, holding the engine object in m_Landscape and
 * mirroring its subscapes in three views: thumbnails in imageList1 shown by lvSubs, a full-size
 * preview in picMain, and a two-row transitions grid. Thumbnail i, list item i and subscape i stay
 * aligned by position, so every add or delete updates all three together. Add and delete notify
 * the main form through SetLandscapePicture(m_Index) and then rebuild the grid. Grid edits are
 * checked for an integer value and written back to the engine one subscape at a time.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

using SpatialEngine;

#endregion

namespace Spatial
{
	/// <summary>
	/// Editor for a landscape made up of picture subscapes.
	/// </summary>
	public class frmLandscapePicture : frmLandscape
	{
		#region Controls and Variables

        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.GroupBox grpSubs;
		protected System.Windows.Forms.ListView lvSubs;
		protected System.Windows.Forms.PictureBox picMain;
        private System.Windows.Forms.Button btnSubscapeDel;
        private System.Windows.Forms.Button btnSubscapeAdd;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.GroupBox grpTransitions;
        /// <summary>
        /// Row 0 holds 1-based subscape numbers and row 1 holds each subscape's transition point;
        /// column 0 holds the row labels.
        /// </summary>
        private C1.Win.C1FlexGrid.C1FlexGrid fgTransitions;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		#endregion
		
		#region Constructors and Destructors

        /// <summary>
        /// Normal constructor
        /// </summary>
        /// <param name="lnd">A landscape picture</param>
        public frmLandscapePicture(LandscapePicture lnd)
        {
            InitializeComponent();

            m_Landscape = lnd;

            // On failure the form disposes itself inside the constructor, so the caller gets back
            // an already disposed form.
            if (!m_Landscape.Initialized())
            {
                MessageBox.Show(this, "The landscape could not be created.");
                Dispose();
            }
            else
                LoadLandscape();
        }

        /// <summary>
        /// Second normal constructor
        /// </summary>
        public frmLandscapePicture()
        {
            InitializeComponent();

            // A blank landscape takes its name from whatever txtName holds once the designer code
            // has run.
            m_Landscape = new SpatialEngine.LandscapePicture();
            m_Landscape.SetName(txtName.Text);
        }

        /// <summary>
        /// Third normal constructor
        /// </summary>
		/// <param name="fileLocation">The landscape file to load</param>
		public frmLandscapePicture(string fileLocation)
		{
			InitializeComponent();

			m_Landscape = new SpatialEngine.LandscapePicture(fileLocation);

			if (!m_Landscape.Initialized())
			{
				MessageBox.Show(this, "The landscape could not be created.");
				Dispose();
			}
			else
				LoadLandscape();
		}

        /// <summary>
        /// Fourth normal constructor
        /// </summary>
		/// <param name="Nav">Navigator for Landscape elements</param>
		/// <param name="doc">The XmlDocument to create elements with</param>
		/// <param name="fileLocation">The landscape file location</param>
		public frmLandscapePicture(XPathNavigator Nav, XmlDocument doc, string fileLocation)
		{
			InitializeComponent();

			m_Landscape = new SpatialEngine.LandscapePicture(Nav, doc, fileLocation);

			if (!m_Landscape.Initialized())
			{
				MessageBox.Show(this, "The landscape could not be created.");
				Dispose();
			}
			else
                LoadLandscape();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
        }

		#endregion

		#region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnExport = new System.Windows.Forms.Button();
            this.grpSubs = new System.Windows.Forms.GroupBox();
            this.lvSubs = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.picMain = new System.Windows.Forms.PictureBox();
            this.btnSubscapeDel = new System.Windows.Forms.Button();
            this.btnSubscapeAdd = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.grpTransitions = new System.Windows.Forms.GroupBox();
            this.fgTransitions = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.grpSubs.SuspendLayout();
            this.grpTransitions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgTransitions)).BeginInit();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.Name = "txtName";
            // 
            // btnExport
            // 
            this.btnExport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnExport.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnExport.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnExport.Location = new System.Drawing.Point(8, 384);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(56, 24);
            this.btnExport.TabIndex = 37;
            this.btnExport.Text = "Export";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // grpSubs
            // 
            this.grpSubs.Controls.Add(this.lvSubs);
            this.grpSubs.Controls.Add(this.picMain);
            this.grpSubs.Controls.Add(this.btnSubscapeDel);
            this.grpSubs.Controls.Add(this.btnSubscapeAdd);
            this.grpSubs.Location = new System.Drawing.Point(8, 43);
            this.grpSubs.Name = "grpSubs";
            this.grpSubs.Size = new System.Drawing.Size(440, 240);
            this.grpSubs.TabIndex = 36;
            this.grpSubs.TabStop = false;
            this.grpSubs.Text = "Data";
            // 
            // lvSubs
            // 
            this.lvSubs.AutoArrange = false;
            this.lvSubs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvSubs.FullRowSelect = true;
            this.lvSubs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvSubs.LabelWrap = false;
            this.lvSubs.LargeImageList = this.imageList1;
            this.lvSubs.Location = new System.Drawing.Point(8, 16);
            this.lvSubs.MultiSelect = false;
            this.lvSubs.Name = "lvSubs";
            this.lvSubs.Size = new System.Drawing.Size(80, 192);
            this.lvSubs.SmallImageList = this.imageList1;
            this.lvSubs.TabIndex = 41;
            this.lvSubs.View = System.Windows.Forms.View.Details;
            this.lvSubs.SelectedIndexChanged += new System.EventHandler(this.lvSubs_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 42;
            // 
            // picMain
            // 
            this.picMain.BackColor = System.Drawing.SystemColors.Window;
            this.picMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picMain.Location = new System.Drawing.Point(96, 16);
            this.picMain.Name = "picMain";
            this.picMain.Size = new System.Drawing.Size(336, 216);
            this.picMain.TabIndex = 40;
            this.picMain.TabStop = false;
            // 
            // btnSubscapeDel
            // 
            this.btnSubscapeDel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSubscapeDel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnSubscapeDel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnSubscapeDel.Location = new System.Drawing.Point(8, 208);
            this.btnSubscapeDel.Name = "btnSubscapeDel";
            this.btnSubscapeDel.Size = new System.Drawing.Size(40, 24);
            this.btnSubscapeDel.TabIndex = 39;
            this.btnSubscapeDel.Text = "Del";
            this.btnSubscapeDel.Click += new System.EventHandler(this.btnSubscapeDel_Click);
            // 
            // btnSubscapeAdd
            // 
            this.btnSubscapeAdd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSubscapeAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnSubscapeAdd.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnSubscapeAdd.Location = new System.Drawing.Point(48, 208);
            this.btnSubscapeAdd.Name = "btnSubscapeAdd";
            this.btnSubscapeAdd.Size = new System.Drawing.Size(40, 24);
            this.btnSubscapeAdd.TabIndex = 38;
            this.btnSubscapeAdd.Text = "Add";
            this.btnSubscapeAdd.Click += new System.EventHandler(this.btnSubscapeAdd_Click);
            // 
            // btnClose
            // 
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnClose.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnClose.Location = new System.Drawing.Point(392, 384);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(56, 24);
            this.btnClose.TabIndex = 35;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // grpTransitions
            // 
            this.grpTransitions.Controls.Add(this.fgTransitions);
            this.grpTransitions.Location = new System.Drawing.Point(8, 288);
            this.grpTransitions.Name = "grpTransitions";
            this.grpTransitions.Size = new System.Drawing.Size(440, 88);
            this.grpTransitions.TabIndex = 40;
            this.grpTransitions.TabStop = false;
            this.grpTransitions.Text = "Define When To Transition Between Subscapes";
            // 
            // fgTransitions
            // 
            this.fgTransitions.BackColor = System.Drawing.SystemColors.Window;
            this.fgTransitions.ColumnInfo = "20,1,0,0,0,90,Columns:";
            this.fgTransitions.ForeColor = System.Drawing.SystemColors.WindowText;
            this.fgTransitions.Location = new System.Drawing.Point(8, 17);
            this.fgTransitions.Name = "fgTransitions";
            this.fgTransitions.Rows.Count = 2;
            this.fgTransitions.Size = new System.Drawing.Size(424, 63);
            this.fgTransitions.TabIndex = 0;
            this.fgTransitions.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgTransitions_BeforeEdit);
            this.fgTransitions.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.fgTransitions_ValidateEdit);
            this.fgTransitions.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgTransitions_AfterEdit);
            // 
            // frmLandscapePicture
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(456, 414);
            this.Controls.Add(this.grpTransitions);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.grpSubs);
            this.Controls.Add(this.btnClose);
            this.Name = "frmLandscapePicture";
            this.Controls.SetChildIndex(this.txtName, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            this.Controls.SetChildIndex(this.grpSubs, 0);
            this.Controls.SetChildIndex(this.btnExport, 0);
            this.Controls.SetChildIndex(this.grpTransitions, 0);
            this.grpSubs.ResumeLayout(false);
            this.grpTransitions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fgTransitions)).EndInit();
            this.ResumeLayout(false);

        }

		#endregion
		
		#region Other Functions

        /// <summary>
        /// Builds one 64x64 thumbnail and one list item per subscape, then the grid.
        /// </summary>
        private void LoadLandscape()
        {
            txtName.Text = m_Landscape.Name();
            Text = m_Landscape.Name();
            for (int ii = 0; ii < m_Landscape.GetNumSubscapes(); ii++)
            {
                // The current image count is passed as the subscape index, so image i is drawn
                // from subscape i as the list fills.
                imageList1.Images.Add(m_Landscape.GetSubscapePicture(imageList1.Images.Count, 64, 64));
                System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem();
                lvi.ImageIndex = imageList1.Images.Count - 1;
                lvSubs.Items.Add(lvi);
            }

            DisplayTransitionsTable();
        }

        /// <summary>
        /// Rebuilds the grid from the engine; the row count stays at the two rows set by the
        /// designer.
        /// </summary>
        private void DisplayTransitionsTable()
        {
            int ii;
            if (m_Landscape.GetNumSubscapes() == 0)
                fgTransitions.Clear();
            else
            {
                // One column per subscape plus the label column; for example, 3 subscapes give
                // columns 0 to 3, and column 2 shows number 2 with the transition point of
                // subscape 1.
                fgTransitions.Cols.Count = m_Landscape.GetNumSubscapes() + 1;
                fgTransitions[0, 0] = "Subscape";
                fgTransitions[1, 0] = "Time Step";
                for (ii = 1; ii < fgTransitions.Cols.Count; ii++)
                {
                    fgTransitions.Cols[ii].Width = 40;
                    fgTransitions.Cols[ii].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
                    fgTransitions[0, ii] = ii;
                    fgTransitions[1, ii] = m_Landscape.GetSubscapeTransitionPointsAt(ii-1);
                }
            }
        }

		#endregion
		
		#region Protected Functions

		/// <summary>
		/// Allows for selection of a subscape
		/// </summary>
		/// <returns>True if user adds a subscape</returns>
		protected override bool AddSubscape()
		{
			// This requires the form to be an MDI child of frmMain, because its project folder is
			// the starting folder.
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.InitialDirectory = ((frmMain) this.MdiParent).Project().GetFolder();
			ofd.Filter = "Image Files(*.BMP;*.GIF;*.JPG;*.JPEG;*.PNG;*.TIFF;*.TIF;*.Exif;*.WMF;*.EMF)|*.BMP;*.GIF;*.JPG;*.JPEG;*.PNG;*.TIFF;*.TIF;*.Exif;*.WMF;*.EMF";
			ofd.DefaultExt = ".BMP";
			bool ok = ofd.ShowDialog(this) == DialogResult.OK;
			// The file name is read before the dialog is disposed, and it is used only if the user
			// pressed OK.
			string fileName = ofd.FileName;
			ofd.Dispose();
			if (ok)
			{
				// Returns true only when the engine accepts the chosen file; a cancelled dialog or
				// a rejected file returns false with no change to the views.
				if (!m_Landscape.AddSubscape(fileName))
				{
					MessageBox.Show(this, "Please specify a valid picture to add.");
                    return false;
				}
				else
					return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Deletes the indicated subscape
		/// </summary>
		/// <param name="index">Index of subscape to be deleted</param>
		protected override void DeleteSubscape(int index)
		{
			m_Landscape.DeleteSubscape(index);
        }

		/// <summary>
		/// Shows the indicated subscape
		/// </summary>
		/// <param name="index">Index of subscape to be shown</param>
		protected override void ShowSubscape(int index)
		{
			// Any index outside the subscape range, including the -1 sent when nothing is
			// selected, clears the preview. The picture shown before is released either way.
			if (picMain.Image != null)
				picMain.Image.Dispose();
			if ((index >= 0) && (index < m_Landscape.GetNumSubscapes()))
            {
                Bitmap tmp = m_Landscape.GetSubscapePicture(index, picMain.Width, picMain.Height);
                // The engine draws a new bitmap on each call, and the picture box keeps it.
                picMain.Image = tmp;
            }
            else
                picMain.Image = null;
        }

		#endregion

		#region Event Handlers

		private void btnExport_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.DefaultExt = ".xml";
			sfd.Filter = "XML Files (*.xml)|*.xml";
			sfd.InitialDirectory = Application.StartupPath;
			sfd.FileName = m_Landscape.Name();
			if (sfd.ShowDialog(this) == DialogResult.OK && sfd.FileName.Length > 0)
				MessageBox.Show(this, m_Landscape.ToXML(sfd.FileName));
			sfd.Dispose();
        }

        /// <summary>
        /// The main form is told about this landscape before the form closes.
        /// </summary>
        private void btnClose_Click(object sender, System.EventArgs e)
        {
            ((frmMain)this.MdiParent).SetLandscapePicture(m_Index);
            Close();
        }

        /// <summary>
        /// Deletes the selected subscape from the engine, the list and the image list. The main
        /// form is notified and the grid rebuilt whenever the list is non-empty, even with nothing
        /// selected.
        /// </summary>
        private void btnSubscapeDel_Click(object sender, System.EventArgs e)
        {
            int ii, sel;
            if (lvSubs.Items.Count > 0)
            {
                if (lvSubs.SelectedIndices.Count > 0)
                {
                    sel = lvSubs.SelectedIndices[0];
                    DeleteSubscape(sel);
                    lvSubs.Items[sel].Remove();
                    // Removing the image shifts every later image down one place, so the later
                    // list items must be re-pointed.
                    imageList1.Images.RemoveAt(sel);
                    // For example, deleting position 1 of 4 leaves three items, and items 1 and 2
                    // are given image indexes 1 and 2.
                    for (ii = sel; ii < lvSubs.Items.Count; ii++)
                        lvSubs.Items[ii].ImageIndex = ii;
                    // Selects the item that moved into the deleted position, or the first item if
                    // the last one was removed. The selection change then refreshes the preview.
                    if (sel < lvSubs.Items.Count)
                        lvSubs.Items[sel].Selected = true;
                    else if (lvSubs.Items.Count > 0)
                        lvSubs.Items[0].Selected = true;
                }
                ((frmMain)this.MdiParent).SetLandscapePicture(m_Index);
                DisplayTransitionsTable();
            }
        }

        private void btnSubscapeAdd_Click(object sender, System.EventArgs e)
        {
            if (AddSubscape())
            {
                // Before the add, the image count equals the old subscape count, so it is also the
                // index of the new subscape.
                imageList1.Images.Add(m_Landscape.GetSubscapePicture(imageList1.Images.Count, 64, 64));
                System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem();
                lvi.ImageIndex = imageList1.Images.Count - 1;
                lvSubs.Items.Add(lvi);
                // Selecting the new item raises SelectedIndexChanged, which shows the new subscape
                // in the preview.
                lvi.Selected = true;
                ((frmMain)this.MdiParent).SetLandscapePicture(m_Index);
                DisplayTransitionsTable();
            }
        }

        /// <summary>
        /// With nothing selected, -1 is passed so that the preview is cleared.
        /// </summary>
        private void lvSubs_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lvSubs.SelectedIndices.Count > 0)
                ShowSubscape(lvSubs.SelectedIndices[0]);
            else
                ShowSubscape(-1);
        }

		private void fgTransitions_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// Editing is blocked in column 1, so the transition point of the first subscape cannot
			// be changed here.
			e.Cancel = (e.Col == 1);			
		}

		private void fgTransitions_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
		{
			try
			{
				// The value is parsed only to test it. Text that is not an integer, or is out of
				// Int32 range, cancels the edit and keeps the old value.
				int val = Convert.ToInt32(fgTransitions.Editor.Text);
			}
			catch
			{
				MessageBox.Show(this, "Please enter a numeric value.");
				e.Cancel = true;
			}
		}		

		private void fgTransitions_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// Column c maps to subscape c - 1; for example, an edit in column 3 sets the
			// transition point of subscape 2.
			m_Landscape.SetSubscapeTransitionPointsAt(e.Col - 1, Convert.ToInt32(fgTransitions[e.Row, e.Col]));
		}

        #endregion
    }
}
