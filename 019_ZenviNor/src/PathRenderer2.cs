/*
 * Accepts only ZbdHolder elements and throws ArgumentException naming both types for anything
 * else. It passes the holder's dput() and Payload() to the brush through bfcf().aseu.
 */
using System;

internal sealed class PathRenderer2 : ProcessorBase2
{
	public override void Process(Element5 handledImage, bool isModify, IRenderState imageSaveOptions)
	{
		ZbdHolder holder = handledImage as ZbdHolder;
		if (holder == null)
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + handledImage.GetType().Name);
		}
		imageSaveOptions.GetBrush().bfcf().aseu(holder.dput(), holder.Payload());
	}
}
