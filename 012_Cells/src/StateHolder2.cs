/*
 * Keeps two independent settings, a number and a flag, behind plain getters and setters; until
 * they are set they hold 0 and false.
 */
using System.Diagnostics.CodeAnalysis;

internal sealed class StateHolder2
{
    private int numericSetting;
    private bool flagSetting;

    public int GetNumericSetting()
    {
        return this.numericSetting;
    }

    public void SetNumericSetting(int value)
    {
        this.numericSetting = value;
    }

    public bool GetFlagSetting()
    {
        return this.flagSetting;
    }

    public void SetFlagSetting(bool value)
    {
        this.flagSetting = value;
    }
}
