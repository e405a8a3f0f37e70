/*
 * Opens a ContentStream over the stored locator and reads it fully into a ChunkedByteArray; an
 * IOException while reading becomes a DataException carrying the original message and cause.
 */
using System.IO;
internal sealed class ContentSourceLoader : StreamSourceBase, CurrentItem
{
	private readonly ContentLocator locator;

	public Stream OpenStream()
	{
		return new ContentStream(locator);
	}

	internal ContentSourceLoader(ContentLocator locator)
	{
		this.locator = locator;
	}

	public Asn1Object LoadDocument()
	{
		Asn1Object result = null;
		try
		{
			result = new ChunkedByteArray(StreamHelpers.ReadAllBytes(OpenStream()));
		}
		catch (IOException ex)
		{
			throw new DataException(StringPool.Lookup(-188222355) + ex.Message, ex);
		}
		return result;
	}
}
