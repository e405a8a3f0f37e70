/*
 * Writes pixel tiles through one JpegTileEncoder, built on the first WritePixels call from that
 * call's panel and the directory data. ReleaseResources disposes the encoder and clears it before
 * the base cleanup runs.
 */
using ZenviNor;
internal sealed class ImageDecoder : PixelWriter3
{
	private readonly int width;

	private readonly int height;

	private JpegTileEncoder tileEncoder;

	public ImageDecoder(TiffImageOptions options, int width, int height) : base(options, width, height)
	{
		this.width = width;
		this.height = height;
	}

	public override void WritePixels(int[] pixels, Rectangle bounds, IPanelView panel)
	{
		if (tileEncoder == null)
		{
			tileEncoder = new JpegTileEncoder(width, height, panel, GetDirectory(), GetData());
		}
		tileEncoder.WriteTile(pixels, bounds);
	}

	protected override void ReleaseResources()
	{
		if (tileEncoder != null)
		{
			tileEncoder.Dispose();
			tileEncoder = null;
		}
		base.ReleaseResources();
	}
}
