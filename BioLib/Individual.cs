using System;
using System.Collections.Generic;
using System.Globalization;

namespace BioLib
{
	/// <summary>
	/// One individual: a name, a location in map units and one value per additional variable of
	/// its population.
	/// </summary>
	public class Individual
	{
		private Population m_Population;
		private string m_Name;
		private int m_X;
		private int m_Y;
		private List<object> m_Values = new List<object>();

		public Individual(Population pop, string name, int x, int y)
		{
			m_Population = pop;
			m_Name = name;
			m_X = x;
			m_Y = y;
			for (int i = 0; i < pop.NumAdditionalVars(); i++) m_Values.Add(DataTypes.EmptyValue(pop.GetAdditionalVarType(i)));
		}

		public string GetName() { return m_Name; }
		public void SetName(string name) { m_Name = name; }
		public int GetX() { return m_X; }
		public int GetY() { return m_Y; }
		public void SetX(int x) { m_X = x; }
		public void SetY(int y) { m_Y = y; }

		/// <summary>Never null. A variable added after this individual was copied into the history reads as its empty value.</summary>
		public object GetAddlVar(int index)
		{
			if (index < m_Values.Count) return m_Values[index];
			return DataTypes.EmptyValue(m_Population.GetAdditionalVarType(index));
		}

		/// <summary>Converts text (as the grid hands it over) to the variable's type.</summary>
		public void SetAddlVar(int index, object value)
		{
			SetAddlVar(index, value, CultureInfo.CurrentCulture);
		}

		/// <summary>Converts value with the given culture (files use the invariant one) and stores it.</summary>
		internal void SetAddlVar(int index, object value, IFormatProvider culture)
		{
			while (m_Values.Count <= index) m_Values.Add(DataTypes.EmptyValue(m_Population.GetAdditionalVarType(m_Values.Count)));
			m_Values[index] = DataTypes.ConvertValue(m_Population.GetAdditionalVarType(index), value, culture);
		}

		/// <summary>A copy with the same name, location and values, kept in the history.</summary>
		public Individual Copy()
		{
			Individual copy = (Individual)MemberwiseClone();
			copy.m_Values = new List<object>(m_Values);
			return copy;
		}
	}
}
