/*
 * Processes a RectangleElement2. With useClip its area becomes the state's clip bounds; otherwise
 * the area goes to the state brush's cmht. Any other element type throws ArgumentException.
 */
using System;

using ZenviNor;

internal sealed class RectangleRenderer5 : ProcessorBase2
{
	public override void Process(Element5 element, bool useClip, IRenderState state)
	{
		RectangleElement2 rectangle = (object)element as RectangleElement2;
		if (rectangle == null)
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		}
		if (useClip)
		{
			state.SetClipBounds(rectangle.GetArea());
		}
		else
		{
			state.GetBrush().cmht((RectangleF)rectangle.GetArea());
		}
	}
}
