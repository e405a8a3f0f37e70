using System.IO;

internal sealed class StreamLoader2
{
	public StreamContext Load(Stream stream, PageSize2 options)
	{
		OptionsValidator.ValidateStreamOptions(stream, (HandlerBase)options);
		Stream result = new SwapPageFactory().GetFactory(options.GetPayload()).Open(stream, options);
		// Rewinds the opened stream so readers of the returned context start at the beginning.
		StreamUtilities2.ResetPosition(result);
		return new StreamContext(result, options.GetPayload());
	}
}
