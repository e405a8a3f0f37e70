/*
 * Immutable key of text, size and two flags, compared by value. The constructor turns null text
 * into the empty string, so text is never null and Empty has empty text. Equals compares text
 * ordinally, flags exactly and size within one millionth; both operators and the object override
 * go through it.
 */
using System;

internal sealed class TextStyleKey : IEquatable<TextStyleKey>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string text;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private double size;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool primary;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool secondary;
    public TextStyleKey(string text, double size, bool primary, bool secondary)
    {
        this.SetText(text == null ? string.Empty : text);
        this.SetSize(size);
        this.SetPrimary(primary);
        this.SetSecondary(secondary);
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextStyleKey Empty = new TextStyleKey(null, 0, false, false);

    public string GetText()
    {
        return text;
    }

    private void SetText(string value)
    {
        text = value;
    }

    public double GetSize()
    {
        return size;
    }

    private void SetSize(double value)
    {
        size = value;
    }

    public bool GetPrimary()
    {
        return primary;
    }

    private void SetPrimary(bool value)
    {
        primary = value;
    }

    public bool GetSecondary()
    {
        return secondary;
    }

    private void SetSecondary(bool value)
    {
        secondary = value;
    }
    #region Equality & Inequality

    public static bool operator ==(TextStyleKey left, TextStyleKey right)
    {
        // The same reference, including two nulls, counts as equal.
        if ((object)left == (object)right)
        {
            return true;
        }
        if ((object)left == null)
        {
            return false;
        }
        // Left is non-null here, so a null right reaches Equals and gives false.
        return left.Equals(right);
    }

    public static bool operator !=(TextStyleKey left, TextStyleKey right)
    {
        return !(left == right);
    }

    public bool Equals(TextStyleKey other)
    {
        // This uses the overloaded operator, which returns at its reference checks when other is
        // null, so it does not recurse.
        if (other == null)
        {
            return false;
        }
        var textEquals = GetText() == other.GetText();
        // Sizes 12.0 and 12.0000005 count as equal, while 12.0 and 12.00001 do not; the tolerance
        // isn't transitive, so a~b and b~c don't imply a~c.
        var sizeEquals = Math.Abs(GetSize() - other.GetSize()) < 1e-06;
        bool flagsEqual;
        if (GetPrimary() == other.GetPrimary())
        {
            flagsEqual = GetSecondary() == other.GetSecondary();
        }
        else
        {
            flagsEqual = false;
        }

        return textEquals && sizeEquals && flagsEqual;
    }

    public override bool Equals(object other)
    {
        return Equals(other as TextStyleKey);
    }

    public override int GetHashCode()
    {
        // Shifting binds tighter than XOR, so a true primary flag adds 4 and a true secondary flag
        // adds 16 before the XOR.
        // Size is left out because Equals compares it with a tolerance.
        return GetText().GetHashCode() ^ GetPrimary().GetHashCode() << 2 ^ GetSecondary().GetHashCode() << 4;
    }
    #endregion
}
