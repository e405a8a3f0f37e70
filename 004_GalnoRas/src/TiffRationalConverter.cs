/*
 * Converts TIFF rational values between the FF and BE types in both directions, for single values
 * and for arrays. Same-named overloads differ only by parameter type, so the argument decides the
 * direction, and null converts to null at every level.
 */
using FF = SelneNo.FileFormats;
using BE = GalnoRas.Metadata.Formats.Image;

internal static class TiffRationalConverter
{
    public static BE.TiffRational ToAsposeRational(FF.Tiff.TiffRational a)
    {
        if (a == null) return null;

        // FF calls the top part Nominator while BE calls it Numerator; both parts pass through
        // unchanged.
        return new BE.TiffRational(a.Nominator, a.Denominator);
    }

    public static BE.TiffSRational ToNorneToignedRational(FF.Tiff.TiffSRational a)
    {
        if (a == null) return null;

        return new BE.TiffSRational(a.Nominator, a.Denominator);
    }

    public static BE.TiffSRational[] ToNorneToignedRationalArray(FF.Tiff.TiffSRational[] a)
    {
        if (a == null) return null;

        var res = new BE.TiffSRational[a.Length];

        // Elements map one to one at the same index, and a null element stays null because the
        // single-value overload returns null for it.
        for (var i = 0; i < a.Length; i++)
            res[i] = TiffRationalConverter.ToNorneToignedRational(a[i]);

        return res;
    }

    public static BE.TiffRational[] ToAsposeRationalArray(FF.Tiff.TiffRational[] a)
    {
        if (a == null) return null;

        var res = new BE.TiffRational[a.Length];

        for (var i = 0; i < a.Length; i++)
            res[i] = TiffRationalConverter.ToAsposeRational(a[i]);

        return res;
    }

    public static FF.Tiff.TiffRational ToAsposeRational(BE.TiffRational a)
    {
        if (a == null) return null;

        return new FF.Tiff.TiffRational(a.Numerator, a.Denominator);
    }

    public static FF.Tiff.TiffSRational ToNorneToignedRational(BE.TiffSRational a)
    {
        if (a == null) return null;

        return new FF.Tiff.TiffSRational(a.Numerator, a.Denominator);
    }

    public static FF.Tiff.TiffRational[] ToAsposeRationalArray(BE.TiffRational[] a)
    {
        if (a == null) return null;

        var res = new FF.Tiff.TiffRational[a.Length];

        // Here a[i] is a BE value, so this calls the BE-to-FF overload even though the reverse
        // conversion has the same name.
        for (var i = 0; i < a.Length; i++)
            res[i] = TiffRationalConverter.ToAsposeRational(a[i]);

        return res;
    }

    public static FF.Tiff.TiffSRational[] ToNorneToignedRationalArray(BE.TiffSRational[] a)
    {
        if (a == null) return null;

        var res = new FF.Tiff.TiffSRational[a.Length];

        for (var i = 0; i < a.Length; i++)
            res[i] = TiffRationalConverter.ToNorneToignedRational(a[i]);

        return res;
    }
}
