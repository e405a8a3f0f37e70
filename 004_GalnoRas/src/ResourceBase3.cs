/*
 * Wraps a root term and an entry provider. Names come from the head text of either one, the
 * definition comes from the root's tail, and streams and raw bytes come from the provider.
 * Subclasses supply Load, and ReadBytes encodes its stream into bytes.
 */
using System;
using System.IO;

internal abstract class ResourceBase3
{
	internal CssValueTerm root;
	internal IEntryProvider2 entryProvider;
	private byte[] rawBytes;

	public abstract NamedBufferedStream Load(ICipherParameters p0);

	internal SerializedBytes cache = new SerializedBytes();

	internal ResourceBase3(CssValueTerm a, IEntryProvider2 b)
	{
		root = a;
		entryProvider = b;
	}

	internal string GetName()
	{
		var a = this.entryProvider.Entry();
		return a.GetHead().GetText();
	}

	public SerializedBytes GetCache()
	{
		return cache;
	}

	public CssValueTerm GetDocument()
	{
		return root;
	}

	public string GetDocumentName()
	{
		return root.GetHead().GetText();
	}

	public PdfObject GetDefinition()
	{
		AsnEncodable tail = root.GetTail();
		if (tail != null)
		{
			// A root with no tail gives null rather than an error.
			return tail.GetContent();
		}
		return null;
	}

	internal NamedBufferedStream ReadStream(KeyParameter a)
	{
		NamedBufferedStream result = default(NamedBufferedStream);
		ContentReader2 reader = entryProvider.FindEntry(a);
		try
		{
			// An IOException while opening is rethrown as ContentException, with the original kept
			// as the inner exception.
			result = new NamedBufferedStream(reader.OpenStream());
		}
		catch (IOException ex)
		{
			throw new ContentException("error getting .", ex);
		}
		return result;
	}

	public byte[] ReadBytes(ICipherParameters a)
	{
		byte[] result = default(byte[]);
		try
		{
			result = CmsEnvelopeEncoder.Encode(Load(a).GetStream());
		}
		catch (IOException ex)
		{
			// The IOException text goes into the message only, not as an inner exception.
			throw new Exception("unable to parse internal stream: " + ex);
		}
		return result;
	}

	public byte[] GetRawBytes()
	{
		// The source is read once when it is an IByteSink. For any other source rawBytes stays
		// null, and each later call checks again.
		if (rawBytes == null)
		{
			object obj = entryProvider.Source();
			if (obj is IByteSink)
			{
				rawBytes = ByteSinkHelper.ToArray((IByteSink)obj);
			}
		}
		return ArrayUtilities.CloneBytes(rawBytes);
	}
}
