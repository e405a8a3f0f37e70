/*
 * Writes the font table: first a block of four default font names taken from the style defaults
 * and resolved against the theme, then one element per font info, then an optional font embedding
 * warning. Each jpiFv opens an element that a later jpiFO must close, so opens and closes must
 * stay paired and in this order.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fonts;
using ZenbeMex.Math;
using ZenbeMex.Properties;
using ZenbeMex.Saving;
using ZenbeMex.Themes;

namespace ZenbeMex.WordML
{
    /// <summary>
    /// Contains methods to write font info to WordML format.
    /// </summary>
    internal static class WordMLFontWriter
    {
        /// <summary>
        /// Writes the default theme fonts and the fonts stored in the document's font info collection to the writer.
        /// </summary>
        internal static void WriteFonts(ZenbeMex.Document document, gCa writer)
        {
            writer.jpiFv(YFP.O(-746524524));
            writer.jpiFv(YFP.O(-746191847));
            qCF styleDefaults = document.Styles.a();
            ZenbeMex.Themes.Theme theme = document.vakp4t7mrajd5nwq2uqljxjc9uatfalciFU3();
            writer.jpiFY(YFP.O(-746584680), NX.b(styleDefaults.AK(), theme));
            writer.jpiFY(YFP.O(-746584808), NX.b(styleDefaults.rK(), theme));
            writer.jpiFY(YFP.O(-746584824), NX.b(styleDefaults.LK(), theme));
            writer.jpiFY(YFP.O(-746584784), NX.b(styleDefaults.iK(), theme));
            // Closes only the defaults element opened second; the outer element opened first stays
            // open for the per-font elements and is closed after the loop.
            writer.jpiFO();

            foreach (ZenbeMex.Fonts.FontInfo fontInfo in document.FontInfos)
            {
                writer.jpiFv(YFP.O(-746450812));
                writer.jpiFY(YFP.O(-746450383), fontInfo.Name);
                FCk.d(fontInfo, writer, ZenbeMex.SaveFormat.WordML);
                if (fontInfo.Panose != null)
                    writer.B(YFP.O(-746191370), MN.v3(fontInfo.Panose));
                writer.B(YFP.O(-746447333), bu.i(fontInfo.Charset));
                writer.B(YFP.O(-746446880), KCk.m(fontInfo.Family));
                if (!fontInfo.IsTrueType)
                    writer.jpiFB(YFP.O(-746446889)); // Turn 'off' True Type Font flag.
                writer.B(YFP.O(-746446909), JCb.I(fontInfo.Pitch));
                // l() is evaluated again for each read, and the six values are taken from offsets
                // 0, 4, 8, 12, 16 and 20, stepping by 4.
                if (fontInfo.l() != null)
                {
                    writer.jpiFv(YFP.O(-746446927));
                    writer.jpiFY(YFP.O(-746191385), IUb.O(fontInfo.l(), 0));
                    writer.jpiFY(YFP.O(-746191403), IUb.O(fontInfo.l(), 4));
                    writer.jpiFY(YFP.O(-746191397), IUb.O(fontInfo.l(), 8));
                    writer.jpiFY(YFP.O(-746191415), IUb.O(fontInfo.l(), 12));
                    writer.jpiFY(YFP.O(-746191425), IUb.O(fontInfo.l(), 16));
                    writer.jpiFY(YFP.O(-746191443), IUb.O(fontInfo.l(), 20));
                    writer.jpiFO();
                }

                writer.jpiFO();
            }

            writer.jpiFO();
            // The warning is raised only after the table is fully closed, and only when B on the
            // result of O3() is true; it goes to the document's WarningCallback rather than to the
            // writer.
            if (document.O3().B)
            {
                FCB.v(document.WarningCallback, ZenbeMex.WarningType.FontEmbedding, ZenbeMex.WarningSource.WordML, YFP.O(-746065600), new object[] { YFP.O(-746191469) });
            }
        }
    }
}
