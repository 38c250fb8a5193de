/*
 * Visitor over four resampling methods (previous value, next value, linear interpolation and
 * closest value), returning a typed result for each method.
 */
namespace FendaVia.Em2s.Reporting.TimeSeries;

public interface IResamplingMethodVisitor<out TResult>
{
    TResult Visit(PreviousValueResamplingMethod previousValueResamplingMethod);
    TResult Visit(NextValueResamplingMethod nextValueResamplingMethod);
    TResult Visit(LinearInterpolationResamplingMethod linearInterpolationResamplingMethod);
    TResult Visit(ClosestValueResamplingMethod closestValueResamplingMethod);
}
