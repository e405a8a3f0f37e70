/*
 * Describes a font by a set flag, a family name and a TextStyleKey, with value equality over all
 * three. The second constructor derives the set flag from the key's primary or secondary value,
 * while the first takes the flag directly and uses TextStyleKey.Empty.
 */
using System;

internal sealed partial class FontDescriptor : OptionsBase, IEquatable<FontDescriptor>
{
    private bool isSet;
    private string familyName;
    private TextStyleKey font;

    public FontDescriptor(bool flag, string family) : base(ElementKind2.Font)
    {
        SetIsSet(flag);
        SetFont(TextStyleKey.Empty);
        // A null family is stored as an empty string, so FamilyName never returns null and
        // descriptors built with null and "" compare equal.
        SetFamilyName(family == null ? string.Empty : family);
    }

    public FontDescriptor(TextStyleKey font, string family) : base(ElementKind2.Font)
    {
        // Unlike family, a null key is rejected because the set flag is read from it.
        if (font == null)
        {
            throw new ArgumentNullException("font");
        }
        SetFont(font);
        SetFamilyName(family == null ? string.Empty : family);
        SetIsSet(font.GetPrimary() || font.GetSecondary());
    }

    public static readonly FontDescriptor Empty = new FontDescriptor();

    public bool IsSet()
    {
        return this.isSet;
    }

    private void SetIsSet(bool value)
    {
        isSet = value;
    }

    public string FamilyName()
    {
        return this.familyName;
    }

    private void SetFamilyName(string value)
    {
        familyName = value;
    }

    public TextStyleKey Font()
    {
        return this.font;
    }

    private void SetFont(TextStyleKey value)
    {
        font = value;
    }

    public static bool operator ==(FontDescriptor left, FontDescriptor right)
    {
        // The reference check also covers two nulls; a null left with a non-null right is false.
        if ((object)left == (object)right) return true;
        if ((object)left == null) return false;
        return left.Equals(right);
    }

    public static bool operator !=(FontDescriptor left, FontDescriptor right)
    {
        return !(left == right);
    }

    public bool Equals(FontDescriptor other)
    {
        if (other == null)
        {
            return false;
        }
        bool sameFont = Font().Equals(other.Font());
        bool sameFamily = FamilyName() == other.FamilyName();
        // The non-short-circuit & evaluates all three comparisons every time.
        return IsSet() == other.IsSet() & sameFont & sameFamily;
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as FontDescriptor);
    }

    public override int GetHashCode()
    {
        return FamilyName().GetHashCode() ^ Font().GetHashCode() ^ IsSet().GetHashCode();
    }
}
