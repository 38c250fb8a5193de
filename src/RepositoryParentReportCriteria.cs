using System;

namespace FendaVia.Em2s.Reporting {
    /// <summary>
    /// Represents a set of criteria to find parents report.
    /// </summary>
    /// <remarks>
    /// This class intends to be used by <see cref="IReportRepository"/> as the search criteria
    /// to find parents <see cref="Report"/>.
    /// </remarks>
    public sealed class RepositoryParentReportCriteria {
        /// <summary>
        /// Gets or sets the parent identifier. Each reports generated can have a parent report.
        /// </summary>
        /// <value>
        /// The parent report identifier.
        /// </value>
        public Guid? ParentId { get; set; }
    }
}
