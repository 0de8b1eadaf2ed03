// Stand-in for the ComponentOne C1FlexGrid grid control, written for this project (not the vendor's
// code). A painted WinForms control with only the members the forms in src/ use: cells holding any
// object, fixed caption rows and columns, ColumnInfo, named styles, check-box columns, a text
// editor with BeforeEdit/ValidateEdit/AfterEdit, "..." cell buttons, ListBox row selection and
// row dragging.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// The grid. Without ColumnInfo it has 10 columns (none fixed) and 50 rows (1 fixed). All rows
	/// have the same height. The current cell is Row/Col; it moves to the first scrollable cell when
	/// rows appear in an empty grid.
	/// </summary>
	public class C1FlexGrid : Control, ISupportInitialize
	{
		private const int DefaultColWidth = 64;
		private const int ButtonWidth = 16;

		private RowCollection m_Rows;
		private ColumnCollection m_Cols;
		private CellStyleCollection m_Styles;
		private GridEditor m_Editor;
		private VScrollBar m_VScroll;
		private HScrollBar m_HScroll;
		private string m_ColumnInfo = "";
		private string m_StyleInfo = "";
		private string m_ComboList = "";
		private bool m_AllowEditing = true;
		private bool m_ExtendLastCol;
		private bool m_Initializing;
		private bool m_InLayout;
		private ScrollBars m_ScrollBars = ScrollBars.Both;
		/// <summary>
		/// Only ListBox changes behaviour in this stub. Every other mode keeps just the current
		/// cell and never selects a range, unlike C1FlexGrid, whose default mode lets the user
		/// select a block of cells by dragging or with Shift.
		/// </summary>
		private SelectionModeEnum m_SelectionMode = SelectionModeEnum.Default;
		/// <summary>
		/// Columns, the default here, does nothing in this stub, which drags only rows. In
		/// C1FlexGrid it lets the user drag columns to new places by their headers.
		/// </summary>
		private AllowDraggingEnum m_AllowDragging = AllowDraggingEnum.Columns;
		private AllowSortingEnum m_AllowSorting = AllowSortingEnum.SingleColumn;

		// cursor, selection anchor, edited cell
		private int m_Row = -1;
		private int m_Col = -1;
		private int m_Anchor = -1;
		private int m_EditRow = -1;
		private int m_EditCol = -1;
		private bool m_InValidate;
		// false when BeforeEdit refused the current cell, which hides its "..." button
		private bool m_ButtonAllowed = true;
		private bool m_ButtonDown;
		private int m_DragRow = -1;
		private int m_DragTarget = -1;
		private bool m_Dragging;

		// layout: first scrolled row shown, horizontal pixel offset, column positions
		private int m_TopRow;
		private int m_ScrollX;
		private int[] m_ColX = new int[0];
		private int[] m_ColW = new int[0];
		private int m_FixedWidth;
		private int m_DataWidth;
		private int m_DataHeight;

		public event RowColEventHandler BeforeEdit;
		public event RowColEventHandler AfterEdit;
		public event ValidateEditEventHandler ValidateEdit;
		public event RowColEventHandler CellButtonClick;
		public event DragRowColEventHandler AfterDragRow;
		public event EventHandler SelChange;
		public event EventHandler RowColChange;

		public C1FlexGrid()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			BackColor = SystemColors.Window;
			ForeColor = SystemColors.WindowText;
			m_Styles = new CellStyleCollection();
			m_Styles.m_Grid = this;
			m_Rows = new RowCollection(this);
			m_Cols = new ColumnCollection(this);
			m_VScroll = new VScrollBar();
			m_VScroll.Visible = false;
			m_VScroll.ValueChanged += new EventHandler(ScrollValueChanged);
			m_HScroll = new HScrollBar();
			m_HScroll.Visible = false;
			m_HScroll.ValueChanged += new EventHandler(ScrollValueChanged);
			m_Editor = new GridEditor(this);
			Controls.Add(m_VScroll);
			Controls.Add(m_HScroll);
			Controls.Add(m_Editor);
			m_Initializing = true;
			m_Cols.Count = 10;
			m_Rows.Count = 50;
			m_Initializing = false;
			StructureChanged();
		}

		protected override Size DefaultSize
		{
			get { return new Size(240, 150); }
		}

		#region Properties

		public RowCollection Rows
		{
			get { return m_Rows; }
		}

		public ColumnCollection Cols
		{
			get { return m_Cols; }
		}

		public CellStyleCollection Styles
		{
			get { return m_Styles; }
			set
			{
				m_Styles = value;
				m_Styles.m_Grid = this;
				Invalidate();
			}
		}

		/// <summary>Adds the named styles of a designer style string (only BackColor is read).</summary>
		public string StyleInfo
		{
			get { return m_StyleInfo; }
			set
			{
				m_StyleInfo = value;
				m_Styles.Parse(value);
				Invalidate();
			}
		}

		/// <summary>
		/// Designer column layout: "count,fixed,...,Columns:" then entries "i{Key:Value;...}" ended by
		/// tabs. Reads Width, Caption, Name, DataType, TextAlign, TextAlignFixed, Visible, ComboList and
		/// the TextAlign inside Style/StyleFixed. Existing cell values are kept.
		/// </summary>
		public string ColumnInfo
		{
			get { return m_ColumnInfo; }
			set
			{
				m_ColumnInfo = value;
				ParseColumnInfo(value);
			}
		}

		/// <summary>Default true. Fixed cells are never edited.</summary>
		public bool AllowEditing
		{
			get { return m_AllowEditing; }
			set { m_AllowEditing = value; Invalidate(); }
		}

		/// <summary>Rows: the user drags rows to new places (AfterDragRow follows).</summary>
		public AllowDraggingEnum AllowDragging
		{
			get { return m_AllowDragging; }
			set { m_AllowDragging = value; }
		}

		/// <summary>Kept only; the grid never sorts.</summary>
		public AllowSortingEnum AllowSorting
		{
			get { return m_AllowSorting; }
			set { m_AllowSorting = value; }
		}

		/// <summary>The last visible column grows to fill the grid's width.</summary>
		public bool ExtendLastCol
		{
			get { return m_ExtendLastCol; }
			set { m_ExtendLastCol = value; UpdateLayout(); }
		}

		/// <summary>Which scroll bars may appear when the cells do not fit.</summary>
		public ScrollBars ScrollBars
		{
			get { return m_ScrollBars; }
			set { m_ScrollBars = value; UpdateLayout(); }
		}

		public SelectionModeEnum SelectionMode
		{
			get { return m_SelectionMode; }
			set { m_SelectionMode = value; Invalidate(); }
		}

		/// <summary>"..." gives editable cells a button that raises CellButtonClick; overrides the column's list.</summary>
		public string ComboList
		{
			get { return m_ComboList; }
			set { m_ComboList = value == null ? "" : value; Invalidate(); }
		}

		/// <summary>The text box used for editing; its Text is the proposed value during ValidateEdit.</summary>
		public Control Editor
		{
			get { return m_Editor; }
		}

		/// <summary>
		/// Current row, -1 for none. Setting it ends any edit (it is ignored if ValidateEdit refuses),
		/// moves the cursor (in ListBox mode it also selects only that row) and raises RowColChange
		/// when it changed.
		/// </summary>
		public int Row
		{
			get { return m_Row; }
			set
			{
				if (FinishEditing())
					MoveCursor(value, m_Col, Keys.None, false);
			}
		}

		/// <summary>Current column, -1 for none.</summary>
		public int Col
		{
			// Col has no setter in this stub, unlike C1FlexGrid, where setting Col moves the
			// current column.
			get { return m_Col; }
		}

		/// <summary>The cell value; an empty cell is null.</summary>
		public object this[int row, int col]
		{
			get
			{
				CellData cell = m_Rows.m_List[row].m_Cells[col];
				return cell == null ? null : cell.Value;
			}
			set
			{
				GetCell(row, col).Value = value;
				Invalidate();
			}
		}

		#endregion

		#region Methods

		/// <summary>Removes the row; an index outside the grid (e.g. -1) is ignored.</summary>
		public void RemoveItem(int row)
		{
			if (row >= 0 && row < m_Rows.Count)
				m_Rows.Remove(row);
		}

		/// <summary>
		/// First row from rowStart down whose cell in col equals objFind (or has the same text);
		/// with wrap the search goes on from the first scrollable row. -1 when none.
		/// </summary>
		public int FindRow(object objFind, int rowStart, int col, bool wrap)
		{
			for (int r = Math.Max(0, rowStart); r < m_Rows.Count; r++)
				if (Matches(this[r, col], objFind))
					return r;
			if (wrap)
				for (int r = FixedRows(); r < rowStart && r < m_Rows.Count; r++)
					if (Matches(this[r, col], objFind))
						return r;
			return -1;
		}

		/// <summary>Empties every cell (values, styles, pictures); counts stay.</summary>
		public void Clear()
		{
			CancelEditing();
			foreach (Row row in m_Rows.m_List)
				Array.Clear(row.m_Cells, 0, row.m_Cells.Length);
			Invalidate();
		}

		/// <summary>Shows the picture in the cell (centred, shrunk to fit), left of any text.</summary>
		public void SetCellImage(int row, int col, Image newImage)
		{
			GetCell(row, col).Image = newImage;
			Invalidate();
		}

		/// <summary>The cell keeps the style itself, so later changes to it show; null removes it.</summary>
		public void SetCellStyle(int row, int col, CellStyle newStyle)
		{
			GetCell(row, col).Style = newStyle;
			Invalidate();
		}

		/// <summary>The style set with SetCellStyle, or null.</summary>
		public CellStyle GetCellStyle(int row, int col)
		{
			CellData cell = m_Rows.m_List[row].m_Cells[col];
			return cell == null ? null : cell.Style;
		}

		/// <summary>Moves the cursor to the cell and opens the editor, as a double-click does.</summary>
		public bool StartEditing(int row, int col)
		{
			if (!FinishEditing())
				return false;
			if (row != m_Row || col != m_Col)
				MoveCursor(row, col, Keys.None, false);
			return StartEdit(row, col, null);
		}

		/// <summary>
		/// Ends the edit as Enter does: ValidateEdit, then the value is stored and AfterEdit raised.
		/// False when ValidateEdit cancelled (the editor stays open).
		/// </summary>
		public bool FinishEditing()
		{
			return Commit(true);
		}

		public void BeginInit()
		{
			m_Initializing = true;
		}

		public void EndInit()
		{
			m_Initializing = false;
			StructureChanged();
		}

		#endregion

		#region Model helpers

		private CellData GetCell(int row, int col)
		{
			Row r = m_Rows.m_List[row];
			if (r.m_Cells[col] == null)
				r.m_Cells[col] = new CellData();
			return r.m_Cells[col];
		}

		private static bool Matches(object value, object find)
		{
			return object.Equals(value, find) || (value != null && find != null && value.ToString() == find.ToString());
		}

		private int FixedRows()
		{
			return Math.Max(0, Math.Min(m_Rows.Fixed, m_Rows.Count));
		}

		private int FixedCols()
		{
			return Math.Max(0, Math.Min(m_Cols.m_Fixed, m_Cols.Count));
		}

		private int RowHeight()
		{
			int h = m_Rows.DefaultSize > 0 ? m_Rows.DefaultSize : Font.Height + 4;
			return Math.Max(h, m_Rows.MinSize);
		}

		private int VisibleRows()
		{
			int h = RowHeight();
			return Math.Max(1, (m_DataHeight - FixedRows() * h) / h);
		}

		private bool IsBool(int col)
		{
			return col >= 0 && col < m_Cols.Count && m_Cols[col].DataType == typeof(bool);
		}

		private static bool IsChecked(object value)
		{
			if (value is bool)
				return (bool)value;
			return value != null && (value.ToString() == "1" || string.Equals(value.ToString(), "true", StringComparison.OrdinalIgnoreCase));
		}

		private bool CanEdit(int row, int col)
		{
			return m_AllowEditing && Enabled && row >= FixedRows() && row < m_Rows.Count && col >= FixedCols() && col < m_Cols.Count;
		}

		private string ComboFor(int col)
		{
			// Only the exact list "..." has an effect in this stub. A list of choices separated by
			// | leaves the cell with a plain text editor, unlike C1FlexGrid, which shows a
			// drop-down of those choices.
			return m_ComboList.Length > 0 ? m_ComboList : m_Cols[col].m_ComboList;
		}

		/// <summary>Called by the collections after rows, columns or sizes changed.</summary>
		internal void StructureChanged()
		{
			if (m_Initializing)
				return;
			int fr = FixedRows();
			int fc = FixedCols();
			bool hadNoRow = m_Row < 0;
			if (m_Row >= m_Rows.Count)
				m_Row = m_Rows.Count - 1;
			if (m_Row < fr)
				m_Row = m_Rows.Count > fr ? fr : -1;
			if (m_Col >= m_Cols.Count)
				m_Col = m_Cols.Count - 1;
			if (m_Col < fc)
				m_Col = m_Cols.Count > fc ? fc : -1;
			if (hadNoRow && m_Row >= 0 && m_SelectionMode == SelectionModeEnum.ListBox)
				m_Rows[m_Row].Selected = true;
			UpdateLayout();
		}

		/// <summary>Called after Rows.Remove: the cursor stays on the same row where it can.</summary>
		internal void RowRemoved(int index)
		{
			if (m_Row > index)
				m_Row--;
			if (m_Anchor > index)
				m_Anchor--;
			StructureChanged();
		}

		private void ParseColumnInfo(string info)
		{
			int at = info.IndexOf("Columns:");
			string[] head = (at < 0 ? info : info.Substring(0, at)).Split(',');
			bool init = m_Initializing;
			m_Initializing = true;
			int count = int.Parse(head[0]);
			m_Cols.Count = count;
			for (int i = 0; i < count; i++)
				m_Cols.m_List[i] = new Column(this);
			m_Cols.m_Fixed = head.Length > 1 ? int.Parse(head[1]) : 0;
			string[] entries = at < 0 ? new string[0] : info.Substring(at + 8).Split('\t');
			foreach (string entry in entries)
			{
				int open = entry.IndexOf('{');
				int close = entry.LastIndexOf('}');
				if (open <= 0 || close < open)
					continue;
				int index = int.Parse(entry.Substring(0, open).Trim());
				if (index >= count)
					continue;
				Column col = m_Cols.m_List[index];
				foreach (string item in SplitItems(entry.Substring(open + 1, close - open - 1)))
				{
					int colon = item.IndexOf(':');
					if (colon <= 0)
						continue;
					string key = item.Substring(0, colon).Trim();
					string value = item.Substring(colon + 1).Trim();
					if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
						value = value.Substring(1, value.Length - 2);
					switch (key)
					{
						case "Width": col.Width = int.Parse(value); break;
						case "Caption": col.m_Caption = value; break;
						case "Name": col.m_Name = value; break;
						case "DataType": col.DataType = Type.GetType(value); break;
						case "TextAlign": col.TextAlign = ParseAlign(value); break;
						case "TextAlignFixed": col.TextAlignFixed = ParseAlign(value); break;
						case "Visible": col.Visible = bool.Parse(value); break;
						case "ComboList": col.m_ComboList = value; break;
						case "Style":
						case "StyleFixed":
							// only the TextAlign of an embedded style string is used
							foreach (string sub in value.Split(';'))
								if (sub.Trim().StartsWith("TextAlign:"))
								{
									if (key == "Style")
										col.TextAlign = ParseAlign(sub.Trim().Substring(10));
									else
										col.TextAlignFixed = ParseAlign(sub.Trim().Substring(10));
								}
							break;
					}
				}
			}
			m_Initializing = init;
			StructureChanged();
		}

		/// <summary>Splits "Key:Value;Key:Value;" at semicolons outside double quotes.</summary>
		private static string[] SplitItems(string body)
		{
			System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>();
			bool quoted = false;
			int start = 0;
			for (int i = 0; i < body.Length; i++)
			{
				if (body[i] == '"')
					quoted = !quoted;
				else if (body[i] == ';' && !quoted)
				{
					items.Add(body.Substring(start, i - start));
					start = i + 1;
				}
			}
			items.Add(body.Substring(start));
			return items.ToArray();
		}

		private static TextAlignEnum ParseAlign(string value)
		{
			TextAlignEnum align;
			return Enum.TryParse(value.Trim(), out align) ? align : TextAlignEnum.GeneralCenter;
		}

		#endregion

		#region Cursor, selection, editing

		/// <summary>
		/// Moves the current cell. In ListBox mode Ctrl toggles the row, Shift selects from the
		/// anchor, otherwise only this row is selected. A user move asks BeforeEdit whether the
		/// cell may show its "..." button.
		/// </summary>
		private void MoveCursor(int row, int col, Keys modifiers, bool user)
		{
			bool changed = row != m_Row || col != m_Col;
			m_Row = row;
			m_Col = col;
			if (m_SelectionMode == SelectionModeEnum.ListBox && row >= 0 && row < m_Rows.Count)
			{
				if ((modifiers & Keys.Control) != 0)
					m_Rows[row].Selected = !m_Rows[row].Selected;
				else if ((modifiers & Keys.Shift) != 0 && m_Anchor >= 0 && m_Anchor < m_Rows.Count)
					SelectRange(m_Anchor, row);
				else
					SelectRange(row, row);
				if ((modifiers & Keys.Shift) == 0)
					m_Anchor = row;
			}
			m_ButtonAllowed = true;
			if (user && CanEdit(row, col) && !IsBool(col))
			{
				RowColEventArgs args = new RowColEventArgs(row, col);
				if (BeforeEdit != null)
					BeforeEdit(this, args);
				m_ButtonAllowed = !args.Cancel;
			}
			EnsureVisible(row, col);
			Invalidate();
			if (changed && RowColChange != null)
				RowColChange(this, EventArgs.Empty);
			if ((changed || m_SelectionMode == SelectionModeEnum.ListBox) && SelChange != null)
				SelChange(this, EventArgs.Empty);
		}

		private void SelectRange(int from, int to)
		{
			int fr = FixedRows();
			for (int i = 0; i < m_Rows.Count; i++)
				m_Rows[i].Selected = i >= fr && i >= Math.Min(from, to) && i <= Math.Max(from, to);
		}

		private void EnsureVisible(int row, int col)
		{
			if (m_Initializing)
				return;
			if (row >= FixedRows())
			{
				int visible = VisibleRows();
				if (row < m_TopRow)
					m_TopRow = row;
				else if (row >= m_TopRow + visible)
					m_TopRow = row - visible + 1;
			}
			if (col >= FixedCols() && col < m_ColX.Length)
			{
				int left = m_ColX[col] + m_ScrollX - m_FixedWidth;
				int view = m_DataWidth - m_FixedWidth;
				if (left < m_ScrollX)
					m_ScrollX = left;
				else if (left + m_ColW[col] > m_ScrollX + view)
					m_ScrollX = Math.Min(left, left + m_ColW[col] - view);
			}
			UpdateLayout();
		}

		/// <summary>Opens the editor on an editable text cell unless BeforeEdit cancels.</summary>
		private bool StartEdit(int row, int col, string text)
		{
			if (m_EditRow >= 0 || !CanEdit(row, col) || IsBool(col))
				return false;
			RowColEventArgs args = new RowColEventArgs(row, col);
			if (BeforeEdit != null)
				BeforeEdit(this, args);
			if (args.Cancel)
				return false;
			m_ButtonAllowed = true;
			m_EditRow = row;
			m_EditCol = col;
			object value = this[row, col];
			m_Editor.Text = text != null ? text : (value == null ? "" : value.ToString());
			m_Editor.Font = Font;
			PlaceEditor();
			m_Editor.Visible = true;
			m_Editor.Focus();
			if (text == null)
				m_Editor.SelectAll();
			else
				m_Editor.SelectionStart = m_Editor.Text.Length;
			Invalidate();
			return true;
		}

		/// <summary>ValidateEdit, then store the (converted) text and raise AfterEdit.</summary>
		private bool Commit(bool takeFocus)
		{
			if (m_EditRow < 0)
				return true;
			if (m_InValidate)
				return false;
			ValidateEditEventArgs args = new ValidateEditEventArgs(m_EditRow, m_EditCol);
			m_InValidate = true;
			try
			{
				if (ValidateEdit != null)
					ValidateEdit(this, args);
			}
			finally
			{
				m_InValidate = false;
			}
			if (args.Cancel)
			{
				if (takeFocus && !m_Editor.Focused)
					m_Editor.Focus();
				return false;
			}
			int row = m_EditRow;
			int col = m_EditCol;
			m_EditRow = -1;
			m_EditCol = -1;
			GetCell(row, col).Value = ConvertText(m_Editor.Text, m_Cols[col].DataType);
			if (takeFocus)
				Focus();
			m_Editor.Visible = false;
			Invalidate();
			if (AfterEdit != null)
				AfterEdit(this, new RowColEventArgs(row, col));
			return true;
		}

		/// <summary>Closes the editor without storing its text.</summary>
		internal void CancelEditing()
		{
			if (m_EditRow < 0)
				return;
			m_EditRow = -1;
			m_EditCol = -1;
			if (m_Editor.Focused)
				Focus();
			m_Editor.Visible = false;
			Invalidate();
		}

		private static object ConvertText(string text, Type type)
		{
			if (type == null || type == typeof(string) || text.Length == 0)
				return text;
			try
			{
				return Convert.ChangeType(text, type, CultureInfo.CurrentCulture);
			}
			catch (Exception)
			{
				return text;
			}
		}

		/// <summary>A click on a check-box cell: BeforeEdit, the flipped bool stored, AfterEdit.</summary>
		private void ToggleCheck(int row, int col)
		{
			if (!CanEdit(row, col))
				return;
			RowColEventArgs args = new RowColEventArgs(row, col);
			if (BeforeEdit != null)
				BeforeEdit(this, args);
			if (args.Cancel)
				return;
			this[row, col] = !IsChecked(this[row, col]);
			if (AfterEdit != null)
				AfterEdit(this, new RowColEventArgs(row, col));
		}

		private void MoveRow(int from, int to)
		{
			Row row = m_Rows.m_List[from];
			m_Rows.m_List.RemoveAt(from);
			m_Rows.m_List.Insert(to, row);
			m_Row = to;
			m_Anchor = to;
			Invalidate();
		}

		#endregion

		#region Layout

		private void UpdateLayout()
		{
			if (m_Initializing || m_InLayout)
				return;
			m_InLayout = true;
			int n = m_Cols.Count;
			int fc = FixedCols();
			int fr = FixedRows();
			m_ColW = new int[n];
			m_ColX = new int[n];
			int total = 0;
			int fixedWidth = 0;
			int last = -1;
			for (int c = 0; c < n; c++)
			{
				Column col = m_Cols[c];
				int w = !col.Visible ? 0 : (col.Width >= 0 ? col.Width : DefaultColWidth);
				m_ColW[c] = w;
				total += w;
				if (c < fc)
					fixedWidth += w;
				if (w > 0)
					last = c;
			}
			int h = RowHeight();
			bool needV = false;
			bool needH = false;
			for (int pass = 0; pass < 2; pass++)
			{
				int height = ClientSize.Height - (needH ? m_HScroll.Height : 0);
				needV = (m_ScrollBars & ScrollBars.Vertical) != 0 && m_Rows.Count * h > height;
				int width = ClientSize.Width - (needV ? m_VScroll.Width : 0);
				needH = (m_ScrollBars & ScrollBars.Horizontal) != 0 && total > width;
			}
			m_DataWidth = ClientSize.Width - (needV ? m_VScroll.Width : 0);
			m_DataHeight = ClientSize.Height - (needH ? m_HScroll.Height : 0);
			if (m_ExtendLastCol && last >= 0 && total < m_DataWidth)
			{
				m_ColW[last] += m_DataWidth - total;
				total = m_DataWidth;
			}
			m_FixedWidth = fixedWidth;
			int visible = VisibleRows();
			m_TopRow = Math.Max(fr, Math.Min(m_TopRow, m_Rows.Count - visible));
			int scrollWidth = total - fixedWidth;
			int view = Math.Max(1, m_DataWidth - fixedWidth);
			m_ScrollX = Math.Max(0, Math.Min(m_ScrollX, scrollWidth - view));
			int x = 0;
			for (int c = 0; c < n; c++)
			{
				if (c == fc)
					x = fixedWidth - m_ScrollX;
				m_ColX[c] = x;
				x += m_ColW[c];
			}
			m_VScroll.Visible = needV;
			if (needV)
			{
				m_VScroll.SetBounds(ClientSize.Width - m_VScroll.Width, 0, m_VScroll.Width, m_DataHeight);
				m_VScroll.Maximum = Math.Max(0, m_Rows.Count - fr - 1);
				m_VScroll.LargeChange = visible;
				m_VScroll.Value = m_TopRow - fr;
			}
			m_HScroll.Visible = needH;
			if (needH)
			{
				m_HScroll.SetBounds(0, ClientSize.Height - m_HScroll.Height, m_DataWidth, m_HScroll.Height);
				m_HScroll.Maximum = Math.Max(0, scrollWidth - 1);
				m_HScroll.LargeChange = view;
				m_HScroll.Value = m_ScrollX;
			}
			PlaceEditor();
			m_InLayout = false;
			Invalidate();
		}

		private void ScrollValueChanged(object sender, EventArgs e)
		{
			if (m_InLayout)
				return;
			FinishEditing();
			if (sender == m_VScroll)
				m_TopRow = FixedRows() + m_VScroll.Value;
			else
				m_ScrollX = m_HScroll.Value;
			UpdateLayout();
		}

		private Rectangle CellRect(int row, int col)
		{
			int h = RowHeight();
			int fr = FixedRows();
			int y = row < fr ? row * h : fr * h + (row - m_TopRow) * h;
			return new Rectangle(m_ColX[col], y, m_ColW[col], h);
		}

		private bool ShowsButton(int row, int col)
		{
			return row == m_Row && col == m_Col && m_ButtonAllowed && CanEdit(row, col) && !IsBool(col) &&
				ComboFor(col) == "..." && row >= m_TopRow && col < m_ColW.Length;
		}

		private Rectangle ButtonRect()
		{
			if (!ShowsButton(m_Row, m_Col))
				return Rectangle.Empty;
			Rectangle cell = CellRect(m_Row, m_Col);
			return new Rectangle(cell.Right - ButtonWidth - 1, cell.Y, ButtonWidth, cell.Height - 1);
		}

		private void PlaceEditor()
		{
			if (m_EditRow < 0 || m_EditCol >= m_ColW.Length)
				return;
			Rectangle cell = CellRect(m_EditRow, m_EditCol);
			int width = cell.Width - 4 - (ShowsButton(m_EditRow, m_EditCol) ? ButtonWidth : 0);
			int height = m_Editor.PreferredHeight;
			m_Editor.SetBounds(cell.X + 2, cell.Y + Math.Max(0, (cell.Height - height) / 2), Math.Max(1, width), height);
		}

		private void HitTest(Point p, out int row, out int col)
		{
			row = -1;
			col = -1;
			if (p.X < 0 || p.Y < 0 || p.X >= m_DataWidth || p.Y >= m_DataHeight)
				return;
			int h = RowHeight();
			int fr = FixedRows();
			int r = p.Y < fr * h ? p.Y / h : m_TopRow + (p.Y - fr * h) / h;
			if (r >= m_Rows.Count)
				return;
			int fc = FixedCols();
			for (int c = 0; c < m_ColW.Length; c++)
				if (m_ColW[c] > 0 && p.X >= m_ColX[c] && p.X < m_ColX[c] + m_ColW[c] && (c < fc || p.X >= m_FixedWidth))
				{
					row = r;
					col = c;
				}
		}

		#endregion

		#region Input

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			int row = m_Row;
			int col = m_Col;
			// Only the arrows, F2 and Space do anything on the grid in this stub. Enter, Tab,
			// PageUp, PageDown, Home and End are ignored, unlike C1FlexGrid, which moves the
			// cursor with them.
			switch (e.KeyCode)
			{
				case Keys.Up: row--; break;
				case Keys.Down: row++; break;
				case Keys.Left: col--; break;
				case Keys.Right: col++; break;
				case Keys.F2: StartEdit(m_Row, m_Col, null); return;
				case Keys.Space:
					if (IsBool(m_Col))
						ToggleCheck(m_Row, m_Col);
					return;
				default: return;
			}
			if (row >= FixedRows() && row < m_Rows.Count && col >= FixedCols() && col < m_Cols.Count)
				MoveCursor(row, col, e.Modifiers, true);
			e.Handled = true;
		}

		/// <summary>Typing a character opens the editor with that character.</summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!char.IsControl(e.KeyChar) && !IsBool(m_Col) && StartEdit(m_Row, m_Col, e.KeyChar.ToString()))
				e.Handled = true;
		}

		/// <summary>
		/// A press on a column border only moves the cursor in this stub, which has no column
		/// resizing, unlike C1FlexGrid, where dragging a border resizes the column when resizing is
		/// allowed.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
				return;
			bool onButton = ButtonRect().Contains(e.Location);
			if (!FinishEditing())
				return;
			Focus();
			if (onButton)
			{
				m_ButtonDown = true;
				Invalidate();
				return;
			}
			int row, col;
			HitTest(e.Location, out row, out col);
			int fc = FixedCols();
			if (row < FixedRows() || col < 0)
				return;
			// a click on the fixed column of a row selects the row and keeps the current column
			MoveCursor(row, col < fc && m_Col >= 0 ? m_Col : col, Control.ModifierKeys, e.Clicks == 1);
			if (col >= fc && IsBool(col) && e.Clicks == 1)
				ToggleCheck(row, col);
			else if (m_AllowDragging == AllowDraggingEnum.Rows || m_AllowDragging == AllowDraggingEnum.Both)
				m_DragRow = row;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (m_DragRow < 0 || e.Button != MouseButtons.Left)
				return;
			int h = RowHeight();
			int fr = FixedRows();
			int target = e.Y < fr * h ? fr : m_TopRow + (e.Y - fr * h) / h;
			target = Math.Max(fr, Math.Min(target, m_Rows.Count - 1));
			if (target != m_DragRow || m_Dragging)
			{
				m_Dragging = true;
				m_DragTarget = target;
				Invalidate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (m_ButtonDown)
			{
				m_ButtonDown = false;
				Invalidate();
				if (ButtonRect().Contains(e.Location) && CellButtonClick != null)
					CellButtonClick(this, new RowColEventArgs(m_Row, m_Col));
			}
			int from = m_DragRow;
			int to = m_DragTarget;
			bool dragged = m_Dragging && to != from;
			m_DragRow = -1;
			m_DragTarget = -1;
			m_Dragging = false;
			Invalidate();
			if (dragged)
			{
				MoveRow(from, to);
				if (AfterDragRow != null)
					AfterDragRow(this, new DragRowColEventArgs(from, to));
			}
		}

		/// <summary>A double-click on the current cell opens the editor, then DoubleClick is raised.</summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			Point p = PointToClient(Control.MousePosition);
			int row, col;
			HitTest(p, out row, out col);
			if (row == m_Row && col == m_Col && !ButtonRect().Contains(p))
				StartEdit(row, col, null);
			base.OnDoubleClick(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			FinishEditing();
			m_TopRow -= e.Delta / 120 * 3;
			UpdateLayout();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateLayout();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			UpdateLayout();
		}

		#endregion

		#region Painting

		private Color StyleColor(string name, Color fallback)
		{
			CellStyle style = m_Styles[name];
			return style == null || style.BackColor.IsEmpty ? fallback : style.BackColor;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			using (SolidBrush empty = new SolidBrush(StyleColor("EmptyArea", SystemColors.AppWorkspace)))
				g.FillRectangle(empty, ClientRectangle);
			if (m_ColW.Length != m_Cols.Count)
				return;
			int fr = FixedRows();
			int fc = FixedCols();
			int h = RowHeight();
			int lastRow = Math.Min(m_Rows.Count - 1, m_TopRow + VisibleRows());
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				format.LineAlignment = StringAlignment.Center;
				format.Trimming = StringTrimming.EllipsisCharacter;
				for (int part = 0; part < 2; part++)
				{
					// scrolled columns first, then the fixed columns over their left edge
					g.SetClip(part == 0 ? new Rectangle(m_FixedWidth, 0, m_DataWidth - m_FixedWidth, m_DataHeight)
						: new Rectangle(0, 0, m_FixedWidth, m_DataHeight));
					for (int r = 0; r <= lastRow; r++)
					{
						if (r >= fr && r < m_TopRow)
							r = m_TopRow;
						if (r > lastRow)
							break;
						for (int c = part == 0 ? fc : 0; c < (part == 0 ? m_Cols.Count : fc); c++)
						{
							Rectangle rect = CellRect(r, c);
							if (rect.Width > 0 && rect.IntersectsWith(e.ClipRectangle) && rect.Right > (part == 0 ? m_FixedWidth : 0))
								DrawCell(g, r, c, rect, r < fr || c < fc, format);
						}
					}
				}
				g.SetClip(new Rectangle(0, 0, m_DataWidth, m_DataHeight));
				if (m_Dragging)
				{
					Rectangle target = CellRect(m_DragTarget, 0);
					int y = m_DragTarget > m_DragRow ? target.Bottom - 1 : target.Top;
					using (Pen pen = new Pen(SystemColors.ControlText, 2))
						g.DrawLine(pen, 0, y, m_DataWidth, y);
				}
				g.ResetClip();
			}
			if (m_VScroll.Visible && m_HScroll.Visible)
				g.FillRectangle(SystemBrushes.Control, m_DataWidth, m_DataHeight, ClientSize.Width - m_DataWidth, ClientSize.Height - m_DataHeight);
		}

		private void DrawCell(Graphics g, int row, int col, Rectangle rect, bool isFixed, StringFormat format)
		{
			CellData cell = m_Rows.m_List[row].m_Cells[col];
			Column column = m_Cols[col];
			Color back = isFixed ? StyleColor("Fixed", SystemColors.Control) : StyleColor("Normal", BackColor);
			Color fore = isFixed ? SystemColors.ControlText : ForeColor;
			if (cell != null && cell.Style != null && !cell.Style.BackColor.IsEmpty)
				back = cell.Style.BackColor;
			if (!isFixed && m_SelectionMode == SelectionModeEnum.ListBox && m_Rows[row].Selected)
			{
				back = StyleColor("Highlight", SystemColors.Highlight);
				fore = SystemColors.HighlightText;
			}
			if (!Enabled)
				fore = SystemColors.GrayText;
			using (SolidBrush brush = new SolidBrush(back))
				g.FillRectangle(brush, rect);
			using (Pen pen = new Pen(isFixed ? SystemColors.ControlDark : Color.Silver))
			{
				g.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
				g.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
			}
			Rectangle inner = new Rectangle(rect.X + 2, rect.Y, rect.Width - 5, rect.Height - 1);
			bool button = ShowsButton(row, col);
			if (button)
				inner.Width -= ButtonWidth;
			object value = cell == null ? null : cell.Value;
			if (!isFixed && column.DataType == typeof(bool))
			{
				int size = Math.Min(13, rect.Height - 4);
				Rectangle box = new Rectangle(rect.X + (rect.Width - size) / 2, rect.Y + (rect.Height - size) / 2, size, size);
				ControlPaint.DrawCheckBox(g, box, (IsChecked(value) ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat);
			}
			else
			{
				string text = value == null ? (row == 0 && row < FixedRows() && column.m_Caption != null ? column.m_Caption : "")
					: (!string.IsNullOrEmpty(column.Format) && value is IFormattable
						? ((IFormattable)value).ToString(column.Format, CultureInfo.CurrentCulture) : value.ToString());
				if (cell != null && cell.Image != null)
				{
					Image image = cell.Image;
					float scale = Math.Min(1f, Math.Min((float)(rect.Width - 2) / image.Width, (float)(rect.Height - 2) / image.Height));
					int w = (int)(image.Width * scale);
					int ih = (int)(image.Height * scale);
					int x = text.Length == 0 ? rect.X + (rect.Width - w) / 2 : inner.X;
					g.DrawImage(image, x, rect.Y + (rect.Height - ih) / 2, w, ih);
					if (text.Length > 0)
					{
						inner.X += w + 2;
						inner.Width -= w + 2;
					}
				}
				TextAlignEnum align = isFixed ? column.TextAlignFixed : column.TextAlign;
				if (align == TextAlignEnum.CenterCenter)
					format.Alignment = StringAlignment.Center;
				else if (align == TextAlignEnum.RightCenter || (align == TextAlignEnum.GeneralCenter && IsNumber(value)))
					format.Alignment = StringAlignment.Far;
				else
					format.Alignment = StringAlignment.Near;
				using (SolidBrush brush = new SolidBrush(fore))
					g.DrawString(text, Font, brush, inner, format);
			}
			if (!isFixed && row == m_Row && col == m_Col && m_SelectionMode != SelectionModeEnum.ListBox)
				ControlPaint.DrawFocusRectangle(g, new Rectangle(rect.X, rect.Y, rect.Width - 1, rect.Height - 1));
			if (button)
			{
				Rectangle b = ButtonRect();
				ControlPaint.DrawButton(g, b, m_ButtonDown ? ButtonState.Pushed : ButtonState.Normal);
				using (StringFormat center = new StringFormat())
				{
					center.Alignment = StringAlignment.Center;
					center.LineAlignment = StringAlignment.Center;
					g.DrawString("...", Font, SystemBrushes.ControlText, b, center);
				}
			}
		}

		private static bool IsNumber(object value)
		{
			if (value == null)
				return false;
			TypeCode code = Type.GetTypeCode(value.GetType());
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}

		#endregion

		/// <summary>The editor: Enter commits, Escape cancels, leaving it commits (or stays when ValidateEdit cancels).</summary>
		private class GridEditor : TextBox
		{
			private C1FlexGrid m_Grid;

			public GridEditor(C1FlexGrid grid)
			{
				m_Grid = grid;
				BorderStyle = BorderStyle.None;
				Visible = false;
			}

			protected override bool IsInputKey(Keys keyData)
			{
				Keys key = keyData & Keys.KeyCode;
				return key == Keys.Enter || key == Keys.Escape || base.IsInputKey(keyData);
			}

			protected override void OnKeyDown(KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
				{
					e.Handled = true;
					e.SuppressKeyPress = true;
					if (e.KeyCode == Keys.Enter)
						m_Grid.FinishEditing();
					else
						m_Grid.CancelEditing();
					return;
				}
				base.OnKeyDown(e);
			}

			protected override void OnValidating(CancelEventArgs e)
			{
				base.OnValidating(e);
				if (!m_Grid.Commit(false))
					e.Cancel = true;
			}
		}
	}
}
