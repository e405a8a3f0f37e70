/// <summary>
/// Abstract contract for a flag, snapshot creation and state copying; ShallowClone defaults to a
/// memberwise copy.
/// </summary>
internal abstract class SnapshotBase
{
    public abstract void SetFlag(bool p0);
    public abstract bool GetFlag();
    public abstract IItemCollection2 CreateSnapshot();
    public abstract void CopyState(AttributeHolder p0, System.Collections.ICollection p1);
    public virtual object ShallowClone() => this.MemberwiseClone();
}
