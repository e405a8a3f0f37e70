/*
 * Decides, from font formatting or from a paragraph's style chain, whether a paragraph passes a
 * check, and maps formatting values to uJa members. A static table pairs MIa values with uJa
 * members. Method c tests the font entry of a gJa and falls back to f's fixed list of style names,
 * and d looks the font's value up in the table. Method e first merges the paragraph's style chain
 * through the HIa source and then calls c.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZenbeMex
{
    internal sealed class pNa
    {
        private readonly HIa styleSource;

        /// <summary>
        /// The table is filled once in the static constructor. Dictionary.Add throws on a repeated
        /// key, so adding a duplicate MIa would make type initialization fail.
        /// </summary>
        private static readonly Dictionary<MIa, uJa> formattingMap;

        internal pNa(HIa styleSource)
        {
            this.styleSource = styleSource;
        }

        static pNa()
        {
            formattingMap = new Dictionary<MIa, uJa>();

            formattingMap.Add(MIa.ga, uJa.Schemes);
            formattingMap.Add(MIa.ia, uJa.Themes);
            formattingMap.Add(MIa.ha, uJa.ThemeRtl);
            formattingMap.Add(MIa.ja, uJa.ThemeMajor);
            formattingMap.Add(MIa.ka, uJa.ThemeMinor);
            formattingMap.Add(MIa.ma, uJa.ThemeMajorLatin);
            formattingMap.Add(MIa.la, uJa.ThemeMinorLatin);

            formattingMap.Add(MIa.ua, uJa.TexturesAll);
            formattingMap.Add(MIa.oa, uJa.Textures1);
            formattingMap.Add(MIa.ra, uJa.Textures2);
            formattingMap.Add(MIa.sa, uJa.Textures3);
            formattingMap.Add(MIa.na, uJa.Textures);
            formattingMap.Add(MIa.qa, uJa.Backgrounds);
            formattingMap.Add(MIa.ta, uJa.Overlay);
            formattingMap.Add(MIa.pa, uJa.Areas);

            formattingMap.Add(MIa.d, uJa.Users);
        }

        /// <summary>
        /// Returns f's style-name check when there is no font entry or when f().h reports MIa.d;
        /// otherwise returns true unless h reports MIa.ga or MIa.ha.
        /// </summary>
        internal bool c(yOa para, gJa formatting)
        {
            UIa fontFormatting = formatting[iEb.i(-612475774)];
            if (fontFormatting == null || fontFormatting.f().h(MIa.d))
                return f(para.xOa1RIj());

            return !fontFormatting.f().h(MIa.ga) && !fontFormatting.f().h(MIa.ha);
        }

        internal uJa d(gJa para)
        {
            UIa font = para[iEb.i(-612475774)];
            if (font == null)
                return default(uJa);

            // A missing font entry and a value absent from the table both give default(uJa).
            return formattingMap.ContainsKey(font.f().q()) ? formattingMap[font.f().q()] : default(uJa);
        }

        internal bool e(yOa para, ICollection<NLa> paraStyleNames)
        {
            Stack<xOa> styleEntries = new Stack<xOa>();

            // Pushes the paragraph and then each entry reached through xOa1RIa until null, so
            // popping applies the far end of the chain first and the paragraph itself last; for
            // para → A → B, the order is B, A, para.
            for (xOa paraEntry = para; paraEntry != null; paraEntry = paraEntry.xOa1RIa())
                styleEntries.Push(paraEntry);

            // The collection is built from the given paragraph style names before the chained
            // entries are applied over it.
            sLa styleCollection = this.styleSource.i(paraStyleNames);

            while (styleEntries.Count != 0)
                styleCollection.j(styleEntries.Pop());

            return c(para, styleCollection.n());
        }

        internal static bool f(string styleName)
        {
            // Uses plain ordinal string equality against a fixed list, so a name that differs only
            // in letter case does not match.
            return styleName == iEb.i(-612480336)
                || styleName == iEb.i(-612480338)
                || styleName == iEb.i(-612475090)
                || styleName == iEb.i(-612480591)
                || styleName == iEb.i(-612480615)
                || styleName == iEb.i(-612482127)
                || styleName == iEb.i(-612480314)
                || styleName == iEb.i(-612898689)
                || styleName == iEb.i(-612480471)
                || styleName == iEb.i(-612972112)
                || styleName == iEb.i(-612898654)
                || styleName == iEb.i(-612903187)
                || styleName == iEb.i(-612485540)
                || styleName == iEb.i(-613390301)
                || styleName == iEb.i(-612480478)
                || styleName == iEb.i(-612480356)
                || styleName == iEb.i(-612480300)
                || styleName == iEb.i(-612478892)
                || styleName == iEb.i(-612478883)
                || styleName == iEb.i(-613105364)
                || styleName == iEb.i(-612481924)
                || styleName == iEb.i(-612481929)
                || styleName == iEb.i(-612481938)
                || styleName == iEb.i(-612481959)
                || styleName == iEb.i(-612481968)
                || styleName == iEb.i(-612481973)
                || styleName == iEb.i(-613170733)
                || styleName == iEb.i(-613170738)
                || styleName == iEb.i(-612945435)
                || styleName == iEb.i(-612485536)
                || styleName == iEb.i(-612485557)
                || styleName == iEb.i(-612485704)
                || styleName == iEb.i(-612478906)
                || styleName == iEb.i(-612478897)
                || styleName == iEb.i(-612475108)
                || styleName == iEb.i(-612983770);
        }
    }
}
