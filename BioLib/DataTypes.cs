using System;
using System.Globalization;

namespace BioLib
{
	/// <summary>
	/// The data types an additional variable can hold, in the order of the add-variable dialog's
	/// type combo. Values are kept as bool, int, double and string.
	/// </summary>
	public class DataTypes
	{
		public enum DataTypesEnum { BOOLEAN, INTEGER, DECIMAL, TEXT }

		/// <summary>0 BOOLEAN, 1 INTEGER, 2 DECIMAL, 3 TEXT; any other number gives a value no switch names.</summary>
		public static DataTypesEnum GetEnumFromInt(int i)
		{
			return (DataTypesEnum)i;
		}

		/// <summary>The value of a type before anything is set: false, 0, 0.0 or "".</summary>
		internal static object EmptyValue(DataTypesEnum type)
		{
			switch (type)
			{
				case DataTypesEnum.BOOLEAN: return false;
				case DataTypesEnum.INTEGER: return 0;
				case DataTypesEnum.DECIMAL: return 0.0;
				default: return string.Empty;
			}
		}

		/// <summary>
		/// Converts a value (normally text) to the type. Null or empty text gives the empty value.
		/// Boolean text is true when it starts with T/t or is "1", false when it starts with F/f or
		/// is "0". Throws FormatException when the text does not fit the type.
		/// </summary>
		internal static object ConvertValue(DataTypesEnum type, object value, IFormatProvider culture)
		{
			if (value == null) return EmptyValue(type);
			string text = value as string;
			if (text != null)
			{
				text = text.Trim();
				if (text.Length == 0) return EmptyValue(type);
			}
			switch (type)
			{
				case DataTypesEnum.BOOLEAN:
					if (text == null) return Convert.ToBoolean(value, culture);
					if (text.StartsWith("T") || text.StartsWith("t") || text == "1") return true;
					if (text.StartsWith("F") || text.StartsWith("f") || text == "0") return false;
					throw new FormatException("Not a True/False value: " + text);
				case DataTypesEnum.INTEGER: return Convert.ToInt32(text ?? value, culture);
				case DataTypesEnum.DECIMAL: return Convert.ToDouble(text ?? value, culture);
				default: return Convert.ToString(value, culture);
			}
		}

		/// <summary>A value as culture-independent text, as files and criteria keep it; ConvertValue with the invariant culture reads it back.</summary>
		internal static string ToText(object value)
		{
			if (value is double) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
