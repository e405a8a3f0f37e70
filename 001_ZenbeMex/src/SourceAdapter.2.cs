/// <summary>
/// Adapts an lpl to ede: Length and IsEnabled read the source on each call, while ReadCachedValue
/// returns the cgsv result fixed at construction.
/// </summary>
internal sealed class SourceAdapter : ede
{
    private readonly lpl source;
    private readonly int cachedValue;

    internal SourceAdapter(lpl e)
    {
        source = e;
        // Called once here, so later changes in the source never reach ReadCachedValue.
        cachedValue = e.cgsv();
    }

    internal lpl GetSource()
    {
        return source;
    }

    internal override int Length
    {
        get
        {
            return GetSource().drxk;
        }
    }

    internal override int ReadCachedValue()
    {
        return cachedValue;
    }

    internal override bool IsEnabled
    {
        get
        {
            return GetSource().drxp;
        }
    }
}
