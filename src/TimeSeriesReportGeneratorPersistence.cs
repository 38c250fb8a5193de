/*
 * Stored form of a time-series report generator: its default spreadsheet output format, its
 * template, its groups, and two data buffers.
 */
using FendaVia.Em2s.Reporting.TimeSeries;
using System.Collections.Generic;

namespace FendaVia.Em2s.Reporting
{
	internal sealed class TimeSeriesReportGeneratorPersistence : ITimeSeriesReportGeneratorPersistence
	{
		public TimeSeriesReportGeneratorPersistence(SpreadsheetTimeSeriesReportFormat spreadsheetDefaultOutputFormat, SpreadSheetTemplate spreadsheetTemplate, IReadOnlyList<IReportTimeSeriesGroupPersistence> groups)
		{
			// The output format must pass IsDefined and no group may be null. The template is
			// stored without any check.
			ValidationHelper.IsDefined(spreadsheetDefaultOutputFormat, nameof(spreadsheetDefaultOutputFormat));
			ValidationHelper.AllItemsAreNotNull(groups, nameof(groups));

			this.SpreadsheetDefaultOutputFormat = spreadsheetDefaultOutputFormat;
			this.SpreadsheetTemplate = spreadsheetTemplate;
			this.Groups = groups.ToReadOnlyCollection();
			// Both buffers start at a zero TimeSpan and, unlike the other members, can be replaced
			// after construction.
			this.DataBufferAfter = new TimeSeriesReportDataBuffer(System.TimeSpan.Zero);
			this.DataBufferBefore = new TimeSeriesReportDataBuffer(System.TimeSpan.Zero);
		}

		public TimeSeriesReportDataBuffer DataBufferAfter { get; set; }

		public TimeSeriesReportDataBuffer DataBufferBefore { get; set; }

		public IReadOnlyCollection<IReportTimeSeriesGroupPersistence> Groups { get; }

		public SpreadsheetTimeSeriesReportFormat SpreadsheetDefaultOutputFormat { get; }

		public SpreadSheetTemplate SpreadsheetTemplate { get; }
	}
}
