namespace FendaVia.Em2s.Reporting {
    /// <summary>
    /// Base class of a report period.
    /// </summary>
    public abstract class ReportPeriod {
        /// <summary>
        /// The constructor is internal, so only this assembly can define period kinds.
        /// </summary>
        internal ReportPeriod() {
        }
    }
}
