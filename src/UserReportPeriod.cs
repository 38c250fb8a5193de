namespace FendaVia.Em2s.Reporting {
    /// <summary>
    /// A user period.
    /// </summary>
    public class UserReportPeriod : ReportPeriod {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserReportPeriod"/> class.
        /// </summary>
        public UserReportPeriod() {
        }
    }
}
