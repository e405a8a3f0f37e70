/*
 * Writes a font table to the RTF writer taken from SCi. Write passes code page 1252 to the writer
 * and emits every font in the collection at its position index with the regular style. It then
 * writes one more entry for each style that g3 yields, using s(style) as the index and
 * u3()[(int)style] as the font. WriteFont builds each entry by calling the family, charset, pitch,
 * panose, embedded-data and name steps in a fixed order.
 */
using System.Text;
using ZenbeMex.Fonts;
namespace ZenbeMex
{
    /// <summary>
    /// Renders font info to RTF
    /// </summary>
    internal static class OCi
    {
        public static void Write(SCi writer)
        {
            ZCQ rtfWriter = writer.q();
            rtfWriter.e();
            rtfWriter.u(Encoding.GetEncoding(1252));
            rtfWriter.s(YFP.O(-746116246));
            FontInfoCollection fonts = writer.m3();
            for (int i = 0; i < fonts.Count; i++)
            {
                WriteFont(rtfWriter, i, fonts[i], BUe.Regular);
            }
            foreach (BUe style in writer.g3())
            {
                WriteFont(rtfWriter, writer.s(style), writer.u3()[(int)style], style);
            }
            rtfWriter.I();
            rtfWriter.g();
        }
        private static void WriteFont(ZCQ rtfWriter, int index, FontInfo font, BUe style)
        {
            rtfWriter.g();
            rtfWriter.T();
            rtfWriter.y(OCq.n(style));
            rtfWriter.f(YFP.O(-745934870), index);
            WriteKeyword(rtfWriter, font);
            // The charset value written is 2 when the font's Charset is 2 or Zh.U accepts the
            // name. Otherwise it is 0, unless the name has a character outside 0x20–0x7F or Tm.u
            // gives 932, in which case the font's own Charset is used. For example, Charset 238
            // with a plain ASCII name and a code page other than 932 writes 0, while the same
            // charset with a non-ASCII name writes 238.
            var defaultEncoding = 0;
            var supportedEncoding = Tm.u(font.Charset, 1252);
            if (supportedEncoding == 932 || !IsLatin1(font.Name))
            {
                defaultEncoding = font.Charset;
            }
            rtfWriter.f(YFP.O(-746109013), font.Charset == 2 || Zh.U(font.Name) ? 2 : defaultEncoding);
            WritePitch(rtfWriter, font);
            WritePanose(rtfWriter, font);
            WriteEmbeddedFontData(rtfWriter, font);
            var name = font.Name;
            var alternateName = font.AltName;
            // When the main name has non-ASCII characters but the alternate is plain ASCII, the
            // two swap: the alternate slot takes the main name, and the main name takes the
            // alternate if there is one.
            if (!IsLatin1(font.Name) && IsLatin1(font.AltName))
            {
                alternateName = font.Name;
                if (MN.t(font.AltName))
                {
                    name = font.AltName;
                }
            }
            if (MN.t(alternateName))
            {
                rtfWriter.q(YFP.O(-746148603), alternateName, YCi.Default);
            }
            rtfWriter.u(Encoding.GetEncoding(supportedEncoding));
            rtfWriter.D(name, YCi.Unicode);
            rtfWriter.Y();
            rtfWriter.K();
        }
        /// <summary>
        /// Returns true only when every character lies in 0x20–0x7F, so any control character or a
        /// letter such as 'é' fails; an empty name returns true.
        /// </summary>
        private static bool IsLatin1(string name)
        {
            for (var i = 0; i < name.Length; i++)
            {
                if (name[i] < ' ' || name[i] >= 128)
                {
                    return false;
                }
            }
            return true;
        }
        private static void WriteKeyword(ZCQ rtfWriter, FontInfo font)
        {
            // Auto and any Family value not listed share the last keyword, so each font gets
            // exactly one family keyword.
            switch (font.Family)
            {
                case FontFamily.Roman:
                    rtfWriter.y(YFP.O(-746109069));
                    break;
                case FontFamily.Swiss:
                    rtfWriter.y(YFP.O(-746109087));
                    break;
                case FontFamily.Modern:
                    rtfWriter.y(YFP.O(-746109115));
                    break;
                case FontFamily.Script:
                    rtfWriter.y(YFP.O(-746109132));
                    break;
                case FontFamily.Decorative:
                    rtfWriter.y(YFP.O(-746109097));
                    break;
                case FontFamily.Auto:
                default:
                    rtfWriter.y(YFP.O(-746109029));
                    break;
            }
        }
        private static void WritePitch(ZCQ rtfWriter, FontInfo font)
        {
            // Only Fixed and Variable emit a keyword; any other pitch writes nothing.
            switch (font.Pitch)
            {
                case FontPitch.Fixed:
                    rtfWriter.y(YFP.O(-746148597));
                    break;
                case FontPitch.Variable:
                    rtfWriter.y(YFP.O(-746147080));
                    break;
            }
        }
        private static void WritePanose(ZCQ rtfWriter, FontInfo font)
        {
            if (font.Panose != null)
            {
                rtfWriter.s(YFP.O(-746147091));
                rtfWriter.G(font.Panose);
                rtfWriter.I();
            }
        }
        private static void WriteEmbeddedFontData(ZCQ rtfWriter, FontInfo font)
        {
            // Embedded data is written only when font.L() is true; null entries, and entries whose
            // B(font.Name) returns null, are skipped.
            if (!font.L())
            {
                return;
            }
            rtfWriter.s(YFP.O(-746147107));
            rtfWriter.y(YFP.O(-746147122));
            foreach (FUY entry in font.r())
            {
                if (entry == null)
                {
                    continue;
                }
                FUY pdfFont = entry.B(font.Name);
                if (pdfFont == null)
                {
                    continue;
                }
                byte[] data = pdfFont.b();
                if (data != null)
                {
                    // The bytes go out in two calls split at the offset gh.g returns: with 100
                    // bytes and a split of 40, Z gets (0, 40) and then (40, 100).
                    int initSize = gh.g(data);
                    rtfWriter.Z(data, 0, initSize);
                    rtfWriter.Z(data, initSize, data.Length);
                }
            }
            rtfWriter.I();
        }
    }
}
