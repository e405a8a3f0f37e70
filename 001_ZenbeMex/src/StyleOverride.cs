/*
 * A mutable holder for a pair of settings and a tint colour behind plain getters and setters, with
 * no checks on the values stored.
 */
using System.Drawing;

internal sealed class StyleOverride : IColorMap
{
    private SettingValue leftSetting;
    private SettingValueAlt rightSetting;
    /// <summary>
    /// Until SetTint is called, this holds default(Color), which is Color.Empty, not black.
    /// </summary>
    private System.Drawing.Color tint;

    internal SettingValue GetLeftSetting()
    {
        return this.leftSetting;
    }

    internal void SetLeftSetting(SettingValue value)
    {
        this.leftSetting = value;
    }

    internal SettingValueAlt GetRightSetting()
    {
        return this.rightSetting;
    }

    internal void SetRightSetting(SettingValueAlt value)
    {
        this.rightSetting = value;
    }

    internal System.Drawing.Color GetTint()
    {
        return this.tint;
    }

    internal void SetTint(System.Drawing.Color value)
    {
        this.tint = value;
    }
}
