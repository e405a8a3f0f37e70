/// <summary>
/// Accepts only a RectangleHolder and otherwise throws ArgumentException. The holder's area sets
/// the clip bounds when useClip is true, and otherwise goes to the brush's cmhp.
/// </summary>
internal sealed class RectangleShapeSerializer : ProcessorBase2
{
	public override void Process(Element5 element, bool useClip, IRenderState state)
	{
		if (!(element is RectangleHolder holder))
		{
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		}
		if (useClip)
		{
			state.SetClipBounds(holder.GetArea());
		}
		else
		{
			state.GetBrush().cmhp(holder.GetArea());
		}
	}
}
