/*
 * Handles only PointNode3 elements and throws ArgumentException for anything else.
 */
using System;
using ZenviNor;

internal sealed class PointRenderer : ProcessorBase2
{
	public override void Process(Element5 handledImage, bool isModify, IRenderState imageSaveOptions)
	{
		PointNode3 basePath = handledImage as PointNode3;
		if (basePath == null)
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + handledImage.GetType().Name);
		}
		// In modify mode, only the origin is set. Otherwise the point goes, as a PointF, to the
		// brush's cmho with cmhk().brjy(), and then to cmif.
		if (isModify)
		{
			imageSaveOptions.SetOrigin(basePath.fgdm());
			return;
		}
		Point point = basePath.fgdm();
		imageSaveOptions.GetBrush().cmho(imageSaveOptions.GetBrush().cmhk().brjy(), (PointF)point);
		imageSaveOptions.GetBrush().cmif((PointF)point);
	}
}
