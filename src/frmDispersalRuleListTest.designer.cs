#pragma warning disable 1591

namespace Spatial
{
	partial class frmDispersalRuleListTest
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.fgRules = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.cboBG = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lblProbMax = new System.Windows.Forms.Label();
			this.lblMin = new System.Windows.Forms.Label();
			this.btnColorMax = new System.Windows.Forms.Button();
			this.btnColorMin = new System.Windows.Forms.Button();
			this.lblProbMin = new System.Windows.Forms.Label();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fgRules)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.SystemColors.Window;
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Location = new System.Drawing.Point(168, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(568, 430);
			this.pictureBox1.TabIndex = 5;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
			this.pictureBox1.Layout += new System.Windows.Forms.LayoutEventHandler(this.pictureBox1_Layout);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.btnColorMin);
			this.panel2.Controls.Add(this.btnColorMax);
			this.panel2.Controls.Add(this.lblProbMin);
			this.panel2.Controls.Add(this.lblMin);
			this.panel2.Controls.Add(this.lblProbMax);
			this.panel2.Controls.Add(this.label2);
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this.fgRules);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(168, 430);
			this.panel2.TabIndex = 4;
			// 
			// fgRules
			// 
			this.fgRules.AllowSorting = ((C1.Win.C1FlexGrid.AllowSortingEnum)(C1.Win.C1FlexGrid.AllowSortingEnum.None));
			this.fgRules.BackColor = System.Drawing.SystemColors.Window;
			this.fgRules.ColumnInfo = "2,0,0,0,0,90,Columns:0{Width:42;Name:\"Index\";Caption:\"Test\";DataType:System.Boolea" +
    "n;TextAlign:LeftCenter;TextAlignFixed:LeftCenter;ImageAlign:CenterCenter;}\t1{Capt" +
    "ion:\"Rule Name\";DataType:System.String;TextAlign:LeftCenter;TextAlignFixed:Left" +
    "Center;}\t";
			this.fgRules.ExtendLastCol = true;
			this.fgRules.ForeColor = System.Drawing.SystemColors.WindowText;
			this.fgRules.Location = new System.Drawing.Point(8, 32);
			this.fgRules.Name = "fgRules";
			this.fgRules.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.fgRules.Size = new System.Drawing.Size(152, 216);
			this.fgRules.TabIndex = 48;
			this.fgRules.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgRules_BeforeEdit);
			this.fgRules.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgRules_AfterEdit);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnOK);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.cboBG);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panel1.Location = new System.Drawing.Point(0, 430);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(736, 40);
			this.panel1.TabIndex = 3;
			this.panel1.Layout += new System.Windows.Forms.LayoutEventHandler(this.panel1_Layout);
			// 
			// btnOK
			// 
			this.btnOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnOK.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnOK.Location = new System.Drawing.Point(616, 8);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(56, 24);
			this.btnOK.TabIndex = 57;
			this.btnOK.Text = "OK";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label3.Location = new System.Drawing.Point(56, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(105, 17);
			this.label3.TabIndex = 56;
			this.label3.Text = "Preview background";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cboBG
			// 
			this.cboBG.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboBG.Items.AddRange(new object[] {
            "None"});
			this.cboBG.Location = new System.Drawing.Point(168, 8);
			this.cboBG.Name = "cboBG";
			this.cboBG.Size = new System.Drawing.Size(168, 21);
			this.cboBG.TabIndex = 55;
			this.cboBG.SelectedIndexChanged += new System.EventHandler(this.cboBG_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(121, 17);
			this.label1.TabIndex = 57;
			this.label1.Text = "Choose rules to test:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label2.Location = new System.Drawing.Point(8, 264);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(137, 17);
			this.label2.TabIndex = 58;
			this.label2.Text = "Most likely destination:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblProbMax
			// 
			this.lblProbMax.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblProbMax.Location = new System.Drawing.Point(40, 288);
			this.lblProbMax.Name = "lblProbMax";
			this.lblProbMax.Size = new System.Drawing.Size(112, 24);
			this.lblProbMax.TabIndex = 60;
			this.lblProbMax.Text = "Prob = ";
			this.lblProbMax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMin
			// 
			this.lblMin.AutoSize = true;
			this.lblMin.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMin.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblMin.Location = new System.Drawing.Point(8, 320);
			this.lblMin.Name = "lblMin";
			this.lblMin.Size = new System.Drawing.Size(140, 17);
			this.lblMin.TabIndex = 61;
			this.lblMin.Text = "Least likely destination:";
			this.lblMin.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// btnColorMax
			// 
			this.btnColorMax.BackColor = System.Drawing.Color.Red;
			this.btnColorMax.Location = new System.Drawing.Point(8, 288);
			this.btnColorMax.Name = "btnColorMax";
			this.btnColorMax.Size = new System.Drawing.Size(24, 24);
			this.btnColorMax.TabIndex = 64;
			this.btnColorMax.Click += new System.EventHandler(this.btnColorMax_Click);
			// 
			// btnColorMin
			// 
			this.btnColorMin.BackColor = System.Drawing.Color.Yellow;
			this.btnColorMin.Location = new System.Drawing.Point(8, 344);
			this.btnColorMin.Name = "btnColorMin";
			this.btnColorMin.Size = new System.Drawing.Size(24, 24);
			this.btnColorMin.TabIndex = 65;
			this.btnColorMin.Click += new System.EventHandler(this.btnColorMin_Click);
			// 
			// lblProbMin
			// 
			this.lblProbMin.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblProbMin.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblProbMin.Location = new System.Drawing.Point(40, 344);
			this.lblProbMin.Name = "lblProbMin";
			this.lblProbMin.Size = new System.Drawing.Size(112, 24);
			this.lblProbMin.TabIndex = 63;
			this.lblProbMin.Text = "Prob = ";
			this.lblProbMin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmDispersalRuleListTest
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(736, 470);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MinimizeBox = false;
			this.Name = "frmDispersalRuleListTest";
			this.Text = "Test Rules";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmDispersalRuleListTest_Closing);
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fgRules)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}

#pragma warning restore 1591
