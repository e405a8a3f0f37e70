/*
 * Maps each of the six PdfPageMode values to its name string from StringTable2. Any other value
 * throws NotImplementedException with the mode appended to a looked-up message. The class holds no
 * state, so callers use the static method directly.
 */
using System;

internal sealed class PdfPageModeNames
{
    public PdfPageModeNames()
    {
    }

    public static string GetPdfPageModeName(ZenbeMex.Saving.PdfPageMode mode)
    {
        switch (mode)
        {
            case ZenbeMex.Saving.PdfPageMode.UseNone:
                return StringTable2.Lookup(-2076674497);
            case ZenbeMex.Saving.PdfPageMode.UseOutlines:
                return StringTable2.Lookup(-2076674519);
            case ZenbeMex.Saving.PdfPageMode.UseThumbs:
                return StringTable2.Lookup(-2076674465);
            case ZenbeMex.Saving.PdfPageMode.FullScreen:
                return StringTable2.Lookup(-2076674481);
            case ZenbeMex.Saving.PdfPageMode.UseOC:
                return StringTable2.Lookup(-2076674434);
            case ZenbeMex.Saving.PdfPageMode.UseAttachments:
                return StringTable2.Lookup(-2076674454);
            default:
                // Reached by undefined enum values cast to PdfPageMode.
                throw new NotImplementedException(StringTable2.Lookup(-2076674403) + mode);
        }
    }
}
