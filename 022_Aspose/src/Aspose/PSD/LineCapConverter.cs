/*
 * Converts between stroke line-cap names and LineCapType in both directions, using the same three
 * string-table entries, so parsing a formatted value gives back the original. Matching is exact
 * and case-sensitive. An unknown name or enum value throws PsdImageArgumentException.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.StrokeResources;

namespace Aspose.PSD
{
    using Aspose.PSD.CoreExceptions.ImageFormats;

    [InternalMarker]
    internal static class LineCapConverter
    {
        internal static LineCapType ParseLineCap(string a)
        {
            if (a == StringTable.DecodeString(2109654004))
            {
                return LineCapType.RoundCap;
            }

            if (a == StringTable.DecodeString(2109653778))
            {
                return LineCapType.SquareCap;
            }

            if (a == StringTable.DecodeString(2109653769))
            {
                return LineCapType.ButtCap;
            }

            throw new PsdImageArgumentException(StringTable.DecodeString(2109653798));
        }

        [InternalMarker]
        internal static string FormatLineCap(LineCapType a)
        {
            LineCapType lineCapType = a;
            switch (lineCapType)
            {
                case LineCapType.RoundCap:
                    return StringTable.DecodeString(2109654004);
                case LineCapType.SquareCap:
                    return StringTable.DecodeString(2109653778);
                case LineCapType.ButtCap:
                    return StringTable.DecodeString(2109653769);
                // Any value other than the three caps, such as an undefined cast integer, throws
                // the same exception as an unknown name.
                default:
                    throw new PsdImageArgumentException(StringTable.DecodeString(2109653798));
            }
        }
    }
}
