/*
 * Shifts each processed region of a raster image by the negative of the configured offsets, then
 * repaints the strips the shift leaves uncovered. Pixels are read from the region and written back
 * at the shifted rectangle. The bottom and right strips are then filled by a ColorFillRenderer run
 * through TileProcessor, which uses the image as its progress source.
 */
using SelneNo;
using System;

internal sealed class PixelShiftFilter : IRegionInvalidator
{
    private readonly RasterImage image;
    private readonly int quantizationScale;
    private readonly int offsetY;
    private readonly int offsetX;

    internal PixelShiftFilter(RasterImage image, int quantizationScale, int offsetY, int offsetX)
    {
        this.image = image;
        this.quantizationScale = quantizationScale;
        this.offsetY = offsetY;
        this.offsetX = offsetX;
    }

    public void ProcessRegion(Rectangle rectange)
    {
        // With both offsets zero the shift would be a no-op, so nothing is moved or filled.
        if ((this.offsetY == 0) && (this.offsetX == 0))
            return;

        // Example: a region at X=10, Y=20 with offsetX 3 and offsetY 5 is written back at X=7,
        // Y=15.
        int top = rectange.Y - this.offsetY;
        int left = rectange.X - this.offsetX;

        Rectangle normalizedRect = new Rectangle(left, top, rectange.Width, rectange.Height);

        int[] source = this.image.LoadArgb32Pixels(rectange);
        this.image.SaveArgb32Pixels(normalizedRect, source);
        this.FillUncoveredArea(rectange);
    }

    private void FillUncoveredArea(Rectangle rectange)
    {
        Rectangle normalizedXpan = Rectangle.Empty;
        int normalizedYpan = rectange.Height;

        // The strip is exactly offsetY rows only when the offset is positive, fits in the region
        // and the region is not at the top; a negative or oversized offset fills the whole height.
        if (this.offsetY > 0 && rectange.Top > 0 && this.offsetY <= rectange.Height)
            normalizedYpan = this.offsetY;
        else if (this.offsetY == 0)
            normalizedYpan = 0;

        int normalizedXpan2 = rectange.Width;
        if (this.offsetX > 0 && rectange.Left > 0 && this.offsetX <= rectange.Width)
            normalizedXpan2 = this.offsetX;
        else if (this.offsetX == 0)
            normalizedXpan2 = 0;

        ColorFillRenderer extendPixelListener = new ColorFillRenderer(this.image, this.quantizationScale);
        if (normalizedYpan > 0)
        {
            normalizedXpan = new Rectangle(rectange.X, rectange.Bottom - normalizedYpan, rectange.Width, normalizedYpan);
            TileProcessor.Process(normalizedXpan, extendPixelListener, (IProgressSource2)this.image);
        }

        if (normalizedXpan2 > 0)
        {
            Rectangle normalizedXpanRect3 = new Rectangle(rectange.Right - normalizedXpan2, rectange.Y, normalizedXpan2, rectange.Height);

            // When both strips exist, the right strip is shortened by the bottom strip's height so
            // their shared corner is filled once.
            if (!normalizedXpan.IsEmpty && !normalizedXpanRect3.Equals(normalizedXpan))
                normalizedXpanRect3 = new Rectangle(rectange.Right - normalizedXpan2, rectange.Y, normalizedXpan2, rectange.Height - normalizedYpan);

            TileProcessor.Process(normalizedXpanRect3, extendPixelListener, (IProgressSource2)this.image);
        }
    }
}
