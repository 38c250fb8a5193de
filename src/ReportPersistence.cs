/*
 * Immutable stored form of a report, combining its description, name, id, parent, recurring
 * period, time-series generator and mail publication provider.
 */
using FendaVia.Em2s.Reporting.TimeSeries;
using System;

namespace FendaVia.Em2s.Reporting
{
	internal sealed class ReportPersistence : IReportPersistence
	{
		public ReportPersistence(string description, ITimeSeriesReportGeneratorPersistence generator, Guid id, string name, Guid? parentId, RecurringPeriod period, IMailReportPublicationProviderPersistence publicationProvider)
		{
			// Only description, name and generator are checked. The id, parent, period and
			// publication provider are stored as given, so period and provider may be null.
			ValidationHelper.IsNotNull(description, nameof(description));
			ValidationHelper.IsNotEmpty(name, nameof(name));
			ValidationHelper.IsNotNull(generator, nameof(generator));

			this.Description = description;
			this.Id = id;
			this.Name = name;
			this.Generator = generator;
			this.ParentId = parentId;
			this.Period = period;
			this.PublicationProvider = publicationProvider;
		}

		public string Description { get; }

		public ITimeSeriesReportGeneratorPersistence Generator { get; }

		public Guid Id { get; }

		public string Name { get; }

		public Guid? ParentId { get; }

		public RecurringPeriod Period { get; }

		public IMailReportPublicationProviderPersistence PublicationProvider { get; }
	}
}
