/*
 * Models the CSS font-stretch property as a one-byte value type that converts between keyword text
 * and preset values, and keeps a list of named records that can be searched by title. Text comes
 * in through TryFromKeyword, which trims and lowercases it and maps it to one of twelve preset
 * instances. ToKeyword maps the byte back to text, and ToCssString and WriteCss pass that text
 * with the property name to HtmlSerializer. KeywordAttribute holds one keyword string per use.
 * NameIndex starts with an empty list and version -1, and FindByName scans that list in order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

/// <summary>
/// AllowMultiple lets one method carry several keywords, one per attribute instance; the keyword is
/// set only through the constructor, since SetKeyword is private.
/// </summary>
[System.AttributeUsage(AttributeTargets.Method, AllowMultiple=true)]
internal sealed class KeywordAttribute : Attribute
{
    public string GetKeyword() { return keyword; }

    public KeywordAttribute(string keyword)
    {
        SetKeyword(keyword);
    }

    #region Private fields
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string keyword;
    private void SetKeyword(string value) { keyword = value; }
    #endregion
}

/// <summary>
/// Equality, hashing and keyword text all depend only on the stored byte. The private constructor
/// limits the named instances to bytes 0 to 11, and default(FontStretch) also holds byte 0, so it
/// equals Normal.
/// </summary>
internal struct FontStretch : IValueItem, ICssValue, IEquatable<FontStretch>, IEquatable<IValueItem>
{
    public const string Name = "font-stretch";
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontStretch Normal = new FontStretch(0);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontStretch UltraCondensed = new FontStretch(1);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontStretch ExtraCondensed = new FontStretch(2);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontStretch Condensed = new FontStretch(3);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontStretch SemiCondensed = new FontStretch(4);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontStretch SemiExpanded = new FontStretch(5);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontStretch Expanded = new FontStretch(6);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontStretch ExtraExpanded = new FontStretch(7);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontStretch UltraExpanded = new FontStretch(8);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontStretch Inherit = new FontStretch(9);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontStretch Initial = new FontStretch(10);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontStretch Unset = new FontStretch(11);

    public string PropertyName() { return Name; }
    public bool IsValid() { return true; }
    public CssValueKind Kind() { return CssValueKind.Keyword; }
    public bool IsDefault()
    {
        // Byte 0 is the Normal instance, so default(FontStretch) also counts as default here.
        return this.value == 0;
    }
    public bool IsGlobal()
    {
        // Bytes 9 to 11 are Inherit, Initial and Unset, the three CSS-wide keywords.
        return this.value >= 9 && this.value <= 11;
    }
    public string ToKeyword()
    {
        switch (value)
        {
            default:
                break;
            case 0:
                return "normal";
            case 1:
                return "ultra-condensed";
            case 2:
                return "extra-condensed";
            case 3:
                return "condensed";
            case 4:
                return "semi-condensed";
            case 5:
                return "semi-expanded";
            case 6:
                return "expanded";
            case 7:
                return "extra-expanded";
            case 8:
                return "ultra-expanded";
            case 9:
                return "inherit";
            case 10:
                return "initial";
            case 11:
                return "unset";
        }
        // Reached only for a byte outside 0 to 11, because every listed case returns.
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
    }
    /// <summary>
    /// Both ToCssString and WriteCss call ToKeyword first, so a byte outside 0 to 11 throws before
    /// anything is formatted or written.
    /// </summary>
    public string ToCssString(IStringAttributes attributes) { return HtmlSerializer.FormatCssDeclaration(Name, ToKeyword(), attributes); }
    public void WriteCss(IStringAttributes attributes, TextWriter writer) { HtmlSerializer.WriteCssDeclaration(Name, ToKeyword(), attributes, writer); }
    public bool Equals(FontStretch other)
    {
        return this.value == other.value;
    }

    /// <summary>
    /// Goes through the object overload, so an IValueItem that is not a FontStretch compares
    /// unequal, and a boxed FontStretch is compared by its byte.
    /// </summary>
    bool IEquatable<IValueItem>.Equals(IValueItem other) { return this.Equals((object)other); }

    public override bool Equals(object other)
    {
        if (Validator.IsNull(other)) return false;
        // Any non-FontStretch object is unequal, even one whose keyword text matches.
        if (!(other is FontStretch)) return false;
        return this.Equals((FontStretch)other);
    }

    public override int GetHashCode() { return value.GetHashCode(); }

    public static bool operator ==(FontStretch left, FontStretch right) { return left.Equals(right); }
    public static bool operator !=(FontStretch left, FontStretch right) { return !left.Equals(right); }

    /// <summary>
    /// Unknown text gives null instead of an exception. For example, "  Condensed " becomes
    /// "condensed", matches its case and returns Condensed, while "wide" matches no case and
    /// returns null.
    /// </summary>
    public static FontStretch? TryFromKeyword(string keyword)
    {
        // This check runs before keyword is lowercased and trimmed; when bxfi returns true, the
        // method returns null without touching the text.
        if (TextDirectionAlt.bxfi(keyword))
            return null;
        var normalized = keyword.ToLowerInvariant().Trim();
        // Each case still compares the whole string after the hash matches, so different text that
        // shares a hash breaks out of the switch and ends in null.
        switch (StringHasher.abyu(normalized))
        {
            case 549294105u:
                {
                    if (normalized == "ultra-condensed")
                        return UltraCondensed;
                    break;
                }
            case 723852771u:
                {
                    if (normalized == "initial")
                        return Initial;
                    break;
                }
            case 1000892829u:
                {
                    if (normalized == "extra-expanded")
                        return ExtraExpanded;
                    break;
                }
            case 1106858399u:
                {
                    if (normalized == "semi-expanded")
                        return SemiExpanded;
                    break;
                }
            case 1168561805u:
                {
                    if (normalized == "extra-condensed")
                        return ExtraCondensed;
                    break;
                }
            case 1282510514u:
                {
                    if (normalized == "condensed")
                        return Condensed;
                    break;
                }
            case 1800360643u:
                {
                    if (normalized == "semi-condensed")
                        return SemiCondensed;
                    break;
                }
            case 2519227770u:
                {
                    if (normalized == "unset")
                        return Unset;
                    break;
                }
            case 3389321184u:
                {
                    if (normalized == "inherit")
                        return Inherit;
                    break;
                }
            case 3825218433u:
                {
                    if (normalized == "ultra-expanded")
                        return UltraExpanded;
                    break;
                }
            case 3867909202u:
                {
                    if (normalized == "normal")
                        return Normal;
                    break;
                }
            case 4261692280u:
                {
                    if (normalized == "expanded")
                        return Expanded;
                    break;
                }
        }
        return null;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte value;
    private FontStretch(byte value) { this.value = value; }
}

/// <summary>
/// Context and version are stored here for callers, through internal setters; this class only reads
/// the item list itself.
/// </summary>
internal sealed class NameIndex
{
    internal StyleRecord GetContext() { return context; }
    internal List<Packet2> GetItems() { return items; }
    internal long GetVersion() { return version; }

    internal NameIndex()
    {
        // A version of -1 is the starting value until a caller sets one with SetVersion.
        this.SetVersion(-1);
        this.SetItems(new List<Packet2>());
    }

    /// <summary>
    /// Returns the first item whose Title equals name by ordinal, case-sensitive comparison. An
    /// empty list or no match gives default(Packet2), so callers must check for that value.
    /// </summary>
    internal Packet2 FindByName(string name)
    {
        Packet2 found = default(Packet2);
        foreach (var item in this.GetItems())
        {
            if (item.Title() == name)
            {
                found = item;
                // Stopping here keeps the earliest match when several items share a title.
                break;
            }
        }
        return found;
    }

    #region Private fields
    private StyleRecord context;
    internal void SetContext(StyleRecord value) { context = value; }
    private List<Packet2> items;
    private void SetItems(List<Packet2> value) { items = value; }
    private long version;
    internal void SetVersion(long value) { version = value; }
    #endregion
}
