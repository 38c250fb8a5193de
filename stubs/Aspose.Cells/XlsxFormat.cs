// Stand-in for the paid Aspose.Cells library: reads and writes xlsx through ClosedXML, which
// also computes the formulas.
using ClosedXML.Excel;
using System;
using System.IO;
using System.Linq;

namespace Aspose.Cells
{
	internal static class XlsxFormat
	{
		private const int MaximumSheetNameLength = 31;

		/// <summary>
		/// The name a sheet gets in an xlsx file, which holds at most 31 characters.
		/// </summary>
		internal static string SheetName(string name)
		{
			return name.Length > MaximumSheetNameLength ? name.Substring(0, MaximumSheetNameLength) : name;
		}

		/// <summary>
		/// Only values, formulas and number format ids are read; fonts, fills, borders, column
		/// widths and merged cells are dropped, while Aspose.Cells keeps them.
		/// </summary>
		internal static void Load(Stream stream, Workbook workbook)
		{
			using var source = new XLWorkbook(stream);
			foreach (var sourceSheet in source.Worksheets)
			{
				var sheet = workbook.Worksheets.Add(sourceSheet.Name);
				foreach (var sourceCell in sourceSheet.CellsUsed())
				{
					var cell = sheet.Cells[sourceCell.Address.RowNumber - 1, sourceCell.Address.ColumnNumber - 1];
					if (sourceCell.HasFormula)
					{
						cell.PutFormula(sourceCell.FormulaA1);
					}
					else
					{
						cell.PutValue(ToObject(sourceCell.Value));
					}

					cell.Number = sourceCell.Style.NumberFormat.NumberFormatId;
				}
			}
		}

		internal static void Save(Workbook workbook, Stream stream)
		{
			using var target = ToClosedXml(workbook);
			target.SaveAs(stream);
		}

		internal static void Calculate(Workbook workbook)
		{
			if (!workbook.Worksheets.Any(sheet => sheet.Cells.Used.Any(entry => entry.Value.Formula != null)))
			{
				return;
			}

			using var target = ToClosedXml(workbook);
			target.RecalculateAllFormulas();
			foreach (var sheet in workbook.Worksheets)
			{
				var targetSheet = target.Worksheet(SheetName(sheet.Name));
				foreach (var entry in sheet.Cells.Used.Where(entry => entry.Value.Formula != null))
				{
					entry.Value.Value = ToObject(targetSheet.Cell(entry.Key.Row + 1, entry.Key.Column + 1).Value);
				}
			}
		}

		private static XLWorkbook ToClosedXml(Workbook workbook)
		{
			var target = new XLWorkbook();
			foreach (var sheet in workbook.Worksheets)
			{
				var targetSheet = target.Worksheets.Add(SheetName(sheet.Name));
				foreach (var entry in sheet.Cells.Used)
				{
					var targetCell = targetSheet.Cell(entry.Key.Row + 1, entry.Key.Column + 1);
					if (entry.Value.Formula != null)
					{
						targetCell.FormulaA1 = entry.Value.Formula;
					}
					else
					{
						targetCell.Value = ToCellValue(entry.Value.Value);
					}

					if (entry.Value.Number != 0)
					{
						targetCell.Style.NumberFormat.NumberFormatId = entry.Value.Number;
					}
				}
			}

			return target;
		}

		private static XLCellValue ToCellValue(object value)
		{
			return value switch
			{
				null => Blank.Value,
				double number => number,
				DateTime date => date,
				bool boolean => boolean,
				TimeSpan time => time,
				_ => Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture),
			};
		}

		private static object ToObject(XLCellValue value)
		{
			switch (value.Type)
			{
				case XLDataType.Blank:
					return null;
				case XLDataType.Number:
					return value.GetNumber();
				case XLDataType.DateTime:
					return value.GetDateTime();
				case XLDataType.Boolean:
					return value.GetBoolean();
				case XLDataType.TimeSpan:
					return value.GetTimeSpan();
				default:
					return value.ToString();
			}
		}
	}
}
