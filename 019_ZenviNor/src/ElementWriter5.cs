/*
 * Copies an element's bounds onto the brush of the render state. Only BoundsHolder elements are
 * accepted; any other element raises ArgumentException, and the message names both types.
 */
using System;

internal sealed class ElementWriter5 : ProcessorBase2
{
	public override void Process(Element5 element, bool flag, IRenderState state)
	{
		BoundsHolder holder = element as BoundsHolder;
		if (holder == null)
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		}
		state.GetBrush().SetBounds(holder.GetBounds());
	}
}
