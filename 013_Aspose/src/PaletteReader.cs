/*
 * Copies the photometric and color-map values from the source tags returned by hwy() into the
 * target returned by d(), then adds each resulting tag to CjiFd().
 */
using c1;

using g1;

internal sealed class PaletteReader : oj
{
    public PaletteReader(lF owner, MG tags, OU options)
        : base(owner, tags, options)
    {
    }

    public override void AddPhotometricPalette()
    {
        MG source = hwy();
        // Palette is used when the source has no photometric entry.
        lL photometric = lL.Palette;

        if (source.d(PL.Photometric))
        {
            photometric = source.jac();
        }

        MG target = d();
        target.d(photometric);
        cl[] matches = pN.v(target.jap(), tag => tag.lbt() == PL.Photometric);
        CjiFd().Add(matches[0]);
    }

    public override void AddColorMapPalette()
    {
        MG source = hwy();
        MG target = d();
        ushort[] bitsPerSample = source.jav();
        // no.c() is chosen only when the first bits-per-sample value is 8; a null array gets
        // no.v().
        target.osiFd(bitsPerSample != null && bitsPerSample[0] == 8 ? no.c() : no.v());
        ushort[] colorMap = target.jbu();

        if (source.d(PL.ColorMap))
        {
            colorMap = source.jbu();
        }
        
        target.t(colorMap);
        cl[] matches = pN.v(target.jap(), tag => tag.lbt() == PL.ColorMap);
        // matches[0] throws if the target holds no color-map tag.
        CjiFd().Add(matches[0]);
    }
}
