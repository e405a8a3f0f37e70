/*
 * Accepts only ResourceHolder8 elements and passes the holder's dput result and resource to aseu
 * on the render state's brush; any other element throws ArgumentException naming both types.
 */
using System;

internal sealed class GraphicsObjectHandler : ProcessorBase2
{
	public override void Process(Element5 element, bool flag, IRenderState state)
	{
		ResourceHolder8 holder = element as ResourceHolder8;
		if (holder == null)
		{
			throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		}
		state.GetBrush().bfcf().aseu(holder.dput(), holder.GetResource());
	}
}
