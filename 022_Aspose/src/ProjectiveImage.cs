/*
 * Pairs a fixed pixel array and size with a changeable Quadrilateral and an enabled flag that
 * starts true. The constructors reject pixel arrays whose length differs from width times height.
 * SetPixels applies the same check to incoming pixels, then hands them and the stored pixels to
 * agig.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Projective;

internal sealed partial class ProjectiveImage
{
    private readonly Int32[] pixels;
    private readonly Size size;

    private Quadrilateral quadrilateral;
    private Boolean enabled = true;

    public ProjectiveImage(Int32[] a, Size b)
    {
        // Example: a 4 by 3 size needs exactly 12 pixels, and null or any other length throws.
        if ((a == null) || ((b.Width * b.Height) != a.Length))
        {
            throw new PsdImageArgumentException(StringTable.DecodeString(2109638304));
        }

        this.pixels = a;
        this.size = b;
    }

    public ProjectiveImage(Int32[] a, Size b, Quadrilateral c) : this(a, b)
    {
        this.quadrilateral = c;
    }

    public Quadrilateral GetQuadrilateral()
    {
        return quadrilateral;
    }

    public void SetQuadrilateral(Quadrilateral a)
    {
        if (a.avlm())
        {
            throw new PsdImageArgumentException(StringTable.DecodeString(2109638379));
        }

        quadrilateral = a;
    }

    public Boolean GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(Boolean a)
    {
        enabled = a;
    }

    internal void SetPixels(Int32[] a, Size b)
    {
        // SetPixels needs a quadrilateral for which avlm is false; otherwise it throws before the
        // pixels are checked.
        if (quadrilateral.avlm())
        {
            throw new NullReferenceException(StringTable.DecodeString(2109638182));
        }

        if ((a == null) || ((b.Width * b.Height) != a.Length))
        {
            throw new PsdImageArgumentException(StringTable.DecodeString(2109638259));
        }

        agig(a, b, this.pixels, this.size);
    }
}
