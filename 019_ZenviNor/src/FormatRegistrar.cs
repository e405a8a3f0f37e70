/// <summary>
/// Construction registers two FormatHandler2 instances under two resource-string keys, and only the
/// second is explicitly enabled. The class reports the Wmf format, matches any handler that is a
/// FormatHandler2, and returns a new ImageExporter3 as its filter result.
/// </summary>
internal sealed class FormatRegistrar : ICadFilterWithCriteria, IDataProvider
{
	internal FormatRegistrar()
	{
		HandlerRegistry9.RegisterHandler(ResourceStrings2.GetString(-923312123), new FormatHandler2());
		string key = ResourceStrings2.GetString(-923696499);
		FormatHandler2 handler = new FormatHandler2();
		handler.SetEnabled(true);
		HandlerRegistry9.RegisterHandler(key, handler);
	}

	public ImageFormat5 Format
	{
		get
		{
			return ImageFormat5.Wmf;
		}
	}

	public bool Matches(CadRasterImage2 image, ImageBase handler)
	{
		return handler is FormatHandler2;
	}

	public IExporter GetFilterResult()
	{
		return new ImageExporter3();
	}
}
