/*
 * Maps a save format, or the format held in save options, to an HTML or text saver; any other
 * format throws InvalidOperationException.
 */
using ZenbeMex;
using ZenbeMex.Saving;

// Static factory.
internal static class SaverFactory
{
	// Create saver from save format.
	internal static INodeNamer CreateSaver(SaveFormat format)
	{
		switch (format)
		{
			case SaveFormat.Html:
				return new NodeHtmlExporter();
			case SaveFormat.Text:
				return new TxtSaver();
			default:
				throw new System.InvalidOperationException(StringTable2.Lookup(-2076436846));
		}
	}

	// Create saver from save options.
	internal static INodeNamer CreateSaver(SaveOptions saveOptions)
	{
		switch (saveOptions.SaveFormat)
		{
			case SaveFormat.Html:
				// The options are cast to the type matching their SaveFormat, so options whose
				// concrete type does not match throw InvalidCastException.
				return new NodeHtmlExporter((HtmlSaveOptions)saveOptions);
			case SaveFormat.Text:
				return new TxtSaver((TxtSaveOptions)saveOptions);
			default:
				throw new System.InvalidOperationException(StringTable2.Lookup(-2076436846));
		}
	}
}
