/*
 * GetCachedFlag asks the source only on its first call and returns the stored answer afterwards.
 * Subclasses report their metadata kind, package, and load, save and read-only abilities through
 * the abstract members.
 */
using GalnoRas.Metadata.Common;
internal abstract class MetadataReaderBase
{
    private readonly fcv source;
    private readonly ArrayBuilder context;
    private bool? cachedFlag;
    internal bool GetCachedFlag()
    {
        if (!this.cachedFlag.HasValue)
        {
            this.cachedFlag = new bool?(this.source.__n04db2c00a97ea412e70466cf());
        }
        return this.cachedFlag.Value;
    }
    internal ArrayBuilder Context()
    {
        return this.context;
    }
    public abstract MetadataType MetadataKind();
    public abstract bool CanLoad();
    public abstract bool IsReadOnly();
    public abstract MetadataPackage Package();
    public abstract bool CanSave();
}
