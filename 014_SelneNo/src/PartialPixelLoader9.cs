/*
 * Bridges 32-bit and 64-bit ARGB partial loading. Int pixel blocks go to an inner
 * PartialArgb32Loader4 built on the same image, bounds and loader, while long pixel blocks go
 * through the ScanlineWriter base, whose WriteRow passes them to argb64Loader.Process64. Setup and
 * release each pass this instance, plus the constructor arguments for setup, as an object array to
 * an external call.
 */
using SelneNo;

internal sealed class PartialPixelLoader9 : ScanlineWriter<long[]>, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader, IValueCodec
{
	private readonly PartialArgb32Loader4 argb32Loader;

	private IPartialArgb64PixelLoader argb64Loader;

	public PartialPixelLoader9(RasterImage image, Rectangle bounds, IPartialArgb64PixelLoader loader, ImageOptionsBase options, bool flag)
		: base(image, bounds, options, flag, 0)
	{
		argb32Loader = new PartialArgb32Loader4(image, bounds, loader, options, flag, 0);
		// Runs after the inner 32-bit loader exists, passing this instance, image, bounds, loader
		// and options to the external call.
		InitializeLoader(image, bounds, loader, options);
	}

	public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
	{
		argb32Loader.Process(rectangle, pixels, start, end);
	}

	public void Process64(Rectangle rectangle, long[] pixels, Point start, Point end)
	{
		WriteBlock(rectangle, pixels);
	}

	public long Encode(long value)
	{
		IValueCodec codec = null;
		long num = 0L;
		// The result is 0 when argb64Loader is not an IValueCodec, otherwise that codec's encoded
		// value.
		if ((codec = argb64Loader as IValueCodec) != null)
		{
			num += codec.Encode(value);
		}
		return num;
	}

	protected override void ReleaseManagedResources()
	{
		object[] array = new object[1];
		object[] array2 = array;
		array2[0] = this;
		Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxyk(Resources.OpenResource(), StringDecoder.DecodeString(312486233), array2);
	}

	private void InitializeLoader(RasterImage image, Rectangle bounds, IPartialArgb64PixelLoader loader, ImageOptionsBase options)
	{
		object[] array = new object[5];
		object[] array2 = array;
		array2[0] = this;
		array2[1] = image;
		array2[2] = bounds;
		array2[3] = loader;
		array2[4] = options;
		Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxyk(Resources.OpenResource(), StringDecoder.DecodeString(312486361), array2);
	}

	protected override long[] CreateRowBuffer(Rectangle rectangle)
	{
		// One long per pixel of the whole rectangle, e.g. a 4 by 3 rectangle gives 12 entries.
		return new long[rectangle.Width * rectangle.Height];
	}

	protected override void WriteRow(Rectangle rectangle, long[] pixels)
	{
		argb64Loader.Process64(rectangle, pixels, rectangle.Location, rectangle.GetEndPoint());
	}
}
