/*
 * Exercises the plot layers of SpatialEngine by building small projects, rendering them onto white
 * bitmaps through Plot.GetPicture or a layer's own Draw, and sampling single pixels against
 * expected colours. The helpers build a one-population square project, move individuals, render
 * one layer at a square size and compare colours within a tolerance. AddHistoryStep records the
 * positions current at the time of the call as the next step, so the order of Move and
 * AddHistoryStep decides which step holds which position. Later tests cover zoomed pictures, AVI
 * output parsed chunk by chunk, layer reordering with drawn flags, and XML round trips.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BioLib;
using SpatialEngine;
using Xunit;

namespace Spatial.Tests
{
	public class PlotTests
	{
		/// <summary>
		/// Blend method passed to every render call in this class.
		/// </summary>
		private const BlendMethods.BlendMethodsEnum NORMAL = BlendMethods.BlendMethodsEnum.Normal;

		/// <summary>A project with one population of the given individuals in bounds x bounds.</summary>
		private static SpatialProject NewProject(int[] x, int[] y, int bounds)
		{
			// The third argument is the project's notes, left empty here.
			SpatialProject prj = new SpatialProject("p", TestUtil.NewTempDir(), "");
			// The same bounds serve for x and y, so the map is square; a picture of n pixels then
			// has n / bounds pixels per map unit, for example 10 per unit for bounds 10 drawn at
			// 100.
			prj.AddPopulation(new SPopulation(prj, "pop", x, y, bounds, bounds));
			return prj;
		}

		/// <summary>Moves individual i of the population to (x, y).</summary>
		private static void Move(SPopulation pop, int i, int x, int y)
		{
			pop.GetIndividual(i).SetX(x);
			pop.GetIndividual(i).SetY(y);
		}

		/// <summary>
		/// Each call builds a new Plot with no project, so a setting changed on the layer between
		/// calls shows in the next picture; the caller disposes the returned bitmap.
		/// </summary>
		private static Bitmap Picture(PlotLayer layer, int size)
		{
			Plot plot = new Plot("plot", null);
			plot.AddLayer(layer);
			return plot.GetPicture(Color.White, NORMAL, size, size);
		}

		/// <summary>
		/// Only R, G and B are compared, alpha is ignored; a tolerance of 1 absorbs the rounding of
		/// gradient midpoints.
		/// </summary>
		private static void AssertColor(Color expected, Color actual, int tolerance = 0)
		{
			Assert.True(Math.Abs(expected.R - actual.R) <= tolerance && Math.Abs(expected.G - actual.G) <= tolerance && Math.Abs(expected.B - actual.B) <= tolerance,
				"expected " + expected + " but was " + actual);
		}

		[Fact]
		public void LandscapeLayer_DrawsItsSubscape_OrInAFrameTheOneInForce()
		{
			string dir = TestUtil.NewTempDir();
			LandscapePicture land = new LandscapePicture();
			foreach (Color c in new Color[] { Color.Green, Color.Yellow })
			{
				string path = Path.Combine(dir, c.Name + ".png");
				using (Bitmap bmp = new Bitmap(8, 4))
				{
					using (Graphics g = Graphics.FromImage(bmp)) g.Clear(c);
					bmp.Save(path, ImageFormat.Png);
				}
				Assert.True(land.AddSubscape(path));
			}
			// Subscape 1 is in force from step 7 on; earlier steps fall back to subscape 0.
			land.SetSubscapeTransitionPointsAt(1, 7);
			SpatialProject prj = new SpatialProject("p", dir, "");
			prj.AddLandscape(land);

			// Rendered as a plot, the layer shows subscape 1, yellow, stretched over the whole
			// picture, so both corners are yellow.
			PlotLayerLandscape layer = new PlotLayerLandscape(prj, 0, 1);
			using (Bitmap bmp = Picture(layer, 50))
			{
				AssertColor(Color.Yellow, bmp.GetPixel(0, 0));
				AssertColor(Color.Yellow, bmp.GetPixel(49, 49));
			}
			using (Bitmap bmp = new Bitmap(50, 50))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				// The rectangle is the whole map as fractions; step 3 comes before the transition
				// at 7, so subscape 0, green, is drawn.
				layer.Draw(g, NORMAL, 50, 50, new RectangleF(0, 0, 1, 1), 3);
				AssertColor(Color.Green, bmp.GetPixel(25, 25));
				// Step 7 reaches the transition point, so the same call now draws subscape 1.
				layer.Draw(g, NORMAL, 50, 50, new RectangleF(0, 0, 1, 1), 7);
				AssertColor(Color.Yellow, bmp.GetPixel(25, 25));
			}
		}

		[Fact]
		public void StaticLocationsLayer_DrawsADotWhereEachIndividualStands_AtItsTimeStep()
		{
			// Bounds 100 drawn at 100 pixels gives one pixel per map unit.
			SpatialProject prj = NewProject(new int[] { 25 }, new int[] { 75 }, 100);
			SPopulation pop = prj.GetPopulation(0);
			// Step 0 records (25, 75); the move afterwards changes only the current position.
			pop.AddHistoryStep();
			Move(pop, 0, 75, 25);
			// Time step -1 draws the current positions, so the dot appears at (75, 25) and nothing
			// at the step-0 spot.
			PlotLayerPopulationStaticLocations layer = new PlotLayerPopulationStaticLocations("dots", 0, -1, prj, Color.Black, 4);

			using (Bitmap bmp = Picture(layer, 100))
			{
				AssertColor(Color.Black, bmp.GetPixel(75, 25));
				AssertColor(Color.White, bmp.GetPixel(25, 75));
			}
			// With step 0 selected the dot goes back to (25, 75) and the current spot is left
			// white.
			layer.SetTimeStep(0);
			using (Bitmap bmp = Picture(layer, 100))
			{
				AssertColor(Color.White, bmp.GetPixel(75, 25));
				AssertColor(Color.Black, bmp.GetPixel(25, 75));
			}
		}

		[Fact]
		public void HistoryLocationsLayer_JoinsEachIndividualsPositions_OverItsTimeSteps()
		{
			// History steps 0 and 1 hold (10, 50) and (90, 50).
			SpatialProject prj = NewProject(new int[] { 10 }, new int[] { 50 }, 100);
			SPopulation pop = prj.GetPopulation(0);
			pop.AddHistoryStep();
			Move(pop, 0, 90, 50);
			pop.AddHistoryStep();
			// Steps 0 to 1 are joined in red.
			PlotLayerPopulationHistoryLocations layer = new PlotLayerPopulationHistoryLocations("tracks", 0, 0, 1, prj, Color.Red);

			using (Bitmap bmp = Picture(layer, 100))
			{
				// (50, 50) is the midpoint of the line from (10, 50) to (90, 50); (50, 40) lies
				// ten pixels off it.
				AssertColor(Color.Red, bmp.GetPixel(50, 50));
				AssertColor(Color.White, bmp.GetPixel(50, 40));
			}
			// A range of the single step 0 has no second position to join to, so the midpoint
			// stays white.
			layer.SetTimeStepEnd(0);
			using (Bitmap bmp = Picture(layer, 100)) AssertColor(Color.White, bmp.GetPixel(50, 50));
		}

		[Fact]
		public void DensityLayer_ColoursEachCellOnTheGradient_ByTheIndividualsCounted()
		{
			// Two individuals at (1, 1) and four at (5, 5), on 10 x 10 map units drawn 100 x 100.
			SpatialProject prj = NewProject(new int[] { 1, 1, 5, 5, 5, 5 }, new int[] { 1, 1, 5, 5, 5, 5 }, 10);
			// Each map unit becomes a 10-pixel cell; counts are measured against 4 individuals at
			// the red end, and empty cells are left undrawn at first.
			PlotLayerPopulationStaticDensity layer = new PlotLayerPopulationStaticDensity("density", 0, -1, prj, Color.Blue, Color.Red, false, 4, 0, false);
			using (Bitmap bmp = Picture(layer, 100))
			{
				// Pixel (15, 15) is cell (1, 1) with 2 of 4 individuals, halfway from blue to red,
				// about (128, 0, 128); cell (5, 5) has 4 of 4 and is full red; cell (8, 8) is
				// empty and stays white.
				AssertColor(Color.FromArgb(128, 0, 128), bmp.GetPixel(15, 15), 1);
				AssertColor(Color.Red, bmp.GetPixel(55, 55));
				AssertColor(Color.White, bmp.GetPixel(85, 85));
			}

			// Empty cells are now painted in the minimum colour rather than left blank.
			layer.SetGradientDrawMin(true);
			using (Bitmap bmp = Picture(layer, 100)) AssertColor(Color.Blue, bmp.GetPixel(85, 85));

			// Radius 5: cells of 5 units; (5, 5) is within 5 of every cell centre, (1, 1) only of the first.
			layer.SetRadius(5);
			// Six individuals now mark the red end of the gradient.
			layer.SetGradientNumIndividuals(6);
			using (Bitmap bmp = Picture(layer, 100))
			{
				// The first cell counts all six, 6 of 6, so red; the last counts only the four at
				// (5, 5), 4 of 6 of the way, which gives red 255 × 2 / 3 ≈ 170 and blue 85.
				AssertColor(Color.Red, bmp.GetPixel(25, 25));
				AssertColor(Color.FromArgb(170, 0, 85), bmp.GetPixel(75, 75), 1);
			}

			// A criterion counts only its matching individuals, towards its own colour and number.
			IndividualCriteriaList criteria = new IndividualCriteriaList();
			// BuildCriteria returns -1 when every expression parses; "X < 3" matches only the two
			// at (1, 1).
			Assert.Equal(-1, criteria.BuildCriteria(prj.GetPopulation(0), new string[] { "X < 3" }));
			layer.SetRadius(0);
			// Lime reaches full strength at 2 matching individuals, which cell (1, 1) has.
			layer.SetColorCriteria(new Color[] { Color.Lime }, new int[] { 2 }, criteria);
			using (Bitmap bmp = Picture(layer, 100))
			{
				AssertColor(Color.Lime, bmp.GetPixel(15, 15));
				// Cell (5, 5) has no matching individual, so it takes the minimum colour that
				// SetGradientDrawMin(true) left on.
				AssertColor(Color.Blue, bmp.GetPixel(55, 55));
			}
		}

		[Fact]
		public void PieGraphLayer_SlicesCountTheMatchingIndividualsInsideTheRegion()
		{
			// Left half: three with X < 20 and one with X >= 20; the right half's three are outside the region.
			SpatialProject prj = NewProject(new int[] { 10, 10, 10, 30, 80, 80, 90 }, new int[] { 10, 20, 30, 40, 50, 60, 70 }, 100);
			IndividualCriteriaList criteria = new IndividualCriteriaList();
			// Criteria order matches the colour order given below: X < 20 is red, X >= 20 is blue.
			Assert.Equal(-1, criteria.BuildCriteria(prj.GetPopulation(0), new string[] { "X < 20", "X >= 20" }));
			double[,] regions = { { 0.25, 0.5, 0.5, 1, 0, 0.5, 0.5 } };
			PlotLayerPopulationHistoryPieGraph layer = new PlotLayerPopulationHistoryPieGraph("pies", 0, prj, 0, 0, 30, regions, new string[] { "West" },
				TitlePositions.TitlePositionsEnum.None, null, Color.Black, PlotLabelTypes.PlotLabelTypesEnum.None, null, Color.Black);
			// Three of the four counted individuals match red, so red takes 3 / 4 of the pie and
			// blue 1 / 4.
			layer.SetColorCriteria(new Color[] { Color.Red, Color.Blue }, criteria);

			// Slices run clockwise from the east: red over 270 degrees, then blue over the north-east quarter.
			using (Bitmap bmp = Picture(layer, 100))
			{
				// (65, 65) lies south-east of the centre, (35, 35) north-west, (65, 35)
				// north-east, and (5, 5) is outside the pie.
				AssertColor(Color.Red, bmp.GetPixel(65, 65));
				AssertColor(Color.Red, bmp.GetPixel(35, 35));
				AssertColor(Color.Blue, bmp.GetPixel(65, 35));
				AssertColor(Color.White, bmp.GetPixel(5, 5));
			}
		}

		[Fact]
		public void ZoomedPicture_IsCentredWhereAsked_AndTheGraphicsOverloadFillsOnlyItsArea()
		{
			// At 100 pixels the dot sits at pixel (75, 25) without zoom.
			SpatialProject prj = NewProject(new int[] { 75 }, new int[] { 25 }, 100);
			Plot plot = new Plot("plot", prj);
			plot.AddLayer(new PlotLayerPopulationStaticLocations("dots", 0, -1, prj, Color.Black, 4));

			// The view is centred on map fractions (0.75, 0.25) at zoom 2 in each axis, so the dot
			// moves to the picture centre and its unzoomed spot stays white.
			using (Bitmap bmp = plot.GetPicture(Color.White, NORMAL, 100, 100, 0.75f, 0.25f, 2, 2))
			{
				AssertColor(Color.Black, bmp.GetPixel(50, 50));
				AssertColor(Color.White, bmp.GetPixel(75, 25));
			}
			using (Bitmap bmp = new Bitmap(120, 120))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				// The red fill marks pixels the call must not touch.
				g.Clear(Color.Red);
				// Drawing fills only the 100 x 100 area of the 120 x 120 surface: (10, 10) inside
				// turns white, (110, 110) outside stays red.
				plot.GetPicture(g, Color.White, NORMAL, 100, 100, 0.75f, 0.25f, 2, 2);
				AssertColor(Color.Black, bmp.GetPixel(50, 50));
				AssertColor(Color.White, bmp.GetPixel(10, 10));
				AssertColor(Color.Red, bmp.GetPixel(110, 110));
			}
		}

		/// <summary>The chunks of a RIFF file region as (id, data offset, size), LIST entries as "LIST:type" followed by their contents.</summary>
		private static void ReadChunks(byte[] f, int pos, int end, List<Tuple<string, int, int>> chunks)
		{
			// Each chunk header is a 4-byte ASCII id and a 4-byte size, read by BitConverter in
			// the machine's byte order.
			while (pos < end)
			{
				string id = Encoding.ASCII.GetString(f, pos, 4);
				int size = BitConverter.ToInt32(f, pos + 4);
				if (id == "LIST")
				{
					chunks.Add(Tuple.Create("LIST:" + Encoding.ASCII.GetString(f, pos + 8, 4), pos + 8, size));
					// A LIST's contents start after its 4-byte type and end where its size ends,
					// so nested chunks go into the same flat list right after the LIST entry.
					ReadChunks(f, pos + 12, pos + 8 + size, chunks);
				}
				else chunks.Add(Tuple.Create(id, pos + 8, size));
				// Chunk data is padded to an even length, so size 5 advances 8 + 5 + 1 = 14 bytes.
				pos += 8 + size + (size & 1);
			}
			// The chunks must fill the region exactly; a size running past the end fails here.
			Assert.Equal(end, pos);
		}

		[Fact]
		public void CreateAnimation_WritesAnAviOfOneFramePerTimeStep_FromTheDrawnLayers()
		{
			// The individual stands at x 1, 5 and 8 in history steps 0 to 2; a hidden layer's dot stays at (5, 8).
			SpatialProject prj = NewProject(new int[] { 1 }, new int[] { 2 }, 10);
			SPopulation pop = prj.GetPopulation(0);
			// Each pass moves and then records, so steps 0, 1 and 2 hold x 1, 5 and 8.
			foreach (int x in new int[] { 1, 5, 8 })
			{
				Move(pop, 0, x, 2);
				pop.AddHistoryStep();
			}
			// Population 1 exists only for the hidden layer below.
			prj.AddPopulation(new SPopulation(prj, "other", new int[] { 5 }, new int[] { 8 }, 10, 10));
			Animation anim = new Animation("anim", prj);
			anim.AddLayer(new PlotLayerPopulationStaticLocations("dots", 0, -1, prj, Color.Black, 4));
			anim.AddLayer(new PlotLayerPopulationStaticLocations("hidden", 1, -1, prj, Color.Black, 4));
			anim.SetLayerDrawn(1, false);
			// Three recorded steps give a last step index of 2.
			Assert.Equal(2, anim.GetTimeStepEnd());

			string file = Path.Combine(TestUtil.NewTempDir(), "a.avi");
			ProgressBar bar = new ProgressBar();
			// Steps 0 to 2 in increments of 1 at 10 x 10 pixels and rate 5 make three frames.
			anim.CreateAnimation(file, bar, 0, 2, 1, Color.White, NORMAL, 10, 10, 5, "None");
			// The progress bar ends with one unit per frame.
			Assert.Equal(3, bar.Maximum);
			Assert.Equal(3, bar.Value);

			byte[] f = File.ReadAllBytes(file);
			Assert.Equal("RIFF", Encoding.ASCII.GetString(f, 0, 4));
			// The RIFF size counts every byte after the first eight.
			Assert.Equal(f.Length - 8, BitConverter.ToInt32(f, 4));
			Assert.Equal("AVI ", Encoding.ASCII.GetString(f, 8, 4));
			List<Tuple<string, int, int>> chunks = new List<Tuple<string, int, int>>();
			ReadChunks(f, 12, f.Length, chunks);
			List<string> ids = chunks.ConvertAll(c => c.Item1);
			Assert.Equal(new string[] { "LIST:hdrl", "avih", "LIST:strl", "strh", "strf", "LIST:movi", "00db", "00db", "00db", "idx1" }, ids.ToArray());

			// Item2 is the offset of each chunk's data, after its 8-byte header.
			int avih = chunks[1].Item2, strh = chunks[3].Item2, strf = chunks[4].Item2;
			// In the main AVI header, offset 16 is the total frame count and 32 and 36 are width
			// and height; in the stream header, 24 is the rate and 32 the length; in the bitmap
			// header, 4 and 8 are width and height and 14 the bit count.
			Assert.Equal(3, BitConverter.ToInt32(f, avih + 16));
			Assert.Equal(10, BitConverter.ToInt32(f, avih + 32));
			Assert.Equal(10, BitConverter.ToInt32(f, avih + 36));
			Assert.Equal("vids", Encoding.ASCII.GetString(f, strh, 4));
			Assert.Equal(5, BitConverter.ToInt32(f, strh + 24));
			Assert.Equal(3, BitConverter.ToInt32(f, strh + 32));
			Assert.Equal(10, BitConverter.ToInt32(f, strf + 4));
			Assert.Equal(10, BitConverter.ToInt32(f, strf + 8));
			Assert.Equal(24, BitConverter.ToInt16(f, strf + 14));
			// Each idx1 entry takes 16 bytes, one per frame.
			Assert.Equal(3 * 16, chunks[9].Item3);

			// Rows are bottom-up BGR, 30 bytes padded to 32.
			int[] xs = { 1, 5, 8 };
			for (int k = 0; k < 3; k++)
			{
				Tuple<string, int, int> frame = chunks[6 + k];
				Assert.Equal(32 * 10, frame.Item3);
				Func<int, int, Color> pixel = (x, y) =>
				{
					// Row 9 - y is read because rows run bottom-up; for y 2 that is row 7, at byte
					// 7 × 32 + x × 3 of the frame.
					int at = frame.Item2 + (9 - y) * 32 + x * 3;
					// Bytes are stored blue, green, red, so they are read back in reverse.
					return Color.FromArgb(f[at + 2], f[at + 1], f[at]);
				};
				// Frame k shows only step k's position in black.
				for (int j = 0; j < 3; j++) AssertColor(j == k ? Color.Black : Color.White, pixel(xs[j], 2));
				// The hidden layer's dot at (5, 8) never appears in any frame.
				AssertColor(Color.White, pixel(5, 8));
			}

			// The Windows codecs are stood in for by the same uncompressed frames; the choice is kept.
			anim.CreateAnimation(file, bar, 0, 2, 1, Color.White, NORMAL, 10, 10, 5, "MPEG 4");
			// The output is byte for byte the same as the first file.
			Assert.Equal(f, File.ReadAllBytes(file));
			Assert.Equal("MPEG 4", anim.GetCompressionMode());
		}

		[Fact]
		public void ReorderAndDeleteLayer_KeepEachLayerWithItsDrawnFlag()
		{
			SpatialProject prj = NewProject(new int[] { 1 }, new int[] { 1 }, 10);
			Animation anim = new Animation("anim", prj);
			foreach (string name in new string[] { "A", "B", "C" }) anim.AddLayer(new PlotLayerPopulationStaticLocations(name, 0, -1, prj, Color.Black, 2));
			// B, at index 1, is hidden.
			anim.SetLayerDrawn(1, false);

			// Layer 0 moves to index 2; each drawn flag travels with its layer, so B's false flag
			// is now at index 0.
			anim.ReorderLayer(0, 2);
			Assert.Equal("B C A", anim.GetLayer(0).GetName() + " " + anim.GetLayer(1).GetName() + " " + anim.GetLayer(2).GetName());
			Assert.Equal(new bool[] { false, true, true }, new bool[] { anim.GetLayerDrawn(0), anim.GetLayerDrawn(1), anim.GetLayerDrawn(2) });

			// Deleting index 1 removes C; A shifts down, still drawn.
			anim.DeleteLayer(1);
			Assert.Equal("B A", anim.GetLayer(0).GetName() + " " + anim.GetLayer(1).GetName());
			Assert.Equal(new bool[] { false, true }, new bool[] { anim.GetLayerDrawn(0), anim.GetLayerDrawn(1) });
		}

		[Fact]
		public void PlotsAndAnimations_RoundTripThroughXml()
		{
			SpatialProject prj = NewProject(new int[] { 1, 5 }, new int[] { 1, 5 }, 10);
			IndividualCriteriaList criteria = new IndividualCriteriaList();
			criteria.BuildCriteria(prj.GetPopulation(0), new string[] { "X < 3", "Name = 2" });
			PlotLayerPopulationHistoryPieGraph pie = new PlotLayerPopulationHistoryPieGraph("pies", 0, prj, 1, 4, 20,
				new double[,] { { 0.25, 0.5, 0.5, 1, 1, 0.1, 0.2 } }, new string[] { "West", "Extra" }, TitlePositions.TitlePositionsEnum.BottomLeft,
				new Font(FontFamily.GenericSansSerif, 9.5f, FontStyle.Bold | FontStyle.Italic), Color.Navy, PlotLabelTypes.PlotLabelTypesEnum.Percent, null, Color.Gray);
			pie.SetColorCriteria(new Color[] { Color.Red, Color.Blue }, criteria);
			// A density layer with every flag set and non-zero values, so each setting shows up in
			// the XML.
			PlotLayerPopulationStaticDensity density = new PlotLayerPopulationStaticDensity("density", 0, 3, prj, Color.Blue, Color.Red, true, 2.5, 4, true);
			density.SetColorCriteria(new Color[] { Color.Lime, Color.Teal }, new int[] { 3, 7 }, criteria);

			Plot plot = new Plot("plot", prj);
			plot.AddLayer(new PlotLayerLandscape(prj, 2, 1));
			plot.AddLayer(pie);
			plot.AddLayer(new PlotLayerPopulationHistoryLocations("tracks", 0, 2, 5, prj, Color.Orange));
			Animation anim = new Animation("anim", prj);
			anim.AddLayer(density);
			anim.AddLayer(new PlotLayerPopulationStaticLocations("dots", 0, 1, prj, Color.Black, 3));
			// The hidden flag must survive the round trip too.
			anim.SetLayerDrawn(0, false);

			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("Project");
			doc.AppendChild(root);
			root.AppendChild(plot.ToXML(doc));
			root.AppendChild(anim.ToXML(doc));
			// The first serialisation is kept as text to compare with the one made after reading
			// back.
			string plotXml = root.ChildNodes[0].OuterXml, animXml = root.ChildNodes[1].OuterXml;

			Plot plot2 = new Plot(doc.CreateNavigator().SelectSingleNode("Project/Plot"), doc, prj);
			Animation anim2 = new Animation(doc.CreateNavigator().SelectSingleNode("Project/Animation"), doc, prj, "");
			// Equal text shows every written setting was read back and written again the same way.
			Assert.Equal(plotXml, plot2.ToXML(doc).OuterXml);
			Assert.Equal(animXml, anim2.ToXML(doc).OuterXml);

			// Spot checks of values the text comparison cannot show by type: the criteria count,
			// font style, a label font kept null, a region value and a per-criterion count.
			PlotLayerPopulationHistoryPieGraph pie2 = (PlotLayerPopulationHistoryPieGraph)plot2.GetLayer(1);
			Assert.Equal(2, pie2.GetColorCriteria().GetNumCriteria());
			Assert.Equal(FontStyle.Bold | FontStyle.Italic, pie2.GetTitleFont().Style);
			Assert.Null(pie2.GetLabelFont());
			Assert.Equal(0.2, pie2.GetRegions()[0, 6]);
			Assert.False(anim2.GetLayerDrawn(0));
			Assert.Equal(7, ((PlotLayerPopulationStaticDensity)anim2.GetLayer(0)).GetColorCriteriaNumIndividuals(1));
		}
	}
}
