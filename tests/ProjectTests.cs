/*
 * Exercises SpatialProject with its landscapes and populations: saving and reloading a project
 * file after its folder has moved, reading ASCII grids and pictures as subscapes, drawing data
 * landscapes, picking the subscape in force at a step, and deleting items while the remaining
 * references are renumbered. Further tests seed populations, read them from text files and copy
 * positions from another population. The helpers write solid-colour PNG files and build
 * populations with bounds 100 by 50. Temporary folders and ASCII grid files come from TestUtil.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BioLib;
using SpatialEngine;
using Xunit;

namespace Spatial.Tests
{
	public class ProjectTests
	{
		/// <summary>
		/// Writes a solid-colour PNG of the given size and returns its path.
		/// </summary>
		private static string WritePng(string dir, string name, int width, int height, Color color)
		{
			string path = Path.Combine(dir, name);
			using (Bitmap bmp = new Bitmap(width, height))
			{
				using (Graphics g = Graphics.FromImage(bmp)) g.Clear(color);
				bmp.Save(path, ImageFormat.Png);
			}
			return path;
		}

		private static SPopulation NewPopulation(SpatialProject prj, string name, int[] x, int[] y)
		{
			// Every population built here has bounds 100 by 50.
			return new SPopulation(prj, name, x, y, 100, 50);
		}

		[Fact]
		public void SaveAndLoad_GivesBackTheProject_WithFilesFoundRelativeToTheMovedProject()
		{
			string dir = TestUtil.NewTempDir();
			// The folder is stored as plain text and comes back unchanged; it does not have to
			// exist.
			SpatialProject prj = new SpatialProject("Valley", "/some/folder", "two lines\nof notes");
			// A new project has no save name, so Save() without a path fails, and saving into a
			// folder that does not exist fails too.
			Assert.Equal(string.Empty, prj.GetSaveName());
			Assert.False(prj.Save());
			Assert.False(prj.Save(Path.Combine(dir, "missing", "p.spj")));

			LandscapePicture pic = new LandscapePicture();
			pic.SetName("Photo");
			Assert.True(pic.AddSubscape(WritePng(dir, "a.png", 8, 4, Color.Green)));
			Assert.True(pic.AddSubscape(WritePng(dir, "b.png", 8, 4, Color.Yellow)));
			pic.SetSubscapeTransitionPointsAt(1, 7);
			prj.AddLandscape(pic);

			LandscapeData data = new LandscapeData();
			data.SetName("Heights");
			// The grid holds one -9999 cell, read back later through the data landscape.
			Assert.True(data.AddSubscape(TestUtil.WriteAsciiGrid(dir, "h.asc", new float[,] { { 1, 2 }, { -9999, 4 } })));
			data.SetGradientMinColor(Color.Black);
			data.SetGradientNoDataColor(Color.Gray);
			prj.AddLandscape(data);

			SPopulation pop = NewPopulation(prj, "Deer", new int[] { 3, 40 }, new int[] { 5, 45 });
			// The third argument is the starting value for every individual, so each Deer gets Age
			// 2.
			pop.AddAdditionalVar("Age", DataTypes.DataTypesEnum.INTEGER, "2");
			// Only the x bound widens to 120; y stays at 50.
			pop.SetBoundsX(120);
			prj.AddPopulation(pop);
			SPopulation follower = NewPopulation(prj, "Ticks", new int[] { 0 }, new int[] { 0 });
			follower.AddAdditionalVar("Host", DataTypes.DataTypesEnum.TEXT, "2");
			prj.AddPopulation(follower);
			// Each Tick takes the position of the Deer named by its Host variable, "2", which
			// stands at (40, 45).
			follower.SetXYBasedOnPopulation(0, 0);

			string file = Path.Combine(dir, "p.spj");
			Assert.True(prj.Save(file));
			// A successful save records the path as the save name.
			Assert.Equal(file, prj.GetSaveName());

			string moved = dir + "_moved";
			// Moving the folder makes the load find every file relative to the project file's new
			// place.
			Directory.Move(dir, moved);
			SpatialProject back = new SpatialProject(Path.Combine(moved, "p.spj"));

			Assert.Equal(Path.Combine(moved, "p.spj"), back.GetSaveName());
			Assert.Equal("Valley", back.GetName());
			Assert.Equal("/some/folder", back.GetFolder());
			Assert.Equal("two lines\nof notes", back.GetNotes());
			Assert.Equal(2, back.NumLandscapes());

			LandscapePicture pic2 = (LandscapePicture)back.GetLandscape(0);
			Assert.True(pic2.Initialized());
			Assert.Equal("Photo", pic2.Name());
			Assert.Equal(2, pic2.GetNumSubscapes());
			Assert.Equal(7, pic2.GetSubscapeTransitionPointsAt(1));
			Assert.Equal(8, pic2.GetWidth());
			// Reading a pixel from subscape 1 proves the image was found in the moved folder.
			using (Bitmap b = pic2.GetPicture(1)) Assert.Equal(Color.Yellow.ToArgb(), b.GetPixel(3, 2).ToArgb());

			LandscapeData data2 = (LandscapeData)back.GetLandscape(1);
			Assert.True(data2.Initialized());
			Assert.Equal(LandscapeTypes.LandscapeTypesEnum.Data, data2.GetLandscapeType());
			Assert.Equal("Heights", data2.Name());
			// Arguments are subscape, row and column: row 1, column 1 of the grid holds 4.
			Assert.Equal(4f, data2.GetDataPoint(0, 1, 1));
			Assert.Equal(Color.Black.ToArgb(), data2.GetGradientMinColor().ToArgb());
			// The maximum colour was never set, and red comes back.
			Assert.Equal(Color.Red.ToArgb(), data2.GetGradientMaxColor().ToArgb());
			Assert.Equal(Color.Gray.ToArgb(), data2.GetGradientNoDataColor().ToArgb());

			Assert.Equal(2, back.NumPopulations());
			SPopulation pop2 = back.GetPopulation(0);
			Assert.True(pop2.Initialized());
			Assert.Equal("Deer", pop2.Name());
			Assert.Equal(120, pop2.GetBoundsX());
			Assert.Equal(50, pop2.GetBoundsY());
			Assert.Equal(2, pop2.NumIndividuals());
			Assert.Equal("2", pop2.GetIndividual(1).GetName());
			Assert.Equal(40, pop2.GetIndividual(1).GetX());
			Assert.Equal(45, pop2.GetIndividual(1).GetY());
			// The integer variable reads back as the number 2, not as text.
			Assert.Equal(2, pop2.GetIndividual(0).GetAddlVar(0));
			SPopulation follower2 = back.GetPopulation(1);
			// The follower keeps its source population, its variable index and the copied x 40.
			Assert.Equal(0, follower2.GetXYBasedOnPopulation());
			Assert.Equal(0, follower2.GetXYBasedOnPopulationVarIndex());
			Assert.Equal(40, follower2.GetIndividual(0).GetX());
			Assert.Equal(0, back.NumPlots());
			Assert.Equal(0, back.NumAnimations());
			Assert.Null(back.GetSimulationInfo());

			// The exported landscape file reads back on its own, its files found relative to it.
			string export = Path.Combine(moved, "heights.xml");
			// The returned text contains the export path.
			Assert.Contains(export, data2.ToXML(export));
			LandscapeData data3 = new LandscapeData(export);
			Assert.True(data3.Initialized());
			Assert.Equal(2f, data3.GetDataPoint(0, 0, 1));
			Assert.Equal(Color.Gray.ToArgb(), data3.GetGradientNoDataColor().ToArgb());
			// A missing file leaves the landscape uninitialised rather than throwing.
			Assert.False(new LandscapePicture(Path.Combine(moved, "none.xml")).Initialized());
		}

		[Fact]
		public void AsciiGrid_ReadsRowsAndNoData_RangeOverAllSubscapes_OtherSizeRefused()
		{
			string dir = TestUtil.NewTempDir();
			LandscapeData lnd = new LandscapeData();
			// Here -1 is given as the no-data value.
			Assert.True(lnd.AddSubscape(TestUtil.WriteAsciiGrid(dir, "a.asc", new float[,] { { 1, 2, 3 }, { 4, -1, 6.5f } }, -1)));
			Assert.True(lnd.AddSubscape(TestUtil.WriteAsciiGrid(dir, "b.asc", new float[,] { { 0, 2, 3 }, { 4, 5, 6 } }, -1)));
			// Width is the column count, 3, and height the row count, 2.
			Assert.Equal(3, lnd.GetWidth());
			Assert.Equal(2, lnd.GetHeight());
			Assert.Equal(3f, lnd.GetDataPoint(0, 0, 2));
			Assert.Equal(6.5f, lnd.GetDataPoint(0, 1, 2));
			Assert.Equal(-1f, lnd.GetNoDataValue());
			Assert.Equal(-1f, lnd.GetDataPoint(0, 1, 1));
			// The range spans both subscapes and skips no-data: 0 comes from b.asc, 6.5 from
			// a.asc, and -1 is left out.
			Assert.Equal(0f, lnd.GetMinVal());
			Assert.Equal(6.5f, lnd.GetMaxVal());

			// A 2 x 2 grid is refused because its size differs from 3 x 2.
			Assert.False(lnd.AddSubscape(TestUtil.WriteAsciiGrid(dir, "c.asc", new float[,] { { 1, 2 }, { 3, 4 } })));
			string text = Path.Combine(dir, "t.asc");
			// A header with a single row of data, short of the two rows it declares, is refused.
			File.WriteAllText(text, "ncols 3\nnrows 2\n1 2 3\n");
			Assert.False(lnd.AddSubscape(text));
			Assert.False(lnd.AddSubscape(Path.Combine(dir, "missing.asc")));
			// Refused files add no subscape.
			Assert.Equal(2, lnd.GetNumSubscapes());

			lnd.DeleteSubscape(1);
			// Removing b.asc drops its 0, so the minimum becomes 1 from a.asc.
			Assert.Equal(1f, lnd.GetMinVal());
		}

		[Fact]
		public void DataPicture_DrawsGradientAndNoDataColours_BlankWithoutSubscape()
		{
			string dir = TestUtil.NewTempDir();
			LandscapeData lnd = new LandscapeData();
			// With no subscape the picture is white at the size asked for.
			using (Bitmap blank = lnd.GetPicture(0, 32, 32))
			{
				Assert.Equal(32, blank.Width);
				Assert.Equal(Color.White.ToArgb(), blank.GetPixel(5, 5).ToArgb());
			}
			lnd.AddSubscape(TestUtil.WriteAsciiGrid(dir, "a.asc", new float[,] { { 0, 10 }, { -9999, 5 } }));
			// Without a size the picture has one pixel per grid cell.
			Bitmap first = lnd.GetPicture(0);
			// Every call returns a new bitmap.
			Assert.NotSame(first, lnd.GetPicture(0));
			// Value 0 takes the minimum colour, blue, 10 the maximum, red, and -9999 the white
			// no-data colour; 5 lies on the gradient between them.
			Assert.Equal(Color.Blue.ToArgb(), first.GetPixel(0, 0).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), first.GetPixel(1, 0).ToArgb());
			Assert.Equal(Color.White.ToArgb(), first.GetPixel(0, 1).ToArgb());
			Assert.Equal(new ColorGradient(0, 10, Color.Blue, Color.Red).GetGradientColor(5).ToArgb(), first.GetPixel(1, 1).ToArgb());

			lnd.SetGradientMaxColor(Color.Lime);
			// At 20 x 10 each cell covers 10 x 5 pixels: (19, 0) lies in the cell holding 10, now
			// lime, and (9, 9) in the no-data cell.
			using (Bitmap big = lnd.GetSubscapePicture(0, 20, 10))
			{
				Assert.Equal(Color.Lime.ToArgb(), big.GetPixel(19, 0).ToArgb());
				Assert.Equal(Color.White.ToArgb(), big.GetPixel(9, 9).ToArgb());
			}
		}

		[Fact]
		public void PictureLandscape_TakesImagesOnly_SizeFromTheFirst()
		{
			string dir = TestUtil.NewTempDir();
			LandscapePicture lnd = new LandscapePicture();
			string text = Path.Combine(dir, "x.png");
			File.WriteAllText(text, "not a picture");
			// A file named .png that holds text is refused.
			Assert.False(lnd.AddSubscape(text));
			Assert.True(lnd.AddSubscape(WritePng(dir, "a.png", 10, 6, Color.Green)));
			Assert.True(lnd.AddSubscape(WritePng(dir, "b.png", 4, 4, Color.Blue)));
			// The size comes from the first image; the 4 x 4 one does not change it.
			Assert.Equal(10, lnd.GetWidth());
			Assert.Equal(6, lnd.GetHeight());
			// The second image is scaled to the requested 32 x 32.
			using (Bitmap b = lnd.GetPicture(1, 32, 32)) Assert.Equal(Color.Blue.ToArgb(), b.GetPixel(16, 16).ToArgb());
		}

		[Fact]
		public void TransitionSteps_PickTheSubscapeInForce()
		{
			string dir = TestUtil.NewTempDir();
			LandscapeData lnd = new LandscapeData();
			// With no subscapes the answer is -1.
			Assert.Equal(-1, lnd.GetSubscapeAt(0));
			for (int i = 0; i < 3; i++) lnd.AddSubscape(TestUtil.WriteAsciiGrid(dir, i + ".asc", new float[,] { { i } }));
			// The first subscape starts at step 0.
			Assert.Equal(0, lnd.GetSubscapeTransitionPointsAt(0));
			lnd.SetSubscapeTransitionPointsAt(1, 5);
			lnd.SetSubscapeTransitionPointsAt(2, 10);
			// With points 0, 5 and 10, steps 0 to 4 give subscape 0, steps 5 to 9 give 1, and 10
			// onwards 2.
			Assert.Equal(0, lnd.GetSubscapeAt(0));
			Assert.Equal(0, lnd.GetSubscapeAt(4));
			Assert.Equal(1, lnd.GetSubscapeAt(5));
			Assert.Equal(1, lnd.GetSubscapeAt(9));
			Assert.Equal(2, lnd.GetSubscapeAt(100));

			// After deleting the first, the old second reads 0 at index 0, so step 3 gives 0, and
			// step 10 still gives the old third, now index 1.
			lnd.DeleteSubscape(0);
			Assert.Equal(0, lnd.GetSubscapeTransitionPointsAt(0));
			Assert.Equal(0, lnd.GetSubscapeAt(3));
			Assert.Equal(1, lnd.GetSubscapeAt(10));
		}

		[Fact]
		public void Delete_MovesLaterItemsDown_AndLocationReferencesFollow()
		{
			SpatialProject prj = new SpatialProject("p", "", "");
			foreach (string name in new string[] { "A", "B", "C" })
			{
				LandscapeData lnd = new LandscapeData();
				lnd.SetName(name);
				prj.AddLandscape(lnd);
				SPopulation pop = NewPopulation(prj, name, new int[] { 1 }, new int[] { 1 });
				pop.AddAdditionalVar("Ref", DataTypes.DataTypesEnum.TEXT, "1");
				prj.AddPopulation(pop);
			}
			// C takes its positions from B, and B from A.
			prj.GetPopulation(2).SetXYBasedOnPopulation(1, 0);
			prj.GetPopulation(1).SetXYBasedOnPopulation(0, 0);
			DispersalSimulatorInfo info = new DispersalSimulatorInfo(prj);
			prj.SetSimulationInfo(info);
			Plot plot = new Plot("plot", prj);
			Animation anim = new Animation("anim", prj);
			prj.AddPlot(plot);
			prj.AddAnimation(anim);
			for (int i = 0; i < 3; i++)
			{
				DispersalRuleLandscapeDataPerm rule = new DispersalRuleLandscapeDataPerm(prj);
				rule.SetLandscapeIndex(i);
				// Three landscape rules in list 2 point at landscapes 0, 1 and 2; list 0 gets a
				// rule with no landscape.
				info.GetRuleList(2).Add(rule);
				plot.AddLayer(new PlotLayerLandscape(prj, i, 0));
				anim.AddLayer(new PlotLayerPopulationStaticLocations("l" + i, i, -1, prj, Color.Black, 2));
			}
			info.GetRuleList(0).Add(new DispersalRulePopulationAttraction(prj));

			prj.DeleteLandscape(1);
			Assert.Equal(2, prj.NumLandscapes());
			Assert.Equal("C", prj.GetLandscape(1).Name());
			Assert.Equal(1, prj.GetLandscapeIndex("C"));
			// A deleted name is no longer found.
			Assert.Null(prj.GetLandscape("B"));
			// The rule and the layer on B go; those on C name it at its new index.
			DispersalRuleList rules = info.GetRuleList(2);
			Assert.Equal(2, rules.NumRules());
			Assert.Equal(0, ((DispersalRuleMapped)rules.GetRule(0)).GetLandscapeIndex());
			Assert.Equal(1, ((DispersalRuleMapped)rules.GetRule(1)).GetLandscapeIndex());
			// The rule without a landscape is kept.
			Assert.Equal(1, info.GetRuleList(0).NumRules());
			Assert.Equal(2, plot.NumLayers());
			// The plot's layer on B is removed, and C's layer now names index 1.
			Assert.Equal(1, ((PlotLayerLandscape)plot.GetLayer(1)).GetLandscapeIndex());
			// Population layers are not touched by deleting a landscape.
			Assert.Equal(3, anim.NumLayers());

			prj.DeletePopulation(0);
			Assert.Equal(2, prj.NumPopulations());
			Assert.Equal("B", prj.GetPopulation(0).Name());
			Assert.Equal("C", prj.GetPopulation(1).Name());
			// B took its positions from A, so its reference is cleared to -1; C's reference to B
			// moves from 1 to 0.
			Assert.Equal(-1, prj.GetPopulation(0).GetXYBasedOnPopulation());
			Assert.Equal(0, prj.GetPopulation(1).GetXYBasedOnPopulation());
			// A's layer is removed, and the remaining layers now name populations 0 and 1.
			Assert.Equal(2, anim.NumLayers());
			Assert.Equal("l1", anim.GetLayer(0).GetName());
			Assert.Equal(0, anim.GetLayer(0).GetPopulationIndex());
			Assert.Equal(1, anim.GetLayer(1).GetPopulationIndex());
			// Landscape layers are not touched by deleting a population.
			Assert.Equal(2, plot.NumLayers());
		}

		[Fact]
		public void SeededIndividuals_StayWithinTheBounds_WithDistinctNames()
		{
			foreach (SpatialSeedMethods.SpatialSeedMethodsEnum method in new[] { SpatialSeedMethods.SpatialSeedMethodsEnum.Random, SpatialSeedMethods.SpatialSeedMethodsEnum.RegularGrid })
			{
				// No project, 50 individuals, bounds 30 by 7.
				SPopulation pop = new SPopulation(null, "p", 50, method, 30, 7);
				Assert.True(pop.Initialized());
				Assert.Equal(50, pop.NumIndividuals());
				Assert.Equal(30, pop.GetBoundsX());
				HashSet<string> names = new HashSet<string>();
				HashSet<Point> places = new HashSet<Point>();
				for (int i = 0; i < pop.NumIndividuals(); i++)
				{
					Individual ind = pop.GetIndividual(i);
					// Coordinates run from 0 to one less than each bound.
					Assert.InRange(ind.GetX(), 0, 29);
					Assert.InRange(ind.GetY(), 0, 6);
					names.Add(ind.GetName());
					places.Add(new Point(ind.GetX(), ind.GetY()));
				}
				Assert.Equal(50, names.Count);
				// Random placement may repeat spots, so only more than 10 distinct places are
				// asked for; the regular grid must give all 50 distinct.
				Assert.True(places.Count > 10);
				if (method == SpatialSeedMethods.SpatialSeedMethodsEnum.RegularGrid) Assert.Equal(50, places.Count);
			}
		}

		[Fact]
		public void TextFile_BoundsHoldEveryIndividual()
		{
			string dir = TestUtil.NewTempDir();
			string file = Path.Combine(dir, "pop.txt");
			File.WriteAllText(file, "name;x;y\na;4;9\nb;12;2\n");
			SPopulation pop = new SPopulation(null, file, 1, ";", false);
			Assert.True(pop.Initialized());
			// Each bound is one past the largest coordinate read: x 12 gives 13, y 9 gives 10.
			Assert.Equal(13, pop.GetBoundsX());
			Assert.Equal(10, pop.GetBoundsY());
			// History read afterwards from further files is covered too.
			string older = Path.Combine(dir, "older.txt");
			File.WriteAllText(older, "name;x;y\na;30;1\nb;0;20\n");
			// Positions read as history also widen the bounds: x 30 gives 31, y 20 gives 21.
			Assert.True(pop.AddHistoryText(new string[] { older }, 1, ";", null));
			Assert.Equal(31, pop.GetBoundsX());
			Assert.Equal(21, pop.GetBoundsY());
		}

		[Fact]
		public void Locations_TakenFromTheNamedIndividualOfAnotherPopulation()
		{
			SpatialProject prj = new SpatialProject("p", "", "");
			SPopulation hosts = NewPopulation(prj, "Hosts", new int[] { 10, 20, 30 }, new int[] { 1, 2, 3 });
			SPopulation ticks = NewPopulation(prj, "Ticks", new int[] { 0, 0, 0 }, new int[] { 0, 0, 0 });
			ticks.AddAdditionalVar("Host", DataTypes.DataTypesEnum.TEXT, "3");
			// Tick 0 keeps the starting value "3", tick 1 names host "1", and tick 2 names no host
			// at all.
			ticks.GetIndividual(1).SetAddlVar(0, "1");
			ticks.GetIndividual(2).SetAddlVar(0, "nobody");
			prj.AddPopulation(hosts);
			prj.AddPopulation(ticks);

			ticks.SetXYBasedOnPopulation(0, 0);
			// Tick 0 goes to host "3" at (30, 3), tick 1 to host "1" at x 10, and tick 2, with no
			// match, keeps x 0.
			Assert.Equal(30, ticks.GetIndividual(0).GetX());
			Assert.Equal(3, ticks.GetIndividual(0).GetY());
			Assert.Equal(10, ticks.GetIndividual(1).GetX());
			Assert.Equal(0, ticks.GetIndividual(2).GetX());

			hosts.GetIndividual(2).SetX(25);
			// Copied positions do not follow later moves until they are applied again, which then
			// picks up x 25.
			ticks.ApplyXYBasedOnPopulation();
			Assert.Equal(25, ticks.GetIndividual(0).GetX());
		}

		[Fact]
		public void DrawStaticLocations_PlacesDotsOnTheScaledBounds()
		{
			SPopulation pop = new SPopulation(null, "p", new int[] { 50 }, new int[] { 25 }, 100, 50);
			using (Bitmap bmp = new Bitmap(40, 20))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				pop.DrawPopulationStaticLocations(g, BlendMethods.BlendMethodsEnum.Normal, 40, 20, 4, Color.Black, null, null, null, false, null, null);
				// Bounds 100 by 50 drawn at 40 by 20 scale by 0.4, so (50, 25) lands on pixel (20,
				// 10).
				Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(20, 10).ToArgb());
				Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(5, 5).ToArgb());

				g.Clear(Color.White);
				// The rectangle is the right half of the map as fractions, so the dot at map
				// fraction 0.5 falls on pixel x 0; alpha blending black over white gives a grey
				// with red between 100 and 160.
				pop.DrawPopulationStaticLocations(g, BlendMethods.BlendMethodsEnum.eBlendMethodAlpha, 40, 20, 4, Color.Black, null, null, null, false, null, new RectangleF(0.5f, 0, 0.5f, 1));
				Color c = bmp.GetPixel(0, 10);
				Assert.InRange(c.R, 100, 160);
			}
		}
	}
}
