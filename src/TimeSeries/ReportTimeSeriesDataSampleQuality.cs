/*
 * Quality grades a report sample can carry: good, bad, uncertain or estimated.
 */
namespace FendaVia.Em2s.Reporting.TimeSeries;

public enum ReportTimeSeriesDataSampleQuality
{
    Good,

    Bad,

    Uncertain,

    Estimated,
}
