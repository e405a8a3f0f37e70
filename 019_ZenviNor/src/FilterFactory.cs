/// <summary>
/// Picks a filter object for a format code. Codes 1, 2, 4 and 16 each get their own type, which
/// receives the flag and options, and any other code returns null.
/// </summary>
internal static class FilterFactory
{
	public static IRenderOptions2 CreateFilter(int format, bool option, IRenderOptions2 options)
	{
		IRenderOptions2 filter = null;

		switch (format)
		{
			case 1:
				filter = new MonochromeExpander(option, options);
				break;
			case 2:
				filter = new GrayscaleFilter(option, options);
				break;
			case 4:
				filter = new FourBitUnpacker(option, options);
				break;
			case 16:
				filter = new SixteenBitDecoder(option, options);
				break;
		}

		return filter;
	}
}
