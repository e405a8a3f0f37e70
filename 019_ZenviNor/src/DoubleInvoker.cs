using System;

/// <summary>
/// Registers the raster image loader twice.
/// </summary>
[DrawingPlugin]
internal sealed class DoubleInvoker : PluginBase
{
	/// <summary>
	/// Registers the loader.
	/// </summary>
	public void Refresh()
	{
		try
		{
			// Rethrowing keeps the second registration from running when the first fails.
			RasterImageLoader4.Register();
		}
		catch (System.Exception)
		{
			throw;
		}
		RasterImageLoader4.Register();
	}
}
