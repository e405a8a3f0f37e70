/// <summary>
/// Holds a name, a font and a lock flag.
/// </summary>
internal sealed class FormatState2
{
    private FormulaBase mFont;
    private string mName;
    private bool mLocked;

    internal FormatState2(string name, FormulaBase font, bool locked)
    {
        mName = name;
        mFont = font;
        mLocked = locked;
    }

    internal FormatState2 Clone()
    {
        // MemberwiseClone shares the name string and copies the flag; only the font gets its own
        // copy through its Clone, and a null font stays null in the copy.
        FormatState2 clone = (FormatState2)MemberwiseClone();
        if (mFont != null)
            clone.mFont = mFont.Clone();
        return clone;
    }

    internal string GetName()
    {
        return mName;
    }

    internal void SetName(string name)
    {
        mName = name;
    }

    internal FormulaBase GetFont()
    {
        return mFont;
    }

    internal void SetFont(FormulaBase font)
    {
        // Stores the reference as given; unlike Clone, no copy is made.
        mFont = font;
    }

    internal bool IsLocked()
    {
        return mLocked;
    }

    internal void SetLocked(bool locked)
    {
        mLocked = locked;
    }
}
