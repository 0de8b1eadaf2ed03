/*
 * A Windows Forms window for editing one SpatialEngine.Animation: its name, output size, time-step
 * range, frame rate, compression and ordered list of plot layers. Each of the three constructors
 * gets an animation (wrapping a given one, creating one by name, or loading one from XML) and
 * copies its settings into the text boxes. Grid row i always stands for layer i, so every add,
 * delete, drag and checkbox edit changes both at the same index. Renames, activation and closing
 * are reported to the MdiParent, which the handlers cast to frmMain, using m_Index. Build checks
 * the typed values and writes an AVI file through CreateAnimation.
 */
#pragma warning disable 1591

namespace Spatial
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Xml.XPath;
	using C1.Win.C1FlexGrid;

	/// <summary>
	/// User frmAnimation
	/// </summary>
	public class frmAnimation : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.GroupBox grpAnim;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.GroupBox grpLayers;
		private System.Windows.Forms.Button btnDel;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnOpen;
		private C1.Win.C1FlexGrid.C1FlexGrid fgAnim;
		private System.Windows.Forms.Button btnPlay;
		private System.Windows.Forms.ProgressBar progressBar1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Position of this animation in frmMain's list, sent with rename, activation and close
		/// notices; it stays 0 until SetIndex is called.
		/// </summary>
		private int m_Index;
		private SpatialEngine.SpatialProject m_ProjectRef;
		/// <summary>
		/// The animation being edited; its layer order must match the grid's row order.
		/// </summary>
		private SpatialEngine.Animation m_Animation;
        private System.Windows.Forms.TextBox txtWidth;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtHeight;
        private System.Windows.Forms.TextBox txtTimeStepStop;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtTimeStepStart;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtFPS;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cboCompression;

		/// <summary>
		/// Shows an existing animation: copies its settings into the fields and builds one grid row
		/// per layer.
		/// </summary>
		public frmAnimation(SpatialEngine.SpatialProject prjRef, SpatialEngine.Animation a)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			m_ProjectRef = prjRef;
			m_Animation = a;
			
			this.txtName.Text = m_Animation.Name();
			this.Text = m_Animation.Name();

			this.txtWidth.Text = m_Animation.GetWidth().ToString();
			this.txtHeight.Text = m_Animation.GetHeight().ToString();
			this.txtTimeStepStart.Text = m_Animation.GetTimeStepStart().ToString();
			this.txtTimeStepStop.Text = m_Animation.GetTimeStepEnd().ToString();
			this.txtFPS.Text = m_Animation.GetFPS().ToString();
			this.cboCompression.Text = m_Animation.GetCompressionMode();

			// The designer sets Rows.Fixed to 0, so there is no header row and row i maps straight
			// to layer i.
			this.fgAnim.Rows.Count = m_Animation.NumLayers();

			for(int i = 0; i < this.fgAnim.Rows.Count; i++)
			{
				// Column 2 holds the layer name and column 1 the Boolean drawn flag; column 0 is a
				// narrow margin that is never written.
				this.fgAnim[i, 2] = m_Animation.GetLayer(i).GetName();
				this.fgAnim[i,1] = m_Animation.GetLayerDrawn(i);	// boolean whether currently being drawn
			}

			// set max time steps based on BioPopulation
			this.SetMaxTimeStepText();
		}

		/// <summary>
		/// Starts a new empty animation; the designer's single default row is removed first because
		/// a new animation has no layers.
		/// </summary>
		public frmAnimation(String Name, SpatialEngine.SpatialProject prjRef)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			this.fgAnim.Rows.Count = 0;
			m_ProjectRef = prjRef;
			m_Animation = new SpatialEngine.Animation(Name, prjRef);			

			this.txtName.Text = Name;
			this.Text = Name;

			this.txtWidth.Text = m_Animation.GetWidth().ToString();
			this.txtHeight.Text = m_Animation.GetHeight().ToString();
			this.txtTimeStepStart.Text = m_Animation.GetTimeStepStart().ToString();
			this.txtTimeStepStop.Text = m_Animation.GetTimeStepEnd().ToString();
			this.txtFPS.Text = m_Animation.GetFPS().ToString();
			this.cboCompression.Text = m_Animation.GetCompressionMode();

			this.SetMaxTimeStepText();
		}

		/// <summary>
		/// Builds the animation from an XML node and the file location, then fills the fields and
		/// grid the same way as the first constructor.
		/// </summary>
		public frmAnimation(XPathNavigator Nav, System.Xml.XmlDocument doc, SpatialEngine.SpatialProject prjRef, String fileLocation)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			m_ProjectRef = prjRef;
			m_Animation = new SpatialEngine.Animation(Nav, doc, prjRef, fileLocation);

			this.txtName.Text = m_Animation.Name();
			this.Text = m_Animation.Name();

			this.txtWidth.Text = m_Animation.GetWidth().ToString();
			this.txtHeight.Text = m_Animation.GetHeight().ToString();
			this.txtTimeStepStart.Text = m_Animation.GetTimeStepStart().ToString();
			this.txtTimeStepStop.Text = m_Animation.GetTimeStepEnd().ToString();
			this.txtFPS.Text = m_Animation.GetFPS().ToString();
			this.cboCompression.Text = m_Animation.GetCompressionMode();

			this.fgAnim.Rows.Count = m_Animation.NumLayers();

			for(int i = 0; i < this.fgAnim.Rows.Count; i++)
			{
				this.fgAnim[i, 2] = m_Animation.GetLayer(i).GetName();
				this.fgAnim[i,1] = m_Animation.GetLayerDrawn(i);
			}

			// set max time steps based on BioPopulation
			this.SetMaxTimeStepText();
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
            this.txtName = new System.Windows.Forms.TextBox();
            this.grpAnim = new System.Windows.Forms.GroupBox();
            this.cboCompression = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtFPS = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtTimeStepStop = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtTimeStepStart = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtHeight = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtWidth = new System.Windows.Forms.TextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnPlay = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.grpLayers = new System.Windows.Forms.GroupBox();
            this.fgAnim = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.btnDel = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.grpAnim.SuspendLayout();
            this.grpLayers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgAnim)).BeginInit();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(64, 8);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(328, 21);
            this.txtName.TabIndex = 41;
            this.txtName.Text = "New Animation";
            this.txtName.Validating += new System.ComponentModel.CancelEventHandler(this.txtName_Validating);
            this.txtName.Validated += new System.EventHandler(this.txtName_Validated);
            // 
            // grpAnim
            // 
            this.grpAnim.Controls.Add(this.cboCompression);
            this.grpAnim.Controls.Add(this.label7);
            this.grpAnim.Controls.Add(this.label6);
            this.grpAnim.Controls.Add(this.txtFPS);
            this.grpAnim.Controls.Add(this.label4);
            this.grpAnim.Controls.Add(this.txtTimeStepStop);
            this.grpAnim.Controls.Add(this.label5);
            this.grpAnim.Controls.Add(this.txtTimeStepStart);
            this.grpAnim.Controls.Add(this.label3);
            this.grpAnim.Controls.Add(this.txtHeight);
            this.grpAnim.Controls.Add(this.label2);
            this.grpAnim.Controls.Add(this.txtWidth);
            this.grpAnim.Controls.Add(this.progressBar1);
            this.grpAnim.Controls.Add(this.btnPlay);
            this.grpAnim.Location = new System.Drawing.Point(168, 40);
            this.grpAnim.Name = "grpAnim";
            this.grpAnim.Size = new System.Drawing.Size(224, 256);
            this.grpAnim.TabIndex = 44;
            this.grpAnim.TabStop = false;
            this.grpAnim.Text = "Build Info:";
            // 
            // cboCompression
            // 
            this.cboCompression.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCompression.Items.AddRange(new object[] {
            "None",
            "MPEG 4",
            "Indeo 5"});
            this.cboCompression.Location = new System.Drawing.Point(88, 184);
            this.cboCompression.Name = "cboCompression";
            this.cboCompression.Size = new System.Drawing.Size(128, 21);
            this.cboCompression.TabIndex = 57;
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(8, 184);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(80, 16);
            this.label7.TabIndex = 56;
            this.label7.Text = "Compression:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(8, 64);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(112, 16);
            this.label6.TabIndex = 55;
            this.label6.Text = "Frames per second:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFPS
            // 
            this.txtFPS.Location = new System.Drawing.Point(128, 64);
            this.txtFPS.Name = "txtFPS";
            this.txtFPS.Size = new System.Drawing.Size(48, 21);
            this.txtFPS.TabIndex = 54;
            this.txtFPS.Text = "24";
            this.txtFPS.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtFPS.Validating += new System.ComponentModel.CancelEventHandler(this.txtFPS_Validating);
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(8, 144);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(112, 16);
            this.label4.TabIndex = 53;
            this.label4.Text = "Stop at time step:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTimeStepStop
            // 
            this.txtTimeStepStop.Location = new System.Drawing.Point(128, 144);
            this.txtTimeStepStop.Name = "txtTimeStepStop";
            this.txtTimeStepStop.Size = new System.Drawing.Size(48, 21);
            this.txtTimeStepStop.TabIndex = 52;
            this.txtTimeStepStop.Text = "200";
            this.txtTimeStepStop.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTimeStepStop.Validating += new System.ComponentModel.CancelEventHandler(this.txtTimeStepStop_Validating);
            this.txtTimeStepStop.TextChanged += new System.EventHandler(this.txtTimeStepStop_TextChanged);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(8, 104);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(112, 16);
            this.label5.TabIndex = 51;
            this.label5.Text = "Begin at time step:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTimeStepStart
            // 
            this.txtTimeStepStart.Location = new System.Drawing.Point(128, 104);
            this.txtTimeStepStart.Name = "txtTimeStepStart";
            this.txtTimeStepStart.Size = new System.Drawing.Size(48, 21);
            this.txtTimeStepStart.TabIndex = 50;
            this.txtTimeStepStart.Text = "0";
            this.txtTimeStepStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTimeStepStart.Validating += new System.ComponentModel.CancelEventHandler(this.txtTimeStepStart_Validating);
            this.txtTimeStepStart.TextChanged += new System.EventHandler(this.txtTimeStepStart_TextChanged);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(112, 24);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 16);
            this.label3.TabIndex = 49;
            this.label3.Text = "Height:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtHeight
            // 
            this.txtHeight.Location = new System.Drawing.Point(168, 24);
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Size = new System.Drawing.Size(48, 21);
            this.txtHeight.TabIndex = 48;
            this.txtHeight.Text = "200";
            this.txtHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtHeight.Validating += new System.ComponentModel.CancelEventHandler(this.txtHeight_Validating);
            this.txtHeight.TextChanged += new System.EventHandler(this.txtHeight_TextChanged);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(8, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 16);
            this.label2.TabIndex = 47;
            this.label2.Text = "Width:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtWidth
            // 
            this.txtWidth.Location = new System.Drawing.Point(56, 24);
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.Size = new System.Drawing.Size(48, 21);
            this.txtWidth.TabIndex = 46;
            this.txtWidth.Text = "200";
            this.txtWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtWidth.Validating += new System.ComponentModel.CancelEventHandler(this.txtWidth_Validating);
            this.txtWidth.TextChanged += new System.EventHandler(this.txtWidth_TextChanged);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(8, 224);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(128, 24);
            this.progressBar1.Step = 1;
            this.progressBar1.TabIndex = 45;
            // 
            // btnPlay
            // 
            this.btnPlay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPlay.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPlay.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnPlay.Location = new System.Drawing.Point(144, 224);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(72, 24);
            this.btnPlay.TabIndex = 44;
            this.btnPlay.Text = "Build";
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnClose
            // 
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnClose.Location = new System.Drawing.Point(336, 304);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(56, 24);
            this.btnClose.TabIndex = 45;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // grpLayers
            // 
            this.grpLayers.Controls.Add(this.fgAnim);
            this.grpLayers.Controls.Add(this.btnDel);
            this.grpLayers.Controls.Add(this.btnAdd);
            this.grpLayers.Controls.Add(this.btnOpen);
            this.grpLayers.Location = new System.Drawing.Point(8, 40);
            this.grpLayers.Name = "grpLayers";
            this.grpLayers.Size = new System.Drawing.Size(152, 256);
            this.grpLayers.TabIndex = 49;
            this.grpLayers.TabStop = false;
            this.grpLayers.Text = "Layers";
            // 
            // fgAnim
            // 
            this.fgAnim.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.Rows;
            this.fgAnim.BackColor = System.Drawing.SystemColors.Window;
            this.fgAnim.ColumnInfo = "3,1,0,0,0,90,Columns:0{Width:10;}\t1{Width:20;DataType:System.Boolean;ImageAlign:C" +
                "enterCenter;}\t";
            this.fgAnim.ExtendLastCol = true;
            this.fgAnim.ForeColor = System.Drawing.SystemColors.WindowText;
            this.fgAnim.Location = new System.Drawing.Point(8, 16);
            this.fgAnim.Name = "fgAnim";
            this.fgAnim.Rows.Count = 1;
            this.fgAnim.Rows.Fixed = 0;
            this.fgAnim.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.fgAnim.Size = new System.Drawing.Size(136, 208);
            this.fgAnim.TabIndex = 52;
            this.fgAnim.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgAnim_BeforeEdit);
            this.fgAnim.Click += new System.EventHandler(this.fgAnim_Click);
            this.fgAnim.AfterDragRow += new C1.Win.C1FlexGrid.DragRowColEventHandler(this.fgAnim_AfterDragRow);
            this.fgAnim.DoubleClick += new System.EventHandler(this.fgAnim_DoubleClick);
            this.fgAnim.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgAnim_AfterEdit);
            // 
            // btnDel
            // 
            this.btnDel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnDel.Location = new System.Drawing.Point(80, 224);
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
            this.btnAdd.Location = new System.Drawing.Point(112, 224);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(32, 24);
            this.btnAdd.TabIndex = 50;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOpen.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOpen.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnOpen.Location = new System.Drawing.Point(8, 224);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(40, 24);
            this.btnOpen.TabIndex = 49;
            this.btnOpen.Text = "Open";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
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
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(8, 304);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(312, 24);
            this.label8.TabIndex = 56;
            this.label8.Text = "Note: Due to large file sizes, animations are not stored.  You can always go back" +
                " and view saved AVI files, however.";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmAnimation
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(400, 334);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.grpLayers);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.grpAnim);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtName);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "frmAnimation";
            this.Text = "New Animation";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmAnimation_Closing);
            this.Enter += new System.EventHandler(this.frmAnimation_Enter);
            this.Activated += new System.EventHandler(this.frmAnimation_Enter);
            this.grpAnim.ResumeLayout(false);
            this.grpLayers.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fgAnim)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Must be called by the owner after construction so the notices to frmMain carry the right
		/// list position.
		/// </summary>
		public void SetIndex(int index)
		{
			m_Index = index;
		}

		public SpatialEngine.Animation GetAnimation()
		{
			return m_Animation;
		}

		/// <summary>
		/// The animation's end step is the upper limit the Build button checks the stop box
		/// against.
		/// </summary>
		private int GetMaxTimeSteps()
		{
			return m_Animation.GetTimeStepEnd();
		}

		/// <summary>
		/// Resets the stop box to the end step, so after any layer change a stop value the user
		/// typed is replaced.
		/// </summary>
		private void SetMaxTimeStepText()
		{
			this.txtTimeStepStop.Text = this.GetMaxTimeSteps().ToString();
		}

		/// <summary>
		/// The dialog is disposed whatever the result, so only the OK/not-OK answer leaves this
		/// method.
		/// </summary>
		private bool EditLayer(SpatialEngine.PlotLayer lay)
		{
			// Each plot type opens its own dialog. EditLayer returns true only on OK.
			Form form = frmPlot.GetLayerForm(m_ProjectRef, lay);
			bool ok = form.ShowDialog() == System.Windows.Forms.DialogResult.OK;
			form.Dispose();
			return ok;
		}

		#region event handlers

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void txtName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Trim covers the empty case too, so both "" and "   " keep focus in the box until a
			// real name is typed.
			e.Cancel = (this.txtName.Text.Length == 0) || (this.txtName.Text.Trim().Length == 0);
		}

		private void txtName_Validated(object sender, System.EventArgs e)
		{
			// The trimmed name is stored, and the caption and frmMain's list both show that
			// trimmed value.
			m_Animation.SetName(this.txtName.Text.Trim());
			this.Text = m_Animation.Name();
			((frmMain)this.MdiParent).SetAnimationName(m_Index, m_Animation.Name());
		}

		/// <summary>
		/// Wired to both Enter and Activated, so frmMain learns which animation is active however
		/// this window gains focus.
		/// </summary>
		private void frmAnimation_Enter(object sender, System.EventArgs e)
		{
			((frmMain)this.MdiParent).SetActiveAnimation(m_Index);
		}

		/// <summary>
		/// Asks for a layer type, makes a layer of that type with default settings, then opens its
		/// edit dialog before adding it.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			frmAddPlotLayer form = new frmAddPlotLayer(m_ProjectRef);

			if(form.ShowDialog() == DialogResult.OK)
			{
				bool boolRet = false;
				SpatialEngine.PlotLayer layer = null;

				if(form.GetPlotLayerType() == SpatialEngine.PlotTypes.PlotTypesEnum.ePlotTypeLandscape)
				{
					layer = new SpatialEngine.PlotLayerLandscape(m_ProjectRef, 0, 0);
					boolRet = EditLayer(layer);
				}
				else if(form.GetPlotLayerType() == SpatialEngine.PlotTypes.PlotTypesEnum.ePlotTypePopulationStaticLocations)
				{
					layer = new SpatialEngine.PlotLayerPopulationStaticLocations("New Population Static Locations Layer", 0, -1, m_ProjectRef, Color.Black, 2);
					boolRet = EditLayer(layer);
				}
				else if(form.GetPlotLayerType() == SpatialEngine.PlotTypes.PlotTypesEnum.ePlotTypePopulationStaticDensity)
				{
					layer = new SpatialEngine.PlotLayerPopulationStaticDensity("New Population Static Density Layer", 0, -1, m_ProjectRef, Color.FromKnownColor(KnownColor.Window), Color.Red, false, 10, 10, false);
					boolRet = EditLayer(layer);
				}
				else
				{
					// The history layers, with the plot window's defaults.
					layer = frmPlot.NewLayer(m_ProjectRef, form.GetPlotLayerType(), this.Font);
					// When NewLayer returns null, the && skips the dialog and boolRet stays false,
					// so nothing is added.
					boolRet = layer != null && EditLayer(layer);
				}
			
				// A new layer joins the animation only when its edit dialog returned OK.
				// Cancelling discards it.
				if(boolRet && layer != null)
				{
					// The layer goes to the end of the animation and a row goes to the end of the
					// grid, which keeps indexes aligned; the grid's drawn box starts checked.
					m_Animation.AddLayer(layer);
					this.fgAnim.Rows.Add();
					this.fgAnim[fgAnim.Rows.Count-1, 2] = m_Animation.GetLayer(m_Animation.NumLayers() - 1).GetName();
					this.fgAnim[fgAnim.Rows.Count-1, 1] = true;
					this.SetMaxTimeStepText();
				}
			}
			// Disposed on both the OK and the cancel paths.
			form.Dispose();
		}

		private void btnDel_Click(object sender, System.EventArgs e)
		{
			// With no rows there is no current row to delete.
			if(this.fgAnim.Rows.Count > 0)
			{
				if(MessageBox.Show(this, "Are you sure you want do delete the specified layer?", "Delete", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					// fgAnim.Row is the current row; the layer with that index is removed first,
					// then the grid row, so the two lists stay aligned.
					m_Animation.DeleteLayer(this.fgAnim.Row);
					this.fgAnim.Rows.Remove(this.fgAnim.Row);

					this.SetMaxTimeStepText();
				}
			}
		}

		private void btnOpen_Click(object sender, System.EventArgs e)
		{
			if(this.fgAnim.Rows.Count > 0)
			{
				// The name cell is refreshed only after OK, since the dialog may rename the layer.
				if(this.EditLayer(m_Animation.GetLayer(this.fgAnim.Row)))
				{
					this.fgAnim[this.fgAnim.Row, 2] = m_Animation.GetLayer(this.fgAnim.Row).GetName();
					this.SetMaxTimeStepText();
				}
			}
		}

		private void fgAnim_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-clicking a row does the same as the Open button.
			this.btnOpen_Click(sender, e);
		}

		private void fgAnim_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// BeforeEdit lets only column 1 be edited, so this cell holds the checkbox value;
			// Convert.ToBoolean turns a null cell into false.
			m_Animation.SetLayerDrawn(e.Row, System.Convert.ToBoolean(this.fgAnim[e.Row,1]));
		}

		private void btnPlay_Click(object sender, System.EventArgs e)
		{
			int width = System.Convert.ToInt32(this.txtWidth.Text);
			int height = System.Convert.ToInt32(this.txtHeight.Text);
			long endTimeSteps = this.GetMaxTimeSteps();

			// Example: with end step 200 and start 50, stop 250 fails (above the end), stop 40
			// fails (before the start), and stop 200 passes.
			if(System.Convert.ToInt32(this.txtTimeStepStop.Text) > endTimeSteps || System.Convert.ToInt32(this.txtTimeStepStop.Text) < System.Convert.ToInt32(this.txtTimeStepStart.Text))
			{
				MessageBox.Show(this, "Please check the time step to begin and end the animation.");
			}
			else if(System.Convert.ToInt32(this.txtFPS.Text) <= 0 || System.Convert.ToInt32(this.txtFPS.Text) > 100)
			{
				MessageBox.Show(this, "Please set 'Frames per second' to be an integer between 1 and 100");
			}
			else
			{ 
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.DefaultExt = ".avi";
				dlg.Filter = "AVI Files (*.avi)|*.avi";
				// The dialog opens in the project folder, with the animation name plus ".avi" as
				// the suggested file name.
				dlg.InitialDirectory = m_ProjectRef.GetFolder();
				dlg.FileName = this.txtName.Text + ".avi";

				if(dlg.ShowDialog() == DialogResult.OK)
				{
					try
					{
						// Builds the file from the checked values with a step of 1, the Window
						// colour as background and alpha blending; progressBar1 is passed in so
						// progress can be shown. Any exception is reported in the catch below.
						m_Animation.CreateAnimation(dlg.FileName, progressBar1, System.Convert.ToInt32(this.txtTimeStepStart.Text), System.Convert.ToInt32(this.txtTimeStepStop.Text), 1, Color.FromKnownColor(System.Drawing.KnownColor.Window), SpatialEngine.BlendMethods.BlendMethodsEnum.eBlendMethodAlpha, width, height, System.Convert.ToInt32(this.txtFPS.Text), this.cboCompression.Text);
						
						if(MessageBox.Show(this, "The animation has been created successfully and saved to the file '" + dlg.FileName + "'.  Would you like to watch the animation now?", "Animation successfully created.", MessageBoxButtons.YesNo) == DialogResult.Yes)
						{
							// Starting a process with the saved file's path asks the system to
							// open the new video.
							System.Diagnostics.Process proc = new System.Diagnostics.Process();
							proc.EnableRaisingEvents = false;
							proc.StartInfo.FileName = dlg.FileName;
							proc.Start();
						}
					}
					catch(Exception er)
					{
						MessageBox.Show(this, er.Message);
					}
				}
				dlg.Dispose();
			}
		}

		private void txtWidth_TextChanged(object sender, System.EventArgs e)
		{
			
		}

		private void txtHeight_TextChanged(object sender, System.EventArgs e)
		{
			
		}	

		private void txtTimeStepStart_TextChanged(object sender, System.EventArgs e)
		{
			
		}

		private void txtTimeStepStop_TextChanged(object sender, System.EventArgs e)
		{
			
		}

		private void fgAnim_Click(object sender, System.EventArgs e)
		{
			
		}

		private void fgAnim_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// Only the drawn checkbox in column 1 can be edited; names change only through the
			// layer dialog.
			e.Cancel = (e.Col != 1);
		}

		private void fgAnim_AfterDragRow(object sender, C1.Win.C1FlexGrid.DragRowColEventArgs e)
		{
			// e.Row is where the dragged row was and e.Position where it landed; the same move is
			// made in the animation so layer i still matches row i.
			m_Animation.ReorderLayer(e.Row, e.Position);
		}

		/// <summary>
		/// Tells frmMain that the animation at this index is no longer open.
		/// </summary>
		private void frmAnimation_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			((frmMain)this.MdiParent).SetAnimationClosed(m_Index);
		}

		/// <summary>
		/// Convert.ToInt32 throws on text such as "12a" or "", and setting Cancel then keeps focus
		/// in the box; the other Validating handlers below work the same way.
		/// </summary>
		private void txtWidth_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				System.Convert.ToInt32(this.txtWidth.Text);
			}
			catch{ e.Cancel = true;}
		}

		private void txtHeight_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				System.Convert.ToInt32(this.txtHeight.Text);
			}
			catch{ e.Cancel = true;}
		}

		private void txtFPS_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				System.Convert.ToInt32(this.txtFPS.Text);
			}
			catch{ e.Cancel = true;}
		}

		private void txtTimeStepStart_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				System.Convert.ToInt32(this.txtTimeStepStart.Text);
			}
			catch{ e.Cancel = true;}
		}

		private void txtTimeStepStop_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				System.Convert.ToInt32(this.txtTimeStepStop.Text);
			}
			catch{ e.Cancel = true;}
		}

		#endregion

	}
}

#pragma warning restore 1591
