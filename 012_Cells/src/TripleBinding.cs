/*
 * Holds a header, a MatrixNode and an optional ElementCollection2 that map to and from an ASN.1
 * sequence. FromObject returns an existing instance unchanged, wraps any other non-null object as
 * an ElementSet, and returns null for null. GetIdentity rebuilds a DerSequence in the same order.
 */
using System;
using System .Collections .Generic ;
using System .Runtime .Serialization ;

internal sealed class TripleBinding : SerializableBase
{
	private TripleBinding(ElementSet sequence)
	{
		this.header = Header.Wrap(sequence[0]);
		this.node = MatrixNode.Wrap(sequence[1]);
		// The third element is optional; with only two elements, the elements field stays null.
		if (sequence.Count() > 2)
		{
			this.elements = ElementCollection2.Wrap(sequence[2]);
		}
	}

	public TripleBinding(Header header, MatrixNode node, ElementCollection2 elements)
	{
		this.header = header;
		this.node = node;
		this.elements = elements;
	}

	public static TripleBinding FromObject(object obj)
	{
		if (obj is TripleBinding)
		{
			return (TripleBinding)obj;
		}
		if (obj != null)
		{
			return new TripleBinding(ElementSet.FromObject(obj));
		}
		return null;
	}

	public Header GetFirstPart()
	{
		return this.header;
	}

	public MatrixNode GetSecondPart()
	{
		return this.node;
	}

	public ElementCollection2 GetThirdPart()
	{
		return this.elements;
	}

	public override Asn1Object GetIdentity()
	{
		// Parts go in header, node, elements order, matching the indexes that the private
		// constructor reads.
		ElementCollection collection = new ElementCollection(new SerializableBase[]
		{
			this.header,
			this.node
		});
		collection.AddElements(new SerializableBase[]
		{
			this.elements
		});
		return new DerSequence(collection);
	}

	private readonly Header header;

	private readonly MatrixNode node;

	private readonly ElementCollection2 elements;
}
