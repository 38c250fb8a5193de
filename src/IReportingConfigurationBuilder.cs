namespace FendaVia.Em2s.Reporting
{
	/// <summary>
	/// Registers further reporting services after <see cref="ReportingServiceCollectionExtensions.AddReporting"/>.
	/// </summary>
	public interface IReportingConfigurationBuilder : IServiceRegistration
	{
	}
}
