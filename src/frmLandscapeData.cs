using System;
using System.Windows.Forms;

namespace Spatial
{
    /// <summary>
    /// This Affords the user the capability to browse through and interact
    /// with the data objects that are associated with a LandscapeData data
    /// object.  Currently, this is more of a placeholder but will open and 
    /// display data from the various objects.  This will then evolve into
    /// a more robust and flexible form that can also handle the modification
    /// of data and image file attributes.
    /// </summary>
    public class frmLandscapeData : frmLandscape
    {
        #region Controls
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.GroupBox grpSubs;
        protected System.Windows.Forms.ListView lvSubs;
        private System.Windows.Forms.Button btnSubscapeDel;
        private System.Windows.Forms.Button btnSubscapeAdd;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TabControl tabDisplay;
        private System.Windows.Forms.TabPage tabPageData;
        private System.Windows.Forms.TabPage tabPagePicture;
        protected System.Windows.Forms.PictureBox picMain;
        private C1.Win.C1FlexGrid.C1FlexGrid fgData;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnDefaultColor;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblValRange;
        private System.Windows.Forms.Button btnColorMin;
        private System.Windows.Forms.GroupBox grpTransitions;
        private C1.Win.C1FlexGrid.C1FlexGrid fgTransitions;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnNoData;

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="frmLandscapeData"/> class.
        /// </summary>
		public frmLandscapeData(SpatialEngine.LandscapeData lnd)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_Landscape = lnd;
			// If initialization fails, the form disposes itself and nothing is loaded into it.
			if(!m_Landscape.Initialized()) {
				MessageBox.Show(this, "The landscape could not be created.");
				base.Dispose();
			}		
			else LoadLandscape();
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="frmLandscapeData"/> class.
        /// </summary>
		public frmLandscapeData()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // A new, empty landscape starts with blue as the minimum colour, red as the maximum
            // and white for no data.
            this.btnColorMin.BackColor = System.Drawing.Color.Blue;
            this.btnDefaultColor.BackColor = System.Drawing.Color.Red;
            this.btnNoData.BackColor = System.Drawing.Color.White;

			lblValRange.Text = "Value Range = undefined";
			
			m_Landscape = new SpatialEngine.LandscapeData();
			// The engine takes the name from the text box as it stands after InitializeComponent.
			this.m_Landscape.SetName(this.txtName.Text);
		}

		/// <summary>
		/// Creates a form for landscape data from a landscape data engine object
		/// </summary>
		/// <param name="fileLocation">The file with all of the data for the .xml object</param>
		public frmLandscapeData(string fileLocation)
		{
			InitializeComponent();
			m_Landscape = new SpatialEngine.LandscapeData(fileLocation);
            if (!m_Landscape.Initialized()) {
                MessageBox.Show(this, "The landscape could not be created.");
                base.Dispose();
            }
            else
                LoadLandscape();
		}

		/// <summary>
		/// Create a form for a landscape data object from xml data in a structure
		/// and from a file location.
		/// </summary>
		/// <param name="Nav">LandscapeData navigator</param>
		/// <param name="doc">XML document</param>
		/// <param name="fileLocation">a corrected path to the files</param>
		public frmLandscapeData(System.Xml.XPath.XPathNavigator Nav, System.Xml.XmlDocument doc, string fileLocation)
		{
			InitializeComponent();
			
			m_Landscape = new SpatialEngine.LandscapeData(Nav, doc, fileLocation);
			if (!m_Landscape.Initialized()) {
				MessageBox.Show(this, "The landscape could not be created.");
				base.Dispose();
			}
			else 
				LoadLandscape();
		}
		#endregion

        #region Dispose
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
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
			this.btnExport = new System.Windows.Forms.Button();
			this.grpSubs = new System.Windows.Forms.GroupBox();
			this.tabDisplay = new System.Windows.Forms.TabControl();
			this.tabPageData = new System.Windows.Forms.TabPage();
			this.fgData = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.tabPagePicture = new System.Windows.Forms.TabPage();
			this.picMain = new System.Windows.Forms.PictureBox();
			this.lvSubs = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.btnSubscapeDel = new System.Windows.Forms.Button();
			this.btnSubscapeAdd = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblValRange = new System.Windows.Forms.Label();
			this.btnColorMin = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.btnDefaultColor = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.grpTransitions = new System.Windows.Forms.GroupBox();
			this.fgTransitions = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.btnNoData = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.grpSubs.SuspendLayout();
			this.tabDisplay.SuspendLayout();
			this.tabPageData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fgData)).BeginInit();
			this.tabPagePicture.SuspendLayout();
			this.groupBox1.SuspendLayout();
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
			this.btnExport.Location = new System.Drawing.Point(8, 464);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(56, 24);
			this.btnExport.TabIndex = 37;
			this.btnExport.Text = "Export";
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// grpSubs
			// 
			this.grpSubs.Controls.Add(this.tabDisplay);
			this.grpSubs.Controls.Add(this.lvSubs);
			this.grpSubs.Controls.Add(this.btnSubscapeDel);
			this.grpSubs.Controls.Add(this.btnSubscapeAdd);
			this.grpSubs.Location = new System.Drawing.Point(8, 40);
			this.grpSubs.Name = "grpSubs";
			this.grpSubs.Size = new System.Drawing.Size(480, 256);
			this.grpSubs.TabIndex = 36;
			this.grpSubs.TabStop = false;
			this.grpSubs.Text = "Data";
			// 
			// tabDisplay
			// 
			this.tabDisplay.Controls.Add(this.tabPageData);
			this.tabDisplay.Controls.Add(this.tabPagePicture);
			this.tabDisplay.Location = new System.Drawing.Point(96, 17);
			this.tabDisplay.Name = "tabDisplay";
			this.tabDisplay.SelectedIndex = 0;
			this.tabDisplay.Size = new System.Drawing.Size(376, 231);
			this.tabDisplay.TabIndex = 42;
			this.tabDisplay.SelectedIndexChanged += new System.EventHandler(this.tabDisplay_SelectedIndexChanged);
			// 
			// tabPageData
			// 
			this.tabPageData.Controls.Add(this.fgData);
			this.tabPageData.Location = new System.Drawing.Point(4, 22);
			this.tabPageData.Name = "tabPageData";
			this.tabPageData.Size = new System.Drawing.Size(368, 205);
			this.tabPageData.TabIndex = 0;
			this.tabPageData.Text = "Data View";
			// 
			// fgData
			// 
			this.fgData.AllowEditing = false;
			this.fgData.BackColor = System.Drawing.SystemColors.Window;
			this.fgData.ColumnInfo = "10,0,0,0,40,70,Columns:";
			this.fgData.Font = new System.Drawing.Font("Tahoma", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.fgData.ForeColor = System.Drawing.SystemColors.WindowText;
			this.fgData.Location = new System.Drawing.Point(8, 8);
			this.fgData.Name = "fgData";
			this.fgData.Rows.Fixed = 0;
			this.fgData.Size = new System.Drawing.Size(352, 192);
			this.fgData.TabIndex = 0;
			// 
			// tabPagePicture
			// 
			this.tabPagePicture.Controls.Add(this.picMain);
			this.tabPagePicture.Location = new System.Drawing.Point(4, 22);
			this.tabPagePicture.Name = "tabPagePicture";
			this.tabPagePicture.Size = new System.Drawing.Size(368, 205);
			this.tabPagePicture.TabIndex = 1;
			this.tabPagePicture.Text = "Graphical Representation";
			// 
			// picMain
			// 
			this.picMain.BackColor = System.Drawing.SystemColors.Window;
			this.picMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.picMain.Location = new System.Drawing.Point(8, 8);
			this.picMain.Name = "picMain";
			this.picMain.Size = new System.Drawing.Size(352, 192);
			this.picMain.TabIndex = 41;
			this.picMain.TabStop = false;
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
			this.lvSubs.Size = new System.Drawing.Size(80, 208);
			this.lvSubs.SmallImageList = this.imageList1;
			this.lvSubs.TabIndex = 41;
			this.lvSubs.View = System.Windows.Forms.View.Details;
			this.lvSubs.SelectedIndexChanged += new System.EventHandler(this.lvSubs_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 42;
			// 
			// btnSubscapeDel
			// 
			this.btnSubscapeDel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnSubscapeDel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnSubscapeDel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnSubscapeDel.Location = new System.Drawing.Point(8, 224);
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
			this.btnSubscapeAdd.Location = new System.Drawing.Point(48, 224);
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
			this.btnClose.Location = new System.Drawing.Point(432, 464);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(56, 24);
			this.btnClose.TabIndex = 35;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnNoData);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.lblValRange);
			this.groupBox1.Controls.Add(this.btnColorMin);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.btnDefaultColor);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Location = new System.Drawing.Point(8, 304);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(480, 56);
			this.groupBox1.TabIndex = 38;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Graphics Setup";
			// 
			// lblValRange
			// 
			this.lblValRange.AutoSize = true;
			this.lblValRange.Location = new System.Drawing.Point(280, 24);
			this.lblValRange.Name = "lblValRange";
			this.lblValRange.Size = new System.Drawing.Size(178, 17);
			this.lblValRange.TabIndex = 8;
			this.lblValRange.Text = "Value Range = -2456.4 to 4444.56";
			// 
			// btnColorMin
			// 
			this.btnColorMin.BackColor = System.Drawing.Color.Red;
			this.btnColorMin.Location = new System.Drawing.Point(72, 24);
			this.btnColorMin.Name = "btnColorMin";
			this.btnColorMin.Size = new System.Drawing.Size(16, 16);
			this.btnColorMin.TabIndex = 7;
			this.btnColorMin.Click += new System.EventHandler(this.btnColorMin_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(55, 17);
			this.label3.TabIndex = 6;
			this.label3.Text = "Min Color:";
			// 
			// btnDefaultColor
			// 
			this.btnDefaultColor.BackColor = System.Drawing.Color.Red;
			this.btnDefaultColor.Location = new System.Drawing.Point(168, 24);
			this.btnDefaultColor.Name = "btnDefaultColor";
			this.btnDefaultColor.Size = new System.Drawing.Size(16, 16);
			this.btnDefaultColor.TabIndex = 5;
			this.btnDefaultColor.Click += new System.EventHandler(this.btnDefaultColor_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(104, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(58, 17);
			this.label2.TabIndex = 4;
			this.label2.Text = "Max Color:";
			// 
			// grpTransitions
			// 
			this.grpTransitions.Controls.Add(this.fgTransitions);
			this.grpTransitions.Location = new System.Drawing.Point(8, 368);
			this.grpTransitions.Name = "grpTransitions";
			this.grpTransitions.Size = new System.Drawing.Size(480, 88);
			this.grpTransitions.TabIndex = 39;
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
			this.fgTransitions.Size = new System.Drawing.Size(464, 63);
			this.fgTransitions.TabIndex = 0;
			this.fgTransitions.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgTransitions_BeforeEdit);
			this.fgTransitions.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.fgTransitions_ValidateEdit);
			this.fgTransitions.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgTransitions_AfterEdit);
			// 
			// btnNoData
			// 
			this.btnNoData.BackColor = System.Drawing.Color.Red;
			this.btnNoData.Location = new System.Drawing.Point(248, 24);
			this.btnNoData.Name = "btnNoData";
			this.btnNoData.Size = new System.Drawing.Size(16, 16);
			this.btnNoData.TabIndex = 10;
			this.btnNoData.Click += new System.EventHandler(this.btnNoData_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(192, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(49, 17);
			this.label4.TabIndex = 9;
			this.label4.Text = "No Data:";
			// 
			// frmLandscapeData
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(496, 494);
			this.Controls.Add(this.grpTransitions);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.grpSubs);
			this.Controls.Add(this.btnClose);
			this.Name = "frmLandscapeData";
			this.Controls.SetChildIndex(this.txtName, 0);
			this.Controls.SetChildIndex(this.btnClose, 0);
			this.Controls.SetChildIndex(this.grpSubs, 0);
			this.Controls.SetChildIndex(this.btnExport, 0);
			this.Controls.SetChildIndex(this.groupBox1, 0);
			this.Controls.SetChildIndex(this.grpTransitions, 0);
			this.grpSubs.ResumeLayout(false);
			this.tabDisplay.ResumeLayout(false);
			this.tabPageData.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fgData)).EndInit();
			this.tabPagePicture.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.grpTransitions.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fgTransitions)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		
        #region Landscape Handling
        //
        // --------------------------------
        // ---   Landscape Handling     ---
        // --------------------------------
        //

        /// <summary>
        /// Initializing the Landscape into this form.
        /// </summary>
        private void LoadLandscape()
		{
			txtName.Text= m_Landscape.Name();
            this.Text = m_Landscape.Name();
			// Gradient colours and the value range are read even when there is no subscape yet;
			// the list is only filled when at least one exists.
            btnColorMin.BackColor = ((SpatialEngine.LandscapeData)m_Landscape).GetGradientMinColor();
            btnDefaultColor.BackColor = ((SpatialEngine.LandscapeData)m_Landscape).GetGradientMaxColor();
            btnNoData.BackColor = ((SpatialEngine.LandscapeData)m_Landscape).GetGradientNoDataColor();
			ShowValueRange();
			if(m_Landscape.GetNumSubscapes() > 0)
			{
				for(int i = 0; i < m_Landscape.GetNumSubscapes(); i++) 
				{
					// The picture index passed is the current image count, so image i always
					// belongs to subscape i; the list item's ImageIndex relies on this order.
					imageList1.Images.Add( m_Landscape.GetPicture(imageList1.Images.Count));
					ListViewItem newMem = new ListViewItem();
					newMem.ImageIndex = imageList1.Images.Count - 1;
					lvSubs.Items.Add(newMem);
				}
				// With at least one subscape loaded, the first item is selected. The handler is
				// then called directly so the first layer is drawn at once.
				lvSubs.Items[0].Selected = true;
				lvSubs_SelectedIndexChanged(null,null);
			}
            DisplayTransitionsTable();
        }

		/// <summary>
		/// Displays the transitions table when a landscape is first loaded into the form
		/// </summary>
		private void DisplayTransitionsTable()
		{
			// With no subscapes the grid is cleared instead of being sized to a single caption
			// column.
			if(m_Landscape.GetNumSubscapes() == 0) fgTransitions.Clear();
			else {
				// Column 0 holds the row captions, so there is one column per subscape plus one;
				// grid column i maps to subscape i - 1.
				fgTransitions.Cols.Count = m_Landscape.GetNumSubscapes() + 1;
				fgTransitions[0,0] = "Subscape";
				fgTransitions[1,0] = "Time Step";
				for(int i = 1; i < fgTransitions.Cols.Count; i++) {
					fgTransitions.Cols[i].Width = 40;
					fgTransitions.Cols[i].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
					fgTransitions[0,i] = i;
					fgTransitions[1,i] = m_Landscape.GetSubscapeTransitionPointsAt(i-1);
				}
			}
		}

		/// <summary>
		/// Shows the value range over all the grids, "undefined" when there is none.
		/// </summary>
		private void ShowValueRange()
		{
			lblValRange.Text = m_Landscape.GetNumSubscapes() == 0 ? "Value Range = undefined" : "Value Range = " +
				((SpatialEngine.LandscapeData)m_Landscape).GetMinVal().ToString() + " to " + ((SpatialEngine.LandscapeData)m_Landscape).GetMaxVal().ToString();
		}

        /// <summary>
        /// Lets the user pick an ASCII data file and adds it as a new subscape.
        /// </summary>
        /// <returns>True if a subscape was added.</returns>
		protected override bool AddSubscape() 
        {
			OpenFileDialog dlgOpen = new OpenFileDialog();
			if(dlgOpen.ShowDialog(this) == DialogResult.OK)
			{
				// A false return means the file was not accepted. The colours and value range are
				// left untouched in that case.
				if(!m_Landscape.AddSubscape(dlgOpen.FileName)) 
				{
					MessageBox.Show(this, "Please specify a valid ASCII data file.");
					dlgOpen.Dispose();
					return false;
				}
                // The colours and range are read again after the add, since the engine now holds
                // one more layer.
                btnColorMin.BackColor = ((SpatialEngine.LandscapeData)m_Landscape).GetGradientMinColor();
                btnDefaultColor.BackColor = ((SpatialEngine.LandscapeData)m_Landscape).GetGradientMaxColor();
				ShowValueRange();
				dlgOpen.Dispose();
				return true;
			}
			dlgOpen.Dispose();
			return false;
		}

		/// <summary>
		/// Delete the a specific subscape.
		/// </summary>
		/// <param name="index">The index of the subscape to delete.</param>
		protected override void DeleteSubscape(int index) 
        {
			m_Landscape.DeleteSubscape(index);
		}
   
		/// <summary>
		/// Showing a subscape
		/// </summary>
		/// <param name="index">Which subscape to show.</param>
		protected override void ShowSubscape(int index) 
        {
			System.Drawing.Bitmap bmpTemp; 

			// Any index outside the subscape range clears both views. The selection handler passes
			// -1 when nothing is selected.
			if(index >= 0 && index < m_Landscape.GetNumSubscapes()) 
			{
				// Only the visible tab is filled. Switching tabs calls this again through the
				// selection handler.
				if(tabDisplay.SelectedTab.Equals(tabPageData))
				{
					// Grid rows follow the landscape height and columns follow its width. Every
					// subscape is read with the same dimensions.
					fgData.Rows.Count = m_Landscape.GetHeight();
					fgData.Cols.Count = m_Landscape.GetWidth();
					for(int i = 0; i < fgData.Cols.Count;i++)
					{
						fgData.Cols[i].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
					}
					for(int i = 0; i < fgData.Rows.Count;i++)
					{
						for(int y = 0; y < fgData.Cols.Count;y++)
						{
							// The arguments are (subscape, row, column).
							fgData[i,y] = ((SpatialEngine.LandscapeData)m_Landscape).GetDataPoint(index,i,y);
						}
					}
				}
				else if(tabDisplay.SelectedTab.Equals(tabPagePicture))
				{
					bmpTemp = m_Landscape.GetSubscapePicture(index, picMain.Width, picMain.Height);
					// The picture box gets its own copy, so the source bitmap can be disposed right
					// after; the copy it showed before is released.
					if (picMain.Image != null)
						picMain.Image.Dispose();
					picMain.Image = new System.Drawing.Bitmap(bmpTemp);
					bmpTemp.Dispose();
				}
			}
			else {
				if (picMain.Image != null)
					picMain.Image.Dispose();
                picMain.Image = null;
				fgData.Rows.Count = 0;
				fgData.Cols.Count = 0;
			}
		}

#region Event Handlers

		/// <summary>
		/// Export the landscape to XML format
		/// </summary>
		private void btnExport_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog saveFile = new SaveFileDialog();
			saveFile.DefaultExt = ".xml";
			saveFile.Filter = "XML Files (*.xml)|*.xml";
			saveFile.InitialDirectory = Application.StartupPath;
			saveFile.FileName = m_Landscape.Name();
			DialogResult result = saveFile.ShowDialog(this);
			// An empty file name skips the export. The message shows whatever ToXML returns.
			if(result == DialogResult.OK && saveFile.FileName.Length > 0)
				MessageBox.Show(this, this.m_Landscape.ToXML(saveFile.FileName));
			saveFile.Dispose();
		}

		/// <summary>
		/// Close the form.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			((frmMain)MdiParent).SetLandscapePicture(m_Index);
			// The main window's landscape picture is refreshed before this form closes.
			Close();
		}
		
		/// <summary>
		/// Delete a subscape from the display.
		/// </summary>
		private void btnSubscapeDel_Click(object sender, System.EventArgs e)
		{
			if(lvSubs.Items.Count > 0) 
			{
				if(lvSubs.SelectedIndices.Count > 0) 
				{
					// The order matters: the engine drops the subscape first, then the list item,
					// then its image. Each image after it moves down one slot.
					int index = lvSubs.SelectedIndices[0];
					DeleteSubscape(index);
					ShowValueRange();
					lvSubs.Items[index].Remove();
					imageList1.Images.RemoveAt(index);
					// After the removal, the items from index onward must point at the image one
					// slot lower, or they would show the next layer's picture. For example,
					// deleting item 1 of 4 renumbers the old items 2 and 3 to ImageIndex 1 and 2.
					for(int i = index; i < lvSubs.Items.Count; i++) 
					{
						lvSubs.Items[i].ImageIndex = i;
					}
					// The item now at the same position is selected. If the last item was deleted,
					// the first one is selected instead; an empty list selects nothing.
					if(index < lvSubs.Items.Count) lvSubs.Items[index].Selected = true;
					else if(lvSubs.Items.Count > 0) lvSubs.Items[0].Selected = true;
				}
				((frmMain)MdiParent).SetLandscapePicture(m_Index);

				// The transitions table is rebuilt because the column count follows the subscape
				// count.
				DisplayTransitionsTable();
			}
		}
		
		/// <summary>
		/// Adding another subscape.
		/// </summary>
		private void btnSubscapeAdd_Click(object sender, System.EventArgs e)
		{
			if(AddSubscape()) 
			{
				// AddSubscape has already appended the layer, so the image count before this Add
				// is the new subscape's index.
				imageList1.Images.Add( m_Landscape.GetPicture(imageList1.Images.Count));
				ListViewItem newMem = new ListViewItem();
				newMem.ImageIndex = imageList1.Images.Count - 1;
				lvSubs.Items.Add(newMem);
				// Selecting the new item raises SelectedIndexChanged, which shows the new layer.
				newMem.Selected = true;
				((frmMain)MdiParent).SetLandscapePicture(m_Index);

				DisplayTransitionsTable();
			}
		}

		/// <summary>
		/// A subscape was selected from the listbox.
		/// </summary>
		private void lvSubs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Only the first selected index is used; MultiSelect is off in the designer.
			if(lvSubs.SelectedIndices.Count > 0) ShowSubscape(lvSubs.SelectedIndices[0]);
			else ShowSubscape(-1);
		}

		/// <summary>
		/// The tab has changed - so update the subscape info.
		/// </summary>
		private void tabDisplay_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The selection is re-shown so that the newly visible tab gets filled.
			lvSubs_SelectedIndexChanged(sender, e);
		}
		#endregion
		#endregion

		#region Graphics Setup Control

        /// <summary>
        /// Handles the click event for the BtnDefaultColor control. If the color has been
        /// changed, it will be updated, as will all the subscape pictures within the landscape 
        /// listbox.
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data</param>
        /// </summary>
		private void btnDefaultColor_Click(object sender, System.EventArgs e)
		{
			// change the default color
			ColorDialog dColor = new ColorDialog();
			// The dialog opens on the colour currently shown on the button.
			dColor.Color = btnDefaultColor.BackColor;
			if (dColor.ShowDialog(this) == DialogResult.OK)
			{ 
				btnDefaultColor.BackColor = dColor.Color;
                ((SpatialEngine.LandscapeData)m_Landscape).SetGradientMaxColor(this.btnDefaultColor.BackColor);
                // update current picture displayed for the new colors
                this.lvSubs_SelectedIndexChanged(null, null);
                
                // update the images within the listbox
                for (int i = 0; i < imageList1.Images.Count; i++)
                {
                    // The thumbnails are rebuilt from the engine because the gradient colours are
                    // drawn into each picture.
                    imageList1.Images[i] = m_Landscape.GetPicture(i);
                }
			}
            // The dialog is disposed whether or not the user confirmed.
            dColor.Dispose();
		}

        /// <summary>
        /// Handles the click event for the BtnColorMin control. If the color has been
        /// changed, it will be updated, as will all the subscape pictures within the landscape 
        /// listbox.
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data</param>
        /// </summary>
		private void btnColorMin_Click(object sender, System.EventArgs e)
		{
			// change the default color
			ColorDialog dColor = new ColorDialog();
			dColor.Color = btnColorMin.BackColor;
			if (dColor.ShowDialog(this) == DialogResult.OK)
			{ 
				btnColorMin.BackColor = dColor.Color;
				((SpatialEngine.LandscapeData)m_Landscape).SetGradientMinColor(this.btnColorMin.BackColor);
                // The current view is redrawn before the thumbnails so the main picture shows the
                // new minimum colour.
                this.lvSubs_SelectedIndexChanged(null, null);
                for (int i = 0; i < imageList1.Images.Count; i++)
                {
                    imageList1.Images[i] = m_Landscape.GetPicture(i);
                }
			}
            dColor.Dispose();
		}

        /// <summary>
        /// Handles the click event for the BtnNoData control. If the color has been
        /// changed, it will be updated, as will all the subscape pictures within the landscape 
        /// listbox.
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data</param>
        /// </summary>
        private void btnNoData_Click(object sender, System.EventArgs e)
        {
            // change no data color
            ColorDialog dColor = new ColorDialog();
            dColor.Color = btnNoData.BackColor;
            if (dColor.ShowDialog(this) == DialogResult.OK)
            {
                btnNoData.BackColor = dColor.Color;
                ((SpatialEngine.LandscapeData)m_Landscape).SetGradientNoDataColor(this.btnNoData.BackColor);
                // The view and thumbnails are redrawn so no-data cells show the new colour.
                this.lvSubs_SelectedIndexChanged(null, null);
                for (int i = 0; i < imageList1.Images.Count; i++)
                {
                    imageList1.Images[i] = m_Landscape.GetPicture(i);
                }
            }
            dColor.Dispose();
        }
		#endregion

		#region Transitions Grid Handling

        /// <summary>
        /// Restricts the user from editing the first subscape column in the transitions grid.
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A <see cref="C1.Win.C1FlexGrid.RowColEventArgs"/> that contains the event data</param>
        /// </summary>
		private void fgTransitions_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// Grid column 1 is the first subscape. Its time step cannot be edited; all other
			// columns can.
			e.Cancel = (e.Col == 1);
		}

        /// <summary>
        /// Restricts user entry to numbers only in the subscape transition time step column.
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A <see cref="C1.Win.C1FlexGrid.ValidateEditEventArgs"/> that contains the event data</param>
        /// </summary>
		private void fgTransitions_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
		{
			try {
				// This only checks that the text parses as an Int32. The parsed value is thrown
				// away, and AfterEdit converts the cell again.
				int valNum = Convert.ToInt32(fgTransitions.Editor.Text);
				// we do nothing as valNum isn't necessary
			}
			catch {
				MessageBox.Show(this, "Please enter a numeric value.");
				e.Cancel = true;
			}
		}

        /// <summary>
        /// Updates the transitions map with the number the user has entered into the grid.
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A <see cref="C1.Win.C1FlexGrid.RowColEventArgs"/> that contains the event data</param>
        /// </summary>
		private void fgTransitions_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			m_Landscape.SetSubscapeTransitionPointsAt(e.Col - 1, Convert.ToInt32(fgTransitions[e.Row, e.Col]));
		}
		#endregion
	}
}
