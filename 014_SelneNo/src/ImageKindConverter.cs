/*
 * Maps each ImageKind to its text name and back. Parsing ignores letter case, and the name for
 * Raster comes from a decoded string, not a literal.
 */
using System;

internal sealed class ImageKindConverter : ValueConverter<ImageKind>
{
    public override string Encode(ImageKind from)
    {
        switch (from)
        {
            case (ImageKind.Default):
                return "Default";
            case (ImageKind.Vector):
                return "Vector";
            case (ImageKind.RasterFlate):
                return "RasterFlate";
            case (ImageKind.RasterRLE):
                return "RasterRLE";
            case (ImageKind.Raster):
                return StringDecoder.DecodeString(312699399);
            // Any value outside the five listed kinds throws ArgumentException.
            default:
                throw new System.ArgumentException("Compose[PostScriptEscapeEngine]");
        }
    }

    public override bool TryParse(string from, out ImageKind to)
    {
        // Lowering lets "Vector" and "VECTOR" both match the "vector" label.
        string lowered = from.ToLower();
        switch (lowered)
        {
            case "default":
                to = ImageKind.Default;
                return true;
            case "vector":
                to = ImageKind.Vector;
                return true;
            case "rasterflate":
                to = ImageKind.RasterFlate;
                return true;
            case "rasterrle":
                to = ImageKind.RasterRLE;
                return true;
        }

        // Raster is checked after the switch because its name is decoded at run time and cannot
        // serve as a constant case label.
        if (lowered == StringDecoder.DecodeString(312699399))
        {
            to = ImageKind.Raster;
            return true;
        }

        // Unknown names throw ArgumentException instead of returning false.
        throw new System.ArgumentException("PostScriptEscapeEngine:");
    }
}
