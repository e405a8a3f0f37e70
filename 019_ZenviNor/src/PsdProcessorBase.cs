/*
 * Base for processors that need an RGB or CMYK source and an item implementing IEnableToggle. The
 * constructor passes items to bkyn, takes the first IEnableToggle item as the converter, then
 * checks the colour mode. Either failure disposes the base and throws ColorModeException.
 * IsEnabled and SetEnabled forward to the converter's crga and crgb.
 */
using ZenviNor.FileFormats.Psd;

[MarkedCode]
internal abstract partial class PsdProcessorBase : ColorBalanceBase
{
	internal PsdProcessorBase(ImageSource source, ColorItem[] items) : base(source, null, items)
	{
		this.bkyn(items);
		// The converter check runs before the mode check, so an input that fails both reports the
		// missing converter.
		this.FindColorConverter(items);
		this.ValidateColorMode(source);
	}

	public bool IsEnabled()
	{
		bool enabled = this.GetColorConverter().crga();
		return enabled;
	}

	public void SetEnabled(bool enabled)
	{
		this.GetColorConverter().crgb(enabled);
	}

	internal IEnableToggle GetColorConverter()
	{
		return this.bqpt;
	}

	private void SetColorConverter(IEnableToggle converter)
	{
		this.bqpt = converter;
	}

	private void ValidateColorMode(ImageSource source)
	{
		ColorModes colorMode = source.btvo();
		if (colorMode == ColorModes.Rgb || colorMode == ColorModes.Cmyk)
		{
			// The mode is stored in bqps only once it is known to be Rgb or Cmyk.
			this.bqps = source.btvo();
		}
		else
		{
			base.Dispose();
			throw new ColorModeException(StringTable.GetString(-933797737));
		}
	}

	private void FindColorConverter(ColorItem[] items)
	{
		foreach (ColorItem item in items)
		{
			if (item is IEnableToggle)
			{
				this.SetColorConverter((IEnableToggle)item);
				break;
			}
		}
		if (this.GetColorConverter() == null)
		{
			base.Dispose();
			throw new ColorModeException(StringTable.GetString(-933796061));
		}
	}
}
