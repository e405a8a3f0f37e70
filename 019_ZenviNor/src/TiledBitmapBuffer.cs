/*
 * Resampler state holding area rectangles, offsets and an owned pixel buffer, which disposal
 * releases and clears so that a second release does nothing.
 */
using ZenviNor;
internal sealed class TiledBitmapBuffer : ResamplerBase
{
	private readonly Rectangle area;

	private PixelBuffer8<int> pixelBuffer;

	private Rectangle sourceArea;

	private Rectangle targetArea;

	private int rowOffset;

	private int columnOffset;

	protected override void ReleaseManagedResources()
	{
		ReleaseBuffer();
		base.ReleaseManagedResources();
	}

	private void ReleaseBuffer()
	{
		if (pixelBuffer != null)
		{
			pixelBuffer.Dispose();
			pixelBuffer = null;
		}
	}

	private sealed class ScanlineFiller
	{
		public int value;

		public int count;

		/// <summary>
		/// Writes value into the first count ints at destination, so the caller must provide at
		/// least that many.
		/// </summary>
		internal unsafe void FillRow(int* destination, int* source)
		{
			for (int i = 0; i < count; i++)
			{
				destination[i] = value;
			}
		}
	}
}
