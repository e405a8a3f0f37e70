/*
 * Holds an ARGB pixel array with its size, an optional quadrilateral of tie points, and a flag
 * that switches the transform on or off. The pixel constructor and SetPixels both require an array
 * holding exactly width × height entries; for example, 4×3 needs 12 ints. Anything else, including
 * null, throws PsdFormatException2.
 */
using SelneNo;
using SelneNo.FileFormats.Psd.Projective;

[LabelAttribute]
internal sealed partial class PixelBuffer3
{
    private readonly int[] argbPixels;
    private readonly Size pixelSize;
    private Quadrilateral quadrilateral;
    private bool transformEnabled = true;

    public PixelBuffer3(int[] argbInts, Size size)
    {
        if (argbInts == null || size.Width * size.Height != argbInts.Length)
        {
            throw new PsdFormatException2("Invalid argument");
        }

        argbPixels = argbInts;
        pixelSize = size;
    }

    public PixelBuffer3(int[] argbInts, Size size, Quadrilateral quadrilateral)
        : this(argbInts, size)
    {
        this.quadrilateral = quadrilateral;
    }

    public Quadrilateral GetQuadrilateral()
    {
        return quadrilateral;
    }

    /// <summary>
    /// A quadrilateral whose tie points are degenerate is refused, and the stored value is left
    /// unchanged.
    /// </summary>
    public void SetQuadrilateral(Quadrilateral value)
    {
        if (value.IsDegenerate())
        {
            throw new PsdFormatException2(@"Invalid argument: tie points don't form quadrilateral");
        }

        quadrilateral = value;
    }

    public bool IsTransformEnabled()
    {
        return transformEnabled;
    }

    public void SetTransformEnabled(bool value)
    {
        transformEnabled = value;
    }

    internal void SetPixels(int[] argbInts, Size size)
    {
        if (argbInts == null || size.Width * size.Height != argbInts.Length)
        {
            throw new PsdFormatException2("Invalid argument");
        }

        // The new pixels and size are passed together with the current buffer and size to the
        // four-argument overload.
        SetPixels(argbInts, size, argbPixels, pixelSize);
    }
}
