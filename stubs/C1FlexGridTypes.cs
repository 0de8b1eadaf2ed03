// Stand-in for the ComponentOne C1FlexGrid grid control, written for this project (not the vendor's
// code). It holds only the types and members the forms in src/ use. This file has the enums, event
// arguments, cell styles and the row and column collections; the control is in C1FlexGrid.cs.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
	public enum AllowDraggingEnum { None, Columns, Rows, Both }

	public enum AllowSortingEnum { None, SingleColumn }

	/// <summary>ListBox: whole rows are selected, several at once with Ctrl or Shift.</summary>
	public enum SelectionModeEnum { Default, ListBox }

	/// <summary>General puts numbers on the right and other values on the left.</summary>
	public enum TextAlignEnum { GeneralCenter, LeftCenter, CenterCenter, RightCenter }

	public delegate void RowColEventHandler(object sender, RowColEventArgs e);
	public delegate void ValidateEditEventHandler(object sender, ValidateEditEventArgs e);
	public delegate void DragRowColEventHandler(object sender, DragRowColEventArgs e);

	public class RowColEventArgs : EventArgs
	{
		public RowColEventArgs(int row, int col)
		{
			Row = row;
			Col = col;
		}

		public int Row { get; private set; }
		public int Col { get; private set; }
		/// <summary>Set in BeforeEdit to refuse the edit (or ValidateEdit to reject the text).</summary>
		public bool Cancel { get; set; }
	}

	/// <summary>Cancel rejects the editor's text; the editor then stays open.</summary>
	public class ValidateEditEventArgs : RowColEventArgs
	{
		public ValidateEditEventArgs(int row, int col) : base(row, col)
		{
		}
	}

	public class DragRowColEventArgs : EventArgs
	{
		public DragRowColEventArgs(int row, int position)
		{
			Row = row;
			Position = position;
		}

		/// <summary>Index the row had before the drag.</summary>
		public int Row { get; private set; }
		/// <summary>Index the row has now.</summary>
		public int Position { get; private set; }
	}

	/// <summary>
	/// A named cell style. Cells keep a reference to it, so changing BackColor recolours every cell
	/// that uses it. An empty BackColor means the grid's own colour.
	/// </summary>
	public class CellStyle
	{
		internal CellStyleCollection m_Collection;
		private Color m_BackColor = Color.Empty;

		internal CellStyle(string name, CellStyleCollection collection)
		{
			Name = name;
			m_Collection = collection;
		}

		public string Name { get; private set; }

		public Color BackColor
		{
			get { return m_BackColor; }
			set
			{
				m_BackColor = value;
				if (m_Collection != null && m_Collection.m_Grid != null)
					m_Collection.m_Grid.Invalidate();
			}
		}
	}

	/// <summary>
	/// Named styles. Built from a designer string of entries <c>Name{Key:Value;...}</c> separated by
	/// tabs; only BackColor is read from it. Normal, Fixed and Highlight always exist.
	/// </summary>
	public class CellStyleCollection
	{
		internal C1FlexGrid m_Grid;
		private Dictionary<string, CellStyle> m_Styles = new Dictionary<string, CellStyle>();

		public CellStyleCollection()
		{
			Add("Normal", null);
			Add("Fixed", null).BackColor = SystemColors.Control;
			Add("Highlight", null).BackColor = SystemColors.Highlight;
		}

		public CellStyleCollection(string styles) : this()
		{
			Parse(styles);
		}

		/// <summary>The style with that name, or null when there is none.</summary>
		public CellStyle this[string name]
		{
			get
			{
				CellStyle style;
				m_Styles.TryGetValue(name, out style);
				return style;
			}
		}

		/// <summary>
		/// Adds a style copying basedOn's settings. If the name exists, that style is returned
		/// unchanged.
		/// </summary>
		public CellStyle Add(string name, CellStyle basedOn)
		{
			CellStyle style = this[name];
			if (style != null)
				return style;
			style = new CellStyle(name, this);
			if (basedOn != null)
				style.BackColor = basedOn.BackColor;
			m_Styles[name] = style;
			return style;
		}

		internal void Parse(string styles)
		{
			foreach (string entry in styles.Split('\t'))
			{
				int open = entry.IndexOf('{');
				int close = entry.LastIndexOf('}');
				if (open < 0 || close < open)
					continue;
				CellStyle style = Add(entry.Substring(0, open).Trim(), null);
				foreach (string item in entry.Substring(open + 1, close - open - 1).Split(';'))
				{
					int colon = item.IndexOf(':');
					if (colon > 0 && item.Substring(0, colon).Trim() == "BackColor")
						style.BackColor = (Color)new ColorConverter().ConvertFromInvariantString(item.Substring(colon + 1).Trim());
				}
			}
		}
	}

	/// <summary>One grid row; it carries its cells, so they move with it.</summary>
	public class Row
	{
		internal C1FlexGrid m_Grid;
		internal CellData[] m_Cells;
		private bool m_Selected;

		internal Row(C1FlexGrid grid, int cols)
		{
			m_Grid = grid;
			m_Cells = new CellData[cols];
		}

		/// <summary>Whether the row is selected (ListBox selection mode).</summary>
		public bool Selected
		{
			get { return m_Selected; }
			set
			{
				m_Selected = value;
				m_Grid.Invalidate();
			}
		}
	}

	/// <summary>Content of one cell: value, style and picture.</summary>
	internal class CellData
	{
		public object Value;
		public CellStyle Style;
		public Image Image;
	}

	public class RowCollection
	{
		private C1FlexGrid m_Grid;
		internal List<Row> m_List = new List<Row>();
		private int m_Fixed = 1;
		private int m_MinSize;
		private int m_DefaultSize = -1;

		internal RowCollection(C1FlexGrid grid)
		{
			m_Grid = grid;
		}

		/// <summary>Setting it adds empty rows at the end or drops rows from the end.</summary>
		public int Count
		{
			get { return m_List.Count; }
			set
			{
				m_Grid.CancelEditing();
				if (value < m_List.Count)
					m_List.RemoveRange(value, m_List.Count - value);
				while (m_List.Count < value)
					m_List.Add(new Row(m_Grid, m_Grid.Cols.Count));
				m_Grid.StructureChanged();
			}
		}

		/// <summary>Number of caption rows at the top; they scroll never and are not edited.</summary>
		public int Fixed
		{
			get { return m_Fixed; }
			set
			{
				m_Fixed = value;
				m_Grid.StructureChanged();
			}
		}

		/// <summary>Least row height in pixels.</summary>
		public int MinSize
		{
			get { return m_MinSize; }
			set
			{
				m_MinSize = value;
				m_Grid.StructureChanged();
			}
		}

		/// <summary>Row height in pixels; -1 means font height plus 4.</summary>
		public int DefaultSize
		{
			get { return m_DefaultSize; }
			set
			{
				m_DefaultSize = value;
				m_Grid.StructureChanged();
			}
		}

		public Row this[int index]
		{
			get { return m_List[index]; }
		}

		/// <summary>Appends one empty row.</summary>
		public Row Add()
		{
			Count = Count + 1;
			return m_List[m_List.Count - 1];
		}

		/// <summary>Removes the row; later rows move up one.</summary>
		public void Remove(int index)
		{
			m_Grid.CancelEditing();
			m_List.RemoveAt(index);
			m_Grid.RowRemoved(index);
		}
	}

	public class Column
	{
		private C1FlexGrid m_Grid;
		private int m_Width = -1;
		private Type m_DataType;
		private string m_Format;
		private TextAlignEnum m_TextAlign = TextAlignEnum.GeneralCenter;
		private TextAlignEnum m_TextAlignFixed = TextAlignEnum.GeneralCenter;
		private bool m_Visible = true;
		internal string m_Caption;
		internal string m_Name;
		internal string m_ComboList;

		internal Column(C1FlexGrid grid)
		{
			m_Grid = grid;
		}

		/// <summary>Width in pixels; -1 means the default width.</summary>
		public int Width
		{
			get { return m_Width; }
			set { m_Width = value; m_Grid.StructureChanged(); }
		}

		/// <summary>Edited text is converted to this type; Boolean columns show check boxes.</summary>
		public Type DataType
		{
			get { return m_DataType; }
			set { m_DataType = value; m_Grid.Invalidate(); }
		}

		/// <summary>Format string used to show IFormattable values, e.g. "0.00".</summary>
		public string Format
		{
			get { return m_Format; }
			set { m_Format = value; m_Grid.Invalidate(); }
		}

		public TextAlignEnum TextAlign
		{
			get { return m_TextAlign; }
			set { m_TextAlign = value; m_Grid.Invalidate(); }
		}

		/// <summary>Alignment in the fixed (caption) cells.</summary>
		public TextAlignEnum TextAlignFixed
		{
			get { return m_TextAlignFixed; }
			set { m_TextAlignFixed = value; m_Grid.Invalidate(); }
		}

		public bool Visible
		{
			get { return m_Visible; }
			set { m_Visible = value; m_Grid.StructureChanged(); }
		}
	}

	public class ColumnCollection
	{
		private C1FlexGrid m_Grid;
		internal List<Column> m_List = new List<Column>();
		internal int m_Fixed;

		internal ColumnCollection(C1FlexGrid grid)
		{
			m_Grid = grid;
		}

		/// <summary>Setting it adds default columns at the end or drops columns (and their cells) from the end.</summary>
		public int Count
		{
			get { return m_List.Count; }
			set
			{
				m_Grid.CancelEditing();
				if (value < m_List.Count)
					m_List.RemoveRange(value, m_List.Count - value);
				while (m_List.Count < value)
					m_List.Add(new Column(m_Grid));
				foreach (Row row in m_Grid.Rows.m_List)
					Array.Resize(ref row.m_Cells, value);
				m_Grid.StructureChanged();
			}
		}

		public Column this[int index]
		{
			get { return m_List[index]; }
		}
	}
}
