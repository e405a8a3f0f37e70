/*
 * Exposes horizontal-rule settings as typed getters and setters over an integer-keyed value store.
 * Each property has a fixed key; reads unbox the stored object and writes pass the value straight
 * through. Width is kept as whole tenths of a percent and clamped to the 0 to 100 range before it
 * is stored.
 */
using ZenbeMex.Drawing;
using ZenbeMex.XAttr;

internal sealed class HorizontalRuleFormat
{
    [LinkAttribute]
    private readonly IValueStore store;

    internal HorizontalRuleFormat(IValueStore store)
    {
        this.store = store;
    }

    internal static readonly ColorValue2 DefaultColor = ColorValue2.dhyl;

    internal bool NoShade()
    {
        return (bool)GetValue(948);
    }

    internal void SetNoShade(bool value)
    {
        SetValue(948, value);
    }

    internal bool Is3D()
    {
        return (bool)GetValue(947);
    }

    internal void SetIs3D(bool value)
    {
        SetValue(947, value);
    }

    internal bool IsFilled()
    {
        return (bool)GetValue(946);
    }

    internal void SetIsFilled(bool value)
    {
        SetValue(946, value);
    }

    internal HorizontalRuleAlignment Alignment()
    {
        return (HorizontalRuleAlignment)GetValue(916);
    }

    internal void SetAlignment(HorizontalRuleAlignment value)
    {
        SetValue(916, value);
    }

    /// <summary>
    /// Stored as tenths, so a stored 755 reads back as 75.5 percent.
    /// </summary>
    internal double WidthPercent()
    {
        return FromTenths((int)GetValue(915));
    }

    internal void SetWidthPercent(double value)
    {
        SetWidth(value, true);
    }

    internal void SetWidthPercentRaw(double value)
    {
        SetWidth(value, false);
    }

    /// <summary>
    /// Both public width setters funnel here and differ only in the strict flag: SetWidthPercent
    /// passes true and SetWidthPercentRaw passes false. The flag goes to the clamp together with
    /// the 0 and 100 bounds.
    /// </summary>
    private void SetWidth(double value, bool strict)
    {
        value = ArgumentGuard.Clamp(value, 0, 0, 100, 100, strict, StringTable2.Lookup(-2076887727));
        SetValue(915, ToTenths(value));
    }

    private static double FromTenths(int value)
    {
        return value / 10d;
    }

    private static int ToTenths(double value)
    {
        // The cast truncates toward zero, so 33.37 is stored as 333 and reads back as 33.3.
        return (int)(value * 10);
    }

    private object GetValue(int key)
    {
        return store.emup(key);
    }

    private void SetValue(int key, object value)
    {
        store.emun(key, value);
    }
}
