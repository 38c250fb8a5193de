using System;
using System.Runtime.Serialization;

namespace FendaVia.Em2s.Reporting {
    /// <summary>
    /// The exception that is thrown when a <see cref="Report"/> was not found.
    /// </summary>
    /// <seealso cref="Exception" />
    [Serializable]
    public class ReportNotFoundException : Exception {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportNotFoundException"/> class.
        /// </summary>
        public ReportNotFoundException() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportNotFoundException"/> class with
        /// a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ReportNotFoundException(string message) : base(message) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportNotFoundException"/> class with
        /// a specified error message and a reference to the inner exception that is the cause
        /// of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception,
        /// or a <see langword="null" /> reference if no inner exception is specified.</param>
        public ReportNotFoundException(string message, Exception innerException) : base(message, innerException) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportNotFoundException"/> class with
        /// serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        /// <exception cref="ArgumentNullException"><paramref name="info"/> is <see langword="null" />.</exception>
        /// <exception cref="SerializationException">The class name is <see langword="null" />
        /// or <see cref="Exception.HResult" /> is zero (0).</exception>
        /// <exception cref="InvalidCastException">The class name is invalid.</exception>
        protected ReportNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }
}
