/*
 * A report period holding a recurring period and an optional publication. The one-argument
 * constructor delegates with a null publication and then repeats the same check and assignment.
 */
namespace FendaVia.Em2s.Reporting
{
	public class RecurringReportPeriod : ReportPeriod
	{
		private readonly RecurringPeriod period;

		public RecurringReportPeriod(RecurringPeriod period)
			: this(period, null)
		{
			ValidationHelper.IsNotNull(period, nameof(period));
			this.period = period;
		}

		public RecurringReportPeriod(RecurringPeriod period, ReportPublication publication)
		{
			ValidationHelper.IsNotNull(period, nameof(period));
			this.period = period;
			this.Publication = publication;
		}

		public RecurringPeriod Period
		{
			get { return this.period; }
		}

		public ReportPublication Publication
		{
			get;
		}
	}
}
