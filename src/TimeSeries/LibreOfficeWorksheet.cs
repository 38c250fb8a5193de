namespace FendaVia.Em2s.Reporting.TimeSeries {
	/// <summary>
	/// This class represents a <see cref="IWorksheet"/>
	/// implemented with LibreOffice.
	/// </summary>
	public class LibreOfficeWorksheet : IWorksheet {
		private readonly LibreOfficeBasicWriterSheet sheet;

		/// <summary>
		/// Instantiates a <see cref="LibreOfficeWorksheet"/> given a <see cref="LibreOfficeBasicWriterSheet"/> instance
		/// </summary>
		/// <param name="libreOfficeBasicWriterSheet">The <see cref="LibreOfficeBasicWriterSheet"/> instance</param>
		public LibreOfficeWorksheet(LibreOfficeBasicWriterSheet libreOfficeBasicWriterSheet) {
			this.sheet = libreOfficeBasicWriterSheet;
		}

		/// <summary>
		/// Get the maximum column that contains data in the sheet
		/// </summary>
		public int MaxDataColumn {
			get {
				// Forwarded as is, with no null guard, unlike the Aspose worksheet.
				return sheet.MaxDataColumn;
			}
		}

		public void SetValue(int row, int colum, object value) {
			sheet.SetValue(row, colum, value);
		}
	}
}
