using System.IO;

/// <summary>
/// Picks a stream wrapper by flag: d wraps with nFL or BFL, passing v, and v wraps with cFL or tFL.
/// </summary>
internal static class pFD
{
    internal static Stream d(Stream d, int v, bool c)
    {
        if (!c)
        {
            return new nFL(d, v, false);
        }
        return new BFL(d, v, false);
    }
    internal static Stream v(Stream d, bool v)
    {
        if (!v)
        {
            return new cFL(d);
        }
        return new tFL(d);
    }
}
