/*
 * Returns the part of one horizontal strip that lies inside bounds, keeping the X and width of
 * bounds.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff;

internal sealed class StripCalculator
{
    public StripCalculator()
    {
    }
    
    public static Rectangle GetStripRectangle(int stripIndex, int lastStripIndex, int blocksPerStrip, Rectangle bounds)
    {
        // With blocksPerStrip 2, strips are 16 rows. For bounds Y 10 and Bottom 50, strip 0 spans
        // 10 to 16, strip 1 spans 16 to 32, and last strip 3 spans 48 to 50.
        int stripHeight = 8 * blocksPerStrip;
        int firstStripIndex = bounds.Y / stripHeight;
        int y = stripIndex == firstStripIndex ? bounds.Y : stripIndex * stripHeight;
        int height = stripHeight;
        if (stripIndex == lastStripIndex)
        {
            if (stripIndex == firstStripIndex)
            {
                height = bounds.Bottom - bounds.Y;
            }
            else
            {
                height = bounds.Bottom - stripIndex * stripHeight;
            }
        }
        else if (stripIndex == firstStripIndex)
        {
            height = (stripIndex + 1) * stripHeight - bounds.Y;
        }
        return new Rectangle(bounds.X, y, bounds.Width, height);
    }
}
