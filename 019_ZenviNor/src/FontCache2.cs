/*
 * Resolves text styles to concrete TextFont objects, falling back in several steps. A static table
 * of font faces keyed by family name is filled once from ResourceRegistry2. LoadFont tries a
 * file-resolved face unless the style's font comes from a registered font source directory, and
 * otherwise falls back to CreateFont by name. When construction by name fails, CreateFont picks a
 * face from the table (the requested name, then Arial, then any) and moves the style to one that
 * face supports.
 */
using System;
using System.Collections;
using System.IO;

internal static class FontCache2 {
    /// <summary>
    /// Keyed by family name; a later face with the same name replaces an earlier one.
    /// </summary>
    private static readonly Hashtable Monograms;

    static FontCache2() {
        Monograms = new Hashtable();
        foreach (FontFace item in new ResourceRegistry2().GetItemArray()) {
            Monograms[item.GetFamilyName()] = item;
        }
    }

    public static TextFont LoadFont(TextFont2 textStyle, TempFileManager fontData, UnitKind settings) {
        float size = textStyle.GetSize();
        if (!CheckExternalFonts(textStyle)) {
            try {
                // GetFontStyle inside this try can throw too; any exception here, or a null face,
                // falls through to CreateFont by name.
                FontFace findFont = fontData.ResolveFile(textStyle);
                if (findFont != null) {
                    return new TextFont(findFont, size, GetFontStyle(textStyle.GetStyle(), findFont), settings);
                }
            }
            catch (Exception) {
            }
        }
        return CreateFont(textStyle.GetFontName(), size, textStyle.GetStyle(), settings);
    }

    /// <summary>
    /// Exceptions from FindFont, GetFontStyle or the second TextFont construction are not caught
    /// here and reach the caller.
    /// </summary>
    public static TextFont CreateFont(String fontName,
        float size, FontStyle3 fontStyles, UnitKind settings) {
        try {
            return new TextFont(fontName, size, fontStyles, settings);
        }
        catch (Exception) {
            FontFace _Monogram = FindFont(fontName);
            FontStyle3 _FontStyle = GetFontStyle(fontStyles, _Monogram);
            return new TextFont(_Monogram.GetFamilyName(), size, _FontStyle, settings);
        }
    }

    private static FontFace FindFont(string fontName) {
        FontFace _Monogram = Lookup(fontName);
        if (_Monogram != null) {
            return _Monogram;
        }

        // If specified font not found, use alternative
        _Monogram = Lookup("Arial");
        if (_Monogram != null) {
            return _Monogram;
        }

        // If alternative not found then first font
        _Monogram = GetFirstFont();
        if (_Monogram != null) {
            return _Monogram;
        }

        // Otherwise exception
        throw new InvalidOperationException("There are no any monogram fonts in the system");
    }

    /// <summary>
    /// Example: Bold requested on a face that supports only Regular and Bold|Italic returns
    /// Bold|Italic, because the paired-style check runs before the Regular fallback.
    /// </summary>
    private static FontStyle3 GetFontStyle(FontStyle3 fontStyles, FontFace _Monogram) {
        if (_Monogram.SupportsStyle(fontStyles)) {
            return fontStyles;
        }

        // Select alternative from supported styles
        if (fontStyles == (FontStyle3.Bold | FontStyle3.Italic)) {
            if ((_Monogram.SupportsStyle(FontStyle3.Italic))) return FontStyle3.Italic;
            if ((_Monogram.SupportsStyle(FontStyle3.Bold))) return FontStyle3.Bold;
        }
        else if (fontStyles == FontStyle3.Bold || fontStyles == FontStyle3.Italic) {
            if ((_Monogram.SupportsStyle(FontStyle3.Bold | FontStyle3.Italic))) return FontStyle3.Bold | FontStyle3.Italic;
        }

        // First supported style
        if ((_Monogram.SupportsStyle(FontStyle3.Regular))) return FontStyle3.Regular;
        if ((_Monogram.SupportsStyle(FontStyle3.Bold))) return FontStyle3.Bold;
        if ((_Monogram.SupportsStyle(FontStyle3.Italic))) return FontStyle3.Italic;
        if ((_Monogram.SupportsStyle(FontStyle3.Bold | FontStyle3.Italic))) return FontStyle3.Bold | FontStyle3.Italic;

        throw new InvalidOperationException("No valid font styles");
    }

    private static FontFace Lookup(string fontName) {
        // Hashtable yields null for a missing key, which FindFont treats as not found.
        return (FontFace)Monograms[fontName];
    }

    private static FontFace GetFirstFont() {
        // Hashtable enumeration order is unspecified, so which face counts as first is not fixed.
        foreach (FontFace item in Monograms.Values) {
            return item;
        }
        return null;
    }

    /// <summary>
    /// True only for a file-backed font source whose directory matches a registered source path;
    /// such styles skip ResolveFile in LoadFont.
    /// </summary>
    private static bool CheckExternalFonts(TextFont2 textStyle) {
        if (textStyle.GetFont().GetSource() is FileStreamSource2 source) {
            string path = source.GetPath();
            string directory = BinaryUtil.IsNonEmpty(path) ? Path.GetDirectoryName(path) : null;
            if (BinaryUtil.IsNonEmpty(directory)) {
                foreach (string sourcePath in FontRegistry2.GetInstance().GetSourcePaths()) {
                    if (BinaryUtil.MatchesName(directory, sourcePath)) {
                        return true;
                    }
                }
            }
            return false;
        }
        return false;
    }
}
