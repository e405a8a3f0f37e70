/// <summary>
/// Hands only group elements on to the base layer handling and ignores every other element.
/// </summary>
internal abstract class ClipOnlyObjectHandler : Layer
{
	protected ClipOnlyObjectHandler(HandleSource source)
		: base(source)
	{
	}

	public override void U1iFd(ElementBase2 element, ValueSink sink)
	{
		if (element is GroupElement)
		{
			base.U1iFd(element, sink);
		}
	}
}
