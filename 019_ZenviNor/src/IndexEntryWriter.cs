/// <summary>
/// Reads the linked item of a LinkedItemHolder as an int and sets it as the index of the brush's
/// index context; any other element type raises ArgumentException.
/// </summary>
internal sealed class IndexEntryWriter : ProcessorBase2
{
	public override void Process(Element5 element, bool flag, IRenderState state)
	{
		LinkedItemHolder holder = element as LinkedItemHolder;
		if (holder == null)
		{
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		}
		state.GetBrush().GetIndexContext().SetIndex((int)holder.GetLinkedItem());
	}
}
