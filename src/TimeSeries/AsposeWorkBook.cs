namespace FendaVia.Em2s.Reporting.TimeSeries {
    using System;
    using System.IO;
   
    using Aspose.Cells;

    /// <summary>
    /// This class represents a <see cref="IWorkbook"/>
    /// implemented with Aspose.
    /// </summary>
    public sealed class AsposeWorkBook : IWorkbook, IDisposable {
        /// <summary>
        /// Owned by this wrapper: Dispose disposes it, so callers must not keep using the Workbook
        /// afterwards.
        /// </summary>
        private readonly Workbook document;

        /// <summary>
        /// Instantiates a <see cref="AsposeWorkBook"/> given a <see cref="Workbook"/> instance
        /// </summary>
        /// <param name="workbook">The wrapped <see cref="Workbook"/> instance</param>
        public AsposeWorkBook(Workbook workbook) {
          
            this.document = workbook;
        }
        /// <summary>
        /// Create a <see cref="IWorksheet"/> in an initialized state with no contents. The name is assumed to be unique but it is not.
        /// </summary>
        /// <param name="name">the name of the sheet to be created</param>
        /// <returns>Returns an initialized <see cref="IWorksheet"/></returns>
        public IWorksheet CreateOrInitWorksheet(string name) {
            ValidationHelper.IsNotEmpty(name, "name");

            // The Aspose name indexer returns null when no sheet has that name, and a new sheet is
            // then added.
            var worksheet = this.document.Worksheets[name];
            if(worksheet != null) {
                // MaxDataRow is -1 for a sheet with no data; clearing is skipped in that case. An
                // existing sheet is reused after being cleared instead of creating a duplicate.
                if(worksheet.Cells.MaxDataRow != -1) {
                    Aspose.Cells.Range range = worksheet.Cells.MaxDisplayRange;
                    worksheet.Cells.ClearRange(range.FirstRow, range.FirstColumn, range.RowCount, range.ColumnCount);
                }
            } else {
                worksheet = this.document.Worksheets.Add(name);
            }

            return new AsposeWorksheet(worksheet);
        }

        /// <summary>
        /// Stores the document within a stream
        /// </summary>
        /// <param name="stream">The stream the document should be saved to</param>
        /// <param name="format">The <see cref="SpreadsheetTimeSeriesReportFormat"/> to save to</param>
        public void Save(Stream stream, SpreadsheetTimeSeriesReportFormat format) {
            // Evaluate all formulas on the Workbook.
            this.document.CalculateFormula();

            switch(format) {
                case SpreadsheetTimeSeriesReportFormat.Excel:
                    this.document.Save(stream, SaveFormat.Xlsx);
                    break;
                case SpreadsheetTimeSeriesReportFormat.CSV:
                    this.document.Save(stream, SaveFormat.CSV);
                    break;
                case SpreadsheetTimeSeriesReportFormat.LibreOffice:
                    this.document.Save(stream, SaveFormat.Ods);
                    break;
                case SpreadsheetTimeSeriesReportFormat.PDF:
                    this.document.Save(stream, SaveFormat.Pdf);
                    break;
                default:
                    // Values outside the known set let Aspose choose the format through
                    // SaveFormat.Auto.
                    this.document.Save(stream, SaveFormat.Auto);
                    break;
            }
        }

        /// <summary>
        /// Disposes the wrapped <see cref="Workbook"/> document
        /// </summary>
        public void Dispose() {
            this.document.Dispose();
        }
    }
}
