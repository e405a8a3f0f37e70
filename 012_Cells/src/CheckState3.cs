/// <summary>
/// Holds an enabled flag, an overridden flag and a level from 0 to 3. The setters keep overridden
/// true only while level is 0: setting overridden to true clears the level, and setting a level of
/// 1 to 3 clears overridden.
/// </summary>
internal sealed class CheckState3
{
    private bool enabled = true;

    private bool overridden = false;

    private int level = 0;

    public CheckState3()
    {
    }

    internal void CopyFrom(CheckState3 other)
    {
        enabled = other.enabled;
        overridden = other.overridden;
        level = other.level;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public bool GetOverridden()
    {
        return overridden;
    }

    public void SetOverridden(bool value)
    {
        overridden = value;
        if (value)
            level = 0;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        // Values outside 0 to 3 throw before any field changes. A level of 0 leaves overridden as
        // it was.
        if (value < 0 || value > 3)
            throw new FormulaException(ErrorKind.DataValidation, "rangeRestrictionType");
        if (value >= 1 && value <= 3)
            SetOverridden(false);
        level = value;
    }
}
