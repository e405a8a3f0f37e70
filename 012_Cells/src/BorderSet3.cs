/// <summary>
/// Groups four edge values and a header value, all SessionState, with landscape and centering
/// flags.
/// </summary>
internal sealed class BorderSet3
{
    internal BorderSet3()
    {
    }

    internal SessionState Top;
    internal SessionState Bottom;
    internal SessionState Left;
    internal SessionState Right;
    internal SessionState Header;
    internal bool IsLandscape;
    internal bool IsCentered;
}
