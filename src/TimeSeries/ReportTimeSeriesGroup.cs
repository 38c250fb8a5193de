namespace FendaVia.Em2s.Reporting.TimeSeries {
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	/// <summary>
	/// This class represents a group of <see cref="ReportTimeSeries"/>
	/// </summary>
	public class ReportTimeSeriesGroup {
		private readonly ReadOnlyCollection<ReportTimeSeries> timeSeries;

		/// <summary>
		/// Instantiates a <see cref="ReportTimeSeriesGroup"/> given a list of <see cref="ReportTimeSeries"/>
		/// </summary>
		/// <param name="timeSeries"></param>
		public ReportTimeSeriesGroup(IReadOnlyList<ReportTimeSeries> timeSeries) {
			ValidationHelper.AllItemsAreNotNull<ReportTimeSeries>(timeSeries, "timeSeries");

			// A read-only copy is taken, so later changes to the passed list do not affect the
			// group.
			this.timeSeries = timeSeries.ToReadOnlyCollection<ReportTimeSeries>();
		}

		/// <summary>
		/// Gets a list of <see cref="ReportTimeSeries"/>
		/// </summary>
		public ReadOnlyCollection<ReportTimeSeries> TimeSeries {
			get {
				return this.timeSeries;
			}
		}
	}
}
