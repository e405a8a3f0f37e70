/*
 * Codec whose two methods return the given stream unchanged.
 */
using System.IO;

internal sealed class PassthroughFilter : Codec
{
	public Stream Passthrough(Stream a)
	{
		return a;
	}

	public Stream PassthroughAlt(Stream a)
	{
		return a;
	}
}
