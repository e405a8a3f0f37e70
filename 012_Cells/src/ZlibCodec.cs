/// <summary>
/// Sets the last two entries of bwdt and sets bwdu, then calls bwdw.
/// </summary>
internal sealed class ZlibCodec : jgp
{
    public ZlibCodec()
    {
        bwdt[bwdt.Length - 2] = 45;
        bwdt[bwdt.Length - 1] = 95;
        bwdu = 46; bwdw();
    }
}
