/*
 * A base MDI child form that shows and edits a landscape's name and reports to the frmMain parent
 * under the index set through SetIndex. Focus, rename and close events each pass m_Index to the
 * parent, so SetIndex must be called before the form is shown. The subscape methods are virtual
 * hooks that do nothing here.
 */
using System;
using System.Windows.Forms;
using SpatialEngine;
using System.Drawing;
using System.Xml.XPath;
using System.Xml;
using BioLib;

namespace Spatial
{
	/// <summary>
	/// Summary description for frmLandscape.
	/// </summary>
	public class frmLandscape : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.ImageList imageList1;

		/// <summary>
		/// The key this form passes to the parent in SetActiveLandscape, SetLandscapeName and
		/// SetLandscapeClosed.
		/// </summary>
		protected int m_Index;
		protected Landscape m_Landscape;

		public frmLandscape()
		{
			InitializeComponent();
		}

		public frmLandscape(string fileLocation)
		{
			InitializeComponent();
		}

		public frmLandscape(XPathNavigator Nav, XmlDocument doc, string fileLocation)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			this.components = new System.ComponentModel.Container();
			this.txtName = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(64, 8);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(384, 21);
			this.txtName.TabIndex = 30;
			this.txtName.Text = "New Landscape";
			this.txtName.Validating += new System.ComponentModel.CancelEventHandler(this.txtName_Validating);
			this.txtName.Validated += new System.EventHandler(this.txtName_Validated);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(37, 17);
			this.label1.TabIndex = 29;
			this.label1.Text = "Name:";
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(42, 42);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// frmLandscape
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(456, 150);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.label1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "frmLandscape";
			this.Text = "New Landscape";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmLandscape_Closing);
			this.Enter += new System.EventHandler(this.frmLandscape_Enter);
			this.Activated += new System.EventHandler(this.frmLandscape_Enter);
			this.ResumeLayout(false);

		}
		#endregion

		public Landscape GetLandscape()
		{
			return m_Landscape;
		}

		public int GetIndex()
		{
			return m_Index;
		}

		public void SetIndex(int index)
		{
			m_Index = index;
		}

		/// <summary>
		/// The base form has no subscapes, so it reports failure; derived forms supply the real
		/// behaviour.
		/// </summary>
		protected virtual bool AddSubscape()
		{
			return false;
		}

		protected virtual void DeleteSubscape(int index)
		{
		}

		protected virtual void ShowSubscape(int index)
		{
		}

		/// <summary>
		/// Handles both Enter and Activated, so the parent is told each time this form gains focus;
		/// the cast requires the MDI parent to be a frmMain.
		/// </summary>
		private void frmLandscape_Enter(object sender, System.EventArgs e)
		{
			((frmMain)this.MdiParent).SetActiveLandscape( m_Index );
		}

		private void txtName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Blocks empty or whitespace-only names, e.g. "   " trims to length 0, so focus stays
			// in the box and Validated does not run.
			e.Cancel = ( txtName.Text.Length == 0 || txtName.Text.Trim().Length == 0);
		}

		private void txtName_Validated(object sender, System.EventArgs e)
		{
			// Runs only after validation passes, so the trimmed name is non-empty; the title and
			// the parent then read the name back from the landscape.
			m_Landscape.SetName( txtName.Text.Trim() );
			this.Text = m_Landscape.Name();
			((frmMain)this.MdiParent).SetLandscapeName( m_Index, m_Landscape.Name() );
		}

		private void frmLandscape_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			((frmMain)this.MdiParent).SetLandscapeClosed( m_Index );
		}
	}
}
