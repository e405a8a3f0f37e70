/*
 * Represents a two-part ASN.1 structure: a header element checked through HeaderBlock, followed by
 * an inner sequence holding a key, a certificate chain and an optional tagged part. Parsing paths
 * go through the private constructor, and ToAsn1Object writes HeaderBlock.ewhb back as the first
 * part.
 */
using System;

internal sealed class AsnSequencePair : NodeBase2 {
	private readonly ArgumentList sequence;

	private AsnSequencePair(ArgumentList items)
	{
		int count = items.Count;
		// Exactly two items are accepted; any other count throws, with the count appended to the
		// message.
		if (count != 2)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077907819) + count, StringTable2.Lookup(-2077944356));
		}
		if (!HeaderBlock.ewhj(items[0]).ewhj(0))
		{
			throw new ArgumentException(StringTable2.Lookup(-2077944375));
		}
		sequence = ArgumentList.FromObject(items[1]);
	}

	public AsnSequencePair(ResourceKey2 key, CertificateChain chain, NodeBase2 content)
	{
		// Builds the inner sequence with all three parts, wrapping content in PolyLinePath(false,
		// 0, ...).
		sequence = new NodeCollection2(new NodeBase2[] { key, chain, new PolyLinePath(false, 0, content) });
	}

	public static AsnSequencePair FromObject(object value)
	{
		if (value == null)
		{
			return null;
		}
		// Null gives null, and an existing instance is returned as is.
		return value as AsnSequencePair ?? new AsnSequencePair(ArgumentList.FromObject(value));
	}

	public static AsnSequencePair FromStream(SourceStream stream, bool explicitly)
	{
		return new AsnSequencePair(ArgumentList.FromStream(stream, explicitly));
	}

	public static AsnSequencePair FromStreamBer(SourceStream stream, bool explicitly)
	{
		return new AsnSequencePair(ArgumentList.ReadFromStream(stream, explicitly));
	}

	public ResourceKey2 GetFirst()
	{
		return ResourceKey2.eocj(sequence[0]);
	}

	public CertificateChain GetSecond()
	{
		return CertificateChain.Wrap(sequence[1]);
	}

	public ByteSource2 GetOptional()
	{
		// Only a three-item inner sequence carries the optional third part.
		if (sequence.Count != 3)
		{
			return null;
		}
		return ByteSource2.cqyu(SourceStream.FromObjectWithTagAndClass(sequence[2], 128, 0), false);
	}

	public override AsnObject ToAsn1Object()
	{
		return new NodeCollection2(HeaderBlock.ewhb, sequence);
	}
}
