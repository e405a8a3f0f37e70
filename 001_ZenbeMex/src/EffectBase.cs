internal abstract class EffectBase : IRegionProvider
{
    /// <summary>
    /// Always returns null, whatever key is passed.
    /// </summary>
    public CipherSuiteResult GetRegion(KeyBlob d)
    {
        return null;
    }

    public abstract void AddRegion(IPairProvider p0);
}
