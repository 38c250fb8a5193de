/*
 * Stored form of a group of report time series. Every item is checked for null, and the list is
 * then held as a read-only collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FendaVia.Em2s.Reporting
{
	internal sealed class ReportTimeSeriesGroupPersistence : IReportTimeSeriesGroupPersistence
	{
		public ReportTimeSeriesGroupPersistence(IReadOnlyList<IReportTimeSeriesPersistence> timeSeries)
		{
			ValidationHelper.AllItemsAreNotNull(timeSeries, nameof(timeSeries));
			this.TimeSeries = timeSeries.ToReadOnlyCollection();
		}

		public ReadOnlyCollection<IReportTimeSeriesPersistence> TimeSeries { get; }
	}
}
