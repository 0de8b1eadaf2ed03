/*
 * Tests for the plot layer dialogs and the dialogs they open, all working on one shared project
 * built in the constructor. Most tests build a layer with known settings, open its dialog on it,
 * change controls, run OK and then read the layer back. The layer is only written when OK
 * succeeds, so several tests also check that a refused OK or a preview leaves it unchanged.
 * MakeCriterion and Criteria produce criteria text and lists in the form the layers store them.
 * TestUtil.AnsweringModals answers the modal dialogs and message boxes that handlers open along
 * the way.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BioLib;
using C1.Win.C1FlexGrid;
using SpatialEngine;
using Xunit;

namespace Spatial.Tests
{
	/// <summary>
	/// The plot layer dialogs. Where a handler would open a modal dialog, the dialog's class is
	/// driven directly, then the code that takes its result.
	/// </summary>
	public class PlotFormTests
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so every test gets its own folder and its
		/// own project.
		/// </summary>
		private readonly string m_Dir = TestUtil.NewTempDir();
		private readonly SpatialProject m_Prj;
		private readonly SPopulation m_A;

		/// <summary>
		/// Landscapes: 0 "one" (1 subscape), 1 "two" (2 subscapes). Populations: 0 "a" (one
		/// individual at 5, 5 with Age 3), 1 "b" (one individual, at 2, 3 after time step 0 and now
		/// at 8, 8); bounds 10 x 10.
		/// </summary>
		public PlotFormTests()
		{
			m_Prj = new SpatialProject("t", m_Dir, "");
			// Landscape n gets n copies of the same 2 x 2 grid: "one" has one subscape and "two"
			// has two.
			for (int n = 1; n <= 2; n++)
			{
				LandscapeData l = new LandscapeData();
				for (int s = 0; s < n; s++)
					Assert.True(l.AddSubscape(TestUtil.WriteAsciiGrid(m_Dir, n + "_" + s + ".asc", new float[,] { { 0, 1 }, { 1, 0 } })));
				l.SetName(n == 1 ? "one" : "two");
				m_Prj.AddLandscape(l);
			}
			m_A = new SPopulation(m_Prj, "a", new int[] { 5 }, new int[] { 5 }, 10, 10);
			m_A.AddAdditionalVar("Age", DataTypes.DataTypesEnum.INTEGER, "3");
			SPopulation b = new SPopulation(m_Prj, "b", new int[] { 2 }, new int[] { 3 }, 10, 10);
			// The history step records b at (2, 3) as time step 0 before b moves to (8, 8). Only b
			// has history, which the tests below depend on.
			b.AddHistoryStep();
			b.GetIndividual(0).SetX(8);
			b.GetIndividual(0).SetY(8);
			m_Prj.AddPopulation(m_A);
			m_Prj.AddPopulation(b);
		}

		private static T F<T>(object form, string name)
		{
			return TestUtil.Field<T>(form, name);
		}

		/// <summary>What frmCriteria's OK gives for a criterion edited from the text passed in.</summary>
		private string MakeCriterion(string text, string op, string value)
		{
			// The dialog splits text into variable, operator and value. Only the operator and
			// value are replaced here, so the variable is kept: MakeCriterion("Age >= 2", "<",
			// "7") returns "Age < 7".
			frmCriteria crit = new frmCriteria(m_A, text);
			F<ComboBox>(crit, "cboOperator").Text = op;
			F<TextBox>(crit, "txtValue").Text = value;
			TestUtil.Click(crit, "cmdOK_Click");
			Assert.Equal(DialogResult.OK, crit.DialogResult);
			return crit.GetCriteria();
		}

		private IndividualCriteriaList Criteria(params string[] texts)
		{
			IndividualCriteriaList list = new IndividualCriteriaList();
			// BuildCriteria must return -1 for the texts the tests use; any other result fails the
			// test.
			Assert.Equal(-1, list.BuildCriteria(m_A, texts));
			return list;
		}

		[Fact]
		public void AddLayerDialog_OffersOnlyTheTypesThatHaveData()
		{
			// An empty project has nothing to plot, so the population types and OK are all
			// disabled.
			frmAddPlotLayer empty = new frmAddPlotLayer(new SpatialProject("e", m_Dir, ""));
			Assert.False(F<RadioButton>(empty, "radioPopulationStaticDensity").Enabled);
			Assert.False(F<Button>(empty, "cmdOK").Enabled);
			SpatialProject noHistory = new SpatialProject("h", m_Dir, "");
			noHistory.AddPopulation(new SPopulation(noHistory, "p", new int[] { 1 }, new int[] { 1 }, 5, 5));
			frmAddPlotLayer pops = new frmAddPlotLayer(noHistory);
			Assert.True(F<RadioButton>(pops, "radioPopulationStaticDensity").Enabled);
			// The history pie graph needs a population with history; "p" has none.
			Assert.False(F<RadioButton>(pops, "radioPopulationHistoryPieGraph").Enabled);
			// No landscapes: the disabled Landscape button is not the choice.
			Assert.NotEqual(PlotTypes.PlotTypesEnum.ePlotTypeLandscape, pops.GetPlotLayerType());
			// m_Prj's population b has a history step, so the pie graph type is offered there.
			Assert.True(F<RadioButton>(new frmAddPlotLayer(m_Prj), "radioPopulationHistoryPieGraph").Enabled);
		}

		[Fact]
		public void LandscapeDialog_OffersTheChosenLandscapesSubscapes_AndOKWritesThem()
		{
			PlotLayerLandscape layer = new PlotLayerLandscape(m_Prj, 0, 0);
			frmPlotLayerLandscape form = new frmPlotLayerLandscape(m_Prj, layer);
			ComboBox subscapes = F<ComboBox>(form, "cboSubscape");
			// The layer starts on landscape 0, whose one subscape is the only entry.
			Assert.Single(subscapes.Items);
			// Picking landscape 1 refills the subscape list with that landscape's two subscapes.
			F<ComboBox>(form, "cboLandscape").SelectedIndex = 1;
			Assert.Equal(2, subscapes.Items.Count);
			subscapes.SelectedIndex = 1;
			F<TextBox>(form, "txtName").Text = " Land ";
			TestUtil.Click(form, "cmdOK_Click");

			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.Equal("Land", layer.GetName());
			Assert.Equal(1, layer.GetLandscapeIndex());
			Assert.Equal(1, layer.GetSubscapeIndex());
		}

		[Fact]
		public void StaticLocationsDialog_OKWritesTheLayer_WhichThePreviewDrawsAtItsTimeStep()
		{
			PlotLayerPopulationStaticLocations layer = new PlotLayerPopulationStaticLocations("s", 0, -1, m_Prj, Color.Black, 2);
			frmPlotLayerPopulationStaticLocations form = new frmPlotLayerPopulationStaticLocations(m_Prj, layer);
			RadioButton radioTimeStep = F<RadioButton>(form, "radioTimeStep");
			// The time-step choice depends on the selected population and becomes available once b
			// is selected.
			Assert.False(radioTimeStep.Enabled);	// "a" has no history
			F<ComboBox>(form, "cboPopulation").SelectedIndex = 1;
			radioTimeStep.Checked = true;
			F<TextBox>(form, "txtTimeStep").Text = "0";
			F<Button>(form, "btnColor").BackColor = Color.Red;
			F<TextBox>(form, "txtSize").Text = "6";
			F<TextBox>(form, "txtName").Text = "Dots";
			TestUtil.Click(form, "cmdOK_Click");

			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.Equal("Dots", layer.GetName());
			Assert.Equal(1, layer.GetPopulationIndex());
			Assert.Equal(0, layer.GetTimeStep());
			Assert.Equal(Color.Red.ToArgb(), layer.GetColor().ToArgb());
			Assert.Equal(6, layer.GetSize());

			// The preview draws b at time step 0, (2, 3) in a 10 x 10 area, so the point 2/10
			// across and 3/10 down is red. b's current spot at (8, 8) stays white.
			using (frmPlotLayerPreview preview = new frmPlotLayerPreview(layer))
			{
				Bitmap picture = (Bitmap)F<PictureBox>(preview, "picPreview").Image;
				Assert.Equal(Color.Red.ToArgb(), picture.GetPixel(picture.Width * 2 / 10, picture.Height * 3 / 10).ToArgb());
				Assert.Equal(Color.White.ToArgb(), picture.GetPixel(picture.Width * 8 / 10, picture.Height * 8 / 10).ToArgb());
			}
		}

		[Fact]
		public void HistoryLocationsDialog_OKWritesTheLayer()
		{
			PlotLayerPopulationHistoryLocations layer = new PlotLayerPopulationHistoryLocations("h", 0, 0, 0, m_Prj, Color.Black);
			frmPlotLayerPopulationHistoryLocations form = new frmPlotLayerPopulationHistoryLocations(m_Prj, layer);
			F<ComboBox>(form, "cboPopulation").SelectedIndex = 1;
			F<TextBox>(form, "txtTimeStepStart").Text = "2";
			F<TextBox>(form, "txtTimeStepEnd").Text = "5";
			F<Button>(form, "btnColor").BackColor = Color.Blue;
			F<TextBox>(form, "txtName").Text = "Tracks";
			TestUtil.Click(form, "cmdOK_Click");

			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.Equal("Tracks", layer.GetName());
			Assert.Equal(1, layer.GetPopulationIndex());
			Assert.Equal(2, layer.GetTimeStepStart());
			Assert.Equal(5, layer.GetTimeStepEnd());
			Assert.Equal(Color.Blue.ToArgb(), layer.GetColor().ToArgb());
		}

		[Fact]
		public void CriteriaDialog_SplitsTheGivenCriterion_AndMakesOneBuildCriteriaAccepts()
		{
			frmCriteria crit = new frmCriteria(m_A, "Age >= 2");
			// The variable list is Name, X and Y followed by the population's additional
			// variables, here Age.
			Assert.Equal(new object[] { "Name", "X", "Y", "Age" }, new System.Collections.ArrayList(F<ComboBox>(crit, "cboVariable").Items).ToArray());
			Assert.Equal("Age", F<ComboBox>(crit, "cboVariable").Text);
			Assert.Equal("2", F<TextBox>(crit, "txtValue").Text);

			string made = MakeCriterion("Age >= 2", "<", "7");
			Assert.Equal("Age < 7", made);
			IndividualCriteriaList list = Criteria(made);
			// Individual 0 of "a" has Age 3, which is below 7, so the criterion made by the dialog
			// matches it.
			Assert.True(list.IndividualMatches(0, m_A.GetIndividual(0)));
		}

		[Fact]
		public void PopulationPicker_OKReturnsTheChosenPopulation()
		{
			// The second argument selects list entry 1 on opening; OK returns whatever is selected
			// when it runs.
			frmPopulationPicker picker = new frmPopulationPicker(m_Prj, 1);
			ListBox list = F<ListBox>(picker, "lstPopulations");
			Assert.Equal(1, list.SelectedIndex);
			list.SelectedIndex = 0;
			TestUtil.Click(picker, "cmdOK_Click");
			Assert.Equal(DialogResult.OK, picker.DialogResult);
			Assert.Equal(0, picker.GetPopIndex());
		}

		/// <summary>Criteria "X &lt; 5" red and "X >= 5" green; one rectangle "R1" at the centre.</summary>
		private PlotLayerPopulationHistoryPieGraph NewPieLayer()
		{
			// One region, "R1", whose shape values come from this row of the array.
			PlotLayerPopulationHistoryPieGraph layer = new PlotLayerPopulationHistoryPieGraph("pie", 0, m_Prj, 0, 0, 10,
				new double[,] { { 0.5, 0.5, 0.1, 0.1, 0, 0.5, 0.5 } }, new string[] { "R1" },
				TitlePositions.TitlePositionsEnum.None, null, Color.Black, PlotLabelTypes.PlotLabelTypesEnum.None, null, Color.Black);
			// X < 5 and X >= 5 split every individual between the two colours, red first.
			layer.SetColorCriteria(new Color[] { Color.Red, Color.Green }, Criteria("X < 5", "X >= 5"));
			return layer;
		}

		[Fact]
		public void RegionEditor_OKCopiesTheRegionsBackToThePieGraphDialog()
		{
			frmPlotLayerPopulationHistoryPieGraph pie = new frmPlotLayerPopulationHistoryPieGraph(m_Prj, NewPieLayer());
			C1FlexGrid regions = F<C1FlexGrid>(pie, "fgRegions");
			// The editor works on its own copy of the pie dialog's region grid, which gets the
			// edits only when OK runs.
			frmRegionEditor editor = new frmRegionEditor(m_Prj, regions);
			TestUtil.Click(editor, "btnColorAdd_Click");
			C1FlexGrid edited = F<C1FlexGrid>(editor, "fgRegions");
			// Add appended row 2, after the fixed row 0 and R1 in row 1.
			edited[2, 0] = "R2";
			edited[2, 1] = "Ellipse";
			Assert.Equal(2, regions.Rows.Count);	// nothing copied before OK
			TestUtil.Click(editor, "cmdOK_Click");

			Assert.Equal(DialogResult.OK, editor.DialogResult);
			Assert.Equal(3, regions.Rows.Count);
			Assert.Equal("R1", regions[1, 0]);
			// R1's values are copied back unchanged, and the added row keeps the numbers the
			// editor gave it.
			Assert.Equal(324, Convert.ToInt32(regions[1, 2]));
			Assert.Equal("R2", regions[2, 0]);
			Assert.Equal("Ellipse", regions[2, 1]);
			Assert.Equal(20, Convert.ToInt32(regions[2, 4]));
		}

		[Fact]
		public void PieGraphAndRegionEditorPreviews_ReleaseThePicturesTheyReplace()
		{
			frmPlotLayerPopulationHistoryPieGraph pie = new frmPlotLayerPopulationHistoryPieGraph(m_Prj, NewPieLayer());
			PictureBox piePicture = F<PictureBox>(pie, "picNodePreview");
			Image old = piePicture.Image;
			// Redrawing must dispose the previous preview image, not just replace it.
			TestUtil.Click(pie, "cboSize_SelectedIndexChanged");
			Assert.NotSame(old, piePicture.Image);
			TestUtil.AssertDisposed(old);

			frmRegionEditor editor = new frmRegionEditor(m_Prj, F<C1FlexGrid>(pie, "fgRegions"));
			PictureBox regionPicture = F<PictureBox>(editor, "picNodePreview");
			old = regionPicture.Image;
			TestUtil.Click(editor, "cboBG_SelectedIndexChanged");
			TestUtil.AssertDisposed(old);
			old = regionPicture.Image;
			// After the only region is deleted, the redraw leaves no image but still disposes the
			// last one.
			TestUtil.Click(editor, "btnColorDel_Click");	// the only region
			TestUtil.Click(editor, "cboBG_SelectedIndexChanged");
			Assert.Null(regionPicture.Image);
			TestUtil.AssertDisposed(old);
		}

		[Fact]
		public void PieGraphDialog_OKStoresItsCriteriaAndColours()
		{
			PlotLayerPopulationHistoryPieGraph layer = NewPieLayer();
			frmPlotLayerPopulationHistoryPieGraph form = new frmPlotLayerPopulationHistoryPieGraph(m_Prj, layer);
			C1FlexGrid grid = F<C1FlexGrid>(form, "vsColor");
			// As vsColor_CellButtonClick does with the colour and criteria dialogs' results.
			grid.Styles["1"].BackColor = Color.Blue;
			// Row 0 holds "X < 5"; it becomes "X < 3", while row 1's criterion is left as it was.
			grid[0, 1] = MakeCriterion(grid[0, 1].ToString(), "<", "3");
			TestUtil.Click(form, "cmdOK_Click");

			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.Equal("X < 3", layer.GetColorCriteria().GetCriteriaString(m_A, 0));
			Assert.Equal("X >= 5", layer.GetColorCriteria().GetCriteriaString(m_A, 1));
			Assert.Equal(Color.Red.ToArgb(), layer.GetColorCriteriaColor(0).ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), layer.GetColorCriteriaColor(1).ToArgb());
		}

		[Fact]
		public void PieGraphDialog_TakesASingleCriterion()
		{
			PlotLayerPopulationHistoryPieGraph layer = NewPieLayer();
			frmPlotLayerPopulationHistoryPieGraph form = new frmPlotLayerPopulationHistoryPieGraph(m_Prj, layer);
			// Removing row 1 leaves one criterion, which OK must still accept as a list of one.
			F<C1FlexGrid>(form, "vsColor").RemoveItem(1);
			TestUtil.Click(form, "cmdOK_Click");

			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.Equal(1, layer.GetColorCriteria().GetNumCriteria());
		}

		[Fact]
		public void PieGraphDialog_PreviewLeavesTheLayerAsItIs()
		{
			PlotLayerPopulationHistoryPieGraph layer = NewPieLayer();
			frmPlotLayerPopulationHistoryPieGraph form = new frmPlotLayerPopulationHistoryPieGraph(m_Prj, layer);
			F<C1FlexGrid>(form, "fgRegions")[1, 0] = "North";
			// The preview works from the dialog's values, but the renamed region must not reach
			// the layer.
			TestUtil.AnsweringModals(() => TestUtil.Click(form, "btnPreview_Click"));
			Assert.Equal("R1", layer.GetRegionNames()[0]);
		}

		[Fact]
		public void PieGraphDialog_PreviewAndOK_RefuseATimeStepThatIsNoNumber()
		{
			PlotLayerPopulationHistoryPieGraph layer = NewPieLayer();
			frmPlotLayerPopulationHistoryPieGraph form = new frmPlotLayerPopulationHistoryPieGraph(m_Prj, layer);
			F<TextBox>(form, "txtName").Text = "Renamed";
			F<TextBox>(form, "txtTimeStepEnd").Text = "";
			// The empty end step is refused by both Preview and OK, so the layer keeps its name
			// "pie" even though txtName was changed.
			TestUtil.AnsweringModals(() => TestUtil.Click(form, "btnPreview_Click"));
			TestUtil.AnsweringModals(() => TestUtil.Click(form, "cmdOK_Click"));
			Assert.NotEqual(DialogResult.OK, form.DialogResult);
			Assert.Equal("pie", layer.GetName());
		}

		[Fact]
		public void PieGraphDialog_AfterARowIsDeleted_AnAddedRowLeavesTheOthersColours()
		{
			frmPlotLayerPopulationHistoryPieGraph form = new frmPlotLayerPopulationHistoryPieGraph(m_Prj, NewPieLayer());
			C1FlexGrid grid = F<C1FlexGrid>(form, "vsColor");
			grid.Row = 0;
			// Deleting row 0 (red) leaves the green row at index 0.
			TestUtil.Click(form, "btnColorDel_Click");
			TestUtil.AnsweringModals<frmCriteria>(() => TestUtil.Click(form, "btnColorAdd_Click"), crit =>
			{
				F<TextBox>(crit, "txtValue").Text = "3";
				TestUtil.Click(crit, "cmdOK_Click");
			});

			// The added row goes after the green one, which keeps its colour; the new row is red.
			Assert.Equal(2, grid.Rows.Count);
			Assert.Equal(Color.Green.ToArgb(), grid.GetCellStyle(0, 0).BackColor.ToArgb());
			Assert.Equal(Color.Red.ToArgb(), grid.GetCellStyle(1, 0).BackColor.ToArgb());
		}

		/// <summary>A density layer with green and red gradient ends, radius 10 and 10 individuals.</summary>
		private PlotLayerPopulationStaticDensity NewDensityLayer()
		{
			return new PlotLayerPopulationStaticDensity("d", 0, -1, m_Prj, Color.Green, Color.Red, false, 10, 10, false);
		}

		[Fact]
		public void DensityDialog_GridGivesButtonsBesideTheCount_AndOKStoresCriteriaAndColours()
		{
			PlotLayerPopulationStaticDensity layer = NewDensityLayer();
			// Red, a count of 3 and "X < 5" fill criterion row 1. Row 0 is the grid's fixed row
			// and column 0 holds the colour.
			layer.SetColorCriteria(new Color[] { Color.Red }, new int[] { 3 }, Criteria("X < 5"));
			frmPlotLayerPopulationStaticDensity form = new frmPlotLayerPopulationStaticDensity(m_Prj, layer);
			C1FlexGrid grid = F<C1FlexGrid>(form, "vsColor");
			// BeforeEdit is hooked: the criteria column gets a "..." button, the count column none.
			// The designer disables the criteria group, which would refuse every edit.
			F<GroupBox>(form, "groupBox4").Enabled = true;
			// Column 2, the criterion, gets a "..." button; column 1, the count, gets an empty
			// combo list and so plain text editing.
			Assert.True(grid.StartEditing(1, 2));
			Assert.Equal("...", grid.ComboList);
			Assert.True(grid.FinishEditing());
			Assert.True(grid.StartEditing(1, 1));
			Assert.Equal("", grid.ComboList);
			Assert.True(grid.FinishEditing());

			// Style "1" colours criterion row 1, which becomes the layer's colour 0.
			grid.Styles["1"].BackColor = Color.Yellow;
			grid[1, 1] = "7";
			grid[1, 2] = MakeCriterion(grid[1, 2].ToString(), ">=", "2");
			// OK stores btnDefaultColor as the gradient's maximum colour and btnMinGradient as its
			// minimum.
			F<Button>(form, "btnDefaultColor").BackColor = Color.Blue;
			F<Button>(form, "btnMinGradient").BackColor = Color.White;
			TestUtil.Click(form, "cmdOK_Click");

			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.Equal("X >= 2", layer.GetColorCriteria().GetCriteriaString(m_A, 0));
			Assert.Equal(Color.Yellow.ToArgb(), layer.GetColorCriteriaColor(0).ToArgb());
			Assert.Equal(7, layer.GetColorCriteriaNumIndividuals(0));
			Assert.Equal(Color.Blue.ToArgb(), layer.GetGradientMaxColor().ToArgb());
			Assert.Equal(Color.White.ToArgb(), layer.GetGradientMinColor().ToArgb());
		}

		[Fact]
		public void DensityDialog_CriteriaButtonEditsTheRowsCriterion()
		{
			PlotLayerPopulationStaticDensity layer = NewDensityLayer();
			layer.SetColorCriteria(new Color[] { Color.Red }, new int[] { 3 }, Criteria("X < 5"));
			frmPlotLayerPopulationStaticDensity form = new frmPlotLayerPopulationStaticDensity(m_Prj, layer);
			C1FlexGrid grid = F<C1FlexGrid>(form, "vsColor");
			string seeded = null;
			// The button on row 1, column 2 opens frmCriteria on that row's text, so "X < 5"
			// arrives split into "X" and "5".
			TestUtil.AnsweringModals<frmCriteria>(() => TestUtil.Call(form, "vsColor_CellButtonClick", grid, new RowColEventArgs(1, 2)), crit =>
			{
				seeded = F<ComboBox>(crit, "cboVariable").Text + " " + F<TextBox>(crit, "txtValue").Text;
				F<ComboBox>(crit, "cboVariable").Text = "X";
				F<ComboBox>(crit, "cboOperator").Text = ">=";
				F<TextBox>(crit, "txtValue").Text = "2";
				TestUtil.Click(crit, "cmdOK_Click");
			});

			Assert.Equal("X 5", seeded);
			// Only the criterion cell changes; the row's count of 3 is kept and stored on OK.
			Assert.Equal("3", grid[1, 1]);
			Assert.Equal("X >= 2", grid[1, 2]);
			TestUtil.Click(form, "cmdOK_Click");
			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.Equal(3, layer.GetColorCriteriaNumIndividuals(0));
			Assert.Equal("X >= 2", layer.GetColorCriteria().GetCriteriaString(m_A, 0));
		}

		[Fact]
		public void DensityDialog_AddedCriterionTakesTheCountTypedInItsCell()
		{
			PlotLayerPopulationStaticDensity layer = NewDensityLayer();
			frmPlotLayerPopulationStaticDensity form = new frmPlotLayerPopulationStaticDensity(m_Prj, layer);
			C1FlexGrid grid = F<C1FlexGrid>(form, "vsColor");
			F<GroupBox>(form, "groupBox4").Enabled = true;
			TestUtil.AnsweringModals<frmCriteria>(() => TestUtil.Click(form, "btnColorAdd_Click"), crit =>
			{
				F<ComboBox>(crit, "cboVariable").Text = "X";
				F<TextBox>(crit, "txtValue").Text = "5";
				TestUtil.Click(crit, "cmdOK_Click");
			});
			Assert.Equal(2, grid.Rows.Count);
			// A new row starts with a count of "0".
			Assert.Equal("0", grid[1, 1]);

			Assert.True(grid.StartEditing(1, 1));
			grid.Editor.Text = "x";
			// FinishEditing refuses text that is not a whole number and accepts "4", which OK then
			// stores as the count.
			Assert.False(grid.FinishEditing());
			grid.Editor.Text = "4";
			Assert.True(grid.FinishEditing());
			TestUtil.Click(form, "cmdOK_Click");
			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.Equal(4, layer.GetColorCriteriaNumIndividuals(0));
		}

		[Fact]
		public void DensityDialog_AfterAMiddleRowIsDeleted_AddAndColourKeepToTheirOwnRows()
		{
			PlotLayerPopulationStaticDensity layer = NewDensityLayer();
			// Rows 1 to 3 hold red "X < 2", green "X < 5" and blue "X >= 5".
			layer.SetColorCriteria(new Color[] { Color.Red, Color.Green, Color.Blue }, new int[] { 1, 2, 3 }, Criteria("X < 2", "X < 5", "X >= 5"));
			frmPlotLayerPopulationStaticDensity form = new frmPlotLayerPopulationStaticDensity(m_Prj, layer);
			C1FlexGrid grid = F<C1FlexGrid>(form, "vsColor");
			F<GroupBox>(form, "groupBox4").Enabled = true;
			// This deletes green "X < 5"; blue "X >= 5" moves up to row 2.
			grid.Row = 2;
			TestUtil.Click(form, "btnColorDel_Click");
			TestUtil.AnsweringModals<frmCriteria>(() => TestUtil.Click(form, "btnColorAdd_Click"), crit =>
			{
				F<ComboBox>(crit, "cboVariable").Text = "Y";
				F<TextBox>(crit, "txtValue").Text = "5";
				TestUtil.Click(crit, "cmdOK_Click");
			});
			// The colour dialog's OK without a pick gives black.
			TestUtil.Answering(() => TestUtil.Call(form, "vsColor_CellButtonClick", grid, new RowColEventArgs(2, 0)), "OK");
			TestUtil.Click(form, "cmdOK_Click");

			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.Equal(new int[] { Color.Red.ToArgb(), Color.Black.ToArgb(), Color.Red.ToArgb() },
				new int[] { layer.GetColorCriteriaColor(0).ToArgb(), layer.GetColorCriteriaColor(1).ToArgb(), layer.GetColorCriteriaColor(2).ToArgb() });
		}

		[Fact]
		public void DensityDialog_TextInTheRadiusOrIndividualsBox_IsReportedAndNothingSaved()
		{
			PlotLayerPopulationStaticDensity layer = NewDensityLayer();
			frmPlotLayerPopulationStaticDensity form = new frmPlotLayerPopulationStaticDensity(m_Prj, layer);
			F<TextBox>(form, "txtName").Text = "Dense";
			int reported = 0;
			foreach (string[] boxes in new string[][] { new string[] { "ten", "5" }, new string[] { "4", "five" } })
			{
				F<TextBox>(form, "txtRadius").Text = boxes[0];
				F<TextBox>(form, "txtNumIndividuals").Text = boxes[1];
				// Each of the two attempts must raise exactly one message box, which is closed
				// here, so reported ends at 2.
				TestUtil.AnsweringModals<Form>(() => TestUtil.Click(form, "cmdOK_Click"), box => { reported++; box.Close(); });
			}

			Assert.Equal(2, reported);
			Assert.NotEqual(DialogResult.OK, form.DialogResult);
			// Neither refused OK wrote anything: name and radius keep the values from
			// NewDensityLayer.
			Assert.Equal("d", layer.GetName());
			Assert.Equal(10, layer.GetRadius());
		}
	}
}
