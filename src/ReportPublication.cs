using System;

namespace FendaVia.Em2s.Reporting {
    /// <summary>
    /// Report publication.
    /// </summary>
    public class ReportPublication {
        /// <summary>
        /// A publication always has a provider, because the constructor rejects null.
        /// </summary>
        private readonly IReportPublicationProvider provider;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportPublication"/> class.
        /// </summary>
        /// <param name="provider">The report publication provider.</param>
        /// <exception cref="ArgumentNullException"><paramref name="provider"/> is <see langword="null" />.</exception>
        public ReportPublication(IReportPublicationProvider provider) {
            ValidationHelper.IsNotNull(provider, nameof(provider));

            this.provider = provider;
        }

        /// <summary>
        /// Gets the provider.
        /// </summary>
        /// <value>
        /// The provider.
        /// </value>
        public IReportPublicationProvider Provider => provider;
    }
}
