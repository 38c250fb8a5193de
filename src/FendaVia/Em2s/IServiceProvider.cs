using System;

namespace FendaVia.Em2s
{
	/// <summary>
	/// Resolves the services that the host program registered.
	/// </summary>
	public interface IServiceProvider
	{
		/// <summary>
		/// Gets the service registered for <paramref name="serviceType"/>, or null when none is.
		/// </summary>
		object TryGetService(Type serviceType);
	}

	/// <summary>
	/// <see cref="IServiceProvider" /> extension methods.
	/// </summary>
	public static class ServiceProviderExtensions
	{
		/// <summary>
		/// Gets the service registered for <typeparamref name="TService"/>.
		/// </summary>
		/// <exception cref="InvalidOperationException">No service of that type is registered.</exception>
		public static TService GetService<TService>(this IServiceProvider serviceProvider)
		{
			ValidationHelper.IsNotNull(serviceProvider, nameof(serviceProvider));

			var service = serviceProvider.TryGetService(typeof(TService));
			if (service == null)
			{
				throw new InvalidOperationException($"No service of type {typeof(TService).FullName} is registered.");
			}

			return (TService)service;
		}
	}
}
