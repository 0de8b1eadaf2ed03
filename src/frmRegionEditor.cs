/*
 * A modal dialog that edits a copy of the caller's region grid and draws a preview of it. The
 * constructor copies the caller's rows into fgRegions; edits and drags change only that copy, and
 * OK copies it back. Cancel leaves the caller's grid as it was. Columns are 0 name, 1 shape, 2-3
 * region centre, 4-5 width and height, and 6-7 pie point, all in preview pixels. DrawPreview
 * rebuilds the whole image after each change.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SpatialEngine;
using BioLib;

namespace Spatial
{
	/// <summary>
	/// Summary description for frmRegionEditor.
	/// </summary>
	public class frmRegionEditor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox picNodePreview;
		private C1.Win.C1FlexGrid.C1FlexGrid fgRegions;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button btnColorDel;
		private System.Windows.Forms.Button btnColorAdd;
		private C1.Win.C1FlexGrid.C1FlexGrid m_fg;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cboBG;
		private SpatialEngine.SpatialProject m_Project;
		/// <summary>
		/// Grid rows being dragged in the preview; 0 means none, because row 0 is the header.
		/// </summary>
		private int m_PieMoving;
		private int m_RegionMoving;

		private System.ComponentModel.Container components = null;

		public frmRegionEditor(SpatialEngine.SpatialProject prj, C1.Win.C1FlexGrid.C1FlexGrid fg)
		{
			InitializeComponent();

			m_Project = prj;
			m_fg = fg;

			// Row 0 is the header, so copying starts at row 1 after the row count is matched.
			fgRegions.Rows.Count = m_fg.Rows.Count;
			for(int row=1; row<m_fg.Rows.Count; row++)
				for(int col=0; col<m_fg.Cols.Count; col++)
					fgRegions[row,col] = m_fg[row,col];

			// The combo order is "None" at 0, then landscapes 1..N, then population snapshots;
			// DrawPreview maps indices back using this order.
			if(m_Project.NumLandscapes() > 0)
				for(int i=0; i<m_Project.NumLandscapes(); i++)
					cboBG.Items.Add( m_Project.GetLandscape( i ).Name() );

			if(m_Project.NumPopulations() > 0)
				for(int i=0; i<m_Project.NumPopulations(); i++)
					cboBG.Items.Add( "Snapshot of " + m_Project.GetPopulation( i ).Name() );
			cboBG.SelectedIndex = 0;

			m_RegionMoving = 0;
			m_PieMoving = 0;
			DrawPreview();
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.picNodePreview = new System.Windows.Forms.PictureBox();
			this.fgRegions = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.btnColorDel = new System.Windows.Forms.Button();
			this.btnColorAdd = new System.Windows.Forms.Button();
			this.cboBG = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.fgRegions)).BeginInit();
			this.SuspendLayout();
			// 
			// picNodePreview
			// 
			this.picNodePreview.BackColor = System.Drawing.SystemColors.Window;
			this.picNodePreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.picNodePreview.Location = new System.Drawing.Point(8, 136);
			this.picNodePreview.Name = "picNodePreview";
			this.picNodePreview.Size = new System.Drawing.Size(648, 336);
			this.picNodePreview.TabIndex = 1;
			this.picNodePreview.TabStop = false;
			this.picNodePreview.Click += new System.EventHandler(this.picNodePreview_Click);
			this.picNodePreview.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picNodePreview_MouseUp);
			this.picNodePreview.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picNodePreview_MouseMove);
			this.picNodePreview.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picNodePreview_MouseDown);
			// 
			// fgRegions
			// 
			this.fgRegions.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.fgRegions.BackColor = System.Drawing.SystemColors.Window;
			this.fgRegions.ExtendLastCol = true;
			this.fgRegions.ForeColor = System.Drawing.SystemColors.WindowText;
			this.fgRegions.Location = new System.Drawing.Point(8, 8);
			this.fgRegions.Name = "fgRegions";
			this.fgRegions.Rows.Count = 20;
			this.fgRegions.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.fgRegions.Size = new System.Drawing.Size(392, 120);
			this.fgRegions.TabIndex = 2;
			this.fgRegions.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgRegions_BeforeEdit);
			this.fgRegions.RowColChange += new System.EventHandler(this.fgRegions_RowColChange);
			this.fgRegions.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgRegions_AfterEdit);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(416, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(240, 48);
			this.label1.TabIndex = 3;
			this.label1.Text = "Alls values are shown relative to the size of the preview image below.  Regions w" +
				"ill scale appropriately with picture size.";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(416, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(240, 40);
			this.label2.TabIndex = 4;
			this.label2.Text = "To to relocate pies or regions, directly edit the values in the table, or simply " +
				"drag their representations around in the picture below.";
			// 
			// btnCancel
			// 
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(536, 480);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 24);
			this.btnCancel.TabIndex = 50;
			this.btnCancel.Text = "Cancel";
			// 
			// cmdOK
			// 
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.cmdOK.Location = new System.Drawing.Point(600, 480);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 49;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// btnColorDel
			// 
			this.btnColorDel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnColorDel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnColorDel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnColorDel.Location = new System.Drawing.Point(416, 104);
			this.btnColorDel.Name = "btnColorDel";
			this.btnColorDel.Size = new System.Drawing.Size(40, 24);
			this.btnColorDel.TabIndex = 52;
			this.btnColorDel.Text = "Del";
			this.btnColorDel.Click += new System.EventHandler(this.btnColorDel_Click);
			// 
			// btnColorAdd
			// 
			this.btnColorAdd.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnColorAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnColorAdd.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnColorAdd.Location = new System.Drawing.Point(456, 104);
			this.btnColorAdd.Name = "btnColorAdd";
			this.btnColorAdd.Size = new System.Drawing.Size(40, 24);
			this.btnColorAdd.TabIndex = 51;
			this.btnColorAdd.Text = "Add";
			this.btnColorAdd.Click += new System.EventHandler(this.btnColorAdd_Click);
			// 
			// cboBG
			// 
			this.cboBG.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboBG.Items.AddRange(new object[] {
														  "None"});
			this.cboBG.Location = new System.Drawing.Point(120, 480);
			this.cboBG.Name = "cboBG";
			this.cboBG.Size = new System.Drawing.Size(168, 21);
			this.cboBG.TabIndex = 53;
			this.cboBG.SelectedIndexChanged += new System.EventHandler(this.cboBG_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label3.Location = new System.Drawing.Point(8, 480);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(105, 17);
			this.label3.TabIndex = 54;
			this.label3.Text = "Preview background";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// frmRegionEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(662, 512);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.fgRegions);
			this.Controls.Add(this.cboBG);
			this.Controls.Add(this.btnColorDel);
			this.Controls.Add(this.btnColorAdd);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.picNodePreview);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmRegionEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Region Editor";
			this.Load += new System.EventHandler(this.frmRegionEditor_Load);
			((System.ComponentModel.ISupportInitialize)(this.fgRegions)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// Copies the edited rows back, skipping the header; setting DialogResult closes the
			// modal dialog.
			m_fg.Rows.Count = fgRegions.Rows.Count;
			for(int row=1; row<m_fg.Rows.Count; row++)
				for(int col=0; col<m_fg.Cols.Count; col++)
					m_fg[row,col] = fgRegions[row,col];

			this.DialogResult = DialogResult.OK;	// Just close
		}

		private void frmRegionEditor_Load(object sender, System.EventArgs e)
		{
			// The surface keeps its designed size after auto-scaling (Mono has no Tahoma): the
			// pie-graph dialog converts region positions with 648 x 336.
			picNodePreview.Size = new Size(648, 336);
			// The bitmap is sized from the picture box, so it is redrawn after the size is reset.
			DrawPreview();
		}

		private void btnColorAdd_Click(object sender, System.EventArgs e)
		{
			// The new row starts as a 20 x 20 Rect with its centre and pie point both at the
			// preview centre, e.g. (324, 168) for 648 x 336.
			fgRegions.Rows.Count++;

			// set defaults for last row
			fgRegions[ fgRegions.Rows.Count-1, 0 ] = "New Region";
			fgRegions[ fgRegions.Rows.Count-1, 1 ] = "Rect";
			fgRegions[ fgRegions.Rows.Count-1, 2 ] = picNodePreview.Width/2;	//x location
			fgRegions[ fgRegions.Rows.Count-1, 3 ] = picNodePreview.Height/2;	//y location
			fgRegions[ fgRegions.Rows.Count-1, 4 ] = 20;		//width
			fgRegions[ fgRegions.Rows.Count-1, 5 ] = 20;		//height
			fgRegions[ fgRegions.Rows.Count-1, 6 ] = picNodePreview.Width/2;	//pie x location
			fgRegions[ fgRegions.Rows.Count-1, 7 ] = picNodePreview.Height/2;	//pie y location

			DrawPreview();
		}

		private void btnColorDel_Click(object sender, System.EventArgs e)
		{
			// never have less than one
			if( fgRegions.Rows.Count == 1 )
				return;

			fgRegions.RemoveItem( fgRegions.Row );
			DrawPreview();
		}

		private void DrawPreview()
		{
			// With only the header row there is nothing to draw, so the old image is disposed and
			// cleared.
			if( fgRegions.Rows.Count < 2)
			{
				if (picNodePreview.Image != null)
					picNodePreview.Image.Dispose();
				picNodePreview.Image = null;
				return;
			}

			Bitmap bmpTemp = new Bitmap( picNodePreview.Width, picNodePreview.Height );
			Graphics g = Graphics.FromImage( bmpTemp );
			g.Clear( Color.FromKnownColor( KnownColor.Window ) );

			if(cboBG.SelectedIndex > 0)
			{
				// Index k up to N picks landscape k-1; beyond that it picks population k-N-1. For
				// example, with N = 2, index 4 gives population 1.
				if(cboBG.SelectedIndex <= m_Project.NumLandscapes())
					g.DrawImage(m_Project.GetLandscape(cboBG.SelectedIndex-1).GetPicture(0, picNodePreview.Width, picNodePreview.Height),
						0, 0, picNodePreview.Width, picNodePreview.Height);
				else
				{
					m_Project.GetPopulation(cboBG.SelectedIndex-m_Project.NumLandscapes()-1).DrawPopulationStaticLocations(
						g,
						BlendMethods.BlendMethodsEnum.Normal,
						picNodePreview.Width,
						picNodePreview.Height,
						2,
						System.Drawing.Color.Black,
						null,
						null,
						null,
						false,
						null,
						null);
				}
			}

			Brush topRight = new SolidBrush( Color.Red );
			Brush topLeft = new SolidBrush( Color.Blue );
			Brush bottomRight = new SolidBrush( Color.Magenta );
			Brush bottomLeft = new SolidBrush( Color.Cyan );

			for(int i=1; i < fgRegions.Rows.Count; i++)	// first row is a header row
			{
				Pen pen;
				// The current grid row is outlined in red and the other rows in black.
				if(i == fgRegions.Row)
					pen = new Pen(Color.Red, 2);
				else
					pen = new Pen(Color.Black, 2 );

				int x = Convert.ToInt32(fgRegions[i,2]);
				int y = Convert.ToInt32(fgRegions[i,3]);
				int width = Convert.ToInt32(fgRegions[i,4]);
				int height = Convert.ToInt32(fgRegions[i,5]);
				int pie_x = Convert.ToInt32(fgRegions[i,6]);
				int pie_y = Convert.ToInt32(fgRegions[i,7]);

				// draw a line from the pie to the region
				pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
				g.DrawLine(pen, pie_x, pie_y, x, y);

				// paint the center of the region
				pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
				g.DrawLine(pen, x, y-4, x, y+4);
				g.DrawLine(pen, x-4, y, x+4, y);

				// "Rect" draws a rectangle and any other text draws an ellipse, both centred on
				// (x, y); a null shape draws no outline.
				if(null != fgRegions[i,1])
				{
					if(fgRegions[i,1].ToString().Equals("Rect"))
						g.DrawRectangle( pen, x - width/2, y - height/2, width, height );
					else
						g.DrawEllipse( pen, x - width/2, y - height/2, width, height );
				}

				// The pie marker is a 16-pixel circle around the pie point, split into four
				// 90-degree sectors.
				g.FillPie(topRight, pie_x-8, pie_y-8, 16, 16, 0, 90);
				g.FillPie(topLeft, pie_x-8, pie_y-8, 16, 16, 90, 90);
				g.FillPie(bottomRight, pie_x-8, pie_y-8, 16, 16, 180, 90);
				g.FillPie(bottomLeft, pie_x-8, pie_y-8, 16, 16, 270, 90);

				pen.Dispose();
			}
			if (picNodePreview.Image != null)
				picNodePreview.Image.Dispose();
			// A copy is assigned so that bmpTemp and its Graphics can be disposed below.
			picNodePreview.Image = new Bitmap(bmpTemp);

			topRight.Dispose();
			topLeft.Dispose();
			bottomRight.Dispose();
			bottomLeft.Dispose();

			g.Dispose();
			bmpTemp.Dispose();
		}

		private void fgRegions_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			DrawPreview();
		}

		private void picNodePreview_Click(object sender, System.EventArgs e)
		{
		}

		private void fgRegions_RowColChange(object sender, System.EventArgs e)
		{
			DrawPreview();
		}

		private void cboBG_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			DrawPreview();
		}

		private void fgRegions_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
		}

		private void picNodePreview_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Grabs the first row whose pie point or region centre lies within the rounded 4-pixel
			// radius. Within a row, the pie point is checked first.
			for(int i = 1; i<fgRegions.Rows.Count; i++)
				if(GetDistance(e.X, e.Y, Convert.ToInt32(fgRegions[i,6]), Convert.ToInt32(fgRegions[i,7])) < 4)
				{
					m_RegionMoving = 0;
					m_PieMoving = i;
					fgRegions.Row = i;
					break;
				}
				else if(GetDistance(e.X, e.Y, Convert.ToInt32(fgRegions[i,2]), Convert.ToInt32(fgRegions[i,3])) < 4)
				{
					m_RegionMoving = i;
					fgRegions.Row = i;
					m_PieMoving = 0;
					break;
				}
		}

		private void picNodePreview_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only one of the two fields is non-zero during a drag; the grabbed point follows the
			// cursor, and the grid cells are updated too.
			if(m_RegionMoving > 0)
			{
				fgRegions[m_RegionMoving, 2] = e.X;
				fgRegions[m_RegionMoving, 3] = e.Y;
				DrawPreview();
			}
			else if(m_PieMoving > 0)
			{
				fgRegions[m_PieMoving, 6] = e.X;
				fgRegions[m_PieMoving, 7] = e.Y;
				DrawPreview();
			}
		}

		private void picNodePreview_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Ends any drag; the final position stays in the grid.
			m_PieMoving = 0;
			m_RegionMoving = 0;
			DrawPreview();
		}

		private int GetDistance(int x1, int y1, int x2, int y2)
		{
			// Euclidean distance rounded to an integer, e.g. (0,0) to (3,4) gives 5.
			return Convert.ToInt32(Math.Sqrt( Math.Pow(x1-x2,2) + Math.Pow(y1-y2,2)) );
		}
	}
}
