/*
 * Requires a BoundedElement2 and otherwise throws ArgumentException naming both types. When
 * applyClip is set, it passes the render state a clip Rectangle built from dspj's X and Y, dsph
 * and dspf.
 */
using System;
using ZenviNor;

internal sealed class RectangleElementExporter : ProcessorBase2
{
	public override void Process(Element5 element, bool applyClip, IRenderState renderState)
	{
		BoundedElement2 bounded = element as BoundedElement2;
		if (bounded == null)
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		}
		if (applyClip)
		{
			renderState.SetClipBounds(new Rectangle(bounded.dspj().X, bounded.dspj().Y, bounded.dsph(), bounded.dspf()));
		}
	}
}
