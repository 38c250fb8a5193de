/*
 * Test host that wires the reporting services into a ServiceContainer the way a caller would. It
 * registers in-memory time series data, an in-memory report repository and a pickup-directory SMTP
 * service that writes mail into a temporary folder unique to each host. Tests seed series through
 * AddSeries, build reports with NewReport or MailedReport, and run GenerateAsync over the fixed
 * two-hour Interval. CsvLines reads generated CSV output, and OdsTemplate builds minimal
 * spreadsheet templates.
 */
using FendaVia.Em2s.Net.Mail;
using FendaVia.Em2s.Reporting.TimeSeries;
using Host;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace FendaVia.Em2s.Reporting.Tests;

/// <summary>
/// Joins the library to the host stand-ins as a caller does, and builds reports over series that
/// it puts into the time series source.
/// </summary>
internal sealed class ReportingHost
{
    public static readonly DateTime Start = new DateTime(2024, 1, 1, 8, 0, 0, DateTimeKind.Utc);
    /// <summary>
    /// Runs from 08:00 to 10:00 UTC, so sample minutes 0 to 120 fall within the span.
    /// </summary>
    public static readonly FiniteIntervalTime Interval = new FiniteIntervalTime(Start, Start.AddHours(2));

    public ReportingHost()
    {
        Container = new ServiceContainer();
        Container.AddReporting().UseTimeSeriesDataProvider<InMemoryTimeSeriesDataProvider>();
        Container.RegisterService(typeof(IReportRepository), new InMemoryReportRepository());
        // A fresh GUID folder per host keeps mail files written by separate tests apart.
        MailFolder = Path.Combine(Path.GetTempPath(), "reporting-tests", Guid.NewGuid().ToString("N"));
        Container.RegisterService(typeof(ISmtpService), new PickupDirectorySmtpService(MailFolder));
        Manager = Container.GetService<IReportManager>();
        // The cast relies on the in-memory provider type registered above. Series added to Data
        // are what the manager later reads.
        Data = (InMemoryTimeSeriesDataProvider)Container.GetService<ITimeSeriesReportDataProvider>();
    }

    public ServiceContainer Container { get; }

    public IReportManager Manager { get; }

    public InMemoryTimeSeriesDataProvider Data { get; }

    public string MailFolder { get; }

    /// <summary>
    /// Adds a series with one sample at each of the given minutes after <see cref="Start"/>: its
    /// value is 1.5 plus the hour, it is invalid at minute 60, and its comment is "c" and the minute.
    /// </summary>
    public ReportTimeSeries AddSeries(string name, ReportTimeSeriesDisplayMode displayMode, params int[] minutes)
    {
        var series = new ReportTimeSeries(Guid.NewGuid(), displayMode, new ReportTimeSeriesEntity("P1", "Plant", "/site/plant", "Boiler house"))
        {
            Name = name,
            Description = name + " power",
            Mnemonic = name.ToLowerInvariant(),
            Quantity = "Power",
            Unit = "kW",
        };
        // m / 60 is integer division, so the value steps once per hour. Minutes 0 and 30 both give
        // 1.5, while minutes 60 and 90 give 2.5. Only minute 60 is marked invalid, and minute 30
        // gets the comment "c30".
        Data.Add(series.Id, series, minutes.Select(m => new ReportTimeSeriesDataSample<double>(Start.AddMinutes(m), 1.5 + m / 60, m != 60, 1.5 + m / 60, ReportTimeSeriesDataSampleQuality.Good, "c" + m)));
        return series;
    }

    public static Report NewReport(ReportPeriod period, SpreadSheetTemplate template, params ReportTimeSeries[] series)
    {
        // A null template falls back to the generator's default spreadsheet layout.
        var spreadsheet = template == null ? new SpreadsheetTimeSeriesReportTemplate() : new SpreadsheetTimeSeriesReportTemplate(template);
        // All given series go into one group, and the report has no description.
        return new Report(new TimeSeriesReportGenerator(spreadsheet, new[] { new ReportTimeSeriesGroup(series) }), "Plant report", null, period);
    }

    public static Report MailedReport(params ReportTimeSeries[] series)
    {
        // The provider recurs weekly, while Ann receives mail daily and Bob weekly, so tests can
        // tell the two per-user periods apart.
        var provider = new MailReportPublicationProvider(new RecurringPeriod("week"));
        provider.Users.Add(new MailReportPublicationProviderUser("ann@example.com", "Ann", new RecurringPeriod("day")));
        provider.Users.Add(new MailReportPublicationProviderUser("bob@example.com", "Bob", new RecurringPeriod("week")));
        // The report itself recurs daily, with no template.
        return NewReport(new RecurringReportPeriod(new RecurringPeriod("day"), new ReportPublication(provider)), null, series);
    }

    public async Task<ReportGenerationResults> GenerateAsync(Report report, SpreadsheetTimeSeriesReportFormat format, TimeZoneInfo timeZone = null)
    {
        var options = new ReportGenerationOptions(Interval, timeZone);
        // The format chosen here decides what results.Open returns, such as CSV text.
        options.Parameters.SetOutputFormat(format);
        return await Manager.GenerateAsync(report, options);
    }

    public static string[] CsvLines(ReportGenerationResults results)
    {
        using var reader = new StreamReader(results.Open(), Encoding.UTF8);
        // Output is split on CRLF, so a trailing line ending leaves an empty last element.
        return reader.ReadToEnd().Split("\r\n");
    }

    /// <summary>
    /// An OpenDocument spreadsheet holding the given table elements.
    /// </summary>
    public static byte[] OdsTemplate(string tables)
    {
        var output = new MemoryStream();
        // leaveOpen keeps the MemoryStream usable after the archive is disposed. Disposing the
        // archive writes the zip directory, so ToArray must come after this block.
        using (var archive = new ZipArchive(output, ZipArchiveMode.Create, true))
        {
            // The mimetype entry is written first, ahead of the content.
            Add(archive, "mimetype", "application/vnd.oasis.opendocument.spreadsheet");
            Add(archive, "content.xml", "<office:document-content xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" xmlns:table=\"urn:oasis:names:tc:opendocument:xmlns:table:1.0\" xmlns:text=\"urn:oasis:names:tc:opendocument:xmlns:text:1.0\"><office:body><office:spreadsheet>" + tables + "</office:spreadsheet></office:body></office:document-content>");
            Add(archive, "meta.xml", "<office:document-meta xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" xmlns:meta=\"urn:oasis:names:tc:opendocument:xmlns:meta:1.0\"><office:meta><meta:generator>Other</meta:generator></office:meta></office:document-meta>");
        }

        return output.ToArray();
    }

    private static void Add(ZipArchive archive, string name, string text)
    {
        // In create mode only one entry may be open at a time. Disposing the writer flushes the
        // text and closes the entry before the next one is created.
        using var writer = new StreamWriter(archive.CreateEntry(name).Open());
        writer.Write(text);
    }
}
