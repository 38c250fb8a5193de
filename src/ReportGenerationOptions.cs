/*
 * Options for generating a report: a required finite interval, an optional time zone and culture,
 * and a parameter list that starts empty and is filled through its getter.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace FendaVia.Em2s.Reporting
{
	public class ReportGenerationOptions
	{
		private readonly FiniteIntervalTime intervalTime;
		private readonly TimeZoneInfo timeZone;
		private readonly Collection<ReportGenerationOptionsParameter> parameters;
		private readonly CultureInfo cultureInfo;

		public ReportGenerationOptions(FiniteIntervalTime intervalTime, TimeZoneInfo timeZone = null, CultureInfo cultureInfo = null)
		{
			ValidationHelper.IsNotNull(intervalTime, nameof(intervalTime));

			this.intervalTime = intervalTime;
			this.parameters = new Collection<ReportGenerationOptionsParameter>();
			this.timeZone = timeZone;
			this.cultureInfo = cultureInfo;
		}

		public FiniteIntervalTime IntervalTime
		{
			get
			{
				return this.intervalTime;
			}
		}

		public TimeZoneInfo TimeZone
		{
			get
			{
				// A null time zone reads as UTC, while a null culture is returned as null.
				return this.timeZone ?? TimeZoneInfo.Utc;
			}
		}

		public CultureInfo CultureInfo
		{
			get
			{
				return this.cultureInfo;
			}
		}

		public Collection<ReportGenerationOptionsParameter> Parameters
		{
			get
			{
				return this.parameters;
			}
		}
	}
}
