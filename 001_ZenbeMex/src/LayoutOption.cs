/*
 * An immutable holder of a MeasuredValue, a LayoutMode2 and a flag. Create hands out one of three
 * shared instances for the zero-value, flag-off cases and allocates a new instance otherwise, so
 * equal contents do not imply the same instance.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Fonts;
using ZenbeMex.Lists;
using ZenbeMex.Saving;
using System.Drawing.Drawing2D;

internal sealed class LayoutOption
{
    private readonly MeasuredValue source;

    private readonly LayoutMode2 level;

    private readonly bool flag;

    private LayoutOption(MeasuredValue value, LayoutMode2 mode, bool option)
    {
        source = value;
        level = mode;
        flag = option;
    }

    private static readonly LayoutOption noneShared = new LayoutOption(MeasuredValue.Zero, LayoutMode2.None, false);

    private static readonly LayoutOption autoShared = new LayoutOption(MeasuredValue.Zero, LayoutMode2.Auto, false);

    private static readonly LayoutOption exactShared = new LayoutOption(MeasuredValue.Zero, LayoutMode2.Exact, false);

    internal static LayoutOption Create(MeasuredValue value, LayoutMode2 mode, bool option)
    {
        // The test compares by reference against MeasuredValue.Zero, so a separate zero-valued
        // MeasuredValue still gets a new instance.
        if ((object)value == MeasuredValue.Zero && !option)
        {
            switch (mode)
            {
                case LayoutMode2.None:
                    return noneShared;
                case LayoutMode2.Auto:
                    return autoShared;
                case LayoutMode2.Exact:
                    return exactShared;
                // Any other mode with a zero value and no flag maps to exactShared, so its level
                // reads back as Exact.
                default:
                    return exactShared;
            }
        }

        return new LayoutOption(value, mode, option);
    }

    internal MeasuredValue GetSource()
    {
        return source;
    }

    internal LayoutMode2 GetLevel()
    {
        return level;
    }

    internal bool GetFlag()
    {
        return flag;
    }
}
