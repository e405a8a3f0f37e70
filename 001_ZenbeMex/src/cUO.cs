/*
 * Reads a font table from the context, child by child, into the context's FontInfoCollection. d
 * stops early when context.XK().L() is true or no start element is found. Otherwise it loops over
 * the children, turning each matching child into a FontInfo through ReadFont and passing every
 * other child to TUbiFb. ReadFont reads the font name from an attribute, fills further fields from
 * nested elements, and hands embedded-font children to ReadEmbeddedFont. ReadEmbeddedFont loads
 * the referenced bytes and attaches them to the font.
 */
using ZenbeMex.Fonts;

internal static class cUO
{
    internal static void d(oUC context)
    {
        if (context.XK().L())
        {
            return;
        }

        KUb element = context.oUCiFD(context.y().N());
        if (element == null)
        {
            return;
        }

        FontInfoCollection fonts = context.hUCiFd().FontInfos;

        // Unmatched children go to TUbiFb instead of being read.
        while (element.t(YFP.O(-746398871)))
        {
            if (element.s() == YFP.O(-745852918))
            {
                FontInfo font = ReadFont(context);
                fonts.N(font);
            }
            else
            {
                element.TUbiFb();
            }
        }

        // Reached only when neither early return fired, once all children have been processed.
        context.oUCiFC();
    }

    private static FontInfo ReadFont(oUC context)
    {
        KUb element = context.hUCiFv();
        // When the name attribute is missing, the font name is an empty string.
        FontInfo font = new FontInfo(element.O(YFP.O(-745893540), string.Empty));

        while (element.t(YFP.O(-745852918)))
        {
            string name = element.s();

            if (name == YFP.O(-746398883))
            {
                string altName = element.U();
                // AltName is assigned only when MN.t(altName) returns true; otherwise it keeps its
                // existing value.
                if (MN.t(altName))
                {
                    font.AltName = altName;
                }
            }
            else if (name == YFP.O(-746398909))
            {
                string panose = element.U();
                if (MN.t(panose))
                {
                    font.Panose = IUb.K(panose, 10);
                }
            }
            else if (name == YFP.O(-746340280))
            {
                string charset = element.U();
                if (MN.t(charset))
                {
                    // Removes every occurrence of YFP.O(-745846577) before parsing. When the text
                    // fails MN.t, the attribute fallback runs instead, and context.FK().n() is
                    // called only if that attribute passes.
                    font.Charset = IUb.e(charset.Replace(YFP.O(-745846577), string.Empty));
                }
                else
                {
                    charset = element.O(YFP.O(-746399567), string.Empty);
                    if (MN.t(charset))
                    {
                        font.Y(charset);
                        context.FK().n();
                    }
                }
            }
            else if (name == YFP.O(-746398927))
            {
                font.Family = nUb.P(element.U());
            }
            else if (name == YFP.O(-746398938))
            {
                // The stored flag is the negation of element.I().
                font.IsTrueType = !element.I();
            }
            else if (name == YFP.O(-746398974))
            {
                font.Pitch = JCb.K(element.U());
            }
            else if (name == YFP.O(-746399498))
            {
                // A 24-byte buffer holds six slots starting at offsets 0, 4, 8, 12, 16 and 20.
                // signature and element are the same object, so names come from element.s() and
                // values from signature.r(). For example, the fourth recognised name writes its
                // value at offset 12.
                font.x(new byte[24]);

                TUb signature = element;
                while (signature.I())
                {
                    string part = element.s();

                    if (part == YFP.O(-746399572))
                    {
                        IUb.I(signature.r(), font.l(), 0);
                    }
                    else if (part == YFP.O(-746399593))
                    {
                        IUb.I(signature.r(), font.l(), 4);
                    }
                    else if (part == YFP.O(-746399590))
                    {
                        IUb.I(signature.r(), font.l(), 8);
                    }
                    else if (part == YFP.O(-746399603))
                    {
                        IUb.I(signature.r(), font.l(), 12);
                    }
                    else if (part == YFP.O(-746399632))
                    {
                        IUb.I(signature.r(), font.l(), 16);
                    }
                    else if (part == YFP.O(-746399621))
                    {
                        IUb.I(signature.r(), font.l(), 20);
                    }
                }
            }
            else if (name == YFP.O(-746399496))
            {
                // The four embedded-style branches differ only in the EmbeddedFontStyle they pass.
                ReadEmbeddedFont(context, element, font, EmbeddedFontStyle.Regular);
            }
            else if (name == YFP.O(-746399509))
            {
                ReadEmbeddedFont(context, element, font, EmbeddedFontStyle.Bold);
            }
            else if (name == YFP.O(-746399525))
            {
                ReadEmbeddedFont(context, element, font, EmbeddedFontStyle.BoldItalic);
            }
            else if (name == YFP.O(-746398960))
            {
                ReadEmbeddedFont(context, element, font, EmbeddedFontStyle.Italic);
            }
            else
            {
                element.TUbiFb();
            }
        }

        return font;
    }

    private static void ReadEmbeddedFont(oUC context, KUb element, FontInfo font, EmbeddedFontStyle style)
    {
        // key defaults to null and subsetted to false when their attributes are absent.
        string source = element.V();
        string key = element.O(YFP.O(-746399634), null);

        bool subsetted = element.Y(YFP.O(-746399652), false);

        byte[] data = context.S(source);

        // KUC.v is applied only when a key attribute exists, and it runs before context.N3
        // replaces data.
        if (key != null)
        {
            KUC.v(data, key);
        }

        data = context.N3(data);

        // The format is always OpenType, whatever the style.
        font.j(data, EmbeddedFontFormat.OpenType, style, subsetted);
    }
}
