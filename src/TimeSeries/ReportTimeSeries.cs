namespace FendaVia.Em2s.Reporting.TimeSeries {
	using System;

	/// <summary>
	/// This class represents an Timeseries that will be part of the report.
	/// </summary>
	public class ReportTimeSeries : IReportTimeSeries	{
		private readonly ReportTimeSeriesDisplayMode displayMode;
		private readonly ReportTimeSeriesEntity entity;
		private string description;
		private Guid id;
		private string mnemonic;
		private string name;
		private string path;
		private string quantity;
		private string source;
		private string unit;
        private Guid? displayUnitId;

		/// <summary>
		/// Instantiates a <see cref="ReportTimeSeries"/> given an idenitifier, a <see cref="ReportTimeSeriesDisplayMode"/> and a <see cref="ReportTimeSeriesEntity"/>
		/// </summary>
		/// <param name="id"><see cref="Guid"/> of the <see cref="ReportTimeSeries"/></param>
		/// <param name="displayMode"><see cref="ReportTimeSeriesDisplayMode"/> of the <see cref="ReportTimeSeries"/></param>
		/// <param name="entity"></param>
		public ReportTimeSeries(Guid id, ReportTimeSeriesDisplayMode displayMode, ReportTimeSeriesEntity entity) {
			// The id is checked before the display mode and entity, so an invalid id is reported
			// first.
			ValidationHelper.IsValidId(id, "id");
			ValidationHelper.IsNotNull<ReportTimeSeriesDisplayMode>(displayMode, "displayMode");
			ValidationHelper.IsNotNull<ReportTimeSeriesEntity>(entity, "entity");

			this.id = id;
			this.displayMode = displayMode;
			this.entity = entity;

			// Default Values
			this.description = string.Empty;
			this.mnemonic = string.Empty;
			this.name = string.Empty;
			this.path = string.Empty;
			this.quantity = string.Empty;
			this.source = string.Empty;
			this.unit = string.Empty;
		}

		/// <summary>
		/// The chained constructor reads timeSeriesPersistence.Id and timeSeries.Entity before the
		/// checks below run, so a null argument fails with a null dereference rather than a
		/// validation error.
		/// </summary>
		public ReportTimeSeries(IReportTimeSeriesPersistence timeSeriesPersistence, IReportTimeSeries timeSeries)
			: this(timeSeriesPersistence.Id, timeSeriesPersistence.DisplayMode, timeSeries.Entity) {
			ValidationHelper.IsValidId(timeSeriesPersistence.Id, "Id");
			ValidationHelper.IsNotNull<IReportTimeSeries>(timeSeries, "timeSeries");
			ValidationHelper.IsNotNull<ReportTimeSeriesDisplayMode>(timeSeriesPersistence.DisplayMode, "DisplayMode");


			this.displayMode = timeSeriesPersistence.DisplayMode;

			// These values are assigned directly to the fields and skip the null checks in the
			// setters, so they can be null here.
			this.description = timeSeries.Description;
			this.mnemonic = timeSeries.Mnemonic;
			this.name = timeSeries.Name;
			this.path = timeSeries.Path;
			this.quantity = timeSeries.Quantity;
			this.source = timeSeries.Source;
			this.unit = timeSeries.Unit;
            this.displayUnitId = timeSeriesPersistence.DisplayUnitId;
		}

		/// <summary>
		/// Gets the <see cref="ReportTimeSeriesDisplayMode"/>
		/// </summary>
		public ReportTimeSeriesDisplayMode DisplayMode {
			get {
				return this.displayMode;
			}
		}

		/// <summary>
		/// Gets or set the description
		/// </summary>
		public string Description {
			get {
				return this.description;
			}
			set {
				ValidationHelper.IsNotNull<string>(value, "value");

				this.description = value;
			}
		}

		/// <summary>
		/// Gets the <see cref="ReportTimeSeriesEntity"/> that owns the <see cref="ReportTimeSeries"/>
		/// </summary>
		public ReportTimeSeriesEntity Entity {
			get {
				return this.entity;
			}
		}

		/// <summary>
		/// Gets or set the identifier
		/// </summary>
		public Guid Id {
			get {
				return this.id;
			}
			set {
				ValidationHelper.IsValidId(value, "value");
				this.id = value;
			}
		}

		/// <summary>
		/// Gets ot sets the mnemonic.
		/// </summary>
		public string Mnemonic {
			get {
				return this.mnemonic;
			}
			set {
				ValidationHelper.IsNotNull<string>(value, "value");

				this.mnemonic = value;
			}
		}

		/// <summary>
		/// Gets or sets the name
		/// </summary>
		public string Name {
			get {
				return this.name;
			}
			set {
				ValidationHelper.IsNotNull<string>(value, "value");

				this.name = value;
			}
		}

		/// <summary>
		/// Gets or sets the path
		/// </summary>
		public string Path {
			get {
				return this.path;
			}
			set {
				ValidationHelper.IsNotNull<string>(value, "value");

				this.path = value;
			}
		}

		/// <summary>
		/// Gets or sets the quantity
		/// </summary>
		public string Quantity {
			get {
				return this.quantity;
			}
			set {
				ValidationHelper.IsNotNull<string>(value, "value");

				this.quantity = value;
			}
		}

		/// <summary>
		/// Gets or sets the source
		/// </summary>
		public string Source {
			get {
				return this.source;
			}
			set {
				ValidationHelper.IsNotNull<string>(value, "value");

				this.source = value;
			}
		}

		/// <summary>
		/// Gets or sets the unit
		/// </summary>
		public string Unit {
			get {
				return this.unit;
			}
			set {
				ValidationHelper.IsNotNull<string>(value, "value");

				this.unit = value;
			}
		}

        public Guid? DisplayUnitId {
            get {
                return this.displayUnitId;
            }
            set {
                // Validation runs on the nullable value, with a null parameter name passed.
                ValidationHelper.IsValidId(value, null);
                this.displayUnitId = value;
            }
        }
	}
}
