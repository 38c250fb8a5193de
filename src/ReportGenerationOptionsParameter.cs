using System;

namespace FendaVia.Em2s.Reporting {
    /// <summary>
    /// Report generation options parameter.
    /// </summary>
    public class ReportGenerationOptionsParameter {
        private readonly string name;
        private readonly string value;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportGenerationOptionsParameter"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentException"><paramref name="name"/> is empty or contains only whitespace characters.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentException"><paramref name="value"/> is empty or contains only whitespace characters.</exception>
        public ReportGenerationOptionsParameter(string name, string value) {
            ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));
            // The value must be non-blank as well as the name, so an empty parameter value cannot
            // be passed.
            ValidationHelper.IsNotNullOrWhiteSpace(value, nameof(value));

            this.name = name;
            this.value = value;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name => name;

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public string Value => value;
    }
}
