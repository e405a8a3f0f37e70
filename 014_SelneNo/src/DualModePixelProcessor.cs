/// <summary>
/// Sends each ProcessRow call to one of two subclass implementations, chosen by whether the target
/// format is 16-bit 565 RGB.
/// </summary>
internal abstract class DualModePixelProcessor : PixelConverter2
{
	/// <summary>
	/// Set only in OnInitialized. Until that runs it stays false, and rows go to ProcessRowDefault.
	/// </summary>
	private bool is565;
	protected abstract void ProcessRowDefault(byte[] source, int sourceOffset, int sourceStride, int width, int height, byte[] destination, int destinationOffset, int destinationStride);
	protected abstract void ProcessRow565(byte[] source, int sourceOffset, int sourceStride, int width, int height, byte[] destination, int destinationOffset, int destinationStride);
	protected DualModePixelProcessor()
	{
	}
	protected override void ProcessRow(byte[] source, int sourceOffset, int sourceStride, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		if (!this.is565)
		{
			this.ProcessRowDefault(source, sourceOffset, sourceStride, width, height, destination, destinationOffset, destinationStride);
			return;
		}
		this.ProcessRow565(source, sourceOffset, sourceStride, width, height, destination, destinationOffset, destinationStride);
	}

	protected override void OnInitialized()
	{
		// Recomputed each time OnInitialized runs, so a changed target format takes effect at that
		// point.
		this.is565 = (this.targetFormat == SelneNo.PixelDataFormat.Rgb16Bpp565);
	}
}
