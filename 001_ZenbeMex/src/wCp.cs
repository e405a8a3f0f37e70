/// <summary>
/// Sealed lCD subclass that passes its three constructor arguments unchanged to lCD.
/// </summary>
internal sealed class wCp : lCD
{
    public wCp(int d, int v, byte c) : base(d, v, c)
    {
    }
}
