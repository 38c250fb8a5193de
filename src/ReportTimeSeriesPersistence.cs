/*
 * Snapshots the id, display mode and display unit of a ReportTimeSeries into an immutable record.
 * The id must pass IsValidId and the display mode must not be null, while the display unit may be
 * null.
 */
using FendaVia.Em2s.Reporting.TimeSeries;
using System;

namespace FendaVia.Em2s.Reporting
{
	internal sealed class ReportTimeSeriesPersistence : IReportTimeSeriesPersistence
	{
		public ReportTimeSeriesPersistence(ReportTimeSeries reportTimeSeries)
		{
			ValidationHelper.IsNotNull(reportTimeSeries, nameof(reportTimeSeries));
			ValidationHelper.IsValidId(reportTimeSeries.Id, nameof(reportTimeSeries.Id));
			ValidationHelper.IsNotNull(reportTimeSeries.DisplayMode, nameof(reportTimeSeries.DisplayMode));

			this.Id = reportTimeSeries.Id;
			this.DisplayMode = reportTimeSeries.DisplayMode;
			this.DisplayUnitId = reportTimeSeries.DisplayUnitId;
		}

		public ReportTimeSeriesDisplayMode DisplayMode { get; }

		public Guid Id { get; }

		public Guid? DisplayUnitId { get; }
	}
}
