/*
 * Converts each of five compression methods to a resource string and back, throwing
 * ArgumentException for an unmatched value in either direction.
 */
using System;

internal sealed class EnumNameConverter2 : EnumConverterBase<CompressionMethod>
{
    public override string Encode(CompressionMethod source)
    {
        switch (source)
        {
            case CompressionMethod.crowEncoding:
                return ResourceStrings2.GetString(-923523321);
            case CompressionMethod.rle:
                return ResourceStrings2.GetString(-923523317);
            case CompressionMethod.lzw:
                return ResourceStrings2.GetString(-923523297);
            case CompressionMethod.lzwWithEof:
                return ResourceStrings2.GetString(-923518749);
            case CompressionMethod.lzwWithoutEof:
                return ResourceStrings2.GetString(-923518730);
            default:
                // Any value outside the five named cases, such as a cast integer, ends here.
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string psource, out CompressionMethod pdestination)
    {
        // Input is lowercased with the current culture before comparing, so matching ignores case
        // only if the resource strings are lowercase; a null argument throws
        // NullReferenceException.
        string lower = psource.ToLower();
        if (lower == ResourceStrings2.GetString(-923523321))
        {
            pdestination = CompressionMethod.crowEncoding;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923523317))
        {
            pdestination = CompressionMethod.rle;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923523297))
        {
            pdestination = CompressionMethod.lzw;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923518749))
        {
            pdestination = CompressionMethod.lzwWithEof;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923518730))
        {
            pdestination = CompressionMethod.lzwWithoutEof;
            return true;
        }
        // An unmatched string throws instead of returning false, so the method either returns true
        // or throws.
        throw new ArgumentException(ResourceStrings2.GetString(-923431729));
    }
}
