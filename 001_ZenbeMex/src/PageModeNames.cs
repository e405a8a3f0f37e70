/*
 * Maps each of six PdfPageMode values to its own name string from the shared string table.
 */
using System;

internal sealed class PageModeNames
{
    public static string GetPageModeName(global::ZenbeMex.Saving.PdfPageMode mode)
    {
        switch (mode)
        {
            case global::ZenbeMex.Saving.PdfPageMode.UseNone:
                return StringTable.Get(1247366581);
            case global::ZenbeMex.Saving.PdfPageMode.UseOutlines:
                return StringTable.Get(1247366567);
            case global::ZenbeMex.Saving.PdfPageMode.UseThumbs:
                return StringTable.Get(1247366549);
            case global::ZenbeMex.Saving.PdfPageMode.FullScreen:
                return StringTable.Get(1247366533);
            case global::ZenbeMex.Saving.PdfPageMode.UseOC:
                return StringTable.Get(1247366516);
            case global::ZenbeMex.Saving.PdfPageMode.UseAttachments:
                return StringTable.Get(1247366496);
            default:
                // Any other value, such as an integer cast to the enum, throws
                // NotImplementedException with the value's name appended to the table message.
                throw new global::System.NotImplementedException(StringTable.Get(1247366475) + mode.ToString());
        }
    }
}
