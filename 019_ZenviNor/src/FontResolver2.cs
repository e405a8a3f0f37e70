/// <summary>
/// Picks a glyph font for a device record in three stages. It first tries two named default fonts
/// chosen by the record's match mode and face kind, then scans the ChunkCollector entries, then
/// scans the CachedFontResolver entries. The mode and face kind are both decoded from the record's
/// extra value through PackedKey. The record is also turned into a font style that every load
/// receives. Each scan returns the first entry that both its face kind and its mode accept.
/// </summary>
internal static class FontResolver2 {
	public static GlyphFont ResolveFont(StyleResolver2 fontType, DeviceRecord boundingBox)
        {
            // A named default font wins over any scan when one applies and loads.
            var font = FindDefaultFont(boundingBox);
            if (font != null)
            {
                return font;
            }

            // FindFont ends with its loader's fallback font, so the cached-resolver scan runs only
            // if the ChunkCollector fallback is also null.
            return FindFont((ResourceLoader)ChunkCollector.GetInstance(), boundingBox) ?? FindFont((ResourceLoader)CachedFontResolver.GetInstance(), boundingBox);
        }

    /// <summary>
    /// Returns null in these cases: fontOnly mode; bondOnly with face ltf; face trutype, rasterFont
    /// or vectorFont; or a failed load of the chosen named font.
    /// </summary>
    private static GlyphFont FindDefaultFont(DeviceRecord boundingBox){
        GlyphFont font = null;

        var box = FontFactory
            .ToFontStyle(boundingBox);
        var fontMap = CachedFontResolver
            .GetInstance();

        var winFontWeight = new PackedKey(boundingBox.extra);
        var fontType = winFontWeight.GetMode();
        var fontFace = winFontWeight.GetKind();

        // First default: fontAndBond with face none or ltf, or bondOnly with face none.
        if ((fontType == FontMatchMode.fontAndBond && (fontFace == FontFaceKind.none || fontFace == FontFaceKind.ltf))
            || (fontType == FontMatchMode.bondOnly && fontFace == FontFaceKind.none))
        {
            font = fontMap.CreateFromName(ResourceStrings2.GetString(-923316577), box);

            if (font != null)
            {
                return font;
            }
        }

        // Second default covers shp faces in either bond mode. These cases never overlap the
        // first, so a failed first load goes straight to null.
        if ((fontType == FontMatchMode.fontAndBond || fontType == FontMatchMode.bondOnly) && fontFace == FontFaceKind.shp)
        {
            font = fontMap.CreateFromName(ResourceStrings2.GetString(-923522113), box);

            if (font != null)
            {
                return font;
            }
        }

        return null;
    }

    /// <summary>
    /// Scans the loader's entries in order and returns the first font that loads. The loader's
    /// fallback font is returned when none load.
    /// </summary>
    private static GlyphFont FindFont(ResourceLoader fontMap, DeviceRecord boundingBox){
        GlyphFont font = null;
        var box = FontFactory
            .ToFontStyle(boundingBox);

        var pitch = new PackedKey(boundingBox.extra);
        var fontType = pitch.GetMode();

        foreach (var variableAttr in fontMap.GetEntries())
        {
            // Each entry's data must hold at least four bytes, since indexes 1 and 3 are always
            // read.
            var attr = variableAttr.GetData();

            var isTrueType = attr[3] == 9;

            var isTypeTTF = attr[1] == 11
                            || attr[1] == 12
                            || attr[1] == 13;

            // Any type code other than 1 that is not 11 to 13 counts as SHP. Example: code 2 with
            // attr[3] = 9 is both SHP and TrueType, so a shp face in fontOnly mode loads it.
            var isTypeSHP = !isTypeTTF && !(attr[1] == 1);

            // The face kind filters entries first, and then the mode decides. bondOnly accepts any
            // remaining entry, fontOnly only TrueType ones, and fontAndBond only non-TrueType
            // ones.
            switch (pitch.GetKind())
            {
                // Face none applies the mode rule to every entry, with no type filter.
                case FontFaceKind.none:
                    switch (fontType)
                    {
                        case FontMatchMode.bondOnly:
                            font = fontMap.CreateFromStream(variableAttr
                                .GetName(), box);
                            break;

                        case FontMatchMode.fontOnly:
                            if (isTrueType)
                            {
                                font = fontMap.CreateFromStream(variableAttr
                                    .GetName(), box);
                            }

                            break;

                        case FontMatchMode.fontAndBond:
                            if (!isTrueType)
                            {
                                font = fontMap.CreateFromStream(variableAttr
                                    .GetName(), box);
                            }

                            break;
                    }

                    break;

                // Face shp skips entries not classed as SHP before the mode rule.
                case FontFaceKind.shp:
                    if (!isTypeSHP)
                    {
                        continue;
                    }

                    switch (fontType)
                    {
                        case FontMatchMode.bondOnly:
                            font = fontMap.CreateFromStream(variableAttr
                                .GetName(), box);
                            break;

                        case FontMatchMode.fontOnly:
                            if (isTrueType)
                            {
                                font = fontMap.CreateFromStream(variableAttr
                                    .GetName(),
                                    box);
                            }

                            break;

                        case FontMatchMode.fontAndBond:
                            if (!isTrueType)
                            {
                                font = fontMap.CreateFromStream(variableAttr
                                    .GetName(),
                                    box);
                            }

                            break;
                    }

                    break;

                // Face ltf keeps only entries whose type code is 11, 12 or 13.
                case FontFaceKind.ltf:
                    if (!isTypeTTF)
                    {
                        continue;
                    }

                    switch (fontType)
                    {
                        case FontMatchMode.bondOnly:
                            font = fontMap.CreateFromStream(variableAttr
                                .GetName(), box);
                            break;

                        case FontMatchMode.fontOnly:
                            if (isTrueType)
                            {
                                font = fontMap.CreateFromStream(variableAttr
                                    .GetName(),
                                    box);
                            }

                            break;

                        case FontMatchMode.fontAndBond:
                            if (!isTrueType)
                            {
                                font = fontMap.CreateFromStream(variableAttr
                                    .GetName(),
                                    box);
                            }

                            break;
                    }

                    break;

                // Face trutype ignores the mode and loads any TrueType entry.
                case FontFaceKind.trutype:
                    if (!isTrueType)
                    {
                        continue;
                    }

                    font = fontMap.CreateFromStream(variableAttr
                        .GetName(),
                        box);
                    break;

                // Face rasterFont keeps only entries whose first data byte is 3.
                case FontFaceKind.rasterFont:
                    if (attr[0] != 3)
                    {
                        continue;
                    }

                    switch (fontType)
                    {
                        case FontMatchMode.bondOnly:
                            font = fontMap.CreateFromStream(variableAttr
                                .GetName(), box);
                            break;

                        case FontMatchMode.fontOnly:
                            if (isTrueType)
                            {
                                font = fontMap.CreateFromStream(variableAttr
                                    .GetName(),
                                    box);
                            }

                            break;

                        case FontMatchMode.fontAndBond:
                            if (!isTrueType)
                            {
                                font = fontMap.CreateFromStream(variableAttr
                                    .GetName(),
                                    box);
                            }

                            break;
                    }

                    break;

                // Face vectorFont keeps only entries whose first data byte is 4.
                case FontFaceKind.vectorFont:
                    if (attr[0] != 4)
                    {
                        continue;
                    }

                    switch (fontType)
                    {
                        case FontMatchMode.bondOnly:
                            font = fontMap.CreateFromStream(variableAttr
                                .GetName(), box);
                            break;

                        case FontMatchMode.fontOnly:
                            if (isTrueType)
                            {
                                font = fontMap.CreateFromStream(variableAttr
                                    .GetName(),
                                    box);
                            }

                            break;

                        case FontMatchMode.fontAndBond:
                            if (!isTrueType)
                            {
                                font = fontMap.CreateFromStream(variableAttr
                                    .GetName(),
                                    box);
                            }

                            break;
                    }

                    break;

                // An unlisted face kind loads nothing, so the scan ends at the fallback.
                default:
                    break;
            }

            // A skipped entry, a failed load or an unlisted mode leaves font null, and the loop
            // moves on to the next entry.
            if (font != null)
            {
                return font;
            }
        }

        return fontMap.GetFallbackFont(box);
    }
}
