/*
 * Supplies report data: it resolves a series by id, optionally in a display unit, and
 * asynchronously fetches double-valued samples that match the given criteria.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FendaVia.Em2s.Reporting.TimeSeries;

public interface ITimeSeriesReportDataProvider
{
    IReportTimeSeries GetTimeSeries(Guid id, Guid? displayUnitId = null);

    Task<IReadOnlyList<ReportTimeSeriesDataSample<double>>> GetDataSamplesAsync(
        TimeSeriesReportDataCriteria criteria, CancellationToken cancellationToken = default);
}
