using System.Collections;
using System.Drawing;

internal sealed class FontStyleCache
{
    private readonly string name;

    /// <summary>
    /// font style v-s available node
    /// </summary>
    private readonly Hashtable styles;

    internal FontStyleCache(string conditionFontStyle)
    {
        this.name = conditionFontStyle;
        this.styles = new Hashtable();
    }

    internal string GetName()
    {
        return this.name;
    }

    /// <summary>gets variants count</summary>
    internal int GetCount()
    {
        return this.styles.Count;
    }

    /// <summary>register new variant</summary>
    /// <param name="fontFileCollector">font file variant</param>
    internal void Add(FontDescriptor2 fontFileCollector)
    {
        // A second variant with the same style replaces the first.
        this.styles[fontFileCollector.Style] = fontFileCollector;
    }

    /// <summary>getter for node base of condition</summary>
    /// <param name="fontStyle">font style to test</param>
    /// <param name="ignoreOnMiss">return null when there is no exact match</param>
    /// <returns>
    /// if font family has no font file applicable with font style defined
    /// - null, else return font base node which is applicable to test font
    /// </returns>
    internal FontDescriptor2 Find(FontStyle fontStyle, bool ignoreOnMiss)
    {
        // The Hashtable indexer gives null for a missing key.
        var node = (FontDescriptor2) this.styles[fontStyle];
        if (node != null)
            return node;
        if (ignoreOnMiss)
            return null;
        // Each step removes a single flag from the requested style, not the flags removed before,
        // so Bold|Italic|Underline tries Bold|Italic, then Bold|Underline, then Italic|Underline.
        var testStyle = fontStyle & ~FontStyle.Underline;
        node = (FontDescriptor2) this.styles[testStyle];
        if (node != null)
            return node;
        testStyle = fontStyle & ~FontStyle.Strikeout;
        node = (FontDescriptor2) this.styles[testStyle];
        if (node != null)
            return node;
        testStyle = fontStyle & ~FontStyle.Italic;
        node = (FontDescriptor2) this.styles[testStyle];
        if (node != null)
            return node;
        testStyle = fontStyle & ~FontStyle.Bold;
        node = (FontDescriptor2) this.styles[testStyle];
        if (node != null)
            return node;
        // Then the regular style with no flags.
        testStyle = (FontStyle) 0;
        node = (FontDescriptor2) this.styles[testStyle];
        if (node != null)
            return node;
        // Last resort: any stored variant; Hashtable order is unspecified.
        foreach (var nodeValue in this.styles.Values)
        {
            return (FontDescriptor2) nodeValue;
        }

        // Null only when no variant is registered.
        return null;
    }
}
