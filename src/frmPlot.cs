#pragma warning disable 1591

namespace Spatial
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using C1.Win.C1FlexGrid;

	/// <summary>
	/// The plot window, an MDI child of frmMain: the plot's name and its list of layers, which are
	/// added, edited, deleted and reordered here and drawn one over the other, the first at the
	/// bottom, by View.
	/// </summary>
	public class frmPlot : System.Windows.Forms.Form
	{
		/// <summary>
		/// How View lays the layers over each other: alpha, as frmAnimation builds its frames, so
		/// the layers below show through and a plot looks like a frame of an animation with the
		/// same layers.
		/// </summary>
		private const SpatialEngine.BlendMethods.BlendMethodsEnum VIEW_BLEND = SpatialEngine.BlendMethods.BlendMethodsEnum.eBlendMethodAlpha;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.GroupBox grpLayers;
		private C1.Win.C1FlexGrid.C1FlexGrid fgPlot;
		private System.Windows.Forms.Button btnOpen;
		private System.Windows.Forms.Button btnDel;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnView;
		private System.Windows.Forms.Button btnClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private int m_Index;
		private SpatialEngine.SpatialProject m_ProjectRef;
		private SpatialEngine.Plot m_Plot;

		/// <summary>
		/// Starts a new plot with no layers.
		/// </summary>
		public frmPlot(string name, SpatialEngine.SpatialProject prj)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_ProjectRef = prj;
			m_Plot = new SpatialEngine.Plot(name, prj);

			this.txtName.Text = name;
			this.Text = name;
		}

		/// <summary>
		/// Wraps an existing plot and lists its layers in the grid.
		/// </summary>
		public frmPlot(SpatialEngine.SpatialProject prj, SpatialEngine.Plot plot)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_ProjectRef = prj;
			m_Plot = plot;

			this.txtName.Text = m_Plot.Name();
			this.Text = m_Plot.Name();

			// Rows.Fixed is 0, so grid row i is layer i. Every handler passes fgPlot.Row straight
			// to m_Plot, and this one-to-one mapping must be kept.
			this.fgPlot.Rows.Count = m_Plot.NumLayers();
			for(int i = 0; i < m_Plot.NumLayers(); i++)
				this.fgPlot[i, 0] = m_Plot.GetLayer(i).GetName();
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
			this.label1 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.grpLayers = new System.Windows.Forms.GroupBox();
			this.fgPlot = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.btnOpen = new System.Windows.Forms.Button();
			this.btnDel = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnView = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.grpLayers.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fgPlot)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(37, 17);
			this.label1.TabIndex = 40;
			this.label1.Text = "Name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(64, 8);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(228, 21);
			this.txtName.TabIndex = 41;
			this.txtName.Text = "New Plot";
			this.txtName.Validating += new System.ComponentModel.CancelEventHandler(this.txtName_Validating);
			this.txtName.Validated += new System.EventHandler(this.txtName_Validated);
			// 
			// grpLayers
			// 
			this.grpLayers.Controls.Add(this.fgPlot);
			this.grpLayers.Controls.Add(this.btnOpen);
			this.grpLayers.Controls.Add(this.btnDel);
			this.grpLayers.Controls.Add(this.btnAdd);
			this.grpLayers.Location = new System.Drawing.Point(8, 40);
			this.grpLayers.Name = "grpLayers";
			this.grpLayers.Size = new System.Drawing.Size(284, 224);
			this.grpLayers.TabIndex = 42;
			this.grpLayers.TabStop = false;
			this.grpLayers.Text = "Layers";
			// 
			// fgPlot
			// 
			this.fgPlot.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.Rows;
			this.fgPlot.AllowEditing = false;
			this.fgPlot.BackColor = System.Drawing.SystemColors.Window;
			this.fgPlot.ColumnInfo = "1,0,0,0,0,90,Columns:";
			this.fgPlot.ExtendLastCol = true;
			this.fgPlot.ForeColor = System.Drawing.SystemColors.WindowText;
			this.fgPlot.Location = new System.Drawing.Point(8, 16);
			this.fgPlot.Name = "fgPlot";
			this.fgPlot.Rows.Count = 0;
			this.fgPlot.Rows.Fixed = 0;
			this.fgPlot.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.fgPlot.Size = new System.Drawing.Size(268, 168);
			this.fgPlot.TabIndex = 52;
			this.fgPlot.AfterDragRow += new C1.Win.C1FlexGrid.DragRowColEventHandler(this.fgPlot_AfterDragRow);
			this.fgPlot.DoubleClick += new System.EventHandler(this.fgPlot_DoubleClick);
			// 
			// btnOpen
			// 
			this.btnOpen.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnOpen.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnOpen.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnOpen.Location = new System.Drawing.Point(8, 192);
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.Size = new System.Drawing.Size(40, 24);
			this.btnOpen.TabIndex = 49;
			this.btnOpen.Text = "Open";
			this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
			// 
			// btnDel
			// 
			this.btnDel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnDel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnDel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnDel.Location = new System.Drawing.Point(204, 192);
			this.btnDel.Name = "btnDel";
			this.btnDel.Size = new System.Drawing.Size(32, 24);
			this.btnDel.TabIndex = 51;
			this.btnDel.Text = "Del";
			this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnAdd.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnAdd.Location = new System.Drawing.Point(244, 192);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(32, 24);
			this.btnAdd.TabIndex = 50;
			this.btnAdd.Text = "Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnView
			// 
			this.btnView.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnView.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnView.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnView.Location = new System.Drawing.Point(8, 272);
			this.btnView.Name = "btnView";
			this.btnView.Size = new System.Drawing.Size(56, 24);
			this.btnView.TabIndex = 44;
			this.btnView.Text = "View";
			this.btnView.Click += new System.EventHandler(this.btnView_Click);
			// 
			// btnClose
			// 
			this.btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnClose.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnClose.Location = new System.Drawing.Point(236, 272);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(56, 24);
			this.btnClose.TabIndex = 45;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// frmPlot
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(300, 304);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnView);
			this.Controls.Add(this.grpLayers);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtName);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "frmPlot";
			this.Text = "New Plot";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPlot_Closing);
			this.Enter += new System.EventHandler(this.frmPlot_Enter);
			this.Activated += new System.EventHandler(this.frmPlot_Enter);
			this.grpLayers.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fgPlot)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public void SetIndex(int index)
		{
			// This index identifies the window to the main form for renaming, activation and
			// closing.
			m_Index = index;
		}

		/// <summary>
		/// The same Plot object for the life of the window: frmMain adds it to the project.
		/// </summary>
		public SpatialEngine.Plot GetPlot()
		{
			return m_Plot;
		}

		/// <summary>
		/// A layer of the given type with default settings, for its dialog to edit; null for a
		/// type with no layer (ERROR). Population layers start on population 0, and history
		/// layers span every time step it has simulated. The animation window uses it too.
		/// </summary>
		internal static SpatialEngine.PlotLayer NewLayer(SpatialEngine.SpatialProject prj, SpatialEngine.PlotTypes.PlotTypesEnum type, Font font)
		{
			if(type == SpatialEngine.PlotTypes.PlotTypesEnum.ePlotTypeLandscape)
				return new SpatialEngine.PlotLayerLandscape(prj, 0, 0);
			if(type == SpatialEngine.PlotTypes.PlotTypesEnum.ePlotTypePopulationStaticLocations)
				return new SpatialEngine.PlotLayerPopulationStaticLocations("New Population Static Locations Layer", 0, -1, prj, Color.Black, 2);
			if(type == SpatialEngine.PlotTypes.PlotTypesEnum.ePlotTypePopulationStaticDensity)
				return new SpatialEngine.PlotLayerPopulationStaticDensity("New Population Static Density Layer", 0, -1, prj, Color.FromKnownColor(KnownColor.Window), Color.Red, false, 10, 10, false);

			int lastTimeStep = Math.Max(0, ((BioLib.Population)prj.GetPopulation(0)).NumTimeStepsSimulated() - 1);
			if(type == SpatialEngine.PlotTypes.PlotTypesEnum.ePlotTypePopulationHistoryLocations)
				return new SpatialEngine.PlotLayerPopulationHistoryLocations("New Population History Locations Layer", 0, 0, lastTimeStep, prj, Color.Black);
			if(type == SpatialEngine.PlotTypes.PlotTypesEnum.ePlotTypePopulationHistoryPieGraph)
				return new SpatialEngine.PlotLayerPopulationHistoryPieGraph("New Population History Pie Graph Layer", 0, prj, 0, lastTimeStep, 20, null, null,
					SpatialEngine.TitlePositions.TitlePositionsEnum.Top, font, Color.Black, SpatialEngine.PlotLabelTypes.PlotLabelTypesEnum.Percent, font, Color.Black);
			return null;
		}

		/// <summary>
		/// The dialog that edits the layer: each plot type has its own. The animation window uses
		/// it too.
		/// </summary>
		internal static Form GetLayerForm(SpatialEngine.SpatialProject prj, SpatialEngine.PlotLayer lay)
		{
			switch(lay.GetPlotType())
			{
				case SpatialEngine.PlotTypes.PlotTypesEnum.ePlotTypeLandscape:
					return new frmPlotLayerLandscape(prj, (SpatialEngine.PlotLayerLandscape)lay);
				case SpatialEngine.PlotTypes.PlotTypesEnum.ePlotTypePopulationStaticLocations:
					return new frmPlotLayerPopulationStaticLocations(prj, (SpatialEngine.PlotLayerPopulationStaticLocations)lay);
				case SpatialEngine.PlotTypes.PlotTypesEnum.ePlotTypePopulationHistoryLocations:
					return new frmPlotLayerPopulationHistoryLocations(prj, (SpatialEngine.PlotLayerPopulationHistoryLocations)lay);
				case SpatialEngine.PlotTypes.PlotTypesEnum.ePlotTypePopulationStaticDensity:
					return new frmPlotLayerPopulationStaticDensity(prj, (SpatialEngine.PlotLayerPopulationStaticDensity)lay);
				default:
					return new frmPlotLayerPopulationHistoryPieGraph(prj, (SpatialEngine.PlotLayerPopulationHistoryPieGraph)lay);
			}
		}

		/// <summary>
		/// Opens the layer's dialog; true only when it closed with OK, which has saved the edits
		/// into the layer.
		/// </summary>
		private bool EditLayer(SpatialEngine.PlotLayer lay)
		{
			Form form = GetLayerForm(m_ProjectRef, lay);
			bool ok = form.ShowDialog(this) == DialogResult.OK;
			form.Dispose();
			return ok;
		}

		/// <summary>
		/// Appends an edited layer to the plot, on top of the others, and its row to the grid.
		/// </summary>
		private void AddLayer(SpatialEngine.PlotLayer lay)
		{
			m_Plot.AddLayer(lay);
			this.fgPlot.Rows.Add();
			this.fgPlot[this.fgPlot.Rows.Count - 1, 0] = lay.GetName();
		}

		/// <summary>
		/// Removes the layer from the plot, then its grid row at the same index.
		/// </summary>
		private void DeleteLayer(int index)
		{
			m_Plot.DeleteLayer(index);
			this.fgPlot.Rows.Remove(index);
		}

		#region event handlers

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void txtName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Rejects an empty or whitespace-only name by keeping focus in the box.
			e.Cancel = this.txtName.Text.Trim().Length == 0;
		}

		private void txtName_Validated(object sender, System.EventArgs e)
		{
			m_Plot.SetName(this.txtName.Text.Trim());
			this.Text = m_Plot.Name();
			((frmMain)this.MdiParent).SetPlotName(m_Index, m_Plot.Name());
		}

		private void frmPlot_Enter(object sender, System.EventArgs e)
		{
			((frmMain)this.MdiParent).SetActivePlot(m_Index);
		}

		private void frmPlot_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			((frmMain)this.MdiParent).SetPlotClosed(m_Index);
		}

		/// <summary>
		/// Asks for the type of layer, then opens that layer's dialog on a new layer. The layer
		/// joins the plot only when its dialog returns OK.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			frmAddPlotLayer form = new frmAddPlotLayer(m_ProjectRef);
			if(form.ShowDialog(this) == DialogResult.OK)
			{
				SpatialEngine.PlotLayer layer = NewLayer(m_ProjectRef, form.GetPlotLayerType(), this.Font);
				if(layer != null && EditLayer(layer))
					AddLayer(layer);
			}
			form.Dispose();
		}

		private void btnOpen_Click(object sender, System.EventArgs e)
		{
			if(this.fgPlot.Rows.Count > 0)
			{
				if(EditLayer(m_Plot.GetLayer(this.fgPlot.Row)))
					this.fgPlot[this.fgPlot.Row, 0] = m_Plot.GetLayer(this.fgPlot.Row).GetName();
			}
		}

		private void fgPlot_DoubleClick(object sender, System.EventArgs e)
		{
			btnOpen_Click(sender, e);
		}

		private void btnDel_Click(object sender, System.EventArgs e)
		{
			if(this.fgPlot.Rows.Count > 0)
			{
				if(MessageBox.Show(this, "Are you sure you want do delete the specified layer?", "Delete", MessageBoxButtons.YesNo) == DialogResult.Yes)
					DeleteLayer(this.fgPlot.Row);
			}
		}

		private void fgPlot_AfterDragRow(object sender, C1.Win.C1FlexGrid.DragRowColEventArgs e)
		{
			// The grid has already moved the row; the same move keeps row i and layer i in step.
			m_Plot.ReorderLayer(e.Row, e.Position);
		}

		/// <summary>
		/// Shows the plot in its own window, beside this one.
		/// </summary>
		private void btnView_Click(object sender, System.EventArgs e)
		{
			frmPlotView form = new frmPlotView(m_Plot, VIEW_BLEND);
			form.Show();
		}

		#endregion
	}
}

#pragma warning restore 1591
