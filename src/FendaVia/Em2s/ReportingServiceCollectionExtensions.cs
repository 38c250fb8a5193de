/*
 * Registers reporting on a service registration and returns a builder that passes any further
 * registrations to that same registration. AddReporting binds IReportManager to ReportManager and
 * wraps the registration in the private ReportingBuilder. UseTimeSeriesDataProvider then chains on
 * such a builder to bind the time-series data provider type.
 */
using FendaVia.Em2s.Reporting;
using FendaVia.Em2s.Reporting.TimeSeries;
using System;

namespace FendaVia.Em2s
{
	public static class ReportingServiceCollectionExtensions
	{
		public static IReportingConfigurationBuilder AddReporting(this IServiceRegistration configuration)
		{
			ValidationHelper.IsNotNull(configuration, nameof(configuration));
			configuration.RegisterService(typeof(IReportManager), typeof(ReportManager));

			return new ReportingBuilder(configuration);
		}

		public static IReportingConfigurationBuilder UseTimeSeriesDataProvider<TTimeSeriesDataProvider>(this IReportingConfigurationBuilder configurationBuilder) where TTimeSeriesDataProvider : ITimeSeriesReportDataProvider
		{
			ValidationHelper.IsNotNull(configurationBuilder, nameof(configurationBuilder));
			// The generic constraint admits only ITimeSeriesReportDataProvider implementations.
			// The builder is returned so that calls can chain.
			configurationBuilder.RegisterService(typeof(ITimeSeriesReportDataProvider), typeof(TTimeSeriesDataProvider));
			return configurationBuilder;
		}

		/// <summary>
		/// Holds no state beyond the wrapped registration, and both overloads pass straight
		/// through, so anything registered on the builder lands in the registration that
		/// AddReporting received.
		/// </summary>
		private sealed class ReportingBuilder : IReportingConfigurationBuilder
		{
			private readonly IServiceRegistration configuration;

			public ReportingBuilder(IServiceRegistration configuration)
			{
				ValidationHelper.IsNotNull(configuration, nameof(configuration));
				this.configuration = configuration;
			}

			public void RegisterService(Type contractType, Type implementationType)
			{
				this.configuration.RegisterService(contractType, implementationType);
			}

			public void RegisterService(Type contractType, object instance)
			{
				this.configuration.RegisterService(contractType, instance);
			}
		}
	}
}
