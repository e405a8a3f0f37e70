/*
 * Connects an ARGB raster image to its pixel store. Saving and conversion are passed by name to an
 * invoker obtained from Resources, with this instance as the first argument. Storage is an
 * Int32Raster, and its cache is an Argb32RegionWriter.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ArgbRasterSource : RasterDataImage<int>
{
	public override void SaveArgb32Pixels(Rectangle rectangle, int[] pixels)
	{
		object[] arguments = new object[3];
		arguments[0] = this;
		arguments[1] = rectangle;
		arguments[2] = pixels;
		Resources.GetInvoker().InvokeAction(Resources.OpenResource(), "2E!BL1,CVH", arguments);
	}

	public override IImageLoader2 Convert(RasterImage image)
	{
		object[] arguments = new object[2];
		arguments[0] = this;
		arguments[1] = image;
		return (IImageLoader2)Resources.GetInvoker().InvokeFunction(Resources.OpenResource(), "!&cYk1,CVG", arguments);
	}

	protected override ChunkedRasterLoader<int> CreateCache(bool value, PixelBuffer3<int> buffer)
	{
		// The cast assumes the buffer came from CreateDataContainer; any other PixelBuffer3<int>
		// throws InvalidCastException.
		return new Argb32RegionWriter(value, (Int32Raster)buffer);
	}

	protected override PixelBuffer3<int> CreateDataContainer(int width, int height, BufferPool2 pool)
	{
		return new Int32Raster(width, height, pool);
	}
}
