/*
 * Holds one of five alternatives read from a source. The source's count selects the decoder and is
 * kept as nodeKind, and GetIdentity writes the inner node back under a context tag with that same
 * number. Cases 0 and 2 decode bit strings, 1 a ToggleState, 3 a CellPair, and 4 whatever bwdd
 * returns.
 */
using System;

internal sealed class ReaderStep : SerializableBase, IEncodable
{
	private readonly int nodeKind;

	private readonly SerializableBase innerNode;

	private ReaderStep(Source source)
	{
		nodeKind = source.GetCount();
		switch (nodeKind)
		{
		default:
			// Any count outside 0 to 4 is rejected with an ArgumentException.
			throw new ArgumentException(StringPool.Lookup(-188235606), StringPool.Lookup(-188235627));
		case 0:
			innerNode = DerBitString.FromEncodable(source, false);
			break;
		case 1:
			innerNode = ToggleState.FromInt(Header.GetInstanceFrom(source, false).IntValue());
			break;
		case 2:
			innerNode = DerBitString.FromEncodable(source, false);
			break;
		case 3:
			innerNode = CellPair.FromData(source, false);
			break;
		case 4:
			innerNode = MapNodeFactory.bwdd(source, false);
			break;
		}
	}

	public ReaderStep(ToggleState state)
	{
		// Matches case 1 of the decoding constructor, so encoding and reading back yields the same
		// kind.
		nodeKind = 1;
		innerNode = state;
	}

	public static ReaderStep Read(Source source, bool isExplicit)
	{
		// isExplicit is not used: the source's inner object is always cast and decoded.
		return new ReaderStep(Source.Cast(source.GetInner()));
	}

	public int GetNodeKind()
	{
		return nodeKind;
	}

	public SerializableBase GetInnerNode()
	{
		return innerNode;
	}

	public override Asn1Object GetIdentity()
	{
		return new AsnContextTag(false, nodeKind, innerNode);
	}
}
