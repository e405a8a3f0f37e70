/*
 * Chains a pixel loader to a saver, so each chunk is first processed by the wrapped loader and
 * then written through the saver. When the loader also holds a value, that value is captured
 * before the call and restored if either step throws, and then the exception is rethrown.
 */
using Aspose.PSD;

internal sealed class ChainedPixelLoader : IPartialArgb32PixelLoader
{
	public ChainedPixelLoader(IArgbPixelSaver saver, IPartialArgb32PixelLoader loader)
	{
		this.saver = saver;
		this.loader = loader;
	}

	public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
	{
		if (!(this.loader is IValueHolder))
		{
			this.ProcessAndSave(pixelsRectangle, pixels, start, end);
			return;
		}
		IValueHolder holder = (IValueHolder)this.loader;
		object value = holder.GetValue();
		try
		{
			this.ProcessAndSave(pixelsRectangle, pixels, start, end);
		}
		catch
		{
			holder.SetValue(value);
			throw;
		}
	}

	public void ProcessAndSave(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
	{
		// The order matters, because the saver must receive the pixels after the loader has
		// changed them.
		this.loader.Process(pixelsRectangle, pixels, start, end);
		this.saver.SaveArgb32Pixels(pixelsRectangle, pixels);
	}

	private readonly IArgbPixelSaver saver;

	private readonly IPartialArgb32PixelLoader loader;
}
