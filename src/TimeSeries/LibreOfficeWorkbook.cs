namespace FendaVia.Em2s.Reporting.TimeSeries {
	using System;
	using System.IO;

	/// <summary>
	/// This class represents a <see cref="IWorkbook"/>
	/// implemented with LibreOffice.
	/// </summary>
	public sealed class LibreOfficeWorkbook : IWorkbook, IDisposable {
		/// <summary>
		/// The document instance
		/// </summary>
		private readonly LibreOfficeBasicWriter libreOfficeBasicWriter;

		/// <summary>
		/// Instantiates a <see cref="LibreOfficeWorkbook"/> given a <see cref="Stream"/> instance
		/// </summary>
		/// <param name="stream">The stream which will represent our LibreOffice document</param>
		public LibreOfficeWorkbook(Stream stream) {
			// The writer is built over the stream passed here. Save writes to its own argument,
			// and this type disposes nothing.
			this.libreOfficeBasicWriter = new LibreOfficeBasicWriter(stream);
		}

		/// <summary>
		/// Create a <see cref="IWorksheet"/> in an initialized state with no contents. The name is assumed to be unique but it is not.
		/// </summary>
		/// <param name="name">the name of the sheet to be created</param>
		/// <returns>Returns an initialized <see cref="IWorksheet"/></returns>
		public IWorksheet CreateOrInitWorksheet(string name) {
			ValidationHelper.IsNotEmpty(name, "name");

			return new LibreOfficeWorksheet(this.libreOfficeBasicWriter.GetEmptySheet(name));
		}

		/// <summary>
		/// Stores the document within a stream
		/// </summary>
		/// <param name="stream">The stream the document should be saved to</param>
		/// <param name="format">The <see cref="SpreadsheetTimeSeriesReportFormat"/> to save to</param>
		public void Save(Stream stream, SpreadsheetTimeSeriesReportFormat format) {
			// The format argument is ignored; output always comes from the LibreOffice writer.
			this.libreOfficeBasicWriter.Save(stream);
		}

		/// <summary>
		/// Nothing to dispose
		/// </summary>
		public void Dispose() {
		}
	}
}
