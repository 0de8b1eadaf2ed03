/*
 * Shows a SpatialEngine plot in a resizable window and lets the user pan, zoom, magnify and select
 * parts of it. Every redraw goes through UpdatePlot, which asks the plot for a bitmap of picView's
 * size at the current zoom scale and a centre given as a plot-relative point where 0 to 1 spans
 * the plot. Toolbar buttons set a view mode whose value is the button's index, and the mouse
 * handlers branch on that mode. The zoom tool, the selection context menu, the preset zoom menu,
 * the scroll bars and the hand tool all change the scale or centre and then reach SetZoom. SetZoom
 * clamps the centre, syncs the scroll bars and re-runs the panel layout, which redraws. The
 * magnifier and the selection each own an offscreen bitmap and Graphics that are created on
 * entering their mode and released on leaving it or rebuilt on resize.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

using SpatialEngine;

namespace Spatial
{
	public class frmPlotView : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ImageList imageList1;

		// the plot we're displaying
		private SpatialEngine.Plot m_Plot;
		// the plot, as a bitmap
		private Bitmap m_PlotBMP;

		// the view mode houses the different types of things we can do with the view
		private const int VIEWMODE_NORMAL = 0;
		/// <summary>
		/// The mode values double as indexes into toolBar1.Buttons and m_CursorDefaults, so they
		/// must match the order the buttons are added in InitializeComponent: pointer, hand, zoom,
		/// magnifier, select.
		/// </summary>
		private const int VIEWMODE_HAND = 1;
		private const int VIEWMODE_ZOOM = 2;
		private const int VIEWMODE_ZOOMRECT = 3;
		private const int VIEWMODE_SELECT = 4;
		private int m_ViewMode;
		// the cursors to use in the various view modes
		private Cursor[] m_CursorDefaults;
		/// <summary>
		/// Cursor shown only while the hand tool is dragging; MouseUp swaps it back to the mode's
		/// default.
		/// </summary>
		private Cursor m_CursorHandDrag;

		// zoom rect info
		private Graphics m_gZR;
		private Bitmap m_BMZR;
		/// <summary>
		/// True between MouseDown and MouseUp in magnifier mode; MouseMove redraws the magnifier
		/// only while it is set.
		/// </summary>
		private bool m_ZoomRecting;
		private Rectangle m_RectZR; // size of the zoom rect viewer
		private float m_ZoomRectFactorX; // how much the plot is scaled in the zoom rect viewer
		private float m_ZoomRectFactorY; // how much the plot is scaled in the zoom rect viewer

		// information on the zoom level of the plot we're viewing
		private float m_ZoomScaleX;
		/// <summary>
		/// A scale of 1 shows the whole plot and 2 shows half of each axis. The centre is the
		/// plot-relative point at the middle of picView, and SetZoom keeps it at least half a
		/// visible span away from each edge.
		/// </summary>
		private float m_ZoomScaleY;
		private float m_ZoomCenterX;
		private float m_ZoomCenterY;

		// selected area info
		private Bitmap m_SelectBM;
		/// <summary>
		/// m_SelectBM is the stencil image shown in select mode and m_SelectG draws into it.
		/// m_SelectRect is in picView pixel coordinates and has zero size when nothing is selected.
		/// </summary>
		private Graphics m_SelectG;
		private Rectangle m_SelectRect;
		/// <summary>
		/// Creating is set while dragging out a new rectangle and moving while dragging an existing
		/// one; MouseUp clears both and finalizes the stencil.
		/// </summary>
		private bool m_SelectCreating;
		private bool m_SelectMoving;
		// what kind of resizing is currently being done (-1 if none)
		private const int INRECT_TOPLEFT = 0;
		private const int INRECT_TOP = 1;
		private const int INRECT_TOPRIGHT = 2;
		private const int INRECT_RIGHT = 3;
		private const int INRECT_BOTTOMRIGHT = 4;
		private const int INRECT_BOTTOM = 5;
		private const int INRECT_BOTTOMLEFT = 6;
		private const int INRECT_LEFT = 7;
		/// <summary>
		/// Holds one of the INRECT_ values or -1; PlaceSelectPanel uses it to leave alone the axis
		/// that an edge handle should not change.
		/// </summary>
		private int m_SelectSizing;

		private bool m_SettingImage; // set while UpdatePlot sets picView.Image

		// hand mode info
		private bool m_HandMoving;
		/// <summary>
		/// Last mouse position applied by HandMove, so each call pans only by the travel since the
		/// previous one.
		/// </summary>
		private Point m_HandStartPoint;

		// prevent recursion when setting scroll bars
		private bool m_ScrollingX;
		/// <summary>
		/// Set while SetZoom writes a scroll bar's Value, so the Scroll handlers skip calling back
		/// into ZoomToScrollBarPosition.
		/// </summary>
		private bool m_ScrollingY;

		// pen for the selection
		private Pen m_Pen;

		// blending methods
		private SpatialEngine.BlendMethods.BlendMethodsEnum m_BlendMethod;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuFileSave;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.ToolBarButton tlbPointer;
        private System.Windows.Forms.ToolBarButton tlbZoomRect;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.PictureBox picZoomRect;
        private System.Windows.Forms.ToolBarButton tlbHand;
        private System.Windows.Forms.ToolBarButton tlbZoom;
        private System.Windows.Forms.PictureBox picView;
        private System.Windows.Forms.VScrollBar vscrMain;
        private System.Windows.Forms.HScrollBar hscrMain;
        private System.Windows.Forms.MenuItem menuView;
        private System.Windows.Forms.MenuItem menuZoom;
        private System.Windows.Forms.MenuItem menuZoom100;
        private System.Windows.Forms.MenuItem menuZoom200;
        private System.Windows.Forms.MenuItem menuZoom300;
        private System.Windows.Forms.MenuItem menuZoom400;
        private System.Windows.Forms.MenuItem menuZoom500;
        private System.Windows.Forms.ContextMenu cmenuSelect;
        private System.Windows.Forms.MenuItem menuContextZoomToSelect;
        private System.Windows.Forms.ToolBarButton tlbSelect;

        /// <summary>
        /// InitializeComponent must run first because picZoomRect's size and the toolbar buttons
        /// are read below. No plot bitmap is built here; pnlMain_Layout renders it through
        /// UpdatePlot.
        /// </summary>
        public frmPlotView(SpatialEngine.Plot currentPlot, SpatialEngine.BlendMethods.BlendMethodsEnum blendMethod)
		{
			InitializeComponent();
			LoadCursors();

			m_Plot = currentPlot;
			m_BlendMethod = blendMethod;
			m_ViewMode = VIEWMODE_NORMAL;

			m_ZoomRecting = false;
			m_SelectCreating = false;
			m_SelectMoving = false;
			m_SelectSizing = -1;

			m_ZoomScaleX = 1; // normal scale
			m_ZoomScaleY = 1;
			m_ZoomCenterX = 0.5f; // center of plot
			m_ZoomCenterY = 0.5f;

			m_HandMoving = false;
			m_HandStartPoint = new Point(0, 0);

			m_ScrollingX = false;
			m_ScrollingY = false;

			m_Pen = new Pen(Color.Black, 2);

			m_RectZR = new Rectangle(0, 0, picZoomRect.Width, picZoomRect.Height);

			m_SelectRect = new Rectangle(0, 0, 0, 0);

			// The hand tool is enabled only while the view is zoomed in.
			toolBar1.Buttons[VIEWMODE_HAND].Enabled = false; // zooming
		}

		/// <summary> Clean up any resources being used. </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the magnifier and selection bitmaps and their Graphics, the selection pen
			// and the current plot bitmap before the designer components.
			if( disposing )
			{
				UnloadZoomRect();
				UnloadSelectPanel();

				m_Pen.Dispose();

				m_PlotBMP.Dispose();

				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// pnlMain's Layout handler sizes picView and the scroll bars. The scroll bars start hidden
		/// and are shown by SetZoom once an axis is zoomed in.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmPlotView));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuFileSave = new System.Windows.Forms.MenuItem();
            this.menuView = new System.Windows.Forms.MenuItem();
            this.menuZoom = new System.Windows.Forms.MenuItem();
            this.menuZoom100 = new System.Windows.Forms.MenuItem();
            this.menuZoom200 = new System.Windows.Forms.MenuItem();
            this.menuZoom300 = new System.Windows.Forms.MenuItem();
            this.menuZoom400 = new System.Windows.Forms.MenuItem();
            this.menuZoom500 = new System.Windows.Forms.MenuItem();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.tlbPointer = new System.Windows.Forms.ToolBarButton();
            this.tlbHand = new System.Windows.Forms.ToolBarButton();
            this.tlbZoom = new System.Windows.Forms.ToolBarButton();
            this.tlbZoomRect = new System.Windows.Forms.ToolBarButton();
            this.tlbSelect = new System.Windows.Forms.ToolBarButton();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.hscrMain = new System.Windows.Forms.HScrollBar();
            this.vscrMain = new System.Windows.Forms.VScrollBar();
            this.picZoomRect = new System.Windows.Forms.PictureBox();
            this.picView = new System.Windows.Forms.PictureBox();
            this.cmenuSelect = new System.Windows.Forms.ContextMenu();
            this.menuContextZoomToSelect = new System.Windows.Forms.MenuItem();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(17, 17);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.White;
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                       this.menuItem1,
                                                                                       this.menuView});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.menuFileSave});
            this.menuItem1.Text = "File";
            // 
            // menuFileSave
            // 
            this.menuFileSave.Index = 0;
            this.menuFileSave.Text = "Save...";
            this.menuFileSave.Click += new System.EventHandler(this.menuFileSave_Click);
            // 
            // menuView
            // 
            this.menuView.Index = 1;
            this.menuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                     this.menuZoom});
            this.menuView.Text = "View";
            // 
            // menuZoom
            // 
            this.menuZoom.Index = 0;
            this.menuZoom.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                     this.menuZoom100,
                                                                                     this.menuZoom200,
                                                                                     this.menuZoom300,
                                                                                     this.menuZoom400,
                                                                                     this.menuZoom500});
            this.menuZoom.Text = "Zoom";
            // 
            // menuZoom100
            // 
            this.menuZoom100.Checked = true;
            this.menuZoom100.Index = 0;
            this.menuZoom100.Text = "100% (Normal)";
            this.menuZoom100.Click += new System.EventHandler(this.menuZoom100_Click);
            // 
            // menuZoom200
            // 
            this.menuZoom200.Index = 1;
            this.menuZoom200.Text = "200%";
            this.menuZoom200.Click += new System.EventHandler(this.menuZoom200_Click);
            // 
            // menuZoom300
            // 
            this.menuZoom300.Index = 2;
            this.menuZoom300.Text = "300%";
            this.menuZoom300.Click += new System.EventHandler(this.menuZoom300_Click);
            // 
            // menuZoom400
            // 
            this.menuZoom400.Index = 3;
            this.menuZoom400.Text = "400%";
            this.menuZoom400.Click += new System.EventHandler(this.menuZoom400_Click);
            // 
            // menuZoom500
            // 
            this.menuZoom500.Index = 4;
            this.menuZoom500.Text = "500%";
            this.menuZoom500.Click += new System.EventHandler(this.menuZoom500_Click);
            // 
            // toolBar1
            // 
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                        this.tlbPointer,
                                                                                        this.tlbHand,
                                                                                        this.tlbZoom,
                                                                                        this.tlbZoomRect,
                                                                                        this.tlbSelect});
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(576, 29);
            this.toolBar1.TabIndex = 1;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // tlbPointer
            // 
            this.tlbPointer.ImageIndex = 0;
            this.tlbPointer.Pushed = true;
            this.tlbPointer.ToolTipText = "Pointer";
            // 
            // tlbHand
            // 
            this.tlbHand.ImageIndex = 1;
            this.tlbHand.ToolTipText = "Hand Tool - Use this to drag around the drawing when zoomed in.";
            // 
            // tlbZoom
            // 
            this.tlbZoom.ImageIndex = 2;
            this.tlbZoom.ToolTipText = "Zoom Tool - Click to zoom to the desired point.";
            // 
            // tlbZoomRect
            // 
            this.tlbZoomRect.ImageIndex = 3;
            this.tlbZoomRect.ToolTipText = "Magnifying Glass Tool - Hold down the left mouse button and move the mouse around" +
                " to magnify various areas of your drawing.";
            // 
            // tlbSelect
            // 
            this.tlbSelect.ImageIndex = 4;
            this.tlbSelect.ToolTipText = "Selection Tool - Select areas of the drawing, then right-click for more options." +
                "";
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.hscrMain);
            this.pnlMain.Controls.Add(this.vscrMain);
            this.pnlMain.Controls.Add(this.picZoomRect);
            this.pnlMain.Controls.Add(this.picView);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 29);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(576, 420);
            this.pnlMain.TabIndex = 2;
            this.pnlMain.Layout += new System.Windows.Forms.LayoutEventHandler(this.pnlMain_Layout);
            // 
            // hscrMain
            // 
            this.hscrMain.LargeChange = 100;
            this.hscrMain.Location = new System.Drawing.Point(0, 400);
            this.hscrMain.Maximum = 1000;
            this.hscrMain.Name = "hscrMain";
            this.hscrMain.Size = new System.Drawing.Size(560, 16);
            this.hscrMain.SmallChange = 10;
            this.hscrMain.TabIndex = 4;
            this.hscrMain.Visible = false;
            this.hscrMain.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hscrMain_Scroll);
            // 
            // vscrMain
            // 
            this.vscrMain.LargeChange = 100;
            this.vscrMain.Location = new System.Drawing.Point(560, 0);
            this.vscrMain.Maximum = 1000;
            this.vscrMain.Name = "vscrMain";
            this.vscrMain.Size = new System.Drawing.Size(16, 400);
            this.vscrMain.SmallChange = 10;
            this.vscrMain.TabIndex = 3;
            this.vscrMain.Visible = false;
            this.vscrMain.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vscrMain_Scroll);
            // 
            // picZoomRect
            // 
            this.picZoomRect.BackColor = System.Drawing.SystemColors.Window;
            this.picZoomRect.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picZoomRect.Location = new System.Drawing.Point(16, 16);
            this.picZoomRect.Name = "picZoomRect";
            this.picZoomRect.Size = new System.Drawing.Size(280, 200);
            this.picZoomRect.TabIndex = 2;
            this.picZoomRect.TabStop = false;
            this.picZoomRect.Visible = false;
            // 
            // picView
            // 
            this.picView.BackColor = System.Drawing.SystemColors.Window;
            this.picView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.picView.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.picView.Location = new System.Drawing.Point(0, 0);
            this.picView.Name = "picView";
            this.picView.Size = new System.Drawing.Size(496, 352);
            this.picView.TabIndex = 1;
            this.picView.TabStop = false;
            this.picView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picView_MouseUp);
            this.picView.DoubleClick += new System.EventHandler(this.picView_DoubleClick);
            this.picView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picView_MouseMove);
            this.picView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picView_MouseDown);
            // 
            // cmenuSelect
            // 
            this.cmenuSelect.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                        this.menuContextZoomToSelect});
            // 
            // menuContextZoomToSelect
            // 
            this.menuContextZoomToSelect.Index = 0;
            this.menuContextZoomToSelect.Text = "Zoom";
            this.menuContextZoomToSelect.Click += new System.EventHandler(this.menuContextZoomToSelect_Click);
            // 
            // frmPlotView
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(576, 449);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.toolBar1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Menu = this.mainMenu1;
            this.Name = "frmPlotView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmPlotView";
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion

		/// <summary>
		/// Fills one default cursor per view mode plus the drag cursor. Each custom cursor file is
		/// looked for in a Cursors folder beside the executable, then three folders up from it. If
		/// neither file exists or loading throws, a stock cursor is used instead (Default for the
		/// hand cursors, Cross for zoom), so every slot gets a cursor.
		/// </summary>
		private void LoadCursors()
		{
			// Five slots, indexed by the VIEWMODE_ constants.
			m_CursorDefaults = new Cursor[5];

			// handle the default cursors for each viewing mode
			m_CursorDefaults[VIEWMODE_NORMAL] = Cursors.Default;
			m_CursorDefaults[VIEWMODE_SELECT] = Cursors.Cross;
			m_CursorDefaults[VIEWMODE_ZOOMRECT] = Cursors.Cross;

			if (System.IO.File.Exists(Application.StartupPath + "\\Cursors\\draghnd2.cur")) 
			{
				try
				{
					m_CursorDefaults[VIEWMODE_HAND] = new Cursor(Application.StartupPath + "\\Cursors\\draghnd2.cur");
				}
				catch
				{
					m_CursorDefaults[VIEWMODE_HAND] = Cursors.Default;
				}
			}
			else
			{
				if (System.IO.File.Exists(Application.StartupPath + "\\..\\..\\..\\Cursors\\draghnd2.cur")) 
				{
					try
					{
						m_CursorDefaults[VIEWMODE_HAND] = new Cursor(Application.StartupPath + "\\..\\..\\..\\Cursors\\draghnd2.cur");
					}
					catch
					{
						m_CursorDefaults[VIEWMODE_HAND] = Cursors.Default;
					}
				}
				else
				{
					m_CursorDefaults[VIEWMODE_HAND] = Cursors.Default;
				}
			}

			if (System.IO.File.Exists(Application.StartupPath + "\\Cursors\\magnify.cur")) 
			{
				try
				{
					m_CursorDefaults[VIEWMODE_ZOOM] = new Cursor(Application.StartupPath + "\\Cursors\\magnify.cur");
				}
				catch
				{
					m_CursorDefaults[VIEWMODE_ZOOM] = Cursors.Cross;
				}
			}
			else
			{
				if (System.IO.File.Exists(Application.StartupPath + "\\..\\..\\..\\Cursors\\magnify.cur")) 
				{
					try
					{
						m_CursorDefaults[VIEWMODE_ZOOM] = new Cursor(Application.StartupPath + "\\..\\..\\..\\Cursors\\magnify.cur");
					}
					catch
					{
						m_CursorDefaults[VIEWMODE_ZOOM] = Cursors.Cross;
					}
				}
				else
				{
					m_CursorDefaults[VIEWMODE_ZOOM] = Cursors.Cross;
				}
			}

			if (System.IO.File.Exists(Application.StartupPath + "\\Cursors\\grabhnd2.cur")) 
			{
				try
				{
					m_CursorHandDrag = new Cursor(Application.StartupPath + "\\Cursors\\grabhnd2.cur");
				}
				catch
				{
					m_CursorHandDrag = Cursors.Default;
				}
			}
			else
			{
				if (System.IO.File.Exists(Application.StartupPath + "\\..\\..\\..\\Cursors\\grabhnd2.cur")) 
				{
					try
					{
						m_CursorHandDrag = new Cursor(Application.StartupPath + "\\..\\..\\..\\Cursors\\grabhnd2.cur");
					}
					catch
					{
						m_CursorHandDrag = Cursors.Default;
					}
				}
				else
				{
					m_CursorHandDrag = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Re-renders the plot into a bitmap matching picView's current size and shows it. At scale
		/// 1 the whole plot is drawn on picView's background colour; otherwise the zoomed overload
		/// draws it on white around the current centre and scale.
		/// </summary>
		private void UpdatePlot()
		{
			// Skipped while picView has no area, since a Bitmap cannot be created with a zero
			// width or height.
			if ((picView.Height > 0) && (picView.Width > 0))
			{
				// dispose of the previous bitmap
				if (m_PlotBMP != null) m_PlotBMP.Dispose();

				if ((m_ZoomScaleX == 1.0f) && (m_ZoomScaleY == 1.0f))
					m_PlotBMP = m_Plot.GetPicture(picView.BackColor, m_BlendMethod, picView.Width, picView.Height);
				else
				{
					m_PlotBMP = m_Plot.GetPicture(Color.White, m_BlendMethod, 
						picView.Width, picView.Height, m_ZoomCenterX, m_ZoomCenterY, m_ZoomScaleX, m_ZoomScaleY);
				}

				// In select mode the stencil bitmap is shown instead of the plain plot.
				// UnloadSelectPanel nulls m_SelectBM, so this falls back to the plot once select
				// mode is left.
				// Mono lays pnlMain out again when the image is set; m_SettingImage keeps
				// pnlMain_Layout from reloading the select panel then.
				m_SettingImage = true;
				if ((m_SelectBM != null) && (m_ViewMode == VIEWMODE_SELECT))
				{
					picView.Image = m_SelectBM;
				}
				else picView.Image = m_PlotBMP;
				m_SettingImage = false;
			}
		}

		/// <summary>
		/// Rebuilds the active mode's offscreen buffers after picView changes size. pnlMain_Layout
		/// calls it after UpdatePlot, so the select stencil is copied from the freshly rendered
		/// plot bitmap. Rebuilding the stencil also empties the current selection.
		/// </summary>
		private void UpdateViz()
		{
			// do things like call this function on resize events
			switch (m_ViewMode)
			{
				case VIEWMODE_NORMAL:
					break;
				case VIEWMODE_HAND:
					break;
				case VIEWMODE_ZOOM:
					break;
				case VIEWMODE_ZOOMRECT:
					UnloadZoomRect();
					LoadZoomRect();
					break;
				case VIEWMODE_SELECT:
					// redraw the stencil bitmap
					UnloadSelectPanel();
					LoadSelectPanel();

					UpdatePlot();
					break;
			}
		}

		/// <summary>
		/// Creates the offscreen bitmap and Graphics that PlaceZoomRect renders into. It must run
		/// before ShowZoomRect, and the toolbar handler does this on entering magnifier mode.
		/// </summary>
		private void LoadZoomRect()
		{
			m_BMZR = new Bitmap(picZoomRect.Width, picZoomRect.Height);
			m_gZR = Graphics.FromImage(m_BMZR);
		}

		/// <summary>
		/// Fixes the magnifier's scale for this press, then positions and shows it. The factor is
		/// twice the main scale, adjusted by the ratio of view size to magnifier size: with picView
		/// 496 wide, picZoomRect 280 wide and scale 1, the X factor is 2 × 1 × 496/280 ≈ 3.54.
		/// </summary>
		private void ShowZoomRect(int x, int y)
		{
			m_ZoomRectFactorX = 2.0f * m_ZoomScaleX * (Convert.ToSingle(picView.Width) / picZoomRect.Width);
			m_ZoomRectFactorY = 2.0f * m_ZoomScaleY * (Convert.ToSingle(picView.Height) / picZoomRect.Height);

			PlaceZoomRect(x, y);

			picZoomRect.Show();
		}

		/// <summary>
		/// Centres the magnifier box on the cursor and renders the plot around the plot-relative
		/// point under the cursor. GetXRelative and GetYRelative make the magnified spot follow the
		/// main view's current zoom.
		/// </summary>
		private void PlaceZoomRect(int x, int y)
		{
			picZoomRect.Left = x - (picZoomRect.Width / 2);
			picZoomRect.Top = y - (picZoomRect.Height / 2);

			// draw plot image to graphics
			m_Plot.GetPicture(m_gZR, Color.White, m_BlendMethod, 
				picZoomRect.Width, picZoomRect.Height, 
				GetXRelative(x), GetYRelative(y),
				m_ZoomRectFactorX, m_ZoomRectFactorY);

			// show a copy of the drawn bitmap, which is drawn again on the next move
			if (picZoomRect.Image != null)
				picZoomRect.Image.Dispose();
			picZoomRect.Image = new Bitmap(m_BMZR);
		}

		private void HideZoomRect()
		{
			picZoomRect.Hide();
		}

		private void UnloadZoomRect()
		{
			if (m_gZR != null) m_gZR.Dispose();
			if (m_BMZR != null) m_BMZR.Dispose();
		}

		/// <summary>
		/// Zoom tool click: recentres on the clicked plot point and adds one to each scale. The
		/// result is rounded, so a fractional scale left by a rectangle zoom snaps to a whole step:
		/// 2.4 becomes round(3.4) = 3. The new centre is read with the old scale, before the scales
		/// change.
		/// </summary>
		private void Zoom(int x, int y, bool zoomIn)
		{
			// get the relative center of important info in the image
			float newXCenter = GetXRelative(x);
			float newYCenter = GetYRelative(y);

			// set our center point
			m_ZoomCenterX = newXCenter;
			m_ZoomCenterY = newYCenter;

			// set our zoom factors
			m_ZoomScaleX = Convert.ToSingle(Math.Round(m_ZoomScaleX + 1.0f));
			m_ZoomScaleY = Convert.ToSingle(Math.Round(m_ZoomScaleY + 1.0f));

			SetZoom(true, false);
		}

		/// <summary>
		/// Centres on the middle of a pixel rectangle in picView and multiplies each scale by how
		/// many times the rectangle fits across the view. With picView 500 wide, a 100-pixel-wide
		/// rectangle and scale 1, the X scale becomes 5. Each axis is scaled separately, so a
		/// rectangle not shaped like the view changes the aspect ratio.
		/// </summary>
		private void ZoomToRectangle(Rectangle r, bool showZoom)
		{
			// get the relative center of important info in the image
			float newXCenter = GetXRelative(r.X + (r.Width / 2));
			float newYCenter = GetYRelative(r.Y + (r.Height / 2));

			// set our center point
			m_ZoomCenterX = newXCenter;
			m_ZoomCenterY = newYCenter;

			// set our zoom factors
			m_ZoomScaleX = (Convert.ToSingle(picView.Width) / Convert.ToSingle(r.Width)) * m_ZoomScaleX;
			m_ZoomScaleY = (Convert.ToSingle(picView.Height) / Convert.ToSingle(r.Height)) * m_ZoomScaleY;
			
			SetZoom(showZoom, false);
		}

		/// <summary>
		/// Converts the scroll bar positions back into a relative centre; for example, Value 625 of
		/// Maximum 1000 gives 0.625. It passes scrolling=true so SetZoom does not write the Value
		/// back while the user is moving the thumb.
		/// </summary>
		private void ZoomToScrollBarPosition()
		{
			m_ZoomCenterX = Convert.ToSingle(hscrMain.Value) / hscrMain.Maximum;
			m_ZoomCenterY = Convert.ToSingle(vscrMain.Value) / vscrMain.Maximum;

			SetZoom(true, true);
		}

		/// <summary>
		/// Every zoom change goes through here. It clamps the centre so the visible window stays
		/// inside the plot and mirrors the centre into the scroll bars. It enables the hand tool
		/// only while either axis is zoomed in. With showZoom it also re-runs the layout, which
		/// redraws the plot.
		/// </summary>
		private void SetZoom(bool showZoom, bool scrolling)
		{
			// set our center to stay inside the bounds of the zoom area
			m_ZoomCenterX = Math.Max(m_ZoomCenterX, 0.5f * (1.0f / m_ZoomScaleX));
			// At scale 2 the visible span is half the plot, so the centre is held between 0.25 and
			// 0.75. At scale 1 both bounds are 0.5, which recentres an unzoomed view.
			m_ZoomCenterY = Math.Max(m_ZoomCenterY, 0.5f * (1.0f / m_ZoomScaleY));
			m_ZoomCenterX = Math.Min(m_ZoomCenterX, 1.0f - (0.5f * (1.0f / m_ZoomScaleX)));
			m_ZoomCenterY = Math.Min(m_ZoomCenterY, 1.0f - (0.5f * (1.0f / m_ZoomScaleY)));

			if (m_ZoomScaleX > 1.0f)
			{
				if (!scrolling)
				{
					m_ScrollingX = true;
					hscrMain.Visible = true;
					hscrMain.Value = Convert.ToInt32(m_ZoomCenterX * hscrMain.Maximum);
					m_ScrollingX = false;
				}
			}
			else hscrMain.Visible = false;

			if (m_ZoomScaleY > 1.0f)
			{
				if (!scrolling)
				{
					m_ScrollingY = true;
					vscrMain.Visible = true;
					vscrMain.Value = Convert.ToInt32(m_ZoomCenterY * vscrMain.Maximum);
					m_ScrollingY = false;
				}
			}
			else vscrMain.Visible = false;

			toolBar1.Buttons[VIEWMODE_HAND].Enabled = ((m_ZoomScaleX > 1.0f) || (m_ZoomScaleY > 1.0f));

			// Calls the layout handler directly; the handler ignores its arguments, so null is
			// passed. It resizes picView around any newly shown or hidden scroll bar and then
			// redraws.
			if (showZoom) pnlMain_Layout(null, null);

			UpdateZoomMenuItems();
		}

		/// <summary>
		/// Checks the preset item that matches both scales exactly. After a rectangle zoom to, say,
		/// 2.4, no item is checked, so any preset, 100% included, can be clicked again.
		/// </summary>
		private void UpdateZoomMenuItems()
		{
			menuZoom100.Checked = (m_ZoomScaleX == 1) && (m_ZoomScaleY == 1);
			menuZoom200.Checked = (m_ZoomScaleX == 2) && (m_ZoomScaleY == 2);
			menuZoom300.Checked = (m_ZoomScaleX == 3) && (m_ZoomScaleY == 3);
			menuZoom400.Checked = (m_ZoomScaleX == 4) && (m_ZoomScaleY == 4);
			menuZoom500.Checked = (m_ZoomScaleX == 5) && (m_ZoomScaleY == 5);
		}

		/// <summary>
		/// Maps a picView pixel X to a plot-relative X. Unzoomed it is simply x divided by the
		/// width; zoomed it is the centre plus the pixel's offset from the view's middle, shrunk by
		/// the scale. With width 500, scale 2, centre 0.5 and x = 375: 0.5 + (375 − 250)/2/500 =
		/// 0.625.
		/// </summary>
		private float GetXRelative(int x)
		{
			if (m_ZoomScaleX == 1.0f) return (Convert.ToSingle(x) / picView.Width); 
			else
			{
				return m_ZoomCenterX + ((Convert.ToSingle(x) - (0.5f * picView.Width)) / m_ZoomScaleX / picView.Width);
			}
		}

		/// <summary>
		/// Same mapping as GetXRelative for the vertical axis, using picView's height and the Y
		/// scale and centre.
		/// </summary>
		private float GetYRelative(int y)
		{
			if (m_ZoomScaleY == 1.0f) return (Convert.ToSingle(y) / picView.Height);
			else
			{
				return m_ZoomCenterY + ((Convert.ToSingle(y) - (0.5f * picView.Height)) / m_ZoomScaleY / picView.Height);
			}
		}

		/// <summary>
		/// Starts select mode with a stencil copy of the current plot bitmap and an empty
		/// selection, then shows it through UpdatePlot. m_PlotBMP must already exist, so a prior
		/// UpdatePlot is required.
		/// </summary>
		private void LoadSelectPanel()
		{
			m_SelectBM = new Bitmap(m_PlotBMP);
			m_SelectG = Graphics.FromImage(m_SelectBM);
			m_SelectRect = new Rectangle(0, 0, 0, 0);

			UpdatePlot();
		}

		/// <summary>
		/// Frees the stencil and clears the selection's size. m_SelectBM is set to null because
		/// UpdatePlot tests it to choose which image picView shows.
		/// </summary>
		private void UnloadSelectPanel()
		{
			if (m_SelectBM != null) 
			{
				m_SelectBM.Dispose();
				m_SelectBM = null;
			}
			if (m_SelectG != null) m_SelectG.Dispose();

			m_SelectRect.Width = 0;
			m_SelectRect.Height = 0;
		}

		/// <summary>
		/// Redraws the stencil during a select-mode drag. It first paints the plot back over the
		/// old rectangle, or over the whole image when there is none, to erase the previous
		/// outline. It then updates m_SelectRect and draws the new outline. Negative coordinates,
		/// as MouseDown passes, only erase and redisplay.
		/// </summary>
		private void PlaceSelectPanel(int x, int y, bool creating)
		{
			// clear whatever's left
			if ((m_SelectRect.Width > 0) && (m_SelectRect.Height > 0)) m_SelectG.DrawImage(m_PlotBMP, m_SelectRect, m_SelectRect.X, m_SelectRect.Y, m_SelectRect.Width, m_SelectRect.Height, GraphicsUnit.Pixel);
			else m_SelectG.DrawImage(m_PlotBMP, 0, 0, m_PlotBMP.Width, m_PlotBMP.Height);

			if ((x >= 0) && (y >= 0))
			{
				// Creating or resizing: the near corner stays put and the far edge follows the
				// mouse, and crossing past the near edge grows the rectangle the other way. With X
				// = 100 and width 50, a mouse at x = 80 gives X = 80 and width 70.
				if (creating)
				{
					// Top and bottom handles change only the height, so the X step is skipped for
					// them; left and right handles likewise skip the Y step below.
					if ((m_SelectSizing != INRECT_TOP) && (m_SelectSizing != INRECT_BOTTOM))
					{
						if (x >= m_SelectRect.X) m_SelectRect.Width = x - m_SelectRect.X;
						else
						{
							m_SelectRect.Width = m_SelectRect.Width + (m_SelectRect.X - x);
							m_SelectRect.X = x;
						}
					}

					if ((m_SelectSizing != INRECT_LEFT) && (m_SelectSizing != INRECT_RIGHT))
					{
						if (y >= m_SelectRect.Y) m_SelectRect.Height = y - m_SelectRect.Y;
						else
						{
							m_SelectRect.Height = m_SelectRect.Height + (m_SelectRect.Y - y);
							m_SelectRect.Y = y;
						}
					}
				}
				else
				{
					// Moving keeps the size and centres the rectangle on the mouse, so on the
					// first move its middle jumps under the pointer.
					if ((m_SelectSizing != INRECT_TOP) && (m_SelectSizing != INRECT_BOTTOM))
						m_SelectRect.X = x - (m_SelectRect.Width / 2);
					
					if ((m_SelectSizing != INRECT_LEFT) && (m_SelectSizing != INRECT_RIGHT))
						m_SelectRect.Y = y - (m_SelectRect.Height / 2);
				}

				// only draw if we've got a legit selection
				if ((m_SelectRect.Width > 0) && (m_SelectRect.Height > 0))
					m_SelectG.DrawRectangle(m_Pen, m_SelectRect);
			}

			UpdatePlot();
		}

		/// <summary>
		/// Runs on mouse release. An empty selection just restores the plain plot into the stencil.
		/// Otherwise the stencil is rebuilt as a grey copy of the plot, the selected area is
		/// painted back in colour from m_PlotBMP, and the outline is drawn.
		/// </summary>
		private void FinalizeSelect()
		{
			if ((m_SelectRect.Width == 0) || (m_SelectRect.Height == 0))
				m_SelectG.DrawImage(m_PlotBMP, 0, 0, m_PlotBMP.Width, m_PlotBMP.Height);
			else
			{
				// update the select bitmap
				m_SelectG.Dispose();
				m_SelectBM.Dispose();
				m_SelectBM = DrawGrayedImage(m_PlotBMP);
				m_SelectG = Graphics.FromImage(m_SelectBM);

				// zoom the select bitmap
				m_SelectG.DrawImage(m_PlotBMP, m_SelectRect, m_SelectRect.X, m_SelectRect.Y, m_SelectRect.Width, m_SelectRect.Height, GraphicsUnit.Pixel);

				// draw the outline again
				m_SelectG.DrawRectangle(m_Pen, m_SelectRect);
			}

			UpdatePlot();
		}

		/// <summary>
		/// Returns a new bitmap, owned by the caller, in which each pixel's red, green and blue all
		/// become the mean of the source's three channels. Alpha passes through because a new
		/// ColorMatrix starts as the identity. For example, a pixel (90, 30, 0) becomes (40, 40,
		/// 40).
		/// </summary>
		private Bitmap DrawGrayedImage(Image image)
		{
			Bitmap outputImage = new System.Drawing.Bitmap(image.Width, image.Height);
			Graphics g = Graphics.FromImage(outputImage);

			System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();
			System.Drawing.Imaging.ColorMatrix grayMatrix = new System.Drawing.Imaging.ColorMatrix(); 

			// % blue, % green, % red
			grayMatrix.Matrix00 = 1.0f / 3.0f;
			grayMatrix.Matrix01 = 1.0f / 3.0f;
			grayMatrix.Matrix02 = 1.0f / 3.0f;

			grayMatrix.Matrix10 = 1.0f / 3.0f;
			grayMatrix.Matrix11 = 1.0f / 3.0f;
			grayMatrix.Matrix12 = 1.0f / 3.0f;

			grayMatrix.Matrix20 = 1.0f / 3.0f;
			grayMatrix.Matrix21 = 1.0f / 3.0f;
			grayMatrix.Matrix22 = 1.0f / 3.0f;

			attributes.SetColorMatrix(grayMatrix);

			g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height),
				0, 0, image.Width, image.Height, 
				GraphicsUnit.Pixel, 
				attributes);

			g.Dispose();

			return outputImage;
		}

		/// <summary>
		/// Hit test against the selection that includes the right and bottom edges; an empty
		/// selection contains no point.
		/// </summary>
		private bool PointInSelectRect(int x, int y)
		{
			if ((m_SelectRect.Width == 0) || (m_SelectRect.Height == 0)) return false;
			else
			{
				return ((x >= m_SelectRect.Left) && (x <= m_SelectRect.Left + m_SelectRect.Width) &&
						(y >= m_SelectRect.Top) && (y <= m_SelectRect.Top + m_SelectRect.Height));
			}
		}

		/// <summary>
		/// Classifies a point inside the selection as one of the INRECT_ corner or edge zones
		/// within borderWidth pixels of the border. It returns -1 for points outside the selection
		/// or in its interior. The row is chosen by y first (top band, middle, bottom band), then
		/// the zone by x within that row. With setCursor it also puts the matching resize cursor on
		/// picView.
		/// </summary>
		private int PointInSelectRectBorder(int x, int y, int borderWidth, bool setCursor)
		{
			if ((m_SelectRect.Width == 0) || (m_SelectRect.Height == 0)) return -1;
			else
			{
				if ((x >= m_SelectRect.Left) && (x <= m_SelectRect.Left + m_SelectRect.Width) &&
					(y >= m_SelectRect.Top) && (y <= m_SelectRect.Top + m_SelectRect.Height))
				{
					// With a rectangle at (100, 100) sized 50 × 40 and borderWidth 5, the point
					// (103, 120) is in the middle row and within 5 of the left edge, so
					// INRECT_LEFT is returned; (125, 120) returns -1.
					if (y <= m_SelectRect.Top + borderWidth)
					{
						if (x <= m_SelectRect.Left + borderWidth)
						{
							if (setCursor) picView.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
							return INRECT_TOPLEFT;
						}
						else if (x < m_SelectRect.Left + m_SelectRect.Width - borderWidth)
						{
							if (setCursor) picView.Cursor = System.Windows.Forms.Cursors.SizeNS;
							return INRECT_TOP;
						}
						else
						{
							if (setCursor) picView.Cursor = System.Windows.Forms.Cursors.SizeNESW;
							return INRECT_TOPRIGHT;
						}
					}
					else if (y < m_SelectRect.Top + m_SelectRect.Height - borderWidth)
					{
						if (x <= m_SelectRect.Left + borderWidth)
						{
							if (setCursor) picView.Cursor = System.Windows.Forms.Cursors.SizeWE;
							return INRECT_LEFT;
						}
						else if (x >= m_SelectRect.Left + m_SelectRect.Width - borderWidth)
						{
							if (setCursor) picView.Cursor = System.Windows.Forms.Cursors.SizeWE;
							return INRECT_RIGHT;
						}
						else return -1;
					}
					else
					{
						if (x <= m_SelectRect.Left + borderWidth)
						{
							if (setCursor) picView.Cursor = System.Windows.Forms.Cursors.SizeNESW;
							return INRECT_BOTTOMLEFT;
						}
						else if (x < m_SelectRect.Left + m_SelectRect.Width - borderWidth)
						{
							if (setCursor) picView.Cursor = System.Windows.Forms.Cursors.SizeNS;
							return INRECT_BOTTOM;
						}
						else
						{
							if (setCursor) picView.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
							return INRECT_BOTTOMRIGHT;
						}
					}
				}
				else return -1;
			}
		}

		/// <summary>
		/// Pans by the mouse's travel since m_HandStartPoint, converted to scroll bar units. The
		/// travel is taken as a fraction of the view width, divided by the scale because only
		/// 1/scale of the plot is visible, then multiplied by Maximum. Dragging 50 px right with
		/// width 500, scale 2 and Maximum 1000 lowers hscrMain by 50, so the plot follows the hand.
		/// </summary>
		private void HandMove(int X, int Y)
		{
			int newValue;

			// handle x moves
			newValue = hscrMain.Value - 
					Convert.ToInt32(Convert.ToSingle(X - m_HandStartPoint.X) / picView.Width / m_ZoomScaleX * hscrMain.Maximum);
			
			// clean up the values
			newValue = Math.Min(newValue, hscrMain.Maximum);
			hscrMain.Value = Math.Max(newValue, 0);

			// handle y moves
			newValue = vscrMain.Value - 
					Convert.ToInt32(Convert.ToSingle(Y - m_HandStartPoint.Y) / picView.Height / m_ZoomScaleY * vscrMain.Maximum);

			// clean up the values
			newValue = Math.Min(newValue, vscrMain.Maximum);
			vscrMain.Value = Math.Max(newValue, 0);

			// Re-renders only if an axis is zoomed and the mouse moved along it. The start point
			// is then advanced so the next call uses only the new travel.
			if ((m_ZoomScaleX > 1.0f && m_HandStartPoint.X - X != 0) || (m_ZoomScaleY > 1.0f && m_HandStartPoint.Y - Y != 0))
			{
				ZoomToScrollBarPosition();
			}

			m_HandStartPoint.X = X;
			m_HandStartPoint.Y = Y;
		}

		/// <summary>
		/// Begins a drag for the current mode. The hand tool records the anchor and shows the grab
		/// cursor. The magnifier appears at once for any button. In select mode, a left press
		/// inside the selection starts a move unless a resize is under way; a press outside anchors
		/// a new, empty rectangle and erases the old outline.
		/// </summary>
		private void picView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			switch (m_ViewMode)
			{
				case VIEWMODE_NORMAL:
					break;
				case VIEWMODE_HAND:
					if (e.Button == MouseButtons.Left)
					{
						m_HandStartPoint.X = e.X;
						m_HandStartPoint.Y = e.Y;
						m_HandMoving = true;

						picView.Cursor = m_CursorHandDrag;
					}
					break;
				case VIEWMODE_ZOOM:
					break;
				case VIEWMODE_ZOOMRECT:
					ShowZoomRect(e.X, e.Y);
					m_ZoomRecting = true;
					break;
				case VIEWMODE_SELECT:
					if (e.Button == MouseButtons.Left)
					{
						if (PointInSelectRect(e.X, e.Y))
						{
							if (m_SelectSizing < 0) m_SelectMoving = true;
						}
						else
						{
							// they're making a new selection
							m_SelectCreating = true;
							m_SelectRect.X = e.X;
							m_SelectRect.Y = e.Y;
							m_SelectRect.Width = 0;
							m_SelectRect.Height = 0;
							PlaceSelectPanel(-1, -1, true);
						}
					}
					break;
			}
		}

		/// <summary>
		/// Continues a drag started in MouseDown. The hand tool ignores moves within 10 px of the
		/// last applied point on both axes, so small jitters do not re-render the plot. In select
		/// mode with no drag under way, the cross cursor is set on each move.
		/// </summary>
		private void picView_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			switch (m_ViewMode)
			{
				case VIEWMODE_NORMAL: 
					break;
				case VIEWMODE_HAND: 
					if (m_HandMoving)
					{
						if ((Math.Abs(e.X - m_HandStartPoint.X) > 10) || 
							(Math.Abs(e.Y - m_HandStartPoint.Y) > 10)) HandMove(e.X, e.Y);
					}
					break;
				case VIEWMODE_ZOOM: 
					break;
				case VIEWMODE_ZOOMRECT: 
					if (m_ZoomRecting) PlaceZoomRect(e.X, e.Y);
					break;
				case VIEWMODE_SELECT: 
					if ((m_SelectCreating) || (m_SelectSizing >= 0)) PlaceSelectPanel(e.X, e.Y, true);
					else if (m_SelectMoving) PlaceSelectPanel(e.X, e.Y, false);
					else
					{
						picView.Cursor = System.Windows.Forms.Cursors.Cross;
					}
					break;
			}
		}

		/// <summary>
		/// Ends the drag for the current mode and resets the cursor to the mode's default, which
		/// also replaces the hand tool's grab cursor. The zoom tool zooms in on release rather than
		/// on press.
		/// </summary>
		private void picView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			switch (m_ViewMode)
			{
				case VIEWMODE_NORMAL:
					break;
				case VIEWMODE_HAND:
					HandMove(e.X, e.Y);

					m_HandMoving = false;
					break;
				case VIEWMODE_ZOOM:
					Zoom(e.X, e.Y, true);
					break;
				case VIEWMODE_ZOOMRECT:
					HideZoomRect();
					m_ZoomRecting = false;
					break;
				case VIEWMODE_SELECT:
					// A right release opens the selection menu only over a non-empty selection, so
					// ZoomToRectangle gets a rectangle with non-zero size.
					if (e.Button == MouseButtons.Right)
					{
						if (PointInSelectRect(e.X, e.Y)) cmenuSelect.Show(picView, new System.Drawing.Point(e.X, e.Y));
					}
					else if ((m_SelectCreating) || (m_SelectMoving || m_SelectSizing >= 0))
					{
						m_SelectCreating = false;
						m_SelectMoving = false;
						m_SelectSizing = -1;
						FinalizeSelect();
					}
					break;
			}

			picView.Cursor = m_CursorDefaults[m_ViewMode];
		}

		/// <summary>
		/// Switches the view mode when a different button is clicked; clicking the active mode's
		/// button does nothing. The old mode's buffers are released before m_ViewMode changes and
		/// the new mode's buffers are created after, so only the active mode holds offscreen
		/// buffers.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			int i;
			bool UpdateNeeded = false;

			if (toolBar1.Buttons.IndexOf(e.Button) != m_ViewMode)
			{
				// unload the previous mode
				switch (m_ViewMode)
				{
					case VIEWMODE_NORMAL: 
						break;
					case VIEWMODE_HAND: 
						break;
					case VIEWMODE_ZOOM: 
						break;
					case VIEWMODE_ZOOMRECT: 
						UnloadZoomRect();
						break;
					case VIEWMODE_SELECT: 
						UnloadSelectPanel();
						// Leaving select mode needs a redraw because picView still shows the
						// stencil. UnloadSelectPanel has nulled it, so UpdatePlot falls back to
						// the plot bitmap.
						UpdateNeeded = true;
						break;
				}

				// pick the new button
				m_ViewMode = toolBar1.Buttons.IndexOf(e.Button);
			
				// push the right button down
				for (i = 0; i < toolBar1.Buttons.Count; i++)
				{
					// Only the active mode's button is shown pushed, so the buttons act as a radio
					// group.
					toolBar1.Buttons[i].Pushed = (i == m_ViewMode);
				}

				// change cursor
				picView.Cursor = m_CursorDefaults[m_ViewMode];

				// prepare the new mode
				switch (m_ViewMode)
				{
					case VIEWMODE_NORMAL: 
						break;
					case VIEWMODE_ZOOMRECT: 
						LoadZoomRect();
						break;
					case VIEWMODE_SELECT: 
						LoadSelectPanel();
						break;
				}

				if (UpdateNeeded) UpdatePlot();
			}
		}

		/// <summary>
		/// Sizes picView to fill the panel less any visible scroll bar and places the scroll bars
		/// along its right and bottom edges. It then redraws the plot at the new size and rebuilds
		/// the mode's buffers. SetZoom also calls it directly.
		/// </summary>
		private void pnlMain_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			if (m_SettingImage) return;
			if (vscrMain.Visible)
			{
				picView.Width = pnlMain.Width - vscrMain.Width;
				vscrMain.Left = picView.Width;
				hscrMain.Width = picView.Width;
			}
			else picView.Width = pnlMain.Width;

			if (hscrMain.Visible)
			{
				picView.Height = pnlMain.Height - hscrMain.Height;
				vscrMain.Height = picView.Height;
				hscrMain.Top = picView.Height;
			}
			else picView.Height = pnlMain.Height;

			UpdatePlot();
			UpdateViz();
		}

		/// <summary>
		/// Saves whatever picView currently shows, so in select mode the greyed stencil with its
		/// outline is saved rather than the plain plot. The format comes from the last three
		/// characters of the chosen name, compared case-insensitively; a name ending in anything
		/// other than bmp, gif or jpg is not saved.
		/// </summary>
		private void menuFileSave_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog saveBMP = new SaveFileDialog();
			saveBMP.DefaultExt = ".bmp";
			saveBMP.Filter = "Bitap Files (*.bmp)|*.bmp | JPEG Files (*.jpg) | *.jpg | GIF Files (*.gif) | *.gif";

			saveBMP.InitialDirectory = Application.StartupPath;
			saveBMP.FileName = m_Plot.Name();

			if (saveBMP.ShowDialog(this) == DialogResult.OK)
			{
				// determine what image type they want
				string extension = saveBMP.FileName.Substring(saveBMP.FileName.Length - 3, 3);

				// save the actual picture
				if (String.Compare(extension, "bmp", true) == 0) picView.Image.Save(saveBMP.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
				if (String.Compare(extension, "gif", true) == 0) picView.Image.Save(saveBMP.FileName, System.Drawing.Imaging.ImageFormat.Gif);
				if (String.Compare(extension, "jpg", true) == 0) picView.Image.Save(saveBMP.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
			}
			saveBMP.Dispose();
		}

		/// <summary>
		/// Resets to the whole plot by putting the centre back to the middle before SetZoom, which
		/// at scale 1 would force 0.5 anyway. Nothing happens while 100% is already checked.
		/// </summary>
		private void menuZoom100_Click(object sender, System.EventArgs e)
		{
			if (!menuZoom100.Checked)
			{
				m_ZoomCenterX = 0.5f;
				m_ZoomCenterY = 0.5f;
				m_ZoomScaleX = 1.0f;
				m_ZoomScaleY = 1.0f;
				SetZoom(true, false);
			}
		}

		/// <summary>
		/// Keeps the current centre and lets SetZoom clamp it to the new scale's bounds; for
		/// example, a centre of 0.9 becomes 0.75 at 200%. The 300% to 500% items work the same way.
		/// </summary>
		private void menuZoom200_Click(object sender, System.EventArgs e)
		{
			if (!menuZoom200.Checked)
			{
				m_ZoomScaleX = 2.0f;
				m_ZoomScaleY = 2.0f;
				SetZoom(true, false);
			}
		}

		private void menuZoom300_Click(object sender, System.EventArgs e)
		{
			if (!menuZoom300.Checked)
			{
				m_ZoomScaleX = 3.0f;
				m_ZoomScaleY = 3.0f;
				SetZoom(true, false);
			}
		}

		private void menuZoom400_Click(object sender, System.EventArgs e)
		{
			if (!menuZoom400.Checked)
			{
				m_ZoomScaleX = 4.0f;
				m_ZoomScaleY = 4.0f;
				SetZoom(true, false);
			}
		}

		private void menuZoom500_Click(object sender, System.EventArgs e)
		{
			if (!menuZoom500.Checked)
			{
				m_ZoomScaleX = 5.0f;
				m_ZoomScaleY = 5.0f;
				SetZoom(true, false);
			}
		}

		private void picView_DoubleClick(object sender, System.EventArgs e)
		{
			switch (m_ViewMode)
			{
				case VIEWMODE_NORMAL: 
					break;
				case VIEWMODE_HAND: 
					break;
				case VIEWMODE_ZOOM: 
					break;
				case VIEWMODE_ZOOMRECT: 
					break;
				case VIEWMODE_SELECT: 	
					break;
			}
		}

		/// <summary>
		/// Zooms so the selected pixel rectangle fills the view. The layout pass inside SetZoom
		/// rebuilds the select stencil, so the selection comes back empty.
		/// </summary>
		private void menuContextZoomToSelect_Click(object sender, System.EventArgs e)
		{
			ZoomToRectangle(m_SelectRect, true);
		}

		/// <summary>
		/// Ignored while SetZoom is setting the value itself; otherwise the thumb position becomes
		/// the new centre. The horizontal handler below works the same way.
		/// </summary>
		private void vscrMain_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			if (!m_ScrollingY)
			{
				ZoomToScrollBarPosition();
			}
		}

		private void hscrMain_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			if (!m_ScrollingX)
			{
				ZoomToScrollBarPosition();
			}
		}
	}
}
