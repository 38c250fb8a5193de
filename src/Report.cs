/*
 * Describes a report: the generator that produces it, its name, an optional parent, its period and
 * a description. Name and generator are fixed at construction. Id and ParentId can be set only
 * from inside the assembly. Description and Period reject null when they are changed.
 */
using System;

namespace FendaVia.Em2s.Reporting
{
	public class Report
	{
		private readonly IReportGenerator generator;
		private readonly string name;
		private string description;
		private ReportPeriod period;

		/// <summary>
		/// Without an id argument, Id stays Guid.Empty until it is set internally. Description
		/// starts as an empty string rather than null.
		/// </summary>
		public Report(IReportGenerator generator, string name, Guid? parentId, ReportPeriod period)
		{
			ValidationHelper.IsNotNull(generator, nameof(generator));
			ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));
			ValidationHelper.IsNotNull(period, nameof(period));

			this.generator = generator;
			this.name = name;
			this.ParentId = parentId;
			this.period = period;
			this.description = string.Empty;
		}

		/// <summary>
		/// Delegates to the first constructor, which already runs the same three checks, and then
		/// adds the id check before assigning Id.
		/// </summary>
		public Report(IReportGenerator generator, string name, Guid? parentId, ReportPeriod period, Guid id)
			: this(generator, name, parentId, period)
		{
			ValidationHelper.IsNotNull(generator, nameof(generator));
			ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));
			ValidationHelper.IsNotNull(period, nameof(period));
			ValidationHelper.IsValidId(id, nameof(id));

			this.Id = id;
		}

		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				ValidationHelper.IsNotNull(value, nameof(value));
				this.description = value;
			}
		}

		public IReportGenerator Generator
		{
			get
			{
				return this.generator;
			}
		}

		public Guid Id
		{
			get;
			internal set;
		}

		public string Name
		{
			get
			{
				return this.name;
			}
		}

		public Guid? ParentId
		{
			get;
			internal set;
		}

		public ReportPeriod Period
		{
			get
			{
				return this.period;
			}
			set
			{
				ValidationHelper.IsNotNull(value, nameof(value));
				this.period = value;
			}
		}
	}
}
