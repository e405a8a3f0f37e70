/*
 * In raster measure mode, replaces a shape group with a single PNG image node centred on the
 * group's bounds, rendered through a processor built from itemState. In any other mode, or when
 * MathUtil.adyg holds for the width or the height, the group is returned unchanged.
 */
using System.Drawing;

internal sealed class EffectRenderer : EffectBase3
{
	private readonly ItemState itemState;

	public EffectRenderer(ItemState state, RenderContext2 context)
		: base(context)
	{
		itemState = state;
	}

	public override GroupShape4 ApplyEffect(GroupShape4 group)
	{
		if (epah().GetPageSettings() != MeasureMode.Raster)
		{
			return group;
		}
		return RenderToImage(group);
	}

	private GroupShape4 RenderToImage(GroupShape4 group)
	{
		RectangleF bounds = epag().ejfk(group);
		if (MathUtil.adyg(bounds.Width) || MathUtil.adyg(bounds.Height))
		{
			return group;
		}
		byte[] imageBytes;
		using (Bitmap2 bitmap = new Bitmap2(epag(group)))
		{
			ImageEncoder encoder = new ImageEncoder(bitmap);
			((IProcessor)ObjectFactory2.CreateWrapper(itemState.Store(), epah().GetNodeTree())).Process(encoder, BlockKind3.Png, null);
			imageBytes = encoder.ajsg();
		}
		ImageData3 imageData = ByteTransform.abon(imageBytes);
		// The image's pixel width and height are each divided by the page scale factor to give the
		// node size.
		SizeF size = new SizeF((float)imageData.evvj() / epah().GetScaleFactor(), (float)imageData.evvk() / epah().GetScaleFactor());
		// Centres the image on the bounds: with X 10, width 20 and an image width of 24, x = 10 -
		// (24 - 20) / 2 = 8.
		float x = bounds.X - (size.Width - bounds.Width) / 2f;
		float y = bounds.Y - (size.Height - bounds.Height) / 2f;
		GroupShape4 result = new GroupShape4(null);
		result.bwow(new ImageNode2(new PointF(x, y), size, imageBytes));
		return result;
	}
}
