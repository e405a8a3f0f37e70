/// <summary>
/// Abstract Record2 subclass that adds nothing; both constructors only forward to Record2.
/// </summary>
internal abstract class RenderStateBase : Record2
{
	internal RenderStateBase()
	{
	}

	protected RenderStateBase(Record2 qx)
		: base(qx)
	{
	}
}
