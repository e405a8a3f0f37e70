/*
 * When VO.d accepts the font's AltName, writes it under a fixed key through rGa, cut before the
 * first occurrence of a fixed marker string.
 */
using System;

internal static class uYa
{
    internal static void a(ZenbeMex.Fonts.FontInfo fontInfo, rGa writer, ZenbeMex.SaveFormat saveFormat)
    {
        if (VO.d(fontInfo.AltName))
        {
            string altName = fontInfo.AltName;
            if (altName.Contains(iEb.i(-613153595)))
            {
                altName = altName.Substring(0, altName.IndexOf(iEb.i(-613153595), StringComparison.Ordinal));
            }

            writer.f(iEb.i(-612368636), altName);
        }
    }
}
