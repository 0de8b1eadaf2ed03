using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

namespace BioLib
{
	/// <summary>
	/// A population of individuals with population variables, additional variables and a history of
	/// positions, one entry per simulated time step. SpatialEngine.SPopulation adds the spatial part.
	/// </summary>
	/// <remarks>
	/// XML: a "Population" element with the children Name, PopVar (Name, Value), AdditionalVar
	/// (Name, Type, DynamicAmount), Individuals and History (one TimeStep per entry, oldest first).
	/// Each Individual element has the attributes Name, X and Y and one Value child per additional
	/// variable. Numbers in files are written and read with the invariant culture.
	/// </remarks>
	public class Population
	{
		/// <summary>Set by the constructors of derived classes once the population is read or built.</summary>
		protected bool m_Initialized;

		private static Random m_Random = new Random();

		private string m_Name;
		private List<Individual> m_Individuals;
		private List<string> m_PopVarNames;
		private List<object> m_PopVarVals;
		private List<string> m_VarNames;
		private List<DataTypes.DataTypesEnum> m_VarTypes;
		private List<double> m_VarAmounts;
		private List<List<Individual>> m_History;

		protected Population()
		{
			Clear();
		}

		private void Clear()
		{
			m_Name = string.Empty;
			m_Individuals = new List<Individual>();
			m_PopVarNames = new List<string>();
			m_PopVarVals = new List<object>();
			m_VarNames = new List<string>();
			m_VarTypes = new List<DataTypes.DataTypesEnum>();
			m_VarAmounts = new List<double>();
			m_History = new List<List<Individual>>();
		}

		public string Name() { return m_Name; }
		public void SetName(string name) { m_Name = name; }
		public bool Initialized() { return m_Initialized; }

		// Individuals
		public int NumIndividuals() { return m_Individuals.Count; }
		public Individual GetIndividual(int index) { return m_Individuals[index]; }

		/// <summary>Finds an individual by name; the grid hands the name over as an object. Null when no name matches.</summary>
		public Individual GetIndividual(object name)
		{
			string text = Convert.ToString(name);
			foreach (Individual individual in m_Individuals)
				if (individual.GetName() == text) return individual;
			return null;
		}

		/// <summary>Appends an individual; its additional values start at each variable's empty value.</summary>
		public void AddIndividual(Individual individual)
		{
			m_Individuals.Add(individual);
		}

		// Population variables
		public int NumPopVars() { return m_PopVarNames.Count; }
		public string GetPopVarName(int index) { return m_PopVarNames[index]; }
		public object GetPopVarVal(int index) { return m_PopVarVals[index]; }

		// Additional variables
		public int NumAdditionalVars() { return m_VarNames.Count; }
		public string GetAdditionalVarName(int index) { return m_VarNames[index]; }
		public DataTypes.DataTypesEnum GetAdditionalVarType(int index) { return m_VarTypes[index]; }

		/// <summary>Adds a variable holding defaultValue (converted to the type; empty text gives the type's empty value) for every individual.</summary>
		public void AddAdditionalVar(string name, DataTypes.DataTypesEnum type, string defaultValue)
		{
			AddVarDefinition(name, type, 0);
			int index = m_VarNames.Count - 1;
			foreach (Individual individual in m_Individuals) individual.SetAddlVar(index, defaultValue);
		}

		/// <summary>
		/// Adds a variable whose value each individual draws at random from seedVals, weighted by
		/// probs relative to their sum. With no values every individual gets the type's empty value.
		/// </summary>
		public void AddAdditionalVar(string name, DataTypes.DataTypesEnum type, object[] seedVals, double[] probs)
		{
			AddVarDefinition(name, type, 0);
			int index = m_VarNames.Count - 1;
			double sum = 0;
			foreach (double p in probs) sum += p;
			foreach (Individual individual in m_Individuals)
			{
				if (seedVals.Length == 0) continue;
				double r = m_Random.NextDouble() * sum;
				int pick = seedVals.Length - 1;
				double cumulative = 0;
				for (int i = 0; i < seedVals.Length; i++)
				{
					cumulative += probs[i];
					if (r < cumulative) { pick = i; break; }
				}
				individual.SetAddlVar(index, seedVals[pick]);
			}
		}

		private void AddVarDefinition(string name, DataTypes.DataTypesEnum type, double amount)
		{
			m_VarNames.Add(name);
			m_VarTypes.Add(type);
			m_VarAmounts.Add(amount);
		}

		/// <summary>The amount a numeric variable changes by on every simulated time step; 0 when it is not dynamic.</summary>
		public double GetAdditionalVarDynamicAmount(int index) { return m_VarAmounts[index]; }
		public void SetAdditionalVarDynamicAmount(int index, double amount) { m_VarAmounts[index] = amount; }

		/// <summary>
		/// Adds each dynamic variable's amount to every individual's value; the simulator calls it
		/// once a step. INTEGER values are rounded to the nearest whole number (halves away from 0).
		/// </summary>
		public void ApplyDynamicVars()
		{
			for (int v = 0; v < m_VarNames.Count; v++)
			{
				if (m_VarAmounts[v] == 0) continue;
				foreach (Individual individual in m_Individuals)
				{
					if (m_VarTypes[v] == DataTypes.DataTypesEnum.INTEGER)
						individual.SetAddlVar(v, (int)Math.Round((int)individual.GetAddlVar(v) + m_VarAmounts[v], MidpointRounding.AwayFromZero), CultureInfo.InvariantCulture);
					else if (m_VarTypes[v] == DataTypes.DataTypesEnum.DECIMAL)
						individual.SetAddlVar(v, (double)individual.GetAddlVar(v) + m_VarAmounts[v], CultureInfo.InvariantCulture);
				}
			}
		}

		// History: entry t holds the individuals as they were after time step t, oldest first.
		public int NumTimeStepsSimulated() { return m_History.Count; }

		/// <summary>Appends a copy of the current individuals as the newest history entry.</summary>
		public void AddHistoryStep()
		{
			m_History.Add(CopyIndividuals(m_Individuals));
		}

		private static List<Individual> CopyIndividuals(List<Individual> individuals)
		{
			List<Individual> copy = new List<Individual>(individuals.Count);
			foreach (Individual individual in individuals) copy.Add(individual.Copy());
			return copy;
		}

		public int NumHistoryIndividuals(int timeStep) { return m_History[timeStep].Count; }
		public Individual GetHistoryIndividual(int timeStep, int index) { return m_History[timeStep][index]; }

		/// <summary>
		/// Adds one history entry per text file, oldest first. Each file is a snapshot of its own
		/// individuals (they need not match the current ones): name, x, y, then the values of the
		/// additional variables in order (missing ones empty, extra columns ignored). Nothing is
		/// added when any file cannot be read; then the result is false.
		/// </summary>
		public bool AddHistoryText(string[] fileNames, int numHeaderLines, string delimiter, ProgressBar bar)
		{
			List<List<Individual>> entries = new List<List<Individual>>();
			StartProgress(bar, fileNames.Length);
			try
			{
				foreach (string fileName in fileNames)
				{
					string[] header;
					List<Individual> entry = new List<Individual>();
					foreach (string[] row in ReadTextRows(fileName, numHeaderLines, delimiter, out header)) entry.Add(RowToIndividual(row));
					entries.Add(entry);
					StepProgress(bar);
				}
			}
			catch (Exception)
			{
				return false;
			}
			m_History.AddRange(entries);
			HistoryAdded();
			return true;
		}

		/// <summary>
		/// Adds one history entry per XML population file (as ToXML(string) writes it), oldest first:
		/// the file's current individuals, their values converted to this population's variables
		/// in order. Nothing is added when any file cannot be read; then the result is false.
		/// </summary>
		public bool AddHistoryXML(string[] fileNames, ProgressBar bar)
		{
			List<List<Individual>> entries = new List<List<Individual>>();
			StartProgress(bar, fileNames.Length);
			try
			{
				foreach (string fileName in fileNames)
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(fileName);
					XPathNavigator individuals = doc.DocumentElement.CreateNavigator().SelectSingleNode("Individuals");
					entries.Add(individuals == null ? new List<Individual>() : ReadIndividuals(individuals));
					StepProgress(bar);
				}
			}
			catch (Exception)
			{
				return false;
			}
			m_History.AddRange(entries);
			HistoryAdded();
			return true;
		}

		/// <summary>Called once AddHistoryText or AddHistoryXML has added its entries.</summary>
		protected virtual void HistoryAdded() { }

		private static void StartProgress(ProgressBar bar, int count)
		{
			if (bar == null) return;
			bar.Minimum = 0;
			bar.Maximum = Math.Max(count, 1);
			bar.Value = 0;
		}

		private static void StepProgress(ProgressBar bar)
		{
			if (bar != null && bar.Value < bar.Maximum) bar.Value++;
		}

		// Files and XML
		/// <summary>
		/// Reads the individuals from a text file: header lines skipped, then name, x, y and one
		/// column per additional variable (x and y may be decimals; they are rounded). The extra
		/// columns become new additional variables, named from the last header line when it has
		/// as many fields as the data lines, else Var1, Var2, ...; a column's type is INTEGER when
		/// every non-empty field is a whole number, else DECIMAL when all are numbers, else
		/// BOOLEAN when all are true/false, else TEXT. Every data line needs the same number of
		/// fields. A population without a name takes the file name.
		/// </summary>
		protected bool LoadText(string fileName, int numHeaderLines, string delimiter)
		{
			try
			{
				string[] header;
				List<string[]> rows = ReadTextRows(fileName, numHeaderLines, delimiter, out header);
				int numFields = rows.Count > 0 ? rows[0].Length : 3;
				foreach (string[] row in rows)
					if (row.Length != numFields) return false;
				for (int col = 3; col < numFields; col++)
				{
					string name = "Var" + (col - 2);
					if (header != null && header.Length == numFields && header[col].Trim().Length > 0) name = header[col].Trim().Replace(' ', '_');
					AddVarDefinition(name, InferType(rows, col), 0);
				}
				foreach (string[] row in rows) m_Individuals.Add(RowToIndividual(row));
				if (m_Name.Length == 0) m_Name = FileTitle(fileName);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>The data lines of a text file split on the delimiter; header is the last header line split the same way, or null.</summary>
		private static List<string[]> ReadTextRows(string fileName, int numHeaderLines, string delimiter, out string[] header)
		{
			string[] lines = File.ReadAllLines(fileName);
			string[] separator = new string[] { delimiter };
			header = null;
			if (numHeaderLines > 0 && numHeaderLines <= lines.Length) header = lines[numHeaderLines - 1].Split(separator, StringSplitOptions.None);
			List<string[]> rows = new List<string[]>();
			for (int i = numHeaderLines; i < lines.Length; i++)
			{
				if (lines[i].Trim().Length == 0) continue;
				string[] fields = lines[i].Split(separator, StringSplitOptions.None);
				if (fields.Length < 3) throw new FormatException("Line " + (i + 1) + " needs a name, x and y.");
				rows.Add(fields);
			}
			return rows;
		}

		private static DataTypes.DataTypesEnum InferType(List<string[]> rows, int col)
		{
			bool allInt = true, allNumber = true, allBool = true, any = false;
			foreach (string[] row in rows)
			{
				string text = row[col].Trim();
				if (text.Length == 0) continue;
				any = true;
				int i;
				double d;
				bool b;
				allInt = allInt && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i);
				allNumber = allNumber && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
				allBool = allBool && bool.TryParse(text, out b);
			}
			if (!any) return DataTypes.DataTypesEnum.TEXT;
			if (allInt) return DataTypes.DataTypesEnum.INTEGER;
			if (allNumber) return DataTypes.DataTypesEnum.DECIMAL;
			if (allBool) return DataTypes.DataTypesEnum.BOOLEAN;
			return DataTypes.DataTypesEnum.TEXT;
		}

		private Individual RowToIndividual(string[] fields)
		{
			int x = (int)Math.Round(double.Parse(fields[1], NumberStyles.Float, CultureInfo.InvariantCulture));
			int y = (int)Math.Round(double.Parse(fields[2], NumberStyles.Float, CultureInfo.InvariantCulture));
			Individual individual = new Individual(this, fields[0].Trim(), x, y);
			for (int v = 0; v < m_VarNames.Count && v + 3 < fields.Length; v++) individual.SetAddlVar(v, fields[v + 3], CultureInfo.InvariantCulture);
			return individual;
		}

		/// <summary>The file name without folder (either separator) and extension.</summary>
		private static string FileTitle(string fileName)
		{
			string title = fileName.Substring(Math.Max(fileName.LastIndexOf('\\'), fileName.LastIndexOf('/')) + 1);
			int dot = title.LastIndexOf('.');
			return dot > 0 ? title.Substring(0, dot) : title;
		}

		/// <summary>Reads the population from an XML file written by ToXML(string), through the virtual FromXML on its root element.</summary>
		protected bool LoadXML(string fileName)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(fileName);
				return FromXML(doc.DocumentElement.CreateNavigator());
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the population element the navigator is on, as ToXML(XmlDocument) writes it,
		/// replacing what the population held. Unknown children are ignored; nav is not moved.
		/// </summary>
		protected virtual bool FromXML(XPathNavigator nav)
		{
			Clear();
			try
			{
				XPathNavigator pop = nav.Clone();
				XPathNavigator name = pop.SelectSingleNode("Name");
				if (name != null) m_Name = name.Value;
				foreach (XPathNavigator popVar in pop.Select("PopVar"))
				{
					m_PopVarNames.Add(ChildText(popVar, "Name"));
					m_PopVarVals.Add(ChildText(popVar, "Value"));
				}
				foreach (XPathNavigator addlVar in pop.Select("AdditionalVar"))
				{
					string amount = ChildText(addlVar, "DynamicAmount");
					AddVarDefinition(ChildText(addlVar, "Name"),
						(DataTypes.DataTypesEnum)Enum.Parse(typeof(DataTypes.DataTypesEnum), ChildText(addlVar, "Type")),
						amount.Length == 0 ? 0 : double.Parse(amount, CultureInfo.InvariantCulture));
				}
				XPathNavigator individuals = pop.SelectSingleNode("Individuals");
				if (individuals != null) m_Individuals = ReadIndividuals(individuals);
				foreach (XPathNavigator step in pop.Select("History/TimeStep")) m_History.Add(ReadIndividuals(step));
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		protected static string ChildText(XPathNavigator nav, string child)
		{
			XPathNavigator node = nav.SelectSingleNode(child);
			return node == null ? string.Empty : node.Value;
		}

		/// <summary>The Individual children of nav; their Value children are converted to this population's variables in order.</summary>
		private List<Individual> ReadIndividuals(XPathNavigator nav)
		{
			List<Individual> individuals = new List<Individual>();
			foreach (XPathNavigator node in nav.Select("Individual"))
			{
				Individual individual = new Individual(this, node.GetAttribute("Name", ""),
					int.Parse(node.GetAttribute("X", ""), CultureInfo.InvariantCulture), int.Parse(node.GetAttribute("Y", ""), CultureInfo.InvariantCulture));
				int v = 0;
				foreach (XPathNavigator value in node.Select("Value"))
				{
					if (v < m_VarNames.Count) individual.SetAddlVar(v, value.Value, CultureInfo.InvariantCulture);
					v++;
				}
				individuals.Add(individual);
			}
			return individuals;
		}

		/// <summary>The population element: name, variables, individuals, history and dynamic amounts.</summary>
		public virtual XmlElement ToXML(XmlDocument doc)
		{
			XmlElement pop = doc.CreateElement("Population");
			AppendText(doc, pop, "Name", m_Name);
			for (int i = 0; i < m_PopVarNames.Count; i++)
			{
				XmlElement popVar = AppendText(doc, pop, "PopVar", null);
				AppendText(doc, popVar, "Name", m_PopVarNames[i]);
				AppendText(doc, popVar, "Value", DataTypes.ToText(m_PopVarVals[i]));
			}
			for (int i = 0; i < m_VarNames.Count; i++)
			{
				XmlElement addlVar = AppendText(doc, pop, "AdditionalVar", null);
				AppendText(doc, addlVar, "Name", m_VarNames[i]);
				AppendText(doc, addlVar, "Type", m_VarTypes[i].ToString());
				AppendText(doc, addlVar, "DynamicAmount", DataTypes.ToText(m_VarAmounts[i]));
			}
			WriteIndividuals(doc, AppendText(doc, pop, "Individuals", null), m_Individuals);
			XmlElement history = AppendText(doc, pop, "History", null);
			foreach (List<Individual> entry in m_History) WriteIndividuals(doc, AppendText(doc, history, "TimeStep", null), entry);
			return pop;
		}

		private static XmlElement AppendText(XmlDocument doc, XmlElement parent, string name, string text)
		{
			XmlElement element = doc.CreateElement(name);
			if (text != null) element.InnerText = text;
			parent.AppendChild(element);
			return element;
		}

		private void WriteIndividuals(XmlDocument doc, XmlElement parent, List<Individual> individuals)
		{
			foreach (Individual individual in individuals)
			{
				XmlElement element = AppendText(doc, parent, "Individual", null);
				element.SetAttribute("Name", individual.GetName());
				element.SetAttribute("X", individual.GetX().ToString(CultureInfo.InvariantCulture));
				element.SetAttribute("Y", individual.GetY().ToString(CultureInfo.InvariantCulture));
				for (int v = 0; v < m_VarNames.Count; v++) AppendText(doc, element, "Value", DataTypes.ToText(individual.GetAddlVar(v)));
			}
		}

		/// <summary>Writes the population to an XML file and returns the message the form shows.</summary>
		public string ToXML(string fileName)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
				doc.AppendChild(ToXML(doc));
				doc.Save(fileName);
				return "The population was exported to " + fileName + ".";
			}
			catch (Exception ex)
			{
				return "The population could not be exported: " + ex.Message;
			}
		}
	}
}
