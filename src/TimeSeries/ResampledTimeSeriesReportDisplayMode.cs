namespace FendaVia.Em2s.Reporting.TimeSeries {
	using System;
	using System.Globalization;

	/// <summary>
	/// This class represents a <see cref="ReportTimeSeriesDisplayMode"/>
	/// to generate a <see cref="ResampledTimeSeriesReportDisplayMode"/>.
	/// </summary>
	public class ResampledTimeSeriesReportDisplayMode : ReportTimeSeriesDisplayMode {
		private readonly ResamplingMethod method;

		/// <summary>
		/// Instantiates a <see cref="ResampledTimeSeriesReportDisplayMode"/> given a <see cref="ResamplingMethod"/>
		/// </summary>
		/// <param name="method">the<see cref="ResamplingMethod"/> to be used to generate the report</param>
		public ResampledTimeSeriesReportDisplayMode(ResamplingMethod method) {
			ValidationHelper.IsNotNull<ResamplingMethod>(method, "method");

			// TimeSpan.MaxValue by default, so gaps are not limited unless a caller sets a smaller
			// value.
			this.MaximumGap = TimeSpan.MaxValue;
			this.method = method;
		}

		/// <summary>
		/// Gets the display name
		/// </summary>
		public override LocalizableString DisplayName {
			get {
				// A null Period selects the format string without a period. Otherwise both the
				// method name and the period are passed in that order, which must match the
				// placeholders in the resource.
				if(this.Period == null) {
					return LocalizableString.FromFormat(CultureInfo.CurrentCulture, ReportingUIResources.ResampledTimeSeriesReportDisplayMode, this.method.DisplayName);
				}

				return LocalizableString.FromFormat(CultureInfo.CurrentCulture, ReportingUIResources.ResampledTimeSeriesReportDisplayModeWithSpecificPeriod, this.method.DisplayName, this.Period);
			}
		}

		/// <summary>
		/// Gets or sets the maximum gap
		/// </summary>
		public TimeSpan MaximumGap {
			get;
			set;
		}

		/// <summary>
		/// Gets the <see cref="ResamplingMethod"/> to be used to generate the report
		/// </summary>
		public ResamplingMethod Method {
			get {
				return this.method;
			}
		}

		/// <summary>
		/// Gets the period
		/// </summary>
		public RecurringPeriod Period {
			get;
			set;
		}

		/// <summary>
		/// Provides a way to 'visit' the <see cref="ResampledTimeSeriesReportDisplayMode"/>
		/// </summary>
		/// <typeparam name="TResult">The type of the result</typeparam>
		/// <param name="visitor">The visitor</param>
		/// <returns>Returns a result that was generated after visiting the <see cref="ResampledTimeSeriesReportDisplayMode"/></returns>
		public override TResult Accept<TResult>(IReportTimeSeriesDisplayModeVisitor<TResult> visitor) {
			ValidationHelper.IsNotNull<IReportTimeSeriesDisplayModeVisitor<TResult>>(visitor, "visitor");

			return visitor.Visit(this);
		}
	}
}
