/// <summary>
/// Passes the name, false, VU9.VK and a fixed RC3 set to nUA.
/// </summary>
internal abstract class LUw : nUA
{
    protected LUw(string name)
        : base(name, false, VU9.VK, RC3.M(new eC3[] { RC3.K(new VU9[] { VU9.UK, VU9.VK, VU9.XK }), RC3.clr }))
    {
    }
}
