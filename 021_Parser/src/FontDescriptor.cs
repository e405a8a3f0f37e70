/*
 * Describes a font by name, size, bold and italic, all set once in the constructor because every
 * setter is private. Equality compares the name exactly, the size within a small tolerance and
 * both style flags. The == operator checks references first and then defers to Equals.
 */
using System;

internal sealed class FontDescriptor : IEquatable<FontDescriptor>
{
    private string fontName;

    private double fontSize;

    private bool bold;

    private bool italic;

    /// <summary>
    /// Empty goes through the constructor, so its name is string.Empty, not null.
    /// </summary>
    public static readonly FontDescriptor Empty = new FontDescriptor(null, 0.0, false, false);

    public FontDescriptor(string fontName, double fontSize, bool bold, bool italic)
    {
        // A null name is stored as string.Empty, so GetHashCode can hash the name without a null
        // check.
        SetFontName((fontName == null) ? string.Empty : fontName);
        SetFontSize(fontSize);
        SetBold(bold);
        SetItalic(italic);
    }

    public string GetFontName()
    {
        return fontName;
    }

    private void SetFontName(string value)
    {
        fontName = value;
    }

    public double GetFontSize()
    {
        return fontSize;
    }

    private void SetFontSize(double value)
    {
        fontSize = value;
    }

    public bool GetBold()
    {
        return bold;
    }

    private void SetBold(bool value)
    {
        bold = value;
    }

    public bool GetItalic()
    {
        return italic;
    }

    private void SetItalic(bool value)
    {
        italic = value;
    }

    public static bool operator ==(FontDescriptor left, FontDescriptor right)
    {
        if ((object)left == (object)right)
        {
            return true;
        }
        // When left is null and right is not, the result is false.
        if ((object)left != null)
        {
            return left.Equals(right);
        }
        return false;
    }

    public static bool operator !=(FontDescriptor left, FontDescriptor right)
    {
        return !(left == right);
    }

    public bool Equals(FontDescriptor other)
    {
        // This uses the overloaded ==; for a null other it returns true from the reference check,
        // so the call does not recurse.
        if (other == null)
        {
            return false;
        }
        // String == compares ordinally and is case-sensitive, so "Arial" and "arial" differ.
        bool sameName = GetFontName() == other.GetFontName();
        // Sizes within 1E-06 count as equal. GetHashCode leaves the size out, so sizes that are
        // nearly equal still hash alike.
        bool sameSize = Math.Abs(GetFontSize() - other.GetFontSize()) < 1E-06;
        bool sameStyle;
        // Styles match only when both bold and italic agree.
        if (GetBold() == other.GetBold())
        {
            sameStyle = GetItalic() == other.GetItalic();
        }
        else
        {
            sameStyle = false;
        }
        return sameName && sameSize && sameStyle;
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as FontDescriptor);
    }

    public override int GetHashCode()
    {
        int hash = GetFontName().GetHashCode();
        bool isBold = GetBold();
        // << binds tighter than ^, and a bool hashes to 1 or 0, so bold flips bit 2 and italic
        // flips bit 4 of the name hash. For example, a bold, non-italic font gives nameHash ^ 4.
        int boldHash = hash ^ isBold.GetHashCode() << 2;
        bool isItalic = GetItalic();
        return boldHash ^ (isItalic.GetHashCode() << 4);
    }
}
