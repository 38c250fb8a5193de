/*
 * Each test checks one rule that report generation relies on, with no shared state between them.
 * ReportColumn.Merge lines up the columns of several series by time, and the output format
 * parameter reads back what was set. LibreOfficeBasicWriter rewrites an OpenDocument template,
 * which the test builds with ReportingHost.OdsTemplate and reads back through ZipArchive and LINQ
 * to XML.
 */
using FendaVia.Em2s.Reporting;
using FendaVia.Em2s.Reporting.TimeSeries;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace FendaVia.Em2s.Reporting.Tests;

/// <summary>
/// The rules that report generation rests on: merging series, the output format parameter and the
/// OpenDocument template writer.
/// </summary>
public class GenerationRulesTests
{
    private static readonly XNamespace Office = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
    private static readonly XNamespace Table = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";
    private static readonly XNamespace Meta = "urn:oasis:names:tc:opendocument:xmlns:meta:1.0";

    [Fact]
    public void MergePadsEachTimestampThatASeriesLacksWithOneBlankPerRowOfThatSeries()
    {
        // Each series is a list of columns led by two label columns; each column of the first
        // series has two rows (data and validation), each column of the second has one.
        var first = new[]
        {
            new ReportColumn("Timestamp", new[] { "A", "A" }),
            new ReportColumn("Time", new[] { "Data", "Validation" }),
            new ReportColumn("2024-01-01 08:00:00Z", new[] { "1", "Is valid" }),
            new ReportColumn("2024-01-01 09:00:00Z", new[] { "2", "Is not valid" }),
        };
        var second = new[]
        {
            new ReportColumn("Timestamp", new[] { "B" }),
            new ReportColumn("Time", new[] { "Data" }),
            new ReportColumn("2024-01-01 09:00:00Z", new[] { "5" }),
            new ReportColumn("2024-01-01 07:00:00Z", new[] { "7" }),
        };

        // Merge stacks the rows of both series and takes the union of their time headers. 07:00
        // exists only in the second series, so its column is blank, blank, 7. 08:00 is missing
        // from the second series, so its column ends with one blank.
        var merged = ReportColumn.Merge(new[] { first, second });

        Assert.Equal(new[] { "Timestamp", "Time", "2024-01-01 07:00:00Z", "2024-01-01 08:00:00Z", "2024-01-01 09:00:00Z" }, merged.Select(c => c.Header));
        Assert.Equal(new[] { "A", "A", "B" }, merged[0].Values);
        Assert.Equal(new[] { "Data", "Validation", "Data" }, merged[1].Values);
        Assert.Equal(new[] { "", "", "7" }, merged[2].Values);
        Assert.Equal(new[] { "1", "Is valid", "" }, merged[3].Values);
        Assert.Equal(new[] { "2", "Is not valid", "5" }, merged[4].Values);

        // Headers in a day-first culture are put in time order, not in text order.
        var culture = CultureInfo.CurrentCulture;
        // The resulting order depends on the current culture, which is switched here and restored
        // in finally so other tests are not affected.
        CultureInfo.CurrentCulture = new CultureInfo("en-GB");
        try
        {
            var dayFirst = new[] { new ReportColumn("01/02/2024 08:00:00", new[] { "1" }), new ReportColumn("02/01/2024 08:00:00", new[] { "2" }), new ReportColumn("03/01/2024 08:00:00", new[] { "3" }) };
            // In en-GB 01/02/2024 is 1 February, so it sorts after 2 and 3 January, though as text
            // it would come first.
            Assert.Equal(new[] { "02/01/2024 08:00:00", "03/01/2024 08:00:00", "01/02/2024 08:00:00" }, ReportColumn.Merge(new[] { dayFirst }).Select(c => c.Header));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ReportModelRejectsARepeatedHeaderAndKeepsItsColumnsAndLookupTogether()
    {
        var model = new ReportModel();
        model.AddData("Time", "Data");

        // The repeated Time header makes the whole range fail, and nothing of it is kept: still
        // one column, and the lookup still gives the first column's values.
        Assert.Throws<ArgumentException>(() => model.AddDataRange(new Collection<ReportColumn> { new ReportColumn("Time", new[] { "Validation" }) }));
        Assert.Equal("Time", Assert.Single(model.Data).Header);
        Assert.Equal(new[] { "Data" }, model.GetData("Time"));
    }

    [Fact]
    public void OutputFormatReadsBackEachFormatSetAndFallsBackToExcel()
    {
        var parameters = new Collection<ReportGenerationOptionsParameter>();
        // Setting each format on the same collection must replace the one parameter rather than
        // add one, as the single-item check after the loop shows.
        foreach (var format in Enum.GetValues<SpreadsheetTimeSeriesReportFormat>())
        {
            parameters.SetOutputFormat(format);
            Assert.Equal(format, parameters.ToReadOnlyCollection().GetOutputFormat());
        }

        Assert.Single(parameters);
        // The text ODS reads back as LibreOffice; an unknown text or no parameter at all falls
        // back to Excel, while an undefined enum value is refused when set.
        Assert.Equal(SpreadsheetTimeSeriesReportFormat.LibreOffice, Parameter("ODS").GetOutputFormat());
        Assert.Equal(SpreadsheetTimeSeriesReportFormat.Excel, Parameter("XPS").GetOutputFormat());
        Assert.Equal(SpreadsheetTimeSeriesReportFormat.Excel, new ReadOnlyCollection<ReportGenerationOptionsParameter>(Array.Empty<ReportGenerationOptionsParameter>()).GetOutputFormat());
        Assert.Throws<ArgumentOutOfRangeException>(() => parameters.SetOutputFormat((SpreadsheetTimeSeriesReportFormat)42));
    }

    [Fact]
    public void LibreOfficeWriterFillsTheSheetAndClearsFormulaResults()
    {
        // The Data sheet holds a stale cell and the Sum sheet a formula with a cached result of 3.
        var template = ReportingHost.OdsTemplate(
            "<table:table table:name=\"Data\"><table:table-row><table:table-cell office:value-type=\"string\"><text:p>old</text:p></table:table-cell></table:table-row></table:table>" +
            "<table:table table:name=\"Sum\"><table:table-row><table:table-cell table:formula=\"of:=SUM([Data.B1:B9])\" office:value-type=\"float\" office:value=\"3\"><text:p>3</text:p></table:table-cell></table:table-row></table:table>");
        var writer = new LibreOfficeBasicWriter(new MemoryStream(template));

        // GetEmptySheet gives the named sheet without its old rows, the same object on each call,
        // and throws for a sheet the template lacks; SetValue takes the row first, then the
        // column.
        var sheet = writer.GetEmptySheet("Data");
        sheet.SetValue(0, 1, 1.5);
        sheet.SetValue(1, 3, "x");
        Assert.Same(sheet, writer.GetEmptySheet("Data"));
        Assert.Throws<InvalidOperationException>(() => writer.GetEmptySheet("Missing"));
        var output = new MemoryStream();
        writer.Save(output);

        using var archive = new ZipArchive(new MemoryStream(output.ToArray()));
        var content = XDocument.Load(archive.GetEntry("content.xml").Open());
        var tables = content.Descendants(Table + "table").ToDictionary(t => (string)t.Attribute(Table + "name"));
        var rows = tables["Data"].Elements(Table + "table-row").Select(r => r.Elements(Table + "table-cell").ToList()).ToList();
        // With 1.5 at column 1 of row 0 and x at column 3 of row 1, empty cells come out as runs:
        // one plain empty cell and then a two-cell repeat in row 0, a three-cell repeat before x
        // in row 1.
        Assert.Equal(2, rows.Count);
        Assert.Equal(new[] { null, "1.5", "2" }, rows[0].Select(c => (string)c.Attribute(Office + "value") ?? (string)c.Attribute(Table + "number-columns-repeated")));
        Assert.Equal(new[] { "3", "x" }, rows[1].Select(c => (string)c.Attribute(Table + "number-columns-repeated") ?? c.Value));
        var formulaCell = tables["Sum"].Descendants(Table + "table-cell").Single();
        // The cached result and text of the formula cell are removed, so the stale 3 is not shown.
        Assert.Null(formulaCell.Attribute(Office + "value"));
        Assert.Empty(formulaCell.Nodes());
        Assert.Equal("Em2s", XDocument.Load(archive.GetEntry("meta.xml").Open()).Descendants(Meta + "generator").Single().Value);
        Assert.NotNull(archive.GetEntry("mimetype"));
    }

    private static ReadOnlyCollection<ReportGenerationOptionsParameter> Parameter(string value)
    {
        return new[] { new ReportGenerationOptionsParameter("FileFormat", value) }.ToReadOnlyCollection();
    }
}
