/*
 * Tests for the main window and its dialogs. Each test builds the main window with NewMain or
 * MainWith and then places a project in it, either through the intro dialog (TakeIntro) or by
 * setting m_Project directly and calling LoadProject. It then drives private handlers and fields
 * by reflection through TestUtil, F and Set. The ArrayLists m_LandscapeForms and m_PopulationForms
 * hold one slot per grid row. A slot holds that row's open window or null, and the tests check how
 * opening, closing and reloading fill and clear those slots. Helpers that build a dialog always
 * run its OK handler before handing its result to the main window, because that result is only set
 * once OK has run.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BioLib;
using C1.Win.C1FlexGrid;
using SpatialEngine;
using Xunit;

namespace Spatial.Tests
{
	/// <summary>
	/// The main window's jobs J1 to J12 and its dialogs. Modal dialogs are never shown: a dialog
	/// is built, its controls set and its OK handler run, and then the main window's code that
	/// takes its result is called, as the handler that opens it would.
	/// </summary>
	public class MainFormTests
	{
		/// <summary>
		/// Reads a private field of o through TestUtil.Field, so tests can reach designer controls
		/// such as "txtName" by their field names.
		/// </summary>
		private static T F<T>(object o, string name) { return TestUtil.Field<T>(o, name); }

		/// <summary>
		/// Writes a private instance field by name. Reflection finds non-public fields only on o's
		/// runtime type. A misspelled name therefore makes GetField return null, and SetValue then
		/// throws NullReferenceException.
		/// </summary>
		private static void Set(object o, string name, object value)
		{
			o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
		}

		/// <summary>
		/// Writes a PNG of one solid colour into dir and returns its path. Because every pixel has
		/// the same colour, a picture made from it can be sampled anywhere, for example at (16, 16)
		/// of a 32 x 32 rendering.
		/// </summary>
		private static string WritePng(string dir, string name, Color color)
		{
			string path = Path.Combine(dir, name);
			using (Bitmap bmp = new Bitmap(8, 4))
			{
				using (Graphics g = Graphics.FromImage(bmp)) g.Clear(color);
				bmp.Save(path, ImageFormat.Png);
			}
			return path;
		}

		/// <summary>Runs frmIntro's OK and then what ShowNewOpenDialog does with its result.</summary>
		private static void TakeIntro(frmMain main, frmIntro intro)
		{
			// OK must run first: the getters below read what the dialog took from its text boxes,
			// and the assert stops the test if OK refused them.
			TestUtil.Click(intro, "cmdOK_Click");
			Assert.Equal(DialogResult.OK, intro.DialogResult);
			// Tab 0 builds a new project from name, folder and notes; any other tab opens the file
			// named in the dialog.
			if (intro.GetTab() == 0)
				Set(main, "m_Project", new SpatialProject(intro.GetName(), intro.GetFolder(), intro.GetNotes()));
			else
				Set(main, "m_Project", new SpatialProject(intro.GetFileName()));
			// LoadProject reads m_Project, so the field has to be set before the call.
			TestUtil.Call(main, "LoadProject");
		}

		private static frmIntro NewIntro(string name, string folder)
		{
			// Tab 0 is the new-project tab, so only the name and folder boxes matter for OK.
			frmIntro intro = new frmIntro(0);
			F<TextBox>(intro, "txtName").Text = name;
			F<TextBox>(intro, "txtFolder").Text = folder;
			return intro;
		}

		/// <summary>
		/// A shown main window (child windows get a handle, and so their Closing event, only
		/// then); its first activation is marked done so it does not open frmIntro.
		/// </summary>
		private static frmMain NewMain()
		{
			frmMain main = new frmMain();
			// This is cleared before Show: with m_Startup still true, the first activation would
			// open the modal intro dialog and block the test.
			Set(main, "m_Startup", false);
			main.Show();
			return main;
		}

		private static frmMain MainWith(SpatialProject prj)
		{
			// Unlike TakeIntro, no dialog is involved: the project is set and loaded directly, so
			// it can be built fully with engine calls first.
			frmMain main = NewMain();
			Set(main, "m_Project", prj);
			TestUtil.Call(main, "LoadProject");
			return main;
		}

		/// <summary>frmAddPopulation seeded and OK'd, then taken by frmMain.AddPopulation.</summary>
		private static frmPopulation AddSeeded(frmMain main, string n, string w, string h)
		{
			// n, w and h are typed as text so that OK parses them as the user's input would, for
			// example "5", "10", "10" for five individuals in a 10 x 10 area.
			frmAddPopulation dlg = new frmAddPopulation(main.Project(), main.Project().GetFolder());
			F<TextBox>(dlg, "txtNumber").Text = n;
			F<TextBox>(dlg, "txtWidth").Text = w;
			F<TextBox>(dlg, "txtHeight").Text = h;
			TestUtil.Click(dlg, "cmdOK_Click");
			Assert.Equal(DialogResult.OK, dlg.DialogResult);
			// AddPopulation adds a grid row and fills the matching slot of m_PopulationForms with
			// the returned window.
			TestUtil.Call(main, "AddPopulation", dlg.GetPopulation());
			return dlg.GetPopulation();
		}

		private static void SelectRows(C1FlexGrid grid, params int[] rows)
		{
			// Every row is set explicitly, so rows not listed are deselected even if they were
			// selected before.
			for (int i = 0; i < grid.Rows.Count; i++) grid.Rows[i].Selected = Array.IndexOf(rows, i) >= 0;
		}

		[Fact]
		public void J1_MainWindow_IsAnMdiContainerThatAsksForNewOrOpenOnFirstActivation()
		{
			using (frmMain main = new frmMain())
			{
				Assert.True(main.IsMdiContainer);
				// The flag is true on construction and false only after the first activation. This
				// is why NewMain clears it before showing.
				Assert.True(F<bool>(main, "m_Startup"));
				Assert.False(F<bool>(main, "m_HasProject"));
				Assert.Equal(0, new frmIntro(0).GetTab());
				Assert.Equal(1, new frmIntro(1).GetTab());
			}
		}

		[Fact]
		public void J2_NewProject_FromTheIntroDialog_TitlesTheWindowAndStartsEmpty()
		{
			string dir = TestUtil.NewTempDir();
			using (frmMain main = NewMain())
			{
				// The spaces around the name show that it is trimmed before it reaches the window
				// title.
				frmIntro intro = NewIntro(" Valley ", dir);
				F<TextBox>(intro, "txtNotes").Text = "deer";
				TakeIntro(main, intro);
				Assert.Equal("Spatial Analysis - Valley", main.Text);
				Assert.Equal(dir, main.Project().GetFolder());
				Assert.Equal("deer", main.Project().GetNotes());
				Assert.True(F<bool>(main, "m_HasProject"));
				// All four grids have zero rows, so a new project starts with no data rows at all.
				foreach (string g in new[] { "fgLandscapes", "fgPops", "fgPlots", "fgAnim" }) Assert.Equal(0, F<C1FlexGrid>(main, g).Rows.Count);
				Assert.Equal("Populations (0)", F<GroupBox>(main, "grpPopulations").Text);
			}
		}

		[Fact]
		public void J3_Save_WritesTheProjectToItsFile()
		{
			string dir = TestUtil.NewTempDir(), file = Path.Combine(dir, "v.spj");
			using (frmMain main = NewMain())
			{
				TakeIntro(main, NewIntro("Valley", dir));
				// An empty save name means the project has never been saved, so Save goes to Save
				// As.
				Assert.Equal(string.Empty, main.Project().GetSaveName()); // Save would go to Save As
				// Answering Yes to the save question and cancelling Save As keeps the unsaved project.
				bool goOn = true;
				// The answers are used in order: "Yes" answers the save question and "Cancel"
				// closes Save As, so CheckSave returns false and the caller must not go on.
				TestUtil.Answering(() => goOn = (bool)TestUtil.Call(main, "CheckSave"), "Yes", "Cancel");
				Assert.False(goOn);
				// Once Save has a file name, menuFileSave writes straight to it without asking.
				// The reload below checks that the population added afterwards reached that file.
				Assert.True(main.Project().Save(file)); // what Save As does with the chosen file
				AddSeeded(main, "5", "10", "10");
				TestUtil.Click(main, "menuFileSave_Click");
				SpatialProject back = new SpatialProject(file);
				Assert.Equal(1, back.NumPopulations());
				Assert.Equal(5, back.GetPopulation(0).NumIndividuals());
			}
		}

		[Fact]
		public void J4_Open_FillsTheFourGridsFromTheFile()
		{
			string dir = TestUtil.NewTempDir(), file = Path.Combine(dir, "v.spj");
			SpatialProject prj = new SpatialProject("Valley", dir, "");
			LandscapePicture land = new LandscapePicture();
			land.SetName("Photo");
			Assert.True(land.AddSubscape(WritePng(dir, "a.png", Color.Green)));
			prj.AddLandscape(land);
			// One individual at (1, 2) in an 8 x 4 area, so the reopened project has exactly one
			// population row.
			prj.AddPopulation(new SPopulation(prj, "Deer", new int[] { 1 }, new int[] { 2 }, 8, 4));
			prj.AddPlot(new Plot("Map", prj));
			prj.AddAnimation(new Animation("Film", prj));
			Assert.True(prj.Save(file));

			using (frmMain main = NewMain())
			{
				// Tab 1 is the open-file tab, so TakeIntro takes the branch that loads from
				// txtFileName.
				frmIntro intro = new frmIntro(1);
				F<TextBox>(intro, "txtFileName").Text = file;
				TakeIntro(main, intro);
				C1FlexGrid lands = F<C1FlexGrid>(main, "fgLandscapes");
				// Column 1 holds the landscape name; column 0 holds its thumbnail image, checked
				// below.
				Assert.Equal("Photo", lands[0, 1]);
				object cell = TestUtil.Call(lands, "GetCell", 0, 0); // the grid stand-in's cell
				Assert.Equal(new Size(32, 32), ((Image)cell.GetType().GetField("Image").GetValue(cell)).Size);
				Assert.Equal("Deer", F<C1FlexGrid>(main, "fgPops")[0, 0]);
				Assert.Equal("Map", F<C1FlexGrid>(main, "fgPlots")[0, 0]);
				Assert.Equal("Film", F<C1FlexGrid>(main, "fgAnim")[0, 0]);
				Assert.Equal("Landscapes (1)", F<GroupBox>(main, "grpLandscapes").Text);
				// One slot per population, even though no population window has been opened yet.
				Assert.Single(F<ArrayList>(main, "m_PopulationForms"));
			}
		}

		[Fact]
		public void LoadingAProject_ClosesThePreviousWindows_AndGivesOneEmptySlotPerRow()
		{
			string dir = TestUtil.NewTempDir();
			using (frmMain main = NewMain())
			{
				TakeIntro(main, NewIntro("First", dir));
				// Two populations are added so the first project has more slots than the second,
				// which shows that the slot list is rebuilt rather than kept.
				frmPopulation old = AddSeeded(main, "3", "10", "10");
				AddSeeded(main, "3", "10", "10");
				SpatialProject second = new SpatialProject("Second", dir, "");
				second.AddPopulation(new SPopulation(second, "Only", new int[] { 1 }, new int[] { 1 }, 5, 5));
				Set(main, "m_Project", second);
				TestUtil.Call(main, "LoadProject");
				// LoadProject closes every child window of the previous project, so a window kept
				// from it is disposed.
				Assert.True(old.IsDisposed);
				Assert.Empty(main.MdiChildren);
				// The second project has one population and no landscapes, so there is exactly one
				// empty population slot and no landscape slots.
				Assert.Equal(new object[] { null }, F<ArrayList>(main, "m_PopulationForms").ToArray());
				Assert.Empty(F<ArrayList>(main, "m_LandscapeForms"));
				SelectRows(F<C1FlexGrid>(main, "fgPops"), 0);
				// Opening row 0 fills its slot with a window for the new project's population, not
				// the old one.
				TestUtil.Click(main, "btnPopulationsOpen_Click");
				Assert.Equal("Only", ((frmPopulation)F<ArrayList>(main, "m_PopulationForms")[0]).GetPopulation().Name());
			}
		}

		[Fact]
		public void J5_ProjectInformation_ShowsNameFolderNotesAndFile()
		{
			string dir = TestUtil.NewTempDir();
			SpatialProject prj = new SpatialProject("Valley", dir, "two\r\nlines");
			// The dialog copies the project into its boxes on construction, so a dialog built
			// before Save keeps showing "(not saved yet)".
			frmProjectInfo info = new frmProjectInfo(prj);
			Assert.Equal("Valley", F<TextBox>(info, "txtName").Text);
			Assert.Equal(dir, F<TextBox>(info, "txtFolder").Text);
			Assert.Equal("two\r\nlines", F<TextBox>(info, "txtNotes").Text);
			Assert.Equal("(not saved yet)", F<TextBox>(info, "txtFile").Text);
			Assert.True(F<TextBox>(info, "txtName").ReadOnly);
			Assert.True(prj.Save(Path.Combine(dir, "v.spj")));
			Assert.Equal(Path.Combine(dir, "v.spj"), F<TextBox>(new frmProjectInfo(prj), "txtFile").Text);
		}

		[Fact]
		public void J6_Quit_WithNoProject_ClosesWithoutAsking()
		{
			// With a project loaded the Closing handler asks Yes/No/Cancel in a message box, which
			// a test cannot answer; without one it must let the window close.
			using (frmMain main = new frmMain())
			{
				CancelEventArgs e = new CancelEventArgs();
				// CancelEventArgs starts with Cancel false; the handler must leave it that way
				// when no project is loaded.
				TestUtil.Call(main, "frmMain_Closing", main, e);
				Assert.False(e.Cancel);
			}
		}

		[Fact]
		public void SimulatorShow_WithNoProject_DoesNothing()
		{
			// The test passes as long as the click throws nothing.
			using (frmMain main = new frmMain())
				TestUtil.Click(main, "btnOpenSimulator_Click");
		}

		private static void ShowingASubscapeReleasesThePictureBefore(frmLandscape frm)
		{
			// This needs at least two subscapes. Showing subscape 1 and then 0 must dispose the
			// image that 1 put in picMain, not just replace it.
			TestUtil.Call(frm, "ShowSubscape", 1);
			Image shown = F<PictureBox>(frm, "picMain").Image;
			TestUtil.Call(frm, "ShowSubscape", 0);
			TestUtil.AssertDisposed(shown);
		}

		[Fact]
		public void J7_PictureLandscape_AddThenDeleteASubscape_UpdatesTheMainList()
		{
			string dir = TestUtil.NewTempDir();
			using (frmMain main = MainWith(new SpatialProject("p", dir, "")))
			{
				frmAddLandscape add = new frmAddLandscape();
				// With no choice made, the add-landscape dialog defaults to the Picture type.
				TestUtil.Click(add, "cmdOK_Click");
				Assert.Equal(LandscapeTypes.LandscapeTypesEnum.Picture, add.GetLandscapeType());
				frmLandscapePicture frm = new frmLandscapePicture(); // as btnLandscapesAdd_Click
				// AddLandscape gives the window the next slot and a grid row named "New
				// Landscape".
				TestUtil.Call(main, "AddLandscape", frm);
				Assert.Equal("New Landscape", F<C1FlexGrid>(main, "fgLandscapes")[0, 1]);
				Assert.Same(frm, F<ArrayList>(main, "m_LandscapeForms")[0]);

				F<TextBox>(frm, "txtName").Text = "Photo";
				// The name reaches the main grid only when the Validated handler runs, not while
				// the text is typed.
				TestUtil.Click(frm, "txtName_Validated");
				Assert.Equal("Photo", F<C1FlexGrid>(main, "fgLandscapes")[0, 1]);

				// The subscape file dialog cannot be answered: add through the engine as it does,
				// then reopen the window and delete one subscape with its Del link.
				Assert.True(frm.GetLandscape().AddSubscape(WritePng(dir, "a.png", Color.Green)));
				Assert.True(frm.GetLandscape().AddSubscape(WritePng(dir, "b.png", Color.Red)));
				// Closing the window empties its slot but keeps the landscape and its two
				// subscapes.
				frm.Close();
				Assert.Null(F<ArrayList>(main, "m_LandscapeForms")[0]);
				// No rows are selected here, and the click still reopens the only landscape into
				// slot 0.
				TestUtil.Click(main, "btnLandscapesOpen_Click");
				frm = (frmLandscapePicture)F<ArrayList>(main, "m_LandscapeForms")[0];
				Assert.Equal(2, F<ListView>(frm, "lvSubs").Items.Count);
				ShowingASubscapeReleasesThePictureBefore(frm);
				// Deleting the first subscape (green) leaves the red one at index 0, so the
				// picture sampled below is red.
				F<ListView>(frm, "lvSubs").Items[0].Selected = true;
				TestUtil.Click(frm, "btnSubscapeDel_Click");
				Assert.Equal(1, main.Project().GetLandscape(0).GetNumSubscapes());
				Assert.Equal(Color.Red.ToArgb(), main.Project().GetLandscape(0).GetPicture(0, 32, 32).GetPixel(16, 16).ToArgb());
				Assert.Equal(2, F<C1FlexGrid>(frm, "fgTransitions").Cols.Count);
			}
		}

		[Fact]
		public void J8_DataLandscape_ShowsTheGridValuesAndRange()
		{
			string dir = TestUtil.NewTempDir();
			using (frmMain main = MainWith(new SpatialProject("p", dir, "")))
			{
				frmAddLandscape add = new frmAddLandscape();
				// Checking the Data radio is what makes OK report the Data type.
				F<RadioButton>(add, "radioData").Checked = true;
				TestUtil.Click(add, "cmdOK_Click");
				Assert.Equal(LandscapeTypes.LandscapeTypesEnum.Data, add.GetLandscapeType());
				frmLandscapeData frm = new frmLandscapeData();
				TestUtil.Call(main, "AddLandscape", frm);
				// The two 2 x 2 grids hold 1 to 4 and 5 to 9, so together their values run from 1
				// to 9.
				Assert.True(frm.GetLandscape().AddSubscape(TestUtil.WriteAsciiGrid(dir, "h.asc", new float[,] { { 1, 2 }, { 3, 4 } })));
				Assert.True(frm.GetLandscape().AddSubscape(TestUtil.WriteAsciiGrid(dir, "g.asc", new float[,] { { 5, 6 }, { 7, 9 } })));
				((LandscapeData)frm.GetLandscape()).SetGradientNoDataColor(Color.Black);
				frm.Close();
				// A double-click on the grid opens the landscape again, just like the Open button.
				TestUtil.Click(main, "fgLandscapes_DoubleClick");
				frm = (frmLandscapeData)F<ArrayList>(main, "m_LandscapeForms")[0];
				Assert.Equal("Value Range = 1 to 9", F<Label>(frm, "lblValRange").Text);
				// Cell [1, 1] shows 4, which is the bottom-right value of the first grid, so the
				// data tab opens on subscape 0.
				Assert.Equal(4f, Convert.ToSingle(F<C1FlexGrid>(frm, "fgData")[1, 1]));
				Assert.Equal(Color.Black.ToArgb(), F<Button>(frm, "btnNoData").BackColor.ToArgb());
				// The picture tab is selected so that ShowSubscape draws into picMain.
				F<TabControl>(frm, "tabDisplay").SelectedTab = F<TabPage>(frm, "tabPagePicture");
				ShowingASubscapeReleasesThePictureBefore(frm);

				// Deleting a grid shows the range of those left, and "undefined" when none is.
				F<ListView>(frm, "lvSubs").Items[0].Selected = true;
				TestUtil.Click(frm, "btnSubscapeDel_Click");
				// After the grid holding 1 to 4 is deleted, the range comes only from the
				// remaining grid, 5 to 9.
				Assert.Equal("Value Range = 5 to 9", F<Label>(frm, "lblValRange").Text);
				F<ListView>(frm, "lvSubs").Items[0].Selected = true;
				TestUtil.Click(frm, "btnSubscapeDel_Click");
				Assert.Equal("Value Range = undefined", F<Label>(frm, "lblValRange").Text);
			}
		}

		[Fact]
		public void J9_ShowLandscapes_OneWindowPerRow_ReusedUntilClosed()
		{
			string dir = TestUtil.NewTempDir();
			SpatialProject prj = new SpatialProject("p", dir, "");
			for (int i = 0; i < 2; i++)
			{
				LandscapePicture land = new LandscapePicture();
				land.SetName("L" + i);
				prj.AddLandscape(land);
			}
			using (frmMain main = MainWith(prj))
			{
				// Both rows are selected, so one click opens a window for each, in slots 0 and 1.
				SelectRows(F<C1FlexGrid>(main, "fgLandscapes"), 0, 1);
				TestUtil.Click(main, "btnLandscapesOpen_Click");
				ArrayList slots = F<ArrayList>(main, "m_LandscapeForms");
				frmLandscape first = (frmLandscape)slots[0], second = (frmLandscape)slots[1];
				Assert.Equal(1, second.GetIndex());
				Assert.Same(prj.GetLandscape(1), second.GetLandscape());
				// Rows that already have a window are not opened again: the same instances stay
				// and the child count is still two.
				TestUtil.Click(main, "fgLandscapes_DoubleClick");
				Assert.Same(first, slots[0]);
				Assert.Same(second, slots[1]);
				Assert.Equal(2, main.MdiChildren.Length);
				// Only the closed window's slot is cleared, and the other window remains.
				second.Close();
				Assert.Null(slots[1]);
				Assert.Same(first, slots[0]);
				// Reopening builds a new window for row 1, and its index matches the row.
				TestUtil.Click(main, "btnLandscapesOpen_Click");
				Assert.NotSame(second, slots[1]);
				Assert.Equal(1, ((frmLandscape)slots[1]).GetIndex());
			}
		}

		[Fact]
		public void J10_AddPopulation_SeededOrFromFilesWithHistory()
		{
			string dir = TestUtil.NewTempDir();
			// Each line is a semicolon-separated record. Two files give the population a history:
			// the result below has one simulated time step and takes b's X of 5 from the second
			// file.
			File.WriteAllText(Path.Combine(dir, "t0.txt"), "a;1;1\nb;2;2\n");
			File.WriteAllText(Path.Combine(dir, "t1.txt"), "a;3;4\nb;5;6\n");
			using (frmMain main = MainWith(new SpatialProject("p", dir, "")))
			{
				// Width 20 and height 10 become the population's bounds. As the first population,
				// it is named "Population 1".
				frmPopulation seeded = AddSeeded(main, "7", "20", "10");
				Assert.Equal("Population 1", F<C1FlexGrid>(main, "fgPops")[0, 0]);
				Assert.Equal(7, main.Project().GetPopulation(0).NumIndividuals());
				Assert.Equal(20, main.Project().GetPopulation(0).GetBoundsX());
				Assert.Same(seeded, F<ArrayList>(main, "m_PopulationForms")[0]);

				// "From files" opens frmAddPopulationHistory modally: drive it as frmAddPopulation would.
				frmAddPopulationHistory hist = new frmAddPopulationHistory(main.Project(), dir);
				ListBox files = F<ListBox>(hist, "fileListBox1");
				Assert.Equal(new object[] { "t0.txt", "t1.txt" }, new ArrayList(files.Items).ToArray());
				// The list is switched to multiple selection so that both files can be selected
				// before Add.
				files.SelectionMode = SelectionMode.MultiExtended;
				files.SetSelected(0, true);
				files.SetSelected(1, true);
				TestUtil.Click(hist, "btnAdd_Click");
				// A header count that is not a whole number is refused with a message, and the dialog stays open.
				F<TextBox>(hist, "txtNumLines").Text = "";
				// Answering returns the text of the message box it closed, so the refusal message
				// can be compared.
				Assert.Equal("Please enter a whole number of header lines.", TestUtil.Answering(() => TestUtil.Click(hist, "cmdOK_Click")));
				// DialogResult stays None, so the dialog would stay open and no population would
				// be made.
				Assert.Equal(DialogResult.None, hist.DialogResult);
				F<TextBox>(hist, "txtNumLines").Text = "0";
				TestUtil.Click(hist, "cmdOK_Click");
				Assert.Equal(DialogResult.OK, hist.DialogResult);
				TestUtil.Call(main, "AddPopulation", hist.GetPopulation());
				SPopulation loaded = main.Project().GetPopulation(1);
				Assert.Equal(2, main.Project().NumPopulations());
				Assert.Equal(5, loaded.GetIndividual(1).GetX());
				Assert.Equal(1, loaded.NumTimeStepsSimulated());
				// The index is 1 because the seeded population already holds index 0.
				Assert.Equal(1, hist.GetPopulation().GetIndex());
			}
		}

		[Fact]
		public void J11_PopulationWindow_RenameBoundsAndDynamicVariable()
		{
			SpatialProject prj = new SpatialProject("p", TestUtil.NewTempDir(), "");
			SPopulation pop = new SPopulation(prj, "Deer", new int[] { 1, 2 }, new int[] { 1, 2 }, 10, 10);
			// Age is an integer variable that starts at 2 for every individual. The dynamic step
			// below raises it to 3.
			pop.AddAdditionalVar("Age", DataTypes.DataTypesEnum.INTEGER, "2");
			prj.AddPopulation(pop);
			prj.AddPopulation(new SPopulation(prj, "Ref", new int[] { 7 }, new int[] { 8 }, 10, 10));
			using (frmMain main = MainWith(prj))
			{
				SelectRows(F<C1FlexGrid>(main, "fgPops"), 0);
				TestUtil.Click(main, "btnPopulationsOpen_Click");
				frmPopulation frm = (frmPopulation)F<ArrayList>(main, "m_PopulationForms")[0];
				// Each activation redisplays the window: the reference combos keep one entry each.
				TestUtil.Click(frm, "frmPopulation_Activated");
				Assert.Single(F<ComboBox>(frm, "cboXYBasedOnPopulation").Items);
				Assert.Single(F<ComboBox>(frm, "cboXYBasedOnPopulationVar").Items);
				// The spaces around the name show that it is trimmed before it reaches the main
				// grid.
				F<TextBox>(frm, "txtName").Text = " Elk ";
				TestUtil.Click(frm, "txtName_Validated");
				Assert.Equal("Elk", F<C1FlexGrid>(main, "fgPops")[0, 0]);
				F<TextBox>(frm, "txtMaxWidth").Text = "40";
				TestUtil.Click(frm, "txtMaxWidth_Validated");
				Assert.Equal(40, pop.GetBoundsX());
				// Text that is not a whole number is refused with a message, and the stored bounds shown again.
				F<TextBox>(frm, "txtMaxWidth").Text = "wide";
				// A refused value leaves the stored bound at 40 and puts "40" back into the box.
				Assert.Equal("Please enter a whole number.", TestUtil.Answering(() => TestUtil.Click(frm, "txtMaxWidth_Validated")));
				Assert.Equal(40, pop.GetBoundsX());
				Assert.Equal("40", F<TextBox>(frm, "txtMaxWidth").Text);
				F<TextBox>(frm, "txtHeight").Text = "";
				Assert.Equal("Please enter a whole number.", TestUtil.Answering(() => TestUtil.Click(frm, "txtHeight_Validated")));
				// Height is refused the same way: empty text brings back the stored height of 10.
				Assert.Equal("10", F<TextBox>(frm, "txtHeight").Text);

				// Index 0 picks Age, the only additional variable, as the variable to change.
				frmDynamicVar dyn = new frmDynamicVar(prj, pop, 0);
				Assert.Equal("Age", F<ComboBox>(dyn, "cboVar").SelectedItem);
				F<TextBox>(dyn, "txtAmount").Text = "1";
				TestUtil.Click(dyn, "cmdOK_Click");
				Assert.Equal(DialogResult.OK, dyn.DialogResult);
				// OK stores an amount of 1, which ApplyDynamicVars adds on each step: Age goes
				// from 2 to 3.
				Assert.Equal(1.0, pop.GetAdditionalVarDynamicAmount(0));
				pop.ApplyDynamicVars(); // what the simulator does on each step
				Assert.Equal(3, pop.GetIndividual(0).GetAddlVar(0));

				// Locations taken from Ref move individual 0 onto Ref's individual "1", and the grid shows it there.
				pop.GetIndividual(0).SetAddlVar(0, 1);
				F<RadioButton>(frm, "radioXYBasedOnPopulation").Checked = true;
				Assert.Equal(7, pop.GetIndividual(0).GetX());
				Assert.Equal("7", F<C1FlexGrid>(frm, "fgIndividuals")[1, 1]);
			}
		}

		[Fact]
		public void AddVar_DelRemovesTheCurrentValueRow_TheFirstOneIncluded()
		{
			frmAddPopulationAddlVar dlg = new frmAddPopulationAddlVar();
			// Random seeding is chosen so the value grid is in use; each Add appends a row after
			// the grid's fixed first row.
			F<RadioButton>(dlg, "radioRandomFrom").Checked = true;
			C1FlexGrid vals = F<C1FlexGrid>(dlg, "fgVals");
			foreach (string v in new[] { "a", "b" })
			{
				TestUtil.Click(dlg, "btnValueAdd_Click");
				vals[vals.Rows.Count - 1, 0] = v;
				vals[vals.Rows.Count - 1, 1] = "0.5";
			}
			// Row 1 holds "a" because row 0 is the fixed row. Deleting it leaves only "b", which
			// shows the first value row can be deleted.
			vals.Row = 1;
			TestUtil.Click(dlg, "btnValueDelete_Click");
			object[] seeds = null;
			double[] probs = null;
			// GetSeedValues fills both arrays through ref parameters, so they can start as null.
			dlg.GetSeedValues(ref seeds, ref probs);
			Assert.Equal(new object[] { "b" }, seeds);
		}

		[Fact]
		public void J12_PopulationWindows_OpenOncePerRow_AndClosingFreesOnlyTheirSlot()
		{
			// Del itself first asks Yes/No in a message box, which a test cannot answer.
			SpatialProject prj = new SpatialProject("p", TestUtil.NewTempDir(), "");
			// Each population has one individual placed at (i, i), and each has its own slot.
			for (int i = 0; i < 2; i++) prj.AddPopulation(new SPopulation(prj, "P" + i, new int[] { i }, new int[] { i }, 5, 5));
			using (frmMain main = MainWith(prj))
			{
				SelectRows(F<C1FlexGrid>(main, "fgPops"), 0, 1);
				// A double-click opens every selected row, the same way the Open button does.
				TestUtil.Click(main, "fgPops_DoubleClick");
				ArrayList slots = F<ArrayList>(main, "m_PopulationForms");
				frmPopulation first = (frmPopulation)slots[0];
				Assert.Same(prj.GetPopulation(1), ((frmPopulation)slots[1]).GetPopulation());
				first.Close();
				Assert.Null(slots[0]);
				Assert.NotNull(slots[1]);
				TestUtil.Click(main, "btnPopulationsOpen_Click");
				Assert.NotSame(first, slots[0]);
				// The new window for row 0 is a different instance and still has index 0.
				Assert.Equal(0, ((frmPopulation)slots[0]).GetIndex());
			}
		}

		[Fact]
		public void Intro_OkNeedsTheFieldsOfItsTab()
		{
			string dir = TestUtil.NewTempDir();
			// A blank name (only spaces) and a folder that does not exist both leave OK disabled,
			// and clicking it anyway leaves DialogResult at None.
			foreach (frmIntro bad in new[] { NewIntro(" ", dir), NewIntro("p", Path.Combine(dir, "none")) })
			{
				Assert.False(F<Button>(bad, "cmdOK").Enabled);
				TestUtil.Click(bad, "cmdOK_Click");
				Assert.Equal(DialogResult.None, bad.DialogResult);
			}
			Assert.True(F<Button>(NewIntro("p", dir), "cmdOK").Enabled);
			frmIntro open = new frmIntro(1);
			F<TextBox>(open, "txtFileName").Text = Path.Combine(dir, "none.spj");
			// The open tab accepts only a file that exists. Even an empty file enables OK, because
			// no parsing is done here.
			Assert.False(F<Button>(open, "cmdOK").Enabled);
			File.WriteAllText(Path.Combine(dir, "v.spj"), "");
			F<TextBox>(open, "txtFileName").Text = Path.Combine(dir, "v.spj");
			Assert.True(F<Button>(open, "cmdOK").Enabled);
		}

		[Fact]
		public void DynamicVar_RefusesTextAndTrueFalseVariables_AndSaysSo()
		{
			SpatialProject prj = new SpatialProject("p", TestUtil.NewTempDir(), "");
			SPopulation pop = new SPopulation(prj, "Deer", new int[] { 1 }, new int[] { 1 }, 10, 10);
			// With no additional variables there is nothing to make dynamic, so OK stays disabled
			// and the note says why.
			frmDynamicVar none = new frmDynamicVar(prj, pop, 0);
			Assert.False(F<Button>(none, "cmdOK").Enabled);
			Assert.Contains("no additional variables", F<Label>(none, "lblNote").Text);

			pop.AddAdditionalVar("Size", DataTypes.DataTypesEnum.DECIMAL, "0");
			pop.AddAdditionalVar("Tag", DataTypes.DataTypesEnum.TEXT, "x");
			pop.AddAdditionalVar("Alive", DataTypes.DataTypesEnum.BOOLEAN, "True");
			// Index 1 is the text variable and index 2 the true/false variable; both are refused.
			foreach (int index in new[] { 1, 2 })
			{
				frmDynamicVar dyn = new frmDynamicVar(prj, pop, index);
				Assert.False(F<Button>(dyn, "cmdOK").Enabled);
				Assert.Contains("cannot be made dynamic", F<Label>(dyn, "lblNote").Text);
				TestUtil.Click(dyn, "cmdOK_Click");
				Assert.Equal(DialogResult.None, dyn.DialogResult);
				// Switching to index 0, the decimal variable, enables OK again.
				F<ComboBox>(dyn, "cboVar").SelectedIndex = 0;
				Assert.True(F<Button>(dyn, "cmdOK").Enabled);
			}
			// OK was refused for variable 1, so its amount is still 0.
			Assert.Equal(0.0, pop.GetAdditionalVarDynamicAmount(1));
		}

		[Fact]
		public void AddPopulation_SeedsEveryIndividualWithinTheBounds()
		{
			SpatialProject prj = new SpatialProject("p", TestUtil.NewTempDir(), "");
			// Both seed methods are checked, and each must place all 50 individuals inside the 30
			// x 7 area, that is x from 0 to 29 and y from 0 to 6.
			foreach (int method in new[] { 0, 1 })
			{
				frmAddPopulation dlg = new frmAddPopulation(prj, prj.GetFolder());
				F<TextBox>(dlg, "txtName").Text = "Seeded";
				F<TextBox>(dlg, "txtNumber").Text = "50";
				F<TextBox>(dlg, "txtWidth").Text = "30";
				F<TextBox>(dlg, "txtHeight").Text = "7";
				F<ComboBox>(dlg, "cboSeedMethod").SelectedIndex = method;
				TestUtil.Click(dlg, "cmdOK_Click");
				// GetPopulation on the dialog returns the population window; calling it again on
				// that window gives the population itself.
				SPopulation pop = dlg.GetPopulation().GetPopulation();
				Assert.Equal("Seeded", pop.Name());
				Assert.Equal(50, pop.NumIndividuals());
				for (int i = 0; i < pop.NumIndividuals(); i++)
				{
					Assert.InRange(pop.GetIndividual(i).GetX(), 0, 29);
					Assert.InRange(pop.GetIndividual(i).GetY(), 0, 6);
				}
			}
		}
	}
}
