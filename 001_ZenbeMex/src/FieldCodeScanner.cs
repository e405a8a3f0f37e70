/// <summary>
/// Reports whether a page image holds a RenderImage command whose RenderSettings pass cypd().
/// ScanForMatch creates a scanner and lets its RecordParser run eqam(), which calls IsAvailable
/// back for each record. It then returns the flag that the callback sets.
/// </summary>
internal sealed class FieldCodeScanner : IAvailability
{
	private bool found;

	private readonly RecordParser parser;

	private FieldCodeScanner(PageImageInfo info)
	{
		parser = new RecordParser(info, this);
	}

	internal static bool ScanForMatch(PageImageInfo info)
	{
		FieldCodeScanner scanner = new FieldCodeScanner(info);
		scanner.parser.eqam();
		return scanner.found;
	}

	bool IAvailability.IsAvailable()
	{
		if (parser.achf().bqse() == CommandCode.RenderImage)
		{
			RenderSettings settings = new RenderSettings(true);
			settings.cypb(parser.achg());
			if (settings.cypd())
			{
				found = true;
			}
		}
		return true;
	}
}
