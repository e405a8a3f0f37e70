/*
 * Parser node for a primitive octet string: its content can be read as a stream, or read in full
 * by CreateCollection, which wraps any IOException.
 */
using System;
using System.Linq;
using System.IO;

internal sealed class ContentReader3 : StreamSourceBase, CurrentItem
{
	private readonly SubStream content;

	internal ContentReader3(SubStream source)
	{
		content = source;
	}

	public Stream GetContentStream()
	{
		return content;
	}

	public Asn1Object CreateCollection()
	{
		try
		{
			return new AsnOctetString(content.mfo());
		}
		catch (IOException ex)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188222355) + ex.Message, ex);
		}
	}
}
