using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Spatial
{
	/// <summary>
	/// Shows one layer drawn alone over the whole plot, on white, at its own time step settings.
	/// </summary>
	public class frmPlotLayerPreview : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox picPreview;
		private System.Windows.Forms.Button btnClose;
		private Bitmap m_Picture;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>The layer is drawn once, here; the preview does not follow later changes to it.</summary>
		public frmPlotLayerPreview(SpatialEngine.PlotLayer layer)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Text = "Preview of " + layer.GetName();
			// The client size leaves out the border, so the whole picture shows.
			int width = picPreview.ClientSize.Width, height = picPreview.ClientSize.Height;
			m_Picture = new Bitmap(width, height);
			Graphics g = Graphics.FromImage(m_Picture);
			g.Clear(Color.White);
			// The view (0, 0, 1, 1) is the whole plot; time step -1 keeps the layer's own setting.
			layer.Draw(g, SpatialEngine.BlendMethods.BlendMethodsEnum.Normal, width, height, new RectangleF(0, 0, 1, 1), -1);
			g.Dispose();
			picPreview.Image = m_Picture;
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
				picPreview.Image = null;
				m_Picture.Dispose();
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
			this.picPreview = new System.Windows.Forms.PictureBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// picPreview
			// 
			this.picPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.picPreview.Location = new System.Drawing.Point(8, 8);
			this.picPreview.Name = "picPreview";
			// The size of the region editor's surface, so pies and regions look as placed there.
			this.picPreview.Size = new System.Drawing.Size(648, 336);
			this.picPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picPreview.TabIndex = 0;
			this.picPreview.TabStop = false;
			// 
			// btnClose
			// 
			this.btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnClose.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnClose.Location = new System.Drawing.Point(600, 352);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(56, 24);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			// 
			// frmPlotLayerPreview
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(664, 384);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																	this.btnClose,
																	this.picPreview});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPlotLayerPreview";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Preview";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
