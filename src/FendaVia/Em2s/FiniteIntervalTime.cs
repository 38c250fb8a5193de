using System;

namespace FendaVia.Em2s
{
	/// <summary>
	/// A time interval with a UTC start and a UTC end.
	/// </summary>
	public class FiniteIntervalTime
	{
		/// <exception cref="ArgumentUtcDateTimeException"><paramref name="start"/> or <paramref name="end"/> is not UTC.</exception>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="end"/> is before <paramref name="start"/>.</exception>
		public FiniteIntervalTime(DateTime start, DateTime end)
		{
			ValidationHelper.IsUtcDateTime(start, nameof(start));
			ValidationHelper.IsUtcDateTime(end, nameof(end));
			ValidationHelper.IsGreaterOrEqualThan(end, start, nameof(end));

			this.Start = start;
			this.End = end;
		}

		public DateTime Start { get; }

		public DateTime End { get; }
	}
}
