/*
 * Holds one border description as read-only fields set once in the constructor: a kind, two
 * integer values, two optional texts and two counts. The queries derive answers from these fields:
 * kind checks, a comparison of each count with the digit length of its value, and a display name
 * from the string table for the effective kind, where Unspecified is treated as Text.
 */
using System.Globalization;

internal sealed class BorderInfo2
{
    private readonly BorderKind4 kind;
    private readonly int primaryValue;
    private readonly int secondaryValue;
    private readonly string primaryText;
    private readonly string secondaryText;
    private readonly int primaryCount;
    private readonly int secondaryCount;

    /// <summary>
    /// Only kind and primaryValue are required; omitted values and counts default to 0 and omitted
    /// texts to null.
    /// </summary>
    public BorderInfo2(BorderKind4 kind, int primaryValue, int secondaryValue = 0, string primaryText = null, string secondaryText = null, int primaryCount = 0, int secondaryCount = 0)
    {
        this.kind = kind;
        this.primaryValue = primaryValue;
        this.secondaryValue = secondaryValue;
        this.primaryText = primaryText;
        this.secondaryText = secondaryText;
        this.primaryCount = primaryCount;
        this.secondaryCount = secondaryCount;
    }

    public BorderKind4 GetKind()
    {
        return kind;
    }

    public int GetPrimaryValue()
    {
        return primaryValue;
    }

    public int GetSecondaryValue()
    {
        return secondaryValue;
    }

    public string GetPrimaryText()
    {
        return primaryText;
    }

    public string GetSecondaryText()
    {
        return secondaryText;
    }

    public int GetPrimaryCount()
    {
        return primaryCount;
    }

    public int GetSecondaryCount()
    {
        return secondaryCount;
    }

    public bool IsTwoOrThreeKind()
    {
        BorderKind4 current = GetKind();
        return current == BorderKind4.Double || current == BorderKind4.Triple;
    }

    /// <summary>
    /// Checks the stored kind, not GetEffectiveKind, so an Unspecified border with text returns
    /// false.
    /// </summary>
    public bool IsTextOnly()
    {
        return GetKind() == BorderKind4.Text && GetPrimaryText() != null;
    }

    /// <summary>
    /// True when the count is larger than the number of characters in the value; for value 42 and
    /// count 3, 3 &gt; 2 gives true.
    /// </summary>
    public bool PrimaryExceedsDigits()
    {
        return GetPrimaryCount() > CountDigits(GetPrimaryValue());
    }

    public bool SecondaryExceedsDigits()
    {
        return GetSecondaryCount() > CountDigits(GetSecondaryValue());
    }

    public BorderKind4 GetEffectiveKind()
    {
        if (GetKind() != BorderKind4.Unspecified)
        {
            return GetKind();
        }
        return BorderKind4.Text;
    }

    public string GetKindName()
    {
        BorderKind4 effectiveKind = GetEffectiveKind();
        string name;
        switch (effectiveKind)
        {
            case BorderKind4.Simple:
                name = StringTable2.Lookup(-2077000325);
                break;
            case BorderKind4.Double:
                name = StringTable2.Lookup(-2077000350);
                break;
            case BorderKind4.Triple:
                name = StringTable2.Lookup(-2077000298);
                break;
            default:
                name = StringTable2.Lookup(-2076809559);
                break;
        }
        return name;
    }

    /// <summary>
    /// Counts the characters of the invariant-culture text, so a minus sign counts as well: -5
    /// gives 2.
    /// </summary>
    private static int CountDigits(int value)
    {
        return value.ToString(CultureInfo.InvariantCulture).Length;
    }
}
