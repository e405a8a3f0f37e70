/// <summary>
/// Shifts a loaded block of ARGB pixels by a fixed position, treating the buffer as rows of the
/// rectangle's width.
/// </summary>
[Tag]
internal sealed class OffsetArgbPixelLoader : SelneNo.IPartialArgb32PixelLoader
{
    private readonly SelneNo.Point position;

    public OffsetArgbPixelLoader(SelneNo.Point position)
    {
        this.position = position;
    }

    public void Process(SelneNo.Rectangle rectangle, int[] loadedPixels, SelneNo.Point offset,
        SelneNo.Point stride)
    {
        var array = new int[loadedPixels.Length];
        // Example: position (2,1) in a 10-wide rectangle gives a shift of 12. Pixels moved past
        // either end are dropped, and the slots they vacate stay 0.
        var shift = position.X + (position.Y * rectangle.Width);
        var length = loadedPixels.Length;
        for (var i = 0; i < length; i++)
        {
            var target = i + shift;
            if (target >= 0 && target < length)
            {
                array[target] = loadedPixels[i];
            }
        }

        // BlockCopy counts bytes, hence four per int, and it writes the shifted result back into
        // the caller's loadedPixels.
        System.Buffer.BlockCopy(array, 0, loadedPixels, 0, loadedPixels.Length * 4);
    }
}
