/*
 * Identifies a cached font entry by five strings (family, style, script, language and region)
 * together with the KeyKind.FontCache kind and a ChunkTag held by KeyBase. Equality and hashing
 * cover all five strings plus the base state, so equal keys find each other in hash-based lookups.
 * Every equality overload funnels into the typed Equals(FontCacheKey).
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Fonts;
using ZenbeMex.Lists;
using ZenbeMex.Saving;
using System;
using System.Diagnostics;
using System.Drawing.Drawing2D;

internal sealed class FontCacheKey : KeyBase, System.IEquatable<FontCacheKey>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string familyName;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string styleName;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string scriptName;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string languageTag;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string regionTag;

    /// <summary>
    /// The tag defaults to default(ChunkTag) when it is not given.
    /// </summary>
    public FontCacheKey(string family, string style, string script, string language, string region)
        : this(family, style, script, language, region, default(ChunkTag))
    {
    }

    public FontCacheKey(string family, string style, string script, string language, string region, ChunkTag tag)
        : base(KeyKind.FontCache, tag)
    {
        familyName = family;
        styleName = style;
        scriptName = script;
        languageTag = language;
        regionTag = region;
    }

    public string GetFamilyName()
    {
        return familyName;
    }

    public string GetStyleName()
    {
        return styleName;
    }

    public string GetScriptName()
    {
        return scriptName;
    }

    public string GetLanguageTag()
    {
        return languageTag;
    }

    public string GetRegionTag()
    {
        return regionTag;
    }

    /// <summary>
    /// Any other KeyBase subtype compares unequal, even when its base state is the same.
    /// </summary>
    public override bool Equals(KeyBase other)
    {
        FontCacheKey key = other as FontCacheKey;
        if (key != null)
        {
            return Equals(key);
        }

        return false;
    }

    public bool Equals(FontCacheKey other)
    {
        if (other == null)
        {
            return false;
        }

        if ((object)this == other)
        {
            return true;
        }

        // string.Equals on two strings compares ordinally and treats two nulls as equal, so a key
        // with a null region matches only another key with a null region.
        return base.Equals(other) && string.Equals(GetFamilyName(), other.GetFamilyName()) && string.Equals(GetStyleName(), other.GetStyleName()) && string.Equals(GetScriptName(), other.GetScriptName()) && string.Equals(GetLanguageTag(), other.GetLanguageTag()) && string.Equals(GetRegionTag(), other.GetRegionTag());
    }

    public override bool Equals(object other)
    {
        FontCacheKey key = other as FontCacheKey;
        if (key != null)
        {
            return Equals(key);
        }

        return false;
    }

    public override int GetHashCode()
    {
        // Uses the same five strings as Equals, plus aodn() from the base. A field added to one of
        // these two methods must be added to the other, or equal keys could hash differently.
        return HashCombiner3.dwma(aodn(), GetFamilyName(), GetStyleName(), GetScriptName(), GetLanguageTag(), GetRegionTag());
    }
}
