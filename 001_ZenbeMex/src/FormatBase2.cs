/*
 * Holds a format's layout settings: four margins, four paddings, a border set, an owning
 * CellStyleInfo and three names, each behind plain get and set methods. Margins and paddings start
 * at int.MinValue rather than 0, so an untouched side differs from a zero one. Two lookups map a
 * side-name string to a margin or a padding, and ValidateBorder checks a border value against the
 * border set.
 */
using System;

internal abstract class FormatBase2
{
    /// <summary>
    /// Created once in the constructor and returned by reference from GetBorders, so changes made
    /// through it affect this format.
    /// </summary>
    private readonly BorderSet4 borders;

    private string primaryName;

    private string secondaryName;

    private string tertiaryName;

    private CellStyleInfo owner;

    /// <summary>
    /// Every margin and padding holds int.MinValue until its setter runs.
    /// </summary>
    private int topMargin = int.MinValue;

    private int bottomMargin = int.MinValue;

    private int leftMargin = int.MinValue;

    private int rightMargin = int.MinValue;

    private int topPadding = int.MinValue;

    private int bottomPadding = int.MinValue;

    private int leftPadding = int.MinValue;

    private int rightPadding = int.MinValue;

    protected FormatBase2()
    {
        borders = new BorderSet4();
    }

    /// <summary>
    /// Maps the four name strings, in order, to the left, top, right and bottom margins; any other
    /// name throws with the name in the message.
    /// </summary>
    internal int GetMarginByName(string name)
    {
        if (name == StringTable2.Lookup(-2076939414))
        {
            return GetLeftMargin();
        }
        if (name == StringTable2.Lookup(-2076939395))
        {
            return GetTopMargin();
        }
        if (name == StringTable2.Lookup(-2076799589))
        {
            return GetRightMargin();
        }
        if (name == StringTable2.Lookup(-2076799633))
        {
            return GetBottomMargin();
        }
        throw new InvalidOperationException(
            string.Format(StringTable2.Lookup(-2076579260), name));
    }

    /// <summary>
    /// Uses the same four strings as GetMarginByName but maps them to the top, bottom, left and
    /// right paddings. The same name therefore selects a different side here than for margins.
    /// </summary>
    internal int GetPaddingByName(string name)
    {
        if (name == StringTable2.Lookup(-2076939414))
        {
            return GetTopPadding();
        }
        if (name == StringTable2.Lookup(-2076939395))
        {
            return GetBottomPadding();
        }
        if (name == StringTable2.Lookup(-2076799589))
        {
            return GetLeftPadding();
        }
        if (name == StringTable2.Lookup(-2076799633))
        {
            return GetRightPadding();
        }
        throw new InvalidOperationException(
            string.Format(StringTable2.Lookup(-2076579260), name));
    }

    /// <summary>
    /// The border set's check for this key must pass before the value, cast to ZenbeMex.Border,
    /// gets the static check; a value of another type makes that cast throw.
    /// </summary>
    internal virtual bool ValidateBorder(int key, object value)
    {
        return GetBorders().czrp(key, value) && BorderSet4.czrp((ZenbeMex.Border) value);
    }

    internal int GetTopMargin()
    {
        return topMargin;
    }

    internal void SetTopMargin(int value)
    {
        topMargin = value;
    }

    internal int GetBottomMargin()
    {
        return bottomMargin;
    }

    internal void SetBottomMargin(int value)
    {
        bottomMargin = value;
    }

    internal int GetLeftMargin()
    {
        return leftMargin;
    }

    internal void SetLeftMargin(int value)
    {
        leftMargin = value;
    }

    internal int GetRightMargin()
    {
        return rightMargin;
    }

    internal void SetRightMargin(int value)
    {
        rightMargin = value;
    }

    internal int GetTopPadding()
    {
        return topPadding;
    }

    internal void SetTopPadding(int value)
    {
        topPadding = value;
    }

    internal int GetBottomPadding()
    {
        return bottomPadding;
    }

    internal void SetBottomPadding(int value)
    {
        bottomPadding = value;
    }

    internal int GetLeftPadding()
    {
        return leftPadding;
    }

    internal void SetLeftPadding(int value)
    {
        leftPadding = value;
    }

    internal int GetRightPadding()
    {
        return rightPadding;
    }

    internal void SetRightPadding(int value)
    {
        rightPadding = value;
    }

    internal BorderSet4 GetBorders()
    {
        return borders;
    }

    internal CellStyleInfo GetOwner()
    {
        return owner;
    }

    internal void SetOwner(CellStyleInfo value)
    {
        owner = value;
    }

    internal string GetTertiaryName()
    {
        return tertiaryName;
    }

    internal void SetTertiaryName(string value)
    {
        tertiaryName = value;
    }

    internal string GetSecondaryName()
    {
        return secondaryName;
    }

    internal void SetSecondaryName(string value)
    {
        secondaryName = value;
    }

    internal string GetPrimaryName()
    {
        return primaryName;
    }

    internal void SetPrimaryName(string value)
    {
        primaryName = value;
    }
}
