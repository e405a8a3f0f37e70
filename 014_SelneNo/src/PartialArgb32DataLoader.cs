/*
 * Serves ARGB32 pixel areas of a TIFF frame by decoding its JPEG data once, on first use, and
 * passing each requested area's pixels and corner points to the supplied pixel loader; releasing
 * resources disposes the decoder.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.FileManagement;


internal sealed class PartialArgb32DataLoader : TiffTileReader2
{
	private readonly IPartialArgb32PixelLoader pixelLoader;

	private JpegFromTiffLoader jpegLoader;

	public PartialArgb32DataLoader(TiffStreamReader streamReader, IPartialArgb32PixelLoader pixelLoader, long offset, TiffImageFrame frame) : base(streamReader, offset, frame)
	{
		this.pixelLoader = pixelLoader;
	}

	public override void ProcessArea(Rectangle area)
	{
		if (jpegLoader == null)
		{
			jpegLoader = JpegFromTiffLoader.LoadFromTiff(FrameInfo, Reader, StreamOffset);
		}

		int[] pixels = jpegLoader.GetJpegImage().LoadArgb32Pixels(area);
		pixelLoader.Process(area, pixels, new Point(area.X, area.Y), new Point(area.Right, area.Bottom));
	}

	public override ulong GetBytesPerSample()
	{
		// Four bytes, the size of each ARGB int in the pixel array.
		return 4ul;
	}

	protected override void ReleaseManagedResources()
	{
		if (jpegLoader != null)
		{
			jpegLoader.Dispose();
			// Cleared after disposal so that a later ProcessArea reloads the JPEG instead of using
			// a disposed loader.
			jpegLoader = null;
		}

		base.ReleaseManagedResources();
	}
}
