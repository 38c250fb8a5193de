/*
 * Worksheet that accepts cell values by row and column and exposes a maximum data column.
 */
namespace FendaVia.Em2s.Reporting.TimeSeries;

public interface IWorksheet
{
    int MaxDataColumn { get; }
    void SetValue(int row, int colum, object value);
}
