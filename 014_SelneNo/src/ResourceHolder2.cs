/// <summary>
/// Defines the <see cref="ResourceHolder2{T0}" />
/// </summary>
internal abstract class ResourceHolder2<T0> : SelneNo.DisposableObject
{
	/// <summary>
	/// Assigned once in the constructor; derived classes read from it but cannot replace it.
	/// </summary>
	protected readonly TileEnumerator<T0> backingStore;

    public abstract bool IsValid();

    public abstract void ReleaseResources();

    protected ResourceHolder2(TileEnumerator<T0> reader)
    {
        this.backingStore = reader;
    }
}
