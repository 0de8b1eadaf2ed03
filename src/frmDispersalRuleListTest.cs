/*
 * Previews where a population's dispersal rules send individuals from one point. The constructor
 * preloads the population's rule list, lists the rules with unchecked test boxes, fills the
 * background choices and draws once. DrawRuleTest reads the checked rules and turns a pixel origin
 * (a click, or the box centre) into map units. It asks the rule list for a probability table by
 * direction and distance, and paints each entry of at least 0.000001 as a 45-degree pie slice,
 * coloured between the two colour buttons, over the chosen landscape picture. Rule edits, clicks,
 * colour picks, resizes and background changes redraw, and closing unloads the rules.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Spatial
{
	/// <summary>
	/// Previews the destination probabilities of a population's dispersal rules.
	/// </summary>
	public partial class frmDispersalRuleListTest : System.Windows.Forms.Form
	{
		#region Variables
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cboBG;
		private SpatialEngine.SpatialProject m_Project;
		private SpatialEngine.DispersalRuleList m_RuleList;
		private SpatialEngine.SPopulation m_Population;
		private C1.Win.C1FlexGrid.C1FlexGrid fgRules;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblProbMax;
		private System.Windows.Forms.Button btnColorMax;
		private System.Windows.Forms.Button btnColorMin;
		private System.Windows.Forms.Label lblProbMin;
		private System.Windows.Forms.Label lblMin;

		/// <summary>
		/// Landscape picture drawn under the slices, or null for the plain window colour; disposed
		/// before every replacement.
		/// </summary>
		private System.Drawing.Bitmap m_BG;

		#endregion

		#region Constructor
		/// <summary>
		/// constructor
		/// </summary>
		public frmDispersalRuleListTest(SpatialEngine.SpatialProject prj, int populationIndex)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_Project = prj;
			m_Population = m_Project.GetPopulation( populationIndex );
			m_RuleList = m_Project.GetSimulationInfo().GetRuleList( populationIndex );
            // Counterpart of the UnloadRules call in the Closing handler.
            m_RuleList.PreloadRules( 0, m_Population.GetBoundsX(), m_Population.GetBoundsY() );

			//fill fgRules
			fgRules.Rows.Count = m_RuleList.NumRules()+1;
			for (int i=0; i < m_RuleList.NumRules(); i++)
			{
				// Grid row 0 is the fixed header, so rule i sits in row i+1.
				fgRules[i+1, 0] = false; //start with nothing checked like old version
				fgRules[i+1, 1] = m_RuleList.GetRule(i).GetName();
			}
			
			//fill cboBG
			if (m_Project.NumLandscapes() > 0)
				for (int i = 0; i < m_Project.NumLandscapes(); i++)
					cboBG.Items.Add(m_Project.GetLandscape(i).Name());
			// Index 0 is the designer's "None" item, so landscape i sits at index i+1, and the
			// handlers subtract 1 to get it back.
			cboBG.SelectedIndex = 0; //and for view background
			m_BG = null;

			// -1,-1 lies outside the box, so the origin falls back to the centre.
			DrawRuleTest(-1,-1);
		}
		#endregion

		#region Drawing
		private void DrawRuleTest(int x, int y)
		{
			int iX, iY, iMax;

			bool[] testRules = new bool[  fgRules.Rows.Count - 1];
			for (int i=0; i < testRules.Length; i++)
				testRules[i] = Convert.ToBoolean(fgRules[i+1, 0]); //adjust fg index for fixed row!

			// Map units per pixel, e.g. bounds 1136 over a width of 568 gives 2, so pixel 284
			// becomes map unit 568.
			float mapUnitsX = (Convert.ToSingle(m_Population.GetBoundsX()) / (float)pictureBox1.Width);
			float mapUnitsY = (Convert.ToSingle(m_Population.GetBoundsY()) / (float)pictureBox1.Height);

			if ((x >= 0) && (x < pictureBox1.Width) && (y >= 0) && (y < pictureBox1.Height))
			{
				//move origin to where clicked
				iX = x;
				iY = y;
			}
			else
			{
				//centre cell
				iX = pictureBox1.Width / 2;
				iY = pictureBox1.Height / 2;
			}

			float yFromNorth = 0;  //test app doesn't rotate and flip, we just assume north of the landscape is north of everything
			// The table is indexed [direction, distance step]; the drawing loop reads directions 0
			// to 7.
			float[, ] probabilities = m_RuleList.TestCompile( Convert.ToInt32(mapUnitsX * iX), Convert.ToInt32(mapUnitsY * iY), ref yFromNorth, testRules);
			iMax = probabilities.GetUpperBound(1) + 1;

			// find the range
			float fMax = 0;	//full range to generate colours
			// Entries under 0.000001 count as zero and are kept out of the minimum, so fMin stays
			// 1000 if none pass.
			float fMin = 1000;
			float fSumSeen = 0;
			for (int j = 0; j <= probabilities.GetUpperBound(0); j++)
			{
				for (int k = 0; k <= probabilities.GetUpperBound(1); k++)
				{
					fMax = Math.Max( fMax, probabilities[j, k] );
					if (probabilities[j, k]>= 0.000001) 
						fMin = Math.Min( fMin, probabilities[j, k] );
					fSumSeen += probabilities[j, k];
				}
			}

			//handle some problems
			lblMin.Enabled = (fMax != fMin);
			btnColorMin.Enabled = (fMax != fMin);
			// Shows the largest entry as a share of the whole table, e.g. entries 3 and 1 give
			// 0.750000; overwritten below when everything is near zero.
			lblProbMax.Text = "Prob = " + Convert.ToSingle(fMax/fSumSeen).ToString("0.000000");

			SpatialEngine.ColorGradient cgradient = null;
			// Here cgradient stays null, which is harmless because no entry passes the drawing
			// threshold either.
			if (fMax< 0.000001)
			{
				lblProbMax.Text = "Prob = 0";
				lblProbMin.Text = "Prob = 0";
			}
			else if (fMax == fMin)
			{
				// With one distinct value the gradient starts at 0 so that value still gets the
				// max colour.
				cgradient = new SpatialEngine.ColorGradient(
					0, Convert.ToDouble(fMax), btnColorMin.BackColor, btnColorMax.BackColor);
				lblProbMin.Text = "";
			}
			else
			{
				cgradient = new SpatialEngine.ColorGradient(
					fMin, Convert.ToDouble(fMax), btnColorMin.BackColor, btnColorMax.BackColor);
				lblProbMin.Text = "Prob = " + Convert.ToSingle(fMin/fSumSeen).ToString("0.000000");
			}

			// create new graphic object
			Bitmap bitmap = new Bitmap(pictureBox1.Width, pictureBox1.Height);
			Graphics g = Graphics.FromImage(bitmap);
			// Slices go on a separate bitmap so they can be blended onto the background in one
			// pass.
			Bitmap tmp = new System.Drawing.Bitmap(pictureBox1.Width, pictureBox1.Height);
			Graphics tmpg = Graphics.FromImage(tmp);
			// copy the background into it
			if (m_BG == null)
				g.Clear( Color.FromKnownColor(KnownColor.Window) );
			else
				g.DrawImage(m_BG, 0, 0, pictureBox1.Width, pictureBox1.Height);

			//Draw the rules
			Brush b;
			for ( int cell = 0; cell < 8; cell++ )
			{
				// Draws from the farthest step inward so smaller, nearer pies paint over larger
				// ones and every ring stays visible.
				for ( int mapUnits = iMax-1; mapUnits >= 0; mapUnits--)
				{
					if (probabilities[cell, mapUnits] >= 0.000001) 
					{
						b = new SolidBrush(cgradient.GetGradientColor(Convert.ToDouble(probabilities[cell, mapUnits])));
						// Radius is (step+1) map units in pixels, e.g. step 3 at 2 units per pixel
						// gives radius 2 and a 4-pixel square; the start angle (cell-0.5)*45-90
						// centres cell 0 straight up and moves clockwise, cell 2 pointing right.
						tmpg.FillPie(b, (float)(iX - Convert.ToInt32(Convert.ToSingle(mapUnits+1)/mapUnitsX)), (float)(iY - Convert.ToInt32(Convert.ToSingle(mapUnits+1)/mapUnitsY)), 2*(Convert.ToSingle(mapUnits+1)/mapUnitsX), 2*(Convert.ToSingle(mapUnits+1)/mapUnitsY), (Convert.ToSingle(cell)-0.5F)*360F/8F-90F, 45F);
						b.Dispose();
					}
				}
			}

			//lighten a bitmap and draw it on the BG
			System.Drawing.Imaging.ColorMatrix cMatrix = new System.Drawing.Imaging.ColorMatrix();
			// Scales alpha to 0.65 so the background shows through the slices while RGB is kept.
			cMatrix.Matrix33 = 0.65F;
			cMatrix.Matrix44 = 1;
			cMatrix.Matrix22 = cMatrix.Matrix11 = cMatrix.Matrix00 = 1;
			System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();
			ia.SetColorMatrix(cMatrix);
			g.DrawImage(tmp, 
				new System.Drawing.Rectangle( 0, 0, bitmap.Width, bitmap.Height),
				0, 
				0, 
				bitmap.Width, 
				bitmap.Height,
				GraphicsUnit.Pixel, 
				ia);

			// The picture box receives a managed copy, which is why bitmap can be disposed straight
			// after; the previous picture is disposed first.
			if (pictureBox1.Image != null)
				pictureBox1.Image.Dispose();
			pictureBox1.Image = new Bitmap(bitmap);

			bitmap.Dispose();
			g.Dispose();
			tmp.Dispose();
			tmpg.Dispose();

		}

		private void btnColorMax_Click(object sender, System.EventArgs e)
		{
			ColorDialog colourDlg = new ColorDialog();
			colourDlg.Color = btnColorMax.BackColor;
			colourDlg.FullOpen = true;
			if (colourDlg.ShowDialog( this ) == DialogResult.OK)
			{
				btnColorMax.BackColor = colourDlg.Color;
				// Redraws from the centre, so a clicked origin is reset.
				DrawRuleTest(-1,-1);
			}
			colourDlg.Dispose();
		}

		private void btnColorMin_Click(object sender, System.EventArgs e)
		{
			ColorDialog colourDlg = new ColorDialog();
			colourDlg.Color = btnColorMin.BackColor;
			colourDlg.FullOpen = true;
			if (colourDlg.ShowDialog( this ) == DialogResult.OK)
			{
				btnColorMin.BackColor = colourDlg.Color;
				DrawRuleTest(-1,-1);
			}
			colourDlg.Dispose();
		}
		

		#endregion

		#region Subs and Functions
		private void panel1_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			// Keeps OK 8 pixels from the panel's right edge when it resizes.
			btnOK.Left = panel1.Width - btnOK.Width - 8;
		}

		private void fgRules_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			DrawRuleTest(-1,-1);
		}

		private void fgRules_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// Only the test checkbox column can be edited; rule names stay read-only.
			e.Cancel = (e.Col != 0);
		}

		private void pictureBox1_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			// Mono lays the box out while InitializeComponent runs, before the constructor has
			// set the rules; the constructor draws once they are set.
			if (m_RuleList == null)
				return;
			if (m_BG != null)
				m_BG.Dispose();

			// The picture is rebuilt at the box's new size, since GetPicture takes its dimensions.
			if (cboBG.SelectedIndex > 0)
				m_BG = m_Project.GetLandscape(cboBG.SelectedIndex - 1).GetPicture(0, pictureBox1.Width, pictureBox1.Height);
			else
				m_BG = null;

			DrawRuleTest(-1,-1);

		}
		
		private void pictureBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DrawRuleTest(e.X,e.Y);
		}

		private void cboBG_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_BG != null)
				m_BG.Dispose();

			// Subtract 1 to skip the "None" item.
			if (cboBG.SelectedIndex > 0)
				m_BG = m_Project.GetLandscape(cboBG.SelectedIndex - 1).GetPicture(0, pictureBox1.Width, pictureBox1.Height);
			else
				m_BG = null;

			DrawRuleTest(-1,-1);
		}

		private void frmDispersalRuleListTest_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Releases what the constructor preloaded.
			m_RuleList.UnloadRules();
		}

		#endregion

		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
		
		}
	}
}
