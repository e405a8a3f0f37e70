/*
 * Maps a stored DICOM value through its rescale slope and intercept, treating a zero slope as 1.
 */
using SelneNo.FileFormats.Dicom;

internal sealed class RescaleConverter : ClampedValueBase
{
    public RescaleConverter(DicomImageInfo dicomImageInfo)
    {
        double rescaleSlope = dicomImageInfo.RescaleSlope;
        slope = ((rescaleSlope == 0.0) ? 1.0 : rescaleSlope);
        intercept = dicomImageInfo.RescaleIntercept;
    }

    public double GetRescaleSlope()
    {
        return slope;
    }

    public double GetRescaleIntercept()
    {
        return intercept;
    }

    public override double this[double value]
    {
        get
        {
            // The sum is truncated toward zero: slope 0.5, intercept -1024 and value 101 give
            // -973.5, which is returned as -973.
            return (int)(value * GetRescaleSlope() + GetRescaleIntercept());
        }
    }

    private readonly double slope;

    private readonly double intercept;
}
