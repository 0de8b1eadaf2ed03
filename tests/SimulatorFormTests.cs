/*
 * Drives the simulator window and its dispersal-rule dialogs against a small project that each
 * test builds fresh: one picture landscape, two data landscapes and two populations over a 20 x 20
 * area. The constructor writes the landscape files into a temporary directory and registers them
 * in a fixed order, so every landscape and population index used later depends on that order.
 * Tests reach controls and handlers by name through TestUtil, set text or check state, then call
 * the handler or a dialog's OK. They read back both the forms' grids and the rule objects
 * themselves.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SpatialEngine;
using Xunit;

namespace Spatial.Tests
{
	/// <summary>
	/// The simulator window, the rule list and the rule dialogs as the program joins them. Where a
	/// handler would open a modal dialog, the dialog's class is driven directly, then the code that
	/// takes its result.
	/// </summary>
	public class SimulatorFormTests
	{
		/// <summary>
		/// xUnit creates a new instance for every test, so each test writes its files into a
		/// directory of its own.
		/// </summary>
		private readonly string m_Dir = TestUtil.NewTempDir();
		private readonly SpatialProject m_Prj;
		private readonly SPopulation m_A;
		private readonly SPopulation m_B;

		/// <summary>
		/// Landscapes: 0 "pic" (picture), 1 "data" (values 0..5), 2 "data01" (values 0..1).
		/// Populations: 0 "a" (40 individuals), 1 "b" (one at 3, 4); bounds 20 x 20.
		/// </summary>
		public SimulatorFormTests()
		{
			m_Prj = new SpatialProject("t", m_Dir, "");
			string png = Path.Combine(m_Dir, "pic.png");
			// The 20 x 20 image matches the populations' 20 x 20 bounds, and only the saved file
			// is used after the bitmap is disposed.
			using (Bitmap b = new Bitmap(20, 20))
			{
				using (Graphics g = Graphics.FromImage(b))
					g.Clear(Color.Gray);
				b.Save(png, System.Drawing.Imaging.ImageFormat.Png);
			}
			LandscapePicture pic = new LandscapePicture();
			// A failed load would shift every later landscape index, so it is caught here.
			Assert.True(pic.AddSubscape(png));
			pic.SetName("pic");
			m_Prj.AddLandscape(pic);
			// Registration order fixes the indices: 0 pic, 1 data, 2 data01.
			AddData("data", 5);
			AddData("data01", 1);
			// Forty individuals are seeded at random, so tests compare positions before and after
			// rather than exact places.
			m_A = new SPopulation(m_Prj, "a", 40, BioLib.SpatialSeedMethods.SpatialSeedMethodsEnum.Random, 20, 20);
			// Population b has a single individual at x = 3, y = 4, which the simulate test
			// expects to stay there.
			m_B = new SPopulation(m_Prj, "b", new int[] { 3 }, new int[] { 4 }, 20, 20);
			m_Prj.AddPopulation(m_A);
			m_Prj.AddPopulation(m_B);
		}

		/// <summary>A data landscape whose values run from 0 (west) to max (east).</summary>
		private void AddData(string name, float max)
		{
			// Each value depends on its column only: with max 5, column 0 gives 0, column 10 gives
			// 50 / 19 ≈ 2.63 and column 19 gives 5.
			float[,] v = new float[20, 20];
			for (int r = 0; r < 20; r++)
				for (int c = 0; c < 20; c++)
					v[r, c] = max * c / 19;
			LandscapeData l = new LandscapeData();
			Assert.True(l.AddSubscape(TestUtil.WriteAsciiGrid(m_Dir, name + ".asc", v)));
			l.SetName(name);
			m_Prj.AddLandscape(l);
		}

		private static void SetText(Form f, string field, string text)
		{
			TestUtil.Field<TextBox>(f, field).Text = text;
		}

		/// <summary>Presses OK on a rule dialog and checks it ended with OK.</summary>
		private static void PressOK(Form f)
		{
			// A DialogResult of OK shows that the dialog's checks passed and it accepted the
			// values.
			TestUtil.Click(f, "cmdOK_Click");
			Assert.Equal(DialogResult.OK, f.DialogResult);
		}

		/// <summary>Makes a rule with frmAddRule: checks the type's radio, fills it in with the given dialog, accepts it.</summary>
		private static DispersalRule[] AddRule(frmAddRule add, string radio, Func<DispersalRule, Form> fill)
		{
			// The radio is checked before NewRule runs, so the new rule has that radio's type; the
			// later IsType check bears this out.
			TestUtil.Field<RadioButton>(add, radio).Checked = true;
			DispersalRule rule = (DispersalRule)TestUtil.Call(add, "NewRule");
			// The rule dialog edits the rule object in place and is disposed once OK has been
			// pressed; Accept then takes the edited rule.
			using (Form f = fill(rule))
				PressOK(f);
			TestUtil.Call(add, "Accept", rule);
			Assert.Equal(DialogResult.OK, add.DialogResult);
			return add.GetRules();
		}

		/// <summary>
		/// Runs a handler while the modal dialogs it opens are answered: a file dialog is given
		/// the file and Open, a message box is closed. Returns the messages shown.
		/// </summary>
		private static System.Collections.Generic.List<string> Answering(string file, Action handler)
		{
			System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();
			// The callback runs for each modal form the handler opens. File dialogs are answered
			// with the path and Open and produce no message; every other form is read as a message
			// box and closed.
			TestUtil.AnsweringModals<Form>(handler, f =>
			{
				if (f.GetType().Name == "DialogForm")
				{
					object dlg = TestUtil.Field<object>(f, "owner");
					TestUtil.Field<ComboBox>(dlg, "fileNameComboBox").Text = file;
					TestUtil.Field<Button>(dlg, "openSaveButton").PerformClick();
				}
				else
				{
					messages.Add(TestUtil.Field<string>(f, "msgbox_text"));
					f.Close();
				}
			});
			return messages;
		}

		[Fact]
		public void SimulateMovesTheIncludedPopulationsAndReportsOnTheLabel()
		{
			// Each position is packed as x * 100 + y, so (3, 4) becomes 304; with coordinates
			// below 20 no two positions share a number.
			int[] x0 = new int[m_A.NumIndividuals()];
			for (int i = 0; i < x0.Length; i++)
				x0[i] = m_A.GetIndividual(i).GetX() * 100 + m_A.GetIndividual(i).GetY();
			using (frmSimulator sim = new frmSimulator(m_Prj))
			{
				// Row 2 is population b and column 1 its include flag, which starts checked;
				// clearing it excludes b from the run.
				Assert.True(Convert.ToBoolean(TestUtil.Field<C1FlexGrid>(sim, "fgPops")[2, 1]));
				TestUtil.Field<C1FlexGrid>(sim, "fgPops")[2, 1] = false;
				SetText(sim, "txtTimeSteps", "3");
				Label lbl = TestUtil.Field<Label>(sim, "lblSim");
				lbl.Text = "";

				// The run finishes inside the handler, so the label and the progress bar, which
				// ends at the step count of 3, can be read straight after it.
				TestUtil.Click(sim, "btnSimulate_Click");

				Assert.Equal("Ready.", lbl.Text);
				Assert.Equal(3, TestUtil.Field<ProgressBar>(sim, "progressBar1").Value);
			}
			// The window writes the step count and the include flags into the project's simulation
			// info.
			Assert.Equal(3, m_Prj.GetSimulationInfo().GetNumTimeSteps());
			Assert.False(m_Prj.GetSimulationInfo().GetIncludedPopulation(1));
			Assert.Equal(3, m_A.NumTimeStepsSimulated());
			// At least one individual must have moved, not all of them, because an individual may
			// stay where it is.
			bool moved = false;
			for (int i = 0; i < x0.Length; i++)
				moved |= x0[i] != m_A.GetIndividual(i).GetX() * 100 + m_A.GetIndividual(i).GetY();
			Assert.True(moved);
			// The excluded population is neither stepped nor moved.
			Assert.Equal(0, m_B.NumTimeStepsSimulated());
			Assert.Equal(3, m_B.GetIndividual(0).GetX());
			Assert.Equal(4, m_B.GetIndividual(0).GetY());
		}

		[Fact]
		public void RuleListStoresDistanceProbabilitiesOnlyWhenTheySumTo1()
		{
			// The simulator window is opened and closed before its rule list is used, in the same
			// order as in the program.
			new frmSimulator(m_Prj).Dispose();
			// A null third argument hands the list no new rules.
			using (frmDispersalRuleList f = new frmDispersalRuleList(m_Prj, 0, null))
			{
				C1FlexGrid probs = TestUtil.Field<C1FlexGrid>(f, "fgDefaultProbs");
				DispersalRuleList list = f.GetModifiedRuleList();

				// Raising distance 0 from 0.20 to 0.30 breaks the sum, so cell (1, 5) gets the
				// BadSum style and the list keeps 0.20.
				probs[1, 0] = 0.30;
				TestUtil.Call(f, "fgDefaultProbs_AfterEdit", null, null);
				Assert.Same(probs.Styles["BadSum"], probs.GetCellStyle(1, 5));
				Assert.Equal(0.20f, list.GetDefaultLoactionProbs()[0]);

				// Lowering distance 1 to 0.06 offsets the earlier +0.10 and brings the sum back to
				// 1, so both edits are stored at once.
				probs[1, 1] = 0.06;
				TestUtil.Call(f, "fgDefaultProbs_AfterEdit", null, null);
				Assert.Same(probs.Styles["Normal"], probs.GetCellStyle(1, 5));
				Assert.Equal(0.30f, list.GetDefaultLoactionProbs()[0]);
				Assert.Equal(0.06f, list.GetDefaultLoactionProbs()[1]);

				// A longer maximum distance adds zero cells, so the sum still holds.
				SetText(f, "txtMaxDist", "12");
				// A maximum distance of 12 gives 13 entries, distances 0 through 12; the default
				// of 11 entries is distances 0 through 10.
				TestUtil.Call(f, "txtMaxDist_Validated", null, null);
				Assert.Equal(13, list.GetDefaultLoactionProbs().Length);

				// The edits stay in the dialog's copy until the simulator takes it after OK.
				Assert.Equal(11, m_Prj.GetSimulationInfo().GetRuleList(0).GetDefaultLoactionProbs().Length);

				// From File: a file with a line that is no number is refused and changes nothing.
				string file = Path.Combine(m_Dir, "probs.txt");
				// One message is expected for the whole file, and both the text box and the list
				// length keep their values from before.
				File.WriteAllText(file, "0.5\nabc\n0.5\n");
				Assert.Single(Answering(file, () => TestUtil.Click(f, "btnFromFile_Click")));
				Assert.Equal("12", TestUtil.Field<TextBox>(f, "txtMaxDist").Text);
				Assert.Equal(13, list.GetDefaultLoactionProbs().Length);
			}
		}

		[Fact]
		public void RuleTestWindowShowsTheWeightsOfTheCheckedRules()
		{
			new frmSimulator(m_Prj).Dispose();
			// The wall rule reads landscape 1 and maps its values to a target range whose maximum
			// is 0.
			DispersalRuleLandscapeDataPerm wall = new DispersalRuleLandscapeDataPerm(m_Prj);
			wall.SetLandscapeIndex(1);
			wall.SetUseValsDirectly(false);
			wall.SetRangeTargetMax(0);
			// Rule list 1 belongs to population b, which the test window below is opened on.
			m_Prj.GetSimulationInfo().GetRuleList(1).Add(wall);
			using (frmDispersalRuleListTest t = new frmDispersalRuleListTest(m_Prj, 1))
			{
				Label top = TestUtil.Field<Label>(t, "lblProbMax");
				PictureBox pic = TestUtil.Field<PictureBox>(t, "pictureBox1");
				Image before = pic.Image;
				Assert.NotNull(before);
				// The expected text must not already be showing before the wall is checked, or the
				// assertion after the edit would prove nothing.
				Assert.NotEqual("Prob = 0.125000", top.Text);
				// With the wall checked only staying put remains: 0.20 / 8 in each direction.
				C1FlexGrid rules = TestUtil.Field<C1FlexGrid>(t, "fgRules");
				// Checking the rule's row alone does not redraw; the AfterEdit handler recomputes
				// the picture and the label.
				rules[1, 0] = true;
				TestUtil.Call(t, "fgRules_AfterEdit", rules, new RowColEventArgs(1, 0));
				Assert.Equal("Prob = 0.125000", top.Text);
				// Each redraw releases the picture it replaces.
				Assert.NotSame(before, pic.Image);
				// The replaced image must be disposed, not merely dropped.
				TestUtil.AssertDisposed(before);
			}
		}

		[Fact]
		public void PoissonAsksForAWholeNumberWithinTheMaximumDistance()
		{
			// The values btnPoisson_Click passes for a maximum distance of 10.
			using (frmAskInt ask = new frmAskInt("Poisson", "Enter an integer for the most likely distance moved.", 0, 10, 2))
			{
				// The last constructor argument is the starting value, read back through AskInt
				// before any edit.
				Assert.Equal(2, ask.AskInt);
				// Each bad value is refused: 11 lies above the maximum of 10, -1 below the minimum
				// of 0, 2.5 is no whole number, and the empty text is no number at all; CheckValue
				// returns something other than null for each.
				foreach (string bad in new string[] { "11", "-1", "2.5", "" })
				{
					SetText(ask, "txtValue", bad);
					Assert.NotNull(TestUtil.Call(ask, "CheckValue"));
				}
				SetText(ask, "txtValue", "10");
				// The maximum itself is accepted, so both bounds are inclusive.
				PressOK(ask);
				Assert.Equal(10, ask.AskInt);
			}
		}

		[Fact]
		public void RuleListAddsEditsAndDeletesRulesAndTheSimulatorTakesTheListOnOK()
		{
			using (frmSimulator sim = new frmSimulator(m_Prj))
			{
				DispersalRule[] rules;
				using (frmAddRule add = new frmAddRule(m_Prj, 0))
					rules = AddRule(add, "radioDataPerm", r =>
					{
						frmDispersalRuleLandscapeDataPerm d = new frmDispersalRuleLandscapeDataPerm(m_Prj, (DispersalRuleLandscapeDataPerm)r);
						SetText(d, "txtName", "perm");
						return d;
					});
				Assert.IsType<DispersalRuleLandscapeDataPerm>(Assert.Single(rules));

				// btnAdd_Click hands the rules to the list as the constructor's newRule does.
				using (frmDispersalRuleList f = new frmDispersalRuleList(m_Prj, 0, rules))
				{
					C1FlexGrid grid = TestUtil.Field<C1FlexGrid>(f, "fgRules");
					// One header row plus one row for the single rule.
					Assert.Equal(2, grid.Rows.Count);
					Assert.Equal("perm", grid[1, 0]);
					Assert.Equal(rules[0].ToString(), grid[1, 2]);

					// Editing, as btnOpen_Click does: the rule's dialog, then the table again.
					DispersalRule r = f.GetModifiedRuleList().GetRule(0);
					// The dialog edits the list's own rule object, so redrawing the table is
					// enough to show the new name.
					using (frmDispersalRuleLandscapeDataPerm d = new frmDispersalRuleLandscapeDataPerm(m_Prj, (DispersalRuleLandscapeDataPerm)r))
					{
						SetText(d, "txtName", "perm 2");
						PressOK(d);
					}
					TestUtil.Call(f, "DisplayRuleListInTable");
					Assert.Equal("perm 2", grid[1, 0]);

					PressOK(f);
					// fgPops_CellButtonClick after the list's OK.
					m_Prj.GetSimulationInfo().SetRuleList(0, f.GetModifiedRuleList());
					// DisplayInfo refreshes the grid, and column 2 of population a's row counts
					// its rules.
					TestUtil.Call(sim, "DisplayInfo");
					Assert.Equal(1, Convert.ToInt32(TestUtil.Field<C1FlexGrid>(sim, "fgPops")[1, 2]));
				}

				// Deleting, as btnDel_Click does after its Yes; without OK the project keeps the rule.
				using (frmDispersalRuleList f = new frmDispersalRuleList(m_Prj, 0, null))
				{
					// The deletion affects only the dialog's copy of the list, as the final
					// assertion on the project shows.
					f.GetModifiedRuleList().Delete(0);
					TestUtil.Call(f, "DisplayRuleListInTable");
					Assert.Equal(1, TestUtil.Field<C1FlexGrid>(f, "fgRules").Rows.Count);
				}
				Assert.Equal("perm 2", m_Prj.GetSimulationInfo().GetRuleList(0).GetRule(0).GetName());
			}
		}

		[Fact]
		public void SimulatorAddsARuleToAllPopulationsAndCopiesRules()
		{
			using (frmSimulator sim = new frmSimulator(m_Prj))
			{
				DispersalSimulatorInfo info = m_Prj.GetSimulationInfo();
				C1FlexGrid pops = TestUtil.Field<C1FlexGrid>(sim, "fgPops");
				DispersalRule[] rules;
				// Population index -1 builds a rule meant for every population.
				using (frmAddRule add = new frmAddRule(m_Prj, -1))
					rules = AddRule(add, "radioPopulation", r =>
					{
						frmDispersalRulePopulationAttraction d = new frmDispersalRulePopulationAttraction(m_Prj, (DispersalRulePopulationAttraction)r, -1);
						ComboBox cbo = TestUtil.Field<ComboBox>(d, "cboPopulation");
						// A rule for all populations may refer to any of them.
						Assert.Equal(2, cbo.Items.Count);
						cbo.SelectedIndex = 1;
						SetText(d, "txtName", "near b");
						return d;
					});

				// lnkAddRuleAllPops_LinkClicked after the dialog's OK.
				for (int i = 0; i < m_Prj.NumPopulations(); i++)
					info.GetRuleList(i).Add(rules);
				TestUtil.Call(sim, "DisplayInfo");
				// Both population rows now count one rule each.
				Assert.Equal(1, Convert.ToInt32(pops[1, 2]));
				Assert.Equal(1, Convert.ToInt32(pops[2, 2]));
				Assert.Equal(1, ((DispersalRulePopulationAttraction)info.GetRuleList(0).GetRule(0)).GetPopulationIndex());

				using (frmDispersalRuleCopy copy = new frmDispersalRuleCopy(m_Prj))
				{
					// Copies the rules of population a into population b, which then holds two
					// rules.
					TestUtil.Field<ComboBox>(copy, "cboSource").SelectedIndex = 0;
					TestUtil.Field<ComboBox>(copy, "cboTarget").SelectedIndex = 1;
					PressOK(copy);
				}
				TestUtil.Call(sim, "DisplayInfo");
				Assert.Equal(1, Convert.ToInt32(pops[1, 2]));
				Assert.Equal(2, Convert.ToInt32(pops[2, 2]));

				// Each population holds its own rules.
				info.GetRuleList(0).GetRule(0).SetName("renamed");
				// Each rule list keeps separate rule objects: renaming the rule in list 0 leaves
				// both of list 1's rules named "near b", though one came from the same array and
				// the other from the copy.
				Assert.Equal("near b", info.GetRuleList(1).GetRule(0).GetName());
				Assert.Equal("near b", info.GetRuleList(1).GetRule(1).GetName());
			}
		}

		[Fact]
		public void AddRuleOffersOnlyTheTypesTheProjectCanFill()
		{
			// This project has no landscapes and a single 5 x 5 population.
			SpatialProject prj = new SpatialProject("empty", m_Dir, "");
			prj.AddPopulation(new SPopulation(prj, "only", new int[] { 1 }, new int[] { 1 }, 5, 5));
			using (frmAddRule add = new frmAddRule(prj, 0))
			{
				foreach (string radio in new string[] { "radioDataAttract", "radioDataPerm", "radioDataRate", "radioLandscape", "radioPopulation" })
					Assert.False(TestUtil.Field<RadioButton>(add, radio).Enabled);
				// With no type available, OK stays disabled and no rules are produced.
				Assert.False(TestUtil.Field<Button>(add, "cmdOK").Enabled);
				Assert.Empty(add.GetRules());
			}
			// For all populations (-1) the single population may be referred to, so the population
			// type is chosen from the start.
			using (frmAddRule add = new frmAddRule(prj, -1))
				Assert.True(TestUtil.Field<RadioButton>(add, "radioPopulation").Checked);
			// Opened on such a project, the attract dialog's Defaults has no value range to take,
			// and OK says there is no data landscape.
			using (frmDispersalRuleLandscapeDataAttract d = new frmDispersalRuleLandscapeDataAttract(prj, new DispersalRuleLandscapeDataAttract(prj)))
			{
				// With no data landscape there is no range for Defaults to take, and the source
				// minimum keeps its starting text of "10".
				TestUtil.Click(d, "btnRangeDefaults_Click");
				Assert.Equal("10", TestUtil.Field<TextBox>(d, "txtSourceMin").Text);
				SetText(d, "txtName", "attract");
				Assert.Equal("The project has no data landscape for this rule.", TestUtil.Answering(() => TestUtil.Click(d, "cmdOK_Click")));
				Assert.NotEqual(DialogResult.OK, d.DialogResult);
			}
		}

		[Fact]
		public void LandscapeRuleDialogsOfferTheirLandscapeTypeAndWriteTheirValues()
		{
			DispersalRuleLandscapeDataPerm perm = new DispersalRuleLandscapeDataPerm(m_Prj);
			using (frmDispersalRuleLandscapeDataPerm d = new frmDispersalRuleLandscapeDataPerm(m_Prj, perm))
			{
				ComboBox cbo = TestUtil.Field<ComboBox>(d, "cboLandscape");
				// Only data landscapes are listed; the picture landscape is left out.
				Assert.Equal(new object[] { "data", "data01" }, new System.Collections.ArrayList(cbo.Items).ToArray());
				// Values 0..5 are no permeabilities, so they must be mapped.
				Assert.False(TestUtil.Field<RadioButton>(d, "radioUseValsDirectly").Enabled);
				Assert.True(TestUtil.Field<RadioButton>(d, "radioIndirect").Checked);
				SetText(d, "txtTargetMax", "1.5");
				// A target maximum of 1.5 is refused.
				Assert.NotNull(TestUtil.Call(d, "CheckTarget"));
				// Choosing data01, whose values run from 0 to 1, switches to direct use of the
				// values.
				cbo.SelectedIndex = 1;
				Assert.True(TestUtil.Field<RadioButton>(d, "radioUseValsDirectly").Checked);
				TestUtil.Field<RadioButton>(d, "radioIndirect").Checked = true;
				SetText(d, "txtSourceMin", "0.1");
				SetText(d, "txtSourceMax", "0.9");
				SetText(d, "txtTargetMin", "0.2");
				SetText(d, "txtTargetMax", "0.8");
				PressOK(d);
			}
			// Combo position 1 stands for project landscape 2, because the picture at index 0 is
			// left out of the list.
			Assert.Equal(2, perm.GetLandscapeIndex());
			Assert.False(perm.GetUseValsDirectly());
			Assert.Equal(new float[] { 0.1f, 0.9f, 0.2f, 0.8f },
				new float[] { perm.GetRangeSourceMin(), perm.GetRangeSourceMax(), perm.GetRangeTargetMin(), perm.GetRangeTargetMax() });

			DispersalRuleLandscapeDataRate rate = new DispersalRuleLandscapeDataRate(m_Prj);
			using (frmDispersalRuleLandscapeDataRate d = new frmDispersalRuleLandscapeDataRate(m_Prj, rate))
			{
				// Any values of 0 or more are rates.
				Assert.True(TestUtil.Field<RadioButton>(d, "radioUseValsDirectly").Checked);
				SetText(d, "txtTargetMin", "-0.5");
				// A negative target minimum is refused for rates.
				Assert.NotNull(TestUtil.Call(d, "CheckTarget"));
				SetText(d, "txtTargetMin", "0.5");
				SetText(d, "txtTargetMax", "3");
				SetText(d, "txtName", "rate");
				PressOK(d);
			}
			Assert.Equal(1, rate.GetLandscapeIndex());
			Assert.True(rate.GetUseValsDirectly());
			Assert.Equal("rate", rate.GetName());
			Assert.Equal(3f, rate.GetRangeTargetMax());

			DispersalRuleLandscape land = new DispersalRuleLandscape(m_Prj);
			using (frmDispersalRuleLandscape d = new frmDispersalRuleLandscape(m_Prj, land))
			{
				// Only the picture landscape is offered here.
				Assert.Equal("pic", Assert.Single(TestUtil.Field<ComboBox>(d, "cboLandscape").Items));
				SetText(d, "txtSourceMax", "2");
				// A source maximum of 2 is refused; Defaults then sets the source range to 0 and
				// 1, the values read back below.
				Assert.NotNull(TestUtil.Call(d, "CheckSource"));
				TestUtil.Click(d, "btnRangeDefaults_Click");
				TestUtil.Field<RadioButton>(d, "radioUseValsDirectly").Checked = true;
				// This dialog accepts a negative target minimum, unlike the rate dialog.
				SetText(d, "txtTargetMin", "-0.5");
				PressOK(d);
			}
			Assert.Equal(0, land.GetLandscapeIndex());
			Assert.True(land.GetUseValsDirectly());
			Assert.Equal(new float[] { 0, 1, -0.5f, 1 },
				new float[] { land.GetRangeSourceMin(), land.GetRangeSourceMax(), land.GetRangeTargetMin(), land.GetRangeTargetMax() });
		}

		[Fact]
		public void AttractDialogReopensOnItsDataLandscapeAfterAPictureLandscape()
		{
			DispersalRuleLandscapeDataAttract rule = new DispersalRuleLandscapeDataAttract(m_Prj);
			// Index 2 is data01, which follows the picture at index 0 and the data landscape at
			// index 1.
			rule.SetLandscapeIndex(2);
			using (frmDispersalRuleLandscapeDataAttract d = new frmDispersalRuleLandscapeDataAttract(m_Prj, rule))
			{
				Assert.Equal("data01", TestUtil.Field<ComboBox>(d, "cboLandscape").SelectedItem);
				// Because data01 runs from 0 to 1, reopening the dialog selects direct use of the
				// values.
				Assert.True(TestUtil.Field<RadioButton>(d, "radioUseValsDirectly").Checked);
				PressOK(d);
			}
			Assert.Equal(2, rule.GetLandscapeIndex());
		}

		[Fact]
		public void PopulationRuleDialogLeavesOutTheRulesOwnPopulationAndWritesItsValues()
		{
			DispersalRulePopulationAttraction rule = new DispersalRulePopulationAttraction(m_Prj);
			using (frmDispersalRulePopulationAttraction d = new frmDispersalRulePopulationAttraction(m_Prj, rule, 0))
			{
				// A rule for population 0 lists only the other population, b.
				Assert.Equal("b", Assert.Single(TestUtil.Field<ComboBox>(d, "cboPopulation").Items));
				// A radius of 0 is refused, so the value must be greater than zero.
				Assert.NotNull(TestUtil.Call(d, "CheckPositive", "0", "radius"));
				TestUtil.Field<RadioButton>(d, "radioRepel").Checked = true;
				SetText(d, "txtRadius", "4");
				SetText(d, "txtStrength", "0.5");
				PressOK(d);
			}
			// The only entry in the list maps back to project population 1.
			Assert.Equal(1, rule.GetPopulationIndex());
			Assert.False(rule.GetAttract());
			Assert.Equal(4f, rule.GetRadius());
			Assert.Equal(0.5f, rule.GetStrength());
		}
	}
}
