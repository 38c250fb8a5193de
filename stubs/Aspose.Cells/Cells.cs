// Stand-in for the paid Aspose.Cells library: the cells of a sheet and their number formats.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Aspose.Cells
{
	/// <summary>
	/// The cells of a sheet, by zero-based row and column.
	/// </summary>
	public class Cells
	{
		private readonly Dictionary<(int Row, int Column), Cell> cells = new Dictionary<(int Row, int Column), Cell>();

		public Cell this[int row, int column]
		{
			get
			{
				if (!this.cells.TryGetValue((row, column), out var cell))
				{
					cell = new Cell();
					this.cells.Add((row, column), cell);
				}

				return cell;
			}
		}

		/// <summary>
		/// The last row that holds a value, or -1 when the sheet has none.
		/// </summary>
		public int MaxDataRow => this.Used.Select(entry => entry.Key.Row).DefaultIfEmpty(-1).Max();

		/// <summary>
		/// The last column that holds a value, or -1 when the sheet has none.
		/// </summary>
		public int MaxDataColumn => this.Used.Select(entry => entry.Key.Column).DefaultIfEmpty(-1).Max();

		/// <summary>
		/// The smallest range that holds every value of the sheet.
		/// </summary>
		public Range MaxDisplayRange
		{
			get
			{
				var firstRow = this.Used.Select(entry => entry.Key.Row).DefaultIfEmpty(0).Min();
				var firstColumn = this.Used.Select(entry => entry.Key.Column).DefaultIfEmpty(0).Min();
				return new Range(firstRow, firstColumn, this.MaxDataRow - firstRow + 1, this.MaxDataColumn - firstColumn + 1);
			}
		}

		internal IEnumerable<KeyValuePair<(int Row, int Column), Cell>> Used => this.cells.Where(entry => entry.Value.HasValue);

		/// <summary>
		/// Removes the values and styles of <paramref name="rowCount"/> rows and
		/// <paramref name="columnCount"/> columns from the given first cell.
		/// </summary>
		public void ClearRange(int firstRow, int firstColumn, int rowCount, int columnCount)
		{
			foreach (var key in this.cells.Keys.ToList())
			{
				if (key.Row >= firstRow && key.Row < firstRow + rowCount && key.Column >= firstColumn && key.Column < firstColumn + columnCount)
				{
					this.cells.Remove(key);
				}
			}
		}
	}

	public class Cell
	{
		internal bool HasValue { get; private set; }

		internal object Value { get; set; }

		internal string Formula { get; set; }

		internal int Number { get; set; }

		/// <summary>
		/// The value as text: dates in ISO order, numbers in the current culture.
		/// </summary>
		internal string Text => this.Value switch
		{
			null => string.Empty,
			DateTime date => date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
			_ => Convert.ToString(this.Value, CultureInfo.CurrentCulture),
		};

		public void PutValue(object value)
		{
			this.Value = value;
			this.Formula = null;
			this.HasValue = true;
		}

		internal void PutFormula(string formula)
		{
			this.Formula = formula;
			this.HasValue = true;
		}

		public void SetStyle(Style style, StyleFlag flag)
		{
			if (flag.All)
			{
				this.Number = style.Number;
			}
		}
	}

	public class Range
	{
		internal Range(int firstRow, int firstColumn, int rowCount, int columnCount)
		{
			this.FirstRow = firstRow;
			this.FirstColumn = firstColumn;
			this.RowCount = rowCount;
			this.ColumnCount = columnCount;
		}

		public int FirstRow { get; }

		public int FirstColumn { get; }

		public int RowCount { get; }

		public int ColumnCount { get; }
	}

	/// <summary>
	/// A cell style; Number is a built-in number format (22 date and time, 2 number with two decimals).
	/// </summary>
	public class Style
	{
		public int Number { get; set; }
	}

	public class StyleFlag
	{
		public bool All { get; set; }
	}

	public class CellsFactory
	{
		public Style CreateStyle()
		{
			return new Style();
		}
	}
}
