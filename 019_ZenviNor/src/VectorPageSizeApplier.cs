/*
 * Fills in the raster options' page size from dispatched messages, but only for a dimension that
 * is not yet positive. A LengthOption sets PageWidth, and a StrokeWidthSetting sets PageHeight. A
 * message is ignored if the options or their VectorRasterizationOptions are null, if it is
 * incomplete, or if its value is NaN or not positive. An existing positive size is never
 * overwritten.
 */
using ZenviNor.ImageOptions;

internal sealed class VectorPageSizeApplier : IMessageSink
{
	private ImageOptionsBase options;

	internal VectorPageSizeApplier(ImageOptionsBase options)
	{
		this.options = options;
	}

	public void Dispatch(LengthOption option)
	{
		if (options == null)
		{
			return;
		}
		if (options.VectorRasterizationOptions == null)
		{
			return;
		}
		if (options.VectorRasterizationOptions.PageWidth > 0f)
		{
			return;
		}
		if (!option.IsComplete())
		{
			return;
		}
		if (double.IsNaN(option.GetLength()))
		{
			return;
		}
		if (option.GetLength() <= 0.0)
		{
			return;
		}
		options.VectorRasterizationOptions.PageWidth = (float)option.GetLength();
	}

	public void Dispatch(StrokeWidthSetting setting)
	{
		if (options == null)
		{
			return;
		}
		if (options.VectorRasterizationOptions == null)
		{
			return;
		}
		if (options.VectorRasterizationOptions.PageHeight > 0f)
		{
			return;
		}
		if (!setting.IsComplete())
		{
			return;
		}
		if (double.IsNaN(setting.GetWidth()))
		{
			return;
		}
		if (setting.GetWidth() <= 0.0)
		{
			return;
		}
		options.VectorRasterizationOptions.PageHeight = (float)setting.GetWidth();
	}
}
