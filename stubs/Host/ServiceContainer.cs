// Stand-in for the host program's service container: registrations are handed on to
// Microsoft.Extensions.DependencyInjection, which builds each registered type once, with
// constructor injection.
using FendaVia.Em2s;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Host
{
	public class ServiceContainer : IServiceRegistration, FendaVia.Em2s.IServiceProvider
	{
		private readonly ServiceCollection services = new ServiceCollection();
		private ServiceProvider provider;

		public ServiceContainer()
		{
			this.services.AddSingleton<FendaVia.Em2s.IServiceProvider>(this);
		}

		public void RegisterService(Type contractType, Type implementationType)
		{
			this.services.AddSingleton(contractType, implementationType);
			this.provider = null;
		}

		public void RegisterService(Type contractType, object instance)
		{
			this.services.AddSingleton(contractType, instance);
			this.provider = null;
		}

		/// <summary>
		/// Gives null for a type that nobody registered. Register everything before the first call:
		/// a later registration builds the services anew.
		/// </summary>
		public object TryGetService(Type serviceType)
		{
			this.provider ??= this.services.BuildServiceProvider();
			return this.provider.GetService(serviceType);
		}
	}
}
