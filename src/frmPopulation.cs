/*
 * Windows Forms window that shows and edits one SPopulation taken from a SpatialProject: its name,
 * bounds, population variables, a grid of individuals, and how individual locations are set. Each
 * constructor gets or builds the population, shows a message and disposes the form if it did not
 * initialize, and otherwise most of them fill the controls through DisplayPopulation.
 * DisplayPopulation also runs on every activation, so the controls are refilled from the engine
 * each time the window comes forward. User edits go back to the population through Validated
 * handlers and grid edit events. m_Loading stops the change handlers from writing back while
 * DisplayPopulation sets radio buttons and combo selections, and the parent frmMain is told of
 * closing, activation and renames by m_Index.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using static BioLib.DataTypes;

namespace Spatial
{
	///<summary>
	///The Population form. Allows the user to display/change a Population's variables and 
	///individuals.
	///</summary>
	public class frmPopulation : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;

        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Position of this population in the project's list. It is used to leave this population
        /// out of the reference combo, to convert combo positions to project indices, and as the
        /// key in every frmMain call.
        /// </summary>
        private int m_Index;
        private SpatialEngine.SpatialProject m_Project;

        ///<summary>Returns the Population object that this form acts on.</summary>
        public SpatialEngine.SPopulation GetPopulation() { return m_Population; }
        ///<summary>Returns the index of the population that this Population form is displaying.</summary>
        public int GetIndex() { return m_Index; }
        ///<summary>Sets the index of the population that this Population form is displaying to the supplied 
        ///value.</summary> 
        public void SetIndex(int index) { m_Index = index; }
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnExport;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtMaxWidth;
		private System.Windows.Forms.TextBox txtHeight;
		private System.Windows.Forms.Label label4;
		private C1.Win.C1FlexGrid.C1FlexGrid fgIndividuals;
		private C1.Win.C1FlexGrid.C1FlexGrid fgPop;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label lblTimeSteps;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioXY;
		private System.Windows.Forms.RadioButton radioXYBasedOnPopulation;
		private System.Windows.Forms.ComboBox cboXYBasedOnPopulation;
		private System.Windows.Forms.ComboBox cboXYBasedOnPopulationVar;
		private System.Windows.Forms.Label varXY1;
		private System.Windows.Forms.Label varXY2;
		private System.Windows.Forms.Button btnAddVar;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button btnVarDynamic;
        /// <summary>
        /// True only while DisplayPopulation sets the location controls, so the CheckedChanged and
        /// SelectedIndexChanged handlers do not write to the engine or call DisplayPopulation
        /// again.
        /// </summary>
        private bool m_Loading;
        /// <summary>
        /// Name cell value captured in BeforeEdit. AfterEdit needs it because by then the cell
        /// already holds the new name, and the individual can only be found by its old one.
        /// </summary>
        private object m_TempIndividualName;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        ///<summary>The Population managed by this Population form.</summary>
        private SpatialEngine.SPopulation m_Population;
        ///<summary>Constructs a new Population form that manages the population at the supplied index within the 
        ///supplied SpatialProject object.</summary>
		public frmPopulation(SpatialEngine.SpatialProject prj, int popIndex)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            m_TempIndividualName = null;
            m_Project = prj;
            // Wraps the population already stored at popIndex rather than building a new one.
            m_Population = m_Project.GetPopulation(popIndex);
            m_Index = popIndex;
            // Dispose runs inside the constructor, so when initialization fails the caller gets
            // back a form that is already disposed.
            if (!m_Population.Initialized())
            {
                MessageBox.Show(this, "The population could not be created.");
                Dispose();
            }
            else DisplayPopulation();
		}

        ///<summary>Constructs a new Population form that manages the population at the supplied index within the 
        ///supplied SpatialProject object.</summary>
        public frmPopulation(SpatialEngine.SpatialProject prj, string popName, int numIndividuals, BioLib.SpatialSeedMethods.SpatialSeedMethodsEnum spatialSeedMethod, 
            int landscapeWidth, int landscapeHeight)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            m_TempIndividualName = null;
            m_Project = prj;
            // Builds a new population seeded with numIndividuals by the chosen method. m_Index is
            // not assigned here and keeps its default of 0 until SetIndex is called, and the
            // controls are first filled when the Activated handler runs.
            m_Population = new SpatialEngine.SPopulation(m_Project, popName, numIndividuals, spatialSeedMethod, landscapeWidth, landscapeHeight);
            if (!m_Population.Initialized())
            {
                MessageBox.Show(this, "The population could not be created.");
                Dispose();
            }
        }

        ///<summary>Constructs a new Population form that manages the population at the supplied index within the 
        ///supplied SpatialProject object.</summary>
        public frmPopulation(SpatialEngine.SpatialProject prj, string popName, int[] x, int[] y, int landscapeWidth, int landscapeHeight)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            m_TempIndividualName = null;
            m_Project = prj;
            // Builds a new population from matching x and y coordinate arrays. As in the previous
            // constructor, m_Index stays 0 until SetIndex and no display is made here.
            m_Population = new SpatialEngine.SPopulation(m_Project, popName, x, y, landscapeWidth, landscapeHeight);
            if (!m_Population.Initialized())
            {
                MessageBox.Show(this, "The population could not be created.");
                Dispose();
            }
        }

        ///<summary>Constructs a new Population form that manages the population in the supplied file.</summary>
        public frmPopulation(SpatialEngine.SpatialProject prj, String fileLocation)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            m_TempIndividualName = null;
            m_Project = prj;
            // Loads the population from the file at fileLocation.
            m_Population = new SpatialEngine.SPopulation(m_Project, fileLocation, false);
            if (!m_Population.Initialized())
            {
                MessageBox.Show(this, "The population could not be created.");
                Dispose();
            }
            else DisplayPopulation();
        }

        ///<summary>Constructs a new Population form that manages the delineated population in the supplied file.</summary>
        public frmPopulation(SpatialEngine.SpatialProject prj, string fileLocation, int numSkipLines, String charDelimit)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            m_TempIndividualName = null;
            m_Project = prj;
            // Loads a delimited file, skipping numSkipLines leading lines and splitting on
            // charDelimit.
            m_Population = new SpatialEngine.SPopulation(m_Project, fileLocation, numSkipLines, charDelimit, false);
            if (!m_Population.Initialized())
            {
                MessageBox.Show(this, "The population could not be created.");
                Dispose();
            }
            else DisplayPopulation();
        }

        ///<summary>Constructs a new Population form that manages the population described in the supplied XML document.</summary>
        public frmPopulation(SpatialEngine.SpatialProject prj, System.Xml.XPath.XPathNavigator Nav, System.Xml.XmlDocument doc)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            m_TempIndividualName = null;
            m_Project = prj;
            // Builds the population from the XML node at Nav within doc.
            m_Population = new SpatialEngine.SPopulation(m_Project, Nav, doc);
            if (!m_Population.Initialized())
            {
                MessageBox.Show(this, "The population could not be created.");
                Dispose();
            }
            else DisplayPopulation();
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on an explicit Dispose, not from a finalizer.
			if( disposing )
			{
				if (components != null) 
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPopulation));
            this.label1 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtMaxWidth = new System.Windows.Forms.TextBox();
            this.txtHeight = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.fgIndividuals = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.fgPop = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.label5 = new System.Windows.Forms.Label();
            this.lblTimeSteps = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cboXYBasedOnPopulationVar = new System.Windows.Forms.ComboBox();
            this.cboXYBasedOnPopulation = new System.Windows.Forms.ComboBox();
            this.varXY2 = new System.Windows.Forms.Label();
            this.varXY1 = new System.Windows.Forms.Label();
            this.radioXYBasedOnPopulation = new System.Windows.Forms.RadioButton();
            this.radioXY = new System.Windows.Forms.RadioButton();
            this.btnAddVar = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.btnVarDynamic = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.fgIndividuals)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgPop)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(64, 8);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(336, 21);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "Population 1";
            this.txtName.Validated += new System.EventHandler(this.txtName_Validated);
            this.txtName.Validating += new System.ComponentModel.CancelEventHandler(this.txtName_Validating);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 264);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Individuals:";
            // 
            // btnClose
            // 
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnClose.Location = new System.Drawing.Point(408, 480);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(56, 24);
            this.btnClose.TabIndex = 27;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnExport
            // 
            this.btnExport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnExport.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExport.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnExport.Location = new System.Drawing.Point(408, 8);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(56, 24);
            this.btnExport.TabIndex = 28;
            this.btnExport.Text = "Export";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(344, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(62, 13);
            this.label3.TabIndex = 29;
            this.label3.Text = "Max Width:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtMaxWidth
            // 
            this.txtMaxWidth.Location = new System.Drawing.Point(416, 56);
            this.txtMaxWidth.Name = "txtMaxWidth";
            this.txtMaxWidth.Size = new System.Drawing.Size(40, 21);
            this.txtMaxWidth.TabIndex = 3;
            this.txtMaxWidth.Text = "2000";
            this.txtMaxWidth.TextChanged += new System.EventHandler(this.txtMaxWidth_TextChanged);
            this.txtMaxWidth.Validated += new System.EventHandler(this.txtMaxWidth_Validated);
            // 
            // txtHeight
            // 
            this.txtHeight.Location = new System.Drawing.Point(416, 88);
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Size = new System.Drawing.Size(40, 21);
            this.txtHeight.TabIndex = 2;
            this.txtHeight.Text = "2000";
            this.txtHeight.TextChanged += new System.EventHandler(this.txtHeight_TextChanged);
            this.txtHeight.Validated += new System.EventHandler(this.txtHeight_Validated);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(344, 88);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(61, 13);
            this.label4.TabIndex = 31;
            this.label4.Text = "Max Height";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // fgIndividuals
            // 
            this.fgIndividuals.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.fgIndividuals.ColumnInfo = "10,0,1,0,0,90,Columns:";
            this.fgIndividuals.Location = new System.Drawing.Point(8, 280);
            this.fgIndividuals.Name = "fgIndividuals";
            this.fgIndividuals.Rows.DefaultSize = 18;
            this.fgIndividuals.Size = new System.Drawing.Size(456, 144);
            this.fgIndividuals.StyleInfo = resources.GetString("fgIndividuals.StyleInfo");
            this.fgIndividuals.TabIndex = 33;
            this.fgIndividuals.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgIndividuals_AfterEdit);
            this.fgIndividuals.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.fgIndividuals_ValidateEdit);
            this.fgIndividuals.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgIndividuals_BeforeEdit);
            // 
            // fgPop
            // 
            this.fgPop.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.fgPop.AllowEditing = false;
            this.fgPop.ColumnInfo = "2,0,1,0,0,90,Columns:0{Width:146;Caption:\"Variable\";}\t1{Caption:\"Value\";Style:" +
                "\"TextAlign:CenterCenter;\";StyleFixed:\"TextAlign:CenterCenter;\";}\t";
            this.fgPop.ExtendLastCol = true;
            this.fgPop.Location = new System.Drawing.Point(8, 56);
            this.fgPop.Name = "fgPop";
            this.fgPop.Rows.DefaultSize = 18;
            this.fgPop.Size = new System.Drawing.Size(272, 88);
            this.fgPop.StyleInfo = resources.GetString("fgPop.StyleInfo");
            this.fgPop.TabIndex = 35;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 40);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(107, 13);
            this.label5.TabIndex = 34;
            this.label5.Text = "Population Variables:";
            // 
            // lblTimeSteps
            // 
            this.lblTimeSteps.Location = new System.Drawing.Point(8, 480);
            this.lblTimeSteps.Name = "lblTimeSteps";
            this.lblTimeSteps.Size = new System.Drawing.Size(392, 24);
            this.lblTimeSteps.TabIndex = 36;
            this.lblTimeSteps.Text = "Number of time steps:";
            this.lblTimeSteps.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cboXYBasedOnPopulationVar);
            this.groupBox1.Controls.Add(this.cboXYBasedOnPopulation);
            this.groupBox1.Controls.Add(this.varXY2);
            this.groupBox1.Controls.Add(this.varXY1);
            this.groupBox1.Controls.Add(this.radioXYBasedOnPopulation);
            this.groupBox1.Controls.Add(this.radioXY);
            this.groupBox1.Location = new System.Drawing.Point(8, 152);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(456, 104);
            this.groupBox1.TabIndex = 37;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Locations for individuals are determined by";
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // cboXYBasedOnPopulationVar
            // 
            this.cboXYBasedOnPopulationVar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboXYBasedOnPopulationVar.Enabled = false;
            this.cboXYBasedOnPopulationVar.Location = new System.Drawing.Point(344, 72);
            this.cboXYBasedOnPopulationVar.Name = "cboXYBasedOnPopulationVar";
            this.cboXYBasedOnPopulationVar.Size = new System.Drawing.Size(104, 21);
            this.cboXYBasedOnPopulationVar.TabIndex = 59;
            this.cboXYBasedOnPopulationVar.SelectedIndexChanged += new System.EventHandler(this.cboXYBasedOnPopulationVar_SelectedIndexChanged);
            // 
            // cboXYBasedOnPopulation
            // 
            this.cboXYBasedOnPopulation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboXYBasedOnPopulation.Enabled = false;
            this.cboXYBasedOnPopulation.Location = new System.Drawing.Point(144, 72);
            this.cboXYBasedOnPopulation.Name = "cboXYBasedOnPopulation";
            this.cboXYBasedOnPopulation.Size = new System.Drawing.Size(128, 21);
            this.cboXYBasedOnPopulation.TabIndex = 58;
            this.cboXYBasedOnPopulation.SelectedIndexChanged += new System.EventHandler(this.cboXYBasedOnPopulation_SelectedIndexChanged);
            // 
            // varXY2
            // 
            this.varXY2.AutoSize = true;
            this.varXY2.Enabled = false;
            this.varXY2.Location = new System.Drawing.Point(288, 72);
            this.varXY2.Name = "varXY2";
            this.varXY2.Size = new System.Drawing.Size(45, 13);
            this.varXY2.TabIndex = 33;
            this.varXY2.Text = "Variable";
            this.varXY2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // varXY1
            // 
            this.varXY1.AutoSize = true;
            this.varXY1.Enabled = false;
            this.varXY1.Location = new System.Drawing.Point(24, 72);
            this.varXY1.Name = "varXY1";
            this.varXY1.Size = new System.Drawing.Size(110, 13);
            this.varXY1.TabIndex = 32;
            this.varXY1.Text = "Reference population";
            this.varXY1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radioXYBasedOnPopulation
            // 
            this.radioXYBasedOnPopulation.Location = new System.Drawing.Point(8, 48);
            this.radioXYBasedOnPopulation.Name = "radioXYBasedOnPopulation";
            this.radioXYBasedOnPopulation.Size = new System.Drawing.Size(440, 16);
            this.radioXYBasedOnPopulation.TabIndex = 1;
            this.radioXYBasedOnPopulation.Text = "The location of individuals in a different population, defined by a variable.";
            this.radioXYBasedOnPopulation.CheckedChanged += new System.EventHandler(this.radioXYBasedOnPopulation_CheckedChanged);
            // 
            // radioXY
            // 
            this.radioXY.Checked = true;
            this.radioXY.Location = new System.Drawing.Point(8, 24);
            this.radioXY.Name = "radioXY";
            this.radioXY.Size = new System.Drawing.Size(440, 16);
            this.radioXY.TabIndex = 0;
            this.radioXY.TabStop = true;
            this.radioXY.Text = "X, Y locations, provided as variables for each individual.";
            this.radioXY.CheckedChanged += new System.EventHandler(this.radioXY_CheckedChanged);
            // 
            // btnAddVar
            // 
            this.btnAddVar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAddVar.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAddVar.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnAddVar.Location = new System.Drawing.Point(408, 424);
            this.btnAddVar.Name = "btnAddVar";
            this.btnAddVar.Size = new System.Drawing.Size(56, 24);
            this.btnAddVar.TabIndex = 38;
            this.btnAddVar.Text = "Add Var";
            this.btnAddVar.Click += new System.EventHandler(this.btnAddVar_Click);
            // 
            // button1
            // 
            this.button1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button1.Enabled = false;
            this.button1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.button1.Location = new System.Drawing.Point(336, 424);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(72, 24);
            this.button1.TabIndex = 39;
            this.button1.Text = "Delete Var";
            // 
            // btnVarDynamic
            // 
            this.btnVarDynamic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnVarDynamic.Enabled = true;
            this.btnVarDynamic.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnVarDynamic.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnVarDynamic.Location = new System.Drawing.Point(8, 424);
            this.btnVarDynamic.Name = "btnVarDynamic";
            this.btnVarDynamic.Size = new System.Drawing.Size(112, 24);
            this.btnVarDynamic.TabIndex = 40;
            this.btnVarDynamic.Text = "Make Var Dynamic";
            this.btnVarDynamic.Click += new System.EventHandler(this.btnVarDynamic_Click);
            // 
            // frmPopulation
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(472, 510);
            this.Controls.Add(this.btnVarDynamic);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnAddVar);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblTimeSteps);
            this.Controls.Add(this.fgPop);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.fgIndividuals);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtHeight);
            this.Controls.Add(this.txtMaxWidth);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.label2);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "frmPopulation";
            this.Text = "Population";
            this.Load += new System.EventHandler(this.frmPopulation_Load);
            this.Activated += new System.EventHandler(this.frmPopulation_Activated);
            this.Enter += new System.EventHandler(this.frmPopulation_Enter);
            this.Activated += new System.EventHandler(this.frmPopulation_Enter);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPopulation_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.fgIndividuals)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgPop)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        ///<summary>Displays the data in the population this Population form is managing.</summary>
        public void DisplayPopulation()
        {
            //general info
            txtName.Text = m_Population.Name();
            // The window title mirrors the population name, and txtName_Validated keeps the two in
            // step.
            Text = m_Population.Name();
            txtMaxWidth.Text = m_Population.GetBoundsX().ToString();
            txtHeight.Text = m_Population.GetBoundsY().ToString();

            //population variable info
            fgPop.Rows.Count = m_Population.NumPopVars() + 1;
            // Row 0 of fgPop is its header row, so variable i goes in row i + 1. For example, two
            // variables give three rows.
            for (int i = 0; i < m_Population.NumPopVars(); i++)
            {
                fgPop[i + 1, 0] = m_Population.GetPopVarName(i);
                fgPop[i + 1, 1] = m_Population.GetPopVarVal(i);
            }
            // A count of zero shows the not-simulated text instead of a count.
            if (m_Population.NumTimeStepsSimulated() > 0) lblTimeSteps.Text = "Number of time steps simulated = " + m_Population.NumTimeStepsSimulated() + ".";
            else lblTimeSteps.Text = "Not yet simulated.";

            //individual info
            fgIndividuals.Rows.Count = m_Population.NumIndividuals() + 1;
            // Columns are Name, X and Y, followed by one column per additional variable at column
            // j + 3. For example, two additional variables give five columns, and variable 1 sits
            // in column 4.
            fgIndividuals.Cols.Count = 3 + m_Population.NumAdditionalVars();
            fgIndividuals[0, 0] = "Name";
            fgIndividuals[0, 1] = "X";
            fgIndividuals[0, 2] = "Y";
            for (int i = 0; i < m_Population.NumAdditionalVars(); i++) fgIndividuals[0, i + 3] = m_Population.GetAdditionalVarName(i);
            // Each row i + 1 shows individual i, with numeric values turned into strings for
            // display.
            for (int i = 0; i < m_Population.NumIndividuals(); i++)
            {
                fgIndividuals[i + 1, 0] = m_Population.GetIndividual(i).GetName();
                fgIndividuals[i + 1, 1] = (m_Population.GetIndividual(i).GetX()).ToString();
                fgIndividuals[i + 1, 2] = (m_Population.GetIndividual(i).GetY()).ToString();
                for (int j = 0; j < m_Population.NumAdditionalVars(); j++)
                    fgIndividuals[i + 1, j + 3] = m_Population.GetIndividual(i).GetAddlVar(j).ToString();
            }
            for (int i = 0; i < fgIndividuals.Cols.Count; i++)
            {
                fgIndividuals.Cols[i].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
                fgIndividuals.Cols[i].TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
            }
            // Set before the radio and combo changes below, so their handlers ignore these
            // programmatic changes.
            m_Loading = true;
            // Reference-population mode needs at least one other population and at least one
            // additional variable. Without both, the window is forced into X/Y mode and the
            // reference option is disabled.
            if (m_Project.NumPopulations() <= 1 || m_Population.NumAdditionalVars() == 0)
            {
                radioXY.Checked = true;
                radioXYBasedOnPopulation.Enabled = false;
            }
            else
            {
                // The window is redisplayed on every activation, so the combos are refilled
                // from empty.
                cboXYBasedOnPopulation.Items.Clear();
                cboXYBasedOnPopulationVar.Items.Clear();
                // The combo lists every other population in project order with this one left out.
                // For example, with populations 0, 1, 2 and m_Index 1, the items are populations 0
                // and 2, so combo position 1 means project index 2.
                for(int i=0; i<m_Project.NumPopulations(); i++)
                    if(i!=m_Index) cboXYBasedOnPopulation.Items.Add(m_Project.GetPopulation(i).Name());
                for (int i = 0; i < m_Population.NumAdditionalVars(); i++)
                {
                    cboXYBasedOnPopulationVar.Items.Add(m_Population.GetAdditionalVarName(i));
                }
                // Both combos start on their first item, so the handlers always have a valid
                // selection even when no reference is stored.
                cboXYBasedOnPopulation.SelectedIndex = 0;
                cboXYBasedOnPopulationVar.SelectedIndex = 0;
                int xybasedonpop = m_Population.GetXYBasedOnPopulation();
                int xybasedonvar = m_Population.GetXYBasedOnPopulationVarIndex();
                radioXYBasedOnPopulation.Enabled = true;
                // A stored reference is applied only when both its population index and its
                // variable index are in range. Otherwise the window falls back to X/Y mode, which
                // covers the -1, -1 pair written by radioXY_CheckedChanged.
                if (xybasedonpop >= 0 && xybasedonpop < m_Project.NumPopulations() &&
                    xybasedonvar >= 0 && xybasedonvar < m_Population.NumAdditionalVars())
                {
                    // Reverses the skip mapping. With m_Index 1, project index 0 stays at combo
                    // position 0, and project index 2 becomes combo position 1.
                    if (xybasedonpop < m_Index) cboXYBasedOnPopulation.SelectedIndex = xybasedonpop;
                    else cboXYBasedOnPopulation.SelectedIndex = xybasedonpop - 1;
                    cboXYBasedOnPopulationVar.SelectedIndex = xybasedonvar;
                    radioXYBasedOnPopulation.Checked = true;
                }
                else radioXY.Checked = true;
            }
            m_Loading = false;
        }

        /// <summary>
        /// Requires the form to be an MDI child of frmMain. The parent is told which index closed.
        /// </summary>
        private void frmPopulation_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ((frmMain)MdiParent).SetPopulationClosed(m_Index);
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Offers a save dialog named after the population and writes it as XML.
        /// </summary>
        private void btnExport_Click(object sender, System.EventArgs e)
        {
            //export current population to a different xml file (picking from a save dialog)
            SaveFileDialog dlgExport = new SaveFileDialog();
            dlgExport.DefaultExt = ".xml";
            dlgExport.Filter = "XML Files (*.xml)|*.xml";
            dlgExport.InitialDirectory = Application.StartupPath;
            dlgExport.FileName = m_Population.Name();
            // The export runs only when the dialog returns OK with a nonempty name. The string
            // returned by ToXML is shown to the user as a message.
            if (dlgExport.ShowDialog(this) == DialogResult.OK && dlgExport.FileName.Length > 0) MessageBox.Show(this, m_Population.ToXML(dlgExport.FileName));
            // The dialog is disposed whether or not the export ran.
            dlgExport.Dispose();
        }

        /// <summary>
        /// The designer also wires this handler to Activated, so the parent's active population is
        /// updated on every activation as well as on focus entry.
        /// </summary>
        private void frmPopulation_Enter(object sender, System.EventArgs e)
        {
            ((frmMain)MdiParent).SetActivePopulation(m_Index);
        }

        #region Overrides
        private void txtName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Empty or whitespace-only text cancels validation, which keeps focus in the name box
            // until a real name is typed.
            e.Cancel = (txtName.Text.Length == 0 || txtName.Text.Trim().Length == 0);
        }

        private void txtName_Validated(object sender, System.EventArgs e)
        {
            // The name is stored trimmed, and the title and parent show the name as the population
            // returns it.
            m_Population.SetName(txtName.Text.Trim());
            Text = m_Population.Name();
            ((frmMain)MdiParent).SetPopulationName(m_Index, m_Population.Name());
        }

        private void txtMaxWidth_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void txtMaxWidth_Validated(object sender, System.EventArgs e)
        {
            // Only a whole number is a valid width. Other text is refused with a message, and the
            // stored width is shown again.
            int bound;
            // Any whole number is passed on as it is, including zero or negative values; no range
            // is checked here.
            if (int.TryParse(txtMaxWidth.Text, out bound))
                m_Population.SetBoundsX(bound);
            else
            {
                MessageBox.Show(this, "Please enter a whole number.");
                txtMaxWidth.Text = m_Population.GetBoundsX().ToString();
            }
        }

        private void txtHeight_Validated(object sender, System.EventArgs e)
        {
            // Only a whole number is a valid height. Other text is refused with a message, and the
            // stored height is shown again.
            int bound;
            // Any whole number is passed on as it is, including zero or negative values; no range
            // is checked here.
            if (int.TryParse(txtHeight.Text, out bound))
                m_Population.SetBoundsY(bound);
            else
            {
                MessageBox.Show(this, "Please enter a whole number.");
                txtHeight.Text = m_Population.GetBoundsY().ToString();
            }
        }

        private void txtHeight_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void radioXY_CheckedChanged(object sender, System.EventArgs e)
        {
            // Writes only when radioXY has just become checked and no load is in progress. It
            // stores -1 for both indices, which DisplayPopulation's range check reads as X/Y mode.
            if (!(!radioXY.Checked || m_Loading)) m_Population.SetXYBasedOnPopulation(-1, -1);
        }

        /// <summary>
        /// Runs both when this button is checked and when it is unchecked. The engine is updated
        /// only on a user check, while the reference controls are always enabled to match the
        /// checked state, during loading as well.
        /// </summary>
        private void radioXYBasedOnPopulation_CheckedChanged(object sender, System.EventArgs e)
        {            
            if (radioXYBasedOnPopulation.Checked && !m_Loading)
            {
                int popIndex = cboXYBasedOnPopulation.SelectedIndex;
                // Converts the combo position back to a project index by stepping over this
                // population. For example, with m_Index 1, position 1 becomes project index 2.
                if (popIndex >= m_Index) popIndex++;
                m_Population.SetXYBasedOnPopulation(popIndex, cboXYBasedOnPopulationVar.SelectedIndex);
                // The engine has moved the individuals, so X and Y are shown again.
                DisplayPopulation();
            }
            varXY1.Enabled = radioXYBasedOnPopulation.Checked;
            varXY2.Enabled = radioXYBasedOnPopulation.Checked;
            cboXYBasedOnPopulation.Enabled = radioXYBasedOnPopulation.Checked;
            cboXYBasedOnPopulationVar.Enabled = radioXYBasedOnPopulation.Checked;
        }

        private void cboXYBasedOnPopulation_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // While X/Y mode is selected, changing the reference population changes only the
            // combo, not the engine.
            if (radioXYBasedOnPopulation.Checked && !m_Loading)
            {
                int popIndex = cboXYBasedOnPopulation.SelectedIndex;
                if (popIndex >= m_Index) popIndex++;
                m_Population.SetXYBasedOnPopulation(popIndex, cboXYBasedOnPopulationVar.SelectedIndex);
                // The engine has moved the individuals, so X and Y are shown again.
                DisplayPopulation();
            }
        }

        private void groupBox1_Enter(object sender, System.EventArgs e)
        {

        }

        private void cboXYBasedOnPopulationVar_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Same conversion and write as for the population combo, with the newly chosen
            // variable index.
            if (radioXYBasedOnPopulation.Checked && !m_Loading)
            {
                int popIndex = cboXYBasedOnPopulation.SelectedIndex;
                if (popIndex >= m_Index) popIndex++;
                m_Population.SetXYBasedOnPopulation(popIndex, cboXYBasedOnPopulationVar.SelectedIndex);
                // The engine has moved the individuals, so X and Y are shown again.
                DisplayPopulation();
            }
        }
	    #endregion

        /// <summary>
        /// Refills every control from the engine on each activation, so changes made elsewhere,
        /// such as a simulation run, appear when the window comes forward.
        /// </summary>
        private void frmPopulation_Activated(object sender, System.EventArgs e)
        {
            DisplayPopulation();
        }

        private void frmPopulation_Load(object sender, System.EventArgs e)
        {

        }

        private void btnAddVar_Click(object sender, System.EventArgs e)
        {
            frmAddPopulationAddlVar dlgAddVar = new frmAddPopulationAddlVar();
            // With seeding off, every individual gets the dialog's single default value. With
            // seeding on, the dialog fills matching value and probability arrays for the
            // population to draw from.
            if (dlgAddVar.ShowDialog() == DialogResult.OK)
            {
                if (!dlgAddVar.GetSeedDefaultValues()) m_Population.AddAdditionalVar(dlgAddVar.GetVarName(), dlgAddVar.GetDataType(), dlgAddVar.GetDefaultValue());
                else
                {
                    object[] seedVals = null;
                    double[] probs = null;
                    dlgAddVar.GetSeedValues(ref seedVals, ref probs);
                    m_Population.AddAdditionalVar(dlgAddVar.GetVarName(), dlgAddVar.GetDataType(), seedVals, probs);
                }
                // Redisplaying adds a grid column for the new variable and refreshes the
                // reference-variable combo.
                DisplayPopulation();
            }
            dlgAddVar.Dispose();
        }

        private void fgIndividuals_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Only edits to the name column need the old value, since the other columns find their
            // individual through the name cell.
            if (e.Col == 0) m_TempIndividualName = fgIndividuals[e.Row, 0];
        }
    
        private void fgIndividuals_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
        {
            // Names must be nonempty and must not contain commas. X and Y must convert to Int32,
            // so text such as "1.5" or an empty cell makes Convert throw and the edit is
            // cancelled.
            if (e.Col == 0) e.Cancel = (fgIndividuals.Editor.Text == null || fgIndividuals.Editor.Text.Equals(string.Empty) || fgIndividuals.Editor.Text.IndexOf(",") >= 0);
            else if (e.Col == 1 || e.Col == 2) //XY
            {
                try
                {
                    int val = Convert.ToInt32(fgIndividuals.Editor.Text);
                }
                catch
                {
                    e.Cancel = true;
                }
            }
            else //additional vars
            {
                // Additional variable k lives in column k + 3, so column 4 is variable 1.
                int addlVarIndex = e.Col-3;
                switch (m_Population.GetAdditionalVarType(addlVarIndex))
                {
                    case DataTypesEnum.BOOLEAN:
                        // Empty text is accepted. Otherwise only text starting with T or F, or
                        // exactly "0" or "1", passes. For example, "true" and "f" pass, while
                        // "yes" shows the message and is rejected.
                        if (fgIndividuals.Editor.Text.Length > 0 &&
                            !(fgIndividuals.Editor.Text.StartsWith("f") || fgIndividuals.Editor.Text.StartsWith("F") 
                            || fgIndividuals.Editor.Text.StartsWith("t") || fgIndividuals.Editor.Text.StartsWith("T") 
                            || fgIndividuals.Editor.Text.Equals("0") || fgIndividuals.Editor.Text.Equals("1")))
                        {
                            MessageBox.Show(this, "Acceptable True/False values are words beginning with 'T' or 'F' or '0' or '1'.");
                            e.Cancel = true;
                        }
                        break;
                    case DataTypesEnum.INTEGER:
                        // Empty text is accepted here, while non-integer text makes
                        // Convert.ToInt32 throw and cancels the edit without a message.
                        if (fgIndividuals.Editor.Text.Length > 0)
                        {
                            try
                            {
                                int val = Convert.ToInt32(fgIndividuals.Editor.Text);
                            }
                            catch
                            {
                                e.Cancel = true;
                            }
                        }
                        break;
                    case DataTypesEnum.DECIMAL:
                        if (fgIndividuals.Editor.Text.Length > 0)
                        {
                            try
                            {
                                double val = Convert.ToDouble(fgIndividuals.Editor.Text);
                            }
                            catch
                            {
                                e.Cancel = true;
                            }
                        }
                        break;
                    case DataTypesEnum.TEXT:
                        // Text values may be empty but may not contain a comma.
                        if (fgIndividuals.Editor.Text.IndexOf(",") >= 0)
                        {
                            MessageBox.Show(this, "Variables cannot contain commas.");
                            e.Cancel = true;
                        }
                        break;
                    // A variable of any other type cannot be edited in the grid.
                    default: e.Cancel = true; break;
                }
            }
            
        }

        private void fgIndividuals_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Looks up the individual by the name captured in BeforeEdit, because the cell now
            // holds the new name.
            if (e.Col == 0) m_Population.GetIndividual(m_TempIndividualName).SetName(fgIndividuals[e.Row,0].ToString());
            else
            {
                // For the other columns, the name currently in column 0 identifies the individual.
                BioLib.Individual individual = m_Population.GetIndividual(fgIndividuals[e.Row, 0]);
                // X and Y are stored as integers. The cell text already passed the Int32 check in
                // ValidateEdit.
                if (e.Col == 1) individual.SetX(Convert.ToInt32(fgIndividuals[e.Row, e.Col]));
                else if (e.Col == 2) individual.SetY(Convert.ToInt32(fgIndividuals[e.Row, e.Col]));
                else individual.SetAddlVar(e.Col - 3, fgIndividuals[e.Row, e.Col]);
            }
        }

        private void btnVarDynamic_Click(object sender, EventArgs e)
        {
            // Opens the dynamic variable dialog for the additional variable under the grid's
            // current column. Math.Max sends 0 when the cursor is on Name, X or Y; for example,
            // column 1 gives 0 and column 4 gives 1.
            frmDynamicVar dlgVar = new frmDynamicVar(m_Project, m_Population, Math.Max(0, fgIndividuals.Col-3));
            // The dialog's result is not used here, and the dialog is disposed either way.
            if (dlgVar.ShowDialog() == DialogResult.OK)
            {
            }
            dlgVar.Dispose();
        }
	}
}
