/*
 * Builds an image from a stream. The context and palette are read first, then the image data and
 * the result are built from them. The final step runs only when b and b.abbq() are both non-null.
 */
using Aspose.PSD;

// ReSharper disable once CheckNamespace
internal sealed partial class PaletteImageLoader : IImageLoader
{
    public Image Load(StreamContainer a, LoadOptions b)
    {
        var c = new ImageContext();
        c.evk(a);
        var d = ReadPalette(a, c);
        var e = coy.ryd(a, new ImageContext(c), ColorPalette.CopyPalette(d), b);
        var f = ecx.xoa(c, d, e);
        e.gbr(f);
        if (b != null && b.abbq() != null)
        {
            f.__nad714ea2db7934319cba3dda(b.abbq());
        }

        return f;
    }
}
