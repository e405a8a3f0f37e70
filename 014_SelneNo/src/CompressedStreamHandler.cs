/*
 * Wraps streams in a WriteOnlyStream and, when configuring, registers a pair of decoded strings on
 * the IndexWriter.
 */
using System.IO;

internal sealed class CompressedStreamHandler : StreamFilter2
{
	internal override Stream __n90f856f23a34c56beaa4f1d2(Stream stream)
	{
		return new WriteOnlyStream(stream);
	}

	internal override void Configure(IndexWriter writer)
	{
		writer.bfeq(StringDecoder.DecodeString(312835239), StringDecoder.DecodeString(312835115));
	}
}
