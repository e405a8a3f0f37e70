/*
 * Value type naming the four CSS pseudo-elements first-line, first-letter, before and after by
 * byte codes 0 to 3. CssName, ToString and Parse translate between codes and names.
 * default(SelectorKeyword) has code 0 and therefore equals FirstLine.
 */
using System;

internal struct SelectorKeyword : ISelector, System.IEquatable<ISelector>, System.IEquatable<SelectorKeyword>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte value;

    private SelectorKeyword(byte value)
    {
        this.value = value;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly SelectorKeyword FirstLine = new SelectorKeyword((byte) 0);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly SelectorKeyword FirstLetter = new SelectorKeyword((byte) 1);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly SelectorKeyword Before = new SelectorKeyword((byte) 2);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly SelectorKeyword After = new SelectorKeyword((byte) 3);

    /// <summary>
    /// Maps the code to its name; any code outside 0 to 3 throws InvalidOperationException.
    /// </summary>
    public string CssName()
    {
        switch (value)
        {
            case (byte)0:
                return "first-line";

            case (byte)1:
                return "first-letter";

            case (byte)2:
                return "before";

            case (byte)3:
                return "after";
        }

        throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
    }

    public bool Equals(SelectorKeyword other)
    {
        return value == other.value;
    }

    public override string ToString()
    {
        return "::" + CssName();
    }

    /// <summary>
    /// Comparison against any selector, including another SelectorKeyword boxed as ISelector, is
    /// delegated to SelectorEqualityComparer2.
    /// </summary>
    public bool Equals(ISelector other)
    {
        SelectorEqualityComparer2 comparer = new SelectorEqualityComparer2();
        return comparer.Equals((ISelector)this, other);
    }

    public Specificity Total
    {
        get { return Specificity.ElementSelector; }
    }

    /// <summary>
    /// Whitespace-only input returns null. Otherwise surrounding whitespace and leading colons are
    /// trimmed and the name is matched case-insensitively, so " ::Before", ":before" and "before"
    /// all give Before. Unknown names give null.
    /// </summary>
    public static SelectorKeyword? Parse(string text)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(text))
        {
            return default(SelectorKeyword?);
        }

        string name = text.Trim().TrimStart(new char[]{':'});
        if (("first-line".Equals(name, StringComparison.OrdinalIgnoreCase)))
        {
            return FirstLine;
        }

        if (("first-letter".Equals(name, StringComparison.OrdinalIgnoreCase)))
        {
            return FirstLetter;
        }

        if (("before".Equals(name, StringComparison.OrdinalIgnoreCase)))
        {
            return Before;
        }

        if (("after".Equals(name, StringComparison.OrdinalIgnoreCase)))
        {
            return After;
        }

        return default(SelectorKeyword?);
    }
}
