using System;

namespace FendaVia.Em2s.Reporting {
    /// <summary>
    /// Represents report publication options.
    /// </summary>
    /// <remarks>
    /// Used to parameterize the <see cref="IReportManager.PublishAsync"/> method.
    /// </remarks>
    /// <seealso cref="IReportManager.PublishAsync"/>
    public class ReportPublicationOptions {
        /// <summary>
        /// Publication regenerates the report, so the generation options are required here and
        /// cannot be null.
        /// </summary>
        private readonly ReportGenerationOptions generationOptions;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportPublicationOptions"/> class.
        /// </summary>
        /// <param name="generationOptions">The report generation options.</param>
        /// <exception cref="ArgumentNullException"><paramref name="generationOptions"/> is <see langword="null" />.</exception>
        public ReportPublicationOptions(ReportGenerationOptions generationOptions) {
            ValidationHelper.IsNotNull(generationOptions, nameof(generationOptions));

            this.generationOptions = generationOptions;
        }

        /// <summary>
        /// Gets the generation options.
        /// </summary>
        /// <value>
        /// The generation options.
        /// </value>
        public ReportGenerationOptions GenerationOptions => generationOptions;
    }
}
