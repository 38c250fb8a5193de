using System;

namespace FendaVia.Em2s.Reporting {
    /// <summary>
    /// Represents report publication subscription options.
    /// </summary>
    /// <remarks>
    /// Used to parameterize the <see cref="IReportManager.SubscribePublicationAsync"/> method.
    /// </remarks>
    /// <seealso cref="IReportManager.SubscribePublicationAsync"/>
    public class ReportPublicationSubscriptionOptions {
        private readonly string email;
        private readonly string name;
        /// <summary>
        /// Every subscriber keeps its own period. It is stored alongside the provider's default
        /// period when the subscriber is added.
        /// </summary>
        private readonly RecurringPeriod recurringPeriod;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportPublicationSubscriptionOptions"/> class.
        /// </summary>
        /// <param name="email">The subscriber email.</param>
        /// <param name="name">The subscriber name.</param>
        /// <param name="recurringPeriod">The recurring period.</param>
        /// <exception cref="ArgumentNullException"><paramref name="email"/> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentException"><paramref name="email"/> is empty or contains only whitespace characters.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="recurringPeriod"/> is <see langword="null" />.</exception>
        public ReportPublicationSubscriptionOptions(string email, string name, RecurringPeriod recurringPeriod) {
            // The name may be null. Only the email and the period are required.
            ValidationHelper.IsNotNullOrWhiteSpace(email, nameof(email));
            ValidationHelper.IsNotNull(recurringPeriod, nameof(recurringPeriod));

            this.email = email;
            this.name = name;
            this.recurringPeriod = recurringPeriod;
        }

        /// <summary>
        /// Gets the email.
        /// </summary>
        /// <value>
        /// The email.
        /// </value>
        public string Email => email;

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name => name;

        /// <summary>
        /// Gets the recurring period.
        /// </summary>
        /// <value>
        /// The recurring period.
        /// </value>
        public RecurringPeriod RecurringPeriod => recurringPeriod;
    }
}
