/*
 * Forwards ARGB32 pixel blocks to a wrapped loader. Process hands each block to the base
 * ScanlineWriter through WriteBlock, and the WriteRow override passes data on to the wrapped
 * loader with the rectangle's location and end point. Setup and release are both dispatched
 * through BridgeInvoker.cxyk with an id string and their arguments.
 */
using System.IO;
using SelneNo;

internal class PartialArgb32Loader4 : ScanlineWriter<int[]>, IPartialArgb32PixelLoader, INormalizer
{
	private IPartialArgb32PixelLoader loader;

	public PartialArgb32Loader4(RasterImage image, Rectangle bounds, IPartialArgb32PixelLoader loader, ImageOptionsBase options, bool flag = false, int value = 0)
		: base(image, bounds, options, flag, value)
	{
		Initialize(image, bounds, loader, options);
	}

	public void Process(Rectangle rect, int[] argb32Data, Point imageDataOffset, Point imageDataStride)
	{
		WriteBlock(rect, argb32Data);
	}

	public long Normalize(long value)
	{
		// Returns 0 when the wrapped loader does not implement INormalizer.
		INormalizer normalizer = loader as INormalizer;
		if (normalizer == null)
		{
			return 0L;
		}
		return normalizer.Normalize(value);
	}

	protected override void ReleaseManagedResources()
	{
		BridgeInvoker invoker = Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd();
		Stream stream = Resources.OpenResource();
		string id = "8i&:]1,CUK";
		invoker.cxyk(stream, id, new object[1] { this });
	}

	private void Initialize(RasterImage image, Rectangle bounds, IPartialArgb32PixelLoader loader, ImageOptionsBase options)
	{
		BridgeInvoker invoker = Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd();
		Stream stream = Resources.OpenResource();
		string id = "))F*,1,CUJ";
		invoker.cxyk(stream, id, new object[5] { this, image, bounds, loader, options });
	}

	protected override void WriteRow(Rectangle rect, int[] data)
	{
		loader.Process(rect, data, rect.Location, rect.GetEndPoint());
	}

	protected override int[] CreateRowBuffer(Rectangle rect)
	{
		// One int per pixel, so a 4×3 rectangle gets 12 entries.
		return new int[rect.Width * rect.Height];
	}
}
