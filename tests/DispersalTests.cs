/*
 * Checks how a DispersalRuleList turns its rules into movement weights for 8 directions by 11
 * distances from a start cell, using ASCII grids, pictures and another population. It also covers
 * copying rule lists, saving simulation settings as XML, running a simulation and colour
 * gradients. Each test instance gets its own temporary directory and project, and AddData
 * registers 21 by 21 grids whose landscape index a rule is given. Weights are compared with the
 * default probability for the distance, divided by 8 and multiplied by a factor: 1 leaves a cell
 * unchanged and 0 excludes it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using SpatialEngine;
using Xunit;

namespace Spatial.Tests
{
	public class DispersalTests
	{
		/// <summary>
		/// No-data value written into grids, also used to mark single cells as having no data.
		/// </summary>
		private const float ND = -9999;
		private readonly string m_Dir = TestUtil.NewTempDir();
		private readonly SpatialProject m_Prj;
		/// <summary>
		/// Default probabilities for distances 0 to 10, read once per test instance.
		/// </summary>
		private readonly float[] m_P = new DispersalRuleList().GetDefaultLoactionProbs();

		public DispersalTests()
		{
			m_Prj = new SpatialProject("t", m_Dir, "");
		}

		/// <summary>A 21 x 21 grid of value v with the given cells (x, y, value) set, added to the project; returns its index.</summary>
		private int AddData(float v, params float[] cells)
		{
			// The grid is indexed [row, column], that is [y, x], while cells holds (x, y, value)
			// triples; (10, 7, -1) sets row 7, column 10.
			float[,] g = new float[21, 21];
			for (int r = 0; r < 21; r++)
				for (int c = 0; c < 21; c++)
					g[r, c] = v;
			for (int i = 0; i < cells.Length; i += 3)
				g[(int)cells[i + 1], (int)cells[i]] = cells[i + 2];
			LandscapeData l = new LandscapeData();
			// The file name uses the current landscape count so each grid gets its own file; the
			// new landscape is the last index.
			Assert.True(l.AddSubscape(TestUtil.WriteAsciiGrid(m_Dir, "g" + m_Prj.NumLandscapes() + ".asc", g, ND)));
			l.SetName("L" + m_Prj.NumLandscapes());
			m_Prj.AddLandscape(l);
			return m_Prj.NumLandscapes() - 1;
		}

		/// <summary>Weights from (x, y) on 21 x 21 bounds with the given rules.</summary>
		private static float[,] Weights(int x, int y, params DispersalRule[] rules)
		{
			DispersalRuleList list = new DispersalRuleList();
			list.Add(rules);
			// Loads the rules for time step 0 on 21 by 21 bounds before compiling the weights from
			// (x, y).
			list.PreloadRules(0, 21, 21);
			float yFromNorth = 0;
			return list.TestCompile(x, y, ref yFromNorth, null);
		}

		private void AssertWeight(float factor, int d, float actual)
		{
			// Expected weight = factor × default probability for distance d ÷ 8, compared to 5
			// decimal places. For example, factor 2 at distance 2 gives 2 × m_P[2] / 8.
			Assert.Equal(factor * m_P[d] / 8, actual, 5);
		}

		[Fact]
		public void WithoutRulesInUseTheWeightsAreTheDefaultProbabilitiesWithinBounds()
		{
			double rounded = 0;
			foreach (float f in m_P)
				rounded += double.Parse(f.ToString("0.00"));
			Assert.Equal(11, m_P.Length);
			Assert.True(Math.Abs(rounded - 1) < 0.001);

			DispersalRuleLandscapeDataAttract forbid = new DispersalRuleLandscapeDataAttract(m_Prj);
			forbid.SetLandscapeIndex(AddData(-1));
			DispersalRuleList list = new DispersalRuleList();
			list.Add(forbid);
			list.PreloadRules(0, 21, 21);
			float yFromNorth = 0;
			// Passing { false } for the one rule gives the defaults despite its grid of -1, which
			// would otherwise forbid every cell.
			float[,] w = list.TestCompile(10, 10, ref yFromNorth, new bool[] { false });
			// Rows are the 8 directions and columns the 11 distances.
			Assert.Equal(8, w.GetLength(0));
			Assert.Equal(11, w.GetLength(1));
			for (int d = 0; d <= 10; d++)
				for (int k = 0; k < 8; k++)
					AssertWeight(1, d, w[k, d]);

			// From x = 1 westwards (direction 6) only distances 0 and 1 stay within the bounds.
			w = list.TestCompile(1, 10, ref yFromNorth, new bool[] { false });
			AssertWeight(1, 1, w[6, 1]);
			Assert.Equal(0, w[6, 2]);
			// Direction 7 also leaves the bounds by distance 5 from x = 1, while east (direction
			// 2) reaches only x = 6.
			Assert.Equal(0, w[7, 5]);
			AssertWeight(1, 5, w[2, 5]);
		}

		[Fact]
		public void AttractivenessScalesTheDestinationAndFollowsTheSubscapeInForce()
		{
			// Start (10, 10): -1 three north, 1 two east, no data two west.
			int l = AddData(0, 10, 7, -1, 12, 10, 1, 8, 10, ND);
			DispersalRuleLandscapeDataAttract rule = new DispersalRuleLandscapeDataAttract(m_Prj);
			rule.SetLandscapeIndex(l);
			// Used directly, the value v gives factor 1 + v: -1 north at distance 3 gives 0, and 1
			// east at distance 2 gives 2. The no-data cell west keeps factor 1. Direction 0 is
			// north, 2 east, 4 south and 6 west.
			float[,] w = Weights(10, 10, rule);
			Assert.Equal(0, w[0, 3]);
			AssertWeight(2, 2, w[2, 2]);
			AssertWeight(1, 3, w[4, 3]);
			AssertWeight(1, 2, w[6, 2]);

			// Mapped: -1..1 onto -1..0, so 0 gives factor 0.5; no data still 1.
			rule.SetUseValsDirectly(false);
			rule.SetRangeSourceMin(-1);
			rule.SetRangeSourceMax(1);
			rule.SetRangeTargetMin(-1);
			rule.SetRangeTargetMax(0);
			w = Weights(10, 10, rule);
			AssertWeight(0.5f, 3, w[4, 3]);
			AssertWeight(1, 2, w[2, 2]);
			AssertWeight(1, 2, w[6, 2]);

			// A second subscape of -1 everywhere takes over from time step 3.
			LandscapeData data = (LandscapeData)m_Prj.GetLandscape(l);
			float[,] minus = new float[21, 21];
			for (int r = 0; r < 21; r++)
				for (int c = 0; c < 21; c++)
					minus[r, c] = -1;
			Assert.True(data.AddSubscape(TestUtil.WriteAsciiGrid(m_Dir, "minus.asc", minus, ND)));
			// The second subscape (index 1) takes over at time step 3. Step 2 still gives factor 2
			// east; step 3 gives 0 everywhere.
			data.SetSubscapeTransitionPointsAt(1, 3);
			rule.SetUseValsDirectly(true);
			DispersalRuleList list = new DispersalRuleList();
			list.Add(rule);
			float yFromNorth = 0;
			list.PreloadRules(2, 21, 21);
			AssertWeight(2, 2, list.TestCompile(10, 10, ref yFromNorth, null)[2, 2]);
			list.PreloadRules(3, 21, 21);
			Assert.Equal(0, list.TestCompile(10, 10, ref yFromNorth, null)[2, 2]);
		}

		[Fact]
		public void PermeabilityMultipliesOverTheCellsCrossed()
		{
			// A wall of 0 on row 7 (three north of the start) and a row of 0.5 on row 12.
			float[] cells = new float[21 * 6];
			// Six floats per column hold two triples, one for row 7 and one for row 12.
			for (int c = 0; c < 21; c++)
			{
				cells[c * 6] = c; cells[c * 6 + 1] = 7; cells[c * 6 + 2] = 0;
				cells[c * 6 + 3] = c; cells[c * 6 + 4] = 12; cells[c * 6 + 5] = 0.5f;
			}
			DispersalRuleLandscapeDataPerm rule = new DispersalRuleLandscapeDataPerm(m_Prj);
			rule.SetLandscapeIndex(AddData(1, cells));
			float[,] w = Weights(10, 10, rule);
			// North, distance 2 stops at row 8, but distance 3 reaches the wall and everything
			// beyond it is 0. Diagonal 7 crosses row 7 by distance 5. South, the single 0.5 cell
			// halves both distance 2 and distance 6, while east is untouched.
			AssertWeight(1, 2, w[0, 2]);
			Assert.Equal(0, w[0, 3]);
			Assert.Equal(0, w[0, 6]);
			Assert.Equal(0, w[7, 5]);
			AssertWeight(1, 1, w[4, 1]);
			AssertWeight(0.5f, 2, w[4, 2]);
			AssertWeight(0.5f, 6, w[4, 6]);
			AssertWeight(1, 6, w[2, 6]);
		}

		[Fact]
		public void RateAtTheStartingCellScalesTheDistances()
		{
			DispersalRuleLandscapeDataRate rule = new DispersalRuleLandscapeDataRate(m_Prj);
			// Rate 2 at the start cell doubles the distances: weight at distance 2d equals the
			// default for d, odd distances get 0, and distance 10 takes distance 5's default.
			rule.SetLandscapeIndex(AddData(1, 10, 10, 2));
			float[,] w = Weights(10, 10, rule);
			for (int k = 0; k < 8; k++)
			{
				AssertWeight(1, 0, w[k, 0]);
				Assert.Equal(0, w[k, 1]);
				AssertWeight(1, 1, w[k, 2]);
				Assert.Equal(0, w[k, 3]);
				AssertWeight(1, 5, w[k, 10]);
			}
			// Elsewhere the rate is 1.
			AssertWeight(1, 1, Weights(10, 11, rule)[0, 1]);
		}

		[Fact]
		public void PictureBrightnessMapsToAttractiveness()
		{
			// Rows 0..8 black, the rest white; new rules map brightness 0..1 onto -1..1.
			string file = Path.Combine(m_Dir, "p.png");
			using (Bitmap b = new Bitmap(21, 21))
			{
				for (int y = 0; y < 21; y++)
					for (int x = 0; x < 21; x++)
						b.SetPixel(x, y, y <= 8 ? Color.Black : Color.White);
				b.Save(file, System.Drawing.Imaging.ImageFormat.Png);
			}
			LandscapePicture pic = new LandscapePicture();
			Assert.True(pic.AddSubscape(file));
			pic.SetName("pic");
			// The empty grid is added first so the picture is landscape 1, which a new
			// DispersalRuleLandscape is expected to point at.
			AddData(0);
			m_Prj.AddLandscape(pic);
			DispersalRuleLandscape rule = new DispersalRuleLandscape(m_Prj);
			Assert.Equal(1, rule.GetLandscapeIndex());
			// From row 15, north distance 2 reaches white row 13 (brightness 1, factor 2), and
			// distance 9 reaches black row 6 (factor 0).
			float[,] w = Weights(10, 15, rule);
			AssertWeight(2, 2, w[0, 2]);
			Assert.Equal(0, w[0, 9]);
		}

		[Fact]
		public void OtherPopulationAttractsOrRepelsWithinTheRadius()
		{
			// Two individuals at (10, 5) and (11, 5). With radius 1 and strength 0.5, two within
			// reach give 1 + 2 × 0.5 = 2 and one gives 1.5.
			m_Prj.AddPopulation(new SPopulation(m_Prj, "other", new int[] { 10, 11 }, new int[] { 5, 5 }, 21, 21));
			DispersalRulePopulationAttraction rule = new DispersalRulePopulationAttraction(m_Prj);
			rule.SetPopulationIndex(0);
			rule.SetRadius(1);
			rule.SetStrength(0.5f);
			float[,] w = Weights(10, 10, rule);
			AssertWeight(2, 5, w[0, 5]);	// both within 1 of (10, 5)
			AssertWeight(1.5f, 4, w[0, 4]);	// only (10, 5) within 1 of (10, 6)
			AssertWeight(1, 3, w[0, 3]);
			rule.SetAttract(false);
			w = Weights(10, 10, rule);
			// Repelling, the cell with both individuals in reach gets factor 0.5.
			AssertWeight(0.5f, 5, w[0, 5]);
			AssertWeight(1, 3, w[0, 3]);
		}

		[Fact]
		public void ListsHoldTheirOwnCopiesOfTheRules()
		{
			DispersalRuleLandscapeDataAttract rule = new DispersalRuleLandscapeDataAttract(m_Prj);
			DispersalRuleList list = new DispersalRuleList();
			list.Add(rule);
			rule.SetName("changed");
			// The list stored its own copy, so renaming the original afterwards leaves "New Rule".
			Assert.Equal("New Rule", list.GetRule(0).GetName());

			DispersalRuleList copy = list.Copy();
			((DispersalRuleLandscapeDataAttract)copy.GetRule(0)).SetRangeTargetMax(0.5f);
			copy.SetDefaultLocationProbs(new float[] { 1 });
			copy.Delete(0);
			Assert.Equal(1, list.NumRules());
			Assert.Equal(1, ((DispersalRuleLandscapeDataAttract)list.GetRule(0)).GetRangeTargetMax());
			Assert.Equal(11, list.GetDefaultLoactionProbs().Length);
		}

		[Fact]
		public void SimulationInfoIsSavedAndReadBack()
		{
			m_Prj.AddPopulation(new SPopulation(m_Prj, "a", new int[] { 1 }, new int[] { 1 }, 21, 21));
			DispersalSimulatorInfo info = new DispersalSimulatorInfo(m_Prj);
			info.SetNumTimeSteps(7);
			// Population 1 does not exist yet; its setting and rule list are kept for it.
			info.SetIncludedPopulation(1, false);	// a population added later
			DispersalRuleList list = info.GetRuleList(1);
			list.SetDefaultLocationProbs(new float[] { 0.25f, 0.75f });
			DispersalRulePopulationAttraction pop = new DispersalRulePopulationAttraction(m_Prj);
			pop.SetName("p");
			pop.SetAttract(false);
			pop.SetRadius(2.5f);
			DispersalRuleLandscapeDataRate rate = new DispersalRuleLandscapeDataRate(m_Prj);
			rate.SetLandscapeIndex(3);
			rate.SetUseValsDirectly(false);
			rate.SetRangeSourceMax(8.5f);
			list.Add(new DispersalRule[] { pop, rate });

			XmlDocument doc = new XmlDocument();
			doc.AppendChild(info.ToXML(doc));
			Assert.Equal("SimulationInfo", doc.DocumentElement.Name);
			// Rebuilds the settings from the saved element.
			DispersalSimulatorInfo back = new DispersalSimulatorInfo(doc.DocumentElement.CreateNavigator(), doc, m_Prj);

			Assert.Equal(7, back.GetNumTimeSteps());
			// Populations are included by default.
			Assert.True(back.GetIncludedPopulation(0));
			Assert.False(back.GetIncludedPopulation(1));
			Assert.Equal(new float[] { 0.25f, 0.75f }, back.GetRuleList(1).GetDefaultLoactionProbs());
			Assert.Equal(2, back.GetRuleList(1).NumRules());
			DispersalRulePopulationAttraction pop2 = (DispersalRulePopulationAttraction)back.GetRuleList(1).GetRule(0);
			Assert.Equal("p", pop2.GetName());
			Assert.False(pop2.GetAttract());
			Assert.Equal(2.5f, pop2.GetRadius());
			DispersalRuleLandscapeDataRate rate2 = (DispersalRuleLandscapeDataRate)back.GetRuleList(1).GetRule(1);
			Assert.Equal(3, rate2.GetLandscapeIndex());
			Assert.False(rate2.GetUseValsDirectly());
			Assert.Equal(8.5f, rate2.GetRangeSourceMax());

			// Deleting population 0 moves population 1's settings (and references to it) down.
			pop2.SetPopulationIndex(1);
			back.DeletePopulation(0);
			Assert.False(back.GetIncludedPopulation(0));
			Assert.Equal(0, pop2.GetPopulationIndex());
		}

		[Fact]
		public void SimulateMovesIncludedPopulationsWithinBoundsAndRecordsEachStep()
		{
			// 40 individuals seeded at random on 12 by 9 bounds, and one fixed individual at (3,
			// 4) that will be excluded.
			SPopulation moving = new SPopulation(m_Prj, "m", 40, BioLib.SpatialSeedMethods.SpatialSeedMethodsEnum.Random, 12, 9);
			SPopulation still = new SPopulation(m_Prj, "s", new int[] { 3 }, new int[] { 4 }, 12, 9);
			m_Prj.AddPopulation(moving);
			m_Prj.AddPopulation(still);
			DispersalSimulatorInfo info = new DispersalSimulatorInfo(m_Prj);
			info.SetNumTimeSteps(6);
			info.SetIncludedPopulation(1, false);
			m_Prj.SetSimulationInfo(info);
			bool moved = false;

			ProgressBar bar = new ProgressBar();
			Label label = new Label();
			// Runs the project's simulation settings; the bar ends at 6, one per time step.
			new DispersalSimulator(m_Prj).Simulate(bar, label);

			Assert.Equal(6, moving.NumTimeStepsSimulated());
			Assert.Equal(6, bar.Value);
			for (int t = 0; t < 6; t++)
				for (int i = 0; i < moving.NumIndividuals(); i++)
				{
					BioLib.Individual ind = moving.GetHistoryIndividual(t, i);
					Assert.InRange(ind.GetX(), 0, 11);
					Assert.InRange(ind.GetY(), 0, 8);
					// Each step is compared with step 0; across 40 individuals and 6 steps at
					// least one is expected to have moved.
					moved |= ind.GetX() != moving.GetHistoryIndividual(0, i).GetX() || ind.GetY() != moving.GetHistoryIndividual(0, i).GetY();
				}
			Assert.True(moved);
			// The excluded population gets no history and keeps its position.
			Assert.Equal(0, still.NumTimeStepsSimulated());
			Assert.Equal(3, still.GetIndividual(0).GetX());
			Assert.Equal(4, still.GetIndividual(0).GetY());
		}

		[Fact]
		public void ColorGradientIsLinearAndClamped()
		{
			ColorGradient g = new ColorGradient(0, 10, Color.FromArgb(0, 0, 100), Color.FromArgb(200, 100, 0));
			// Halfway between (0, 0, 100) and (200, 100, 0) is (100, 50, 50). Values below 0 clamp
			// to the start colour and values at or above 10 to the end colour.
			Assert.Equal(Color.FromArgb(100, 50, 50).ToArgb(), g.GetGradientColor(5).ToArgb());
			Assert.Equal(Color.FromArgb(0, 0, 100).ToArgb(), g.GetGradientColor(-3).ToArgb());
			Assert.Equal(Color.FromArgb(200, 100, 0).ToArgb(), g.GetGradientColor(10).ToArgb());
			Assert.Equal(Color.FromArgb(200, 100, 0).ToArgb(), g.GetGradientColor(42).ToArgb());
			// When min equals max, the value 2 gives the end colour.
			Assert.Equal(Color.Red.ToArgb(), new ColorGradient(2, 2, Color.Blue, Color.Red).GetGradientColor(2).ToArgb());
		}
	}
}
