// Stand-in for the host program's time series source (its historian): holds series and their
// samples in memory, as its caller puts them there. It returns the stored samples as they are;
// resampling and aggregation are the historian's work and are not done here.
using FendaVia.Em2s.Reporting.TimeSeries;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Host
{
	public class InMemoryTimeSeriesDataProvider : ITimeSeriesReportDataProvider
	{
		private readonly ConcurrentDictionary<Guid, IReportTimeSeries> series = new ConcurrentDictionary<Guid, IReportTimeSeries>();
		private readonly ConcurrentDictionary<Guid, IReadOnlyList<ReportTimeSeriesDataSample<double>>> samples = new ConcurrentDictionary<Guid, IReadOnlyList<ReportTimeSeriesDataSample<double>>>();

		/// <summary>
		/// Holds <paramref name="timeSeries"/> and its samples under <paramref name="id"/>.
		/// </summary>
		public void Add(Guid id, IReportTimeSeries timeSeries, IEnumerable<ReportTimeSeriesDataSample<double>> dataSamples)
		{
			this.series[id] = timeSeries;
			this.samples[id] = dataSamples.OrderBy(sample => sample.Time).ToList();
		}

		/// <exception cref="KeyNotFoundException">No series is held under <paramref name="id"/>.</exception>
		public IReportTimeSeries GetTimeSeries(Guid id, Guid? displayUnitId = null)
		{
			return this.series[id];
		}

		/// <summary>
		/// The samples of the criteria's series whose time lies within its interval, in time order.
		/// </summary>
		public Task<IReadOnlyList<ReportTimeSeriesDataSample<double>>> GetDataSamplesAsync(TimeSeriesReportDataCriteria criteria, CancellationToken cancellationToken = default)
		{
			var interval = criteria.IntervalTime;
			IReadOnlyList<ReportTimeSeriesDataSample<double>> found = this.samples.TryGetValue(criteria.TimeSeries.Id, out var held)
				? held.Where(sample => sample.Time >= interval.Start && sample.Time <= interval.End).ToList()
				: Array.Empty<ReportTimeSeriesDataSample<double>>();
			return Task.FromResult(found);
		}
	}
}
