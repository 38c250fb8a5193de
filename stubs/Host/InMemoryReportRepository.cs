// Stand-in for the host program's report store: keeps the stored reports in memory.
using FendaVia.Em2s;
using FendaVia.Em2s.Reporting;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Host
{
	public class InMemoryReportRepository : IReportRepository
	{
		private readonly ConcurrentDictionary<Guid, IReportPersistence> reports = new ConcurrentDictionary<Guid, IReportPersistence>();

		public Task DeleteAsync(Guid id, CancellationToken cancellationToken)
		{
			this.reports.TryRemove(id, out _);
			return Task.CompletedTask;
		}

		/// <summary>
		/// The reports whose id is one of the criteria's ids (any id when none is given) and whose
		/// parent is the criteria's parent (any parent when none is given).
		/// </summary>
		public Task<IReadOnlyCollection<IReportPersistence>> FindAsync(RepositoryReportCriteria criteria, CancellationToken cancellationToken)
		{
			var parentId = criteria.ParentReportCriteria?.ParentId;
			IReadOnlyCollection<IReportPersistence> found = this.reports.Values
				.Where(report => criteria.Ids.Count == 0 || criteria.Ids.Contains(report.Id))
				.Where(report => parentId == null || report.ParentId == parentId)
				.ToList();
			return Task.FromResult(found);
		}

		/// <summary>
		/// Keeps the report under its id, or under a new one when its id is empty, and returns that id.
		/// </summary>
		public Task<Guid> SaveAsync(IReportPersistence report, CancellationToken cancellationToken)
		{
			var stored = report.Id == Guid.Empty ? new StoredReport(Guid.NewGuid(), report) : report;
			this.reports[stored.Id] = stored;
			return Task.FromResult(stored.Id);
		}

		private sealed class StoredReport : IReportPersistence
		{
			private readonly IReportPersistence report;

			public StoredReport(Guid id, IReportPersistence report)
			{
				this.Id = id;
				this.report = report;
			}

			public Guid Id { get; }

			public string Description => this.report.Description;

			public ITimeSeriesReportGeneratorPersistence Generator => this.report.Generator;

			public string Name => this.report.Name;

			public Guid? ParentId => this.report.ParentId;

			public RecurringPeriod Period => this.report.Period;

			public IMailReportPublicationProviderPersistence PublicationProvider => this.report.PublicationProvider;
		}
	}
}
