using System;
using System.Collections.Generic;
using System.Linq;

namespace FendaVia.Em2s
{
	/// <summary>
	/// Argument checks that throw the standard argument exceptions.
	/// </summary>
	public static class ValidationHelper
	{
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		public static void IsNotNull<T>(T value, string parameterName = null)
		{
			if (value == null)
			{
				throw new ArgumentNullException(parameterName);
			}
		}

		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="value"/> is empty.</exception>
		public static void IsNotEmpty(string value, string parameterName = null)
		{
			IsNotNull(value, parameterName);
			if (value.Length == 0)
			{
				throw new ArgumentException("The value cannot be empty.", parameterName);
			}
		}

		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="value"/> is empty or contains only whitespace characters.</exception>
		public static void IsNotNullOrWhiteSpace(string value, string parameterName = null)
		{
			IsNotNull(value, parameterName);
			if (string.IsNullOrWhiteSpace(value))
			{
				throw new ArgumentException("The value cannot be empty or contain only whitespace characters.", parameterName);
			}
		}

		/// <exception cref="ArgumentException"><paramref name="id"/> is empty.</exception>
		public static void IsValidId(Guid id, string parameterName = null)
		{
			if (id == Guid.Empty)
			{
				throw new ArgumentException("The identifier cannot be empty.", parameterName);
			}
		}

		/// <summary>
		/// A null identifier is valid; an empty one is not.
		/// </summary>
		/// <exception cref="ArgumentException"><paramref name="id"/> is empty.</exception>
		public static void IsValidId(Guid? id, string parameterName = null)
		{
			if (id.HasValue)
			{
				IsValidId(id.Value, parameterName);
			}
		}

		/// <exception cref="ArgumentNullException"><paramref name="items"/> is null.</exception>
		/// <exception cref="ArgumentException">An item of <paramref name="items"/> is null.</exception>
		public static void AllItemsAreNotNull<T>(IEnumerable<T> items, string parameterName = null)
		{
			IsNotNull(items, parameterName);
			if (items.Any(item => item == null))
			{
				throw new ArgumentException("The items cannot be null.", parameterName);
			}
		}

		/// <exception cref="ArgumentOutOfRangeException"><paramref name="value"/> is an invalid enumeration value.</exception>
		public static void IsDefined<TEnum>(TEnum value, string parameterName = null)
			where TEnum : struct, Enum
		{
			if (!Enum.IsDefined(value))
			{
				throw new ArgumentOutOfRangeException(parameterName, value, "The value is not defined in the enumeration.");
			}
		}

		/// <exception cref="ArgumentUtcDateTimeException"><paramref name="value"/> is not UTC.</exception>
		public static void IsUtcDateTime(DateTime value, string parameterName = null)
		{
			if (value.Kind != DateTimeKind.Utc)
			{
				throw new ArgumentUtcDateTimeException(parameterName);
			}
		}

		/// <exception cref="ArgumentOutOfRangeException"><paramref name="value"/> is less than <paramref name="minimum"/>.</exception>
		public static void IsGreaterOrEqualThan<T>(T value, T minimum, string parameterName = null)
			where T : IComparable<T>
		{
			if (value.CompareTo(minimum) < 0)
			{
				throw new ArgumentOutOfRangeException(parameterName, value, $"The value must be greater than or equal to {minimum}.");
			}
		}
	}

	/// <summary>
	/// The exception that is thrown when a date and time argument is not UTC.
	/// </summary>
	public class ArgumentUtcDateTimeException : ArgumentException
	{
		public ArgumentUtcDateTimeException(string parameterName)
			: base("The date and time must be UTC.", parameterName)
		{
		}
	}
}
