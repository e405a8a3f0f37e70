/// <summary>
/// Steps through a node sequence. The first call takes its starting node from the source via i(),
/// and later calls follow X() from the current node. Each call returns true until the current node,
/// cast to vU5, reports u(); after that, calls stop advancing.
/// </summary>
internal sealed class NodeSequenceIterator : cU5
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override bool cU5iFt()
    {
        return v != null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool cU5iFn()
    {
        return cU5iFt() && ((vU5)((object)v)).u();
    }

    internal NodeSequenceIterator(HUQ source) : base(source)
    {
    }

    internal override bool cU5iFc()
    {
        if (!cU5iFt())
        {
            v = ((HUQ)((object)d)).i();
        }
        else if (!cU5iFn())
        {
            v = v.X();
        }
        return !cU5iFn();
    }
}
