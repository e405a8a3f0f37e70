/*
 * Ignores the stream, replaces the context with a ContextReader around it, and reports success.
 */
using System.IO;

internal sealed class StreamWrapperFactory : StreamLoaderBase
{
	public StreamWrapperFactory()
	{
	}

	internal override bool Wrap(ref ReadContext context, Stream stream)
	{
		context = new ContextReader(context);
		return true;
	}
}
