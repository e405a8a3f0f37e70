using System;

/// <summary>
/// Base encoder that converts sample rows into bytes and hands them on row by row
/// </summary>
internal abstract class RowRenderer : EncoderBase, BitCursor, IRegionMapper
{
	#region Constructor
	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="settings">Settings</param>
	protected RowRenderer(IProcessor settings)
		: base(settings)
	{
	}
	#endregion

	#region Methods

	/// <summary>
	/// Converts sample values into bytes.
	/// </summary>
	/// <param name="imageSamples">An array containing samples</param>
	/// <param name="sampleStartPos">The start position in the sample array</param>
	/// <param name="pixels">Target buffer</param>
	/// <param name="pixelsStartPos">The start position in the target buffer</param>
	/// <param name="count">Count of samples to convert</param>
	public abstract void WriteBlock(long[] imageSamples, int sampleStartPos, byte[] pixels, int pixelsStartPos, int count);

	/// <summary>
	/// Convert sample values to array of bytes.
	/// </summary>
	/// <param name="imageSamples">An array containing image samples</param>
	/// <returns>An array of bytes with image data</returns>
	protected abstract byte[] ToBlock(long[] imageSamples);


	/// <summary>
	/// Renders the samples of a region row by row
	/// </summary>
	/// <param name="region">Region to render</param>
	/// <param name="imageSamples">An array containing image samples</param>
	/// <param name="origin">Origin</param>
	/// <param name="size">Size</param>
	public void RenderRows(ImageRegion region, long[] imageSamples, Extent origin, Extent size)
	{
		int h;
		byte[] pixs;
		object sync = syncMonitor?.AcquireMonitor();
		try
		{
			int byteCount = ComputeByteCount(region.Width());
			pixs = this.bufferPool.Allocate(byteCount);

			ImageRegion row = region;
			row.SetHeight(1);
			for (h = 0; h < region.Height(); h++)
			{
				WriteBlock(imageSamples, h * region.Width(), pixs, 0, region.Width());
				processor.Process(row, pixs, row.Location(), row.Size());
				int top = row.OffsetY();
				row.SetOffsetY(top + 1);
			}
			this.bufferPool.Free(pixs);
		}
		finally
		{
			syncMonitor?.ReleaseMonitor(sync);
		}
	}

	protected override byte[] ComputeByteCount(int[] imageSamples)
	{
		throw new NotSupportedException();
	}
	#endregion
}
