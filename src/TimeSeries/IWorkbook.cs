/*
 * Disposable workbook that provides named worksheets and saves to a stream in a chosen format.
 */
using System;
using System.IO;

namespace FendaVia.Em2s.Reporting.TimeSeries;

public interface IWorkbook : IDisposable
{
    void Save(Stream stream, SpreadsheetTimeSeriesReportFormat format);
    IWorksheet CreateOrInitWorksheet(string name);
}
