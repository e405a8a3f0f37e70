/// <summary>
/// Resolves a requested font name against an ordered list of font sources and embeds the first
/// usable font data into the document's font collection. For each source that accepts the name, its
/// candidates are tried in order. One kind is matched through the document's own font lookup.
/// Another is loaded through the resource loader relative to the base URI, with WOFF data converted
/// first. The first candidate that yields bytes is registered and its name recorded, and any later
/// call for a recorded name returns true without searching.
/// </summary>
internal sealed class EmbeddedFontLoader
{
    private readonly System.Collections.Generic.IList<FontSource2> fontSources;
    private readonly string baseUri;
    private readonly ResourceLoader3 resourceLoader;
    private readonly ZenbeMex.Document document;
    private readonly NameRegistry3 embeddedNames = new NameRegistry3();

    internal EmbeddedFontLoader(System.Collections.Generic.IList<FontSource2> d, string e, ResourceLoader3 x, ZenbeMex.Document y)
    {
        fontSources = d;
        baseUri = e;
        resourceLoader = x;
        document = y;
    }

    internal bool TryEmbedFont(string d)
    {
        if (embeddedNames.ehts(d))
        {
            return true;
        }
        foreach (var e in fontSources)
        {
            if (e.duno(d))
            {
                var x = e.duno();
                if (x != null)
                {
                    foreach (FieldInstruction y in x)
                    {
                        byte[] fontBytes = null;
                        if (y.bgbj())
                        {
                            FontMatch match = document.fclc().aflh(y.bgbl(), e.dunp());
                            if (match != null)
                            {
                                // When StringHelper.brpv holds for the requested name and the
                                // candidate's name, true is returned without embedding anything or
                                // recording the name.
                                if (StringHelper.brpv(d, y.bgbl()))
                                {
                                    return true;
                                }
                                fontBytes = match.addf().aklf();
                            }
                        }
                        else if (y.bgbm())
                        {
                            fontBytes = resourceLoader.GetFontBytes(baseUri, y.bgbl());
                            if (y.bgbk() == FieldKind.Woff && fontBytes != null)
                            {
                                fontBytes = xp.zvu(new System.IO.MemoryStream(fontBytes));
                            }
                        }
                        // A candidate with no bytes falls through to the next candidate and then
                        // the next source; if none yields bytes, false is returned.
                        if (fontBytes != null)
                        {
                            AddEmbeddedFont(d, y.bgbk() == FieldKind.EmbeddedOpenType, fontBytes, e);
                            embeddedNames.Add(d);
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    private void AddEmbeddedFont(string d, bool e, byte[] x, FontSource2 y)
    {
        ZenbeMex.Fonts.FontInfo f = new ZenbeMex.Fonts.FontInfo(d);
        var by = e ? ZenbeMex.Fonts.EmbeddedFontFormat.EmbeddedOpenType : ZenbeMex.Fonts.EmbeddedFontFormat.OpenType;
        f.fftd(x, by, y.dunq(), false);
        FontMatch x3 = f.fftf();
        // A match flagged by adcu only produces a font-embedding warning; the font is still added
        // to the document below.
        if (x3 != null && x3.adcu())
        {
            Warn(ZenbeMex.WarningType.FontEmbedding, string.Format(StringTable2.Lookup(-2076426304), d));
        }
        document.FontInfos.fftw(f);
    }

    private void Warn(ZenbeMex.WarningType d, string e)
    {
        // With no warning callback set, warnings are dropped.
        if (document.WarningCallback != null)
        {
            document.WarningCallback.Warning(new ZenbeMex.WarningInfo(d, ZenbeMex.WarningSource.Html, e));
        }
    }
}
