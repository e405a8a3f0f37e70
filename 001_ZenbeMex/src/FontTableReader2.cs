/// <summary>
/// Reads font table entries from the context's token stream and adds each one to the document's
/// font list. WalkTokens loops over the tokens of the enclosing element, sends font elements to
/// ReadFontElement and passes every other token to aauy. ReadFontElement keeps a few attributes,
/// raises a formatting-loss warning for those it recognizes but cannot keep, and reports unknown
/// ones. It then skips the element's child records, maps the name attribute to the font name, and
/// builds a FontInfo. All three methods share the reader returned by GetCurrentToken, so each one
/// continues from where the previous one stopped.
/// </summary>
internal static class FontTableReader2
{
    /// <summary>
    /// Loops while aaux accepts the enclosing element's name; notifier may be null, in which case
    /// progress is simply not reported.
    /// </summary>
    internal static void WalkTokens(DocumentContext3 context, LoadingNotifier notifier)
    {
        TokenReader4 reader = context.GetCurrentToken();
        while (reader.aaux(StringTable.cgza(1247755603)))
        {
            if (notifier != null)
            {
                // Progress is reported with the reader's aavv value before each token is handled.
                notifier.NotifyLoading(reader.aavv());
            }

            if (reader.aavj() == StringTable.cgza(1247208172))
            {
                ReadFontElement(context);
            }
            else
            {
                // Tokens other than font elements are handed to aauy instead of being parsed.
                reader.aauy();
            }
        }
    }

    /// <summary>
    /// Builds a FontInfo from the current element's attributes; an element without a name attribute
    /// is read and skipped but adds nothing.
    /// </summary>
    private static void ReadFontElement(DocumentContext3 context)
    {
        TokenReader4 reader = context.GetCurrentToken();
        string fontName = null;
        string name = null;
        string value;

        string family = null;
        string pitch = null;
        string panose = null;
        string charset = null;
        // Each pass reads the attribute value with aavm before its name with aavj, so value holds
        // the current attribute's value whichever branch runs.
        while (reader.aavb())
        {
            value = reader.aavm();
            string attributeName = reader.aavj();
            if (attributeName == StringTable.cgza(1247103138))
            {
                // The font name attribute keeps only its first comma-separated entry, as
                // ReadFontName returns it.
                fontName = ReadFontName(reader);
            }
            else if (attributeName == StringTable.cgza(1247144043))
            {
                name = value;
            }
            else if (attributeName == StringTable.cgza(1247742757))
            {
                family = value;
            }
            else if (attributeName == StringTable.cgza(1247742697))
            {
                pitch = value;
            }
            else if (attributeName == StringTable.cgza(1247742680))
            {
                panose = value;
            }
            else if (attributeName == StringTable.cgza(1247742665))
            {
                // Charset is recognized but still raises the formatting-loss warning; its value is
                // only compared against one string further down.
                context.czir(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable.cgza(1247742338));
                charset = value;
            }
            else if (attributeName == StringTable.cgza(1247739810)
                     || attributeName == StringTable.cgza(1247207591)
                     || attributeName == StringTable.cgza(1247742760)
                     || attributeName == StringTable.cgza(1247742723)
                     || attributeName == StringTable.cgza(1247186288)
                     || attributeName == StringTable.cgza(1247208125)
                     || attributeName == StringTable.cgza(1247207573)
                     || attributeName == StringTable.cgza(1247208108)
                     || attributeName == StringTable.cgza(1247207556)
                     || attributeName == StringTable.cgza(1247613012)
                     || attributeName == StringTable.cgza(1247739792)
                     || attributeName == StringTable.cgza(1247208156)
                     || attributeName == StringTable.cgza(1247742654)
                     || attributeName == StringTable.cgza(1247742613)
                     || attributeName == StringTable.cgza(1247742585)
                     || attributeName == StringTable.cgza(1247742573)
                     || attributeName == StringTable.cgza(1247208093)
                     || attributeName == StringTable.cgza(1247742545)
                     || attributeName == StringTable.cgza(1247208072)
                     || attributeName == StringTable.cgza(1247739781)
                     || attributeName == StringTable.cgza(1247103544)
                     || attributeName == StringTable.cgza(1247742540)
                     || attributeName == StringTable.cgza(1247742500)
                     || attributeName == StringTable.cgza(1247742467)
                     || attributeName == StringTable.cgza(1247254495)
                     || attributeName == StringTable.cgza(1247742442)
                     || attributeName == StringTable.cgza(1247742438)
                     || attributeName == StringTable.cgza(1247742627)
                     || attributeName == StringTable.cgza(1247742524)
                     || attributeName == StringTable.cgza(1247742418)
                     || attributeName == StringTable.cgza(1247742397)
                     || attributeName == StringTable.cgza(1247742367))
            {
                context.czir(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable.cgza(1247742338));
            }
            else
            {
                // Unknown attributes go to the other czir overload with the element name and the
                // attribute name.
                context.czir(StringTable.cgza(1247208172), reader.aavj());
            }
        }

        // Child records are skipped before the name check, so a nameless element still consumes
        // its children.
        SkipUnusedRecords(context);
        if (name == null)
        {
            return;
        }

        // The first mapping for a name wins; a later element with the same name keeps the earlier
        // font name, which may be null.
        if (!context.GetParameterMap().ContainsKey(name))
        {
            context.GetParameterMap().Add(name, fontName);
        }

        // When dwlf fails for fontName, the name attribute is used instead, but the map entry
        // added above keeps the value that was read.
        if (!StringHelper.dwlf(fontName))
        {
            fontName = name;
        }

        ZenbeMex.Fonts.FontInfo fontInfo = new ZenbeMex.Fonts.FontInfo(fontName);

        if (StringHelper.dwlf(family))
        {
            fontInfo.Family = DocumentCodeTables.ParseFontFamily(family);
        }

        if (StringHelper.dwlf(pitch))
        {
            fontInfo.Pitch = DocumentCodeTables.ParseFontPitch(pitch);
        }

        // Only one charset value sets Charset to 2; any other value leaves the FontInfo's default.
        if (charset == StringTable.cgza(1247742324))
        {
            fontInfo.Charset = 2;
        }

        // Panose is a list of space-separated decimal bytes, for example "2 11 6 4 2 2 2 2 2 4"
        // gives ten bytes. Fewer than ten parts leave trailing zeros. Parts beyond the tenth, and
        // empty, non-numeric or over-255 parts, are ignored.
        if (StringHelper.dwlf(panose))
        {
            int index = 0;
            byte[] panoseBytes = new byte[10];
            foreach (string part in panose.Split(new char[] {' '}, System.StringSplitOptions.RemoveEmptyEntries))
            {
                byte parsed;
                // The index advances only after a successful parse, so a bad part leaves no gap;
                // for example "2 x 11" gives 2, 11, then eight zeros.
                if (index < panoseBytes.Length && byte.TryParse(part, out parsed))
                {
                    panoseBytes[index++] = parsed;
                }
            }

            fontInfo.Panose = panoseBytes;
        }

        // No duplicate check is made here, so two elements with the same name each add a FontInfo.
        context.GetDocument().FontInfos.fgas(fontInfo);
    }

    /// <summary>
    /// Removes every occurrence of a fixed string, splits on commas, and trims spaces from the
    /// first entry only, so later fallback names are dropped.
    /// </summary>
    private static string ReadFontName(TokenReader4 reader)
    {
        string[] names = reader.aavm().Replace(StringTable.cgza(1247082951), string.Empty).Split(new char[] {','});
        if (names.Length != 0)
        {
            return names[0].Trim(new char[] {' '});
        }

        return null;
    }

    /// <summary>
    /// Walks the font element's children; two specific record kinds raise a warning with the flag
    /// set to true, and every other child is passed to aauy.
    /// </summary>
    private static void SkipUnusedRecords(DocumentContext3 context)
    {
        TokenReader4 reader = context.GetCurrentToken();
        while (reader.aaux(StringTable.cgza(1247208172)))
        {
            if (reader.aavj() == StringTable.cgza(1247742309) || reader.aavj() == StringTable.cgza(1247208058))
            {
                context.czir(ZenbeMex.WarningType.MajorFormattingLoss, true, StringTable.cgza(1247742338));
            }
            else
            {
                context.GetCurrentToken().aauy();
            }
        }
    }
}
