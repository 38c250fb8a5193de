/*
 * Edits an OpenDocument spreadsheet package held in a stream. The constructor buffers the package
 * bytes and parses its content.xml and meta.xml. GetEmptySheet hands out one sheet object per
 * named table. Save writes the sheets that have changes back into the content tree, stamps the
 * metadata, strips cached results from formula cells, and emits a copy of the package with both
 * XML parts replaced. Sheets are cached by name, so every value must be set before Save runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace FendaVia.Em2s.Reporting
{
	public class LibreOfficeBasicWriter
	{
		private const string TableNamespace = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";
		private const string OfficeNamespace = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
		private const string MetaNamespace = "urn:oasis:names:tc:opendocument:xmlns:meta:1.0";

		public LibreOfficeBasicWriter(Stream stream)
		{
			// Loading happens entirely here, so a stream that is not a valid package fails the
			// constructor itself.
			this.LoadContent(stream);
		}

		/// <summary>
		/// Raw package bytes captured at load. Save starts each output from them, so every part
		/// other than content.xml and meta.xml carries over unchanged.
		/// </summary>
		private byte[] originalContent;
		private XDocument document;
		private XDocument meta;
		/// <summary>
		/// Uses the default ordinal string comparer, so a name must match the table:name attribute
		/// exactly, including case.
		/// </summary>
		private readonly Dictionary<string, LibreOfficeBasicWriterSheet> modifiedSheets = new Dictionary<string, LibreOfficeBasicWriterSheet>();

		public LibreOfficeBasicWriterSheet GetEmptySheet(string name)
		{
			// A second request for the same name returns the cached sheet, with the values already
			// set on it, rather than a new one.
			if (modifiedSheets.ContainsKey(name))
			{
				return this.modifiedSheets[name];
			}

			// SingleOrDefault throws if two tables share the name, and a missing name yields null
			// and the exception below. Only existence is checked here; Save looks the element up
			// again.
			var sheetElement = this.document.Descendants(XName.Get("table", TableNamespace)).SingleOrDefault(c => (string)c.Attribute(XName.Get("name", TableNamespace)) == name);

			if (sheetElement == null)
			{
				throw new InvalidOperationException("Sheet not found");
			}

			var sheet = new LibreOfficeBasicWriterSheet(name);
			this.modifiedSheets.Add(name, sheet);
			return sheet;
		}

		public void Save(Stream stream)
		{
			// A sheet that got no value keeps its template rows.
			foreach (LibreOfficeBasicWriterSheet sheet in this.modifiedSheets.Values.Where(s => s.HasChanges))
			{
				// The sheet object keeps only its name, so its table element has to be found again
				// by that name.
				var element = this.document.Descendants(XName.Get("table", TableNamespace)).Single(c => (string)c.Attribute(XName.Get("name", TableNamespace)) == sheet.Name);
				sheet.WriteToDocument(element);
			}

			this.UpdateMetaDocument();
			// This runs after the sheets are written and scans the whole document, so it also
			// reaches formula cells in sheets that were left untouched.
			this.RemoveComputedValues();

			// The output starts as a byte copy of the loaded package, written at the stream's
			// current position. That same stream is then opened as an update-mode archive, which
			// needs it to be readable, writable and seekable. Because leaveOpen is false,
			// disposing the archive also closes the caller's stream.
			using (var ms = new MemoryStream(this.originalContent))
			{
				ms.CopyTo(stream);
			}

			using (var archive = new ZipArchive(stream, ZipArchiveMode.Update, false))
			{
				string[] fileNames = new string[] { "content.xml", "meta.xml" };
				// The old entries are deleted first, because CreateEntry would otherwise add a
				// second entry under the same name.
				foreach (var fileName in fileNames)
				{
					archive.Entries
						.SingleOrDefault(e => e.FullName.Equals(fileName, StringComparison.InvariantCultureIgnoreCase))
						?.Delete();
				}

				using (var content = archive.CreateEntry("content.xml").Open())
				{
					document.Save(content);
				}

				using (var metaContent = archive.CreateEntry("meta.xml").Open())
				{
					meta.Save(metaContent);
				}
			}
		}

		/// <summary>
		/// Copies the whole input into memory before reading it as a zip. The archive is opened
		/// with leaveOpen false, so the caller's stream is disposed when loading ends. A package
		/// lacking either content.xml or meta.xml throws NotSupportedException.
		/// </summary>
		private void LoadContent(Stream stream)
		{
			using (var ms = new MemoryStream())
			{
				stream.CopyTo(ms);
				this.originalContent = ms.ToArray();
			}

			using (var archive = new ZipArchive(stream, ZipArchiveMode.Read, false))
			{
				var documentEntry = archive.Entries.SingleOrDefault(e => e.FullName.Equals("content.xml", StringComparison.InvariantCultureIgnoreCase));
				if (documentEntry != null)
				{
					using (var content = documentEntry.Open())
					{
						this.document = XDocument.Load(content);
					}
				}
				else
				{
					throw new NotSupportedException("Content file is invalid, no content.xml found");
				}

				var metaEntry = archive.Entries.SingleOrDefault(e => e.FullName.Equals("meta.xml", StringComparison.InvariantCultureIgnoreCase));
				if (metaEntry != null)
				{
					using (var content = metaEntry.Open())
					{
						this.meta = XDocument.Load(content);
					}
				}
				else
				{
					throw new NotSupportedException("Meta file is invalid, no meta.xml found");
				}
			}
		}

		private void UpdateMetaDocument()
		{
			// Only the first generator element is rewritten. If the metadata has none, nothing is
			// added.
			XElement generatorElement = this.meta.Descendants(XName.Get("generator", MetaNamespace)).FirstOrDefault();
			if (generatorElement != null)
			{
				generatorElement.Value = "Em2s";
			}
		}

		private void RemoveComputedValues()
		{
			// The cell list is materialized first, so removing child nodes during the loop cannot
			// disturb the Descendants enumeration.
			var cells = this.document.Descendants(XName.Get("table-cell", TableNamespace)).ToList();
			foreach (var cell in cells)
			{
				// A cell with a formula keeps that formula but loses its text content and its
				// value, string-value and date-value attributes.
				if (cell.Attribute(XName.Get("formula", TableNamespace)) != null)
				{
					cell.RemoveNodes();
					var attribute = cell.Attribute(XName.Get("value", OfficeNamespace));
					if (attribute != null)
					{
						attribute.Remove();
					}

					attribute = cell.Attribute(XName.Get("string-value", OfficeNamespace));
					if (attribute != null)
					{
						attribute.Remove();
					}

					attribute = cell.Attribute(XName.Get("date-value", OfficeNamespace));
					if (attribute != null)
					{
						attribute.Remove();
					}
				}
			}
		}
	}
}
