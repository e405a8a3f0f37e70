/// <summary>
/// Derives from cpw and adds an int offset and an animating flag.
/// </summary>
internal sealed class ScrollState : cpw
{
    internal int Offset;

    internal bool IsAnimating;
}
