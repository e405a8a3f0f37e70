/// <summary>
/// Builds a StateBase through base setup calls, or from another StateBase.
/// </summary>
internal sealed class DefaultInstance : StateBase
{
	public DefaultInstance()
	{
		base.d(default(ElementKind));
		base.iya();
	}

	public DefaultInstance(StateBase d)
		: base(d)
	{
	}
}
