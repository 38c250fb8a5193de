using System;
using System.Collections.ObjectModel;

namespace FendaVia.Em2s.Reporting {
    /// <summary>
    /// Represents a set of criteria to find reports.
    /// </summary>
    /// <remarks>
    /// This class intends to be used by <see cref="IReportRepository"/> as the search criteria
    /// to find <see cref="Report"/>.
    /// </remarks>
    public sealed class RepositoryReportCriteria {
        /// <summary>
        /// FindAsync copies the caller's ids into this list, and the subscribe and unsubscribe
        /// methods add exactly one id to it.
        /// </summary>
        private readonly Collection<Guid> ids;

        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryReportCriteria"/> class.
        /// </summary>
        public RepositoryReportCriteria() {
            // The list of ids starts empty, never null, so callers can add to it directly.
            this.ids = new Collection<Guid>();
        }

        /// <summary>
        /// Gets the identifiers of the reports to find.
        /// </summary>
        /// <value>
        /// The identifiers of the reports to find.
        /// </value>
        public Collection<Guid> Ids => ids;

        /// <summary>
        /// Gets or sets the parent report criteria.
        /// </summary>
        /// <value>
        /// The parent report criteria.
        /// </value>
        public RepositoryParentReportCriteria ParentReportCriteria { get; set; }
    }
}
