/*
 * Builds a spreadsheet report from time series samples and returns it as bytes with a content
 * type. GenerateAsync takes the data provider and output format from the context, then opens a
 * workbook from the template Content or starts an empty one. For each group it fetches samples for
 * every series over the report interval, widened by the generator's before and after buffers, and
 * turns them into a model through the display mode visitor. Header columns go to the header sheet
 * one series at a time, while data columns are merged per group before being written to the data
 * sheet. Placement relies on MaxDataColumn, so each write lands to the right of what the sheet
 * already holds.
 */
using FendaVia.Em2s.Commons;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace FendaVia.Em2s.Reporting.TimeSeries;

/// <summary>
/// Time series report template renderer adding time series data to a spreadsheet.
/// </summary>
public class SpreadsheetTimeSeriesReportTemplate : ITimeSeriesReportTemplate
{
    /// <summary>
    /// Backing field that only the setter validates; until a value is set it holds the enum's
    /// default value.
    /// </summary>
    private SpreadsheetTimeSeriesReportFormat defaultOutputFormat;

    /// <summary>
    /// Prepares the spreadsheet time series report template.
    /// </summary>
    static SpreadsheetTimeSeriesReportTemplate()
    {
        // The static constructor runs once, before the type is first used, so the license is
        // applied before CreateOrInitWorkbook creates any Aspose.Cells workbook.
        var aspCellAssembly = Assembly.GetExecutingAssembly();
        var resourceName = "FendaVia.Em2s.Reporting.Licencing.Aspose.Cells.lic";
        using Stream? stream = aspCellAssembly.GetManifestResourceStream(resourceName);
        // If the named resource is not embedded, the stream is null, no license is set and
        // generation still proceeds.
        if (stream != null)
        {
            Aspose.Cells.License license = new();
            license.SetLicense(stream);
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SpreadsheetTimeSeriesReportTemplate"/> class.
    /// </summary>
    public SpreadsheetTimeSeriesReportTemplate()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SpreadsheetTimeSeriesReportTemplate"/> class.
    /// </summary>
    /// <param name="content">The template spreadsheet, which can be used to define headers, styles to be applied in the generated report.</param>
    /// <exception cref="ArgumentNullException">content is null.</exception>
    public SpreadsheetTimeSeriesReportTemplate(SpreadSheetTemplate content)
    {
        ValidationHelper.IsNotNull(content);

        // A template built with the parameterless constructor leaves Content null, which
        // CreateOrInitWorkbook treats as the request for an empty workbook.
        Content = content;
    }

    /// <summary>
    /// Gets the report template spreadsheet, it can be used to define layout, spreedsheet structure etc.
    /// </summary>
    public SpreadSheetTemplate Content { get; }

    /// <summary>
    /// Gets/sets the output format used by this template.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">value is an invalid enumeration value.</exception>
    public SpreadsheetTimeSeriesReportFormat DefaultOutputFormat
    {
        get
        {
            return defaultOutputFormat;
        }

        set
        {
            // Rejects values outside the enum, such as a cast integer. GenerateAsync takes its
            // format from the context parameters, not from this property.
            ValidationHelper.IsDefined(value);

            defaultOutputFormat = value;
        }
    }

    /// <summary>
    /// Generate a report based on the <paramref name="context"/>.
    /// </summary>
    /// <param name="context">The report generation context in which the report generation occurs.</param>
    /// <param name="cancellationToken">The sources of cancellation token.</param>
    /// <returns>A task that represents the asynchronous generation operation. The value of the TResult parameter contains the results of the generation operation.</returns>
    /// <exception cref="ArgumentNullException">ctx is null.</exception>
    /// <exception cref="PropertyNotFoundException">template context did not register a service of type <see cref="ITimeSeriesReportDataProvider"/>.</exception>
    /// <exception cref="InvalidDataException">An error occurred on the <see cref="SpreadsheetTimeSeriesReportTemplate.Content" /> stream.</exception>
    public async Task<ReportGenerationResults> GenerateAsync(ITimeSeriesReportGenerationContext context, CancellationToken cancellationToken = default)
    {
        ValidationHelper.IsNotNull(context);

        // The provider is resolved once and reused for every series in every group.
        var provider = context.GetService<ITimeSeriesReportDataProvider>();

        // Holds the saved workbook; it is read with ToArray after the using block has disposed the
        // document.
        var ms = new MemoryStream();

        var outputFormat = context.Parameters.GetOutputFormat();

        using (var document = CreateOrInitWorkbook(outputFormat))
        {
            IWorksheet dataSheet = document.CreateOrInitWorksheet(ReportingUIResources.WorksheetDataName);
            IWorksheet headerSheet = document.CreateOrInitWorksheet(ReportingUIResources.WorkSheetHeaderName);

            foreach (var group in context.Generator.Groups)
            {
                var resultSurface = new Collection<ReadOnlyCollection<ReportColumn>>();

                foreach (var reportTimeSerie in group.TimeSeries)
                {
                    // Widens the report interval for this series; for example, 08:00 to 09:00 with
                    // a 15 minute before buffer and a 5 minute after buffer gives 07:45 to 09:05.
                    var intervalTime = new FiniteIntervalTime(context.IntervalTime.Start.Add(-context.Generator.DataBufferBefore.TimeSpan), context.IntervalTime.End.Add(context.Generator.DataBufferAfter.TimeSpan));
                    var criteria = new TimeSeriesReportDataCriteria(reportTimeSerie, intervalTime);
                    var samples = await provider.GetDataSamplesAsync(criteria, cancellationToken).ConfigureAwait(false);

                    var reportModel = ReportTemplateTimeSeriesDisplayModeVisitor.GenerateReportModel(reportTimeSerie, samples, context);

                    // Collects each series' data columns so ReportColumn.Merge can combine the
                    // whole group into one set of columns.
                    resultSurface.Add(reportModel.Data);

                    AddTimeSeriesHeadersColmuns(headerSheet, reportModel.Header);
                }

                var groupData = ReportColumn.Merge(resultSurface);
                AddGroupTimeSeriesDataColmuns(dataSheet, groupData);
                AddGroupSeparationColmun(headerSheet);
            }

            // Runs after every group has been written. Rows 0 and 1 hold the interval and
            // generation time, and data starts at row 2, so these cells do not overlap the data.
            AddSheetHeaders(context, headerSheet, context.IntervalTime);
            AddSheetHeaders(context, dataSheet, context.IntervalTime);

            // Saving must happen inside the using block, while the document is still alive.
            document.Save(ms, outputFormat);
        }

        return new ReportGenerationResults(ms.ToArray(), outputFormat.GetContentType());
    }

    private static void AddTimeSeriesHeadersColmuns(IWorksheet worksheet, ReadOnlyCollection<ReportColumn> headers)
    {
        // Clamps a negative MaxDataColumn on an empty sheet to 0. If the last used column is 4 and
        // a header has 3 items, they go to columns 5, 6 and 7, while its label stays in column 0
        // at row index + 2.
        int columnOffset = Math.Max(worksheet.MaxDataColumn, 0);

        for (var index = 0; index < headers.Count; index++)
        {
            worksheet.SetValue(index + 2, 0, headers.ElementAt(index).Header);

            var headerItems = headers.ElementAt(index).Values;
            for (var headerItemIndex = 0; headerItemIndex < headerItems.Count; headerItemIndex++)
            {
                worksheet.SetValue(index + 2, columnOffset + 1 + headerItemIndex, headerItems[headerItemIndex]);
            }
        }
    }

    private static void AddSheetHeaders(ITimeSeriesReportGenerationContext context, IWorksheet worksheet, FiniteIntervalTime intervalTime)
    {
        // Falls back to UTC when there is no context or no time zone.
        var zone = TimeZoneInfo.Utc;

        if (context != null && context.TimeZone != null)
        {
            zone = context.TimeZone;
        }

        // ConvertTimeFromUtc expects UTC or unspecified kinds; a DateTime of kind Local makes it
        // throw.
        worksheet.SetValue(0, 0, TimeZoneInfo.ConvertTimeFromUtc(intervalTime.Start, zone));
        worksheet.SetValue(1, 0, TimeZoneInfo.ConvertTimeFromUtc(intervalTime.End, zone));
        worksheet.SetValue(1, 1, ReportingUIResources.GenerationTimestamp);
        worksheet.SetValue(1, 2, TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, zone));
    }

    private static Collection<ReportColumn> MergeData(ReadOnlyCollection<ReportColumn> data1, ReadOnlyCollection<ReportColumn> data2)
    {
        var data1HeadersCount = 0;
        if (data1.Count > 0)
        {
            var d1HeaderFields = data1.Single(d => d.Header == string.Empty);
            if (d1HeaderFields != null)
            {
                data1HeadersCount = d1HeaderFields.Values.Count;
            }

            data2.Where(c => c.Header != string.Empty && c.Header != ReportingUIResources.WorksheetDataTimestampHeader && !data1.Any(d => d.Header == c.Header)).ForEach(c =>
            {
                for (var i = 0; i < data1HeadersCount; i++)
                {
                    c.Values.Insert(0, string.Empty);
                }
            });

        }

        return new Collection<ReportColumn>(data1.Concat(data2).OrderBy(d => DateTime.TryParse(d.Header, out var dt) ? dt : DateTime.MinValue).GroupBy(d => d.Header).Select(v =>
        {
            return new ReportColumn(v.Key, new Collection<string>(v.SelectMany(x => x.Values).ToList()));
        }).ToList());
    }

    private static void AddGroupTimeSeriesDataColmuns(IWorksheet worksheet, ReadOnlyCollection<ReportColumn> data)
    {
        // Each group starts in the column after the last used one. If MaxDataColumn is -1 on an
        // empty sheet, the first group starts at column 0.
        var columnOffset = worksheet.MaxDataColumn + 1;

        for (var dataIndex = 0; dataIndex < data.Count; dataIndex++)
        {
            var headerItems = data.ElementAt(dataIndex).Values;
            var dataItemHeader = data.ElementAt(dataIndex).Header;

            // Headers in the universal sortable pattern "u" are written as DateTime cells so the
            // spreadsheet treats them as dates; any other header stays text.
            if (DateTime.TryParseExact(dataItemHeader, "u", null, System.Globalization.DateTimeStyles.None, out var dateHeader))
            {
                worksheet.SetValue(dataIndex + 2, columnOffset, dateHeader);
            }
            else
            {
                worksheet.SetValue(dataIndex + 2, columnOffset, dataItemHeader);
            }

            for (var headerItemIndex = 0; headerItemIndex < headerItems.Count; headerItemIndex++)
            {
                var headerItem = headerItems[headerItemIndex];

                // Values that parse as double under the current culture become numeric cells;
                // everything else, including missing markers, is written as text.
                if (double.TryParse(headerItem, out var doubleValue))
                {
                    worksheet.SetValue(dataIndex + 2, columnOffset + 1 + headerItemIndex, doubleValue);
                }
                else
                {
                    worksheet.SetValue(dataIndex + 2, columnOffset + 1 + headerItemIndex, headerItem);
                }
            }
        }
    }

    private static void AddGroupSeparationColmun(IWorksheet worksheet)
    {
        // Writes blank cells in rows 1 to 12 of the column after the last used one, marking a gap
        // between the header columns of successive groups.
        var columnOffset = worksheet.MaxDataColumn + 1;

        worksheet.SetValue(1, columnOffset, string.Empty);
        worksheet.SetValue(2, columnOffset, string.Empty);
        worksheet.SetValue(3, columnOffset, string.Empty);
        worksheet.SetValue(4, columnOffset, string.Empty);
        worksheet.SetValue(5, columnOffset, string.Empty);
        worksheet.SetValue(6, columnOffset, string.Empty);
        worksheet.SetValue(7, columnOffset, string.Empty);
        worksheet.SetValue(8, columnOffset, string.Empty);
        worksheet.SetValue(9, columnOffset, string.Empty);
        worksheet.SetValue(10, columnOffset, string.Empty);
        worksheet.SetValue(11, columnOffset, string.Empty);
        worksheet.SetValue(12, columnOffset, string.Empty);
    }

    private IWorkbook CreateOrInitWorkbook(SpreadsheetTimeSeriesReportFormat format)
    {
        if (Content != null)
        {
            try
            {
                // The Excel, CSV and PDF formats share one Aspose workbook built from the
                // template, and the requested format is applied later when the workbook is saved.
                switch (format)
                {
                    case SpreadsheetTimeSeriesReportFormat.LibreOffice:
                        {
                            return new LibreOfficeWorkbook(Content.Open());
                        }

                    case SpreadsheetTimeSeriesReportFormat.Excel:
                    case SpreadsheetTimeSeriesReportFormat.CSV:
                    case SpreadsheetTimeSeriesReportFormat.PDF:
                        {
                            return new AsposeWorkBook(new Aspose.Cells.Workbook(Content.Open()));
                        }

                    default: throw new NotSupportedException($"output format {format} is not yet supported");
                }
            }
            catch (Exception e)
            {
                // This wraps every failure in the try block as InvalidDataException, including the
                // NotSupportedException thrown for an unhandled format and errors from opening
                // Content.
                throw new InvalidDataException(ReportingResources.InvalidTemplateData, e);
            }
        }
        else
        {
            var asposeWb = new Aspose.Cells.Workbook();
            // A new Aspose workbook starts with one default sheet; removing it leaves only the
            // sheets that GenerateAsync creates.
            asposeWb.Worksheets.RemoveAt(0);
            return new AsposeWorkBook(asposeWb);
        }
    }
}
