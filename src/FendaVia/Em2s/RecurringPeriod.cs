using System.Globalization;

namespace FendaVia.Em2s
{
	/// <summary>
	/// A period that repeats on a schedule, such as a day or a week, known by its name.
	/// </summary>
	public class RecurringPeriod
	{
		private readonly string name;

		public RecurringPeriod(string name)
		{
			ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));

			this.name = name;
		}

		public LocalizableString DisplayName => LocalizableString.FromFormat(CultureInfo.CurrentCulture, "{0}", this.name);
	}
}
