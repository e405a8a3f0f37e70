/*
 * Supplies a stream filter that wraps the given stream in a StreamDataReader, plus the filter's
 * pooled name.
 */
using System.Runtime.CompilerServices;
using System.IO;

internal sealed class RunLengthFilter : StreamFilter
{
	protected override FilterOutputStream CreateFilter(Stream stream)
	{
		return new StreamDataReader(stream);
	}

	[SpecialName]
	protected override string GetFilterName()
	{
		return StringPool.Lookup(-187832032);
	}
}
