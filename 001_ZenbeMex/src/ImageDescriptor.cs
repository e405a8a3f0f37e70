/*
 * Takes a snapshot of two rectangles from an IBoundsProvider2 at construction. It records whether
 * their widths or heights point in opposite directions before MathUtil.efpg converts each
 * rectangle into the stored bounds. Bitmap format and transparency are read from the provider on
 * every call.
 */
using System.Drawing;
using System;

internal abstract class ImageDescriptor
{
    private readonly Rectangle primaryBounds;
    private readonly Rectangle secondaryBounds;
    private readonly bool flippedHorizontally;
    private readonly bool flippedVertically;
    private readonly IBoundsProvider2 boundsProvider;

    public abstract byte[] GetImageData();
    protected ImageDescriptor(IBoundsProvider2 lastPassInfo)
    {
        this.boundsProvider = lastPassInfo;
        // Math.Sign returns -1, 0 or 1, so a width of -10 against 10 counts as flipped, and so
        // does a zero width against any nonzero one.
        this.flippedHorizontally = !(Math.Sign(lastPassInfo.aham().Width) == Math.Sign(lastPassInfo.ahan().Width));
        this.flippedVertically = !(Math.Sign(lastPassInfo.aham().Height) == Math.Sign(lastPassInfo.ahan().Height));
        this.primaryBounds = MathUtil.efpg(lastPassInfo.aham());
        this.secondaryBounds = MathUtil.efpg(lastPassInfo.ahan());
    }
    public Rectangle GetPrimaryBounds()
    {
        return this.primaryBounds;
    }

    public Rectangle GetSecondaryBounds()
    {
        return this.secondaryBounds;
    }
    public bool IsFlippedHorizontally()
    {
        return this.flippedHorizontally;
    }
    public bool IsFlippedVertically()
    {
        return this.flippedVertically;
    }
    public ColorCode GetBitmapFormat()
    {
        return this.boundsProvider.ahak();
    }
    public bool HasTransparency()
    {
        return this.boundsProvider.ahao();
    }
}
