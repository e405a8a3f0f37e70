/*
 * Writes pixel values by loading them into a range created by the handler and passing that range
 * to the handler's processor with the output stream.
 */
using System.IO;

internal sealed class PixelWriter : ImageExporterBase
{
	private MailViewHandler Handler
	{
		get
		{
			return this.handler;
		}
	}

	protected internal override void WritePixels(int[] pixels, Stream output)
	{
		IndexRange range = this.Handler.CreateQuery();
		range.Values(pixels);
		this.Handler.GetProcessor().Write(output, range);
	}

	private readonly MailViewHandler handler;
}
