using System;

namespace FendaVia.Em2s
{
	/// <summary>
	/// Registers services into the host program's service container.
	/// </summary>
	public interface IServiceRegistration
	{
		/// <summary>
		/// Registers <paramref name="implementationType"/>, built by the container, as <paramref name="contractType"/>.
		/// </summary>
		void RegisterService(Type contractType, Type implementationType);

		/// <summary>
		/// Registers <paramref name="instance"/> as <paramref name="contractType"/>.
		/// </summary>
		void RegisterService(Type contractType, object instance);
	}
}
