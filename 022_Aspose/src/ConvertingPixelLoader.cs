/*
 * Adapts a raw-data loader to take ARGB32 pixels: subclasses turn the int pixels into bytes in
 * ConvertPixels, and the result goes to the wrapped loader.
 */
using Aspose.PSD;

internal abstract class ConvertingPixelLoader : IPartialArgb32PixelLoader
{
	private readonly IPartialRawDataLoader loader;
	private readonly IValueHolder valueHolder;

	protected abstract byte[] ConvertPixels(int[] pixels);

	protected ConvertingPixelLoader(IPartialRawDataLoader rawDataLoader)
	{
		loader = rawDataLoader;
		valueHolder = rawDataLoader as IValueHolder;
	}

	public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
	{
		// If the loader also holds a value, a failed call restores that value before rethrowing.
		if (valueHolder != null)
		{
			var savedValue = valueHolder.GetValue();
			try
			{
				loader.Process(rectangle, ConvertPixels(pixels), start, end);
			}
			catch
			{
				valueHolder.SetValue(savedValue);
                throw;
			}
		}
		else
		{
            loader.Process(rectangle, ConvertPixels(pixels), start, end);
		}
	}
}
