/*
 * Drives each job of the report manager end to end, with a fresh ReportingHost per test:
 * registration, saving and finding, deleting, generating xlsx, CSV, PDF and ODS, publishing by
 * mail, and subscribing and unsubscribing. Series come from host.AddSeries, whose trailing numbers
 * are sample times in minutes after ReportingHost.Start. Each output is read back with a library
 * for its format: ClosedXML, PdfSharpCore, ZipArchive with LINQ to XML, or MimeKit.
 */
using ClosedXML.Excel;
using FendaVia.Em2s.Reporting.TimeSeries;
using Host;
using MimeKit;
using PdfSharpCore.Pdf.IO;
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xunit;

namespace FendaVia.Em2s.Reporting.Tests;

/// <summary>
/// One test for each job of the library, through the report manager that the container hands out.
/// </summary>
public class ReportManagerJobTests
{
    private static readonly XNamespace Office = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
    private static readonly XNamespace Table = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";

    [Fact]
    public void RegisterHandsOutAManagerBuiltWithTheContainerStoreAndProvider()
    {
        var host = new ReportingHost();

        // Asking the container again gives back the very same manager instance.
        Assert.IsType<ReportManager>(host.Manager);
        Assert.IsType<InMemoryTimeSeriesDataProvider>(host.Data);
        Assert.Same(host.Manager, host.Container.GetService<IReportManager>());
    }

    [Fact]
    public async Task SavedReportIsFoundBackByIdAndByParent()
    {
        var host = new ReportingHost();
        // One series per display mode, so the round trip covers each kind; the first group lists
        // Pump before Boiler to show that group order survives.
        var first = host.AddSeries("Boiler", new OriginalValueTimeSeriesReportDisplayMode { DisplayValidity = true }, 0);
        var second = host.AddSeries("Pump", new AggregatedTimeSeriesReportDisplayMode(new SumAggregationMethod(), new RecurringPeriod("hour")), 0);
        var third = host.AddSeries("Fan", new ResampledTimeSeriesReportDisplayMode(new LinearInterpolationResamplingMethod()), 0);
        // These three bytes are no real spreadsheet, yet saving and finding keep them as raw
        // bytes.
        var template = new SpreadsheetTimeSeriesReportTemplate(new SpreadSheetTemplate(new byte[] { 1, 2, 3 })) { DefaultOutputFormat = SpreadsheetTimeSeriesReportFormat.PDF };
        var generator = new TimeSeriesReportGenerator(template, new[] { new ReportTimeSeriesGroup(new[] { second, first }), new ReportTimeSeriesGroup(new[] { third }) })
        {
            DataBufferBefore = new TimeSeriesReportDataBuffer(TimeSpan.FromMinutes(15)),
            DataBufferAfter = new TimeSeriesReportDataBuffer(TimeSpan.FromMinutes(30)),
        };
        var provider = new MailReportPublicationProvider(new RecurringPeriod("week"));
        provider.Users.Add(new MailReportPublicationProviderUser("ann@example.com", "Ann", new RecurringPeriod("day")));
        var parentId = Guid.NewGuid();
        // Only this report gets a parent id, so finding by parent must return it alone; other has
        // no template, a user period and no parent.
        var report = new Report(generator, "Plant report", parentId, new RecurringReportPeriod(new RecurringPeriod("day"), new ReportPublication(provider))) { Description = "Daily" };
        var other = ReportingHost.NewReport(new UserReportPeriod(), null, first);

        // SaveAsync must fill in report.Id, which every find below relies on.
        await host.Manager.SaveAsync(report);
        await host.Manager.SaveAsync(other);

        Assert.NotEqual(Guid.Empty, report.Id);
        var byId = Assert.Single(await host.Manager.FindAsync(new ReportCriteria { Ids = { report.Id } }));
        var byParent = Assert.Single(await host.Manager.FindAsync(new ReportCriteria { ParentCriteria = new ReportParentCriteria { ParentId = parentId } }));
        foreach (var found in new[] { byId, byParent })
        {
            Assert.Equal((report.Id, "Plant report", "Daily", (Guid?)parentId), (found.Id, found.Name, found.Description, found.ParentId));
            var foundGenerator = Assert.IsType<TimeSeriesReportGenerator>(found.Generator);
            Assert.Equal(new[] { new[] { "Pump", "Boiler" }, new[] { "Fan" } }, foundGenerator.Groups.Select(g => g.TimeSeries.Select(s => s.Name).ToArray()));
            Assert.Equal(new[] { second.Id, first.Id }, foundGenerator.Groups[0].TimeSeries.Select(s => s.Id));
            Assert.Equal(new[] { "kW", "kW" }, foundGenerator.Groups[0].TimeSeries.Select(s => s.Unit));
            // Assert.Same requires the very display mode object to come back.
            Assert.Same(second.DisplayMode, foundGenerator.Groups[0].TimeSeries[0].DisplayMode);
            Assert.IsType<ResampledTimeSeriesReportDisplayMode>(foundGenerator.Groups[1].TimeSeries[0].DisplayMode);
            Assert.Equal((TimeSpan.FromMinutes(15), TimeSpan.FromMinutes(30)), (foundGenerator.DataBufferBefore.TimeSpan, foundGenerator.DataBufferAfter.TimeSpan));
            var foundTemplate = Assert.IsType<SpreadsheetTimeSeriesReportTemplate>(foundGenerator.Template);
            Assert.Equal(SpreadsheetTimeSeriesReportFormat.PDF, foundTemplate.DefaultOutputFormat);
            // Content.Open must give a MemoryStream that holds the template bytes 1, 2, 3.
            Assert.Equal(new byte[] { 1, 2, 3 }, ((MemoryStream)foundTemplate.Content.Open()).ToArray());
            var period = Assert.IsType<RecurringReportPeriod>(found.Period);
            Assert.Equal("day", (string)period.Period.DisplayName);
            var foundProvider = Assert.IsType<MailReportPublicationProvider>(period.Publication.Provider);
            Assert.Equal("week", (string)foundProvider.DefaultRecurringPeriod.DisplayName);
            Assert.Equal(("ann@example.com", "Ann", "day"), foundProvider.Users.Select(u => (u.Email, u.Name, (string)u.RecurringPeriod.DisplayName)).Single());
        }

        var foundOther = Assert.Single(await host.Manager.FindAsync(new ReportCriteria { Ids = { other.Id } }));
        Assert.IsType<UserReportPeriod>(foundOther.Period);
        // A report built with no template keeps a template whose Content is null.
        Assert.Null(((SpreadsheetTimeSeriesReportTemplate)((TimeSeriesReportGenerator)foundOther.Generator).Template).Content);
        // Criteria with no ids and no parent match every stored report, here the two saved.
        Assert.Equal(2, (await host.Manager.FindAsync(new ReportCriteria())).Count);
    }

    [Fact]
    public async Task DeletedReportIsNoLongerFound()
    {
        var host = new ReportingHost();
        var report = ReportingHost.NewReport(new UserReportPeriod(), null, host.AddSeries("Boiler", new OriginalValueTimeSeriesReportDisplayMode(), 0));
        await host.Manager.SaveAsync(report);

        await host.Manager.DeleteAsync(report.Id);

        Assert.Empty(await host.Manager.FindAsync(new ReportCriteria { Ids = { report.Id } }));
        // An empty id is refused as an argument rather than treated as a report that is not there.
        await Assert.ThrowsAsync<ArgumentException>(() => host.Manager.DeleteAsync(Guid.Empty));
    }

    [Fact]
    public async Task GenerateWritesTheDataAndHeaderSheetsAsXlsx()
    {
        var host = new ReportingHost();
        // Samples at -15 and 150 minutes fall outside the two-hour interval, so only those at 0,
        // 60 and 120 give rows 5 to 7, at 8, 9 and 10 o'clock, and row 8 stays empty.
        var series = host.AddSeries("Boiler", new OriginalValueTimeSeriesReportDisplayMode { DisplayValidity = true, DisplayRawValue = true, DisplayQuality = true }, -15, 0, 60, 120, 150);
        var report = ReportingHost.NewReport(new UserReportPeriod(), null, series);

        var results = await host.GenerateAsync(report, SpreadsheetTimeSeriesReportFormat.Excel);

        Assert.Equal(MimeTypes.Excel2007, results.ReportFormat);
        using var workbook = new XLWorkbook(results.Open());
        // The localized header sheet name is cut to 31 characters, the longest sheet name Excel
        // allows.
        Assert.Equal(new[] { "Data", ReportingUIResources.WorkSheetHeaderName.Substring(0, 31) }, workbook.Worksheets.Select(w => w.Name));
        var data = workbook.Worksheet("Data");
        // Rows 1 and 2 are the options zone, with interval start and end in column A and the
        // generation timestamp label in B2; rows 3 and 4 name the series and the kind of each
        // column.
        Assert.Equal(ReportingHost.Start, data.Cell("A1").GetDateTime());
        Assert.Equal(ReportingHost.Start.AddHours(2), data.Cell("A2").GetDateTime());
        Assert.Equal(ReportingUIResources.GenerationTimestamp, data.Cell("B2").GetText());
        Assert.Equal(new[] { "Timestamp", "Boiler", "Boiler", "Boiler", "Boiler" }, data.Row(3).Cells(1, 5).Select(c => c.GetText()));
        Assert.Equal(new[] { "Time", "Data", "Validation", "Original data", "Quality" }, data.Row(4).Cells(1, 5).Select(c => c.GetText()));
        Assert.Equal(new[] { 8, 9, 10 }, data.Column(1).Cells(5, 7).Select(c => c.GetDateTime().Hour));
        Assert.Equal(new[] { 1.5, 2.5, 3.5 }, data.Column(2).Cells(5, 7).Select(c => c.GetDouble()));
        Assert.Equal(new[] { "Is valid", "Is not valid", "Is valid" }, data.Column(3).Cells(5, 7).Select(c => c.GetText()));
        // With DisplayRawValue the original data column repeats the data values, and
        // DisplayValidity adds a validation text per sample.
        Assert.Equal(new[] { 1.5, 2.5, 3.5 }, data.Column(4).Cells(5, 7).Select(c => c.GetDouble()));
        Assert.True(data.Cell("A8").IsEmpty());
        var header = workbook.Worksheet(2);
        Assert.Equal(ReportingHost.Start, header.Cell("A1").GetDateTime());
        Assert.Equal(new[] { ReportingUIResources.ReportVarName, "Boiler", "Boiler", "Boiler" }, header.Row(3).Cells(1, 4).Select(c => c.GetText()));
        // The header sheet describes the series by rows: display mode in B6, unit in B8 and series
        // id in B12.
        Assert.Equal(ReportingUIResources.OriginalValueTimeSeriesReportDisplayMode, header.Cell("B6").GetText());
        Assert.Equal("kW", header.Cell("B8").GetText());
        Assert.Equal(series.Id.ToString(), header.Cell("B12").GetText());
    }

    [Fact]
    public async Task GenerateWritesCsvPdfAndOdsThroughAnOdsTemplate()
    {
        var host = new ReportingHost();
        var report = ReportingHost.NewReport(new UserReportPeriod(), null, host.AddSeries("Boiler", new OriginalValueTimeSeriesReportDisplayMode(), 0, 60));

        var csv = await host.GenerateAsync(report, SpreadsheetTimeSeriesReportFormat.CSV);
        var pdf = await host.GenerateAsync(report, SpreadsheetTimeSeriesReportFormat.PDF);

        Assert.Equal(MimeTypes.Csv, csv.ReportFormat);
        // Skip(2) passes the options zone; each line ends with a comma, which is a third, empty
        // field.
        Assert.Equal(new[] { "Timestamp,Boiler,", "Time,Data,", "2024-01-01 08:00:00,1.5,", "2024-01-01 09:00:00,," }, ReportingHost.CsvLines(csv).Skip(2).Take(4));
        Assert.Equal(MimeTypes.Pdf, pdf.ReportFormat);
        // The PDF is checked only by its page count, two.
        Assert.Equal(2, PdfReader.Open(pdf.Open(), PdfDocumentOpenMode.ReadOnly).PageCount);

        // The ODS template adds a Notes sheet that must survive, and names its header sheet by the
        // full localized name, which the fill check below depends on.
        var template = ReportingHost.OdsTemplate($"<table:table table:name=\"Data\"/><table:table table:name=\"{ReportingUIResources.WorkSheetHeaderName}\"/><table:table table:name=\"Notes\"/>");
        var odsReport = ReportingHost.NewReport(new UserReportPeriod(), new SpreadSheetTemplate(template), host.AddSeries("Pump", new OriginalValueTimeSeriesReportDisplayMode(), 0));
        // A culture whose time separator is not a colon.
        CultureInfo.CurrentCulture = new CultureInfo("fi-FI");
        var ods = await host.GenerateAsync(odsReport, SpreadsheetTimeSeriesReportFormat.LibreOffice);

        Assert.Equal(MimeTypes.LibreOffice, ods.ReportFormat);
        using var archive = new ZipArchive(ods.Open());
        var tables = XDocument.Load(archive.GetEntry("content.xml").Open()).Descendants(Table + "table").ToList();
        Assert.Equal(3, tables.Count);
        var rows = tables[0].Elements(Table + "table-row").Select(r => r.Elements(Table + "table-cell").ToList()).ToList();
        Assert.Equal("2024-01-01T08:00:00", (string)rows[0][0].Attribute(Office + "date-value"));
        // Row 2 names the series and row 4 is the first sample, 08:00 with 1.5, matching the xlsx
        // layout.
        Assert.Equal(new[] { "Timestamp", "Pump", "" }, rows[2].Select(c => c.Value));
        Assert.Equal(("2024-01-01T08:00:00", "1.5"), ((string)rows[4][0].Attribute(Office + "date-value"), (string)rows[4][1].Attribute(Office + "value")));
        // The header sheet carries the series name in the second cell of its third row.
        Assert.Equal("Pump", tables[1].Elements(Table + "table-row").ElementAt(2).Elements().ElementAt(1).Value);
    }

    [Fact]
    public async Task PublishMailsTheReportToEachSubscriber()
    {
        var host = new ReportingHost();
        // MailedReport gives a recurring report mailed to two subscribers, ann and bob, as the
        // assertions here and below show.
        var report = ReportingHost.MailedReport(host.AddSeries("Boiler", new OriginalValueTimeSeriesReportDisplayMode(), 0));

        // Publishing sends through the container's mail service, whose .eml files are read back
        // from host.MailFolder.
        await host.Manager.PublishAsync(report, new ReportPublicationOptions(new ReportGenerationOptions(ReportingHost.Interval)));

        var messages = Directory.GetFiles(host.MailFolder, "*.eml").Select(file => MimeMessage.Load(file)).ToList();
        // One message per subscriber with a single recipient; the addresses are sorted because the
        // pickup files have random GUID names, so their order is not fixed.
        Assert.Equal(new[] { "ann@example.com", "bob@example.com" }, messages.Select(m => m.To.Mailboxes.Single().Address).OrderBy(a => a));
        foreach (var message in messages)
        {
            Assert.Equal(ReportingUIResources.ReportSubject, message.Subject);
            Assert.Equal(ReportingUIResources.ReportMailBody, message.TextBody);
            // Each message has exactly one attachment, an xlsx workbook named Report.xlsx.
            var attachment = (MimePart)message.Attachments.Single();
            Assert.Equal("Report.xlsx", attachment.FileName);
            var content = new MemoryStream();
            // DecodeTo undoes the part's transfer encoding so ClosedXML gets the raw workbook;
            // Position is reset to 0 before reading.
            attachment.Content.DecodeTo(content);
            content.Position = 0;
            using var workbook = new XLWorkbook(content);
            Assert.Equal("Boiler", workbook.Worksheet("Data").Cell("B3").GetText());
        }
    }

    [Fact]
    public async Task SubscribeAddsTheSubscriberToTheStoredPublication()
    {
        var host = new ReportingHost();
        var report = ReportingHost.MailedReport(host.AddSeries("Boiler", new OriginalValueTimeSeriesReportDisplayMode(), 0));
        await host.Manager.SaveAsync(report);

        await host.Manager.SubscribePublicationAsync(report.Id, new ReportPublicationSubscriptionOptions("carl@example.com", "Carl", new RecurringPeriod("day")));
        // Subscribing the same email again must update that subscriber rather than add a second
        // entry.
        await host.Manager.SubscribePublicationAsync(report.Id, new ReportPublicationSubscriptionOptions("carl@example.com", "Carl", new RecurringPeriod("month")));

        var found = Assert.Single(await host.Manager.FindAsync(new ReportCriteria { Ids = { report.Id } }));
        var provider = (MailReportPublicationProvider)((RecurringReportPeriod)found.Period).Publication.Provider;
        // The new subscriber is appended after ann and bob and holds the later period, month.
        Assert.Equal(new[] { "ann@example.com", "bob@example.com", "carl@example.com" }, provider.Users.Select(u => u.Email));
        Assert.Equal("month", (string)provider.Users[2].RecurringPeriod.DisplayName);
    }

    [Fact]
    public async Task UnsubscribeRemovesTheSubscriberFromTheStoredPublication()
    {
        var host = new ReportingHost();
        var report = ReportingHost.MailedReport(host.AddSeries("Boiler", new OriginalValueTimeSeriesReportDisplayMode(), 0));
        await host.Manager.SaveAsync(report);

        await host.Manager.UnsubscribePublicationAsync(report.Id, "ann@example.com");

        var found = Assert.Single(await host.Manager.FindAsync(new ReportCriteria { Ids = { report.Id } }));
        var provider = (MailReportPublicationProvider)((RecurringReportPeriod)found.Period).Publication.Provider;
        // Only ann is removed; bob stays subscribed.
        Assert.Equal("bob@example.com", provider.Users.Single().Email);
    }
}
