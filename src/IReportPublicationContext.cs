using System;

namespace FendaVia.Em2s.Reporting;

/// <summary>
/// Represents a report publication context.
/// </summary>
public interface IReportPublicationContext : IServiceProvider
{
    /// <summary>
    /// Gets the report generation results.
    /// </summary>
    ReportGenerationResults GenerationResult { get; }
}
