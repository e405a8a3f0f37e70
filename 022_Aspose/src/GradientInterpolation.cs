/*
 * Records whether Linear or Stripes interpolation is active and applies the matching gradient
 * formula. Each Try method returns true with a result only when its mode applies, and otherwise
 * returns false with 0, so callers can fall back to other handling. Any other method leaves all
 * three flags false. In that case every Try method fails, OffsetCoordinates adds nothing and
 * ScaleByPercent returns sx unchanged.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;

internal sealed class GradientInterpolation
{
    private readonly bool isCentered;
    private readonly bool isLinear;
    private readonly bool isStripes;
    internal GradientInterpolation(InterpolationMethod method)
    {
        // Only Linear and Stripes sample at pixel centers.
        this.isCentered = (method == InterpolationMethod.Linear || method == InterpolationMethod.Stripes);
        this.isLinear = (method == InterpolationMethod.Linear);
        this.isStripes = (method == InterpolationMethod.Stripes);
    }
    internal void OffsetCoordinates(double centerX, double centerY, out double centerPixelX, out double centerPixelY)
    {
        // Centered modes move to the pixel center, so (3, 4) becomes (3.5, 4.5).
        double num = this.isCentered ? 0.5 : 0.0;
        centerPixelX = centerX + num;
        centerPixelY = centerY + num;
    }
    internal bool TryComputeStripeValue(double centerX, double centerY, int width, int height, PointF start, PointF end, double offset, double cycles, double scale, out double result)
    {
        if (!this.isStripes)
        {
            result = 0.0;
            return false;
        }
        result = GeometryHelper.ScaledSampleWeight(centerX, centerY, width, height, start, end, offset, cycles, scale);
        return true;
    }
    internal bool TryComputeLinearValue(double dx, int width, int height, PointF angle, double offset, double lineWidth, double cycles, out double result)
    {
        // Stripes is checked first. Linear divides dx by the inscribed radius and multiplies by
        // cycles, so dx 50, radius 100 and cycles 2 give 1.0.
        if (this.isStripes)
        {
            result = GeometryHelper.ToDeviceUnits(dx, width, height, angle, lineWidth, cycles);
            return true;
        }
        if (this.isLinear)
        {
            double length = InscribedRadiusCalculator.ComputeInscribedRadius(width, height, offset, lineWidth);
            result = dx / length * cycles;
            return true;
        }
        result = 0.0;
        return false;
    }
    internal double ScaleByPercent(double sx, double cyclesInPercents)
    {
        if (!this.isStripes)
        {
            return sx;
        }
        // Stripes scale by a percentage, so sx 10 at 150 percent gives 15.
        return sx * cyclesInPercents / 100.0;
    }
    internal bool TryScaleLinear(double x, double cycles, out double result)
    {
        if (this.isLinear)
        {
            // Only linear mode scales, so x 0.25 with 4 cycles gives 1.0.
            result = cycles * x;
            return true;
        }
        result = 0.0;
        return false;
    }
    internal bool TryComputeStripeDistance(double centerX, double centerY, int width, int height, PointF start, PointF end, double offset, double cycles, out double result)
    {
        if (!this.isStripes)
        {
            result = 0.0;
            return false;
        }
        result = GeometryHelper.SampleCoverageDistance(centerX, centerY, width, height, start, end, offset, cycles);
        return true;
    }
    internal bool TryComputeStripeOffset(double sx, double sy, int width, int height, PointF start, PointF end, double offset, double cycles, out double result)
    {
        if (!this.isStripes)
        {
            result = 0.0;
            return false;
        }
        result = GeometryHelper.SampleManhattanDistance(sx, sy, width, height, start, end, offset, cycles);
        return true;
    }
}
