using System;

/// <summary>
/// Represents a sequence holding a key header and optional tagged parts.
/// </summary>
internal sealed class KeyValueSequence : AsnEncodable {

	/// <summary>
	/// The underlying sequence.
	/// </summary>
	private readonly EncodableSequence sequence;

	/// <summary>
	/// Initializes a new instance of the <see cref="KeyValueSequence"/> class.
	/// </summary>
	/// <param name="seq">The sequence.</param>
	public KeyValueSequence(EncodableSequence seq) {
		if (seq == null) {
			throw new ArgumentNullException(nameof(seq));
		}
		sequence = seq;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="KeyValueSequence"/> class.
	/// </summary>
	/// <param name="key">The key.</param>
	public KeyValueSequence(BigNumber key) {
		if (key == null) {
			throw new ArgumentNullException(nameof(key));
		}
		// Item 0 is the wrapped integer 1 and item 1 holds the key bytes. GetKeyHeader reads index
		// 1, so this order must not change.
		AsnEncodable[] items = new AsnEncodable[2];
		items[0] = new OctetStringWrapper(1);
		items[1] = new BinaryPartWriter(key.aham());
		sequence = new DerSequence(items);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="KeyValueSequence"/> class.
	/// </summary>
	/// <param name="key">The key.</param>
	/// <param name="secondary">The part tagged with 1.</param>
	/// <param name="primary">The part tagged with 0.</param>
	public KeyValueSequence(BigNumber key, DerBitString secondary, AsnEncodable primary) {
		if (key == null) {
			throw new ArgumentNullException(nameof(key));
		}
		AsnEncodable[] items = new AsnEncodable[2];
		items[0] = new OctetStringWrapper(1);
		items[1] = new BinaryPartWriter(key.aham());
		// Tagged parts follow the two fixed items. Tag 0 is always added before tag 1, whatever
		// the argument order, and a null part is simply left out.
		ItemList list = new ItemList(items);
		if (primary != null) {
			list.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 0, primary) });
		}
		if (secondary != null) {
			list.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 1, secondary) });
		}
		sequence = new DerSequence(list);
	}

	/// <summary>
	/// Gets the key header.
	/// </summary>
	/// <returns>The key built from the second item of the sequence.</returns>
	public BigNumber GetKeyHeader() {
		// Assumes item 1 is a DerOctets2. A sequence of another shape given to the first
		// constructor throws InvalidCastException here. The bytes are read as a positive number
		// (sign 1).
		DerOctets2 octets = (DerOctets2)sequence[1];
		return new BigNumber(1, octets.GetEncoded());
	}

	/// <summary>
	/// Gets the part tagged with 1.
	/// </summary>
	public DerBitString GetSecondaryPart() {
		// Returns null when no tag-1 part exists. Throws InvalidCastException if that part is not
		// a bit string.
		return (DerBitString)GetTaggedObject(1);
	}

	/// <summary>
	/// Gets the part tagged with 0.
	/// </summary>
	public PdfObject GetPrimaryPart() {
		return GetTaggedObject(0);
	}

	/// <summary>
	/// Finds the base object of the item with the specified tag.
	/// </summary>
	/// <param name="tag">The tag.</param>
	/// <returns>The base object, or <c>null</c> if there is no such item.</returns>
	private PdfObject GetTaggedObject(int tag) {
		// The first item whose Size() equals the tag wins, so a duplicate tag is never reached.
		// Untagged items, including the two fixed ones, are skipped.
		foreach (AsnEncodable item in sequence) {
			PdfObject content = item.GetContent();
			Asn1TaggedObject tagged = content as Asn1TaggedObject;
			if (tagged == null) {
				continue;
			}
			if (tagged.Size() != tag) {
				continue;
			}
			return tagged.GetBaseObject();
		}
		return null;
	}

	/// <summary>
	/// Gets the content.
	/// </summary>
	/// <returns>The underlying sequence.</returns>
	public override PdfObject GetContent() {
		return sequence;
	}

}
