/*
 * Wraps bytes or a stream as a StreamBase and builds an EmbeddedPackage in OpenEntry. That package
 * pairs the primary item's eock() result with the stream of the secondary item at index 4, passed
 * through CompressionStreamFactory. Any IOException becomes a MailMergeException that keeps the
 * original as its inner exception.
 */
using System.IO;

internal sealed class EmbeddedStream : StreamBase
{
	public EmbeddedStream(byte[] data) : this(new MemoryStream(data, false))
	{
	}

	public EmbeddedStream(Stream stream) : base(stream)
	{
	}

	public EmbeddedPackage OpenEntry()
	{
		try
		{
			PackageParts parts = new PackageParts((IParagraphWalker)eqcs.dfcy(16));
			ResourcePair pair = parts.GetRelationships();
			Stream content = CompressionStreamFactory.cxzv(((IStreamSource2)pair.SecondaryAt(4)).OpenStream(), false);
			return new EmbeddedPackage(pair.Primary().eock(), content);
		}
		catch (IOException ex)
		{
			throw new MailMergeException(StringTable2.Lookup(-2077970758), ex);
		}
	}
}
