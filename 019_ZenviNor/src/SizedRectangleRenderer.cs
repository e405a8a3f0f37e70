/*
 * Processes a ShortPair element. In clip mode its area sets the clip bounds; otherwise cmhr
 * receives the area and a size built from its two values.
 */
using System;

using ZenviNor;

internal sealed class SizedRectangleRenderer : ProcessorBase2
{
	public override void Process(Element5 element, bool useClip, IRenderState state)
	{
		ShortPair pair = (object)element as ShortPair;
		if (pair == null)
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		}
		if (useClip)
		{
			state.SetClipBounds(pair.GetArea());
		}
		else
		{
			// The second value becomes the width and the first the height.
			state.GetBrush().cmhr((RectangleF)pair.GetArea(), (SizeF)new Size((int)pair.GetSecondValue(), (int)pair.GetFirstValue()));
		}
	}
}
