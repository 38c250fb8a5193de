using System;
using System.IO;
using System.Net.Mime;

namespace FendaVia.Em2s.Reporting {
    /// <summary>
    /// Results of a report generation process.
    /// </summary>
    public class ReportGenerationResults {
        private readonly byte[] content;
        private readonly MimeType reportFormat;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportGenerationResults"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="reportFormat">The report generation format.</param>
        /// <exception cref="ArgumentNullException"><paramref name="content"/> is <see langword="null" />.</exception>
        public ReportGenerationResults(byte[] content, MimeType reportFormat) {
            // The format is not validated and may be null.
            ValidationHelper.IsNotNull(content, nameof(content));

            this.content = content;
            this.reportFormat = reportFormat;
        }

        /// <summary>
        /// Gets the report format.
        /// </summary>
        /// <value>
        /// The report format.
        /// </value>
        public MimeType ReportFormat => reportFormat;

        /// <summary>
        /// Opens a new stream to read the content.
        /// </summary>
        /// <returns>A stream to read the content.</returns>
        public Stream Open() {
            // The stream is read-only and wraps the stored array without copying it. Each call
            // returns a new stream positioned at zero.
            return new MemoryStream(this.content, false);
        }
    }
}
