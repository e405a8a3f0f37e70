/*
 * Converts aqm compression values to and from their names. Encode keeps the member casing, such as
 * "MixedRaster", while TryParse lowercases the key and compares it with lowercase constants.
 * Unknown values and keys both throw ArgumentException, so TryParse never returns false.
 */
using System;

internal sealed class TokenStyleConverter : ValueConverter<aqm>
{
    public override string Encode(aqm enumValue)
    {
        switch (enumValue)
        {
            case aqm.Auto: return "Auto";
            case aqm.None: return "None";
            case aqm.Flat: return "Flat";
            case aqm.MixedRaster: return "MixedRaster";
            case aqm.JBIG2: return "JBIG2";
            default:
                throw new ArgumentException("Unknown enum key name : ColorPlacements.");
        }
    }

    public override bool TryParse(string key, out aqm
        compressionMethod)
    {
        const string auto = "auto";
        const string none = "none";
        const string flat = "flat";
        const string mixedRaster = "mixedraster";
        const string jBIG2 = "jbig2";

        // "MixedRaster" lowercases to "mixedraster" and "JBIG2" to "jbig2", matching the
        // constants; a null key throws NullReferenceException here.
        switch (key.ToLower())
        {
            case auto:
                compressionMethod = aqm.Auto;
                return true;
            
            case none:
                compressionMethod = aqm.None;
                return true;

            case flat:
                compressionMethod = aqm.Flat;
                return true;

            case mixedRaster:
                compressionMethod = aqm.MixedRaster;
                return true;

            case jBIG2:
                compressionMethod = aqm.JBIG2;
                return true;

            default:
                throw new ArgumentException("Unknown enum key name : ColorPlacements.");
        }
    }
}
