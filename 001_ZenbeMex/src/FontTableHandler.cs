/*
 * Collects font table entries into one FontInfo that is reused between calls. ReadFontAttribute
 * fills index, charset, family, pitch and slot, and ReadFontText fills name, alternative name,
 * Panose bytes or embedded font data, depending on the kind of the current control word.
 * CommitFont stores the entry in the shared table through cbxi.cysk().cnsk. It runs from
 * StartFontEntry, FinishFontEntry, the first keyword branch and EndFontTable; FlushFont also
 * resets afterwards. Charset attributes switch the parser code page through cbxi.cysh, and closing
 * the table sets it back to -1.
 */
using ZenbeMex.Fonts;
using ZenbeMex.Lists;

/// <summary>
/// Reads font table entries.
/// </summary>
internal sealed class FontTableHandler : ControlWordHandler
{
    private FontInfo font = new FontInfo();
    /// <summary>
    /// Code page that ReadFontName takes from the font name's extension; ApplyDefaultCharset uses
    /// it unless it is -1.
    /// </summary>
    private int nameCodePage;
    /// <summary>
    /// Starts at -1, but the constructor's ResetFont sets it to 0; CommitFont stores an entry only
    /// while it is above -1.
    /// </summary>
    private int fontIndex = -1;
    private FontSlot2 fontSlot;
    /// <summary>
    /// Last code page derived from a charset attribute; EndFontTable passes it back to cysh when
    /// the closing word is not of kind cysk.
    /// </summary>
    private int codePage;

    internal FontTableHandler(ParserContext context) : base(context)
    {
        ResetFont();
    }

    internal override void EndFontTable()
    {
        // For kind cysk the pending font is stored and the table finished with cyte. Unless egqm
        // is -1, the name at that index goes to cyta. The code page is then reset to -1.
        if (cbxk().coze() != NodeKind4.cysk)
        {
            cbxi.cysh(codePage);
        }
        else
        {
            CommitFont();

            cbxi.cyte();
            if (cbxi.cyss().egqm != -1)
            {
                string name = cbxi.cysd(cbxi.cyss().egqm);
                cbxi.cyta(name);
            }

            cbxi.cysh(-1);
        }
    }

    internal override void StartFontEntry()
    {
        FlushFont();
    }

    internal override void FinishFontEntry()
    {
        CommitFont();
    }

    internal override void ReadFontAttribute(ByteBuffer3 token)
    {
        string name = token.dzop();
        // This first keyword begins a new entry: a named pending font is stored and reset before
        // the index is read, so the index belongs to the new entry.
        if (name == StringTable2.Lookup(-2076722781))
        {
            FlushFont();
            fontIndex = token.dzoz();
        }
        else if (name == StringTable2.Lookup(-2076614345))
        {
            // The code page derived from the charset and cyss().egrc() is applied through cysh at
            // once and kept in codePage.
            font.Charset = token.dzoz();
            codePage = CharsetHelper.cnec(font.Charset, cbxi.cyss().egrc());
            cbxi.cysh(codePage);
        }
        else if (name == StringTable2.Lookup(-2076614361))
        {
            font.Family = FontFamily.Auto;
        }
        else if (name == StringTable2.Lookup(-2076614321))
        {
            font.Family = FontFamily.Roman;
        }
        else if (name == StringTable2.Lookup(-2076614279))
        {
            font.Family = FontFamily.Swiss;
        }
        else if (name == StringTable2.Lookup(-2076614299))
        {
            font.Family = FontFamily.Modern;
        }
        else if (name == StringTable2.Lookup(-2076614250))
        {
            font.Family = FontFamily.Script;
        }
        else if (name == StringTable2.Lookup(-2076614293))
        {
            font.Family = FontFamily.Decorative;
        }
        else if (name == StringTable2.Lookup(-2076614317))
        {
            font.Pitch = (FontPitch)token.dzoz();
        }
        else
        {
            // Any other word is tried as an alias code, where int.MinValue means no match;
            // unmatched words go to agac.
            int aliasCode = drn.GetAliasCode(name);
            if (aliasCode != int.MinValue)
            {
                fontSlot = (FontSlot2)aliasCode;
            }
            else
            {
                agac(token);
            }
        }
    }

    /// <summary>
    /// Commits the current font and starts a new one when the current font has a name.
    /// </summary>
    private void FlushFont()
    {
        // Unnamed fonts are neither stored nor reset, so the attributes collected so far carry
        // over.
        if (StringHelper.IsValid(font.Name))
        {
            CommitFont();
            ResetFont();
        }
    }

    internal override void ReadFontText(ByteBuffer3 token)
    {
        switch (cbxk().coze())
        {
            case NodeKind4.cysk:
                // Name text is read only for kind cysk, and only when brpw reports false for the
                // text.
                if (font != null && !StringHelper.brpw(token.dzoy()))
                {
                    ReadFontName(token);
                }
                break;
            case NodeKind4.cyst:
                font.AltName = token.dzoy();
                break;
            case NodeKind4.cysu:
                // Only a ten-byte Panose value is kept; other lengths leave the earlier value in
                // place.
                byte[] panose = token.dzoq();
                if (panose.Length == 10)
                {
                    font.Panose = panose;
                }
                break;
            case NodeKind4.cysv:
                ReadEmbeddedFonts(token);
                break;
        }
    }

    internal override ControlWordHandler HandleFontSubtoken(ControlWord word)
    {
        // The alternative name and Panose kinds reset the code page to cyss().egrc() and keep this
        // handler. The embedded font kind turns on EmbedTrueTypeFonts, and any other kind returns
        // null.
        switch (word.coze())
        {
            case NodeKind4.cyst:
            case NodeKind4.cysu:
                cbxi.cysh(cbxi.cyss().egrc());
                return this;
            case NodeKind4.cysv:
                cbxl().fcyf().EmbedTrueTypeFonts = true;
                return this;
            default:
                return null;
        }
    }

    /// <summary>
    /// Starts a new font entry.
    /// </summary>
    private void ResetFont()
    {
        // Charset -1 marks that no charset has been read yet, and the slot returns to its default
        // value.
        font = new FontInfo();
        fontIndex = 0;
        font.Charset = -1;
        fontSlot = default(FontSlot2);
    }

    /// <summary>
    /// Stores the current font in the shared font table.
    /// </summary>
    private void CommitFont()
    {
        if (fontIndex > -1 && StringHelper.IsValid(font.Name))
        {
            // When fftm() is false, ApplyDefaultCharset fills in the charset before the font is
            // stored.
            if (!font.fftm())
            {
                ApplyDefaultCharset();
            }
            cbxi.cysk().cnsk(fontIndex, font, fontSlot);
        }
    }

    private void ApplyDefaultCharset()
    {
        // Example: a nameCodePage of 1252 gives charset 1252, and a nameCodePage of -1 gives 1.
        font.Charset = nameCodePage != -1 ? nameCodePage : 1;
    }

    private void ReadFontName(ByteBuffer3 token)
    {
        // When dzou() is true the name is ignored. Otherwise the extension's code page is
        // remembered and the name without its extension is set.
        if (!token.dzou())
        {
            string text = token.dzot();
            nameCodePage = FontUtilities.GetCodePageFromExtension(text);
            font.fftd(FontUtilities.TrimExtension(text));
        }
    }

    /// <summary>
    /// Reads the embedded font data and adds it to the current font.
    /// </summary>
    private void ReadEmbeddedFonts(ByteBuffer3 token)
    {
        DocumentSettingsState settings = cbxi.cysg().fcyf();
        // Cleared first and set again if any embedded block reports being a subset.
        settings.SaveSubsetFonts = false;
        int length = token.dzox();
        int offset = 0;
        while (offset < length)
        {
            // The block size is the value read at the offset times two. For example, a value of 40
            // gives an 80-byte block, and the next block starts 80 bytes later.
            int size = token.dzol(offset) * 2;
            byte[] data = token.dzon(offset, size);
            // The style comes from the text czou returns for the block, with trailing NUL
            // characters trimmed and the rest lowercased.
            EmbeddedFontStyle style = EmbeddedFontStyleMap.GetStyle(mxc.czou(data).TrimEnd(new char[1]).ToLower(), cbxi);
            bool isSubset = mxc.czow(data);
            if (isSubset)
            {
                settings.SaveSubsetFonts = true;
            }

            font.fftd(data, EmbeddedFontFormat.EmbeddedOpenType, style, isSubset);
            offset += size;
        }
    }
}
