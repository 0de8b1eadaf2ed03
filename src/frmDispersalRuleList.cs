/*
 * Edits a working copy of one population's movement rules. These consist of a base probability for
 * each distance from 0 up to a maximum, held in a two-row grid and drawn as a filled curve, plus a
 * list of further rules. The constructor copies the project's rule list, so the project is
 * untouched here; the caller takes the edited copy from GetModifiedRuleList after an OK result.
 * Every change to the probability row follows the same path: redraw the curve, check that the row
 * sums to 1, and only then store the row in the copy.
 */
namespace Spatial
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	
	public class frmDispersalRuleList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtMaxDist;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox2;
		private C1.Win.C1FlexGrid.C1FlexGrid fgDefaultProbs;
		/// <summary>
		/// The working copy, created in the constructor and returned as is by GetModifiedRuleList.
		/// </summary>
		private SpatialEngine.DispersalRuleList m_RuleList;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.PictureBox picDefaultProbs;
		private C1.Win.C1FlexGrid.C1FlexGrid fgRules;
		private System.Windows.Forms.Button btnDel;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnOpen;
		/// <summary>
		/// The highest distance in the grid. Once a change completes, the probability grid has
		/// m_MaxDistance + 1 columns, one for each distance from 0 to m_MaxDistance.
		/// </summary>
		private int m_MaxDistance;
		private System.Windows.Forms.Button btnTestRules;
		private SpatialEngine.SpatialProject m_Project;
		private System.Windows.Forms.Button btnPoisson;
		private System.Windows.Forms.Button btnFromFile;
        /// <summary>
        /// Passed on to the rule editors and to the test window.
        /// </summary>
        private int m_PopIndex;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		public frmDispersalRuleList(SpatialEngine.SpatialProject prj, int populationIndex, SpatialEngine.DispersalRule[] newRules)
		{
			InitializeComponent();

            m_Project = prj;
            m_PopIndex = populationIndex;
			
			// Copy gives this form its own list, so edits reach the project only if the caller
			// stores the returned list.
			m_RuleList = m_Project.GetSimulationInfo().GetRuleList(populationIndex).Copy();
			float [] probs = m_RuleList.GetDefaultLoactionProbs();
			// The array holds one entry per distance, counting 0, so 11 entries mean a maximum
			// distance of 10.
			m_MaxDistance = probs.Length - 1;
			txtMaxDist.Text = m_MaxDistance.ToString();
			
			fgDefaultProbs.Cols.Count = m_MaxDistance + 1;
			
			for (int i = 0; i <= m_MaxDistance; i++)
			{
				fgDefaultProbs.Cols[i].DataType = typeof(double);
				fgDefaultProbs.Cols[i].Format = "0.00";
				fgDefaultProbs.Cols[i].Width = 50;
				fgDefaultProbs.Cols[i].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
				fgDefaultProbs.Cols[i].TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
				// Row 0 holds the distance as a heading and row 1 its probability.
				fgDefaultProbs[0,i] = i.ToString();
				fgDefaultProbs[1,i] = probs[i].ToString("0.00");
			}
			
			DrawDefaultProbsCurve();
            // Any new rules passed in are appended to the copy only, so they appear in the table
            // and come back with OK.
            if (newRules != null)
            {
                for (int i = 0; i < newRules.Length; i++)
                {
                    m_RuleList.Add(newRules[i]);
                }
            }
			DisplayRuleListInTable();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDispersalRuleList));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnFromFile = new System.Windows.Forms.Button();
            this.btnPoisson = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.picDefaultProbs = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.fgDefaultProbs = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.txtMaxDist = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnDel = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.fgRules = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.btnTestRules = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDefaultProbs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgDefaultProbs)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgRules)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnFromFile);
            this.groupBox1.Controls.Add(this.btnPoisson);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.picDefaultProbs);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.fgDefaultProbs);
            this.groupBox1.Controls.Add(this.txtMaxDist);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(616, 200);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Base Movement";
            // 
            // btnFromFile
            // 
            this.btnFromFile.Location = new System.Drawing.Point(78, 163);
            this.btnFromFile.Name = "btnFromFile";
            this.btnFromFile.Size = new System.Drawing.Size(64, 29);
            this.btnFromFile.TabIndex = 8;
            this.btnFromFile.Text = "From File";
            this.btnFromFile.UseVisualStyleBackColor = true;
            this.btnFromFile.Click += new System.EventHandler(this.btnFromFile_Click);
            // 
            // btnPoisson
            // 
            this.btnPoisson.Location = new System.Drawing.Point(8, 163);
            this.btnPoisson.Name = "btnPoisson";
            this.btnPoisson.Size = new System.Drawing.Size(64, 29);
            this.btnPoisson.TabIndex = 7;
            this.btnPoisson.Text = "Poisson";
            this.btnPoisson.UseVisualStyleBackColor = true;
            this.btnPoisson.Click += new System.EventHandler(this.btnPoisson_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(256, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(184, 16);
            this.label3.TabIndex = 6;
            this.label3.Text = "Movement probability curve:";
            // 
            // picDefaultProbs
            // 
            this.picDefaultProbs.BackColor = System.Drawing.SystemColors.Window;
            this.picDefaultProbs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.picDefaultProbs.Location = new System.Drawing.Point(256, 32);
            this.picDefaultProbs.Name = "picDefaultProbs";
            this.picDefaultProbs.Size = new System.Drawing.Size(352, 160);
            this.picDefaultProbs.TabIndex = 5;
            this.picDefaultProbs.TabStop = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(184, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "Probability for each distance:";
            // 
            // fgDefaultProbs
            // 
            this.fgDefaultProbs.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.fgDefaultProbs.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.fgDefaultProbs.ColumnInfo = resources.GetString("fgDefaultProbs.ColumnInfo");
            this.fgDefaultProbs.Location = new System.Drawing.Point(8, 72);
            this.fgDefaultProbs.Name = "fgDefaultProbs";
            this.fgDefaultProbs.Rows.Count = 2;
            this.fgDefaultProbs.Rows.DefaultSize = 18;
            this.fgDefaultProbs.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.fgDefaultProbs.Size = new System.Drawing.Size(232, 64);
            this.fgDefaultProbs.StyleInfo = resources.GetString("fgDefaultProbs.StyleInfo");
            this.fgDefaultProbs.TabIndex = 3;
            this.fgDefaultProbs.Click += new System.EventHandler(this.fgDefaultProbs_Click);
            this.fgDefaultProbs.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgDefaultProbs_AfterEdit);
            this.fgDefaultProbs.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.fgDefaultProbs_ValidateEdit);
            // 
            // txtMaxDist
            // 
            this.txtMaxDist.Location = new System.Drawing.Point(200, 24);
            this.txtMaxDist.Name = "txtMaxDist";
            this.txtMaxDist.Size = new System.Drawing.Size(40, 21);
            this.txtMaxDist.TabIndex = 1;
            this.txtMaxDist.Text = "10";
            this.txtMaxDist.Validated += new System.EventHandler(this.txtMaxDist_Validated);
            this.txtMaxDist.Validating += new System.ComponentModel.CancelEventHandler(this.txtMaxDist_Validating);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(184, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Maximum distance each time step:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnOpen);
            this.groupBox2.Controls.Add(this.btnDel);
            this.groupBox2.Controls.Add(this.btnAdd);
            this.groupBox2.Controls.Add(this.fgRules);
            this.groupBox2.Location = new System.Drawing.Point(8, 216);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(616, 224);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Movement Rules";
            // 
            // btnOpen
            // 
            this.btnOpen.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOpen.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOpen.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnOpen.Location = new System.Drawing.Point(8, 192);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(48, 24);
            this.btnOpen.TabIndex = 39;
            this.btnOpen.Text = "Show";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnDel
            // 
            this.btnDel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnDel.Location = new System.Drawing.Point(544, 192);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(32, 24);
            this.btnDel.TabIndex = 38;
            this.btnDel.Text = "Del";
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAdd.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnAdd.Location = new System.Drawing.Point(576, 192);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(32, 24);
            this.btnAdd.TabIndex = 37;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // fgRules
            // 
            this.fgRules.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.fgRules.AllowEditing = false;
            this.fgRules.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.fgRules.ColumnInfo = resources.GetString("fgRules.ColumnInfo");
            this.fgRules.ExtendLastCol = true;
            this.fgRules.Location = new System.Drawing.Point(8, 24);
            this.fgRules.Name = "fgRules";
            this.fgRules.Rows.Count = 2;
            this.fgRules.Rows.DefaultSize = 18;
            this.fgRules.Size = new System.Drawing.Size(600, 168);
            this.fgRules.StyleInfo = resources.GetString("fgRules.StyleInfo");
            this.fgRules.TabIndex = 4;
            this.fgRules.Click += new System.EventHandler(this.fgRules_Click);
            this.fgRules.DoubleClick += new System.EventHandler(this.fgRules_DoubleClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnCancel.Location = new System.Drawing.Point(504, 448);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(56, 24);
            this.btnCancel.TabIndex = 21;
            this.btnCancel.Text = "Cancel";
            // 
            // cmdOK
            // 
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.cmdOK.Location = new System.Drawing.Point(568, 448);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(56, 24);
            this.cmdOK.TabIndex = 20;
            this.cmdOK.Text = "OK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // btnTestRules
            // 
            this.btnTestRules.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnTestRules.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTestRules.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnTestRules.Location = new System.Drawing.Point(8, 448);
            this.btnTestRules.Name = "btnTestRules";
            this.btnTestRules.Size = new System.Drawing.Size(80, 24);
            this.btnTestRules.TabIndex = 40;
            this.btnTestRules.Text = "Test Rules";
            this.btnTestRules.Click += new System.EventHandler(this.btnTestRules_Click);
            // 
            // frmDispersalRuleList
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(632, 478);
            this.Controls.Add(this.btnTestRules);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDispersalRuleList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Movement Rule List";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDefaultProbs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgDefaultProbs)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fgRules)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion
		
		public SpatialEngine.DispersalRuleList GetModifiedRuleList()
		{
			return m_RuleList;
		}
		
		/// <summary>
		/// Rebuilds the rule table from the copy. Row 0 is the header, so rule i goes in row i + 1
		/// with its name, type and text form. Setting the row count first removes the rows of rules
		/// that were deleted.
		/// </summary>
		private void DisplayRuleListInTable()
		{
			fgRules.Rows.Count = m_RuleList.NumRules() + 1;
			if (m_RuleList.NumRules() > 0)
			{
				for (int i = 0; i < m_RuleList.NumRules(); i++)
				{
					SpatialEngine.DispersalRule r = m_RuleList.GetRule(i);
					fgRules[i + 1, 0] = r.GetName();
					switch(r.GetDispersalRuleType())			
					{
						case SpatialEngine.DispersalRuleTypes.DispersalRuleTypesEnum.Landscape:
							fgRules[i + 1, 1] = "Landscape";
							break;
						case SpatialEngine.DispersalRuleTypes.DispersalRuleTypesEnum.Population:
							fgRules[i + 1, 1] = "Population";
							break;
						default:
							fgRules[i + 1, 1] = string.Empty;
							break;
					}
					fgRules[i + 1, 2] = r.ToString();
				}
			}
		}
		
		/// <summary>
		/// Sums row 1 across every column and accepts a total within 0.001 of 1. For example 0.33 +
		/// 0.33 + 0.33 = 0.99 fails, while 0.333 + 0.333 + 0.334 passes. Each call also restyles
		/// the row as "BadSum" or "Normal", so calling it changes what the user sees.
		/// </summary>
		private bool CheckDefaultProbsSumTo1()
		{
			double sum = 0.0;
			
			for (int i = 0; i < fgDefaultProbs.Cols.Count; i++)
				sum += Convert.ToDouble(fgDefaultProbs[1, i]);

			if (Math.Abs(1 - sum) > 0.001)
			{
				for (int i = 0; i < fgDefaultProbs.Cols.Count; i++)
					fgDefaultProbs.SetCellStyle(1, i, fgDefaultProbs.Styles["BadSum"]);
				
				return false;
			}
			else
			{
				for (int i = 0; i < fgDefaultProbs.Cols.Count; i++)
					fgDefaultProbs.SetCellStyle(1, i, fgDefaultProbs.Styles["Normal"]);
					
				return true;
			}
		}
		
		/// <summary>
		/// Draws on an off-screen bitmap and gives the picture box a new copy of it, disposing the
		/// old image first. The picture box therefore never holds the bitmap that is disposed at
		/// the end.
		/// </summary>
		private void DrawDefaultProbsCurve()
		{
			Bitmap b = new Bitmap(picDefaultProbs.Width, picDefaultProbs.Height);
			Graphics g = Graphics.FromImage(b);
			g.Clear(Color.FromKnownColor(KnownColor.Window));
			
			// When the row does not sum to 1, a centred red message replaces the curve and gives
			// the actual sum to four places.
			if (!CheckDefaultProbsSumTo1())
			{
				System.Drawing.Brush errBr = new SolidBrush(Color.Red);
				Font errFont = new Font("Arial", 16);
				double sum = 0.0;
				
				for (int i = 0; i < fgDefaultProbs.Cols.Count; i++)
					sum += Convert.ToDouble(fgDefaultProbs[1, i]);
				
				SizeF sz = g.MeasureString("Error: Probabilities sum to " + sum.ToString("0.0000"), errFont);
				g.DrawString("Error: Probabilities sum to " + sum.ToString("0.0000"), errFont, errBr, Convert.ToSingle(picDefaultProbs.Width) / 2 - sz.Width / 2, Convert.ToSingle(picDefaultProbs.Height) / 2 - sz.Height / 2);
				
				errBr.Dispose();
				errFont.Dispose();
			}
			else
			{
				// The plot area leaves 30 pixels on the left for the y labels, 10 pixels above, 10
				// on the right, and 30 below for the x labels.
				Rectangle r = new Rectangle(30, 10, picDefaultProbs.Width - 40, picDefaultProbs.Height - 40);
				Pen axesPen = new Pen(Color.Black, 2);
				Brush br = new SolidBrush(Color.Blue);
				Brush brText = new SolidBrush(Color.Black);
				
				//draw axes..
				g.DrawLine(axesPen, r.X, r.Y - 1, r.X, r.Bottom);
				g.DrawLine(axesPen, r.X, r.Bottom, r.Right + 1, r.Bottom);
				
				Font f = new Font("Arial", 8);
				SizeF sizeText = g.MeasureString("0.0", f);
				g.DrawString(Convert.ToDouble(0).ToString("0.0"), f, brText, r.X - 2 - sizeText.Width, r.Bottom + 2);
				
				// The y axis gets ticks at steps of 0.2 up to 1.0, each z fifths of the height
				// above the bottom. With r.Height of 120, the 0.4 tick sits 48 pixels up.
				for (int z = 1; z <= 5; z++)
				{
					g.DrawLine(axesPen, r.X - 4, Convert.ToInt32(r.Bottom - z * (Convert.ToDouble(r.Height) / 5)), r.X, Convert.ToInt32(r.Bottom - z * (Convert.ToDouble(r.Height) / 5)));
					g.DrawString(Convert.ToDouble(z * 1.0 / 5).ToString("0.0"), f, brText, r.X - 4 - sizeText.Width, Convert.ToInt32(r.Bottom - z * (Convert.ToDouble(r.Height) / 5)) - sizeText.Height / 2);
				}

				sizeText = g.MeasureString("5", f);
				// The x axis gets one tick per distance from 1 to m_MaxDistance, spaced r.Width /
				// m_MaxDistance apart; distance 0 lies on the y axis.
				for (int z = 1; z <= m_MaxDistance; z++)
				{
					g.DrawLine(axesPen, Convert.ToInt32(r.X + z * (Convert.ToDouble(r.Width) / m_MaxDistance)), r.Bottom, Convert.ToInt32(r.X + z * (Convert.ToDouble(r.Width) / m_MaxDistance)), r.Bottom + 4);
					g.DrawString(z.ToString(), f, brText, Convert.ToInt32(r.X + z * (Convert.ToDouble(r.Width) / m_MaxDistance)) - sizeText.Width / 2, r.Bottom + 5);
				}
				
				//..finished drawing axes
				
				Point [] p = new Point [m_MaxDistance + 1 + 2];
                // p holds one point per distance plus the bottom-right and bottom-left corners,
                // which close the filled area under the curve. A probability v plots at r.Bottom -
                // r.Height * v, so 0.5 lands halfway up.
                p[0] = new Point(r.X, r.Bottom - Convert.ToInt32(r.Height * Convert.ToDouble(fgDefaultProbs[1, 0])));
                
				// The loop walks the grid columns while the spacing uses m_MaxDistance, so the two
				// must agree, with Cols.Count equal to m_MaxDistance + 1, before this runs.
				for (int z = 1; z < fgDefaultProbs.Cols.Count; z++)
				{
                    p[z] = new Point(Convert.ToInt32(r.X + z * (Convert.ToDouble(r.Width) / m_MaxDistance)), r.Bottom - Convert.ToInt32(r.Height * Convert.ToDouble(fgDefaultProbs[1, z])));
                    g.DrawLine(axesPen, p[z - 1], p[z]);
				}
				
				p[fgDefaultProbs.Cols.Count] = new Point(r.Right, r.Bottom);
				p[fgDefaultProbs.Cols.Count + 1] = new Point(r.X, r.Bottom);
				g.FillPolygon(br, p);
				
				axesPen.Dispose();
				br.Dispose();
				brText.Dispose();
				f.Dispose();
			}

			if (picDefaultProbs.Image != null)
				picDefaultProbs.Image.Dispose();
			picDefaultProbs.Image = new Bitmap(b);
			g.Dispose();
			b.Dispose();
		}
		
		/// <summary>
		/// Returns true only when the chosen editor closed with OK; callers use this to decide
		/// whether to refresh the table.
		/// </summary>
		private bool EditRule(SpatialEngine.DispersalRule r)
		{
			Form frm = frmAddRule.GetRuleForm(m_Project, r, m_PopIndex);
			bool ok = frm.ShowDialog() == DialogResult.OK;
			frm.Dispose();
			return ok;
		}

		
		/// <summary>
		/// Accepts only a whole number above 0: "0", "-2", "3.5" and blank text all keep focus in
		/// the box.
		/// </summary>
		private void txtMaxDist_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			int dist;
			if (txtMaxDist.Text.Equals(string.Empty) || txtMaxDist.Text.Trim().Equals(string.Empty) || !int.TryParse(txtMaxDist.Text, out dist) || dist <= 0)
				e.Cancel = true;
		}

		/// <summary>
		/// Resizes the grid to the new maximum distance. Growing from 10 to 12 adds columns 11 and
		/// 12 with probability 0, so the sum is unchanged. Shrinking drops the highest distances
		/// along with their probabilities.
		/// </summary>
		private void txtMaxDist_Validated(object sender, System.EventArgs e)
		{
			fgDefaultProbs.Cols.Count = Convert.ToInt32(txtMaxDist.Text) + 1;
			if (Convert.ToInt32(txtMaxDist.Text) > m_MaxDistance)
			{
				for (int i = m_MaxDistance + 1; i < fgDefaultProbs.Cols.Count; i++)
				{
					fgDefaultProbs.Cols[i].DataType = typeof(double);
					fgDefaultProbs.Cols[i].Format = "0.00";
					fgDefaultProbs.Cols[i].Width = 50;
					fgDefaultProbs.Cols[i].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
					fgDefaultProbs.Cols[i].TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
					fgDefaultProbs[0,i] = i.ToString();
					fgDefaultProbs[1, i] = 0.0;
				}
			}
			
			// Updated before drawing so the tick spacing matches the new column count.
			m_MaxDistance = Convert.ToInt32(txtMaxDist.Text);
			
			DrawDefaultProbsCurve();
			// The probabilities reach the copy only when they sum to 1; until the row is fixed,
			// the copy keeps its last valid set.
			if (CheckDefaultProbsSumTo1())
			{
				float []probs = new float [fgDefaultProbs.Cols.Count];
				for (int i = 0; i < fgDefaultProbs.Cols.Count; i++)
					probs[i] = Convert.ToSingle(fgDefaultProbs[1, i]);
				
				m_RuleList.SetDefaultLocationProbs(probs);
			}
		}

		/// <summary>
		/// Rejects anything that is not a number from 0 to 1 inclusive, and the editor stays open.
		/// </summary>
		private void fgDefaultProbs_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
		{
			double value;
			if (!double.TryParse(fgDefaultProbs.Editor.Text, out value) || value < 0 || value > 1)
				e.Cancel = true;
		}

		/// <summary>
		/// The Poisson and file loaders also call this directly with null arguments, so it must not
		/// use sender or e.
		/// </summary>
		private void fgDefaultProbs_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			DrawDefaultProbsCurve();

			if (CheckDefaultProbsSumTo1())
			{
				float []probs = new float [fgDefaultProbs.Cols.Count];
				for (int i = 0; i < fgDefaultProbs.Cols.Count; i++)
					probs[i] = Convert.ToSingle(fgDefaultProbs[1, i]);
				
				m_RuleList.SetDefaultLocationProbs(probs);
			}
		}

		/// <summary>
		/// The dialog stays open while the row is off. On OK the form is hidden rather than closed,
		/// so the caller can still read the edited list.
		/// </summary>
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			if (!CheckDefaultProbsSumTo1())
			{
				MessageBox.Show(this, "The probabilities in the movement table must sum to 1 in order to continue.");
			}
			else
			{
				DialogResult = DialogResult.OK;
				this.Hide();
			}
		}
		
		private void btnOpen_Click(object sender, System.EventArgs e)
		{
			// fgRules.Row counts the header as row 0, so the rule index is Row - 1; the bounds
			// check also covers an empty list.
			if (fgRules.Row > 0 && fgRules.Row <= m_RuleList.NumRules())
				if (EditRule(m_RuleList.GetRule(fgRules.Row - 1)))
					DisplayRuleListInTable();
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			frmAddRule frm = new frmAddRule(m_Project, m_PopIndex);
			if (frm.ShowDialog() == DialogResult.OK)
			{
				// The add dialog can return several rules at once, and all of them are appended in
				// order.
				SpatialEngine.DispersalRule [] rs = frm.GetRules();
				for (int i = 0; i < rs.Length; i++)
					m_RuleList.Add(rs[i]);
				
				DisplayRuleListInTable();
			}
			frm.Dispose();
		}

		private void btnDel_Click(object sender, System.EventArgs e)
		{
			if (fgRules.Row > 0 && fgRules.Row <= m_RuleList.NumRules())
			{
				if (MessageBox.Show(this, "Are you sure you want to delete the rule " + m_RuleList.GetRule(fgRules.Row - 1).GetName() + "?",
										"Delete Rule", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					m_RuleList.Delete(fgRules.Row - 1);
					DisplayRuleListInTable();
				}
			}
		}
		
		private void fgRules_DoubleClick(object sender, System.EventArgs e)
		{
			btnOpen_Click(sender, e);
		}
		
		private void fgDefaultProbs_Click(object sender, EventArgs e)
		{
		}

		private void btnTestRules_Click(object sender, EventArgs e)
		{
			frmDispersalRuleListTest frm = new frmDispersalRuleListTest(m_Project, m_PopIndex);
			frm.ShowDialog(this);
			frm.Dispose();
		}

		private void fgRules_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Returns k! as a double, which stays finite well past 13!, the first factorial too large
		/// for an int. Values of 0 and 1 give 1, and 5 gives 120.
		/// </summary>
		private double Factorial(int k)
		{
    		double res=1;
    		
    		for (int i = k; i > 1; i--)
				res *= i;
				
    		return res;
		}
		
		/// <summary>
		/// Fills the row with Poisson probabilities P(i) = mean^i e^-mean / i!, rounded to 4
		/// places. The prompt offers 0 to the maximum, with a default of maxDist / 4 rounded by
		/// Convert.ToInt32, so a maximum of 10 gives 2. Example with mean 2 and maximum 3: the row
		/// is 0.1353, 0.2707, 0.2707, 0.1804, and the unrounded sum is about 0.8571. The missing
		/// 0.1429 goes to distance 3, making it 0.3233, and the row then totals 1.0000.
		/// </summary>
		private void btnPoisson_Click(object sender, EventArgs e)
		{
			double maxDist = Convert.ToDouble(txtMaxDist.Text);
			frmAskInt frm = new frmAskInt("Poisson", "Enter an integer for the most likely distance moved.",
			                                  0, Convert.ToInt32(maxDist), Convert.ToInt32(maxDist / 4));
			if (frm.ShowDialog() == DialogResult.OK)
			{
				int mean = frm.AskInt;
				double sum = 0.0;
				for (int i = 0; i < fgDefaultProbs.Cols.Count; i++)
				{
					double temp = Math.Pow(Convert.ToDouble(mean), Convert.ToDouble(i)) * Math.Pow(Math.E, Convert.ToDouble(-mean)) / Factorial(i);
                    fgDefaultProbs[1, i] = Math.Round(temp, 4);
                    
                    // The sum uses the unrounded terms, so the rounded row can differ from 1 by a
                    // few ten-thousandths, which the 0.001 tolerance absorbs.
                    sum += temp;
    			}
    			
				if (sum < 1)
				{
					//adjust the last cell if the sum of the row is under 1; 
					//this way you may lose some probability, but the row will always sum to 1.
					int lastNonzeroIndex = fgDefaultProbs.Cols.Count - 1;
				
					while (lastNonzeroIndex > 0 && Convert.ToDouble(fgDefaultProbs[1, lastNonzeroIndex]) == 0) lastNonzeroIndex--;
				
					fgDefaultProbs[1, lastNonzeroIndex] = Math.Round(Convert.ToDouble(fgDefaultProbs[1, lastNonzeroIndex]) + (1.0 - sum), 4);
				}
				
				// Calling the edit handler makes the curve, the sum check and the stored
				// probabilities follow the new row.
				fgDefaultProbs_AfterEdit(null, null);
			}
			frm.Dispose();
		}

        /// <summary>
        /// Reads one probability per line, and the line count sets the maximum distance, so a file
        /// of 6 lines gives distances 0 to 5.
        /// </summary>
        private void btnFromFile_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dlg = new OpenFileDialog();
            
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                System.IO.StreamReader sr = new System.IO.StreamReader(dlg.FileName);
                
                //open vertical file
                string line = "";
                System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();
                do
                {
                    line = sr.ReadLine();
                    if (line != null) values.Add(line.Trim());
                } while (line != null);
                sr.Close();
                
                double number;
                // An empty file, or any line that does not parse, including a blank one, rejects
                // the whole file and leaves the grid as it was.
                bool numbers = values.Count > 0;
                for (int i = 0; i < values.Count; i++)
                    numbers = numbers && double.TryParse(values[i], out number);
                if (!numbers)
                {
                    MessageBox.Show(this, "Please specify a file with one probability on each line.");
                    dlg.Dispose();
                    return;
                }
                
                // Setting Text does not raise the validation events, so Validated is called
                // directly to resize the grid to values.Count columns before they are filled.
                txtMaxDist.Text = (values.Count - 1).ToString();
                txtMaxDist_Validated(null, null);
                
                double sum = 0;
                for (int i = 0; i < fgDefaultProbs.Cols.Count; i++)
                {
                    double val = Math.Round(Convert.ToDouble(values[i]), 4);
                    fgDefaultProbs[1, i] = val;
                    
                    sum += val;
                }
                
				// Here the sum is of the rounded values. A file totalling 0.9 gets 0.1 added to
				// its last nonzero entry; a file totalling more than 1 is left unchanged, and the
				// sum check then shows the error.
				if (sum < 1)
				{
					//adjust the last cell if the sum of the row is under 1; 
					//this way you may lose some probability, but the row will always sum to 1.
					int lastNonzeroIndex = fgDefaultProbs.Cols.Count - 1;
				
					while (lastNonzeroIndex > 0 && Convert.ToDouble(fgDefaultProbs[1, lastNonzeroIndex]) == 0) lastNonzeroIndex--;
				
					fgDefaultProbs[1, lastNonzeroIndex] = Math.Round(Convert.ToDouble(fgDefaultProbs[1, lastNonzeroIndex]) + (1.0 - sum), 4);
				}
				
                // Runs the shared path to redraw the curve, check the sum and store the loaded row
                // in the copy.
                fgDefaultProbs_AfterEdit(null, null);
            }
            dlg.Dispose();
        }
    }
}
