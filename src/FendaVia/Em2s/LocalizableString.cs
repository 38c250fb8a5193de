/*
 * Keeps a format string, its arguments and a culture, and formats them only when ToString or the
 * string conversion runs. It uses the culture given to FromFormat; a null one leaves string.Format
 * to use the current culture.
 */
using System.Globalization;

namespace FendaVia.Em2s
{
	/// <summary>
	/// A text formatted with the culture it was created for.
	/// </summary>
	public sealed class LocalizableString
	{
		private readonly CultureInfo culture;
		private readonly string format;
		private readonly object[] args;

		private LocalizableString(CultureInfo culture, string format, object[] args)
		{
			this.culture = culture;
			this.format = format;
			this.args = args;
		}

		public static LocalizableString FromFormat(CultureInfo culture, string format, params object[] args)
		{
			ValidationHelper.IsNotNull(format, nameof(format));

			return new LocalizableString(culture, format, args);
		}

		public static implicit operator string(LocalizableString value)
		{
			// A null instance converts to a null string instead of throwing.
			return value?.ToString();
		}

		public override string ToString()
		{
			return string.Format(this.culture, this.format, this.args);
		}
	}
}
