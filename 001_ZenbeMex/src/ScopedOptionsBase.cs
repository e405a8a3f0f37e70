/// <summary>
/// Asymmetric key base that passes its private flag to the base class and keeps a read-only
/// BlockInfo2.
/// </summary>
internal abstract class ScopedOptionsBase : AsymmetricKey
{
	private readonly BlockInfo2 options;

	internal ScopedOptionsBase(bool isPrivate, BlockInfo2 options)
		: base(isPrivate)
	{
		this.options = options;
	}

	public BlockInfo2 Options()
	{
		return options;
	}
}
