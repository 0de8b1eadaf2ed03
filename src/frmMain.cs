/*
 * Runs the application's main MDI window. It holds one spatial project at a time and lists the
 * project's landscapes, populations, plots and animations in four grids. A project comes from the
 * new/open dialog, and LoadProject fills each grid and its parallel forms list, in which slot i
 * holds row i's open window or null. The Add, Show and Del handlers keep four things aligned, so
 * an index names the same item in each: the project's item order, the grid rows, the forms lists
 * and each window's SetIndex value. CheckSave guards new, open and exit, and the simulator and
 * project-info dialogs work on the same project object.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using SpatialEngine;
using BioLib;

namespace Spatial
{
	/// <summary>
	/// As an MDI container, this form hosts the item windows once their MdiParent is set to it.
	/// They appear in the client area beside the left panel and above the bottom status panel.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel pnlLeft;
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.Button btnPopulationsOpen;
		private System.Windows.Forms.Button btnPopulationsAdd;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuFile;
		private System.Windows.Forms.MenuItem menuFileNew;
		private System.Windows.Forms.MenuItem menuOpen;
		private System.Windows.Forms.MenuItem menuFileSave;
		private System.Windows.Forms.MenuItem menuFileSaveAs;
		private System.Windows.Forms.MenuItem menuFileQuit;
		private System.Windows.Forms.GroupBox grpPopulations;
		private System.Windows.Forms.GroupBox grpLandscapes;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.Button btnLandscapesDel;
		private System.Windows.Forms.Button btnLandscapesAdd;
		private System.Windows.Forms.Button btnLandscapesOpen;
		private System.Windows.Forms.Button btnPopulationsDel;
		private System.Windows.Forms.GroupBox grpPlots;
		private System.Windows.Forms.Button btnPlotsDel;
		private System.Windows.Forms.Button btnPlotsAdd;
		private System.Windows.Forms.Button btnPlotsOpen;
		private System.Windows.Forms.GroupBox grpAnim;
		private System.Windows.Forms.Button btnAnimDel;
		private System.Windows.Forms.Button btnAnimAdd;
		private System.Windows.Forms.Button btnOpenAnim;
		private C1.Win.C1FlexGrid.C1FlexGrid fgAnim;
		private C1.Win.C1FlexGrid.C1FlexGrid fgPlots;
		/// <summary>
		/// Has two columns: column 0 holds the landscape's 32x32 picture and column 1 its name. The
		/// 36-pixel minimum row height lets the picture fit.
		/// </summary>
		private C1.Win.C1FlexGrid.C1FlexGrid fgLandscapes;
		/// <summary>
		/// Has a single name column. Like the other grids it has no fixed rows, so grid row i is
		/// item i of the project.
		/// </summary>
		private C1.Win.C1FlexGrid.C1FlexGrid fgPops;
		private System.Windows.Forms.TabPage tbpData;
		private System.Windows.Forms.TabPage tbpViz;
		private System.Windows.Forms.TabPage tbpSim;
		private System.Windows.Forms.ProgressBar prgMain;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox grpSimulator;
		private System.Windows.Forms.Button btnOpenSimulator;
		private System.Windows.Forms.MenuItem menuProject;
		private System.Windows.Forms.MenuItem menuProjectInfo;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Is null until the first new/open dialog succeeds, and each later successful dialog
		/// replaces it with a new project.
		/// </summary>
		private SpatialEngine.SpatialProject m_Project;
		/// <summary>
		/// Is set only at the end of LoadProject. While it is false, the Add, Save, Save As,
		/// simulator and info handlers return at once, and CheckSave asks nothing.
		/// </summary>
		private bool m_HasProject;
		/// <summary>
		/// Stays true until the first Activated or Shown event has shown the startup dialog.
		/// </summary>
		private bool m_Startup;
		/// <summary>
		/// Each forms list has one slot per grid row. A slot is null until Show opens a window for
		/// that item, and becomes null again after the matching Set...Closed call.
		/// </summary>
		private ArrayList m_PopulationForms;
		private ArrayList m_LandscapeForms;
		private ArrayList m_PlotForms;
		private ArrayList m_AnimationForms;

		public frmMain()
		{
			InitializeComponent();
			m_HasProject = false;
			m_Startup = true;
			m_PopulationForms = new ArrayList();
			m_LandscapeForms = new ArrayList();
			m_PlotForms = new ArrayList();
			m_AnimationForms = new ArrayList();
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

		#region Global Methods

		// PUBLIC METHODS

		public SpatialEngine.SpatialProject Project()
		{
			// Returns null before any project has been created or opened.
			return m_Project;
		}

		public void SetPopulationName(int popIndex, string name)
		{
			// Population names sit in column 0, the grid's only column.
			fgPops[popIndex,0] = name;
		}

		public void SetLandscapeName(int lndIndex, string name)
		{
			// Uses column 1, because column 0 holds the landscape picture.
			fgLandscapes[lndIndex,1] = name;
		}

		public void SetLandscapePicture(int lndIndex)
		{
			// Replaces the thumbnail in column 0 with a 32x32 picture taken from the project's
			// landscape at the same index.
			fgLandscapes.SetCellImage(lndIndex, 0, m_Project.GetLandscape(lndIndex).GetPicture(0,32,32));
		}

		public void SetPlotName(int pIndex, string name)
		{
			fgPlots[pIndex, 0] = name;
		}

		public void SetAnimationName(int aIndex, string name)
		{
			fgAnim[aIndex,0] = name;
		}

		/// <summary>
		/// A row that is already selected keeps the selection as it is: Show on several selected
		/// rows activates each new window in turn, and the rows after it must stay selected.
		/// </summary>
		public void SetActivePopulation(int popIndex)
		{
			if(!fgPops.Rows[popIndex].Selected)
				fgPops.Row = popIndex;
		}

		public void SetActiveLandscape(int lndIndex)
		{
			if(!fgLandscapes.Rows[lndIndex].Selected)
				fgLandscapes.Row = lndIndex;
		}

		public void SetActivePlot(int pIndex)
		{
			if(!fgPlots.Rows[pIndex].Selected)
				fgPlots.Row = pIndex;
		}

		public void SetActiveAnimation(int aIndex)
		{
			if(!fgAnim.Rows[aIndex].Selected)
				fgAnim.Row = aIndex;
		}

		public void SetPopulationClosed(int popIndex)
		{
			// Only the slot is emptied, so the list stays the same length as the grid. The next
			// Show for that row builds a new window.
			m_PopulationForms[popIndex] = null;
		}

		public void SetLandscapeClosed(int lndIndex)
		{
			m_LandscapeForms[lndIndex] = null;
		}

		public void SetPlotClosed(int pIndex)
		{
			m_PlotForms[pIndex] = null;
		}

		public void SetAnimationClosed(int aIndex)
		{
			m_AnimationForms[aIndex] = null;
		}

		public ProgressBar GetProgressBar()
		{
			// Exposes the bottom panel's progress bar and status label to other code, and
			// pnlBottom_Layout keeps their positions.
			return prgMain;
		}

		public Label GetProgressBarLabel()
		{
			return lblStatus;
		}

		#endregion

		#region Windows Forms Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlLeft = new System.Windows.Forms.Panel();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tbpData = new System.Windows.Forms.TabPage();
			this.grpPopulations = new System.Windows.Forms.GroupBox();
			this.fgPops = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.btnPopulationsDel = new System.Windows.Forms.Button();
			this.btnPopulationsAdd = new System.Windows.Forms.Button();
			this.btnPopulationsOpen = new System.Windows.Forms.Button();
			this.grpLandscapes = new System.Windows.Forms.GroupBox();
			this.fgLandscapes = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.btnLandscapesDel = new System.Windows.Forms.Button();
			this.btnLandscapesAdd = new System.Windows.Forms.Button();
			this.btnLandscapesOpen = new System.Windows.Forms.Button();
			this.tbpSim = new System.Windows.Forms.TabPage();
			this.grpSimulator = new System.Windows.Forms.GroupBox();
			this.btnOpenSimulator = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.tbpViz = new System.Windows.Forms.TabPage();
			this.grpAnim = new System.Windows.Forms.GroupBox();
			this.fgAnim = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.btnAnimDel = new System.Windows.Forms.Button();
			this.btnAnimAdd = new System.Windows.Forms.Button();
			this.btnOpenAnim = new System.Windows.Forms.Button();
			this.grpPlots = new System.Windows.Forms.GroupBox();
			this.fgPlots = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.btnPlotsDel = new System.Windows.Forms.Button();
			this.btnPlotsAdd = new System.Windows.Forms.Button();
			this.btnPlotsOpen = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuFileNew = new System.Windows.Forms.MenuItem();
			this.menuOpen = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuFileSave = new System.Windows.Forms.MenuItem();
			this.menuFileSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuFileQuit = new System.Windows.Forms.MenuItem();
			this.menuProject = new System.Windows.Forms.MenuItem();
			this.menuProjectInfo = new System.Windows.Forms.MenuItem();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.lblStatus = new System.Windows.Forms.Label();
			this.prgMain = new System.Windows.Forms.ProgressBar();
			this.pnlLeft.SuspendLayout();
			this.tabMain.SuspendLayout();
			this.tbpData.SuspendLayout();
			this.grpPopulations.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fgPops)).BeginInit();
			this.grpLandscapes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fgLandscapes)).BeginInit();
			this.tbpSim.SuspendLayout();
			this.grpSimulator.SuspendLayout();
			this.tbpViz.SuspendLayout();
			this.grpAnim.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fgAnim)).BeginInit();
			this.grpPlots.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fgPlots)).BeginInit();
			this.pnlBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlLeft
			// 
			this.pnlLeft.Controls.Add(this.tabMain);
			this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlLeft.Location = new System.Drawing.Point(0, 0);
			this.pnlLeft.Name = "pnlLeft";
			this.pnlLeft.Size = new System.Drawing.Size(224, 489);
			this.pnlLeft.TabIndex = 1;
			this.pnlLeft.Resize += new System.EventHandler(this.pnlLeft_Resize);
			// 
			// tabMain
			// 
			this.tabMain.Appearance = System.Windows.Forms.TabAppearance.Buttons;
			this.tabMain.Controls.Add(this.tbpData);
			this.tabMain.Controls.Add(this.tbpSim);
			this.tabMain.Controls.Add(this.tbpViz);
			this.tabMain.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabMain.HotTrack = true;
			this.tabMain.Location = new System.Drawing.Point(8, 8);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(208, 456);
			this.tabMain.TabIndex = 0;
			// 
			// tbpData
			// 
			this.tbpData.Controls.Add(this.grpPopulations);
			this.tbpData.Controls.Add(this.grpLandscapes);
			this.tbpData.Location = new System.Drawing.Point(4, 25);
			this.tbpData.Name = "tbpData";
			this.tbpData.Size = new System.Drawing.Size(200, 427);
			this.tbpData.TabIndex = 0;
			this.tbpData.Text = "Data";
			// 
			// grpPopulations
			// 
			this.grpPopulations.Controls.Add(this.fgPops);
			this.grpPopulations.Controls.Add(this.btnPopulationsDel);
			this.grpPopulations.Controls.Add(this.btnPopulationsAdd);
			this.grpPopulations.Controls.Add(this.btnPopulationsOpen);
			this.grpPopulations.Location = new System.Drawing.Point(0, 200);
			this.grpPopulations.Name = "grpPopulations";
			this.grpPopulations.Size = new System.Drawing.Size(200, 176);
			this.grpPopulations.TabIndex = 1;
			this.grpPopulations.TabStop = false;
			this.grpPopulations.Text = "Populations";
			// 
			// fgPops
			// 
			this.fgPops.AllowEditing = false;
			this.fgPops.BackColor = System.Drawing.SystemColors.Window;
			this.fgPops.ColumnInfo = "1,0,0,0,0,90,Columns:0{Width:36;}\t";
			this.fgPops.ExtendLastCol = true;
			this.fgPops.ForeColor = System.Drawing.SystemColors.WindowText;
			this.fgPops.Location = new System.Drawing.Point(8, 16);
			this.fgPops.Name = "fgPops";
			this.fgPops.Rows.Count = 0;
			this.fgPops.Rows.Fixed = 0;
			this.fgPops.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.fgPops.Size = new System.Drawing.Size(184, 128);
			this.fgPops.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Tahoma, 8.25pt, style=Bold;}\tFixed{BackColor:Control;ForeColor:Cont" +
				"rolText;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor" +
				":HighlightText;}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{B" +
				"ackColor:Beige;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark" +
				",Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:Contro" +
				"lDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;" +
				"}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:Con" +
				"trolDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:Whi" +
				"te;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
			this.fgPops.TabIndex = 39;
			this.fgPops.DoubleClick += new System.EventHandler(this.fgPops_DoubleClick);
			// 
			// btnPopulationsDel
			// 
			this.btnPopulationsDel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnPopulationsDel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnPopulationsDel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnPopulationsDel.Location = new System.Drawing.Point(112, 144);
			this.btnPopulationsDel.Name = "btnPopulationsDel";
			this.btnPopulationsDel.Size = new System.Drawing.Size(40, 24);
			this.btnPopulationsDel.TabIndex = 29;
			this.btnPopulationsDel.Text = "Del";
			this.btnPopulationsDel.Click += new System.EventHandler(this.btnPopulationsDel_Click);
			// 
			// btnPopulationsAdd
			// 
			this.btnPopulationsAdd.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnPopulationsAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnPopulationsAdd.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnPopulationsAdd.Location = new System.Drawing.Point(152, 144);
			this.btnPopulationsAdd.Name = "btnPopulationsAdd";
			this.btnPopulationsAdd.Size = new System.Drawing.Size(40, 24);
			this.btnPopulationsAdd.TabIndex = 28;
			this.btnPopulationsAdd.Text = "Add";
			this.btnPopulationsAdd.Click += new System.EventHandler(this.btnPopulationsAdd_Click);
			// 
			// btnPopulationsOpen
			// 
			this.btnPopulationsOpen.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnPopulationsOpen.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnPopulationsOpen.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnPopulationsOpen.Location = new System.Drawing.Point(8, 144);
			this.btnPopulationsOpen.Name = "btnPopulationsOpen";
			this.btnPopulationsOpen.Size = new System.Drawing.Size(48, 24);
			this.btnPopulationsOpen.TabIndex = 27;
			this.btnPopulationsOpen.Text = "Show";
			this.btnPopulationsOpen.Click += new System.EventHandler(this.btnPopulationsOpen_Click);
			// 
			// grpLandscapes
			// 
			this.grpLandscapes.Controls.Add(this.fgLandscapes);
			this.grpLandscapes.Controls.Add(this.btnLandscapesDel);
			this.grpLandscapes.Controls.Add(this.btnLandscapesAdd);
			this.grpLandscapes.Controls.Add(this.btnLandscapesOpen);
			this.grpLandscapes.Location = new System.Drawing.Point(0, 8);
			this.grpLandscapes.Name = "grpLandscapes";
			this.grpLandscapes.Size = new System.Drawing.Size(200, 176);
			this.grpLandscapes.TabIndex = 0;
			this.grpLandscapes.TabStop = false;
			this.grpLandscapes.Text = "Landscapes";
			// 
			// fgLandscapes
			// 
			this.fgLandscapes.AllowEditing = false;
			this.fgLandscapes.BackColor = System.Drawing.SystemColors.Window;
			this.fgLandscapes.ColumnInfo = "2,0,0,0,0,90,Columns:0{Width:36;}\t";
			this.fgLandscapes.ExtendLastCol = true;
			this.fgLandscapes.ForeColor = System.Drawing.SystemColors.WindowText;
			this.fgLandscapes.Location = new System.Drawing.Point(8, 16);
			this.fgLandscapes.Name = "fgLandscapes";
			this.fgLandscapes.Rows.Count = 0;
			this.fgLandscapes.Rows.Fixed = 0;
			this.fgLandscapes.Rows.MinSize = 36;
			this.fgLandscapes.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.fgLandscapes.Size = new System.Drawing.Size(184, 128);
			this.fgLandscapes.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Tahoma, 8.25pt, style=Bold;}\tFixed{BackColor:Control;ForeColor:Cont" +
				"rolText;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor" +
				":HighlightText;}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{B" +
				"ackColor:Beige;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark" +
				",Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:Contro" +
				"lDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;" +
				"}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:Con" +
				"trolDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:Whi" +
				"te;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
			this.fgLandscapes.TabIndex = 38;
			this.fgLandscapes.DoubleClick += new System.EventHandler(this.fgLandscapes_DoubleClick);
			// 
			// btnLandscapesDel
			// 
			this.btnLandscapesDel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnLandscapesDel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnLandscapesDel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnLandscapesDel.Location = new System.Drawing.Point(112, 144);
			this.btnLandscapesDel.Name = "btnLandscapesDel";
			this.btnLandscapesDel.Size = new System.Drawing.Size(40, 24);
			this.btnLandscapesDel.TabIndex = 32;
			this.btnLandscapesDel.Text = "Del";
			this.btnLandscapesDel.Click += new System.EventHandler(this.btnLandscapesDel_Click);
			// 
			// btnLandscapesAdd
			// 
			this.btnLandscapesAdd.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnLandscapesAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnLandscapesAdd.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnLandscapesAdd.Location = new System.Drawing.Point(152, 144);
			this.btnLandscapesAdd.Name = "btnLandscapesAdd";
			this.btnLandscapesAdd.Size = new System.Drawing.Size(40, 24);
			this.btnLandscapesAdd.TabIndex = 31;
			this.btnLandscapesAdd.Text = "Add";
			this.btnLandscapesAdd.Click += new System.EventHandler(this.btnLandscapesAdd_Click);
			// 
			// btnLandscapesOpen
			// 
			this.btnLandscapesOpen.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnLandscapesOpen.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnLandscapesOpen.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnLandscapesOpen.Location = new System.Drawing.Point(8, 144);
			this.btnLandscapesOpen.Name = "btnLandscapesOpen";
			this.btnLandscapesOpen.Size = new System.Drawing.Size(48, 24);
			this.btnLandscapesOpen.TabIndex = 30;
			this.btnLandscapesOpen.Text = "Show";
			this.btnLandscapesOpen.Click += new System.EventHandler(this.btnLandscapesOpen_Click);
			// 
			// tbpSim
			// 
			this.tbpSim.Controls.Add(this.grpSimulator);
			this.tbpSim.Location = new System.Drawing.Point(4, 25);
			this.tbpSim.Name = "tbpSim";
			this.tbpSim.Size = new System.Drawing.Size(200, 427);
			this.tbpSim.TabIndex = 2;
			this.tbpSim.Text = "Simulator";
			// 
			// grpSimulator
			// 
			this.grpSimulator.Controls.Add(this.btnOpenSimulator);
			this.grpSimulator.Controls.Add(this.label1);
			this.grpSimulator.Location = new System.Drawing.Point(0, 8);
			this.grpSimulator.Name = "grpSimulator";
			this.grpSimulator.Size = new System.Drawing.Size(200, 288);
			this.grpSimulator.TabIndex = 0;
			this.grpSimulator.TabStop = false;
			this.grpSimulator.Text = "Simulator Setup";
			// 
			// btnOpenSimulator
			// 
			this.btnOpenSimulator.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnOpenSimulator.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnOpenSimulator.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnOpenSimulator.Location = new System.Drawing.Point(136, 256);
			this.btnOpenSimulator.Name = "btnOpenSimulator";
			this.btnOpenSimulator.Size = new System.Drawing.Size(56, 24);
			this.btnOpenSimulator.TabIndex = 38;
			this.btnOpenSimulator.Text = "Show";
			this.btnOpenSimulator.Click += new System.EventHandler(this.btnOpenSimulator_Click);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(168, 16);
			this.label1.TabIndex = 35;
			this.label1.Text = "Rules for Populations:";
			// 
			// tbpViz
			// 
			this.tbpViz.Controls.Add(this.grpAnim);
			this.tbpViz.Controls.Add(this.grpPlots);
			this.tbpViz.Location = new System.Drawing.Point(4, 25);
			this.tbpViz.Name = "tbpViz";
			this.tbpViz.Size = new System.Drawing.Size(200, 427);
			this.tbpViz.TabIndex = 1;
			this.tbpViz.Text = "Visualization";
			// 
			// grpAnim
			// 
			this.grpAnim.Controls.Add(this.fgAnim);
			this.grpAnim.Controls.Add(this.btnAnimDel);
			this.grpAnim.Controls.Add(this.btnAnimAdd);
			this.grpAnim.Controls.Add(this.btnOpenAnim);
			this.grpAnim.Location = new System.Drawing.Point(0, 200);
			this.grpAnim.Name = "grpAnim";
			this.grpAnim.Size = new System.Drawing.Size(200, 176);
			this.grpAnim.TabIndex = 2;
			this.grpAnim.TabStop = false;
			this.grpAnim.Text = "Animations (0)";
			// 
			// fgAnim
			// 
			this.fgAnim.AllowEditing = false;
			this.fgAnim.BackColor = System.Drawing.SystemColors.Window;
			this.fgAnim.ColumnInfo = "1,0,0,0,0,90,Columns:";
			this.fgAnim.ExtendLastCol = true;
			this.fgAnim.ForeColor = System.Drawing.SystemColors.WindowText;
			this.fgAnim.Location = new System.Drawing.Point(8, 16);
			this.fgAnim.Name = "fgAnim";
			this.fgAnim.Rows.Count = 0;
			this.fgAnim.Rows.Fixed = 0;
			this.fgAnim.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.fgAnim.Size = new System.Drawing.Size(184, 128);
			this.fgAnim.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Tahoma, 8.25pt, style=Bold;}\tFixed{BackColor:Control;ForeColor:Cont" +
				"rolText;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor" +
				":HighlightText;}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{B" +
				"ackColor:Beige;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark" +
				",Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:Contro" +
				"lDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;" +
				"}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:Con" +
				"trolDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:Whi" +
				"te;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
			this.fgAnim.TabIndex = 36;
			this.fgAnim.DoubleClick += new System.EventHandler(this.fgAnim_DoubleClick);
			// 
			// btnAnimDel
			// 
			this.btnAnimDel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnAnimDel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnAnimDel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnAnimDel.Location = new System.Drawing.Point(112, 144);
			this.btnAnimDel.Name = "btnAnimDel";
			this.btnAnimDel.Size = new System.Drawing.Size(40, 24);
			this.btnAnimDel.TabIndex = 35;
			this.btnAnimDel.Text = "Del";
			this.btnAnimDel.Click += new System.EventHandler(this.btnAnimDel_Click);
			// 
			// btnAnimAdd
			// 
			this.btnAnimAdd.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnAnimAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnAnimAdd.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnAnimAdd.Location = new System.Drawing.Point(152, 144);
			this.btnAnimAdd.Name = "btnAnimAdd";
			this.btnAnimAdd.Size = new System.Drawing.Size(40, 24);
			this.btnAnimAdd.TabIndex = 34;
			this.btnAnimAdd.Text = "Add";
			this.btnAnimAdd.Click += new System.EventHandler(this.btnAnimAdd_Click);
			// 
			// btnOpenAnim
			// 
			this.btnOpenAnim.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnOpenAnim.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnOpenAnim.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnOpenAnim.Location = new System.Drawing.Point(8, 144);
			this.btnOpenAnim.Name = "btnOpenAnim";
			this.btnOpenAnim.Size = new System.Drawing.Size(48, 24);
			this.btnOpenAnim.TabIndex = 33;
			this.btnOpenAnim.Text = "Show";
			this.btnOpenAnim.Click += new System.EventHandler(this.btnOpenAnim_Click);
			// 
			// grpPlots
			// 
			this.grpPlots.Controls.Add(this.fgPlots);
			this.grpPlots.Controls.Add(this.btnPlotsDel);
			this.grpPlots.Controls.Add(this.btnPlotsAdd);
			this.grpPlots.Controls.Add(this.btnPlotsOpen);
			this.grpPlots.Location = new System.Drawing.Point(0, 8);
			this.grpPlots.Name = "grpPlots";
			this.grpPlots.Size = new System.Drawing.Size(200, 176);
			this.grpPlots.TabIndex = 1;
			this.grpPlots.TabStop = false;
			this.grpPlots.Text = "Plots";
			// 
			// fgPlots
			// 
			this.fgPlots.AllowEditing = false;
			this.fgPlots.BackColor = System.Drawing.SystemColors.Window;
			this.fgPlots.ColumnInfo = "1,0,0,0,0,90,Columns:";
			this.fgPlots.ExtendLastCol = true;
			this.fgPlots.ForeColor = System.Drawing.SystemColors.WindowText;
			this.fgPlots.Location = new System.Drawing.Point(8, 16);
			this.fgPlots.Name = "fgPlots";
			this.fgPlots.Rows.Count = 0;
			this.fgPlots.Rows.Fixed = 0;
			this.fgPlots.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.fgPlots.Size = new System.Drawing.Size(184, 128);
			this.fgPlots.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Tahoma, 8.25pt, style=Bold;}\tFixed{BackColor:Control;ForeColor:Cont" +
				"rolText;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor" +
				":HighlightText;}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{B" +
				"ackColor:Beige;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark" +
				",Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:Contro" +
				"lDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;" +
				"}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:Con" +
				"trolDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:Whi" +
				"te;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
			this.fgPlots.TabIndex = 37;
			this.fgPlots.DoubleClick += new System.EventHandler(this.fgPlots_DoubleClick);
			// 
			// btnPlotsDel
			// 
			this.btnPlotsDel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnPlotsDel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnPlotsDel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnPlotsDel.Location = new System.Drawing.Point(112, 144);
			this.btnPlotsDel.Name = "btnPlotsDel";
			this.btnPlotsDel.Size = new System.Drawing.Size(40, 24);
			this.btnPlotsDel.TabIndex = 32;
			this.btnPlotsDel.Text = "Del";
			this.btnPlotsDel.Click += new System.EventHandler(this.btnPlotsDel_Click);
			// 
			// btnPlotsAdd
			// 
			this.btnPlotsAdd.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnPlotsAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnPlotsAdd.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnPlotsAdd.Location = new System.Drawing.Point(152, 144);
			this.btnPlotsAdd.Name = "btnPlotsAdd";
			this.btnPlotsAdd.Size = new System.Drawing.Size(40, 24);
			this.btnPlotsAdd.TabIndex = 31;
			this.btnPlotsAdd.Text = "Add";
			this.btnPlotsAdd.Click += new System.EventHandler(this.btnPlotsAdd_Click);
			// 
			// btnPlotsOpen
			// 
			this.btnPlotsOpen.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnPlotsOpen.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnPlotsOpen.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnPlotsOpen.Location = new System.Drawing.Point(8, 144);
			this.btnPlotsOpen.Name = "btnPlotsOpen";
			this.btnPlotsOpen.Size = new System.Drawing.Size(48, 24);
			this.btnPlotsOpen.TabIndex = 30;
			this.btnPlotsOpen.Text = "Show";
			this.btnPlotsOpen.Click += new System.EventHandler(this.btnPlotsOpen_Click);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuFile,
																					  this.menuProject});
			// 
			// menuFile
			// 
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuFileNew,
																					 this.menuOpen,
																					 this.menuItem4,
																					 this.menuFileSave,
																					 this.menuFileSaveAs,
																					 this.menuItem7,
																					 this.menuFileQuit});
			this.menuFile.Text = "&File";
			// 
			// menuFileNew
			// 
			this.menuFileNew.Index = 0;
			this.menuFileNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.menuFileNew.Text = "&New Project...";
			this.menuFileNew.Click += new System.EventHandler(this.menuFileNew_Click);
			// 
			// menuOpen
			// 
			this.menuOpen.Index = 1;
			this.menuOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuOpen.Text = "&Open Project...";
			this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.Text = "-";
			// 
			// menuFileSave
			// 
			this.menuFileSave.Index = 3;
			this.menuFileSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuFileSave.Text = "&Save Project";
			this.menuFileSave.Click += new System.EventHandler(this.menuFileSave_Click);
			// 
			// menuFileSaveAs
			// 
			this.menuFileSaveAs.Index = 4;
			this.menuFileSaveAs.Text = "Save Project &As...";
			this.menuFileSaveAs.Click += new System.EventHandler(this.menuFileSaveAs_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 5;
			this.menuItem7.Text = "-";
			// 
			// menuFileQuit
			// 
			this.menuFileQuit.Index = 6;
			this.menuFileQuit.Text = "E&xit";
			this.menuFileQuit.Click += new System.EventHandler(this.menuFileQuit_Click);
			// 
			// menuProject
			// 
			this.menuProject.Index = 1;
			this.menuProject.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuProjectInfo});
			this.menuProject.Text = "&Project";
			// 
			// menuProjectInfo
			// 
			this.menuProjectInfo.Index = 0;
			this.menuProjectInfo.Text = "Project &Information...";
			this.menuProjectInfo.Click += new System.EventHandler(this.menuProjectInfo_Click);
			// 
			// toolBar1
			// 
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.Location = new System.Drawing.Point(224, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(680, 42);
			this.toolBar1.TabIndex = 4;
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.lblStatus);
			this.pnlBottom.Controls.Add(this.prgMain);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location = new System.Drawing.Point(224, 465);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(680, 24);
			this.pnlBottom.TabIndex = 8;
			this.pnlBottom.Layout += new System.Windows.Forms.LayoutEventHandler(this.pnlBottom_Layout);
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(328, 4);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(200, 16);
			this.lblStatus.TabIndex = 1;
			this.lblStatus.Text = "Ready";
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// prgMain
			// 
			this.prgMain.Location = new System.Drawing.Point(536, 4);
			this.prgMain.Name = "prgMain";
			this.prgMain.Size = new System.Drawing.Size(136, 16);
			this.prgMain.TabIndex = 0;
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(904, 489);
			this.Controls.Add(this.pnlBottom);
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.pnlLeft);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.IsMdiContainer = true;
			this.Menu = this.mainMenu1;
			this.MinimumSize = new System.Drawing.Size(400, 300);
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Spatial Analysis";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
			this.Activated += new System.EventHandler(this.frmMain_Activated);
			this.Shown += new System.EventHandler(this.frmMain_Activated);
			this.pnlLeft.ResumeLayout(false);
			this.tabMain.ResumeLayout(false);
			this.tbpData.ResumeLayout(false);
			this.grpPopulations.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fgPops)).EndInit();
			this.grpLandscapes.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fgLandscapes)).EndInit();
			this.tbpSim.ResumeLayout(false);
			this.grpSimulator.ResumeLayout(false);
			this.tbpViz.ResumeLayout(false);
			this.grpAnim.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fgAnim)).EndInit();
			this.grpPlots.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fgPlots)).EndInit();
			this.pnlBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// The startup new/open dialog is raised by the first Activated or Shown event, not
			// here.
			Application.Run(new frmMain());
		}


		#region Private Methods

		private frmPopulation GetPopulationForm(int index)
		{
			// Casts the slot's content. A null slot gives null, which the Show and Del handlers
			// test for.
			return (frmPopulation)m_PopulationForms[index];
		}

		private frmLandscape GetLandscapeForm(int index)
		{
			return (frmLandscape)m_LandscapeForms[index];
		}

		private frmPlot GetPlotForm(int index)
		{
			return (frmPlot)m_PlotForms[index];
		}

		private frmAnimation GetAnimationForm(int index)
		{
			return (frmAnimation)m_AnimationForms[index];
		}

		private void AddPopulation(frmPopulation frm)
		{
			// The project gets the item first, so NumPopulations()-1 below names it. Then the grid
			// grows by one row and the form takes the new last slot, so its index equals its row.
			// Example: with 3 populations, the new one becomes row 3 and slot 3 and gets
			// SetIndex(3).
			m_Project.AddPopulation(frm.GetPopulation());
			fgPops.Rows.Add();
			fgPops[fgPops.Rows.Count-1,0] = m_Project.GetPopulation(m_Project.NumPopulations()-1).Name();
			grpPopulations.Text = "Populations (" + m_Project.NumPopulations().ToString() + ")";
			m_PopulationForms.Add(frm);
			frm.SetIndex(m_PopulationForms.Count-1);
			frm.MdiParent = this;
			frm.Show();
		}

		private void AddLandscape(frmLandscape frm)
		{
			m_Project.AddLandscape(frm.GetLandscape());
			fgLandscapes.Rows.Add();
			// The name goes to column 1, next to the picture column.
			fgLandscapes[fgLandscapes.Rows.Count-1,1] = frm.GetLandscape().Name();
			grpLandscapes.Text = "Landscapes (" + m_Project.NumLandscapes().ToString() + ")";
			m_LandscapeForms.Add(frm);
			frm.SetIndex(m_LandscapeForms.Count-1);
			frm.MdiParent = this;
			frm.Show();
		}

		private void AddPlot(frmPlot frm)
		{
			m_Project.AddPlot(frm.GetPlot());
			fgPlots.Rows.Add();
			fgPlots[fgPlots.Rows.Count-1,0] = frm.GetPlot().Name();
			grpPlots.Text = "Plots (" + m_Project.NumPlots().ToString() + ")";
			m_PlotForms.Add(frm);
			frm.SetIndex(m_PlotForms.Count-1);
			frm.MdiParent = this;
			frm.Show();
		}

		private void AddAnimation(frmAnimation frm)
		{
			m_Project.AddAnimation(frm.GetAnimation());
			fgAnim.Rows.Add();
			fgAnim[fgAnim.Rows.Count-1,0] = frm.GetAnimation().Name();
			grpAnim.Text = "Animations (" + m_Project.NumAnimations().ToString() + ")";
			m_AnimationForms.Add(frm);
			frm.SetIndex(m_AnimationForms.Count-1);
			frm.MdiParent = this;
			frm.Show();
		}

		/// <summary>
		/// The open population windows show again what the engine holds, as on activation,
		/// which Mono does not raise after a dialog closes.
		/// </summary>
		private void DisplayPopulations()
		{
			// Null slots hold windows never opened or already closed, and are skipped.
			for(int i=0; i<m_PopulationForms.Count; i++)
				if(GetPopulationForm(i)!=null)
					GetPopulationForm(i).DisplayPopulation();
		}

		/// <summary>
		/// A deleted landscape or population takes its plot and animation layers with it, so
		/// their open windows close, as LoadProject closes a previous project's; Show builds them again.
		/// </summary>
		private void ClosePlotsAndAnimations()
		{
			// Only windows of these two types close; landscape and population windows stay open.
			foreach(Form child in this.MdiChildren)
				if(child is frmPlot || child is frmAnimation)
					child.Close();
		}

		private bool ShowNewOpenDialog(int tabIndex)
		{
			// tabIndex chooses the dialog's starting page: the menu handlers pass 0 for a new
			// project and 1 for opening one.
			frmIntro frm = new frmIntro(tabIndex);
			if(frm.ShowDialog(this)==DialogResult.OK)
			{
				// Page 0 builds a new project from a name, folder and notes; any other page opens
				// the chosen file.
				if(frm.GetTab()==0)
					m_Project = new SpatialEngine.SpatialProject(frm.GetName(), frm.GetFolder(), frm.GetNotes());
				else
					m_Project = new SpatialEngine.SpatialProject(frm.GetFileName());
				// LoadProject then closes the old project's windows and refills every grid.
				LoadProject();
				frm.Dispose();
				return true;
			}
			else
			{
				// On cancel, the current project, if there is one, stays loaded unchanged.
				frm.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Returns false when the user picks Cancel, and callers then abort the new, open or
		/// close action. Yes saves before returning true, or returns false when a never-saved
		/// project still has no file (its Save As was cancelled or failed). No returns true without
		/// saving. With no project loaded it asks nothing and returns true.
		/// </summary>
		private bool CheckSave()
		{
			if(m_HasProject)
			{
				DialogResult result = MessageBox.Show(this, "Would you like to save changes to the current project?", "Save", MessageBoxButtons.YesNoCancel);
				if(result==DialogResult.Cancel)
					return false;
				if(result==DialogResult.Yes)
				{
					// Runs the normal save path, which goes through Save As when the project has
					// no file yet.
					menuFileSave_Click(this, new EventArgs());
					if(m_Project.GetSaveName().Equals(string.Empty))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Closes the previous project's windows and empties the forms lists, then sizes each grid
		/// to its item count and appends one null form slot per item. This keeps the forms lists
		/// aligned with the grid rows for the later Show and Del handlers.
		/// m_HasProject is set last, and the Add and Save handlers test it.
		/// </summary>
		private void LoadProject()
		{
			// Every child window closes, whatever its type, before the forms lists are emptied.
			foreach(Form child in this.MdiChildren)
				child.Close();
			m_LandscapeForms.Clear();
			m_PopulationForms.Clear();
			m_PlotForms.Clear();
			m_AnimationForms.Clear();
			this.Text = "Spatial Analysis - " + m_Project.GetName();

			grpLandscapes.Text = "Landscapes (" + m_Project.NumLandscapes().ToString() + ")";
			// Setting Rows.Count gives exactly one row per item. With zero items the grid is
			// empty, so the Show loops do nothing and the Del handlers stop at their row-count
			// test.
			fgLandscapes.Rows.Count = m_Project.NumLandscapes();
			for(int i=0; i<m_Project.NumLandscapes(); i++)
			{
				m_LandscapeForms.Add(null);
				fgLandscapes[i,1] = m_Project.GetLandscape(i).Name();
				fgLandscapes.SetCellImage(i, 0, m_Project.GetLandscape(i).GetPicture(0,32,32));
			}

			grpPopulations.Text = "Populations (" + m_Project.NumPopulations().ToString() + ")";
			fgPops.Rows.Count = m_Project.NumPopulations();
			for(int i=0; i<m_Project.NumPopulations(); i++)
			{
				m_PopulationForms.Add(null);
				fgPops[i,0] = m_Project.GetPopulation(i).Name();
			}

			grpPlots.Text = "Plots (" + m_Project.NumPlots().ToString() + ")";
			fgPlots.Rows.Count = m_Project.NumPlots();
			for(int i=0; i<m_Project.NumPlots(); i++)
			{
				m_PlotForms.Add(null);
				fgPlots[i,0] = m_Project.GetPlot(i).Name();
			}
			
			grpAnim.Text = "Animations (" + m_Project.NumAnimations().ToString() + ")";
			fgAnim.Rows.Count = m_Project.NumAnimations();
			for(int i=0; i<m_Project.NumAnimations(); i++)
			{
				m_AnimationForms.Add(null);
				fgAnim[i,0] = m_Project.GetAnimation(i).Name();
			}
			m_HasProject = true;
		}

		#endregion

		#region Event Handlers

		private void pnlLeft_Resize(object sender, System.EventArgs e)
		{
			// Keeps the tab control 8 pixels from the panel's top and bottom, matching its
			// Location of (8,8). Example: a 489-pixel panel gives a 473-pixel tab control.
			tabMain.Height = pnlLeft.Height-16;
		}

		private void btnPopulationsAdd_Click(object sender, System.EventArgs e)
		{
			if(!m_HasProject)
				return;
			frmAddPopulation frmPop = new frmAddPopulation(m_Project, m_Project.GetFolder());
			if(frmPop.ShowDialog(this)==DialogResult.OK)
			{	
				// AddPopulation registers the form the dialog returns in the project and grid,
				// then shows it.
				AddPopulation(frmPop.GetPopulation());
			}
			frmPop.Dispose();
		}

		private void btnPopulationsOpen_Click(object sender, System.EventArgs e)
		{
			// Opens or raises a window for every selected row, not just the cursor row, because
			// the grid uses ListBox selection.
			for(int i=0; i<fgPops.Rows.Count; i++)
				if(fgPops.Rows[i].Selected)
				{
					if(GetPopulationForm(i)==null)
					{
						// The window is built on the first Show and kept in its slot, so later
						// Shows reuse the same window.
						frmPopulation frm = new frmPopulation(m_Project, i);
						m_PopulationForms[i] = frm;
						frm.SetIndex(i);
					}
					// MdiParent is set on every Show, for reused windows as well as new ones.
					GetPopulationForm(i).MdiParent = this;
					GetPopulationForm(i).Show();
					GetPopulationForm(i).BringToFront();
				}
		}

		private void menuFileNew_Click(object sender, System.EventArgs e)
		{
			// A false result from CheckSave means the user cancelled, so no dialog appears.
			if(CheckSave())
				ShowNewOpenDialog(0);
		}

		private void menuOpen_Click(object sender, System.EventArgs e)
		{
			if(CheckSave())
				ShowNewOpenDialog(1);
		}

		private void menuFileSave_Click(object sender, System.EventArgs e)
		{
			if(!m_HasProject)
				return;
			// An empty save name marks a project that has never been saved to a file.
			if(m_Project.GetSaveName().Equals(string.Empty))
				menuFileSaveAs_Click(sender, e);
			else
				if(!m_Project.Save())
					MessageBox.Show("There has been an error saving the project.");
		}

		private void menuFileSaveAs_Click(object sender, System.EventArgs e)
		{
			if(!m_HasProject)
				return;
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.DefaultExt = ".spj";
			dlg.Filter = "Spatial Project Files (*.spj)|*.spj";
			// The dialog starts in the project's folder, with the project's name as the file name.
			dlg.InitialDirectory = m_Project.GetFolder();
			dlg.FileName = m_Project.GetName();
			if(dlg.ShowDialog(this)==DialogResult.OK)
			{
				// A failed save only shows a message; the dialog is disposed in every case.
				if(!m_Project.Save(dlg.FileName))
					MessageBox.Show("There has been an error saving the file " + dlg.FileName);
			}
			dlg.Dispose();
		}

		private void btnLandscapesAdd_Click(object sender, System.EventArgs e)
		{
			if(!m_HasProject)
				return;
			frmAddLandscape frm = new frmAddLandscape();
			if(frm.ShowDialog(this)==DialogResult.OK)
			{
				// The Picture and Data types each create an empty landscape window of the matching
				// kind, which AddLandscape registers in the project and the grid.
				if(frm.GetLandscapeType()==LandscapeTypes.LandscapeTypesEnum.Picture)
				{
					frmLandscapePicture frmLandscape = new frmLandscapePicture();
					AddLandscape(frmLandscape);
					frmLandscape.MdiParent = this;
					frmLandscape.Show();
				}
				else if(frm.GetLandscapeType()==LandscapeTypes.LandscapeTypesEnum.Data)
				{
					frmLandscapeData frmLandscape = new frmLandscapeData();
					AddLandscape(frmLandscape);
					frmLandscape.MdiParent = this;
					frmLandscape.Show();
				}
				else if(frm.GetLandscapeType()==LandscapeTypes.LandscapeTypesEnum.Point)
				{
				}
			}
			frm.Dispose();
		}

		private void btnLandscapesOpen_Click(object sender, System.EventArgs e)
		{
			for(int i=0; i<fgLandscapes.Rows.Count; i++)
				if(fgLandscapes.Rows[i].Selected)
				{
					if(GetLandscapeForm(i)==null)
					{
						frmLandscape frmLand = null;
						// Only Picture and Data landscapes have a window type here. Any other type
						// leaves the slot null and returns at once, so selected rows after it are
						// not shown. A window that disposed itself (its landscape's files could not
						// be read) is not kept either.
						switch(m_Project.GetLandscape(i).GetLandscapeType())
						{
							case LandscapeTypes.LandscapeTypesEnum.Picture:
								frmLand = new frmLandscapePicture((LandscapePicture)m_Project.GetLandscape(i));
								break;
							case LandscapeTypes.LandscapeTypesEnum.Data:
								frmLand = new frmLandscapeData((LandscapeData)m_Project.GetLandscape(i));
								break;
						}
						if(frmLand!=null && frmLand.IsDisposed)
							continue;
						m_LandscapeForms[i] = frmLand;
						if(frmLand==null)
							return;
						frmLand.SetIndex(i);
					}
					GetLandscapeForm(i).MdiParent = this;
					GetLandscapeForm(i).Show();
					GetLandscapeForm(i).BringToFront();
				}
		}

		private void btnLandscapesDel_Click(object sender, System.EventArgs e)
		{
			if(fgLandscapes.Rows.Count > 0)
				if(MessageBox.Show(this, "Are you sure you want do delete the specified landscape?", "Delete", MessageBoxButtons.YesNo)==DialogResult.Yes)
				{
					// Row is the grid's cursor row, so only that one item is deleted even when
					// several rows are selected.
					int index = fgLandscapes.Row;
					// The deleted landscape's own window closes first, while its index still names its row.
					if(GetLandscapeForm(index)!=null)
						GetLandscapeForm(index).Close();
					// The project, the grid and the forms list each drop the same index, which
					// keeps all three aligned.
					m_Project.DeleteLandscape(index);
					fgLandscapes.Rows.Remove(index);
					grpLandscapes.Text = "Landscapes (" + m_Project.NumLandscapes().ToString() + ")";
					m_LandscapeForms.RemoveAt(index);
					// Windows after the deleted one move down by one index. Example: deleting
					// index 1 of 4 gives the windows at old indices 2 and 3 the indices 1 and 2.
					for(int i=0; i<m_LandscapeForms.Count; i++)
						if(GetLandscapeForm(i)!=null)
							GetLandscapeForm(i).SetIndex(i);
					ClosePlotsAndAnimations();
					// Selects the item that moved into the deleted row, or row 0 if the last row
					// was deleted. Example: with 3 rows, deleting index 2 leaves 2 rows; 2<2
					// fails, so row 0 is selected.
					if(index<fgLandscapes.Rows.Count)
						fgLandscapes.Row = index;
					else if(fgLandscapes.Rows.Count>0)
						fgLandscapes.Row = 0;
				}
		}

		private void btnPopulationsDel_Click(object sender, System.EventArgs e)
		{
			if(fgPops.Rows.Count > 0)
				if(MessageBox.Show(this, "Are you sure you want do delete the specified population?", "Delete", MessageBoxButtons.YesNo)==DialogResult.Yes)
				{
					int index = fgPops.Row;
					if(GetPopulationForm(index)!=null)
						GetPopulationForm(index).Close();
					m_Project.DeletePopulation(index);
					fgPops.Rows.Remove(index);
					grpPopulations.Text = "Populations (" + m_Project.NumPopulations().ToString() + ")";
					m_PopulationForms.RemoveAt(index);
					for(int i=0; i<m_PopulationForms.Count; i++)
						if(GetPopulationForm(i)!=null)
							GetPopulationForm(i).SetIndex(i);
					// The remaining population windows redraw from the project after the deletion.
					DisplayPopulations();
					ClosePlotsAndAnimations();
					if(index<fgPops.Rows.Count)
						fgPops.Row = index;
					else if(fgPops.Rows.Count>0)
						fgPops.Row = 0;
				}
		}

		private void menuFileQuit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void frmMain_Closing(object sender, CancelEventArgs e)
		{
			// Cancelling the save prompt keeps the main window open.
			e.Cancel = !CheckSave();
		}

		private void btnPlotsAdd_Click(object sender, System.EventArgs e)
		{
			if(!m_HasProject)
				return;
			// Every new plot starts with the name New Plot; AddPlot stores it in the project and
			// shows its window.
			frmPlot frm = new frmPlot("New Plot", m_Project);
			AddPlot(frm);
		}

		private void btnPlotsDel_Click(object sender, System.EventArgs e)
		{
			if(fgPlots.Rows.Count > 0)
				if(MessageBox.Show(this, "Are you sure you want do delete the specified plot?", "Delete", MessageBoxButtons.YesNo)==DialogResult.Yes)
				{
					int index = fgPlots.Row;
					if(GetPlotForm(index)!=null)
						GetPlotForm(index).Close();
					m_Project.DeletePlot(index);
					fgPlots.Rows.Remove(index);
					// Deleting a plot leaves every other plot and animation window open, unlike a
					// landscape or population deletion.
					m_PlotForms.RemoveAt(index);
					for(int i=0; i<m_PlotForms.Count; i++)
						if(GetPlotForm(i)!=null)
							GetPlotForm(i).SetIndex(i);
					grpPlots.Text = "Plots (" + m_Project.NumPlots().ToString() + ")";
					if(index<fgPlots.Rows.Count)
						fgPlots.Row = index;
					else if(fgPlots.Rows.Count>0)
						fgPlots.Row = 0;
				}
		}

		private void btnPlotsOpen_Click(object sender, System.EventArgs e)
		{
			for(int i=0; i<fgPlots.Rows.Count; i++)
				if(fgPlots.Rows[i].Selected)
				{
					if(GetPlotForm(i)==null)
					{
						// The window is built around the project's stored plot at the same index.
						frmPlot frm = new frmPlot(m_Project, m_Project.GetPlot(i));
						m_PlotForms[i] = frm;
						frm.SetIndex(i);
					}
					GetPlotForm(i).MdiParent = this;
					GetPlotForm(i).Show();
					GetPlotForm(i).BringToFront();
				}
		}

		private void btnAnimAdd_Click(object sender, System.EventArgs e)
		{
			if(!m_HasProject)
				return;
			// Every new animation starts with the name New Animation, and AddAnimation registers
			// and shows it.
			frmAnimation frm = new frmAnimation("New Animation", m_Project);
			AddAnimation(frm);
		}

		private void btnAnimDel_Click(object sender, System.EventArgs e)
		{
			if(fgAnim.Rows.Count > 0)
				if(MessageBox.Show(this, "Are you sure you want do delete the specified animation?", "Delete", MessageBoxButtons.YesNo)==DialogResult.Yes)
				{
					int index = fgAnim.Row;
					if(GetAnimationForm(index)!=null)
						GetAnimationForm(index).Close();
					m_Project.DeleteAnimation(index);
					fgAnim.Rows.Remove(index);
					m_AnimationForms.RemoveAt(index);
					for(int i=0; i<m_AnimationForms.Count; i++)
						if(GetAnimationForm(i)!=null)
							GetAnimationForm(i).SetIndex(i);
					grpAnim.Text = "Animations (" + m_Project.NumAnimations().ToString() + ")";
					if(index<fgAnim.Rows.Count)
						fgAnim.Row = index;
					else if(fgAnim.Rows.Count>0)
						fgAnim.Row = 0;
				}
		}

		private void btnOpenAnim_Click(object sender, System.EventArgs e)
		{
			for(int i=0; i<fgAnim.Rows.Count; i++)
				if(fgAnim.Rows[i].Selected)
				{
					if(GetAnimationForm(i)==null)
					{
						// The window is built around the project's stored animation at the same
						// index and kept in its slot for reuse.
						frmAnimation frm = new frmAnimation(m_Project, m_Project.GetAnimation(i));
						m_AnimationForms[i] = frm;
						frm.SetIndex(i);
					}
					GetAnimationForm(i).MdiParent = this;
					GetAnimationForm(i).Show();
					GetAnimationForm(i).BringToFront();
				}
		}

		private void fgPlots_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click opens every selected row, the same as the Show button.
			btnPlotsOpen_Click(sender,e);
		}

		private void fgLandscapes_DoubleClick(object sender, System.EventArgs e)
		{
			btnLandscapesOpen_Click(sender,e);
		}

		private void fgPops_DoubleClick(object sender, System.EventArgs e)
		{
			btnPopulationsOpen_Click(sender,e);
		}

		/// <summary>
		/// Activated fires on every return of focus. m_Startup makes the new/open dialog appear
		/// only on the first activation. Shown runs it too, as a display without a window manager
		/// never activates the window.
		/// </summary>
		private void frmMain_Activated(object sender, System.EventArgs e)
		{
			if(m_Startup)
			{
				m_Startup = false;
				ShowNewOpenDialog(0);
			}
		}

		private void pnlBottom_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			// Right-aligns the progress bar 4 pixels from the panel edge and gives the label the
			// remaining width. Example: a panel 680 wide and a bar 136 wide put the bar at 540 and
			// make the label 532 wide.
			prgMain.Left = pnlBottom.Width - prgMain.Width - 4;
			lblStatus.Left = 4;
			lblStatus.Width = prgMain.Left - 8;
		}

		private void btnOpenSimulator_Click(object sender, System.EventArgs e)
		{
			if(!m_HasProject)
				return;
			frmSimulator frmSim = new frmSimulator(m_Project);
			// The dialog is modal, so the main window takes no input until the simulator closes.
			frmSim.ShowDialog();
			frmSim.Dispose();
			// Afterwards, the open population windows redraw from the project the simulator worked
			// on.
			DisplayPopulations();
		}

		private void fgAnim_DoubleClick(object sender, System.EventArgs e)
		{
			btnOpenAnim_Click(sender,e);
		}

		private void menuProjectInfo_Click(object sender, System.EventArgs e)
		{
			if(!m_HasProject)
				return;
			frmProjectInfo frm = new frmProjectInfo(m_Project);
			// The dialog is modal with this window as its owner, and is disposed when it returns.
			frm.ShowDialog(this);
			frm.Dispose();
		}

		#endregion

	}
}
