/*
 * Collects cell values for one spreadsheet table in memory, then replaces the table's rows with
 * them. SetValue stores each value under its row and column, overwriting any earlier value for
 * that cell. WriteToDocument, called from the writer's Save, removes the table's existing rows and
 * emits one row for each index from 0 to the highest row used. Gaps are padded with empty cells,
 * so every row spans the same number of columns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace FendaVia.Em2s.Reporting
{
	public class LibreOfficeBasicWriterSheet
	{
		private const string TableNamespace = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";
		private const string OfficeNamespace = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
		private const string TextNamespace = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";

		public LibreOfficeBasicWriterSheet(string name)
		{
			this.Name = name;
		}

		/// <summary>
		/// Maps each cell position to exactly one CellValue. Output order comes from Row and
		/// Column, not from the key.
		/// </summary>
		private readonly Dictionary<string, CellValue> values = new Dictionary<string, CellValue>();

		public string Name
		{
			get;
			private set;
		}

		public bool HasChanges
		{
			get;
			private set;
		}

		public int MaxDataColumn
		{
			get
			{
				if (this.values.Keys.Count == 0)
				{
					// With no values set, -1 is returned.
					return -1;
				}

				var maxColumnIndex = this.values.Values.Max(c => c.Column);

				return maxColumnIndex;
			}
		}

		public void SetValue(int row, int column, object value)
		{
			this.HasChanges = true;

			// Example: row 12, column 3 gives "000012###003". Padding only widens a number, so
			// larger indexes still produce distinct keys.
			string key = string.Format("{0:000000}###{1:000}", row, column);

			if (!this.values.TryGetValue(key, out var cellValue))
			{
				cellValue = new CellValue(row, column);
				this.values.Add(key, cellValue);
			}

			cellValue.Value = value;
		}

		internal void WriteToDocument(XElement root)
		{
			// Only direct table-row children are removed. Any other child elements of the table
			// stay in place, and the new rows are appended after them.
			var oldRows = root.Elements(XName.Get("table-row", TableNamespace)).ToList();
			foreach (var oldRow in oldRows)
			{
				oldRow.Remove();
			}

			var allCells = this.values.Values;
			// Max throws on an empty set, so at least one value must have been set. Save only
			// calls this for sheets whose HasChanges is true.
			var numberOfRows = allCells.Max(c => c.Row) + 1;
			var numberOfColumns = allCells.Max(c => c.Column) + 1;

			// A row with no values is still emitted, as one empty cell repeated across all
			// columns.
			for (int row = 0; row < numberOfRows; row++)
			{
				var rowElement = new XElement(XName.Get("table-row", TableNamespace));
				root.Add(rowElement);

				var orderedRow = allCells.Where(c => c.Row == row).OrderBy(c => c.Column).ToList();

				int currentColumn = -1;
				foreach (var cell in orderedRow)
				{
					// Example: with cells at columns 0 and 3 and five columns in total, column 3
					// follows currentColumn 0, so 3 - 0 - 1 = 2 empty cells are inserted.
					// Afterwards, 5 - 3 - 1 = 1 trailing empty cell completes the row.
					if (cell.Column > currentColumn + 1)
					{
						this.AppendEmptyCells(rowElement, cell.Column - currentColumn - 1);
					}

					AppendCellValue(rowElement, cell.Value);
					currentColumn = cell.Column;
				}

				if (currentColumn + 1 < numberOfColumns)
				{
					this.AppendEmptyCells(rowElement, numberOfColumns - currentColumn - 1);
				}
			}
		}

		/// <summary>
		/// A whole run of empty cells is a single element carrying number-columns-repeated; a run
		/// of one needs no attribute.
		/// </summary>
		private void AppendEmptyCells(XElement rowElement, int numberOfEmptyCells)
		{
			var cell = new XElement(XName.Get("table-cell", TableNamespace));
			if (numberOfEmptyCells > 1)
			{
				cell.Add(new XAttribute(XName.Get("number-columns-repeated", TableNamespace), numberOfEmptyCells));
			}

			rowElement.Add(cell);
		}

		private static void AppendCellValue(XElement rowElement, object value)
		{
			var cell = new XElement(XName.Get("table-cell", TableNamespace));
			rowElement.Add(cell);

			// A null value set through SetValue makes this call throw.
			var stringValue = value.ToString();

			// Only DateTime and double receive a typed value. Integers, decimals and other types
			// are written as text alone, with no value-type attribute.
			if (value is DateTime)
			{
				var date = (DateTime)value;
				cell.Add(new XAttribute(XName.Get("value-type", OfficeNamespace), "date"));
				// The date is written without a zone offset, exactly as its DateTime value reads. The
				// invariant culture keeps the colons that the OpenDocument format expects.
				cell.Add(new XAttribute(XName.Get("date-value", OfficeNamespace), date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)));
			}
			else if (value is double)
			{
				var number = (double)value;
				cell.Add(new XAttribute(XName.Get("value-type", OfficeNamespace), "float"));
				cell.Add(new XAttribute(XName.Get("value", OfficeNamespace), number.ToString(CultureInfo.InvariantCulture)));
			}

			// The displayed text uses ToString in the current culture, whereas the typed
			// attributes above use the invariant culture.
			var cellContentElement = new XElement(XName.Get("p", TextNamespace));
			cell.Add(cellContentElement);
			cellContentElement.Value = stringValue;
		}

		private class CellValue
		{
			public CellValue(int row, int column)
			{
				this.Row = row;
				this.Column = column;
			}

			public int Row
			{
				get;
				private set;
			}

			public int Column
			{
				get;
				private set;
			}

			public object Value
			{
				get;
				set;
			}
		}
	}
}
