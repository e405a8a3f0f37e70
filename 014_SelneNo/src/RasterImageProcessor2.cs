/*
 * Fills pixels by passing this object, the rectangle, the bitmap and the inverted opacity data to
 * a shared script engine, together with a resource stream.
 */
using SelneNo.Shapes;
internal sealed class RasterImageProcessor2 : ImageOperationBase
{
	public RasterImageProcessor2(SelneNo.RasterImage model)
		: base(model)
	{
	}

	public override void FillPixels(SelneNo.Rectangle rectangle, System.Drawing.Bitmap originalBitmap, int[] invertedOpacityData)
	{
		object[] obj = new object[4] { this, rectangle, originalBitmap, invertedOpacityData };
		ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "Mo*?K`5T`]", obj);
	}
}
