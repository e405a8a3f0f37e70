/*
 * Resolves a font name and style to FontMetrics2 through a fixed chain of lookups and wraps the
 * result in TextFont objects. Subclasses supply the three lookups, and ResolveTypeface tries them
 * in order. Every CreateFont overload goes through ResolveTypeface, so any font they return has
 * passed the same chain.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

// ReSharper disable once CheckNamespace
internal abstract class FontResolverBase
{
    #region Methods

    /// <summary>
    /// Tries the requested name first, then fallback only when it has text, then
    /// FindFallbackTypeface, then GetDefaultTypeface. The first non-null result wins, and it throws
    /// InvalidOperationException naming the name and style only if all four give null.
    /// </summary>
    public FontMetrics2 ResolveTypeface(string name, FontStyle style, string fallback)
    {
        FontMetrics2 font = TryFindTypeface(name, style);

        if (font == null && GeneralUtils.HasText(fallback))
        {
            font = TryFindTypeface(fallback, style);
        }

        if (font == null)
        {
            font = FindFallbackTypeface(style);
        }

        if (font == null)
        {
            font = GetDefaultTypeface();
        }

        if (font == null)
        {
            throw new InvalidOperationException(string.Format(StringTable.GetString(1523533353), name, style));
        }

        return font;
    }

    public abstract FontMetrics2 TryFindTypeface(string name, FontStyle style);

    internal abstract FontMetrics2 FindFallbackTypeface(FontStyle style);

    internal abstract FontMetrics2 GetDefaultTypeface();

    public TextFont CreateFont(string name, float size, FontStyle style)
    {
        return CreateFont(name, size, style, (string)null);
    }

    public TextFont CreateFont(string name, float size, FontStyle style, Aspose.Drawing.FontCapitals fontCapitals)
    {
        return CreateFont(name, size, style, null, fontCapitals);
    }

    public TextFont CreateFont(string name, float size, FontStyle style, string fallback)
    {
        return new TextFont(size, style, ResolveTypeface(name, style, fallback));
    }

    public TextFont CreateFont(string name, float size, FontStyle style, string fallback, Aspose.Drawing.FontCapitals fontCapitals)
    {
        return new TextFont(size, style, ResolveTypeface(name, style, fallback), fontCapitals);
    }
    #endregion
}
