using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace FendaVia.Em2s
{
	/// <summary>
	/// Extension methods on collections, strings and enumerations.
	/// </summary>
	public static class CollectionExtensions
	{
		/// <summary>
		/// Copies <paramref name="source"/> into a new read-only collection.
		/// </summary>
		public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> source)
		{
			ValidationHelper.IsNotNull(source, nameof(source));

			return new ReadOnlyCollection<T>(source.ToList());
		}

		/// <summary>
		/// Adds every item of <paramref name="items"/> at the end of <paramref name="collection"/>.
		/// </summary>
		public static void AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
		{
			ValidationHelper.IsNotNull(collection, nameof(collection));
			ValidationHelper.IsNotNull(items, nameof(items));

			foreach (var item in items.ToList())
			{
				collection.Add(item);
			}
		}

		/// <summary>
		/// Formats <paramref name="format"/> with the current culture.
		/// </summary>
		public static string FormatCurrentCulture(this string format, params object[] args)
		{
			return string.Format(CultureInfo.CurrentCulture, format, args);
		}

		/// <summary>
		/// Gets the name shown for an enumeration value.
		/// </summary>
		public static string GetDisplayValue(this Enum value)
		{
			ValidationHelper.IsNotNull(value, nameof(value));

			return value.ToString();
		}
	}
}
