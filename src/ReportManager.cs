using FendaVia.Em2s.Reporting.TimeSeries;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net.Mime;
using System.Threading;
using System.Threading.Tasks;

namespace FendaVia.Em2s.Reporting {
    /// <summary>
    /// Service that manage reports (create, find, delete, save, generation, publication).
    /// Implements the <see cref="FendaVia.Em2s.Reporting.IReportManager" />
    /// </summary>
    /// <seealso cref="FendaVia.Em2s.Reporting.IReportManager" />
    /// <exception cref="System.ArgumentNullException"><paramref name="serverProvider"/> is <see langword="null" />.</exception>
    /// <exception cref="System.ArgumentNullException"><paramref name="repository"/> is <see langword="null" />.</exception>
    /// <exception cref="System.ArgumentNullException"><paramref name="timeSeriesRepository"/> is <see langword="null" />.</exception>
    public class ReportManager : IReportManager {
        /// <summary>
        /// Every operation here goes through this repository, and reports are rebuilt from its
        /// persistence objects on each read. The manager keeps no cache of its own.
        /// </summary>
        private readonly IServiceProvider serverProvider;
        private readonly IReportRepository repository;
        private readonly ITimeSeriesReportDataProvider timeSeriesDataProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportManager"/> class.
        /// </summary>
        /// <param name="serverProvider">The server service provider.</param>
        /// <param name="repository">The report repository.</param>
        /// <param name="timeSeriesRepository">The time series reporting data provider.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="serverProvider"/> is <see langword="null" />.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="repository"/> is <see langword="null" />.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="timeSeriesRepository"/> is <see langword="null" />.</exception>
        public ReportManager(IServiceProvider serverProvider, IReportRepository repository, ITimeSeriesReportDataProvider timeSeriesRepository) {
            // All three dependencies are checked before any field is assigned. A null argument
            // therefore throws before a half-built manager exists.
            ValidationHelper.IsNotNull(serverProvider, nameof(serverProvider));
            ValidationHelper.IsNotNull(repository, nameof(repository));
            ValidationHelper.IsNotNull(timeSeriesRepository, nameof(timeSeriesRepository));

            this.serverProvider = serverProvider;
            this.repository = repository;
            this.timeSeriesDataProvider = timeSeriesRepository;
        }

        /// <summary>
        /// Asynchronously deletes a report.
        /// </summary>
        /// <param name="id">The report identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The task object representing the asynchronous operation.
        /// </returns>
        public Task DeleteAsync(Guid id, CancellationToken cancellationToken = default) {
            // The id is validated here, before the repository is called.
            ValidationHelper.IsValidId(id, nameof(id));
            return this.repository.DeleteAsync(id, cancellationToken);
        }

        /// <summary>
        /// Asynchronously finds the reports matching to specified criteria.
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The task object representing the asynchronous operation.
        /// The task result contains the reports matching to specified criteria.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="criteria"/> is <see langword="null" />.</exception>
        public async Task<IReadOnlyCollection<Report>> FindAsync(ReportCriteria criteria, CancellationToken cancellationToken = default) {
            ValidationHelper.IsNotNull(criteria, nameof(criteria));

            // The caller's criteria are copied into the repository's own criteria type. This keeps
            // the public criteria apart from what the storage layer sees.
            var repoCriteria = new RepositoryReportCriteria();
            repoCriteria.Ids.AddRange(criteria.Ids);
            // A null ParentCriteria gives a null ParentReportCriteria, because the extension
            // returns null for null input.
            repoCriteria.ParentReportCriteria = criteria.ParentCriteria.ToRepositoryParentReportCriteria();

            // An empty result gives an empty list, never null.
            var findResult = await this.repository.FindAsync(repoCriteria, cancellationToken).ConfigureAwait(false);

            var reports = new List<Report>();
            foreach (var reportPersistence in findResult) {
                var groups = new List<ReportTimeSeriesGroup>();
                foreach (var groupPersistence in reportPersistence.Generator.Groups) {
                    // The list is pre-sized to the persisted count, because exactly one
                    // ReportTimeSeries is added per persisted entry.
                    var timeSeries = new List<ReportTimeSeries>(groupPersistence.TimeSeries.Count);
                    foreach (var timeSeriesPersistence in groupPersistence.TimeSeries) {
                        // The live time series is looked up once for each persisted entry. Group
                        // and series order are kept as stored.
                        var reportTimeSeries = this.timeSeriesDataProvider.GetTimeSeries(timeSeriesPersistence.Id, timeSeriesPersistence.DisplayUnitId);
                        timeSeries.Add(new ReportTimeSeries(timeSeriesPersistence, reportTimeSeries));
                    }

                    groups.Add(new ReportTimeSeriesGroup(timeSeries));
                }

                // A stored report with no template content still gets an empty spreadsheet
                // template. Later generation then has a template object to work with.
                SpreadsheetTimeSeriesReportTemplate spreadsheet;
                if (reportPersistence.Generator.SpreadsheetTemplate == null) {
                    spreadsheet = new SpreadsheetTimeSeriesReportTemplate();
                }
                else {
                    spreadsheet = new SpreadsheetTimeSeriesReportTemplate(reportPersistence.Generator.SpreadsheetTemplate);
                }

                // The output format is copied even when the template is empty.
                spreadsheet.DefaultOutputFormat = reportPersistence.Generator.SpreadsheetDefaultOutputFormat;
                var generator = new TimeSeriesReportGenerator(spreadsheet, groups) {
                    DataBufferAfter = reportPersistence.Generator.DataBufferAfter,
                    DataBufferBefore = reportPersistence.Generator.DataBufferBefore
                };

                ReportPeriod period;

                // No stored period means the report is rebuilt as a user period. Such a report
                // cannot be published, because PublishAsync needs a recurring period.
                if (reportPersistence.Period == null) {
                    period = new UserReportPeriod();
                }
                else {
                    MailReportPublicationProvider mailReportPublicationProvider;

                    if (reportPersistence.PublicationProvider == null) {
                        // A recurring period with no stored provider leaves the provider null.
                        // That null is then passed to the ReportPublication constructor, which
                        // rejects null.
                        mailReportPublicationProvider = null;
                    }
                    else {
                        mailReportPublicationProvider = new MailReportPublicationProvider(reportPersistence.PublicationProvider.DefaultRecurringPeriod);
                        foreach (var userPersistence in reportPersistence.PublicationProvider.Users) {
                            mailReportPublicationProvider.Users.Add(new MailReportPublicationProviderUser(userPersistence.Email, userPersistence.Name, userPersistence.RecurringPeriod));
                        }
                    }

                    // The rebuilt recurring period always carries a ReportPublication, even when
                    // its provider is null.
                    period = new RecurringReportPeriod(reportPersistence.Period, new ReportPublication(mailReportPublicationProvider));
                }

                var report = new Report(generator, reportPersistence.Name, reportPersistence.ParentId, period, reportPersistence.Id) {
                    Description = reportPersistence.Description
                };

                reports.Add(report);
            }

            return reports;
        }

        /// <summary>
        /// Generates a report.
        /// </summary>
        /// <remarks>
        /// The <paramref name="options" /> argument helps to parameterize the generation process.
        /// </remarks>
        /// <param name="report">The report to generate.</param>
        /// <param name="options">The generation options.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The task object representing the asynchronous operation.
        /// The task result contains the results of the generation process.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="report"/> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="options"/> is <see langword="null" />.</exception>
        public Task<ReportGenerationResults> GenerateAsync(Report report, ReportGenerationOptions options, CancellationToken cancellationToken = default) {
            ValidationHelper.IsNotNull(report, nameof(report));
            ValidationHelper.IsNotNull(options, nameof(options));

            // The context is built before the culture is changed, so its constructor checks run
            // under the caller's culture.
            var context = new ReportGenerationContext(this.serverProvider, options.Parameters, options.IntervalTime, options.TimeZone);
            // With no culture given, the generator runs under the thread's current UI culture
            // unchanged.
            if (options.CultureInfo == null)
                return report.Generator.GenerateAsync(context, cancellationToken);

            // The UI culture is restored in the finally block once GenerateAsync has returned its
            // task. It is not restored after that task completes, so only work done before the
            // generator's first await sees the requested culture.
            var originalCultureInfo = Thread.CurrentThread.CurrentUICulture;
            try {
                Thread.CurrentThread.CurrentUICulture = options.CultureInfo;
                return report.Generator.GenerateAsync(context, cancellationToken);
            }
            finally {
                Thread.CurrentThread.CurrentUICulture = originalCultureInfo;
            }
        }

        /// <summary>
        /// Publishes a report.
        /// </summary>
        /// <remarks>
        /// If the report's period is not recurring then exception <see cref="InvalidOperationException"/> is thrown.
        /// </remarks>
        /// <param name="report">The report to publish.</param>
        /// <param name="options">The publication options.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The task object representing the asynchronous operation.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="report"/> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="options"/> is <see langword="null" />.</exception>
        /// <exception cref="InvalidOperationException"><paramref name="report"/> period is not recurring (see <see cref="ReportPeriod"/>).</exception>
        public async Task PublishAsync(Report report, ReportPublicationOptions options, CancellationToken cancellationToken = default) {
            ValidationHelper.IsNotNull(report, nameof(report));
            ValidationHelper.IsNotNull(options, nameof(options));

            var period = report.Period;
            // The period is checked before anything is generated. A non-recurring report therefore
            // costs no generation work.
            if (!(period is RecurringReportPeriod recurringPeriod)) {
                throw new InvalidOperationException(ReportingResources.NotRecurringPeriod);
            }

            // Publication always regenerates the report using the generation options carried
            // inside the publication options.
            var generationResult = await this.GenerateAsync(report, options.GenerationOptions, cancellationToken).ConfigureAwait(false);
            var context = new ReportPublicationContext(this.serverProvider, generationResult);
            // The cancellation token is not passed to the provider. Once generation has finished,
            // publication cannot be cancelled through it.
            await recurringPeriod.Publication.Provider.PublishAsync(context).ConfigureAwait(false);
        }

        /// <summary>
        /// Asynchronously saves a report.
        /// </summary>
        /// <param name="report">The report.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The task object representing the asynchronous operation.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="report"/> is <see langword="null" />.</exception>
        /// <exception cref="InvalidOperationException">The generator of <paramref name="report"/> is not a time series report generator.</exception>
        /// <exception cref="InvalidOperationException">The spreadsheet template of the time series report generator of <paramref name="report"/> is not defined.</exception>
        public async Task SaveAsync(Report report, CancellationToken cancellationToken = default) {
            ValidationHelper.IsNotNull(report, nameof(report));

            // Only a time series generator with a spreadsheet template can be persisted. Anything
            // else is rejected before any persistence object is built.
            if (!(report.Generator is TimeSeriesReportGenerator generator)) {
                throw new InvalidOperationException(ReportingResources.NotTimeSeriesReportGenerator);
            }

            if (!(generator.Template is SpreadsheetTimeSeriesReportTemplate spreadsheetTemplate)) {
                throw new InvalidOperationException(ReportingResources.InvalidTemplate);
            }

            var r = report.Period as RecurringReportPeriod;
            // Only a mail provider can be stored. The cast further down relies on this check.
            if (r != null && r.Publication != null && !(r.Publication.Provider is MailReportPublicationProvider)) {
                throw new InvalidOperationException(ReportingResources.InvalidPublicationProvider);
            }

            var groups = new List<IReportTimeSeriesGroupPersistence>();

            foreach (var timeSeriesGroup in generator.Groups) {
                var timeSeries = new List<ReportTimeSeriesPersistence>();

                foreach (var reportedTimeSeries in timeSeriesGroup.TimeSeries) {
                    timeSeries.Add(new ReportTimeSeriesPersistence(reportedTimeSeries));
                }

                groups.Add(new ReportTimeSeriesGroupPersistence(timeSeries));
            }

            var generatorPersistence = new TimeSeriesReportGeneratorPersistence(spreadsheetTemplate.DefaultOutputFormat, spreadsheetTemplate.Content, groups) {
                DataBufferAfter = generator.DataBufferAfter,
                DataBufferBefore = generator.DataBufferBefore
            };

            // Both values stay null for a user period, and the report is then saved without a
            // period or a provider.
            IMailReportPublicationProviderPersistence mailPublicationProviderPersistence = null;
            RecurringPeriod recurringPeriod = null;
            if (r?.Publication != null) {
                var mailPublicationProvider = (MailReportPublicationProvider)r.Publication.Provider;
                mailPublicationProviderPersistence = new MailReportPublicationProviderPersistence(mailPublicationProvider.DefaultRecurringPeriod);
                foreach (var user in mailPublicationProvider.Users) {
                    mailPublicationProviderPersistence.Users.Add(new MailReportPublicationProviderUserPersistence(user.Email, user.Name, user.RecurringPeriod));
                }

                // The period is stored only when a publication exists, so a recurring period with
                // a null publication is saved as if it had no period.
                recurringPeriod = r.Period;
            }

            var reportPersistence = new ReportPersistence(report.Description, generatorPersistence, report.Id, report.Name, report.ParentId, recurringPeriod, mailPublicationProviderPersistence);
            // The repository returns the id to use. For a new report this may differ from the id
            // passed in, so it is written back into the report.
            var reportId = await this.repository.SaveAsync(reportPersistence, cancellationToken).ConfigureAwait(false);
            report.Id = reportId;
        }

        /// <summary>
        ///  Asynchronously subscribes a report publication.
        /// </summary>
        /// <param name="id">The report identifier.</param>
        /// <param name="options">The publication subscription options.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The task object representing the asynchronous operation.
        /// </returns>
        /// <exception cref="ReportNotFoundException">The report ,that figures out in <paramref name="id"/>, was not found.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="options"/> is <see langword="null" />.</exception>
        /// <exception cref="InvalidOperationException">The report ,that figures out in <paramref name="id"/>, has no periodic publication provider.</exception>
        public async Task SubscribePublicationAsync(Guid id, ReportPublicationSubscriptionOptions options, CancellationToken cancellationToken = default) {
            ValidationHelper.IsValidId(id, nameof(id));
            ValidationHelper.IsNotNull(options, nameof(options));

            var repoCriteria = new RepositoryReportCriteria();
            repoCriteria.Ids.Add(id);
            // SingleOrDefault throws if the repository returns more than one report for this id.
            var report = (await this.repository.FindAsync(repoCriteria, cancellationToken).ConfigureAwait(false)).SingleOrDefault();
            if (report == null) {
                throw new ReportNotFoundException(ReportingResources.ReportNotFound.FormatCurrentCulture(id));
            }

            if (report.PublicationProvider == null) {
                throw new InvalidOperationException(ReportingResources.UnableToSubscribeUserReportHaveNoPublicationProvider);
            }

            // A subscriber whose email is already there is replaced, so that the unsubscribe
            // lookup finds a single match.
            var subscribed = report.PublicationProvider.Users.FirstOrDefault(u => u.Email == options.Email);
            if (subscribed != null) {
                report.PublicationProvider.Users.Remove(subscribed);
            }

            report.PublicationProvider.Users.Add(new MailReportPublicationProviderUserPersistence(options.Email, options.Name, options.RecurringPeriod));
            // The persistence object that was read is changed in place and saved whole. A
            // concurrent save of the same report can overwrite this change.
            await repository.SaveAsync(report, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Asynchronously unsubscribes an email from a report publication.
        /// </summary>
        /// <param name="id">The report identifier.</param>
        /// <param name="email">The email.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The task object representing the asynchronous operation.
        /// </returns>
        /// <exception cref="ArgumentException"><paramref name="email"/> is not found in the subscribed list of the report ,that figures out in <paramref name="id"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="email"/> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentException"><paramref name="email"/> is empty or contains only whitespace characters.</exception>
        /// <exception cref="ReportNotFoundException">The report ,that figures out in <paramref name="id"/>, was not found.</exception>
        /// <exception cref="InvalidOperationException">The report ,that figures out in <paramref name="id"/>, has no periodic publication provider.</exception>
        public async Task UnsubscribePublicationAsync(Guid id, string email, CancellationToken cancellationToken = default) {
            ValidationHelper.IsValidId(id, nameof(id));
            // The email is validated before the repository is queried, so bad input never reaches
            // storage.
            ValidationHelper.IsNotNullOrWhiteSpace(email, nameof(email));

            var repoCriteria = new RepositoryReportCriteria();
            repoCriteria.Ids.Add(id);
            var report = (await this.repository.FindAsync(repoCriteria, cancellationToken).ConfigureAwait(false)).SingleOrDefault();
            if (report == null) {
                throw new ReportNotFoundException(ReportingResources.ReportNotFound.FormatCurrentCulture(id));
            }

            if (report.PublicationProvider == null) {
                throw new InvalidOperationException(ReportingResources.UnableToUnsubscribeUserReportHaveNoPublicationProvider);
            }

            // The email match is exact and case-sensitive. Two subscribers with the same email
            // make SingleOrDefault throw.
            var user = report.PublicationProvider.Users.SingleOrDefault(u => u.Email == email);
            if (user == null) {
                throw new ArgumentException(ReportingResources.PublicationUserNotFound.FormatCurrentCulture(email), nameof(email));
            }

            report.PublicationProvider.Users.Remove(user);
            await repository.SaveAsync(report, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// This context gives the generator the options and access to services for a single
        /// generation run.
        /// </summary>
        private sealed class ReportGenerationContext : IReportGenerationContext {
            private readonly IServiceProvider serverProvider;
            private readonly FiniteIntervalTime intervalTime;
            private readonly TimeZoneInfo timeZone;
            private readonly ReadOnlyCollection<ReportGenerationOptionsParameter> parameters;

            public ReportGenerationContext(IServiceProvider serverProvider, IReadOnlyList<ReportGenerationOptionsParameter> parameters, FiniteIntervalTime interval, TimeZoneInfo timeZone = null) {
                ValidationHelper.IsNotNull(serverProvider, nameof(serverProvider));
                // Each parameter is checked for null, and the list is copied read-only, so later
                // changes by the caller do not affect the run.
                ValidationHelper.AllItemsAreNotNull(parameters, nameof(parameters));
                ValidationHelper.IsNotNull(interval, nameof(interval));

                this.serverProvider = serverProvider;
                this.parameters = parameters.ToReadOnlyCollection();
                this.intervalTime = interval;
                // The time zone may be null.
                this.timeZone = timeZone;
            }

            public ReadOnlyCollection<ReportGenerationOptionsParameter> Parameters => parameters;

            public TimeZoneInfo TimeZone => this.timeZone;

            public FiniteIntervalTime IntervalTime => intervalTime;

            public object TryGetService(Type serviceType) {
                return serverProvider.TryGetService(serviceType);
            }
        }

        /// <summary>
        /// This context pairs the generated content with access to services for the publication
        /// provider.
        /// </summary>
        private sealed class ReportPublicationContext : IReportPublicationContext {
            private readonly IServiceProvider serverProvider;
            private readonly ReportGenerationResults reportGenerationResult;

            public ReportPublicationContext(IServiceProvider serverProvider, ReportGenerationResults reportGenerationResult) {
                ValidationHelper.IsNotNull(serverProvider, nameof(serverProvider));
                ValidationHelper.IsNotNull(reportGenerationResult, nameof(reportGenerationResult));

                this.serverProvider = serverProvider;
                this.reportGenerationResult = reportGenerationResult;
            }

            public ReportGenerationResults GenerationResult => reportGenerationResult;

            public object TryGetService(Type serviceType) {
                return serverProvider.TryGetService(serviceType);
            }
        }
    }
}
