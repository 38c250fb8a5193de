/*
 * Turns one double-valued time series sample into a DataSampleRow according to the aggregation
 * method. The constructor is private, so GenerateReportDataSampleRow is the only way in: it
 * creates a visitor bound to the sample and lets the method's Accept pick the Visit overload. Sum,
 * average and integration give only the data column, while maximum and minimum add optional
 * columns in a fixed order.
 */
namespace FendaVia.Em2s.Reporting.TimeSeries;

internal class ReportTemplateAggregationMethodVisitor : IAggregationMethodVisitor<DataSampleRow>
{
    /// <summary>
    /// The sample every Visit reads. It is fixed per visitor, so one instance serves one row.
    /// </summary>
    readonly ReportTimeSeriesDataSample<double> dataSample;

    private ReportTemplateAggregationMethodVisitor(ReportTimeSeriesDataSample<double> dataSample)
    {
        ValidationHelper.IsNotNull(dataSample, nameof(dataSample));

        this.dataSample = dataSample;
    }

    public DataSampleRow Visit(SumAggregationMethod sumAggregationMethod)
    {
        ValidationHelper.IsNotNull(sumAggregationMethod, nameof(sumAggregationMethod));

        DataSampleRow result = new DataSampleRow();
        // Value is formatted with double.ToString(), which uses the current culture; for example,
        // 2.5 appears as "2,5" under a culture with comma decimals.
        result.Add(ReportingUIResources.DataReportColumn, dataSample.Value.ToString());

        return result;
    }

    public DataSampleRow Visit(MaximumAggregationMethod maximumAggreagationMethod)
    {
        ValidationHelper.IsNotNull(maximumAggreagationMethod, nameof(maximumAggreagationMethod));

        DataSampleRow result = new DataSampleRow();
        // The data column comes first, then raw value, validity, comments and quality, each only
        // when its flag is set. With only DisplayQuality set, the row has two headers: data, then
        // quality.
        result.Add(ReportingUIResources.DataReportColumn, dataSample.Value.ToString());

        if (maximumAggreagationMethod.DisplayRawValue)
        {
            result.Add(ReportingUIResources.OriginalDataReportColumn, dataSample.OriginalValue.ToString());
        }

        if (maximumAggreagationMethod.DisplayValidity)
        {
            // Validity is written as one of two resource strings rather than as a boolean.
            result.Add(ReportingUIResources.ValidationReportColumn, dataSample.IsValid ? ReportingUIResources.IsValid : ReportingUIResources.IsNotValid);
        }

        if (maximumAggreagationMethod.DisplayComments)
        {
            result.Add(ReportingUIResources.CommentReportColumn, dataSample.Comments.ToString());
        }

        if (maximumAggreagationMethod.DisplayQuality)
        {
            result.Add(ReportingUIResources.QualityReportColumn, dataSample.Quality.ToString());
        }

        return result;
    }

    public DataSampleRow Visit(MinimumAggregationMethod minimumAggregationMethod)
    {
        ValidationHelper.IsNotNull(minimumAggregationMethod, nameof(minimumAggregationMethod));
        DataSampleRow result = new DataSampleRow();
        // No computation happens here: each overload reads the same sample fields, and only the
        // chosen columns differ.
        result.Add(ReportingUIResources.DataReportColumn, dataSample.Value.ToString());

        if (minimumAggregationMethod.DisplayRawValue)
        {
            result.Add(ReportingUIResources.OriginalDataReportColumn, dataSample.OriginalValue.ToString());
        }

        if (minimumAggregationMethod.DisplayValidity)
        {
            result.Add(ReportingUIResources.ValidationReportColumn, dataSample.IsValid ? ReportingUIResources.IsValid : ReportingUIResources.IsNotValid);
        }

        if (minimumAggregationMethod.DisplayComments)
        {
            result.Add(ReportingUIResources.CommentReportColumn, dataSample.Comments.ToString());
        }

        if (minimumAggregationMethod.DisplayQuality)
        {
            result.Add(ReportingUIResources.QualityReportColumn, dataSample.Quality.ToString());
        }

        return result;
    }

    public DataSampleRow Visit(AverageAggregationMethod averageAggregationMethod)
    {
        ValidationHelper.IsNotNull(averageAggregationMethod, nameof(averageAggregationMethod));

        DataSampleRow result = new DataSampleRow();
        result.Add(ReportingUIResources.DataReportColumn, dataSample.Value.ToString());

        return result;
    }

    public DataSampleRow Visit(IntegrationAggregationMethod integrationAggregationMethod)
    {
        ValidationHelper.IsNotNull(integrationAggregationMethod, nameof(integrationAggregationMethod));

        DataSampleRow result = new DataSampleRow();
        result.Add(ReportingUIResources.DataReportColumn, dataSample.Value.ToString());

        return result;
    }

    internal static DataSampleRow GenerateReportDataSampleRow(AggregationMethod method, ReportTimeSeriesDataSample<double> dataSample)
    {
        ValidationHelper.IsNotNull(method, nameof(method));
        ValidationHelper.IsNotNull(dataSample, nameof(dataSample));

        // A new visitor per call binds the sample. Accept then routes to the overload for the
        // method's runtime type; for example, a MinimumAggregationMethod reaches
        // Visit(MinimumAggregationMethod).
        ReportTemplateAggregationMethodVisitor visitor = new ReportTemplateAggregationMethodVisitor(dataSample);

        return method.Accept(visitor);
    }
}
