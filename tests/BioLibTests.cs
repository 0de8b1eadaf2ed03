/*
 * Exercises the BioLib population model: loading individuals from delimited text and XML, writing
 * XML and reading it back, appending history time steps, adding typed additional variables,
 * applying dynamic amounts and parsing selection criteria. A nested subclass exposes the protected
 * loaders so each fact can build a population straight from a file in a fresh temporary directory.
 * Most facts start from the same three individuals, so additional variables 0 and 1 are always Age
 * and Sex, and any variable a test adds takes the next index, starting at 2.
 */
using System;
using System.IO;
using BioLib;
using Xunit;

namespace Spatial.Tests
{
	public class BioLibTests
	{
		/// <summary>Population's constructor and loaders are protected; this opens them to the tests.</summary>
		private class TestPopulation : Population
		{
			/// <summary>
			/// Sets the inherited m_Initialized flag before any loader runs, since these tests fill
			/// the population only through the loaders.
			/// </summary>
			public TestPopulation() { m_Initialized = true; }
			public bool ReadText(string file, int headers, string delimiter) { return LoadText(file, headers, delimiter); }
			public bool ReadXML(string file) { return LoadXML(file); }
		}

		/// <summary>
		/// Overwrites any file already at dir/name and returns the full path so it can be passed
		/// straight to a loader.
		/// </summary>
		private static string Write(string dir, string name, string text)
		{
			string path = Path.Combine(dir, name);
			File.WriteAllText(path, text);
			return path;
		}

		/// <summary>Individuals a, b, c with Age (INTEGER) and Sex (TEXT).</summary>
		private static TestPopulation ThreeAnimals()
		{
			// After Name, X and Y become the coordinates, and Age and Sex become additional
			// variables 0 and 1.
			string file = Write(TestUtil.NewTempDir(), "herd.txt", "Name;X;Y;Age;Sex\na;10;20;1;F\nb;150;30;3;M\nc;200;40;6;F\n");
			TestPopulation pop = new TestPopulation();
			Assert.True(pop.ReadText(file, 1, ";"));
			return pop;
		}

		[Fact]
		public void LoadText_SkipsHeadersSplitsOnDelimiterAndInfersVariables()
		{
			string dir = TestUtil.NewTempDir();
			// Two header lines are skipped: a title and the column names. The blank line between
			// d1 and d2 must not count as an individual, and the delimiter ", " includes the
			// space.
			string file = Write(dir, "deer.txt", "Deer survey\nName, X, Y, Age, Weight, Sex, Tagged\nd1, 10, 20.6, 3, 41.5, F, true\n\nd2, 30, 40, 5, 38, M, False\n");
			TestPopulation pop = new TestPopulation();
			Assert.True(pop.ReadText(file, 2, ", "));

			// The population name is the file name without its extension: "deer.txt" gives "deer".
			Assert.Equal("deer", pop.Name());
			Assert.Equal(2, pop.NumIndividuals());
			Assert.Equal(new[] { "Age", "Weight", "Sex", "Tagged" }, new[] { pop.GetAdditionalVarName(0), pop.GetAdditionalVarName(1), pop.GetAdditionalVarName(2), pop.GetAdditionalVarName(3) });
			// Types are inferred from the values: "3" is INTEGER, "41.5" DECIMAL, "F" TEXT and
			// "true" BOOLEAN. d2's "False" still reads as a boolean despite the capital letter.
			Assert.Equal(DataTypes.DataTypesEnum.INTEGER, pop.GetAdditionalVarType(0));
			Assert.Equal(DataTypes.DataTypesEnum.DECIMAL, pop.GetAdditionalVarType(1));
			Assert.Equal(DataTypes.DataTypesEnum.TEXT, pop.GetAdditionalVarType(2));
			Assert.Equal(DataTypes.DataTypesEnum.BOOLEAN, pop.GetAdditionalVarType(3));
			Individual d2 = pop.GetIndividual((object)"d2");
			Assert.Equal(30, d2.GetX());
			Assert.Equal(5, d2.GetAddlVar(0));
			// d2's Weight "38" comes back as 38.0 because the column was inferred as DECIMAL.
			Assert.Equal(38.0, d2.GetAddlVar(1));
			Assert.Equal(false, d2.GetAddlVar(3));
			// d1's Y of 20.6 becomes 21, so fractional coordinates are rounded rather than
			// truncated.
			Assert.Equal(21, pop.GetIndividual(0).GetY());

			// A header line that does not fit the data gives Var1.., and a line without x, y fails.
			TestPopulation plain = new TestPopulation();
			// The single header field cannot name the one extra column, so names fall back to
			// Var1, numbered from 1.
			Assert.True(plain.ReadText(Write(dir, "p.txt", "just a title\na;1;2;x\n"), 1, ";"));
			Assert.Equal("Var1", plain.GetAdditionalVarName(0));
			// The row has a name and an X but no Y, so the load reports false instead of throwing.
			Assert.False(new TestPopulation().ReadText(Write(dir, "bad.txt", "a;1\n"), 0, ";"));
		}

		[Fact]
		public void LoadXML_ReadsPopulationElementAndIgnoresUnknownChildren()
		{
			string file = Write(TestUtil.NewTempDir(), "pop.xml",
				"<Population><Name>Voles</Name><BoundsX>500</BoundsX>" +
				"<PopVar><Name>Season</Name><Value>Spring</Value></PopVar>" +
				"<AdditionalVar><Name>Mass</Name><Type>DECIMAL</Type><DynamicAmount>0.5</DynamicAmount></AdditionalVar>" +
				"<Individuals><Individual Name=\"v1\" X=\"5\" Y=\"6\"><Value>12.25</Value></Individual></Individuals>" +
				"<History><TimeStep><Individual Name=\"v1\" X=\"1\" Y=\"2\"><Value>11</Value></Individual></TimeStep></History></Population>");
			TestPopulation pop = new TestPopulation();
			Assert.True(pop.ReadXML(file));

			Assert.Equal("Voles", pop.Name());
			Assert.Equal("Season", pop.GetPopVarName(0));
			Assert.Equal("Spring", pop.GetPopVarVal(0));
			Assert.Equal(0.5, pop.GetAdditionalVarDynamicAmount(0));
			Assert.Equal(12.25, pop.GetIndividual(0).GetAddlVar(0));
			// One TimeStep element gives one simulated step. Its "11" is read as 11.0 because Mass
			// is DECIMAL.
			Assert.Equal(1, pop.NumTimeStepsSimulated());
			Assert.Equal(11.0, pop.GetHistoryIndividual(0, 0).GetAddlVar(0));
			// Content that is not XML makes the loader return false.
			Assert.False(new TestPopulation().ReadXML(Write(TestUtil.NewTempDir(), "no.xml", "not xml")));
		}

		[Fact]
		public void ToXML_WritesFileThatReadsBackTheSamePopulation()
		{
			TestPopulation pop = ThreeAnimals();
			pop.AddAdditionalVar("Mass", DataTypes.DataTypesEnum.DECIMAL, "0.1");
			// Index 0 is Age, so the dynamic amount goes on the integer variable rather than on
			// Mass.
			pop.SetAdditionalVarDynamicAmount(0, -2);
			// Snapshots a at X 10 before the next line moves it, so the history and the current
			// state differ when written.
			pop.AddHistoryStep();
			pop.GetIndividual(0).SetX(99);
			string file = Path.Combine(TestUtil.NewTempDir(), "out.xml");

			// On success the returned message contains the output path.
			Assert.Contains(file, pop.ToXML(file));
			TestPopulation back = new TestPopulation();
			Assert.True(back.ReadXML(file));
			Assert.Equal(pop.Name(), back.Name());
			Assert.Equal(3, back.NumAdditionalVars());
			Assert.Equal(DataTypes.DataTypesEnum.DECIMAL, back.GetAdditionalVarType(2));
			Assert.Equal(-2.0, back.GetAdditionalVarDynamicAmount(0));
			Assert.Equal(99, back.GetIndividual(0).GetX());
			// Every individual was seeded with Mass 0.1; index 2 is c.
			Assert.Equal(0.1, back.GetIndividual(2).GetAddlVar(2));
			Assert.Equal("M", back.GetIndividual(1).GetAddlVar(1));
			// History step 0 still holds X 10, so the snapshot was not changed by SetX(99).
			Assert.Equal(10, back.GetHistoryIndividual(0, 0).GetX());
			// A failed write still returns a message instead of throwing.
			Assert.DoesNotContain("exported to", pop.ToXML(Path.Combine(file, "missing", "x.xml")));
		}

		[Fact]
		public void History_FilesAreAddedOldestFirstAndStepsAreCopies()
		{
			string dir = TestUtil.NewTempDir();
			TestPopulation pop = ThreeAnimals();
			// An empty file list succeeds and adds no steps.
			Assert.True(pop.AddHistoryText(new string[0], 1, ";", null));
			Assert.Equal(0, pop.NumTimeStepsSimulated());

			string t0 = Write(dir, "t0.txt", "h\na;1;1;1;F\n");
			string t1 = Write(dir, "t1.txt", "h\na;2;2;1;F\nb;3;3;2;M\n");
			// The second file is missing, so the whole batch is rejected: t0 is not kept either.
			Assert.False(pop.AddHistoryText(new[] { t0, Path.Combine(dir, "none.txt") }, 1, ";", null));
			Assert.Equal(0, pop.NumTimeStepsSimulated());
			// Files become steps in array order: t0 is step 0 and t1 is step 1.
			Assert.True(pop.AddHistoryText(new[] { t0, t1 }, 1, ";", null));
			Assert.Equal(1, pop.GetHistoryIndividual(0, 0).GetX());
			Assert.Equal(2, pop.NumHistoryIndividuals(1));
			Assert.Equal(2, pop.GetHistoryIndividual(1, 1).GetAddlVar(0));

			string x0 = Path.Combine(dir, "x0.xml"), x1 = Path.Combine(dir, "x1.xml");
			// The two exports record a at X 10 and then at 77; appended, they become steps 2 and
			// 3.
			pop.ToXML(x0);
			pop.GetIndividual(0).SetX(77);
			pop.ToXML(x1);
			Assert.True(pop.AddHistoryXML(new[] { x0, x1 }, null));
			Assert.Equal(10, pop.GetHistoryIndividual(2, 0).GetX());
			Assert.Equal(77, pop.GetHistoryIndividual(3, 0).GetX());

			// Records X 77 as step 4. Moving a to 5 afterwards leaves step 4 unchanged, which
			// shows steps are copies.
			pop.AddHistoryStep();
			pop.GetIndividual(0).SetX(5);
			Assert.Equal(5, pop.NumTimeStepsSimulated());
			Assert.Equal(77, pop.GetHistoryIndividual(4, 0).GetX());
		}

		[Fact]
		public void AdditionalVars_DefaultSeededAndEditedValuesTakeTheVariablesType()
		{
			TestPopulation pop = ThreeAnimals();
			// The BOOLEAN default "T" reads as true, and the empty INTEGER default reads as 0. The
			// new variables take indexes 2 to 5.
			pop.AddAdditionalVar("Alive", DataTypes.DataTypesEnum.BOOLEAN, "T");
			pop.AddAdditionalVar("Count", DataTypes.DataTypesEnum.INTEGER, "");
			// With weights 0 and 1 only "blue" can be drawn. Size gets empty arrays and defaults
			// to 0.0.
			pop.AddAdditionalVar("Colour", DataTypes.DataTypesEnum.TEXT, new object[] { "red", "blue" }, new double[] { 0, 1 });
			pop.AddAdditionalVar("Size", DataTypes.DataTypesEnum.DECIMAL, new object[0], new double[0]);
			for (int i = 0; i < pop.NumIndividuals(); i++)
			{
				Assert.Equal(true, pop.GetIndividual(i).GetAddlVar(2));
				Assert.Equal(0, pop.GetIndividual(i).GetAddlVar(3));
				Assert.Equal("blue", pop.GetIndividual(i).GetAddlVar(4));
				Assert.Equal(0.0, pop.GetIndividual(i).GetAddlVar(5));
			}

			Individual a = pop.GetIndividual((object)"a");
			// Strings are converted to the variable's type: "f" becomes false, "7" becomes 7 and
			// "3" becomes 3.0 for the DECIMAL. Later, "1" becomes true and "" becomes 0.
			a.SetAddlVar(2, "f");
			a.SetAddlVar(3, "7");
			a.SetAddlVar(5, "3");
			Assert.Equal(false, a.GetAddlVar(2));
			Assert.Equal(7, a.GetAddlVar(3));
			Assert.Equal(3.0, a.GetAddlVar(5));
			a.SetAddlVar(2, "1");
			a.SetAddlVar(3, "");
			Assert.Equal(true, a.GetAddlVar(2));
			Assert.Equal(0, a.GetAddlVar(3));
		}

		[Fact]
		public void AdditionalVars_SeedValuesAreDrawnByWeight()
		{
			string dir = TestUtil.NewTempDir();
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			// 400 rows with only name, x and y, read with zero header lines.
			for (int i = 0; i < 400; i++) text.Append("i" + i + ";0;0\n");
			TestPopulation pop = new TestPopulation();
			Assert.True(pop.ReadText(Write(dir, "many.txt", text.ToString()), 0, ";"));
			pop.AddAdditionalVar("Sex", DataTypes.DataTypesEnum.TEXT, new object[] { "F", "M" }, new double[] { 0.75, 0.25 });
			int females = 0;
			for (int i = 0; i < pop.NumIndividuals(); i++) if ((string)pop.GetIndividual(i).GetAddlVar(0) == "F") females++;
			// A weight of 0.75 over 400 individuals expects about 300 "F"; the range 250 to 350
			// allows for random draws.
			Assert.InRange(females, 250, 350);
		}

		[Fact]
		public void DynamicVars_AddTheirAmountAndIntegersStayWhole()
		{
			TestPopulation pop = ThreeAnimals();
			// Mass becomes variable 2. For a, Age 1 + 1.6 = 2.6 is expected as 3, so integers are
			// rounded; Mass 1.5 + 0.25 = 1.75. Sex has no amount and stays "F".
			pop.AddAdditionalVar("Mass", DataTypes.DataTypesEnum.DECIMAL, "1.5");
			pop.SetAdditionalVarDynamicAmount(0, 1.6);
			pop.SetAdditionalVarDynamicAmount(2, 0.25);
			pop.ApplyDynamicVars();
			Assert.Equal(3, pop.GetIndividual(0).GetAddlVar(0));
			Assert.Equal(1.75, pop.GetIndividual(0).GetAddlVar(2));
			Assert.Equal("F", pop.GetIndividual(0).GetAddlVar(1));
		}

		[Fact]
		public void Criteria_ParseMatchRoundTripAndReportTheFirstFailure()
		{
			TestPopulation pop = ThreeAnimals();
			IndividualCriteriaList list = new IndividualCriteriaList();
			// Each expected row below is one criterion, and its columns are a, b, c. In criterion
			// 2 AND binds tighter than OR: a matches "Name = a" alone, while b fails "Age > 5"
			// because its Age is 3. Keywords are case-insensitive.
			string[] criteria = { "X > 100", "Sex = F and Age >= 2", "Name = a OR Name = b AND Age > 5", "Sex != F" };
			// -1 means every criterion parsed.
			Assert.Equal(-1, list.BuildCriteria(pop, criteria));
			Assert.Equal(4, list.GetNumCriteria());

			bool[,] expected = { { false, true, true }, { false, false, true }, { true, false, false }, { false, true, false } };
			for (int c = 0; c < 4; c++)
				for (int i = 0; i < 3; i++)
					Assert.Equal(expected[c, i], list.IndividualMatches(c, pop.GetIndividual(i)));

			pop.AddHistoryStep();
			// Criteria also apply to history individuals: c's snapshot has X 200.
			Assert.True(list.IndividualMatches(0, pop.GetHistoryIndividual(0, 2)));

			// Criterion 2's text comes back exactly as written and parses again.
			string text = list.GetCriteriaString(pop, 2);
			Assert.Equal("Name = a OR Name = b AND Age > 5", text);
			IndividualCriteriaList again = new IndividualCriteriaList();
			Assert.Equal(-1, again.BuildCriteria(pop, new[] { text }));

			// The index of the first failing criterion is returned ("Weight" is not a variable),
			// and the list is left empty.
			Assert.Equal(1, list.BuildCriteria(pop, new[] { "Y < 50", "Weight < 3", "X > 1" }));
			Assert.Equal(0, list.GetNumCriteria());
			// "old" cannot be compared with INTEGER Age, so index 2 fails. In the next line, "X
			// 100" has no operator, so index 0 fails.
			Assert.Equal(2, list.BuildCriteria(pop, new[] { "Y < 50", "Age = 1", "Age > old" }));
			Assert.Equal(0, list.BuildCriteria(pop, new[] { "X 100" }));
		}
	}
}
