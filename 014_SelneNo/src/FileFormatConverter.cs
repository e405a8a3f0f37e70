/*
 * Converts between seven file format kinds and their text names. Encode and TryParse use the same
 * decoded string for each kind, so a name from Encode parses back to its kind as long as that
 * string is lower case, because TryParse lowercases its input first.
 */
using System;

sealed class FileFormatConverter : ValueConverter<FileFormatKind>
{
    public override string Encode (FileFormatKind kind)
    {
        FileFormatKind value = kind;

        switch (value)
        {
            case FileFormatKind.KindA:
                return StringDecoder.DecodeString(312694298);
            case FileFormatKind.KindB:
                return StringDecoder.DecodeString(312694368);
            case FileFormatKind.KindC:
                return StringDecoder.DecodeString(312694427);
            case FileFormatKind.KindD:
                return StringDecoder.DecodeString(312694391);
            case FileFormatKind.KindE:
                return StringDecoder.DecodeString(312699635);
            case FileFormatKind.KindF:
                return StringDecoder.DecodeString(312699547);
            case FileFormatKind.KindG:
                return StringDecoder.DecodeString(312699554);
            // A value outside the seven named kinds, such as an arbitrary integer cast to the
            // enum, throws ArgumentException.
            default:
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    public override bool TryParse (string text, out FileFormatKind result)
    {
        // ToLower uses the current culture, and null text throws NullReferenceException here.
        string lowered = text.ToLower();

        // Names are tried in the same order as Encode's cases, and the first match wins.
        if (lowered == StringDecoder.DecodeString(312694298))
        {
            result = FileFormatKind.KindA;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312694368))
        {
            result = FileFormatKind.KindB;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312694427))
        {
            result = FileFormatKind.KindC;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312694391))
        {
            result = FileFormatKind.KindD;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312699635))
        {
            result = FileFormatKind.KindE;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312699547))
        {
            result = FileFormatKind.KindF;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312699554))
        {
            result = FileFormatKind.KindG;
            return true;
        }

        // An unrecognized name raises ArgumentException instead of returning false.
        throw new ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
