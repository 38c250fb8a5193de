using System;
using System.IO;

namespace FendaVia.Em2s.Reporting {
    /// <summary>
    /// Represents a spreadsheet template.
    /// </summary>
    public class SpreadSheetTemplate {
        private readonly byte[] content;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpreadSheetTemplate" /> class.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <exception cref="ArgumentNullException"><paramref name="content"/> is <see langword="null" />.</exception>
        public SpreadSheetTemplate(byte[] content) {
            ValidationHelper.IsNotNull(content, nameof(content));
            // The array is kept as given, so later changes to it by the caller show up in every
            // stream opened afterwards.
            this.content = content;
        }

        /// <summary>
        /// Opens a new stream to read the template spreadsheet.
        /// </summary>
        /// <returns>
        /// A stream to read template spreadsheet.
        /// </returns>
        public Stream Open() {
            // Each call returns a new read-only stream, so the template can be read more than
            // once.
            return new MemoryStream(content, false);
        }
    }
}
