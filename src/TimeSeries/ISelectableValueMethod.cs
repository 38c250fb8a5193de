/*
 * Flags choosing which extra sample details a value method shows.
 */
namespace FendaVia.Em2s.Reporting.TimeSeries;

public interface ISelectableValueMethod
{
    bool DisplayComments { get; }
    bool DisplayQuality { get; }
    bool DisplayRawValue { get; }
    bool DisplayValidity { get; }
}
