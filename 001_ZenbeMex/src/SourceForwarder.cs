/// <summary>
/// Wraps a SourceContext for ForwarderBase: ItemCount and IsEnabled read the context on every
/// access, while ReadCachedValue returns the cygz() result taken once at construction.
/// </summary>
internal sealed class SourceForwarder : ForwarderBase
{
    private readonly SourceContext source;
    private readonly int cachedValue;

    internal SourceForwarder(SourceContext e)
    {
        source = e;
        // Called only here, so if cygz() would later return something else, ReadCachedValue still
        // gives this first result.
        cachedValue = e.cygz();
    }

    internal SourceContext GetSource()
    {
        return source;
    }

    internal override int ItemCount
    {
        get
        {
            return GetSource().dqne;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override int ReadCachedValue()
    {
        return cachedValue;
    }

    internal override bool IsEnabled
    {
        get
        {
            return GetSource().dqnj;
        }
    }
}
