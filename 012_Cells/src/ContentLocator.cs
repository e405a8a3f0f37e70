/*
 * Reads ASN.1 BER-encoded elements from a stream one at a time and turns each into a parser node,
 * choosing the node type from the identifier byte's class and constructed bits and from the tag
 * number. A definite length bounds the content with a SubStream under a nested locator. An
 * indefinite length wraps the source in a LookaheadReader, and the node-creation methods check for
 * that reader to pick indefinite-length node types. ReadAllNodes drains a locator by calling
 * ReadNode until it returns null.
 */
using System;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed partial class ContentLocator
{
	private readonly Stream stream;

	/// <summary>
	/// Upper bound passed to length decoding and to every nested SubStream or LookaheadReader.
	/// </summary>
	private readonly int limit;

	/// <summary>
	/// Sixteen scratch buffers that are reused for every non-octet-string primitive this locator
	/// decodes.
	/// </summary>
	private readonly byte[][] buffers;

	public ContentLocator(Stream stream, int limit)
	{
		if (!stream.CanRead)
		{
			throw new ArgumentException(StringPool.Lookup(-188222895), StringPool.Lookup(-188222916));
		}
		this.stream = stream;
		this.limit = limit;
		buffers = new byte[16][];
	}

	/// <summary>
	/// Maps tags 4, 8, 16 and 17 to parser nodes sharing this locator. ReadNode and
	/// CreateNodeFromFlags call it only when the source is a LookaheadReader. Any other tag throws
	/// with the tag number in the message.
	/// </summary>
	internal CurrentItem CreateNodeByTag(int tag)
	{
		switch (tag)
		{
		case 4:
			return new ContentSourceLoader(this);
		case 8:
			return new ProviderAdapter(this);
		case 16:
			return new ListNode3(this);
		case 17:
			return new ProxyWrapper(this);
		default:
			throw new DecodeException2(StringPool.Lookup(-188222975) + tag.ToString(StringPool.Lookup(-187706924)));
		}
	}

	/// <summary>
	/// Over a LookaheadReader only constructed encodings are accepted. Otherwise a primitive
	/// encoding is allowed only for tag 4, constructed tags 4, 16 and 17 get definite-length nodes,
	/// and every other combination throws.
	/// </summary>
	internal CurrentItem CreateNodeFromFlags(bool constructed, int tag)
	{
		if (stream is LookaheadReader)
		{
			if (!constructed)
			{
				throw new IOException(StringPool.Lookup(-188219700));
			}
			return CreateNodeByTag(tag);
		}
		if (constructed)
		{
			switch (tag)
			{
			case 16:
				return new SequenceNode2(this);
			case 4:
				return new ContentSourceLoader(this);
			case 17:
				return new ConstructedSetNode(this);
			}
		}
		else
		{
			switch (tag)
			{
			case 16:
				throw new DecodeException2(StringPool.Lookup(-188222799));
			case 4:
				return new ContentReader3((SubStream)stream);
			case 17:
				throw new DecodeException2(StringPool.Lookup(-188222744));
			}
		}
		throw new DecodeException2(StringPool.Lookup(-188222094));
	}

	/// <summary>
	/// Primitive content becomes an octet string with the first flag false. Constructed content is
	/// read in full, and the first flag is true only when exactly one child was read. With zero or
	/// several children, they are wrapped as one object: the LookaheadReader variant or a DER
	/// sequence.
	/// </summary>
	internal Asn1Object ReadCollection(bool constructed, int tag)
	{
		if (!constructed)
		{
			return new AsnContextTag(false, tag, new AsnOctetString(((SubStream)stream).mfo()));
		}
		ElementCollection elements = ReadAllNodes();
		if (stream is LookaheadReader)
		{
			if (elements.xgz() != 1)
			{
				return new CollectionSerializer(false, tag, NodeWrapper.Create(elements));
			}
			return new CollectionSerializer(true, tag, elements[0]);
		}
		if (elements.xgz() != 1)
		{
			return new AsnContextTag(false, tag, DerSequence.bgpb(elements));
		}
		return new AsnContextTag(true, tag, elements[0]);
	}

	public CurrentItem ReadNode()
	{
		// A return of -1 means end of stream, reported as null; ReadAllNodes relies on that to
		// stop.
		int header = stream.ReadByte();
		if (header == -1)
		{
			return null;
		}
		// Has an effect only when the source is a LookaheadReader; other streams are left alone.
		SetPassThrough(false);
		int tag = BinaryRecordReader.bata(stream, header);
		// Bit 0x20 is the constructed flag. The class bits 0x40 and 0x80 are tested with 0x40
		// first, so a byte with both set takes the 0x40 branch.
		bool constructed = (header & 0x20) != 0;
		ContentLocator locator;
		// The flag is true only for tags 4, 8, 16 and 17; a negative length is treated below as
		// indefinite.
		int length = BinaryRecordReader.bata(stream, limit, tag == 4 || tag == 16 || tag == 17 || tag == 8);
		if (length < 0)
		{
			// An indefinite length is accepted only for constructed encodings; a primitive element
			// with one throws IOException.
			if (!constructed)
			{
				throw new IOException(StringPool.Lookup(-188219700));
			}
			locator = new ContentLocator(new LookaheadReader(stream, limit), limit);
			if ((header & 0x40) != 0)
			{
				return new IndefiniteNode(tag, locator);
			}
			if ((header & 0x80) != 0)
			{
				return new SourceSlot(true, tag, locator);
			}
			return locator.CreateNodeByTag(tag);
		}
		SubStream content = new SubStream(stream, length, limit);
		if ((header & 0x40) != 0)
		{
			return new TaggedObject(constructed, tag, content.mfo());
		}
		if ((header & 0x80) != 0)
		{
			return new SourceSlot(constructed, tag, new ContentLocator(content));
		}
		if (constructed)
		{
			switch (tag)
			{
			case 4:
				return new ContentSourceLoader(new ContentLocator(content));
			case 16:
				return new SequenceNode2(new ContentLocator(content));
			case 17:
				return new ConstructedSetNode(new ContentLocator(content));
			case 8:
				return new ProviderAdapter(new ContentLocator(content));
			default:
				throw new IOException(StringPool.Lookup(-188219842) + tag.ToString() + StringPool.Lookup(-188219893));
			}
		}
		// Primitive octet strings stay readable as a stream. Every other primitive is decoded at
		// once, and an ArgumentException from that decoding is rethrown as DecodeException2.
		if (tag == 4)
		{
			return new ContentReader3(content);
		}
		try
		{
			return BinaryRecordReader.bata(tag, content, buffers);
		}
		catch (ArgumentException innerException)
		{
			throw new DecodeException2(StringPool.Lookup(-188223136), innerException);
		}
	}

	private void SetPassThrough(bool enabled)
	{
		if (stream is LookaheadReader)
		{
			((LookaheadReader)stream).SetPassThrough(enabled);
		}
	}

	internal ElementCollection ReadAllNodes()
	{
		CurrentItem item = ReadNode();
		// If end of stream is hit at once, an empty collection is returned, created with capacity
		// argument 0.
		if (item == null)
		{
			return new ElementCollection(0);
		}
		ElementCollection elements = new ElementCollection();
		do
		{
			elements.xgz(item.CreateCollection());
			item = ReadNode();
		}
		while (item != null);
		return elements;
	}
}
