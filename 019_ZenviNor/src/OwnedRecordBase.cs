/// <summary>
/// Abstract transformer that keeps a layer owner set at construction, returns it as the
/// ITransformer state, and leaves Transform to subclasses.
/// </summary>
internal abstract class OwnedRecordBase<T0> : ITransformer where T0 : BaseLayer
{
	private T0 owner;

	internal OwnedRecordBase(T0 owner)
	{
		SetOwner(owner);
	}

	public T0 GetOwner()
	{
		return owner;
	}

	private void SetOwner(T0 value)
	{
		owner = value;
	}

	BaseLayer ITransformer.CreateState()
	{
		return GetOwner();
	}

	public abstract RasterRegion Transform(RasterRegion region);
}
