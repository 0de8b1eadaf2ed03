/*
 * Loads a landscape layer's name, landscape index and subscape index into the controls, lets the
 * user change them, and writes them back to the layer only when OK passes its checks. The
 * constructor fills the landscape combo from the project. Setting its selection raises the change
 * handler, which rebuilds the subscape combo, so the stored subscape index can only be restored
 * after that. OK checks the name and the subscape choice, writes all three values, and hides the
 * form with DialogResult OK. Cancel relies on the button's own DialogResult and leaves the layer
 * untouched.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Spatial
{
	/// <summary>
	/// Edits a landscape layer: its name, the landscape and which of that landscape's subscapes is
	/// drawn. The layer is changed only by OK.
	/// </summary>
	public class frmPlotLayerLandscape : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cboLandscape;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cboSubscape;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		/// <summary>
		/// The layer being edited; only cmdOK_Click writes to it.
		/// </summary>
		private SpatialEngine.PlotLayerLandscape m_Layer;
		/// <summary>
		/// Source of the landscape list; item i of cboLandscape is GetLandscape(i).
		/// </summary>
		private SpatialEngine.SpatialProject m_Project;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The landscape combo lists every landscape in project order, so its index is the
		/// landscape index. A stored landscape or subscape that no longer exists falls back to the
		/// first one.
		/// </summary>
		public frmPlotLayerLandscape(SpatialEngine.SpatialProject prj, SpatialEngine.PlotLayerLandscape layer)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_Layer = layer;
			m_Project = prj;

			txtName.Text = m_Layer.GetName();
			this.Text = m_Layer.GetName();
			for (int i = 0; i < m_Project.NumLandscapes(); i++)
				cboLandscape.Items.Add(m_Project.GetLandscape(i).Name());
			// With no landscapes both combos stay empty and no subscape is restored, so OK will
			// refuse with the subscape message.
			if (cboLandscape.Items.Count == 0)
				return;

			// Selecting the landscape fills the subscape combo (SelectedIndexChanged).
			if (m_Layer.GetLandscapeIndex() >= 0 && m_Layer.GetLandscapeIndex() < cboLandscape.Items.Count)
				cboLandscape.SelectedIndex = m_Layer.GetLandscapeIndex();
			else
				cboLandscape.SelectedIndex = 0;
			// This runs after the landscape is selected, so cboSubscape is already filled. An
			// out-of-range stored index leaves the handler's choice of the first subscape; for
			// example, a stored 2 on a landscape with two subscapes (items 0 and 1) stays at 0.
			if (m_Layer.GetSubscapeIndex() >= 0 && m_Layer.GetSubscapeIndex() < cboSubscape.Items.Count)
				cboSubscape.SelectedIndex = m_Layer.GetSubscapeIndex();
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cboLandscape = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.cboSubscape = new System.Windows.Forms.ComboBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(4, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(37, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(60, 8);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(260, 21);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.cboSubscape,
																				this.label3,
																				this.cboLandscape,
																				this.label2});
			this.groupBox1.Location = new System.Drawing.Point(8, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(312, 88);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Landscape to draw:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 17);
			this.label2.TabIndex = 0;
			this.label2.Text = "Landscape:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cboLandscape
			// 
			this.cboLandscape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLandscape.Location = new System.Drawing.Point(112, 24);
			this.cboLandscape.Name = "cboLandscape";
			this.cboLandscape.Size = new System.Drawing.Size(192, 21);
			this.cboLandscape.TabIndex = 1;
			this.cboLandscape.SelectedIndexChanged += new System.EventHandler(this.cboLandscape_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 17);
			this.label3.TabIndex = 2;
			this.label3.Text = "Subscape:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cboSubscape
			// 
			this.cboSubscape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSubscape.Location = new System.Drawing.Point(112, 56);
			this.cboSubscape.Name = "cboSubscape";
			this.cboSubscape.Size = new System.Drawing.Size(192, 21);
			this.cboSubscape.TabIndex = 3;
			// 
			// btnCancel
			// 
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(192, 136);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// cmdOK
			// 
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.cmdOK.Location = new System.Drawing.Point(256, 136);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 3;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// frmPlotLayerLandscape
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(330, 168);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																	this.btnCancel,
																	this.cmdOK,
																	this.groupBox1,
																	this.label1,
																	this.txtName});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPlotLayerLandscape";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Landscape Layer";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// Names of only whitespace are rejected, and the trimmed text is what gets stored.
			if (txtName.Text.Trim().Equals(""))
			{
				MessageBox.Show(this, "You must select a name for this layer.");
				return;
			}
			// SelectedIndex is -1 when the chosen landscape has no subscapes or no landscape
			// exists at all.
			if (cboSubscape.SelectedIndex < 0)
			{
				MessageBox.Show(this, "You must select a landscape that has a subscape.");
				return;
			}

			// The setters run only after both checks pass, so a refused OK leaves the layer as it
			// was.
			m_Layer.SetName(txtName.Text.Trim());
			m_Layer.SetLandscapeIndex(cboLandscape.SelectedIndex);
			m_Layer.SetSubscapeIndex(cboSubscape.SelectedIndex);

			DialogResult = DialogResult.OK;
			// The dialog is hidden rather than closed, so the caller can still read DialogResult
			// from it.
			this.Hide();
		}

		/// <summary>
		/// Lists the subscapes of the chosen landscape, each with the time step from which it is in
		/// force, and selects the first.
		/// </summary>
		private void cboLandscape_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SpatialEngine.Landscape landscape = m_Project.GetLandscape(cboLandscape.SelectedIndex);
			// Clearing first stops the previous landscape's subscapes from staying listed.
			cboSubscape.Items.Clear();
			// Labels are numbered from 1 while the combo index, which OK stores, counts from 0;
			// item 0 reads "Subscape 1 (from time step ...)".
			for (int i = 0; i < landscape.GetNumSubscapes(); i++)
				cboSubscape.Items.Add("Subscape " + (i + 1).ToString() + " (from time step " + landscape.GetSubscapeTransitionPointsAt(i).ToString() + ")");
			// With no subscapes nothing is selected, leaving SelectedIndex at -1, which OK
			// rejects.
			if (cboSubscape.Items.Count > 0)
				cboSubscape.SelectedIndex = 0;
		}
	}
}
