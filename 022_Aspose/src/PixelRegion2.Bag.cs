using Aspose.PSD;

/// <summary>
/// Pairs a rectangle with an int pixel array, storing the array reference as given.
/// </summary>
internal sealed class PixelRegion2
{
	#region --- Fields ---

	private readonly Rectangle rectangle;

	private readonly int[] pixels;
	#endregion

	public PixelRegion2(Rectangle rectangle, int[] pixels)
	{
		this.rectangle = rectangle;
		this.pixels = pixels;
	}
}
