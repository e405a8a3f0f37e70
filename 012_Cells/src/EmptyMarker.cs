/*
 * Message type whose IsFixedSize always returns false; everything else is inherited.
 */
#pragma warning disable CS0626

internal sealed class EmptyMarker : ProtectedMessageBase, evh, BaseMessage
{
	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsFixedSize()
	{
		return false;
	}
}
