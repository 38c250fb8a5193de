// Runs every job of the reporting library on the samples of a CSV file, with the host stand-ins
// of stubs/Host: dotnet run --project example -- example/samples.csv out
using FendaVia.Em2s;
using FendaVia.Em2s.Net.Mail;
using FendaVia.Em2s.Reporting;
using FendaVia.Em2s.Reporting.TimeSeries;
using Host;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

// Exactly two arguments are required; any other count prints the usage and exits with code 1
// before anything is created.
if (args.Length != 2)
{
	Console.Error.WriteLine("usage: Example <samples.csv> <output folder>");
	return 1;
}

var samplesFile = args[0];
var outputFolder = args[1];
// CreateDirectory does nothing when the folder exists; it must exist before the mail pickup
// service and the report files below write into it.
Directory.CreateDirectory(outputFolder);

// The host's part: its container, report store and mail pickup.
var container = new ServiceContainer();
container.AddReporting().UseTimeSeriesDataProvider<InMemoryTimeSeriesDataProvider>();
container.RegisterService(typeof(IReportRepository), new InMemoryReportRepository());
container.RegisterService(typeof(ISmtpService), new PickupDirectorySmtpService(outputFolder));
var manager = container.GetService<IReportManager>();
// Samples are added to this instance below, so the cast relies on the interface resolving to the
// InMemoryTimeSeriesDataProvider registered above; anything else throws InvalidCastException.
var source = (InMemoryTimeSeriesDataProvider)container.GetService<ITimeSeriesReportDataProvider>();
Console.WriteLine($"registered: IReportManager is {manager.GetType().Name}");

// Columns: series name, UTC time, value (empty for a missing value), valid flag, quality, comment.
var samples = File.ReadLines(samplesFile).Skip(1).Where(line => line.Length > 0).Select(line => line.Split(','))
	.Select(f => (Name: f[0], Sample: new ReportTimeSeriesDataSample<double>(
		DateTime.Parse(f[1], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal),
		f[2].Length == 0 ? ReportTimeSeriesDataSampleValue<double>.Missing : double.Parse(f[2], CultureInfo.InvariantCulture),
		bool.Parse(f[3]),
		f[2].Length == 0 ? ReportTimeSeriesDataSampleValue<double>.Missing : double.Parse(f[2], CultureInfo.InvariantCulture),
		Enum.Parse<ReportTimeSeriesDataSampleQuality>(f[4]),
		f[5])))
	.ToList();

// One series per name, each shown in the next of the three display modes.
var displayModes = new Func<ReportTimeSeriesDisplayMode>[]
{
	() => new OriginalValueTimeSeriesReportDisplayMode { DisplayValidity = true, DisplayComments = true, DisplayQuality = true },
	() => new ResampledTimeSeriesReportDisplayMode(new PreviousValueResamplingMethod { DisplayQuality = true }),
	() => new AggregatedTimeSeriesReportDisplayMode(new MaximumAggregationMethod { DisplayValidity = true }, new RecurringPeriod("hour")),
};
var series = new List<ReportTimeSeries>();
// Distinct keeps the order in which names first appear in the file, and that order decides each
// series' display mode.
foreach (var name in samples.Select(s => s.Name).Distinct())
{
	// series.Count modulo 3 runs 0, 1, 2, 0, so a fourth name starts the cycle over; each factory
	// call gives the series its own display mode object.
	var timeSeries = new ReportTimeSeries(Guid.NewGuid(), displayModes[series.Count % displayModes.Length](), new ReportTimeSeriesEntity("P1", "Plant", "/site/plant", "Boiler house"))
	{
		Name = name,
		Unit = "kW",
		Quantity = "Power",
	};
	// The series' samples, in file order, are stored in the in-memory source under the series' new
	// Guid.
	source.Add(timeSeries.Id, timeSeries, samples.Where(s => s.Name == name).Select(s => s.Sample));
	series.Add(timeSeries);
}

Console.WriteLine($"read {samples.Count} samples of {series.Count} series from {samplesFile}");

// A report on a recurring period, published by mail.
var generator = new TimeSeriesReportGenerator(new SpreadsheetTimeSeriesReportTemplate(), new[] { new ReportTimeSeriesGroup(series) });
var publication = new ReportPublication(new MailReportPublicationProvider(new RecurringPeriod("day")));
var report = new Report(generator, "Plant report", null, new RecurringReportPeriod(new RecurringPeriod("day"), publication));
await manager.SaveAsync(report);
Console.WriteLine($"saved report {report.Id}");
// Single throws if the search by id returns no report or more than one.
var found = (await manager.FindAsync(new ReportCriteria { Ids = { report.Id } })).Single();
Console.WriteLine($"found {found.Name} by id: {((TimeSeriesReportGenerator)found.Generator).Groups.Sum(g => g.TimeSeries.Count)} series");

// Min and Max throw on a file with no samples, and FiniteIntervalTime throws unless both times are
// UTC.
var interval = new FiniteIntervalTime(samples.Min(s => s.Sample.Time), samples.Max(s => s.Sample.Time));
// Each call builds fresh options, so the output format set for one generation does not carry over
// to another.
ReportGenerationOptions Options(SpreadsheetTimeSeriesReportFormat format)
{
	var options = new ReportGenerationOptions(interval);
	options.Parameters.SetOutputFormat(format);
	return options;
}

// template.ods is read from the build output folder, not from the working directory.
var odsTemplate = new SpreadsheetTimeSeriesReportTemplate(new SpreadSheetTemplate(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "template.ods"))));
// Same groups and name as the found report but with the ods template; this report is only
// generated, never saved.
var odsReport = new Report(new TimeSeriesReportGenerator(odsTemplate, ((TimeSeriesReportGenerator)found.Generator).Groups), found.Name, null, new UserReportPeriod());
foreach (var (format, toGenerate) in new[] { (SpreadsheetTimeSeriesReportFormat.Excel, found), (SpreadsheetTimeSeriesReportFormat.CSV, found), (SpreadsheetTimeSeriesReportFormat.PDF, found), (SpreadsheetTimeSeriesReportFormat.LibreOffice, odsReport) })
{
	var results = await manager.GenerateAsync(toGenerate, Options(format));
	// The file name takes the extension the result reports, so two results with the same extension
	// would write to one file.
	var file = Path.Combine(outputFolder, "report." + results.ReportFormat.GetFileExtension());
	using (var output = File.Create(file))
	{
		results.Open().CopyTo(output);
	}

	Console.WriteLine($"generated {format}: {file}");
}

// Subscribers come and go.
foreach (var email in new[] { "ann@example.com", "bob@example.com" })
{
	await manager.SubscribePublicationAsync(report.Id, new ReportPublicationSubscriptionOptions(email, email.Split('@')[0], new RecurringPeriod("day")));
	Console.WriteLine($"subscribed {email}");
}

// Mail files already in the folder are counted first so the figure printed after publishing covers
// only new ones.
var mailsBefore = Directory.GetFiles(outputFolder, "*.eml").Length;
// The report is found again after subscribing so PublishAsync gets it as now stored, not the
// instance from before the subscriptions.
found = (await manager.FindAsync(new ReportCriteria { Ids = { report.Id } })).Single();
await manager.PublishAsync(found, new ReportPublicationOptions(Options(SpreadsheetTimeSeriesReportFormat.Excel)));
Console.WriteLine($"published: {Directory.GetFiles(outputFolder, "*.eml").Length - mailsBefore} mails in {outputFolder}");
await manager.UnsubscribePublicationAsync(report.Id, "bob@example.com");
found = (await manager.FindAsync(new ReportCriteria { Ids = { report.Id } })).Single();
Console.WriteLine($"unsubscribed bob@example.com: {((MailReportPublicationProvider)((RecurringReportPeriod)found.Period).Publication.Provider).Users.Count} subscriber left");

await manager.DeleteAsync(report.Id);
Console.WriteLine($"deleted the report: finding it now gives {(await manager.FindAsync(new ReportCriteria { Ids = { report.Id } })).Count} reports");
return 0;
