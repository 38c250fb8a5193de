using System;
using System.Collections.Generic;

namespace FendaVia.Em2s.Commons
{
	/// <summary>
	/// <see cref="IEnumerable{T}" /> extension methods.
	/// </summary>
	public static class EnumerableExtensions
	{
		/// <summary>
		/// Calls <paramref name="action"/> on each item of <paramref name="source"/> in order.
		/// </summary>
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			ValidationHelper.IsNotNull(source, nameof(source));
			ValidationHelper.IsNotNull(action, nameof(action));

			foreach (var item in source)
			{
				action(item);
			}
		}
	}
}
