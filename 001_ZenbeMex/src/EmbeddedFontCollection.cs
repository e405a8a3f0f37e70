using System;
using ZenbeMex.Fonts;
using System.Collections.Generic;


/// <summary>
/// Contains embedded fonts.
/// 
/// Manages fonts which use subsequently.
/// </summary>
/// <remarks>
/// This class allows only one font per combination of type {@link EmbeddedFontFormat} and style
/// {@link EmbeddedFontStyle}.
/// </remarks>
internal sealed class EmbeddedFontCollection
{
    /// <summary>
    /// Creates empty embedded fonts collection.
    /// </summary>
    internal EmbeddedFontCollection()
    {
        // Two formats by four styles, indexed by the enum integer values. Each slot holds at most
        // one font.
        fonts = new EmbeddedFontData[2][];

        for (int i = 0; i < 2; i += 1)
        {
            fonts[i] = new EmbeddedFontData[4];
        }
    }

    /// <summary>
    /// Clones embedded fonts collection.
    /// </summary>
    internal EmbeddedFontCollection Clone()
    {
        EmbeddedFontCollection doc = new EmbeddedFontCollection();
        for (int i = 0; i < fonts.Length; i += 1)
        {
            EmbeddedFontData[] source = fonts[i];

            EmbeddedFontData[] cloned = new EmbeddedFontData[source.Length];
            // Only the row arrays are new. The EmbeddedFontData entries are shared with the
            // source. The resolved cache is rebuilt on demand.
            source.CopyTo(cloned, 0);

            doc.fonts[i] = cloned;
        }

        doc.ResetCache();
        return doc;
    }


    /// <summary>
    /// Appends physical fonts from given collection to this collection.
    /// </summary>
    /// <param name="other">Fonts collection to append fonts from</param>
    /// <remarks>
    /// This method replaces only fonts which don't have physical fonts in this collection.
    /// </remarks>
    internal void MergeFrom(EmbeddedFontCollection other)
    {
        for (int fmt = 0; fmt < 2; ++fmt)
        {
            EmbeddedFontData[] from = other.fonts[fmt];

            for (int style = 0; style < 4; ++style)
            {
                EmbeddedFontData font = from[style];
                if (font != null)
                {
                    EmbeddedFontData to = fonts[fmt][style];
                    // Fills empty slots, or upgrades a subset font to a full one. A full font here
                    // is never replaced, and between two subsets the existing one stays.
                    if (to == null || (to.GetSubsetFlag() && !font.GetSubsetFlag()))
                    {
                        fonts[fmt][style] = font;
                    }
                }
            }
        }

        // Any change to fonts must invalidate the resolved cache.
        this.ResetCache();
    }

    /// <summary>
    /// Selects fonts by type.
    /// </summary>
    /// <param name="fmt">Type of fonts to return</param>
    /// <returns>Non null array of fonts of given type</returns>
    internal EmbeddedFontData[] GetFaces(EmbeddedFontFormat fmt)
    {
        // Returns the live row. Writes through it bypass ResetCache.
        return fonts[(int) fmt];
    }

    /// <summary>
    /// Returns font by type and style.
    /// </summary>
    /// <param name="fmt">Type of font to return</param>
    /// <param name="style">Style of font to return</param>
    /// <returns>Font of given type and style if any; <c>null</c> otherwise</returns>
    internal EmbeddedFontData GetFace(EmbeddedFontFormat fmt, EmbeddedFontStyle style)
    {
        return fonts[(int)fmt][(int) style];
    }

    /// <summary>
    /// Append given font to this collection.
    /// </summary>
    /// <param name="font">Font to append</param>
    /// <remarks>
    /// This function replaces font with the same format and style with given font.
    /// </remarks>
    internal void Store(EmbeddedFontData font)
    {
        fonts[(int)font.GetFormat()][(int)font.GetStyle()] = font;

        this.ResetCache();
    }

    /// <summary>
    /// Return physical font for given style.
    /// </summary>
    /// <param name="style">Style of font to return</param>
    /// <returns>
    /// Physical font of given style if any; any physical font if there is no physical
    /// font for given style; <c>null</c> if there is no physical font for any style.
    /// </returns>
    internal TextRunProperties GetResolved(EmbeddedFontStyle style)
    {
        EnsureResolved();
        // style must map to 0..3.
        return resolved[(int)style];
    }

    /// <summary>
    /// Returns any physical font in this collection.
    /// </summary>
    /// <returns>
    /// Physical font of any style if there is one; <c>null</c> if there is no physical
    /// fonts here.
    /// </returns>
    internal TextRunProperties GetAnyResolved()
    {
        EnsureResolved();

        // Returns the first non-null entry in index order.
        foreach (TextRunProperties font in resolved)
        {
            if (font != null)
            {
                return font;
            }
        }

        return null;
    }

    /// <summary>
    /// Drops cached fonts.
    /// </summary>
    private void ResetCache()
    {
        cached = false;

        for (int i = 0; i < 4; i += 1)
        {
            resolved[i] = null;
        }
    }

    /// <summary>
    /// Ensure that physical fonts are ready to query.
    /// </summary>
    private void EnsureResolved()
    {
        if (cached)
            return;

        // Set before loading, so fonts that fail to load stay null until the next ResetCache
        // rather than being retried.
        cached = true;

        TextRunProperties[] precloned = new TextRunProperties[4];

        precloned[0] = LoadFont(GetFontData(EmbeddedFontStyle.Regular));
        precloned[1] = LoadFont(GetFontData(EmbeddedFontStyle.Bold));
        precloned[2] = LoadFont(GetFontData(EmbeddedFontStyle.Italic));
        precloned[3] = LoadFont(GetFontData(EmbeddedFontStyle.BoldItalic));

        // Replace fonts which are same as more powerful ones.

        if (precloned[(int) EmbeddedFontStyle.Regular] != null)
        {
            resolved[(int) EmbeddedFontStyle.Regular] = precloned[(int) EmbeddedFontStyle.Regular];

            this.ReplaceWithMerged(precloned, EmbeddedFontStyle.Regular, new[]
                                                           {
                                                               EmbeddedFontStyle.Bold,
                                                               EmbeddedFontStyle.Italic,
                                                               EmbeddedFontStyle.BoldItalic
                                                           });
        }

        // Regular runs first so it can absorb every other style. A style already filled by an
        // earlier merge is skipped here.
        if (resolved[(int) EmbeddedFontStyle.Bold] == null
            && precloned[(int)EmbeddedFontStyle.Bold] != null)
        {
            resolved[(int) EmbeddedFontStyle.Bold] = precloned[(int) EmbeddedFontStyle.Bold];

            this.ReplaceWithMerged(precloned, EmbeddedFontStyle.Bold, new[] {EmbeddedFontStyle.BoldItalic});
        }

        if (resolved[(int)EmbeddedFontStyle.Italic] == null
            && precloned[(int)EmbeddedFontStyle.Italic] != null)
        {
            resolved[(int)EmbeddedFontStyle.Italic] = precloned[(int)EmbeddedFontStyle.Italic];

            this.ReplaceWithMerged(precloned, EmbeddedFontStyle.Italic, new[] { EmbeddedFontStyle.BoldItalic });
        }

        if (resolved[(int)EmbeddedFontStyle.BoldItalic] == null
               && precloned[(int)EmbeddedFontStyle.BoldItalic] != null)
        {
            // BoldItalic falls back to its own font only when no merge has claimed it.
            resolved[(int)EmbeddedFontStyle.BoldItalic] = precloned[(int)EmbeddedFontStyle.BoldItalic];
        }
    }

    /// <summary>
    /// Determines whether we can replace font with more powerfull one.
    /// </summary>
    /// <param name="precloned"> </param>
    /// <param name="style">Weaker style</param>
    /// <param name="powerfull">More powerful style</param>
    /// <returns></returns>
    private static bool CanReplace(TextRunProperties[] precloned,
                            EmbeddedFontStyle style, EmbeddedFontStyle powerfull)
    {
        TextRunProperties font = precloned[(int) style];
        TextRunProperties powerfullFont = precloned[(int) powerfull];

        if (font == null || powerfullFont == null)
        {
            return false;
        }

        // The visibility and owner check applies only when the weaker font is visible. Category
        // and style must match in every case.
        if (font.GetVisible())
        {
            if (!powerfullFont.GetVisible()
                || font.GetOwnerNode().brkh() != powerfullFont.GetOwnerNode().brkh())
            {
                return false;
            }
        }

        return
            StringHelper.dwlh(font.GetCategory(), powerfullFont.GetCategory()) &&
            font.GetStyle() == powerfullFont.GetStyle();
    }

    /// <summary>
    /// Determines whether we can replace font with more powerfull one and does replacement if possible.
    /// </summary>
    /// <param name="precloned"> </param>
    /// <param name="style">Weaker style</param>
    /// <param name="others">More powerful style</param>
    private void ReplaceWithMerged(TextRunProperties[] precloned,
        EmbeddedFontStyle style, EmbeddedFontStyle[] others)
    {
        List<EmbeddedFontStyle> group = new List<EmbeddedFontStyle>();
        group.Add(style);

        foreach (EmbeddedFontStyle res in others)
        {
            if (CanReplace(precloned, style, res))
                group.Add(res);
        }

        // A group of one means no equivalent style was found. The resolved slot keeps the unmerged
        // font.
        if (group.Count <= 1)
        {
            return;
        }

        List<TextRunProperties> groupFonts = new List<TextRunProperties>();
        foreach (EmbeddedFontStyle res in group)
        {
            groupFonts.Add(precloned[(int) res]);
        }

        TextRunProperties replacer = FontMerger.epgo(groupFonts);

        resolved[(int) style] = replacer;

        foreach (EmbeddedFontStyle res in group)
            resolved[(int) res] = replacer;
    }

    internal byte[] GetFontData(EmbeddedFontStyle style)
    {
        EmbeddedFontData font;

        // OpenType data is preferred. EmbeddedOpenType data is converted only as a fallback. An
        // entry with no data counts as absent.
        font = GetFace(EmbeddedFontFormat.OpenType, style);
        if (font != null && font.GetData() != null)
        {
            return font.GetData();
        }

        font = GetFace(EmbeddedFontFormat.EmbeddedOpenType, style);
        if (font == null || font.GetData() == null)
            return null;

        return FontConverter.fbfu(font.GetData());
    }

    private static TextRunProperties LoadFont(byte[] bytes)
    {
        if (bytes == null)
            return null;

        // Any exception while parsing yields null, so the style is treated as missing.
        try
        {
            ByteSource3 source = new ByteSource3(bytes, null, true);
            BaseElement reader = new BaseElement(source);
            return FontReader.avhr(reader);
        }
        catch
        {
            return null;
        }
    }

    private readonly EmbeddedFontData[][] fonts;
    private bool cached; // set to true when physicalFonts are cached
    private readonly TextRunProperties[] resolved = new TextRunProperties[4];
}
