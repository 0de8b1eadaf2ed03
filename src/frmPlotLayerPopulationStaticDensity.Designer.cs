using System;
using System.ComponentModel;

namespace Spatial
{
    public partial class frmPlotLayerPopulationStaticDensity : System.Windows.Forms.Form
    {
        // Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components is object)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.Container components = null;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.Resources.ResourceManager(typeof(frmPlotLayerPopulationStaticDensity));
            label1 = new System.Windows.Forms.Label();
            btnCancel = new System.Windows.Forms.Button();
            cmdOK = new System.Windows.Forms.Button();
            cmdOK.Click += new EventHandler(cmdOK_Click);
            txtName = new System.Windows.Forms.TextBox();
            txtName.Validating += new System.ComponentModel.CancelEventHandler(txtName_Validating);
            groupBox1 = new System.Windows.Forms.GroupBox();
            lnkPopulation = new System.Windows.Forms.LinkLabel();
            lnkPopulation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lnkPopulation_LinkClicked);
            groupBox4 = new System.Windows.Forms.GroupBox();
            vsColor = new C1.Win.C1FlexGrid.C1FlexGrid();
            vsColor.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(vsColor_ValidateEdit);
            vsColor.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(vsColor_BeforeEdit);
            vsColor.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(vsColor_CellButtonClick);
            btnColorDel = new System.Windows.Forms.Button();
            btnColorDel.Click += new EventHandler(btnColorDel_Click);
            btnColorAdd = new System.Windows.Forms.Button();
            btnColorAdd.Click += new EventHandler(btnColorAdd_Click);
            groupBox5 = new System.Windows.Forms.GroupBox();
            btnMinGradient = new System.Windows.Forms.Button();
            btnMinGradient.Click += new EventHandler(btnMinGradient_Click);
            chkMinGradient = new System.Windows.Forms.CheckBox();
            txtNumIndividuals = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            btnDefaultColor = new System.Windows.Forms.Button();
            btnDefaultColor.Click += new EventHandler(btnDefaultColor_Click);
            label2 = new System.Windows.Forms.Label();
            btnPreview = new System.Windows.Forms.Button();
            btnPreview.Click += new EventHandler(btnPreview_Click);
            radioColorCriteria = new System.Windows.Forms.RadioButton();
            radioDefault = new System.Windows.Forms.RadioButton();
            grp = new System.Windows.Forms.GroupBox();
            chkHistory = new System.Windows.Forms.CheckBox();
            txtRadius = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)vsColor).BeginInit();
            groupBox5.SuspendLayout();
            grp.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            label1.Location = new System.Drawing.Point(8, 8);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(37, 17);
            label1.TabIndex = 35;
            label1.Text = "Name:";
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, (byte)0);
            btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            btnCancel.Location = new System.Drawing.Point(416, 376);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(56, 24);
            btnCancel.TabIndex = 38;
            btnCancel.Text = "Cancel";
            // 
            // cmdOK
            // 
            cmdOK.Cursor = System.Windows.Forms.Cursors.Hand;
            cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, (byte)0);
            cmdOK.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            cmdOK.Location = new System.Drawing.Point(480, 376);
            cmdOK.Name = "cmdOK";
            cmdOK.Size = new System.Drawing.Size(56, 24);
            cmdOK.TabIndex = 37;
            cmdOK.Text = "OK";
            // 
            // txtName
            // 
            txtName.Location = new System.Drawing.Point(64, 8);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(480, 21);
            txtName.TabIndex = 36;
            txtName.Text = "New Layer";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(lnkPopulation);
            groupBox1.Location = new System.Drawing.Point(8, 40);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(536, 40);
            groupBox1.TabIndex = 39;
            groupBox1.TabStop = false;
            groupBox1.Text = "Population:";
            // 
            // lnkPopulation
            // 
            lnkPopulation.AutoSize = true;
            lnkPopulation.Location = new System.Drawing.Point(8, 16);
            lnkPopulation.Name = "lnkPopulation";
            lnkPopulation.Size = new System.Drawing.Size(89, 17);
            lnkPopulation.TabIndex = 1;
            lnkPopulation.TabStop = true;
            lnkPopulation.Text = "Population Name";
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(vsColor);
            groupBox4.Controls.Add(btnColorDel);
            groupBox4.Controls.Add(btnColorAdd);
            groupBox4.Enabled = false;
            groupBox4.Location = new System.Drawing.Point(8, 224);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new System.Drawing.Size(280, 144);
            groupBox4.TabIndex = 42;
            groupBox4.TabStop = false;
            groupBox4.Text = "Variable coloring criteria:";
            // 
            // vsColor
            // 
            vsColor.Location = new System.Drawing.Point(8, 24);
            vsColor.Name = "vsColor";
            vsColor.Size = new System.Drawing.Size(264, 88);
            vsColor.TabIndex = 34;
            // 
            // btnColorDel
            // 
            btnColorDel.Cursor = System.Windows.Forms.Cursors.Hand;
            btnColorDel.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, (byte)0);
            btnColorDel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            btnColorDel.Location = new System.Drawing.Point(192, 112);
            btnColorDel.Name = "btnColorDel";
            btnColorDel.Size = new System.Drawing.Size(40, 24);
            btnColorDel.TabIndex = 33;
            btnColorDel.Text = "Del";
            // 
            // btnColorAdd
            // 
            btnColorAdd.Cursor = System.Windows.Forms.Cursors.Hand;
            btnColorAdd.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, (byte)0);
            btnColorAdd.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            btnColorAdd.Location = new System.Drawing.Point(232, 112);
            btnColorAdd.Name = "btnColorAdd";
            btnColorAdd.Size = new System.Drawing.Size(40, 24);
            btnColorAdd.TabIndex = 32;
            btnColorAdd.Text = "Add";
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(btnMinGradient);
            groupBox5.Controls.Add(chkMinGradient);
            groupBox5.Controls.Add(txtNumIndividuals);
            groupBox5.Controls.Add(label3);
            groupBox5.Controls.Add(btnDefaultColor);
            groupBox5.Controls.Add(label2);
            groupBox5.Location = new System.Drawing.Point(8, 112);
            groupBox5.Name = "groupBox5";
            groupBox5.Size = new System.Drawing.Size(280, 80);
            groupBox5.TabIndex = 43;
            groupBox5.TabStop = false;
            groupBox5.Text = "Density coloring criteria:";
            // 
            // btnMinGradient
            // 
            btnMinGradient.BackColor = System.Drawing.Color.Green;
            btnMinGradient.Location = new System.Drawing.Point(240, 56);
            btnMinGradient.Name = "btnMinGradient";
            btnMinGradient.Size = new System.Drawing.Size(16, 16);
            btnMinGradient.TabIndex = 10;
            // 
            // chkMinGradient
            // 
            chkMinGradient.Location = new System.Drawing.Point(8, 56);
            chkMinGradient.Name = "chkMinGradient";
            chkMinGradient.Size = new System.Drawing.Size(224, 16);
            chkMinGradient.TabIndex = 9;
            chkMinGradient.Text = "Draw minimum color for 0 individuals:";
            // 
            // txtNumIndividuals
            // 
            txtNumIndividuals.Location = new System.Drawing.Point(192, 22);
            txtNumIndividuals.Name = "txtNumIndividuals";
            txtNumIndividuals.Size = new System.Drawing.Size(48, 21);
            txtNumIndividuals.TabIndex = 5;
            txtNumIndividuals.Text = "10";
            txtNumIndividuals.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(96, 24);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(87, 17);
            label3.TabIndex = 4;
            label3.Text = "# of Individuals:";
            // 
            // btnDefaultColor
            // 
            btnDefaultColor.BackColor = System.Drawing.Color.Red;
            btnDefaultColor.Location = new System.Drawing.Point(72, 24);
            btnDefaultColor.Name = "btnDefaultColor";
            btnDefaultColor.Size = new System.Drawing.Size(16, 16);
            btnDefaultColor.TabIndex = 3;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(8, 24);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(58, 17);
            label2.TabIndex = 1;
            label2.Text = "Max Color:";
            // 
            // btnPreview
            // 
            btnPreview.Cursor = System.Windows.Forms.Cursors.Hand;
            btnPreview.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, (byte)0);
            btnPreview.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            btnPreview.Location = new System.Drawing.Point(8, 376);
            btnPreview.Name = "btnPreview";
            btnPreview.Size = new System.Drawing.Size(56, 24);
            btnPreview.TabIndex = 44;
            btnPreview.Text = "Preview";
            // 
            // radioColorCriteria
            // 
            radioColorCriteria.Enabled = false;
            radioColorCriteria.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
            radioColorCriteria.Location = new System.Drawing.Point(8, 200);
            radioColorCriteria.Name = "radioColorCriteria";
            radioColorCriteria.Size = new System.Drawing.Size(272, 16);
            radioColorCriteria.TabIndex = 45;
            radioColorCriteria.Text = "Use variables to determine colors:";
            // 
            // radioDefault
            // 
            radioDefault.Checked = true;
            radioDefault.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
            radioDefault.Location = new System.Drawing.Point(8, 88);
            radioDefault.Name = "radioDefault";
            radioDefault.Size = new System.Drawing.Size(280, 16);
            radioDefault.TabIndex = 46;
            radioDefault.TabStop = true;
            radioDefault.Text = "Use population density to determine colors:";
            // 
            // grp
            // 
            grp.Controls.Add(chkHistory);
            grp.Controls.Add(txtRadius);
            grp.Controls.Add(label4);
            grp.Location = new System.Drawing.Point(304, 88);
            grp.Name = "grp";
            grp.Size = new System.Drawing.Size(240, 280);
            grp.TabIndex = 47;
            grp.TabStop = false;
            grp.Text = "General drawing criteria:";
            // 
            // chkHistory
            // 
            chkHistory.Location = new System.Drawing.Point(8, 224);
            chkHistory.Name = "chkHistory";
            chkHistory.Size = new System.Drawing.Size(224, 32);
            chkHistory.TabIndex = 8;
            chkHistory.Text = "Draw the average population density over time";
            // 
            // txtRadius
            // 
            txtRadius.Location = new System.Drawing.Point(176, 112);
            txtRadius.Name = "txtRadius";
            txtRadius.Size = new System.Drawing.Size(48, 21);
            txtRadius.TabIndex = 7;
            txtRadius.Text = "10";
            txtRadius.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(8, 32);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(224, 80);
            label4.TabIndex = 6;
            label4.Text = "Radius to use for tallying individuals and the resolution of the drawing in pixels.  This value is in the context of the population width and height.  Lower values give a finer, but may not be appropriate for your data.";
            // 
            // frmPlotLayerPopulationStaticDensity
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            ClientSize = new System.Drawing.Size(552, 406);
            Controls.Add(grp);
            Controls.Add(radioDefault);
            Controls.Add(radioColorCriteria);
            Controls.Add(btnPreview);
            Controls.Add(groupBox5);
            Controls.Add(groupBox4);
            Controls.Add(groupBox1);
            Controls.Add(label1);
            Controls.Add(txtName);
            Controls.Add(btnCancel);
            Controls.Add(cmdOK);
            Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            Name = "frmPlotLayerPopulationStaticDensity";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "frmPlotLayerPopulationStaticDensity";
            groupBox1.ResumeLayout(false);
            groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)vsColor).EndInit();
            groupBox5.ResumeLayout(false);
            grp.ResumeLayout(false);
            ResumeLayout(false);
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button cmdOK;
        protected System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.LinkLabel lnkPopulation;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Button btnPreview;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnDefaultColor;
        private System.Windows.Forms.Button btnColorDel;
        private System.Windows.Forms.Button btnColorAdd;
        private System.Windows.Forms.TextBox txtRadius;
        private C1.Win.C1FlexGrid.C1FlexGrid vsColor;
        private System.Windows.Forms.RadioButton radioColorCriteria;
        private System.Windows.Forms.RadioButton radioDefault;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtNumIndividuals;
        private System.Windows.Forms.GroupBox grp;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chkMinGradient;
        private System.Windows.Forms.Button btnMinGradient;
        private System.Windows.Forms.CheckBox chkHistory;
    }
}
