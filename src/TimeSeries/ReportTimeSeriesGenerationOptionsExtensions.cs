/*
 * Stores the report's output file format as a string parameter named by FileFormatOptionName: the
 * getter maps that string to a SpreadsheetTimeSeriesReportFormat, falling back to Excel, and the
 * setter replaces any existing entry with a new one.
 */
namespace FendaVia.Em2s.Reporting.TimeSeries {
	using FendaVia.Em2s.Reporting;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;

	/// <summary>
	/// A static class that allows you to extend methods that are related <see cref="ReportTimeSeriesGenerationOptions"/>
	/// </summary>
	public static class ReportTimeSeriesGenerationOptionsExtensions {
		private const string FileFormatOptionName = "FileFormat";

		public static SpreadsheetTimeSeriesReportFormat GetOutputFormat(this ReadOnlyCollection<ReportGenerationOptionsParameter> parameters) {
			ValidationHelper.AllItemsAreNotNull<ReportGenerationOptionsParameter>(parameters, "parameters");

			// SingleOrDefault throws if two parameters share the name, so the list must hold at
			// most one format entry.
			var formatIdentifier = parameters.SingleOrDefault(p => p.Name == FileFormatOptionName);
			if(formatIdentifier == null) {
				return SpreadsheetTimeSeriesReportFormat.Excel;
			}

			// Labels are matched exactly and case-sensitively: "csv" or an unknown value yields
			// Excel.
			switch(formatIdentifier.Value) {
				case "CSV":
					return SpreadsheetTimeSeriesReportFormat.CSV;
				case "ODS":
				case "LibreOffice":
					return SpreadsheetTimeSeriesReportFormat.LibreOffice;
				case "PDF":
					return SpreadsheetTimeSeriesReportFormat.PDF;
				default:
					return SpreadsheetTimeSeriesReportFormat.Excel;
			}
		}

		public static void SetOutputFormat(this Collection<ReportGenerationOptionsParameter> parameters, SpreadsheetTimeSeriesReportFormat format) {
			ValidationHelper.AllItemsAreNotNull<ReportGenerationOptionsParameter>(parameters, "parameters");
			ValidationHelper.IsDefined(format, "format");

			var formatIdentifier = parameters.SingleOrDefault(p => p.Name == FileFormatOptionName);
			if(formatIdentifier != null) {
				// Removing first keeps a single entry, which the getter's SingleOrDefault needs.
				parameters.Remove(formatIdentifier);
			}

			parameters.Add(new ReportGenerationOptionsParameter(FileFormatOptionName, (string)format.GetDisplayValue()));
		}
	}
}
