namespace FendaVia.Em2s.Reporting.TimeSeries {
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;

	/// <summary>
	/// This class represents an <see cref="IReportTimeSeriesDisplayModeVisitor{TResult}"/> that is able to create a <see cref="ReportModel"/>
	/// based on the context of a <see cref="ReportTimeSeriesDisplayMode"/>.
	/// </summary>
	internal class ReportTemplateTimeSeriesDisplayModeVisitor : IReportTimeSeriesDisplayModeVisitor<ReportModel> {
		/// <summary>
		/// Samples are held as given; each Visit method walks them in this order, so the output
		/// column order follows the caller's ordering.
		/// </summary>
		private readonly IReadOnlyCollection<ReportTimeSeriesDataSample<double>> dataSamples;
		private readonly ReportTimeSeries reportTimeSerie;

        private readonly ITimeSeriesReportGenerationContext context;
		/// <summary>
		/// Private so that instances only come from GenerateReportModel, which also checks that the
		/// display mode is not null before dispatching.
		/// </summary>
		private ReportTemplateTimeSeriesDisplayModeVisitor(ReportTimeSeries timeSeries, IReadOnlyCollection<ReportTimeSeriesDataSample<double>> dataSamples,
            ITimeSeriesReportGenerationContext context = null) {
			
			ValidationHelper.IsNotNull<ReportTimeSeries>(timeSeries, "timeSeries");			
			ValidationHelper.IsNotNull<IReadOnlyCollection<ReportTimeSeriesDataSample<double>>>(dataSamples, "dataSamples");

            // A null context is allowed; every Visit method then falls back to UTC.
            this.context = context;
			this.reportTimeSerie = timeSeries;
			this.dataSamples = dataSamples;
		}

		/// <summary>
		/// Generate a report of type <see cref="OriginalValueTimeSeriesReportDisplayMode"/>
		/// </summary>
		/// <param name="originalValueTimeSeriesReportDisplayMode">the report type <see cref="OriginalValueTimeSeriesReportDisplayMode"/> to generate</param>
		/// <returns>a <see cref="ReportModel"/></returns>
		public ReportModel Visit(OriginalValueTimeSeriesReportDisplayMode originalValueTimeSeriesReportDisplayMode) {
			ValidationHelper.IsNotNull<OriginalValueTimeSeriesReportDisplayMode>(originalValueTimeSeriesReportDisplayMode, "originalValueTimeSeriesReportDisplayMode");

			ReportModel wb = new ReportModel();

			//Create headers header
			wb.AddData(ReportingUIResources.WorksheetDataTimestampHeader, reportTimeSerie.Name);
			// Each Timestamp/Time header pair opens one worksheet block. The data block always
			// comes first, followed by validity, raw value, comments and quality in that fixed order.
			wb.AddData(ReportingUIResources.WorksheetDataTimeHeader, ReportingUIResources.DataReportColumn);

			// Counts the blocks added above so the metadata header is repeated once per block.
			// With validity and quality on it is 3.
			int numberOfsheets = 1;
			if(originalValueTimeSeriesReportDisplayMode.DisplayValidity) {
				wb.AddData(ReportingUIResources.WorksheetDataTimestampHeader, reportTimeSerie.Name);
				wb.AddData(ReportingUIResources.WorksheetDataTimeHeader, ReportingUIResources.ValidationReportColumn);
				numberOfsheets++;
			}

			if(originalValueTimeSeriesReportDisplayMode.DisplayRawValue) {
				wb.AddData(ReportingUIResources.WorksheetDataTimestampHeader, reportTimeSerie.Name);
				wb.AddData(ReportingUIResources.WorksheetDataTimeHeader, ReportingUIResources.OriginalDataReportColumn);
				numberOfsheets++;
			}

			if(originalValueTimeSeriesReportDisplayMode.DisplayComments) {
				wb.AddData(ReportingUIResources.WorksheetDataTimestampHeader, reportTimeSerie.Name);
				wb.AddData(ReportingUIResources.WorksheetDataTimeHeader, ReportingUIResources.CommentReportColumn);
				numberOfsheets++;
			}

			if(originalValueTimeSeriesReportDisplayMode.DisplayQuality) {
				wb.AddData(ReportingUIResources.WorksheetDataTimestampHeader, reportTimeSerie.Name);
				wb.AddData(ReportingUIResources.WorksheetDataTimeHeader, ReportingUIResources.QualityReportColumn);
				numberOfsheets++;
			}
			
			//Time zone
			TimeZoneInfo timeZone = TimeZoneInfo.Utc;
			if (context != null && context.TimeZone != null) {
                timeZone = context.TimeZone;
            }

			//Add data samples
			foreach(var s in dataSamples) {
				// Sample times are taken as UTC. ConvertTimeFromUtc throws if the DateTime is
				// marked Local.
				DateTime dt = TimeZoneInfo.ConvertTimeFromUtc(s.Time, timeZone); //We need to take the time zone into account.

				// The "u" pattern always appends a literal Z, even after conversion to a non-UTC
				// zone, so the text carries no zone information.
				string utcTimeStamp = dt.ToString("u"); //"u" represents "yyyy'-'MM'-'dd HH':'mm':'ss'Z'" [UtcFormat]

				//Data
				if(originalValueTimeSeriesReportDisplayMode.DisplayValidity) {
					// The values for one timestamp must be added in the same order as the header
					// pairs above, or they land under the wrong block.
					wb.AddData(utcTimeStamp, s.Value.ToString());
					wb.AddData(utcTimeStamp, s.IsValid ? ReportingUIResources.IsValid : ReportingUIResources.IsNotValid);

				} else {
					// Value.ToString() uses the current culture, so the decimal separator depends
					// on the thread running the report.
					wb.AddData(utcTimeStamp, s.IsValid ? s.Value.ToString() : string.Empty);
				}

				if(originalValueTimeSeriesReportDisplayMode.DisplayRawValue) {
					wb.AddData(utcTimeStamp, s.OriginalValue.ToString());
				}

				if(originalValueTimeSeriesReportDisplayMode.DisplayComments) {
					wb.AddData(utcTimeStamp, s.Comments.ToString());
				}

				if(originalValueTimeSeriesReportDisplayMode.DisplayQuality) {
					wb.AddData(utcTimeStamp, s.Quality.ToString());
				}

			}

			//Add TimeSeries Metadata
			AddReportTimeSeriesHeader(wb, numberOfsheets);

			return wb;
		}

		/// <summary>
		/// Generate a report of type <see cref="ResampledTimeSeriesReportDisplayMode"/>
		/// </summary>
		/// <param name="resampledTimeSeriesReportDisplayMode">the report type <see cref="ResampledTimeSeriesReportDisplayMode"/> to generate</param>
		/// <returns>a <see cref="ReportModel"/></returns>
		public ReportModel Visit(ResampledTimeSeriesReportDisplayMode resampledTimeSeriesReportDisplayMode) {
			ValidationHelper.IsNotNull<ResampledTimeSeriesReportDisplayMode>(resampledTimeSeriesReportDisplayMode, "resampledTimeSeriesReportDisplayMode");

			ReportModel wb = new ReportModel();
            
            //Time zone
            TimeZoneInfo timeZone = TimeZoneInfo.Utc;
            if (context != null && context.TimeZone != null)
            {
                timeZone = context.TimeZone;
            }

			//Add data samples
            Collection<ReportColumn> colData = new Collection<ReportColumn>();
            Collection<string> headers = new Collection<string>();
            foreach (var s in dataSamples)
            {
				DateTime dt = TimeZoneInfo.ConvertTimeFromUtc(s.Time, timeZone); //We need to take the time zone into account.
				string utcTimeStamp = dt.ToString("u"); //"u" represents "yyyy'-'MM'-'dd HH':'mm':'ss'Z'" [UtcFormat]

                // The resampling method decides how many rows and headers one sample produces.
                DataSampleRow row = resampledTimeSeriesReportDisplayMode.Method.Accept(new ReportTemplateResamplingMethodVisitor(s));
                // Row headers are collected from every sample. Only their distinct values are used
                // below, so each sample is expected to produce the same headers in the same order.
                headers.AddRange(row.RowHeaders);

                // Two samples that format to the same second-resolution timestamp share a column,
                // and their row data is appended one after the other. SingleOrDefault makes this a
                // linear scan per sample.
                ReportColumn colSample = colData.SingleOrDefault(d => d.Header == utcTimeStamp);
                if (colSample == null)
                { 					
					colSample = new ReportColumn(utcTimeStamp);
					colData.Add(colSample);
                }
                colSample.Values.AddRange(row.RowData);
            }


            //Add data
            Collection<ReportColumn> colType = new Collection<ReportColumn>();
            // One copy of the series name per distinct header. For headers "Min","Max","Min" this
            // gives two name cells.
            colType.Add(new ReportColumn(
                ReportingUIResources.WorksheetDataTimestampHeader,
                new Collection<string>(headers.Distinct().Select(h => reportTimeSerie.Name).ToList())
                ));


            Collection<ReportColumn> timeData = new Collection<ReportColumn>();
            timeData.Add(new ReportColumn(
                ReportingUIResources.WorksheetDataTimeHeader,
                new Collection<string>(headers.Distinct().ToList())
                ));

            // The two label columns are added before the timestamp columns, so wb.Data.First()
            // below is the label column.
            wb.AddDataRange(colType);
            wb.AddDataRange(timeData);
            wb.AddDataRange(colData);

            // The row count of the first column sets how many times the metadata header is
            // repeated. This relies on at least one column having been added; First() throws on an
            // empty Data.
            AddReportTimeSeriesHeader(wb, wb.Data.First().Values.Count);

            return wb;
        }

        /// <summary>
        /// Generate a report of type <see cref="AggregatedTimeSeriesReportDisplayMode"/>
        /// </summary>
        /// <param name="aggregatedTimeSeriesReportDisplayMode">the report type <see cref="AggregatedTimeSeriesReportDisplayMode"/> to generate</param>
        /// <returns>a <see cref="ReportModel"/></returns>
        public ReportModel Visit(AggregatedTimeSeriesReportDisplayMode aggregatedTimeSeriesReportDisplayMode) {
            ValidationHelper.IsNotNull<AggregatedTimeSeriesReportDisplayMode>(aggregatedTimeSeriesReportDisplayMode, "aggregatedTimeSeriesReportDisplayMode");


			ReportModel wb = new ReportModel();

			//Time zone
			TimeZoneInfo timeZone = TimeZoneInfo.Utc;
			if (context != null && context.TimeZone != null) {
				timeZone = context.TimeZone;
			}

			//Add data samples
			Collection<ReportColumn> colData = new Collection<ReportColumn>();
			Collection<string> headers = new Collection<string>();
			foreach (var s in dataSamples) {
				DateTime dt = TimeZoneInfo.ConvertTimeFromUtc(s.Time, timeZone); //We need to take the time zone into account.
				string utcTimeStamp = dt.ToString("u"); //"u" represents "yyyy'-'MM'-'dd HH':'mm':'ss'Z'" [UtcFormat]

                // Same flow as the resampled report, except that the row comes from a static
                // helper rather than a visitor Accept.
                DataSampleRow row = ReportTemplateAggregationMethodVisitor.GenerateReportDataSampleRow(aggregatedTimeSeriesReportDisplayMode.Method, s);
				headers.AddRange(row.RowHeaders);

				ReportColumn colSample = colData.SingleOrDefault(d => d.Header == utcTimeStamp);
				if (colSample == null) {
					colSample = new ReportColumn(utcTimeStamp);
					colData.Add(colSample);
				}
				colSample.Values.AddRange(row.RowData);
			}


			//Add data
			Collection<ReportColumn> colType = new Collection<ReportColumn>();
			colType.Add(new ReportColumn(
				ReportingUIResources.WorksheetDataTimestampHeader,
				new Collection<string>(headers.Distinct().Select(h => reportTimeSerie.Name).ToList())
                ));


			Collection<ReportColumn> timeData = new Collection<ReportColumn>();
			timeData.Add(new ReportColumn(
				ReportingUIResources.WorksheetDataTimeHeader,
				new Collection<string>(headers.Distinct().ToList())
                ));

			wb.AddDataRange(colType);
			wb.AddDataRange(timeData);
			wb.AddDataRange(colData);

			AddReportTimeSeriesHeader(wb, wb.Data.First().Values.Count);

            return wb;
        }

		/// <summary>
		/// Generate a <see cref="ReportModel"/> from a <see cref="ReportTimeSeries"/>
		/// </summary>
		/// <param name="timeSeries">the <see cref="ReportTimeSeries"/> that will be transformed into a <see cref="ReportModel"/></param>
		/// <param name="dataSamples">the <see cref="IReadOnlyCollection{T}"/> of <see cref="ReportTimeSeriesDataSample{T}"/> that will be transformed into a <see cref="ReportModel"/></param>
		/// <param name="context">the <see cref="ITimeSeriesReportGenerationContext"/> whose time zone will be used to convert <see cref="ReportTimeSeriesDataSample{T}"/> times into a readable time.</param>
		/// <returns>Return a <see cref="ReportModel"/></returns>
		internal static ReportModel GenerateReportModel(ReportTimeSeries timeSeries, IReadOnlyCollection<ReportTimeSeriesDataSample<double>> dataSamples, ITimeSeriesReportGenerationContext context = null) {
			ValidationHelper.IsNotNull<ReportTimeSeries>(timeSeries, "timeSeries");
			ValidationHelper.IsNotNull<ReportTimeSeriesDisplayMode>(timeSeries.DisplayMode, "DisplayMode");
			ValidationHelper.IsNotNull<IReadOnlyCollection<ReportTimeSeriesDataSample<double>>>(dataSamples, "dataSamples");

			// Generate the right Report for the right Templates.
			//Double dispatch
			ReportTemplateTimeSeriesDisplayModeVisitor visitor = new ReportTemplateTimeSeriesDisplayModeVisitor(timeSeries, dataSamples, context);
			// Double dispatch: the display mode calls back the Visit overload for its own concrete
			// type.
			var wb = timeSeries.DisplayMode.Accept(visitor);
			return wb;
		}

		/// <summary>
		/// Add the <see cref="ReportTimeSeries"/> metadata to the <see cref="ReportModel"/>
		/// </summary>
		/// <param name="reportModel">the <see cref="ReportModel"/> that we will add the metadata</param>
		/// <param name="occurences">number of times to write it into all the worksheet</param>
		private void AddReportTimeSeriesHeader(ReportModel reportModel, int occurences) {
			// Writes the full metadata header set once per worksheet block, in a fixed field
			// order. An occurences of 0 writes nothing.
			for (int i = 0; i < occurences; i++) {
				//Add TimeSeries metadata info
				reportModel.AddHeader(ReportingUIResources.ReportVarName, reportTimeSerie.Name);
				reportModel.AddHeader(ReportingUIResources.ReportVarDescription, reportTimeSerie.Description);
				reportModel.AddHeader(ReportingUIResources.ReportVarMnemonic, reportTimeSerie.Mnemonic);
				// Uses DisplayMode.ToString(), not DisplayName, so the output depends on how the
				// concrete mode overrides ToString.
				reportModel.AddHeader(ReportingUIResources.ReportVarMethod, reportTimeSerie.DisplayMode.ToString());
				reportModel.AddHeader(ReportingUIResources.ReportVarType, reportTimeSerie.Quantity);
				reportModel.AddHeader(ReportingUIResources.ReportVarUnit, reportTimeSerie.Unit);
				// Entity is checked to be non-null in the ReportTimeSeries constructor, so no null
				// check is made here.
				reportModel.AddHeader(ReportingUIResources.ReportVarEntityName, reportTimeSerie.Entity.Name);
				reportModel.AddHeader(ReportingUIResources.ReportVarEntityType, reportTimeSerie.Entity.Type);
				reportModel.AddHeader(ReportingUIResources.ReportVarEntityMnemonic, reportTimeSerie.Entity.Mnemonic);
				reportModel.AddHeader(ReportingUIResources.ReportVarId, reportTimeSerie.Id.ToString());
			}
		}
	}
}
