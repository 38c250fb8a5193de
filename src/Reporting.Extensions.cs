using FendaVia.Em2s.Reporting.TimeSeries;

using System;
using System.Collections.Generic;
using System.Net.Mime;

namespace FendaVia.Em2s.Reporting {
    /// <summary>
    /// <see cref="ReportParentCriteria" /> extension methods.
    /// </summary>
    [CLSCompliant(false)]
    public static class ReportParentCriteriaExtensions {
        /// <summary>
        /// Converts a <see cref="ReportParentCriteria" /> to a  <see cref="RepositoryParentReportCriteria" />.
        /// </summary>
        /// <param name="rpc">The <see cref="ReportParentCriteria"/>.</param>
        /// <returns>A <see cref="RepositoryParentReportCriteria" />.</returns>
        public static RepositoryParentReportCriteria ToRepositoryParentReportCriteria(this ReportParentCriteria rpc)
        {
            // Null criteria map to null so that FindAsync can pass an absent parent filter
            // straight through.
            if (rpc == null)
                return null;
            return new RepositoryParentReportCriteria()
            {
                ParentId = rpc.ParentId
            };
        }
    }

    /// <summary>
    /// <see cref="SpreadsheetTimeSeriesReportFormat" /> extension methods.
    /// </summary>
    public static class SpreadsheetTimeSeriesReportFormatExtensions {
        /// <summary>
        /// Gets the content type for the specified file format.
        /// </summary>
        /// <param name="fileFormat">The file format.</param>
        /// <returns>The <see cref="MimeType"/> for the specified file format.</returns>
        public static MimeType GetContentType(this SpreadsheetTimeSeriesReportFormat fileFormat) {
            // IsDefined rejects values outside the enum. The default branch therefore covers only
            // the defined formats not listed here, and those map to Excel 2007.
            ValidationHelper.IsDefined(fileFormat, nameof(fileFormat));

            switch (fileFormat) {
                case SpreadsheetTimeSeriesReportFormat.CSV:
                    return MimeTypes.Csv;
                case SpreadsheetTimeSeriesReportFormat.LibreOffice:
                    return MimeTypes.LibreOffice;
                case SpreadsheetTimeSeriesReportFormat.PDF:
                    return MimeTypes.Pdf;
                default:
                    return MimeTypes.Excel2007;
            }
        }

        /// <summary>
        /// Gets the file extension for the specified file format.
        /// </summary>
        /// <param name="fileFormat">The file format.</param>
        /// <returns>The file extension for the specified file format</returns>
        public static string GetFileExtension(this MimeType fileFormat) {
            ValidationHelper.IsNotNull(fileFormat, nameof(fileFormat));
            // The table is rebuilt on every call. A MIME type it does not know maps to "xlsx",
            // matching the Excel default in GetContentType.
            var knownMimetypes = new Dictionary<MimeType, string>();
            knownMimetypes.Add(MimeTypes.Pdf, "pdf");
            knownMimetypes.Add(MimeTypes.Excel2007, "xlsx");
            knownMimetypes.Add(MimeTypes.Csv, "csv");
            knownMimetypes.Add(MimeTypes.LibreOffice, "ods");
            if (knownMimetypes.ContainsKey(fileFormat))
                return knownMimetypes[fileFormat];
            return "xlsx";
        }
    }
}
