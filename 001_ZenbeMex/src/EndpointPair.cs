/// <summary>
/// Holds two value keys, a mirrored flag and one handle per key, all set once in the constructor.
/// Each handle is computed by passing the shared curve's etrc() and that key's Value() through a
/// LocatorFactory and calling bwoy() on the result. The getters return the stored fields as they
/// are.
/// </summary>
internal sealed class EndpointPair : ICipherParameters
{
	internal EndpointPair(bool isMirrored, ValueKey providerForWord, ValueKey providerForFollowers)
	{
		if (providerForWord == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2077778271));
		}
		if (providerForFollowers == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2077778210));
		}
		FieldCurve parabolaDir = providerForWord.ciwo();
		// Both keys must report equal ciwo() results, because the curve taken from the first key
		// is used to compute both handles.
		if (!(parabolaDir.Equals(providerForFollowers.ciwo())))
		{
			throw new System.ArgumentException(StringTable2.Lookup(-2077779013));
		}
		IShapeTransformer abn = new LocatorFactory();
		this.mirrored = isMirrored;
		this.startSource = providerForWord;
		this.startHandle = abn.Transform(parabolaDir.etrc(), providerForWord.Value()).bwoy();
		this.endSource = providerForFollowers;
		this.endHandle = abn.Transform(parabolaDir.etrc(), providerForFollowers.Value()).bwoy();
	}
	public bool IsMirrored()
	{
		return mirrored;
	}
	public ValueKey GetStartSource()
	{
		return startSource;
	}
	public Expression3 GetStartHandle()
	{
		return startHandle;
	}
	public ValueKey GetEndSource()
	{
		return endSource;
	}
	public Expression3 GetEndHandle()
	{
		return endHandle;
	}
	private readonly bool mirrored;
	private readonly ValueKey startSource;
	private readonly Expression3 startHandle;
	private readonly ValueKey endSource;
	private readonly Expression3 endHandle;
}
