using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SpatialEngine;
using Xunit;

namespace Spatial.Tests
{
	/// <summary>
	/// The plot window (J16) and the animation window (J17), opened from the main window as its
	/// Visualization tab does. Modal dialogs are never shown: a layer's dialog is built by the
	/// window, driven to OK, and the window's code that takes its result is then called.
	/// </summary>
	public class PlotWindowTests
	{
		/// <summary>
		/// A main window holding a project with one green 8 x 4 picture landscape and one
		/// population of three individuals that has simulated three time steps.
		/// </summary>
		private static frmMain NewMain(out SpatialProject prj)
		{
			string dir = TestUtil.NewTempDir();
			string png = Path.Combine(dir, "green.png");
			using (Bitmap bmp = new Bitmap(8, 4))
			{
				using (Graphics g = Graphics.FromImage(bmp)) g.Clear(Color.Green);
				bmp.Save(png, ImageFormat.Png);
			}
			LandscapePicture land = new LandscapePicture();
			Assert.True(land.AddSubscape(png));
			prj = new SpatialProject("p", dir, "");
			prj.AddLandscape(land);
			SPopulation pop = new SPopulation(prj, "pop", new int[] { 1, 4, 7 }, new int[] { 1, 2, 3 }, 8, 4);
			for (int t = 0; t < 3; t++) pop.AddHistoryStep();
			prj.AddPopulation(pop);

			// ShowNewOpenDialog would open frmIntro modally: set the project it would build, then
			// load it as it does.
			frmMain main = new frmMain();
			typeof(frmMain).GetField("m_Project", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, prj);
			TestUtil.Call(main, "LoadProject");
			return main;
		}

		/// <summary>A new layer of the type from the plot window, edited by the dialog it picks.</summary>
		private static PlotLayer NewLayer(frmPlot frm, PlotTypes.PlotTypesEnum type, out Form dialog)
		{
			PlotLayer layer = (PlotLayer)TestUtil.Call(frm, "NewLayer", TestUtil.Field<SpatialProject>(frm, "m_ProjectRef"), type, frm.Font);
			dialog = (Form)TestUtil.Call(frm, "GetLayerForm", TestUtil.Field<SpatialProject>(frm, "m_ProjectRef"), layer);
			return layer;
		}

		[Fact]
		public void J16_PlotAddedInMain_GetsLayers_IsRenamed_LosesALayer_AndIsViewed()
		{
			SpatialProject prj;
			frmMain main = NewMain(out prj);
			TestUtil.Click(main, "btnPlotsAdd_Click");
			frmPlot frm = (frmPlot)TestUtil.Field<ArrayList>(main, "m_PlotForms")[0];
			Plot plot = frm.GetPlot();
			Assert.Same(prj.GetPlot(0), plot);
			Assert.Same(main, frm.MdiParent);
			C1FlexGrid grid = TestUtil.Field<C1FlexGrid>(frm, "fgPlot");

			// Add: a density layer through its dialog's OK, then a landscape layer and a second density layer.
			Form dialog;
			PlotLayer density = NewLayer(frm, PlotTypes.PlotTypesEnum.ePlotTypePopulationStaticDensity, out dialog);
			TestUtil.Field<TextBox>(dialog, "txtName").Text = " Density ";
			TestUtil.Click(dialog, "cmdOK_Click");
			Assert.Equal(DialogResult.OK, dialog.DialogResult);
			TestUtil.Call(frm, "AddLayer", density);
			TestUtil.Call(frm, "AddLayer", NewLayer(frm, PlotTypes.PlotTypesEnum.ePlotTypeLandscape, out dialog));
			TestUtil.Call(frm, "AddLayer", NewLayer(frm, PlotTypes.PlotTypesEnum.ePlotTypePopulationStaticDensity, out dialog));
			Assert.Equal(3, plot.NumLayers());
			Assert.Same(density, plot.GetLayer(0));
			Assert.Equal(new object[] { "Density", "New Landscape Layer", "New Population Static Density Layer" }, new object[] { grid[0, 0], grid[1, 0], grid[2, 0] });

			// Rename: a blank name is refused; a valid one goes to the plot, the caption and the main window's list.
			TextBox txtName = TestUtil.Field<TextBox>(frm, "txtName");
			txtName.Text = "   ";
			CancelEventArgs validating = new CancelEventArgs();
			TestUtil.Call(frm, "txtName_Validating", txtName, validating);
			Assert.True(validating.Cancel);
			txtName.Text = " Range ";
			validating = new CancelEventArgs();
			TestUtil.Call(frm, "txtName_Validating", txtName, validating);
			Assert.False(validating.Cancel);
			TestUtil.Call(frm, "txtName_Validated", txtName, EventArgs.Empty);
			Assert.Equal("Range", plot.Name());
			Assert.Equal("Range", frm.Text);
			Assert.Equal("Range", TestUtil.Field<C1FlexGrid>(main, "fgPlots")[0, 0]);

			// Dragging the landscape row to the top moves its layer to the bottom of the plot.
			TestUtil.Call(frm, "fgPlot_AfterDragRow", grid, new DragRowColEventArgs(1, 0));
			Assert.Equal("New Landscape Layer", plot.GetLayer(0).GetName());

			// Delete (what btnDel does after "Yes"): the layer and its row at the same index go.
			TestUtil.Call(frm, "DeleteLayer", 1);
			Assert.Equal(2, plot.NumLayers());
			Assert.Equal(2, grid.Rows.Count);
			Assert.Equal("New Landscape Layer", plot.GetLayer(0).GetName());
			Assert.Equal("New Population Static Density Layer", plot.GetLayer(1).GetName());

			// View opens frmPlotView on this plot, which draws it with alpha blending, as animation frames are.
			TestUtil.Click(frm, "btnView_Click");
			frmPlotView view = null;
			foreach (Form f in Application.OpenForms)
				if (f is frmPlotView) view = (frmPlotView)f;
			Assert.NotNull(view);
			Assert.Same(plot, TestUtil.Field<Plot>(view, "m_Plot"));
			Bitmap bmp = (Bitmap)TestUtil.Field<PictureBox>(view, "picView").Image;
			using (Bitmap expected = plot.GetPicture(SystemColors.Window, BlendMethods.BlendMethodsEnum.eBlendMethodAlpha, bmp.Width, bmp.Height))
				foreach (Point p in new Point[] { new Point(1, 1), new Point(bmp.Width / 2, bmp.Height / 2), new Point(bmp.Width - 2, bmp.Height - 2) })
					Assert.Equal(expected.GetPixel(p.X, p.Y), bmp.GetPixel(p.X, p.Y));
			Assert.NotEqual(SystemColors.Window.ToArgb(), bmp.GetPixel(bmp.Width / 2, bmp.Height / 2).ToArgb());
			view.Close();
			main.Dispose();
		}

		/// <summary>The plot of a new plot window, with a landscape layer, opened with View.</summary>
		private static frmPlotView ViewPlot(frmMain main)
		{
			TestUtil.Click(main, "btnPlotsAdd_Click");
			frmPlot frm = (frmPlot)TestUtil.Field<ArrayList>(main, "m_PlotForms")[0];
			Form d;
			TestUtil.Call(frm, "AddLayer", NewLayer(frm, PlotTypes.PlotTypesEnum.ePlotTypeLandscape, out d));
			TestUtil.Click(frm, "btnView_Click");
			foreach (Form f in Application.OpenForms)
				if (f is frmPlotView) return (frmPlotView)f;
			return null;
		}

		private static void Tool(frmPlotView view, string button)
		{
			TestUtil.Call(view, "toolBar1_ButtonClick", view, new ToolBarButtonClickEventArgs(TestUtil.Field<ToolBarButton>(view, button)));
		}

		private static void Mouse(frmPlotView view, string handler, MouseButtons button, int x, int y)
		{
			TestUtil.Call(view, handler, view, new MouseEventArgs(button, 1, x, y, 0));
		}

		[Fact]
		public void PlotView_MagnifierShowsThePlotAtTwiceTheViewsScale_AndFreesEachPictureItReplaces()
		{
			SpatialProject prj;
			frmMain main = NewMain(out prj);
			frmPlotView view = ViewPlot(main);
			PictureBox picView = TestUtil.Field<PictureBox>(view, "picView");
			PictureBox picZoomRect = TestUtil.Field<PictureBox>(view, "picZoomRect");
			Tool(view, "tlbZoomRect");
			Mouse(view, "picView_MouseDown", MouseButtons.Left, picView.Width / 2, picView.Height / 2);

			Assert.Equal(2.0f * picView.Width / picZoomRect.Width, TestUtil.Field<float>(view, "m_ZoomRectFactorX"), 4);
			Assert.Equal(2.0f * picView.Height / picZoomRect.Height, TestUtil.Field<float>(view, "m_ZoomRectFactorY"), 4);

			// Each move shows a new picture and frees the one it replaces.
			Image shown = picZoomRect.Image;
			Mouse(view, "picView_MouseMove", MouseButtons.Left, picView.Width / 2 + 5, picView.Height / 2);
			Assert.NotSame(shown, picZoomRect.Image);
			TestUtil.AssertDisposed(shown);
			Mouse(view, "picView_MouseUp", MouseButtons.Left, picView.Width / 2, picView.Height / 2);
			view.Close();
			main.Dispose();
		}

		[Fact]
		public void PlotWindow_MakesEachLayerTypeWithItsOwnDialog()
		{
			SpatialProject prj;
			frmMain main = NewMain(out prj);
			frmPlot frm = new frmPlot("New Plot", prj);
			object[,] cases =
			{
				{ PlotTypes.PlotTypesEnum.ePlotTypeLandscape, typeof(PlotLayerLandscape), typeof(frmPlotLayerLandscape) },
				{ PlotTypes.PlotTypesEnum.ePlotTypePopulationStaticLocations, typeof(PlotLayerPopulationStaticLocations), typeof(frmPlotLayerPopulationStaticLocations) },
				{ PlotTypes.PlotTypesEnum.ePlotTypePopulationHistoryLocations, typeof(PlotLayerPopulationHistoryLocations), typeof(frmPlotLayerPopulationHistoryLocations) },
				{ PlotTypes.PlotTypesEnum.ePlotTypePopulationStaticDensity, typeof(PlotLayerPopulationStaticDensity), typeof(frmPlotLayerPopulationStaticDensity) },
				{ PlotTypes.PlotTypesEnum.ePlotTypePopulationHistoryPieGraph, typeof(PlotLayerPopulationHistoryPieGraph), typeof(frmPlotLayerPopulationHistoryPieGraph) },
			};
			for (int i = 0; i < cases.GetLength(0); i++)
			{
				Form dialog;
				PlotLayer layer = NewLayer(frm, (PlotTypes.PlotTypesEnum)cases[i, 0], out dialog);
				Assert.IsType((Type)cases[i, 1], layer);
				Assert.IsType((Type)cases[i, 2], dialog);
				dialog.Dispose();
			}
			Assert.Null(TestUtil.Call(frm, "NewLayer", prj, PlotTypes.PlotTypesEnum.ERROR, frm.Font));

			// History layers start spanning every simulated step of population 0 (steps 0 to 2).
			Form d;
			PlotLayerPopulationHistoryLocations history = (PlotLayerPopulationHistoryLocations)NewLayer(frm, PlotTypes.PlotTypesEnum.ePlotTypePopulationHistoryLocations, out d);
			Assert.Equal(new int[] { 0, 2 }, new int[] { history.GetTimeStepStart(), history.GetTimeStepEnd() });
			PlotLayerPopulationHistoryPieGraph pie = (PlotLayerPopulationHistoryPieGraph)NewLayer(frm, PlotTypes.PlotTypesEnum.ePlotTypePopulationHistoryPieGraph, out d);
			Assert.Equal(new int[] { 0, 2 }, new int[] { pie.GetTimeStepStart(), pie.GetTimeStepEnd() });
			frm.Dispose();
			main.Dispose();
		}

		[Fact]
		public void ClosedPlotWindow_FreesItsSlot_AndShowReopensThePlotWithItsLayers()
		{
			SpatialProject prj;
			frmMain main = NewMain(out prj);
			// Shown (its first activation would open the New/Open dialog) so that its children are real windows.
			typeof(frmMain).GetField("m_Startup", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, false);
			main.Show();
			TestUtil.Click(main, "btnPlotsAdd_Click");
			TestUtil.Click(main, "btnPlotsAdd_Click");
			ArrayList forms = TestUtil.Field<ArrayList>(main, "m_PlotForms");
			frmPlot second = (frmPlot)forms[1];
			Form d;
			TestUtil.Call(second, "AddLayer", NewLayer(second, PlotTypes.PlotTypesEnum.ePlotTypeLandscape, out d));

			// Entering the window selects its row in the main window.
			C1FlexGrid plots = TestUtil.Field<C1FlexGrid>(main, "fgPlots");
			plots.Row = 0;
			TestUtil.Call(second, "frmPlot_Enter", second, EventArgs.Empty);
			Assert.Equal(1, plots.Row);

			second.Close();
			Assert.Null(forms[1]);
			Assert.NotNull(forms[0]);

			plots.Row = 1;
			TestUtil.Click(main, "btnPlotsOpen_Click");
			frmPlot reopened = (frmPlot)forms[1];
			Assert.NotSame(second, reopened);
			Assert.Same(prj.GetPlot(1), reopened.GetPlot());
			C1FlexGrid grid = TestUtil.Field<C1FlexGrid>(reopened, "fgPlot");
			Assert.Equal(1, grid.Rows.Count);
			Assert.Equal("New Landscape Layer", grid[0, 0]);
			main.Dispose();
		}

		[Fact]
		public void AnimationStopBox_FollowsHistoryLayersToo()
		{
			SpatialProject prj;
			frmMain main = NewMain(out prj);
			TestUtil.Click(main, "btnAnimAdd_Click");
			frmAnimation frm = (frmAnimation)TestUtil.Field<ArrayList>(main, "m_AnimationForms")[0];
			frm.GetAnimation().AddLayer(new PlotLayerPopulationHistoryLocations("h", 0, 0, 2, prj, Color.Black));
			TestUtil.Call(frm, "SetMaxTimeStepText");
			Assert.Equal("2", TestUtil.Field<TextBox>(frm, "txtTimeStepStop").Text);
			main.Dispose();
		}

		[Fact]
		public void J17_AnimationWindow_AddsHidesAndReordersLayers_AndRendersAnAvi()
		{
			SpatialProject prj;
			frmMain main = NewMain(out prj);
			TestUtil.Click(main, "btnAnimAdd_Click");
			frmAnimation frm = (frmAnimation)TestUtil.Field<ArrayList>(main, "m_AnimationForms")[0];
			Animation anim = frm.GetAnimation();
			Assert.Same(prj.GetAnimation(0), anim);
			C1FlexGrid grid = TestUtil.Field<C1FlexGrid>(frm, "fgAnim");

			// btnAdd's path after its layer dialog returned OK: the layer joins the animation and
			// gets a drawn row, and the stop box follows the population's last simulated step.
			PlotLayerPopulationStaticDensity density = new PlotLayerPopulationStaticDensity("New Population Static Density Layer", 0, -1, prj, Color.FromKnownColor(KnownColor.Window), Color.Red, false, 10, 10, false);
			frmPlotLayerPopulationStaticDensity dialog = new frmPlotLayerPopulationStaticDensity(prj, density);
			TestUtil.Field<TextBox>(dialog, "txtName").Text = "Density";
			TestUtil.Click(dialog, "cmdOK_Click");
			Assert.Equal(DialogResult.OK, dialog.DialogResult);
			foreach (PlotLayer layer in new PlotLayer[] { density, new PlotLayerLandscape(prj, 0, 0) })
			{
				anim.AddLayer(layer);
				grid.Rows.Add();
				grid[grid.Rows.Count - 1, 2] = anim.GetLayer(anim.NumLayers() - 1).GetName();
				grid[grid.Rows.Count - 1, 1] = true;
				TestUtil.Call(frm, "SetMaxTimeStepText");
			}
			Assert.Equal("2", TestUtil.Field<TextBox>(frm, "txtTimeStepStop").Text);

			// Unticking the landscape's drawn box hides it; dragging its row to the top moves it with its flag.
			grid[1, 1] = false;
			TestUtil.Call(frm, "fgAnim_AfterEdit", grid, new RowColEventArgs(1, 1));
			Assert.False(anim.GetLayerDrawn(1));
			TestUtil.Call(frm, "fgAnim_AfterDragRow", grid, new DragRowColEventArgs(1, 0));
			Assert.Equal("New Landscape Layer", anim.GetLayer(0).GetName());
			Assert.False(anim.GetLayerDrawn(0));
			Assert.True(anim.GetLayerDrawn(1));

			// Play refuses a stop step below the start step; a valid range goes on to its Save dialog.
			TextBox start = TestUtil.Field<TextBox>(frm, "txtTimeStepStart"), stop = TestUtil.Field<TextBox>(frm, "txtTimeStepStop");
			start.Text = "2";
			stop.Text = "1";
			Assert.Equal("Please check the time step to begin and end the animation.", TestUtil.Answering(() => TestUtil.Click(frm, "btnPlay_Click")));
			start.Text = "0";
			stop.Text = "2";
			Assert.Null(TestUtil.Answering(() => TestUtil.Click(frm, "btnPlay_Click"), "Cancel"));

			// Build, as btnPlay does after its Save dialog, with the form's values.
			TestUtil.Field<TextBox>(frm, "txtWidth").Text = "16";
			TestUtil.Field<TextBox>(frm, "txtHeight").Text = "8";
			string file = Path.Combine(TestUtil.NewTempDir(), "anim.avi");
			ProgressBar bar = TestUtil.Field<ProgressBar>(frm, "progressBar1");
			anim.CreateAnimation(file, bar,
				Convert.ToInt32(TestUtil.Field<TextBox>(frm, "txtTimeStepStart").Text), Convert.ToInt32(TestUtil.Field<TextBox>(frm, "txtTimeStepStop").Text), 1,
				Color.FromKnownColor(KnownColor.Window), BlendMethods.BlendMethodsEnum.eBlendMethodAlpha,
				Convert.ToInt32(TestUtil.Field<TextBox>(frm, "txtWidth").Text), Convert.ToInt32(TestUtil.Field<TextBox>(frm, "txtHeight").Text),
				Convert.ToInt32(TestUtil.Field<TextBox>(frm, "txtFPS").Text), TestUtil.Field<ComboBox>(frm, "cboCompression").Text);
			Assert.Equal(3, bar.Value);
			byte[] f = File.ReadAllBytes(file);
			Assert.Equal("RIFF", Encoding.ASCII.GetString(f, 0, 4));
			Assert.Equal("AVI ", Encoding.ASCII.GetString(f, 8, 4));
			int avih = Encoding.ASCII.GetString(f).IndexOf("avih") + 8;
			Assert.Equal(new int[] { 3, 16, 8 }, new int[] { BitConverter.ToInt32(f, avih + 16), BitConverter.ToInt32(f, avih + 32), BitConverter.ToInt32(f, avih + 36) });
			main.Dispose();
		}
	}
}
