/// <summary>
/// Key wrap engine seeded from RandomSource4.degz(), optionally forwarding flag d.
/// </summary>
internal sealed class DefaultTarget : KeyWrapEngine
{
    public DefaultTarget()
        : base(RandomSource4.degz())
    {
    }

    public DefaultTarget(bool d)
        : base(RandomSource4.degz(), d)
    {
    }
}
