/*
 * Covers the failure paths and less common branches of the report manager. These are refused kinds
 * on save, unreadable templates, an xlsx template with sheets and formulas of its own, publishing
 * without a recurring period, refused subscriptions, mixed display modes in one group, and data
 * buffers shown in a time zone. Each test builds its own ReportingHost and reads results back as
 * CSV lines or through ClosedXML.
 */
using ClosedXML.Excel;
using FendaVia.Em2s.Reporting.TimeSeries;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace FendaVia.Em2s.Reporting.Tests;

/// <summary>
/// The error paths and branches that the report manager's jobs rest on.
/// </summary>
public class ReportManagerRulesTests
{
    [Fact]
    public async Task SaveRejectsAGeneratorTemplateOrPublicationProviderOfAnotherKind()
    {
        var host = new ReportingHost();
        var series = host.AddSeries("Boiler", new OriginalValueTimeSeriesReportDisplayMode(), 0);
        var groups = new[] { new ReportTimeSeriesGroup(new[] { series }) };
        var otherKind = new OtherKind();
        // Each report puts OtherKind in one slot: the generator, the template or the publication
        // provider.
        var reports = new[]
        {
            new Report(otherKind, "Other generator", null, new UserReportPeriod()),
            new Report(new TimeSeriesReportGenerator(otherKind, groups), "Other template", null, new UserReportPeriod()),
            new Report(new TimeSeriesReportGenerator(new SpreadsheetTimeSeriesReportTemplate(), groups), "Other provider", null, new RecurringReportPeriod(new RecurringPeriod("day"), new ReportPublication(otherKind))),
        };

        foreach (var report in reports)
        {
            await Assert.ThrowsAsync<InvalidOperationException>(() => host.Manager.SaveAsync(report));
        }

        // No refused save leaves a report behind.
        Assert.Empty(await host.Manager.FindAsync(new ReportCriteria()));
    }

    [Fact]
    public async Task GenerateRejectsATemplateThatCannotBeRead()
    {
        var host = new ReportingHost();
        // Three bytes are neither an xlsx nor an ODS package, so generating fails whichever of the
        // two formats is asked for.
        var report = ReportingHost.NewReport(new UserReportPeriod(), new SpreadSheetTemplate(new byte[] { 1, 2, 3 }), host.AddSeries("Boiler", new OriginalValueTimeSeriesReportDisplayMode(), 0));

        await Assert.ThrowsAsync<InvalidDataException>(() => host.GenerateAsync(report, SpreadsheetTimeSeriesReportFormat.Excel));
        await Assert.ThrowsAsync<InvalidDataException>(() => host.GenerateAsync(report, SpreadsheetTimeSeriesReportFormat.LibreOffice));
    }

    [Fact]
    public async Task XlsxTemplateKeepsItsSheetsReusesTheDataSheetAndComputesItsFormulas()
    {
        var host = new ReportingHost();
        var content = new MemoryStream();
        using (var workbook = new XLWorkbook())
        {
            workbook.AddWorksheet("Cover").Cell("A1").SetValue("Total");
            // The formula sums Data!B5:B6, the first two data rows that generation writes; Z30
            // holds a stale value that must be cleared.
            workbook.Worksheet("Cover").Cell("B1").FormulaA1 = "SUM(Data!B5:B6)";
            workbook.AddWorksheet("Data").Cell("Z30").SetValue("stale");
            workbook.SaveAs(content);
        }

        // Samples at 0 and 120 minutes put 1.5 in B5 and 3.5 in B6, so the computed total is 5.
        var report = ReportingHost.NewReport(new UserReportPeriod(), new SpreadSheetTemplate(content.ToArray()), host.AddSeries("Boiler", new OriginalValueTimeSeriesReportDisplayMode(), 0, 120));

        var csv = ReportingHost.CsvLines(await host.GenerateAsync(report, SpreadsheetTimeSeriesReportFormat.CSV));
        using var xlsx = new XLWorkbook((await host.GenerateAsync(report, SpreadsheetTimeSeriesReportFormat.Excel)).Open());

        // The CSV begins with the template's first sheet, Cover, with the formula's result written
        // out: Total,5.
        Assert.Equal("Total,5", csv[0]);
        // Template sheets keep their order, Data is reused in place, and the cut header sheet
        // comes after them.
        Assert.Equal(new[] { "Cover", "Data", ReportingUIResources.WorkSheetHeaderName.Substring(0, 31) }, xlsx.Worksheets.Select(w => w.Name));
        Assert.True(xlsx.Worksheet("Data").Cell("Z30").IsEmpty());
        Assert.Equal(3.5, xlsx.Worksheet("Data").Cell("B6").GetDouble());
    }

    [Fact]
    public async Task PublishRejectsAReportWhosePeriodIsNotRecurring()
    {
        var host = new ReportingHost();
        var report = ReportingHost.NewReport(new UserReportPeriod(), null, host.AddSeries("Boiler", new OriginalValueTimeSeriesReportDisplayMode(), 0));

        await Assert.ThrowsAsync<InvalidOperationException>(() => host.Manager.PublishAsync(report, new ReportPublicationOptions(new ReportGenerationOptions(ReportingHost.Interval))));
        // The pickup folder is created only when mail is sent, so its absence shows the refusal
        // came before any sending.
        Assert.False(Directory.Exists(host.MailFolder));
    }

    [Fact]
    public async Task SubscriptionsRejectUnknownReportsReportsWithoutPublicationAndUnknownOrBlankEmails()
    {
        var host = new ReportingHost();
        var series = host.AddSeries("Boiler", new OriginalValueTimeSeriesReportDisplayMode(), 0);
        var mailed = ReportingHost.MailedReport(series);
        var unpublished = ReportingHost.NewReport(new UserReportPeriod(), null, series);
        await host.Manager.SaveAsync(mailed);
        await host.Manager.SaveAsync(unpublished);
        var options = new ReportPublicationSubscriptionOptions("carl@example.com", "Carl", new RecurringPeriod("day"));

        // An unknown id, a report with a user period and a blank email each fail with their own
        // exception; the blank email is already refused by the options constructor.
        await Assert.ThrowsAsync<ReportNotFoundException>(() => host.Manager.SubscribePublicationAsync(Guid.NewGuid(), options));
        await Assert.ThrowsAsync<InvalidOperationException>(() => host.Manager.SubscribePublicationAsync(unpublished.Id, options));
        Assert.Throws<ArgumentException>(() => new ReportPublicationSubscriptionOptions(" ", "Carl", new RecurringPeriod("day")));
        await Assert.ThrowsAsync<ReportNotFoundException>(() => host.Manager.UnsubscribePublicationAsync(Guid.NewGuid(), "ann@example.com"));
        await Assert.ThrowsAsync<InvalidOperationException>(() => host.Manager.UnsubscribePublicationAsync(unpublished.Id, "ann@example.com"));
        // Unsubscribing an email that is not subscribed, or a blank one, is refused as an
        // argument.
        await Assert.ThrowsAsync<ArgumentException>(() => host.Manager.UnsubscribePublicationAsync(mailed.Id, "carl@example.com"));
        await Assert.ThrowsAsync<ArgumentException>(() => host.Manager.UnsubscribePublicationAsync(mailed.Id, " "));
    }

    [Fact]
    public async Task ResampledAndAggregatedSeriesOfAGroupShareRowsWithTheirMethodsColumns()
    {
        var host = new ReportingHost();
        // Fan uses the closest value method with comments and quality, Pump the maximum with raw
        // values and validity; each method's flags add their columns after Data.
        var resampled = host.AddSeries("Fan", new ResampledTimeSeriesReportDisplayMode(new ClosestValueResamplingMethod { DisplayComments = true, DisplayQuality = true }), 0, 60);
        var aggregated = host.AddSeries("Pump", new AggregatedTimeSeriesReportDisplayMode(new MaximumAggregationMethod { DisplayRawValue = true, DisplayValidity = true }, new RecurringPeriod("hour")), 0);
        var report = ReportingHost.NewReport(new UserReportPeriod(), null, resampled, aggregated);

        var lines = ReportingHost.CsvLines(await host.GenerateAsync(report, SpreadsheetTimeSeriesReportFormat.CSV));

        // Both series share the 08:00 and 09:00 rows; Pump has no 09:00 sample, so its three cells
        // there are empty, and the list ends with an empty line.
        Assert.Equal(new[]
        {
            "Timestamp,Fan,Fan,Fan,Pump,Pump,Pump",
            "Time,Data,Comment,Quality,Data,Original data,Validation",
            "2024-01-01 08:00:00,1.5,c0,Good,1.5,1.5,Is valid",
            "2024-01-01 09:00:00,2.5,c60,Good,,,",
            "",
        }, lines.Skip(2));
    }

    [Fact]
    public async Task DataBuffersWidenTheFetchedIntervalAndTimesShowInTheOptionsZone()
    {
        var host = new ReportingHost();
        // Against the 08:00 to 10:00 interval, unbuffered rows are at 0 and 120 minutes; 15
        // minutes before and 30 after add -15 and 150, while -30 and 165 stay outside.
        var series = host.AddSeries("Boiler", new OriginalValueTimeSeriesReportDisplayMode(), -30, -15, 0, 120, 150, 165);
        var report = ReportingHost.NewReport(new UserReportPeriod(), null, series);
        var generator = (TimeSeriesReportGenerator)report.Generator;
        // A fixed zone two hours ahead shifts each shown time by two hours, so the -15 minute
        // sample at 07:45 shows as 09:45.
        var zone = TimeZoneInfo.CreateCustomTimeZone("Plant time", TimeSpan.FromHours(2), "Plant time", "Plant time");

        var unbuffered = ReportingHost.CsvLines(await host.GenerateAsync(report, SpreadsheetTimeSeriesReportFormat.CSV));
        generator.DataBufferBefore = new TimeSeriesReportDataBuffer(TimeSpan.FromMinutes(15));
        generator.DataBufferAfter = new TimeSeriesReportDataBuffer(TimeSpan.FromMinutes(30));
        var buffered = ReportingHost.CsvLines(await host.GenerateAsync(report, SpreadsheetTimeSeriesReportFormat.CSV, zone));

        // Skip(4) passes the options zone and the two header lines, and Substring(11, 5) cuts
        // HH:mm out of each yyyy-MM-dd HH:mm:ss line.
        Assert.Equal(new[] { "08:00", "10:00" }, unbuffered.Skip(4).SkipLast(1).Select(l => l.Substring(11, 5)));
        Assert.Equal(new[] { "09:45", "10:00", "12:00", "12:30" }, buffered.Skip(4).SkipLast(1).Select(l => l.Substring(11, 5)));
        // The options zone shows the unbuffered interval in the zone, 10:00 to 12:00.
        Assert.StartsWith("2024-01-01 10:00:00", buffered[0]);
        Assert.StartsWith("2024-01-01 12:00:00", buffered[1]);
    }

    /// <summary>
    /// A generator, template and publication provider of another kind than the library stores.
    /// </summary>
    private sealed class OtherKind : IReportGenerator, ITimeSeriesReportTemplate, IReportPublicationProvider
    {
        /// <summary>
        /// The members throw NotSupportedException, not the InvalidOperationException that the save
        /// test expects.
        /// </summary>
        public Task<ReportGenerationResults> GenerateAsync(IReportGenerationContext context, CancellationToken cancellationToken = default) => throw new NotSupportedException();

        public Task<ReportGenerationResults> GenerateAsync(ITimeSeriesReportGenerationContext context, CancellationToken cancellationToken = default) => throw new NotSupportedException();

        public Task PublishAsync(IReportPublicationContext publicationContext) => throw new NotSupportedException();
    }
}
