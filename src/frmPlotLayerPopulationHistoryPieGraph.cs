/*
 * A modal dialog edits the settings of a pie-graph plot layer that charts a population's history
 * over chosen regions and time steps. The constructor copies the layer's name, population, colour
 * criteria, radius, label and title options, time-step range and regions into the controls,
 * scaling stored region fractions to grid pixels. Nearly every control change calls
 * DrawNodePreview, which paints a sample pie with equal slices in the criteria colours, plus
 * optional sample labels and a sample title. OK validates the inputs and then writes every setting
 * back into the same layer object. Preview builds a separate layer from the same inputs and shows
 * it, leaving the original alone. The colour grid relies on a cell style named after each row
 * index holding that row's colour.
 */
namespace Spatial {
	using System;
	using System.Drawing;
    using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using SpatialEngine;

	public class frmPlotLayerPopulationHistoryPieGraph : System.Windows.Forms.Form {
		#region module constants
		/// <summary>
		/// Stored region coordinates are fractions. The grid shows them multiplied by these sizes,
		/// and OK and Preview divide them back, so 0.5 of the width appears as 324.
		/// </summary>
		private const double REGION_EDIT_WIDTH = 648;
		private const double REGION_EDIT_HEIGHT = 336;
		#endregion

		#region modular vars
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Button btnColorDel;
		private System.Windows.Forms.Button btnColorAdd;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.LinkLabel lnkPopulation;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		protected System.Windows.Forms.TextBox txtName;
		/// <summary>
		/// The layer being edited. Only cmdOK_Click writes to it, and only after its checks pass.
		/// </summary>
		private PlotLayerPopulationHistoryPieGraph m_Layer;
		private C1.Win.C1FlexGrid.C1FlexGrid vsColor;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private C1.Win.C1FlexGrid.C1FlexGrid fgRegions;
		private System.Windows.Forms.Button cmdEditRegions;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtTimeStepEnd;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtTimeStepStart;
		private System.Windows.Forms.ComboBox cboSize;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.PictureBox picNodePreview;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.RadioButton radioTitleTop;
		private System.Windows.Forms.RadioButton radioTitleLeft;
		private System.Windows.Forms.RadioButton radioTitleBottom;
		private System.Windows.Forms.RadioButton radioTitleRight;
		private System.Windows.Forms.CheckBox chkTitle;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.RadioButton radioLabelsNone;
		private System.Windows.Forms.RadioButton radioLabelsTotal;
		private System.Windows.Forms.RadioButton radioLabelsAverage;
		private System.Windows.Forms.RadioButton radioLabelsPercent;
		private System.Windows.Forms.RadioButton radioTitleTopLeft;
		private System.Windows.Forms.RadioButton radioTitleBottomLeft;
		private System.Windows.Forms.RadioButton radioTitleTopRight;
		private System.Windows.Forms.RadioButton radioTitleBottomRight;
		private System.Windows.Forms.Button btnTitleFont;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnTitleColor;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button btnLabelColor;
		private System.Windows.Forms.Button btnLabelFont;
		/// <summary>
		/// Project the populations come from. Criteria are built and displayed against the
		/// population at m_PopIndex.
		/// </summary>
		private SpatialProject m_PrjRef;
		/// <summary>
		/// Working population index. The population picker changes it, and it is written to the
		/// layer only on OK.
		/// </summary>
		private int m_PopIndex;
		/// <summary>
		/// Fonts chosen for the title and the labels. While either is null, the preview leaves out
		/// the title or the labels respectively.
		/// </summary>
		private System.Drawing.Font m_TitleFont;
		private System.Drawing.Font m_LabelFont;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion


		#region constructors/destructors
		/// <summary>
		/// Loads the layer's current settings into the controls. The colour rows are filled before
		/// the radius and radio buttons are set, because those settings raise change events that
		/// redraw the preview from the colour grid.
		/// </summary>
		public frmPlotLayerPopulationHistoryPieGraph(SpatialProject prjRef, PlotLayerPopulationHistoryPieGraph layer) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_PrjRef = prjRef;
			m_Layer = layer;

			// Make some grid columns invisible
			this.fgRegions.Cols[1].Visible = false;
			// Columns 1, 4 and 5 hold shape, width and height. They stay in the grid so OK can
			// save them, but they are not shown.
			this.fgRegions.Cols[4].Visible = false;
			this.fgRegions.Cols[5].Visible = false;

			// Populate data from structure
			m_PopIndex = m_Layer.GetPopulationIndex();
			txtName.Text = m_Layer.GetName();
			this.Text = m_Layer.GetName();
			lnkPopulation.Text = m_PrjRef.GetPopulation(m_PopIndex).Name();
			// Each criterion becomes one row. Column 0 gets a cell style named after the row
			// index, whose back colour is that criterion's colour, and column 1 gets the
			// criterion's text for the current population. Other handlers look the style up by
			// that same name, so the name must match the row index.
			if (m_Layer.UsingColorCriteria()) {
				BioLib.IndividualCriteriaList criteriaList = m_Layer.GetColorCriteria();
				vsColor.Rows.Count = criteriaList.GetNumCriteria();
				for (int i = 0; i<criteriaList.GetNumCriteria(); i++) {
					C1.Win.C1FlexGrid.CellStyle localStyle = vsColor.Styles.Add(i.ToString(), vsColor.Styles["Normal"]);
					localStyle.BackColor = m_Layer.GetColorCriteriaColor(i);
					vsColor.SetCellStyle(i, 0, localStyle);
					vsColor[i, 1] = criteriaList.GetCriteriaString(m_PrjRef.GetPopulation(m_PopIndex), i);
				}
			} else {
				// With no colour criteria the grid is empty. The preview draws that as a plain
				// circle outline, and OK and Preview refuse to continue.
				vsColor.Rows.Count = 0;
			}
			
			// Draw
			cboSize.Text = m_Layer.GetPieRadius().ToString();
			// Every label radio is cleared first so that exactly one ends up checked. A type
			// outside the four known ones falls back to None.
			radioLabelsNone.Checked = radioLabelsAverage.Checked = radioLabelsTotal.Checked = radioLabelsPercent.Checked = false;
			switch (m_Layer.GetLabelType()) {
				case PlotLabelTypes.PlotLabelTypesEnum.None:
					radioLabelsNone.Checked = true;
					break;
				case PlotLabelTypes.PlotLabelTypesEnum.Average:
					radioLabelsAverage.Checked = true;
					break;
				case PlotLabelTypes.PlotLabelTypesEnum.Total:
					radioLabelsTotal.Checked = true;
					break;
				case PlotLabelTypes.PlotLabelTypesEnum.Percent:
					radioLabelsPercent.Checked = true;
					break;
				default:
					radioLabelsNone.Checked = true;
					break;
			}
			m_LabelFont = m_Layer.GetLabelFont();
			btnLabelColor.BackColor = m_Layer.GetLabelColor();
			// A title position below zero means no title is shown. The switch's default branch
			// also unchecks the box and selects Top, so a position is ready if the title is
			// switched back on.
			chkTitle.Checked = m_Layer.GetTitlePosition() >= 0;
			m_TitleFont = m_Layer.GetTitleFont();
			btnTitleColor.BackColor = m_Layer.GetTitleColor();
			// Same pattern as the labels: all eight positions are cleared, then the stored one is
			// checked.
			radioTitleTop.Checked = radioTitleTopLeft.Checked = radioTitleTopRight.Checked = radioTitleBottom.Checked = radioTitleBottomLeft.Checked = radioTitleBottomRight.Checked = radioTitleLeft.Checked = radioTitleRight.Checked = false;
			switch (m_Layer.GetTitlePosition()) {
				case TitlePositions.TitlePositionsEnum.TopLeft:
					radioTitleTopLeft.Checked = true;
					break;
				case TitlePositions.TitlePositionsEnum.Top:
					radioTitleTop.Checked = true;
					break;
				case TitlePositions.TitlePositionsEnum.TopRight:
					radioTitleTopRight.Checked = true;
					break;
				case TitlePositions.TitlePositionsEnum.Right:
					radioTitleRight.Checked = true;
					break;
				case TitlePositions.TitlePositionsEnum.BottomLeft:
					radioTitleBottomLeft.Checked = true;
					break;
				case TitlePositions.TitlePositionsEnum.Bottom:
					radioTitleBottom.Checked = true;
					break;
				case TitlePositions.TitlePositionsEnum.BottomRight:
					radioTitleBottomRight.Checked = true;
					break;
				case TitlePositions.TitlePositionsEnum.Left:
					radioTitleLeft.Checked = true;
					break;
				default:
					this.chkTitle.Checked = false;
					radioTitleTop.Checked = true;
					break;
			}
			txtTimeStepStart.Text = m_Layer.GetTimeStepStart().ToString();
			txtTimeStepEnd.Text = m_Layer.GetTimeStepEnd().ToString();
			// Each regions row holds x, y, width and height as fractions in columns 0 to 3 and a
			// shape flag in column 4, where 0 is a rectangle and anything else an ellipse. Columns
			// 5 and 6 hold two more fractions, which go to hidden grid columns 6 and 7.
			double[,] regions = m_Layer.GetRegions();
			if (regions == null) {
				// Row 0 is the grid's caption row, so a count of one means there are no regions.
				fgRegions.Rows.Count = 1;
			} else {
				// GetUpperBound(0) is the last index, so N regions give N+1 rows counting the
				// caption row. For example, 3 regions have an upper bound of 2 and give 4 rows.
				fgRegions.Rows.Count = regions.GetUpperBound(0) + 2;
				for (int i = 0; i<=regions.GetUpperBound(0); i++) {
					// Placeholder name, kept for any region that has no entry in the names array.
					fgRegions[i+1, 0] = "TEMP";
					if (regions[i, 4] == 0) {
						fgRegions[i+1, 1] = "Rect";
					} else {
						fgRegions[i+1, 1] = "Ellipse";
					}
					// Fractions become whole grid pixels: 0.25 of the width gives 162, and 0.5 of
					// the height gives 168.
					fgRegions[i+1, 2] = Convert.ToInt32(regions[i, 0]*REGION_EDIT_WIDTH);
					fgRegions[i+1, 3] = Convert.ToInt32(regions[i, 1]*REGION_EDIT_HEIGHT);
					fgRegions[i+1, 4] = Convert.ToInt32(regions[i, 2]*REGION_EDIT_WIDTH);
					fgRegions[i+1, 5] = Convert.ToInt32(regions[i, 3]*REGION_EDIT_HEIGHT);
					fgRegions[i+1, 6] = Convert.ToInt32(regions[i, 5]*REGION_EDIT_WIDTH);
					fgRegions[i+1, 7] = Convert.ToInt32(regions[i, 6]*REGION_EDIT_HEIGHT);
				}
				string[] regionNames = m_Layer.GetRegionNames();
				// Name i goes to grid row i+1 because of the caption row.
				if (regionNames != null) {
					for (int i = 0; i<fgRegions.Rows.Count; i++) {
						if (i < regionNames.Length) {
							fgRegions[i+1, 0] = regionNames[i];
						}
					}
				}
			}
			// Draws the first preview now that the fonts, colours and title settings are loaded.
			DrawNodePreview();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if (disposing) {
				if (components != null) {
						components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region windows generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmPlotLayerPopulationHistoryPieGraph));
			this.btnPreview = new System.Windows.Forms.Button();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.vsColor = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.btnColorDel = new System.Windows.Forms.Button();
			this.btnColorAdd = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lnkPopulation = new System.Windows.Forms.LinkLabel();
			this.label1 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.txtName = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cmdEditRegions = new System.Windows.Forms.Button();
			this.fgRegions = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtTimeStepEnd = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtTimeStepStart = new System.Windows.Forms.TextBox();
			this.cboSize = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.picNodePreview = new System.Windows.Forms.PictureBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnTitleColor = new System.Windows.Forms.Button();
			this.btnTitleFont = new System.Windows.Forms.Button();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.label6 = new System.Windows.Forms.Label();
			this.btnLabelColor = new System.Windows.Forms.Button();
			this.btnLabelFont = new System.Windows.Forms.Button();
			this.radioLabelsPercent = new System.Windows.Forms.RadioButton();
			this.radioLabelsAverage = new System.Windows.Forms.RadioButton();
			this.radioLabelsTotal = new System.Windows.Forms.RadioButton();
			this.radioLabelsNone = new System.Windows.Forms.RadioButton();
			this.radioTitleBottomRight = new System.Windows.Forms.RadioButton();
			this.radioTitleTopRight = new System.Windows.Forms.RadioButton();
			this.radioTitleBottomLeft = new System.Windows.Forms.RadioButton();
			this.radioTitleTopLeft = new System.Windows.Forms.RadioButton();
			this.chkTitle = new System.Windows.Forms.CheckBox();
			this.radioTitleRight = new System.Windows.Forms.RadioButton();
			this.radioTitleBottom = new System.Windows.Forms.RadioButton();
			this.radioTitleLeft = new System.Windows.Forms.RadioButton();
			this.radioTitleTop = new System.Windows.Forms.RadioButton();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.vsColor)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fgRegions)).BeginInit();
			this.groupBox3.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnPreview
			// 
			this.btnPreview.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnPreview.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnPreview.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnPreview.Location = new System.Drawing.Point(8, 472);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(56, 24);
			this.btnPreview.TabIndex = 54;
			this.btnPreview.Text = "Preview";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.vsColor);
			this.groupBox4.Controls.Add(this.btnColorDel);
			this.groupBox4.Controls.Add(this.btnColorAdd);
			this.groupBox4.Location = new System.Drawing.Point(8, 88);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(248, 248);
			this.groupBox4.TabIndex = 52;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Coloring Criteria:";
			// 
			// vsColor
			// 
			this.vsColor.Location = new System.Drawing.Point(8, 16);
			this.vsColor.Name = "vsColor";
			this.vsColor.Rows.Fixed = 0;
			this.vsColor.Size = new System.Drawing.Size(232, 200);
			this.vsColor.TabIndex = 34;
			this.vsColor.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.vsColor_BeforeEdit);
			this.vsColor.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.vsColor_AfterEdit);
			this.vsColor.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.vsColor_CellButtonClick);
			this.vsColor.SelChange += new System.EventHandler(this.vsColor_SelChange);
			// 
			// btnColorDel
			// 
			this.btnColorDel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnColorDel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnColorDel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnColorDel.Location = new System.Drawing.Point(160, 216);
			this.btnColorDel.Name = "btnColorDel";
			this.btnColorDel.Size = new System.Drawing.Size(40, 24);
			this.btnColorDel.TabIndex = 33;
			this.btnColorDel.Text = "Del";
			this.btnColorDel.Click += new System.EventHandler(this.btnColorDel_Click);
			// 
			// btnColorAdd
			// 
			this.btnColorAdd.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnColorAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnColorAdd.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnColorAdd.Location = new System.Drawing.Point(200, 216);
			this.btnColorAdd.Name = "btnColorAdd";
			this.btnColorAdd.Size = new System.Drawing.Size(40, 24);
			this.btnColorAdd.TabIndex = 32;
			this.btnColorAdd.Text = "Add";
			this.btnColorAdd.Click += new System.EventHandler(this.btnColorAdd_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lnkPopulation);
			this.groupBox1.Location = new System.Drawing.Point(8, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(560, 40);
			this.groupBox1.TabIndex = 49;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Population:";
			// 
			// lnkPopulation
			// 
			this.lnkPopulation.AutoSize = true;
			this.lnkPopulation.Location = new System.Drawing.Point(8, 16);
			this.lnkPopulation.Name = "lnkPopulation";
			this.lnkPopulation.Size = new System.Drawing.Size(89, 17);
			this.lnkPopulation.TabIndex = 1;
			this.lnkPopulation.TabStop = true;
			this.lnkPopulation.Text = "Population Name";
			this.lnkPopulation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPopulation_LinkClicked);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(37, 17);
			this.label1.TabIndex = 45;
			this.label1.Text = "Name:";
			// 
			// btnCancel
			// 
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(424, 472);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 24);
			this.btnCancel.TabIndex = 48;
			this.btnCancel.Text = "Cancel";
			// 
			// cmdOK
			// 
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.cmdOK.Location = new System.Drawing.Point(488, 472);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 47;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(64, 8);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(504, 21);
			this.txtName.TabIndex = 46;
			this.txtName.Text = "New Layer";
			this.txtName.Validating += new System.ComponentModel.CancelEventHandler(this.txtName_Validating);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cmdEditRegions);
			this.groupBox2.Controls.Add(this.fgRegions);
			this.groupBox2.Location = new System.Drawing.Point(8, 344);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(248, 120);
			this.groupBox2.TabIndex = 55;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Regions to use in calculations:";
			// 
			// cmdEditRegions
			// 
			this.cmdEditRegions.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdEditRegions.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdEditRegions.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.cmdEditRegions.Location = new System.Drawing.Point(144, 88);
			this.cmdEditRegions.Name = "cmdEditRegions";
			this.cmdEditRegions.Size = new System.Drawing.Size(96, 24);
			this.cmdEditRegions.TabIndex = 36;
			this.cmdEditRegions.Text = "Region Editor";
			this.cmdEditRegions.Click += new System.EventHandler(this.cmdEditRegions_Click);
			// 
			// fgRegions
			// 
			this.fgRegions.BackColor = System.Drawing.SystemColors.Window;
			this.fgRegions.ColumnInfo = "8,0,0,0,0,90,Columns:0{Width:106;Caption:\"Name\";}\t1{Caption:\"Shape\";}\t2{Width:3" +
				"0;Caption:\"X\";}\t3{Width:30;Caption:\"Y\";}\t4{Width:67;Caption:\"Width\";}\t5{Capti" +
				"on:\"Height\";}\t6{Visible:False;}\t7{Visible:False;}\t";
			this.fgRegions.ExtendLastCol = true;
			this.fgRegions.ForeColor = System.Drawing.SystemColors.WindowText;
			this.fgRegions.Location = new System.Drawing.Point(8, 16);
			this.fgRegions.Name = "fgRegions";
			this.fgRegions.Rows.Count = 20;
			this.fgRegions.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.fgRegions.Size = new System.Drawing.Size(232, 72);
			this.fgRegions.TabIndex = 0;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.txtTimeStepEnd);
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Controls.Add(this.txtTimeStepStart);
			this.groupBox3.Location = new System.Drawing.Point(264, 344);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(304, 120);
			this.groupBox3.TabIndex = 56;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Timesteps to use for calculations:";
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(120, 64);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(112, 16);
			this.label4.TabIndex = 57;
			this.label4.Text = "Stop at time step:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtTimeStepEnd
			// 
			this.txtTimeStepEnd.Location = new System.Drawing.Point(240, 64);
			this.txtTimeStepEnd.Name = "txtTimeStepEnd";
			this.txtTimeStepEnd.Size = new System.Drawing.Size(48, 21);
			this.txtTimeStepEnd.TabIndex = 56;
			this.txtTimeStepEnd.Text = "200";
			this.txtTimeStepEnd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.Location = new System.Drawing.Point(120, 24);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(112, 16);
			this.label5.TabIndex = 55;
			this.label5.Text = "Begin at time step:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtTimeStepStart
			// 
			this.txtTimeStepStart.Location = new System.Drawing.Point(240, 24);
			this.txtTimeStepStart.Name = "txtTimeStepStart";
			this.txtTimeStepStart.Size = new System.Drawing.Size(48, 21);
			this.txtTimeStepStart.TabIndex = 54;
			this.txtTimeStepStart.Text = "0";
			this.txtTimeStepStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// cboSize
			// 
			this.cboSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSize.ItemHeight = 13;
			this.cboSize.Items.AddRange(new object[] {
														 "2",
														 "3",
														 "4",
														 "5",
														 "6",
														 "7",
														 "8",
														 "9",
														 "10",
														 "15",
														 "20",
														 "25",
														 "30",
														 "40",
														 "50",
														 "60",
														 "70",
														 "80",
														 "90",
														 "100"});
			this.cboSize.Location = new System.Drawing.Point(88, 24);
			this.cboSize.Name = "cboSize";
			this.cboSize.Size = new System.Drawing.Size(48, 21);
			this.cboSize.TabIndex = 4;
			this.cboSize.SelectedIndexChanged += new System.EventHandler(this.cboSize_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(8, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 17);
			this.label3.TabIndex = 2;
			this.label3.Text = "Graph radius:";
			// 
			// picNodePreview
			// 
			this.picNodePreview.BackColor = System.Drawing.SystemColors.Window;
			this.picNodePreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.picNodePreview.Location = new System.Drawing.Point(168, 112);
			this.picNodePreview.Name = "picNodePreview";
			this.picNodePreview.Size = new System.Drawing.Size(112, 112);
			this.picNodePreview.TabIndex = 0;
			this.picNodePreview.TabStop = false;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.label2);
			this.groupBox5.Controls.Add(this.btnTitleColor);
			this.groupBox5.Controls.Add(this.btnTitleFont);
			this.groupBox5.Controls.Add(this.groupBox6);
			this.groupBox5.Controls.Add(this.radioTitleBottomRight);
			this.groupBox5.Controls.Add(this.radioTitleTopRight);
			this.groupBox5.Controls.Add(this.radioTitleBottomLeft);
			this.groupBox5.Controls.Add(this.radioTitleTopLeft);
			this.groupBox5.Controls.Add(this.chkTitle);
			this.groupBox5.Controls.Add(this.radioTitleRight);
			this.groupBox5.Controls.Add(this.radioTitleBottom);
			this.groupBox5.Controls.Add(this.radioTitleLeft);
			this.groupBox5.Controls.Add(this.radioTitleTop);
			this.groupBox5.Controls.Add(this.cboSize);
			this.groupBox5.Controls.Add(this.label3);
			this.groupBox5.Controls.Add(this.picNodePreview);
			this.groupBox5.Location = new System.Drawing.Point(264, 88);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(304, 248);
			this.groupBox5.TabIndex = 53;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Drawing Criteria:";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(248, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 24);
			this.label2.TabIndex = 35;
			this.label2.Text = "Color";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnTitleColor
			// 
			this.btnTitleColor.BackColor = System.Drawing.Color.Red;
			this.btnTitleColor.Location = new System.Drawing.Point(216, 56);
			this.btnTitleColor.Name = "btnTitleColor";
			this.btnTitleColor.Size = new System.Drawing.Size(24, 24);
			this.btnTitleColor.TabIndex = 34;
			this.btnTitleColor.Click += new System.EventHandler(this.btnTitleColor_Click);
			// 
			// btnTitleFont
			// 
			this.btnTitleFont.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnTitleFont.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnTitleFont.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnTitleFont.Location = new System.Drawing.Point(168, 56);
			this.btnTitleFont.Name = "btnTitleFont";
			this.btnTitleFont.Size = new System.Drawing.Size(40, 24);
			this.btnTitleFont.TabIndex = 33;
			this.btnTitleFont.Text = "Font";
			this.btnTitleFont.Click += new System.EventHandler(this.btnTitleFont_Click);
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.label6);
			this.groupBox6.Controls.Add(this.btnLabelColor);
			this.groupBox6.Controls.Add(this.btnLabelFont);
			this.groupBox6.Controls.Add(this.radioLabelsPercent);
			this.groupBox6.Controls.Add(this.radioLabelsAverage);
			this.groupBox6.Controls.Add(this.radioLabelsTotal);
			this.groupBox6.Controls.Add(this.radioLabelsNone);
			this.groupBox6.Location = new System.Drawing.Point(8, 56);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(136, 176);
			this.groupBox6.TabIndex = 15;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "Data Labels:";
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(88, 136);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(40, 24);
			this.label6.TabIndex = 38;
			this.label6.Text = "Color";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnLabelColor
			// 
			this.btnLabelColor.BackColor = System.Drawing.Color.Red;
			this.btnLabelColor.Location = new System.Drawing.Point(56, 136);
			this.btnLabelColor.Name = "btnLabelColor";
			this.btnLabelColor.Size = new System.Drawing.Size(24, 24);
			this.btnLabelColor.TabIndex = 37;
			this.btnLabelColor.Click += new System.EventHandler(this.btnLabelColor_Click);
			// 
			// btnLabelFont
			// 
			this.btnLabelFont.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnLabelFont.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnLabelFont.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnLabelFont.Location = new System.Drawing.Point(8, 136);
			this.btnLabelFont.Name = "btnLabelFont";
			this.btnLabelFont.Size = new System.Drawing.Size(40, 24);
			this.btnLabelFont.TabIndex = 36;
			this.btnLabelFont.Text = "Font";
			this.btnLabelFont.Click += new System.EventHandler(this.btnLabelFont_Click);
			// 
			// radioLabelsPercent
			// 
			this.radioLabelsPercent.Location = new System.Drawing.Point(8, 96);
			this.radioLabelsPercent.Name = "radioLabelsPercent";
			this.radioLabelsPercent.Size = new System.Drawing.Size(120, 16);
			this.radioLabelsPercent.TabIndex = 3;
			this.radioLabelsPercent.Text = "Don\'t show labels";
			this.radioLabelsPercent.CheckedChanged += new System.EventHandler(this.radioLabelsPercent_CheckedChanged);
			// 
			// radioLabelsAverage
			// 
			this.radioLabelsAverage.Location = new System.Drawing.Point(8, 72);
			this.radioLabelsAverage.Name = "radioLabelsAverage";
			this.radioLabelsAverage.Size = new System.Drawing.Size(120, 16);
			this.radioLabelsAverage.TabIndex = 2;
			this.radioLabelsAverage.Text = "Show Averages";
			this.radioLabelsAverage.CheckedChanged += new System.EventHandler(this.radioLabelsAverage_CheckedChanged);
			// 
			// radioLabelsTotal
			// 
			this.radioLabelsTotal.Location = new System.Drawing.Point(8, 48);
			this.radioLabelsTotal.Name = "radioLabelsTotal";
			this.radioLabelsTotal.Size = new System.Drawing.Size(120, 16);
			this.radioLabelsTotal.TabIndex = 1;
			this.radioLabelsTotal.Text = "Show Totals";
			this.radioLabelsTotal.CheckedChanged += new System.EventHandler(this.radioLabelsTotal_CheckedChanged);
			// 
			// radioLabelsNone
			// 
			this.radioLabelsNone.Location = new System.Drawing.Point(8, 24);
			this.radioLabelsNone.Name = "radioLabelsNone";
			this.radioLabelsNone.Size = new System.Drawing.Size(120, 16);
			this.radioLabelsNone.TabIndex = 0;
			this.radioLabelsNone.Text = "Don\'t show labels";
			this.radioLabelsNone.CheckedChanged += new System.EventHandler(this.radioLabelsNone_CheckedChanged);
			// 
			// radioTitleBottomRight
			// 
			this.radioTitleBottomRight.Location = new System.Drawing.Point(280, 224);
			this.radioTitleBottomRight.Name = "radioTitleBottomRight";
			this.radioTitleBottomRight.Size = new System.Drawing.Size(16, 16);
			this.radioTitleBottomRight.TabIndex = 14;
			this.radioTitleBottomRight.CheckedChanged += new System.EventHandler(this.radioTitleBottomRight_CheckedChanged);
			// 
			// radioTitleTopRight
			// 
			this.radioTitleTopRight.Location = new System.Drawing.Point(280, 96);
			this.radioTitleTopRight.Name = "radioTitleTopRight";
			this.radioTitleTopRight.Size = new System.Drawing.Size(16, 16);
			this.radioTitleTopRight.TabIndex = 13;
			this.radioTitleTopRight.CheckedChanged += new System.EventHandler(this.radioTitleTopRight_CheckedChanged);
			// 
			// radioTitleBottomLeft
			// 
			this.radioTitleBottomLeft.Location = new System.Drawing.Point(152, 224);
			this.radioTitleBottomLeft.Name = "radioTitleBottomLeft";
			this.radioTitleBottomLeft.Size = new System.Drawing.Size(16, 16);
			this.radioTitleBottomLeft.TabIndex = 12;
			this.radioTitleBottomLeft.CheckedChanged += new System.EventHandler(this.radioTitleBottomLeft_CheckedChanged);
			// 
			// radioTitleTopLeft
			// 
			this.radioTitleTopLeft.Location = new System.Drawing.Point(152, 96);
			this.radioTitleTopLeft.Name = "radioTitleTopLeft";
			this.radioTitleTopLeft.Size = new System.Drawing.Size(16, 16);
			this.radioTitleTopLeft.TabIndex = 11;
			this.radioTitleTopLeft.CheckedChanged += new System.EventHandler(this.radioTitleTopLeft_CheckedChanged);
			// 
			// chkTitle
			// 
			this.chkTitle.Checked = true;
			this.chkTitle.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkTitle.Location = new System.Drawing.Point(168, 24);
			this.chkTitle.Name = "chkTitle";
			this.chkTitle.Size = new System.Drawing.Size(88, 24);
			this.chkTitle.TabIndex = 10;
			this.chkTitle.Text = "Show Title";
			this.chkTitle.CheckedChanged += new System.EventHandler(this.chkTitle_CheckedChanged);
			// 
			// radioTitleRight
			// 
			this.radioTitleRight.Location = new System.Drawing.Point(280, 160);
			this.radioTitleRight.Name = "radioTitleRight";
			this.radioTitleRight.Size = new System.Drawing.Size(16, 16);
			this.radioTitleRight.TabIndex = 9;
			this.radioTitleRight.CheckedChanged += new System.EventHandler(this.radioTitleRight_CheckedChanged);
			// 
			// radioTitleBottom
			// 
			this.radioTitleBottom.Location = new System.Drawing.Point(216, 224);
			this.radioTitleBottom.Name = "radioTitleBottom";
			this.radioTitleBottom.Size = new System.Drawing.Size(16, 16);
			this.radioTitleBottom.TabIndex = 8;
			this.radioTitleBottom.CheckedChanged += new System.EventHandler(this.radioTitleBottom_CheckedChanged);
			// 
			// radioTitleLeft
			// 
			this.radioTitleLeft.Location = new System.Drawing.Point(152, 160);
			this.radioTitleLeft.Name = "radioTitleLeft";
			this.radioTitleLeft.Size = new System.Drawing.Size(16, 16);
			this.radioTitleLeft.TabIndex = 7;
			this.radioTitleLeft.CheckedChanged += new System.EventHandler(this.radioTitleLeft_CheckedChanged);
			// 
			// radioTitleTop
			// 
			this.radioTitleTop.Checked = true;
			this.radioTitleTop.Location = new System.Drawing.Point(216, 96);
			this.radioTitleTop.Name = "radioTitleTop";
			this.radioTitleTop.Size = new System.Drawing.Size(16, 16);
			this.radioTitleTop.TabIndex = 6;
			this.radioTitleTop.TabStop = true;
			this.radioTitleTop.CheckedChanged += new System.EventHandler(this.radioTitleTop_CheckedChanged);
			// 
			// frmPlotLayerPopulationHistoryPieGraph
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(576, 510);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.cmdOK);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "frmPlotLayerPopulationHistoryPieGraph";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "frmPlotLayerPopulationHistoryPieGraph";
			this.Load += new System.EventHandler(this.frmPlotLayerPopulationHistoryPieGraph_Load);
			this.groupBox4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.vsColor)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fgRegions)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		#region methods

		#region drawing the preview
		/// <summary>
		/// Paints a sample pie into a bitmap sized to picNodePreview, centred in the box, with its
		/// radius taken from cboSize. The slices are equal and use the colour-criteria colours. The
		/// labels and title are fixed sample text, not population data.
		/// </summary>
		private void DrawNodePreview() {
			Bitmap nodeBitmap = new Bitmap(picNodePreview.Width, picNodePreview.Height);
			Graphics g = Graphics.FromImage(nodeBitmap);
			g.Clear(System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Window));
			int x = picNodePreview.Width/2;
			int y = picNodePreview.Height/2;
			// Throws if the text is not a whole number. The combo list holds only numbers from 2
			// to 100.
			int size = Convert.ToInt32(cboSize.Text);
			Pen p = new Pen(Color.Black, 1);
			Brush b = new System.Drawing.SolidBrush(this.btnLabelColor.BackColor);
			// With no criteria, only a black outline circle of the chosen radius is drawn.
			if (this.vsColor.Rows.Count == 0) {
				g.DrawEllipse(p, x-size, y - size, size*2, size*2);
			} else {
				for (int i = 0; i<this.vsColor.Rows.Count; i++) {
					System.Drawing.Brush slice = new System.Drawing.SolidBrush(this.vsColor.GetCellStyle(i, 0).BackColor);
					// Slices split the circle by integer degrees. With 3 rows each spans 120
					// degrees and row i starts at i*120; with 7 rows each spans 51, starting at 0,
					// 51, 102 and so on. GDI+ measures the angles clockwise from the positive x
					// axis.
					g.FillPie(slice, x-size, y-size, size*2, size*2, i*(360/this.vsColor.Rows.Count), 360/this.vsColor.Rows.Count);
					// Labels are drawn only when a label type is chosen and a label font is set.
					if (GetLabelType() != PlotLabelTypes.PlotLabelTypesEnum.None && m_LabelFont != null) {
						float piAngle = Convert.ToSingle(System.Math.PI*2);
						string labelText;
						if (GetLabelType() == PlotLabelTypes.PlotLabelTypesEnum.Percent) {
							// Sample values are split evenly. With 3 slices a percent label reads
							// 33%, and any other type reads 333.
							labelText = (100/this.vsColor.Rows.Count).ToString() + "%";
						} else {
							labelText = (1000/this.vsColor.Rows.Count).ToString();
						}
						SizeF labelSize = g.MeasureString(labelText, m_LabelFont);
						// The anchor lies on the rim at the middle of the slice, at angle (i +
						// 0.5) * 2π / n radians. With 4 slices and radius 10, slice 0 sits at 45
						// degrees, about 7.07 right of and 7.07 below the centre, because screen y
						// grows downward.
						float labelX = x + size*Convert.ToSingle(Math.Cos(i*(piAngle/this.vsColor.Rows.Count) + .5f*(piAngle/this.vsColor.Rows.Count)));
						float labelY = y + size*Convert.ToSingle(Math.Sin(i*(piAngle/this.vsColor.Rows.Count) + .5f*(piAngle/this.vsColor.Rows.Count)));
						// An anchor left of or above the centre is moved by the text's full width
						// or height, so the text sits outside the pie. Otherwise it is moved 1
						// pixel away.
						if (labelX < x) {
							labelX = labelX - labelSize.Width - 1;
						} else {
							labelX = labelX + 1;
						}
						if (labelY < y) {
							labelY = labelY - labelSize.Height - 1;
						} else {
							labelY = labelY + 1;
						}
						g.DrawString(labelText, m_LabelFont, b, labelX, labelY);
					
					}
					slice.Dispose();
				}
			}

			// The title is the word "Title" in the chosen font and colour, placed around the pie
			// according to the selected position.
			if (chkTitle.Checked && m_TitleFont != null) {
				System.Drawing.Brush titleBrush = new System.Drawing.SolidBrush(this.btnTitleColor.BackColor);
				SizeF stringSize = g.MeasureString("Title", m_TitleFont);
				float titleX = -1;
				float titleY = -1;
				// Each case puts the text just outside the pie's bounding square on that side or
				// corner. For example, Top centres it horizontally and ends it 2 pixels above the
				// top edge. Right starts it 2 pixels past the right edge, vertically centred.
				switch(GetTitlePosition()) {
					case TitlePositions.TitlePositionsEnum.TopLeft:
						// top left
						titleX = x-size-stringSize.Width;
						titleY = y-size-stringSize.Height;
						break;
					case TitlePositions.TitlePositionsEnum.Top:
						// top
						titleX = x-stringSize.Width/2;
						titleY = y-size-(stringSize.Height + 2);
						break;
					case TitlePositions.TitlePositionsEnum.TopRight:
						// top right
						titleX = x+size;
						titleY = y-size-stringSize.Height;
						break;
					case TitlePositions.TitlePositionsEnum.Right:
						// right
						titleX = x+size+2;
						titleY = y-stringSize.Height/2;
						break;
					case TitlePositions.TitlePositionsEnum.BottomRight:
						// bottom right
						titleX = x+size;
						titleY = y+size;
						break;
					case TitlePositions.TitlePositionsEnum.Bottom:
						// bottom
						titleX = x-stringSize.Width/2;
						titleY = y+size+2;
						break;
					case TitlePositions.TitlePositionsEnum.BottomLeft:
						// bottom left
						titleX = x-size-stringSize.Width;
						titleY = y+size;
						break;
					case TitlePositions.TitlePositionsEnum.Left:
						// left
						titleX = x-size-(stringSize.Width+2);
						titleY = y-stringSize.Height/2;
						break;
					default:
						titleX = titleY = -1;
						break;
				}
				g.DrawString("Title", m_TitleFont, titleBrush, titleX, titleY);
				titleBrush.Dispose();
			}


			// The picture box gets a copy, so the source bitmap can be disposed right after.
			if (picNodePreview.Image != null)
				picNodePreview.Image.Dispose();
			picNodePreview.Image = new Bitmap(nodeBitmap);
			p.Dispose();
			b.Dispose();
			g.Dispose();
			nodeBitmap.Dispose();
		}


		#endregion

		

		#region interface handling

		/// <summary>
		/// The combo is a drop-down list, so every radius change arrives through this event.
		/// </summary>
		private void cboSize_SelectedIndexChanged(object sender, System.EventArgs e) {
			DrawNodePreview();
		
		}

		/// <summary>
		/// Checks regions, colour criteria and time steps in that order, showing a message and
		/// keeping the dialog open on the first failure. Otherwise it copies every setting into
		/// m_Layer and sets DialogResult to OK, which closes the modal dialog.
		/// </summary>
		private void cmdOK_Click(object sender, System.EventArgs e) {
			if (this.fgRegions.Rows.Count == 1) {
				System.Windows.Forms.MessageBox.Show(this, "You must define regions before continuing.");
				return;
			}
			if (this.vsColor.Rows.Count == 0) {
				System.Windows.Forms.MessageBox.Show(this, "You must define color criteria before continuing.");
				return;
			}
			int timeStepStart, timeStepEnd;
			// Both values must parse as Int32. No range or ordering check is made between start
			// and end.
			if (!Int32.TryParse(txtTimeStepStart.Text, out timeStepStart) || !Int32.TryParse(txtTimeStepEnd.Text, out timeStepEnd)) {
				System.Windows.Forms.MessageBox.Show(this, "You must enter whole numbers for the time steps before continuing.");
				return;
			}
			m_Layer.SetName(txtName.Text.Trim());
			m_Layer.SetPopulationIndex(m_PopIndex);
			m_Layer.SetPieRadius(Convert.ToInt32(cboSize.Text));
			m_Layer.SetTimeStepEnd(timeStepEnd);
			m_Layer.SetTimeStepStart(timeStepStart);
			// Save region data
			double[,] regions = new double[this.fgRegions.Rows.Count-1, 7];
			for (int i = 1; i<this.fgRegions.Rows.Count; i++) {
				regions[i-1, 0] = Convert.ToDouble(fgRegions[i, 2])/REGION_EDIT_WIDTH;
				regions[i-1, 1] = Convert.ToDouble(fgRegions[i, 3])/REGION_EDIT_HEIGHT;
				regions[i-1, 2] = Convert.ToDouble(fgRegions[i, 4])/REGION_EDIT_WIDTH;
				regions[i-1, 3] = Convert.ToDouble(fgRegions[i, 5])/REGION_EDIT_HEIGHT;
				regions[i-1, 5] = Convert.ToDouble(fgRegions[i, 6])/REGION_EDIT_WIDTH;
				regions[i-1, 6] = Convert.ToDouble(fgRegions[i, 7])/REGION_EDIT_HEIGHT;
				// Any shape text other than exactly "Rect" is saved as 1.
				if (fgRegions[i, 1].ToString().Equals("Rect")) {
					regions[i-1, 4] = 0;
				} else {
					regions[i-1, 4] = 1;
				}
			}
			m_Layer.SetRegions(regions);

			// Save region names
			string[] regionNames = new string[this.fgRegions.Rows.Count-1];
			for (int i = 1; i<fgRegions.Rows.Count; i++) {
				regionNames[i-1] = fgRegions[i, 0].ToString();
			}
			m_Layer.SetRegionNames(regionNames);

			// Save drawing options
			m_Layer.SetTitlePosition(GetTitlePosition());
			m_Layer.SetTitleFont(m_TitleFont);
			m_Layer.SetTitleColor(btnTitleColor.BackColor);
			m_Layer.SetLabelType(GetLabelType());
			m_Layer.SetLabelFont(m_LabelFont);
			m_Layer.SetLabelColor(btnLabelColor.BackColor);
			if (this.vsColor.Rows.Count == 0) {
				m_Layer.SetNotUsingColorCriteria();
			} else {
				// Save color/coloring criteria
				
				//Convert Strings of Coloring Criterias to List of IndividualCriteriaList
				string[] criteriaStrings = new string[vsColor.Rows.Count];
				System.Drawing.Color[] colors = new System.Drawing.Color[vsColor.Rows.Count];
				for (int i = 0; i<vsColor.Rows.Count; i++) {
					colors[i] = vsColor.GetCellStyle(i, 0).BackColor;
					criteriaStrings[i] = vsColor[i, 1].ToString();
				}

				//Save Coloring Criteria to the Layer's Structure
				BioLib.IndividualCriteriaList colorCriteria = new BioLib.IndividualCriteriaList();
				// A result of zero or more is shown as the number of the failing criterion and
				// stops the save. By then the name, regions and drawing options have already been
				// written to m_Layer.
				int critError = colorCriteria.BuildCriteria(m_PrjRef.GetPopulation(m_PopIndex), criteriaStrings);
				if (critError >= 0) {
					System.Windows.Forms.MessageBox.Show(this, "There is an error in Color Criteria "+critError.ToString(), "");
					return;
				}
				this.m_Layer.SetColorCriteria(colors, colorCriteria);
			}
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Cancelling validation keeps focus in the name box while it is empty or holds only
		/// whitespace.
		/// </summary>
		private void txtName_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			e.Cancel = txtName.Text == String.Empty || txtName.Text.Trim() == String.Empty;
		}

		/// <summary>
		/// Opens the population picker on the current index, and on OK keeps the new index. If the
		/// index changes while colour criteria exist, the user is warned, but the criteria rows are
		/// left as they are.
		/// </summary>
		private void lnkPopulation_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			frmPopulationPicker pop = new frmPopulationPicker(m_PrjRef, m_PopIndex);
			if (pop.ShowDialog(this) == DialogResult.OK) {
				//verify they want to take away criteria..
				if (m_PopIndex != pop.GetPopIndex() && vsColor.Rows.Count > 0) {
					System.Windows.Forms.MessageBox.Show(this, "You have changed populations.  Be sure to check your selection and drawing criteria to ensure that they are compatible with this population.");
				}
				m_PopIndex = pop.GetPopIndex();
				lnkPopulation.Text = m_PrjRef.GetPopulation(m_PopIndex).Name();
			}
			pop.Dispose();
		}

		/// <summary>
		/// Runs the same checks and conversions as OK, then passes the results to a new layer
		/// object and shows it in frmPlotLayerPreview. m_Layer is left unchanged whether or not the
		/// preview gets built.
		/// </summary>
		private void btnPreview_Click(object sender, System.EventArgs e) {
			if (this.fgRegions.Rows.Count == 1) {
				System.Windows.Forms.MessageBox.Show(this, "You must define regions before continuing.");
				return;
			}
			if (this.vsColor.Rows.Count == 0) {
				System.Windows.Forms.MessageBox.Show(this, "You must define color criteria before continuing.");
				return;
			}
			int timeStepStart, timeStepEnd;
			if (!Int32.TryParse(txtTimeStepStart.Text, out timeStepStart) || !Int32.TryParse(txtTimeStepEnd.Text, out timeStepEnd)) {
				System.Windows.Forms.MessageBox.Show(this, "You must enter whole numbers for the time steps before continuing.");
				return;
			}
			// Save region data
			double[,] regions = new double[this.fgRegions.Rows.Count-1, 7];
			for (int i = 1; i<this.fgRegions.Rows.Count; i++) {
				regions[i-1, 0] = Convert.ToDouble(fgRegions[i, 2])/REGION_EDIT_WIDTH;
				regions[i-1, 1] = Convert.ToDouble(fgRegions[i, 3])/REGION_EDIT_HEIGHT;
				regions[i-1, 2] = Convert.ToDouble(fgRegions[i, 4])/REGION_EDIT_WIDTH;
				regions[i-1, 3] = Convert.ToDouble(fgRegions[i, 5])/REGION_EDIT_HEIGHT;
				regions[i-1, 5] = Convert.ToDouble(fgRegions[i, 6])/REGION_EDIT_WIDTH;
				regions[i-1, 6] = Convert.ToDouble(fgRegions[i, 7])/REGION_EDIT_HEIGHT;
				if (fgRegions[i, 1].ToString().Equals("Rect")) {
					regions[i-1, 4] = 0;
				} else {
					regions[i-1, 4] = 1;
				}
			}

			// Save region names
			string[] regionNames = new string[this.fgRegions.Rows.Count-1];
			for (int i = 1; i<fgRegions.Rows.Count; i++) {
				regionNames[i-1] = fgRegions[i, 0].ToString();
			}

			// The constructor takes the trimmed name, current population, time steps, radius,
			// regions and all drawing settings directly rather than through setters.
			SpatialEngine.PlotLayerPopulationHistoryPieGraph testLayer = new SpatialEngine.PlotLayerPopulationHistoryPieGraph(this.txtName.Text.Trim(), m_PopIndex, m_PrjRef, timeStepStart, timeStepEnd, Convert.ToInt32(cboSize.Text), regions, regionNames, GetTitlePosition(), m_TitleFont, btnTitleColor.BackColor, GetLabelType(), m_LabelFont, btnLabelColor.BackColor);
			
			if (this.vsColor.Rows.Count == 0) {
				testLayer.SetNotUsingColorCriteria();
			} else {
				// Save color/coloring criteria
				
				//Convert Strings of Coloring Criterias to List of IndividualCriteriaList
				string[] criteriaStrings = new string[vsColor.Rows.Count];
				System.Drawing.Color[] colors = new System.Drawing.Color[vsColor.Rows.Count];
				for (int i = 0; i<vsColor.Rows.Count; i++) {
					colors[i] = vsColor.GetCellStyle(i, 0).BackColor;
					criteriaStrings[i] = vsColor[i, 1].ToString();
				}

				//Save Coloring Criteria to the Layer's Structure
				BioLib.IndividualCriteriaList colorCriteria = new BioLib.IndividualCriteriaList();
				// A criterion error stops the preview with the same message OK shows.
				int critError = colorCriteria.BuildCriteria(m_PrjRef.GetPopulation(m_PopIndex), criteriaStrings);
				if (critError >= 0) {
					System.Windows.Forms.MessageBox.Show(this, "There is an error in Color Criteria "+critError.ToString(), "");
					return;
				}
				testLayer.SetColorCriteria(colors, colorCriteria);
			}
			frmPlotLayerPreview f = new frmPlotLayerPreview(testLayer);
			f.ShowDialog();
			f.Dispose();
			testLayer = null;
		}

		/// <summary>
		/// Adds a criterion chosen in frmCriteria as a new last row coloured red, and creates the
		/// style named after that row's index. The preview is redrawn even when the dialog is
		/// cancelled.
		/// </summary>
		private void btnColorAdd_Click(object sender, System.EventArgs e) {
			frmCriteria frmCrit = new frmCriteria(m_PrjRef.GetPopulation(m_PopIndex), "");
			if (frmCrit.ShowDialog(this) == DialogResult.OK) {
				this.vsColor.Rows.Add();
				C1.Win.C1FlexGrid.CellStyle linkStyle = this.vsColor.Styles.Add((this.vsColor.Rows.Count-1).ToString(), this.vsColor.Styles["Normal"]);
				linkStyle.BackColor = System.Drawing.Color.Red;
				this.vsColor.SetCellStyle(this.vsColor.Rows.Count-1, 0, linkStyle);
				vsColor[this.vsColor.Rows.Count -1 , 1] = frmCrit.GetCriteria();	
			}
			DrawNodePreview();				
			frmCrit.Dispose();
		}

		/// <summary>
		/// Removes the selected row, then rebinds each remaining row's colour to the style named
		/// after its new index.
		/// </summary>
		private void btnColorDel_Click(object sender, System.EventArgs e) {
			this.vsColor.RemoveItem(this.vsColor.Row);
			// The rows that moved up take the styles named after their new row indexes, keeping
			// the colours they showed.
			for (int i = 0; i<this.vsColor.Rows.Count; i++) {
				// Example: deleting row 1 of three moves the old row 2 up to row 1. Its colour is
				// copied into style "1" and that style is set on row 1, so later lookups by row
				// index find the right colour.
				this.vsColor.Styles[i.ToString()].BackColor = this.vsColor.GetCellStyle(i, 0).BackColor;
				this.vsColor.SetCellStyle(i, 0, this.vsColor.Styles[i.ToString()]);
			}
			DrawNodePreview();
		}

		/// <summary>
		/// The ellipsis ComboList gives the cell a button, and its clicks arrive in
		/// vsColor_CellButtonClick, where colours and criteria are chosen.
		/// </summary>
		private void vsColor_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e) {
			this.vsColor.ComboList = "...";
		}

		/// <summary>
		/// A button in column 0 picks a colour by changing the style named after the row, which
		/// recolours that cell. A button in any other column reopens frmCriteria on the row's
		/// current text.
		/// </summary>
		private void vsColor_CellButtonClick(object sender, C1.Win.C1FlexGrid.RowColEventArgs e) {
			if (e.Col == 0) {
				ColorDialog dlg = new ColorDialog();
				if (dlg.ShowDialog(this) == DialogResult.OK) {
					this.vsColor.Styles[e.Row.ToString()].BackColor = dlg.Color;
				}
				dlg.Dispose();
				DrawNodePreview();
			} else {
				frmCriteria frmCrit = new frmCriteria(m_PrjRef.GetPopulation(m_PopIndex), vsColor[e.Row, 1].ToString());
				if (frmCrit.ShowDialog(this) == DialogResult.OK) {
					vsColor[e.Row, 1] = frmCrit.GetCriteria();
				}
				frmCrit.Dispose();
			}
			
		}

		private void vsColor_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e) {
			DrawNodePreview();
		}

		private void vsColor_SelChange(object sender, System.EventArgs e) {
		
		}

		/// <summary>
		/// The grid itself is handed to the region editor. The preview is redrawn only when the
		/// editor returns OK.
		/// </summary>
		private void cmdEditRegions_Click(object sender, System.EventArgs e) {
			frmRegionEditor frmRegions = new frmRegionEditor(m_PrjRef, fgRegions);
			if (frmRegions.ShowDialog() == DialogResult.OK) {
				DrawNodePreview();
			}
			frmRegions.Dispose();
		}

		private void frmPlotLayerPopulationHistoryPieGraph_Load(object sender, System.EventArgs e) {
		
		}

		
		/// <summary>
		/// The dialog starts on the current colour. The chosen colour is kept in the button's
		/// BackColor, which the preview and OK both read.
		/// </summary>
		private void btnTitleColor_Click(object sender, System.EventArgs e) {
			System.Windows.Forms.ColorDialog colDlg = new System.Windows.Forms.ColorDialog();
			colDlg.Color = btnTitleColor.BackColor;
			if (colDlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
				this.btnTitleColor.BackColor = colDlg.Color;
				DrawNodePreview();
			}
			colDlg.Dispose();
		}

		/// <summary>
		/// A cancelled dialog leaves m_TitleFont unchanged, including when it is null.
		/// </summary>
		private void btnTitleFont_Click(object sender, System.EventArgs e) {
			
			System.Windows.Forms.FontDialog fontDlg = new System.Windows.Forms.FontDialog();
			fontDlg.Font = m_TitleFont;
			if (fontDlg.ShowDialog() == DialogResult.OK) {
				this.m_TitleFont = fontDlg.Font;
				DrawNodePreview();
			}
			fontDlg.Dispose();
		}

		/// <summary>
		/// Checks Average, Total and Percent in that order, and returns None if none of those is
		/// checked.
		/// </summary>
		private PlotLabelTypes.PlotLabelTypesEnum GetLabelType() {
			if (radioLabelsAverage.Checked) return PlotLabelTypes.PlotLabelTypesEnum.Average;
			if (radioLabelsTotal.Checked) return PlotLabelTypes.PlotLabelTypesEnum.Total;
			if (radioLabelsPercent.Checked) return PlotLabelTypes.PlotLabelTypesEnum.Percent;
			return PlotLabelTypes.PlotLabelTypesEnum.None;
		}
		/// <summary>
		/// Returns None whenever Show Title is unchecked, whichever position radio is selected. It
		/// also returns None if no position radio is checked.
		/// </summary>
		private TitlePositions.TitlePositionsEnum GetTitlePosition() {
			if (chkTitle.Checked) {
				if (radioTitleTopLeft.Checked)
					return TitlePositions.TitlePositionsEnum.TopLeft;
				if (radioTitleTop.Checked)
					return TitlePositions.TitlePositionsEnum.Top;
				if (radioTitleTopRight.Checked)
					return TitlePositions.TitlePositionsEnum.TopRight;
				if (radioTitleRight.Checked)
					return TitlePositions.TitlePositionsEnum.Right;
				if (radioTitleBottomRight.Checked)
					return TitlePositions.TitlePositionsEnum.BottomRight;
				if (radioTitleBottom.Checked)
					return TitlePositions.TitlePositionsEnum.Bottom;
				if (radioTitleBottomLeft.Checked)
					return TitlePositions.TitlePositionsEnum.BottomLeft;
				if (radioTitleLeft.Checked)
					return TitlePositions.TitlePositionsEnum.Left;
			}
			return TitlePositions.TitlePositionsEnum.None;
		}

		/// <summary>
		/// Every title and label radio redraws the preview when it changes. Switching from one
		/// radio to another unchecks one and checks the other, so the preview is redrawn twice.
		/// </summary>
		private void radioTitleTopLeft_CheckedChanged(object sender, System.EventArgs e) {
			DrawNodePreview();
		}

		private void radioTitleTop_CheckedChanged(object sender, System.EventArgs e) {
			DrawNodePreview();
		}

		private void radioTitleTopRight_CheckedChanged(object sender, System.EventArgs e) {
			DrawNodePreview();
		}

		private void radioTitleRight_CheckedChanged(object sender, System.EventArgs e) {
			DrawNodePreview();
		}
	
		private void radioTitleBottomRight_CheckedChanged(object sender, System.EventArgs e) {
			DrawNodePreview();
		}

		private void radioTitleBottom_CheckedChanged(object sender, System.EventArgs e) {
			DrawNodePreview();
		}

		private void radioTitleBottomLeft_CheckedChanged(object sender, System.EventArgs e) {
			DrawNodePreview();
		}

		private void radioTitleLeft_CheckedChanged(object sender, System.EventArgs e) {
			DrawNodePreview();
		}

		private void radioLabelsNone_CheckedChanged(object sender, System.EventArgs e) {
			DrawNodePreview();
		}

		private void radioLabelsTotal_CheckedChanged(object sender, System.EventArgs e) {
			DrawNodePreview();
		}

		private void radioLabelsAverage_CheckedChanged(object sender, System.EventArgs e) {
			DrawNodePreview();
		}

		private void radioLabelsPercent_CheckedChanged(object sender, System.EventArgs e) {
			DrawNodePreview();
		}

		/// <summary>
		/// The title checkbox changes what GetTitlePosition returns, so the preview is redrawn to
		/// add or drop the title.
		/// </summary>
		private void chkTitle_CheckedChanged(object sender, System.EventArgs e) {
			DrawNodePreview();
		}

		/// <summary>
		/// Works like the title font: a cancelled dialog keeps the previous label font.
		/// </summary>
		private void btnLabelFont_Click(object sender, System.EventArgs e) {
			System.Windows.Forms.FontDialog fontDlg = new System.Windows.Forms.FontDialog();
			fontDlg.Font = m_LabelFont;
			if (fontDlg.ShowDialog() == DialogResult.OK) {
				this.m_LabelFont = fontDlg.Font;
				DrawNodePreview();
			}
			fontDlg.Dispose();
		}

		/// <summary>
		/// The label colour is kept in the button's BackColor, which DrawNodePreview uses for the
		/// label brush and OK saves to the layer.
		/// </summary>
		private void btnLabelColor_Click(object sender, System.EventArgs e) {
				ColorDialog colDlg = new ColorDialog();
				colDlg.Color = btnLabelColor.BackColor;
				if (colDlg.ShowDialog(this) == DialogResult.OK) {
					this.btnLabelColor.BackColor = colDlg.Color;
					DrawNodePreview();
				}
				colDlg.Dispose();
				
		}
		#endregion

		#endregion 

	}
}
