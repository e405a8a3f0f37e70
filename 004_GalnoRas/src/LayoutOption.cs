/*
 * Named attribute values for presentation layout, with two shared instances. Each Parse method
 * creates a temporary instance carrying the matching name, passes the number or name to the base
 * Resolve, and returns the result cast with "as". The Parse methods return null when Resolve
 * yields something that is not a LayoutOption.
 */
using System.Diagnostics;

/// <summary>
/// Layout option of a presentation.
/// </summary>
internal sealed class LayoutOption : AttributeBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly LayoutOption SlideLayout = new LayoutOption("slide-layout");

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly LayoutOption Orientation = new LayoutOption("orientation");

    private LayoutOption(string name) : base(name)
    {
    }

    internal static LayoutOption ParseOrientation(int value)
    {
        LayoutOption option = new LayoutOption("orientation");
        return option.Resolve(value) as LayoutOption;
    }

    internal static LayoutOption ParseOrientation(string name)
    {
        LayoutOption option = new LayoutOption("orientation");
        return option.Resolve(name) as LayoutOption;
    }

    internal static LayoutOption ParseSlideLayout(int value)
    {
        LayoutOption option = new LayoutOption("slide-layout");
        return option.Resolve(value) as LayoutOption;
    }

    internal static LayoutOption ParseSlideLayout(string name)
    {
        LayoutOption option = new LayoutOption("slide-layout");
        return option.Resolve(name) as LayoutOption;
    }
}
