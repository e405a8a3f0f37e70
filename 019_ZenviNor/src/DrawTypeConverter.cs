/*
 * Converts each DrawTypeKind value to a fixed resource string and converts such strings back into
 * the enum. Encode and TryParse use the same fifteen resource keys, one per kind, so an encoded
 * value that is already lowercase parses back to the kind it came from. Both directions raise
 * ArgumentException for anything outside that set.
 */
using System;

internal sealed class DrawTypeConverter : EnumConverterBase<DrawTypeKind>
{
    public override string Encode(DrawTypeKind kind)
    {
        // Each case returns a distinct resource string; a value not listed here, such as an
        // integer cast to the enum, falls through to the exception below.
        switch (kind)
        {
            case DrawTypeKind.bmp:
                return ResourceStrings2.GetString(-923517612);
            case DrawTypeKind.gif:
                return ResourceStrings2.GetString(-923330830);
            case DrawTypeKind.jpg:
                return ResourceStrings2.GetString(-923367603);
            case DrawTypeKind.png:
                return ResourceStrings2.GetString(-923517607);
            case DrawTypeKind.tga:
                return ResourceStrings2.GetString(-923517653);
            case DrawTypeKind.tif:
                return ResourceStrings2.GetString(-923517696);
            case DrawTypeKind.tiff:
                return ResourceStrings2.GetString(-923517666);
            case DrawTypeKind.pict:
                return ResourceStrings2.GetString(-923517204);
            case DrawTypeKind.psd:
                return ResourceStrings2.GetString(-923517190);
            case DrawTypeKind.hda:
                return ResourceStrings2.GetString(-923517240);
            case DrawTypeKind.hdr:
                return ResourceStrings2.GetString(-923517274);
            case DrawTypeKind.hdri:
                return ResourceStrings2.GetString(-923517257);
            case DrawTypeKind.mdl:
                return ResourceStrings2.GetString(-923517256);
            case DrawTypeKind.miff:
                return ResourceStrings2.GetString(-923517290);
            case DrawTypeKind.png360:
                return ResourceStrings2.GetString(-923326288);
        }
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }

    public override bool TryParse(string text, out DrawTypeKind kind)
    {
        // The input is lowercased with the current culture before comparison, so input that
        // differs only in case still matches a lowercase resource string; a null input throws
        // here.
        string value = text.ToLower();
        // The first equal string wins and equality is exact, not a prefix test, so tif and tiff,
        // png and png360, and hdr and hdri stay separate.
        if (value == ResourceStrings2.GetString(-923517612))
        {
            kind = DrawTypeKind.bmp;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923330830))
        {
            kind = DrawTypeKind.gif;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923367603))
        {
            kind = DrawTypeKind.jpg;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923517607))
        {
            kind = DrawTypeKind.png;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923517653))
        {
            kind = DrawTypeKind.tga;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923517696))
        {
            kind = DrawTypeKind.tif;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923517666))
        {
            kind = DrawTypeKind.tiff;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923517204))
        {
            kind = DrawTypeKind.pict;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923517190))
        {
            kind = DrawTypeKind.psd;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923517240))
        {
            kind = DrawTypeKind.hda;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923517274))
        {
            kind = DrawTypeKind.hdr;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923517257))
        {
            kind = DrawTypeKind.hdri;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923517256))
        {
            kind = DrawTypeKind.mdl;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923517290))
        {
            kind = DrawTypeKind.miff;
            return true;
        }
        // Example: an input matching the png360 string fails every earlier test, including the png
        // one, because the full strings differ, and the kind is set here.
        if (value == ResourceStrings2.GetString(-923326288))
        {
            kind = DrawTypeKind.png360;
            return true;
        }
        // No matching string leads here, so callers see a failed parse as an ArgumentException;
        // the method never returns false.
        throw new ArgumentException(ResourceStrings2.GetString(-923431729));
    }
}
