// Stand-in for the paid Aspose.Cells library, which the package registry does not serve: a
// workbook of named sheets of cells, read from xlsx and saved as xlsx, csv, ods or pdf.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Aspose.Cells
{
	/// <summary>
	/// A workbook held in memory.
	/// </summary>
	public class Workbook : IDisposable
	{
		/// <summary>
		/// Creates a workbook with one empty sheet.
		/// </summary>
		public Workbook()
		{
			this.Worksheets = new WorksheetCollection();
			this.Worksheets.Add("Sheet1");
		}

		/// <summary>
		/// Reads the sheets of an xlsx workbook.
		/// </summary>
		public Workbook(Stream stream)
		{
			this.Worksheets = new WorksheetCollection();
			XlsxFormat.Load(stream, this);
		}

		public WorksheetCollection Worksheets { get; }

		/// <summary>
		/// Replaces the value of every formula cell with the formula's result.
		/// </summary>
		public void CalculateFormula()
		{
			XlsxFormat.Calculate(this);
		}

		public void Save(Stream stream, SaveFormat saveFormat)
		{
			switch (saveFormat)
			{
				case SaveFormat.CSV:
					TextFormats.SaveCsv(this, stream);
					break;
				case SaveFormat.Ods:
					TextFormats.SaveOds(this, stream);
					break;
				case SaveFormat.Pdf:
					TextFormats.SavePdf(this, stream);
					break;
				default:
					XlsxFormat.Save(this, stream);
					break;
			}
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// The sheets of a workbook, in order. Names are compared as xlsx keeps them: their first 31
	/// characters, ignoring case.
	/// </summary>
	public class WorksheetCollection : List<Worksheet>
	{
		public Worksheet this[string name] => this.FirstOrDefault(sheet => string.Equals(XlsxFormat.SheetName(sheet.Name), XlsxFormat.SheetName(name), StringComparison.OrdinalIgnoreCase));

		public Worksheet Add(string name)
		{
			var sheet = new Worksheet(name);
			this.Add(sheet);
			return sheet;
		}
	}

	public class Worksheet
	{
		internal Worksheet(string name)
		{
			this.Name = name;
			this.Cells = new Cells();
		}

		public string Name { get; }

		public Cells Cells { get; }
	}
}
