/*
 * Filter for selecting reports by a list of ids, which starts empty, and by an optional parent
 * criterion.
 */
using System;
using System.Collections.ObjectModel;


namespace FendaVia.Em2s.Reporting
{
	public class ReportCriteria
	{
		private readonly Collection<Guid> ids;

		public ReportCriteria()
		{
			this.ids = new Collection<Guid>();
		}

		public Collection<Guid> Ids
		{
			get
			{
				return this.ids;
			}
		}

		public ReportParentCriteria ParentCriteria { get; set; }
	}
}
