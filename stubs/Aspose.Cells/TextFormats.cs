// Stand-in for the paid Aspose.Cells library: writes a workbook as csv (its first sheet), as a
// plain OpenDocument spreadsheet, or as pdf pages of text lines through PdfSharpCore.
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Aspose.Cells
{
	internal static class TextFormats
	{
		private const string OdsMimeType = "application/vnd.oasis.opendocument.spreadsheet";
		private static readonly XNamespace Office = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
		private static readonly XNamespace Table = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";
		private static readonly XNamespace Text = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";
		private static readonly XNamespace Meta = "urn:oasis:names:tc:opendocument:xmlns:meta:1.0";
		private static readonly XNamespace Manifest = "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0";

		internal static void SaveCsv(Workbook workbook, Stream stream)
		{
			using var writer = new StreamWriter(stream, new UTF8Encoding(false), 1024, true);
			foreach (var row in Rows(workbook.Worksheets[0]))
			{
				// Cells are written by their Text, dates in ISO form and numbers in the current
				// culture, whatever their number format; Aspose.Cells writes the text the cell's
				// format displays.
				writer.Write(string.Join(",", row.Select(cell => Quote(cell?.Text ?? string.Empty))));
				writer.Write("\r\n");
			}
		}

		/// <summary>
		/// Only cell values go into the file: formulas, number formats and styles are left out,
		/// which Aspose.Cells keeps when saving ods.
		/// </summary>
		internal static void SaveOds(Workbook workbook, Stream stream)
		{
			var spreadsheet = new XElement(Office + "spreadsheet");
			foreach (var sheet in workbook.Worksheets)
			{
				var table = new XElement(Table + "table", new XAttribute(Table + "name", sheet.Name));
				table.Add(new XElement(Table + "table-column", new XAttribute(Table + "number-columns-repeated", Math.Max(sheet.Cells.MaxDataColumn + 1, 1))));
				foreach (var row in Rows(sheet))
				{
					table.Add(new XElement(Table + "table-row", row.Select(OdsCell)));
				}

				spreadsheet.Add(table);
			}

			var content = new XDocument(new XElement(Office + "document-content",
				new XAttribute(XNamespace.Xmlns + "office", Office), new XAttribute(XNamespace.Xmlns + "table", Table), new XAttribute(XNamespace.Xmlns + "text", Text),
				new XAttribute(Office + "version", "1.2"),
				new XElement(Office + "body", spreadsheet)));
			var meta = new XDocument(new XElement(Office + "document-meta",
				new XAttribute(XNamespace.Xmlns + "office", Office), new XAttribute(XNamespace.Xmlns + "meta", Meta),
				new XAttribute(Office + "version", "1.2"),
				new XElement(Office + "meta", new XElement(Meta + "generator", "Aspose.Cells stand-in"))));
			var manifest = new XDocument(new XElement(Manifest + "manifest",
				new XAttribute(XNamespace.Xmlns + "manifest", Manifest), new XAttribute(Manifest + "version", "1.2"),
				ManifestEntry("/", OdsMimeType), ManifestEntry("content.xml", "text/xml"), ManifestEntry("meta.xml", "text/xml")));

			using var archive = new ZipArchive(stream, ZipArchiveMode.Create, true);
			// The mimetype entry comes first and uncompressed, so readers can tell the file type.
			using (var writer = new StreamWriter(archive.CreateEntry("mimetype", CompressionLevel.NoCompression).Open(), new UTF8Encoding(false)))
			{
				writer.Write(OdsMimeType);
			}

			Write(archive, "META-INF/manifest.xml", manifest);
			Write(archive, "content.xml", content);
			Write(archive, "meta.xml", meta);
		}

		internal static void SavePdf(Workbook workbook, Stream stream)
		{
			const double Margin = 40;
			var document = new PdfDocument();
			var font = new XFont("DejaVu Sans", 8);
			var titleFont = new XFont("DejaVu Sans", 11, XFontStyle.Bold);
			foreach (var sheet in workbook.Worksheets)
			{
				PdfPage page = null;
				XGraphics graphics = null;
				double y = 0;
				// Unlike Aspose.Cells, which renders cells with their styles, grid and page setup,
				// this stub draws each row as one plain text line joined by three spaces, under
				// the sheet name on each landscape page.
				foreach (var line in new[] { (string)null }.Concat(Rows(sheet).Select(row => string.Join("   ", row.Select(cell => cell?.Text ?? string.Empty)))))
				{
					if (graphics == null || y > page.Height.Point - Margin)
					{
						graphics?.Dispose();
						page = document.AddPage();
						page.Orientation = PdfSharpCore.PageOrientation.Landscape;
						graphics = XGraphics.FromPdfPage(page);
						graphics.DrawString(sheet.Name, titleFont, XBrushes.Black, Margin, Margin);
						y = Margin + 20;
					}

					if (line != null)
					{
						graphics.DrawString(line, font, XBrushes.Black, Margin, y);
						y += 11;
					}
				}

				graphics.Dispose();
			}

			document.Save(stream, false);
		}

		/// <summary>
		/// Each row of the sheet up to its last value, as many cells as its widest row; a cell that
		/// holds no value is null.
		/// </summary>
		private static Cell[][] Rows(Worksheet sheet)
		{
			var used = sheet.Cells.Used.ToDictionary(entry => entry.Key, entry => entry.Value);
			return Enumerable.Range(0, sheet.Cells.MaxDataRow + 1)
				.Select(row => Enumerable.Range(0, sheet.Cells.MaxDataColumn + 1).Select(column => used.GetValueOrDefault((row, column))).ToArray())
				.ToArray();
		}

		private static string Quote(string text)
		{
			return text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";
		}

		private static XElement OdsCell(Cell cell)
		{
			var element = new XElement(Table + "table-cell");
			switch (cell?.Value)
			{
				case null:
					return element;
				case DateTime date:
					element.Add(new XAttribute(Office + "value-type", "date"), new XAttribute(Office + "date-value", date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)));
					break;
				case double number:
					element.Add(new XAttribute(Office + "value-type", "float"), new XAttribute(Office + "value", number.ToString(CultureInfo.InvariantCulture)));
					break;
				default:
					element.Add(new XAttribute(Office + "value-type", "string"));
					break;
			}

			element.Add(new XElement(Text + "p", cell.Text));
			return element;
		}

		private static XElement ManifestEntry(string path, string mediaType)
		{
			return new XElement(Manifest + "file-entry", new XAttribute(Manifest + "full-path", path), new XAttribute(Manifest + "media-type", mediaType));
		}

		private static void Write(ZipArchive archive, string name, XDocument document)
		{
			using var entry = archive.CreateEntry(name).Open();
			document.Save(entry);
		}
	}
}
