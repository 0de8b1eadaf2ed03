using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace BioLib
{
	/// <summary>
	/// A list of criteria, each a comparison of one of a population's variables (Name, X, Y or an
	/// additional variable) with a value, such as "X > 100" or "Sex = F", several joined with AND or OR.
	/// </summary>
	/// <remarks>
	/// A comparison is "variable operator value" with the operators = != &lt; &lt;= &gt; &gt;=. The
	/// words AND and OR (any case, with spaces around them) join comparisons; AND binds before OR,
	/// so "A OR B AND C" means "A OR (B AND C)". Name, X and Y match in any case and come before
	/// additional variables of the same name; additional variable names match exactly. Values are
	/// converted to the variable's type with the invariant culture; text compares ordinally, true
	/// counts as more than false.
	/// </remarks>
	public class IndividualCriteriaList
	{
		private const int NAME = -3, X = -2, Y = -1;
		private static readonly string[] m_Operators = { "<=", ">=", "!=", "=", "<", ">" };

		/// <summary>One comparison: a variable (NAME, X, Y or an additional variable index), an operator and a typed value.</summary>
		private class Comparison
		{
			public int Var;
			public string Op;
			public object Value;
		}

		/// <summary>Each criterion is a list of AND groups joined by OR.</summary>
		private List<List<List<Comparison>>> m_Criteria = new List<List<List<Comparison>>>();

		public IndividualCriteriaList() { }

		/// <summary>
		/// Returns -1 when every string parses against pop, else the index of the first that does
		/// not; the list then holds no criteria.
		/// </summary>
		public int BuildCriteria(Population pop, string[] criteria)
		{
			m_Criteria.Clear();
			for (int i = 0; i < criteria.Length; i++)
			{
				List<List<Comparison>> criterion = Parse(pop, criteria[i]);
				if (criterion == null)
				{
					m_Criteria.Clear();
					return i;
				}
				m_Criteria.Add(criterion);
			}
			return -1;
		}

		/// <summary>The criterion as OR-joined AND groups, or null when the text does not parse.</summary>
		private static List<List<Comparison>> Parse(Population pop, string text)
		{
			if (text == null) return null;
			string[] parts = Regex.Split(text, @"\s+(AND|OR)\s+", RegexOptions.IgnoreCase);
			List<List<Comparison>> groups = new List<List<Comparison>>();
			groups.Add(new List<Comparison>());
			// Regex.Split keeps the captured words, so parts alternate comparison, word, comparison...
			for (int i = 0; i < parts.Length; i++)
			{
				if (i % 2 == 1)
				{
					if (parts[i].ToUpperInvariant() == "OR") groups.Add(new List<Comparison>());
					continue;
				}
				Comparison comparison = ParseComparison(pop, parts[i]);
				if (comparison == null) return null;
				groups[groups.Count - 1].Add(comparison);
			}
			return groups;
		}

		private static Comparison ParseComparison(Population pop, string text)
		{
			int at = text.IndexOfAny(new char[] { '<', '>', '=', '!' });
			if (at <= 0) return null;
			Comparison comparison = new Comparison();
			foreach (string op in m_Operators)
				if (string.CompareOrdinal(text, at, op, 0, op.Length) == 0) { comparison.Op = op; break; }
			if (comparison.Op == null) return null;
			string name = text.Substring(0, at).Trim();
			string value = text.Substring(at + comparison.Op.Length).Trim();
			if (value.Length == 0) return null;
			comparison.Var = FindVar(pop, name);
			if (comparison.Var == int.MinValue) return null;
			try
			{
				if (comparison.Var == NAME) comparison.Value = value;
				else if (comparison.Var == X || comparison.Var == Y) comparison.Value = int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
				else comparison.Value = DataTypes.ConvertValue(pop.GetAdditionalVarType(comparison.Var), value, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return null;
			}
			return comparison;
		}

		/// <summary>NAME, X, Y, an additional variable index, or int.MinValue when the name is unknown.</summary>
		private static int FindVar(Population pop, string name)
		{
			if (string.Compare(name, "Name", true, CultureInfo.InvariantCulture) == 0) return NAME;
			if (string.Compare(name, "X", true, CultureInfo.InvariantCulture) == 0) return X;
			if (string.Compare(name, "Y", true, CultureInfo.InvariantCulture) == 0) return Y;
			for (int i = 0; i < pop.NumAdditionalVars(); i++)
				if (pop.GetAdditionalVarName(i) == name) return i;
			return int.MinValue;
		}

		public int GetNumCriteria() { return m_Criteria.Count; }

		/// <summary>Criterion index as text that BuildCriteria parses again, e.g. "Age >= 2 AND Sex = M".</summary>
		public string GetCriteriaString(Population pop, int index)
		{
			StringBuilder text = new StringBuilder();
			foreach (List<Comparison> group in m_Criteria[index])
			{
				if (text.Length > 0) text.Append(" OR ");
				for (int i = 0; i < group.Count; i++)
				{
					if (i > 0) text.Append(" AND ");
					Comparison c = group[i];
					string name = c.Var == NAME ? "Name" : c.Var == X ? "X" : c.Var == Y ? "Y" : pop.GetAdditionalVarName(c.Var);
					text.Append(name).Append(' ').Append(c.Op).Append(' ').Append(DataTypes.ToText(c.Value));
				}
			}
			return text.ToString();
		}

		/// <summary>True when the individual meets criterion index.</summary>
		public bool IndividualMatches(int index, Individual individual)
		{
			foreach (List<Comparison> group in m_Criteria[index])
			{
				bool all = true;
				foreach (Comparison c in group)
					if (!Matches(c, individual)) { all = false; break; }
				if (all) return true;
			}
			return false;
		}

		private static bool Matches(Comparison c, Individual individual)
		{
			object value;
			if (c.Var == NAME) value = individual.GetName();
			else if (c.Var == X) value = individual.GetX();
			else if (c.Var == Y) value = individual.GetY();
			else value = individual.GetAddlVar(c.Var);
			int order;
			if (c.Value is string) order = string.CompareOrdinal(Convert.ToString(value, CultureInfo.InvariantCulture), (string)c.Value);
			else order = Convert.ToDouble(value, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(c.Value, CultureInfo.InvariantCulture));
			switch (c.Op)
			{
				case "=": return order == 0;
				case "!=": return order != 0;
				case "<": return order < 0;
				case "<=": return order <= 0;
				case ">": return order > 0;
				default: return order >= 0;
			}
		}
	}
}
