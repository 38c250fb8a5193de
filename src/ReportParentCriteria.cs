using System;

namespace FendaVia.Em2s.Reporting {
    /// <summary>
    /// Criteria for searching parent <see cref="Report"/>.
    /// </summary>
    public class ReportParentCriteria {
        /// <summary>
        /// Gets or sets the parent identifier.
        /// </summary>
        /// <value>
        /// The parent identifier.
        /// </value>
        public Guid? ParentId { get; set; }
    }
}
