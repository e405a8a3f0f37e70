/*
 * Reads a font table part into the document's font collection. ReadFontTable opens the part, walks
 * the children of its root, and hands each font element to DeserializeFontInfo while skipping the
 * others. DeserializeFontInfo builds a FontInfo from the element's attribute and child elements.
 * Its four embedded-font children go to ProcessEmbeddedFontData, which fetches part bytes by key,
 * optionally applies HeaderScrambler, decompresses the bytes and attaches them to the FontInfo.
 */
using System;
using ZenbeMex.Fonts;
using FontInfo = ZenbeMex.Fonts.FontInfo;
using FontInfoCollection = ZenbeMex.Fonts.FontInfoCollection;
using EmbeddedFontFormat = ZenbeMex.Fonts.EmbeddedFontFormat;
using EmbeddedFontStyle = ZenbeMex.Fonts.EmbeddedFontStyle;

/// <summary>
/// Helper class to read the font table.
/// </summary>
internal static class FontTableReader
{
    /// <summary>
    /// Reads the font table part and adds its fonts to the document's font collection.
    /// </summary>
    internal static void ReadFontTable(DocumentLoader5 context)
    {
        // Nothing is read when the load options disable fonts or when the part cannot be opened.
        // In both cases the font collection is left unchanged.
        if (context.GetLoadOptions().IsFontLoadingDisabled())
            return;

        TokenReader3 info = context.OpenPartContext(context.GetListContext().GetFontTablePartName());
        if (info == null)
            return;

        FontInfoCollection fontInfos = context.GetDocument().FontInfos;

        while (info.MoveToNextChildElement(StringTable.Get(1247652679)))
        {
            if (info.GetCurrentName() == StringTable.Get(1247037734))
            {
                // Deserialize it and add it to the FontInfoCollection.
                fontInfos.AddFont(DeserializeFontInfo(context));
            }
            else
            {
                info.SkipElement();
            }
        }

        // This is reached only after OpenPartContext returned a reader, so the pop pairs with that
        // open.
        context.PopContext();
    }

    /// <summary>
    /// Deserializes a font info element.
    /// </summary>
    private static FontInfo DeserializeFontInfo(DocumentLoader5 context)
    {
        // Reads from the context's current reader. The font name comes from an attribute of the
        // font element and falls back to an empty string.
        TokenReader3 info = context.CurrentContext();

        // Create the new FontInfo object.
        FontInfo fontInfo = new FontInfo(info.GetStr(StringTable.Get(1247144043), string.Empty));

        while (info.MoveToNextChildElement(StringTable.Get(1247037734)))
        {
            string name = info.GetCurrentName();
            if (name == StringTable.Get(1247652659))
            {
                string altName = info.GetValue();
                // An empty alternate name leaves the existing value untouched instead of clearing
                // it.
                if (!string.IsNullOrEmpty(altName))
                    fontInfo.AltName = altName;
            }
            else if (name == StringTable.Get(1247652653))
            {
                // Panose is parsed from hex into 10 bytes. Empty text leaves it untouched.
                string panose = info.GetValue();
                if (!string.IsNullOrEmpty(panose))
                    fontInfo.Panose = ContentFormatter.ParseHexBytes(panose, 10);
            }
            else if (name == StringTable.Get(1247592992))
            {
                string charsetVal = info.GetValue();
                if (!string.IsNullOrEmpty(charsetVal))
                {
                    // "0x" is stripped before ParseInt, so "0x80" is parsed from "80". Replace
                    // removes every "0x" occurrence, not just a leading one.
                    fontInfo.Charset = ContentFormatter.ParseInt(charsetVal.Replace("0x", string.Empty));
                }
                else
                {
                    // This other attribute is read only when the element has no value. When it is
                    // non-empty, it is stored through SetSavedFile and then ResolveCharsetRefs is
                    // called on the font resolver.
                    charsetVal = info.GetStr(StringTable.Get(1247652511), string.Empty);
                    if (!string.IsNullOrEmpty(charsetVal))
                    {
                        fontInfo.SetSavedFile(charsetVal);
                        context.GetFontResolver().ResolveCharsetRefs();
                    }
                }
            }
            else if (name == StringTable.Get(1247652639))
            {
                fontInfo.Family = EnumTextMaps.ParseFontFamily(info.GetValue());
            }
            else if (name == StringTable.Get(1247652618))
            {
                // IsTrueType is set to the inverse of the element's boolean value.
                fontInfo.IsTrueType = !info.GetBool();
            }
            else if (name == StringTable.Get(1247652590))
            {
                fontInfo.Pitch = WordEnumConverter.ParseFontPitch(info.GetValue());
            }
            else if (name == StringTable.Get(1247652570))
            {
                // The signature starts as 24 zero bytes. Each of six recognised attributes is
                // hex-parsed into a 4-byte slot at offset 0, 4, 8, 12, 16 or 20. Unrecognised
                // attributes are ignored, and absent ones write nothing.
                fontInfo.UpdateFontSignature(new byte[24]);
                while (info.MoveToNextAttribute())
                {
                    string sigName = info.GetCurrentName();
                    if (sigName == StringTable.Get(1247652492))
                        ContentFormatter.ParseHexBytes(info.GetAttributeValue(), fontInfo.GetFontSignature(), 0);
                    else if (sigName == StringTable.Get(1247652473))
                        ContentFormatter.ParseHexBytes(info.GetAttributeValue(), fontInfo.GetFontSignature(), 4);
                    else if (sigName == StringTable.Get(1247652470))
                        ContentFormatter.ParseHexBytes(info.GetAttributeValue(), fontInfo.GetFontSignature(), 8);
                    else if (sigName == StringTable.Get(1247652451))
                        ContentFormatter.ParseHexBytes(info.GetAttributeValue(), fontInfo.GetFontSignature(), 12);
                    else if (sigName == StringTable.Get(1247652440))
                        ContentFormatter.ParseHexBytes(info.GetAttributeValue(), fontInfo.GetFontSignature(), 16);
                    else if (sigName == StringTable.Get(1247652437))
                        ContentFormatter.ParseHexBytes(info.GetAttributeValue(), fontInfo.GetFontSignature(), 20);
                }
            }
            else if (name == StringTable.Get(1247652560))
            {
                // The four embedded-font children differ only in the style passed on: Regular,
                // Bold, Italic and BoldItalic.
                ProcessEmbeddedFontData(context, info, fontInfo, EmbeddedFontStyle.Regular);
            }
            else if (name == StringTable.Get(1247652549))
            {
                ProcessEmbeddedFontData(context, info, fontInfo, EmbeddedFontStyle.Bold);
            }
            else if (name == StringTable.Get(1247652600))
            {
                ProcessEmbeddedFontData(context, info, fontInfo, EmbeddedFontStyle.Italic);
            }
            else if (name == StringTable.Get(1247652533))
            {
                ProcessEmbeddedFontData(context, info, fontInfo, EmbeddedFontStyle.BoldItalic);
            }
            else
            {
                // Any other child element is skipped whole.
                info.SkipElement();
            }
        }

        return fontInfo;
    }

    /// <summary>
    /// Processes a Font Info Font Data (eg. Regular, Bold) element and adds the embedded font data to the FontInfo object.
    /// </summary>
    private static void ProcessEmbeddedFontData(DocumentLoader5 context, TokenReader3 info, FontInfo fontInfo, EmbeddedFontStyle fontStyle)
    {
        // The element text is the key that GetPartBytes uses to fetch the font bytes.
        string strKey = info.GetElementText();
        string strIV = info.GetStr(StringTable.Get(1247652418), null);
        // The subsetted flag defaults to false when its attribute is absent. The value read into
        // strIV defaults to null.
        bool fSubsetted = info.GetBool(StringTable.Get(1247652412), false);

        byte[] data = context.GetPartBytes(strKey);

        // Order matters: ApplyKey runs on the stored bytes, and only its result is decompressed.
        if (strIV != null)
            HeaderScrambler.ApplyKey(data, strIV);

        data = context.Decompress(data);
        // The data is always registered as OpenType, whatever its content.
        fontInfo.AddEmbeddedFont(data, EmbeddedFontFormat.OpenType, fontStyle, fSubsetted);
    }
}
