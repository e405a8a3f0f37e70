/// <summary>
/// Processing throws on a null state and returns false without changes when the state has no body.
/// Otherwise it sets the body's count to 17 and returns true. Reading accepts any element
/// unconditionally.
/// </summary>
internal sealed class NodeValidator : CodecBase4
{
	private readonly int countValue = 17;

	internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
	{
		return new PostScriptEofMarker();
	}

	internal override bool ReadEntity(IRenderState2 state, StyledElement element)
	{
		return true;
	}

	internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
	{
		if (state == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923393497));
		}
		if (state.GetBody() == null)
		{
			return false;
		}
		state.GetBody().SetCount(countValue);
		return true;
	}
}
