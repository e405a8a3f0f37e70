/*
 * Maps each of six PdfPageLayout values to a fixed name from StringTable. Any other value, such as
 * an undefined number cast to the enum, throws NotImplementedException whose message ends with the
 * value's ToString text.
 */
using System;
using ZenbeMex.Saving;

#pragma warning disable 1591

internal sealed class PdfLayoutFormatter
{
    public static string ToLayoutName(PdfPageLayout layout)
    {
        switch (layout)
        {
            case PdfPageLayout.SinglePage:
                return StringTable.cgza(1247366746);
            case PdfPageLayout.OneColumn:
                return StringTable.cgza(1247366729);
            case PdfPageLayout.TwoColumnLeft:
                return StringTable.cgza(1247366713);
            case PdfPageLayout.TwoColumnRight:
                return StringTable.cgza(1247366701);
            case PdfPageLayout.TwoPageLeft:
                return StringTable.cgza(1247366672);
            case PdfPageLayout.TwoPageRight:
                return StringTable.cgza(1247366662);
            default:
                throw new NotImplementedException(StringTable.cgza(1247366635) + layout.ToString());
        }
    }
}
