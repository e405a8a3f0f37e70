/// <summary>
/// Matches pixels against one RGB color within a per-channel tolerance. The constructor splits the
/// color into bytes and precomputes an inclusive range for each channel, clamped to 0..255.
/// TryConvertPixel accepts a pixel only when all three of its channels fall inside their ranges.
/// The target color, image and option go unchanged to the base class.
/// </summary>
internal sealed class ColorToleranceChecker : TransparentColorProcessor
{
    private readonly byte red;
    private readonly byte redMin;
    private readonly byte redMax;
    private readonly byte green;
    private readonly byte greenMin;
    private readonly byte greenMax;
    private readonly byte blue;
    private readonly byte blueMin;
    private readonly byte blueMax;
    private readonly byte tolerance;

    internal ColorToleranceChecker(int color, byte colorTolerance, int targetColor, SelneNo.RasterImage image, bool option) : base(targetColor, image, option)
    {
        tolerance = colorTolerance;
        // Only bits 16 to 23, 8 to 15 and 0 to 7 of color are used; the top byte is ignored.
        red = (byte)(color >> 16);
        green = (byte)(color >> 8);
        blue = (byte)color;
        if (colorTolerance != 0)
        {
            // Example: red 250 with tolerance 10 gives the range 240 to 255, because 260 is
            // clamped to 255.
            redMin = (byte)System.Math.Max(0, red - tolerance);
            redMax = (byte)System.Math.Min(255, red + tolerance);
            greenMin = (byte)System.Math.Max(0, green - tolerance);
            greenMax = (byte)System.Math.Min(255, green + tolerance);
            blueMin = (byte)System.Math.Max(0, blue - tolerance);
            blueMax = (byte)System.Math.Min(255, blue + tolerance);
            return;
        }

        redMin = red;
        redMax = red;
        greenMin = green;
        greenMax = green;
        blueMin = blue;
        blueMax = blue;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool SupportsBulkProcessing()
    {
        return false;
    }

    protected sealed override bool TryConvertPixel(int argb, out byte alpha)
    {
        // alpha is taken from the top byte before any test, so it is filled in even when the
        // method returns false.
        alpha = (byte)(argb >> 24);
        byte pixelRed = (byte)(argb >> 16);
        // With zero tolerance any difference fails at once; otherwise the inclusive range for the
        // channel decides.
        if (pixelRed != red)
        {
            if (tolerance == 0)
                return false;

            if (pixelRed < redMin || pixelRed > redMax)
                return false;
        }

        byte pixelGreen = (byte)(argb >> 8);
        if (pixelGreen != green)
        {
            if (tolerance == 0)
                return false;

            if (pixelGreen < greenMin || pixelGreen > greenMax)
                return false;
        }

        byte pixelBlue = (byte)argb;
        if (pixelBlue != blue)
        {
            if (tolerance == 0)
                return false;

            if (pixelBlue < blueMin || pixelBlue > blueMax)
                return false;
        }

        return true;
    }
}
