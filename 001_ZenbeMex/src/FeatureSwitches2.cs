/*
 * Reads three AppContext switches once, in the static constructor, and exposes them as read-only
 * flags for the rest of the process; a switch that was never set reads as false.
 */
using System;

internal static class FeatureSwitches2
{
    private static readonly bool firstSwitch;
    private static readonly bool secondSwitch;
    private static readonly bool thirdSwitch;

    static FeatureSwitches2()
    {
        bool first;
        // TryGetSwitch returns false for an undefined switch, so the out value is used only when
        // the switch exists.
        firstSwitch = AppContext.TryGetSwitch(StringTable2.Lookup(-2077857983), out first) ? first : false;
        bool second;
        secondSwitch = AppContext.TryGetSwitch(StringTable2.Lookup(-2077857862), out second) ? second : false;
        bool third;
        thirdSwitch = AppContext.TryGetSwitch(StringTable2.Lookup(-2077857805), out third) ? third : false;
    }

    public static bool IsFirstSwitchOn()
    {
        return firstSwitch;
    }

    public static bool IsSecondSwitchOn()
    {
        return secondSwitch;
    }

    public static bool IsThirdSwitchOn()
    {
        return thirdSwitch;
    }
}
