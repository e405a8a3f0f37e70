/*
 * Holds an object identifier paired with an optional ASN.1 value, which can be read from an
 * element sequence and written back as a DER sequence. Both constructors fill the same two fields.
 * FromObject returns null for null, passes an existing instance through, wraps an ElementSet and
 * throws for any other type. GetIdentity rebuilds the sequence with the identifier first and the
 * value second.
 */
namespace Aspose.Cells.GridDesktop;

using System;

internal sealed class ClauseBinding : SerializableBase
{
	private ObjectIdentifier identifier;

	private Asn1Object operand;

	public static readonly ObjectIdentifier TypeId1 = ResourceKeys.ResourceKey071;

	public static readonly ObjectIdentifier TypeId2 = ResourceKeys.ResourceKey072;

	public static readonly ObjectIdentifier TypeId3 = ResourceKeys.ResourceKey073;

	public static readonly ObjectIdentifier TypeId4 = new ObjectIdentifier(StringPool.Lookup(-188349911));

	public static readonly ObjectIdentifier TypeId5 = ResourceKeys.ResourceKey045;

	public static readonly ObjectIdentifier TypeId6 = ResourceKeys.ResourceKey046;

	public ClauseBinding(ElementSet sequence)
	{
		// The first element must hold an object identifier, or the cast throws. A one-element
		// sequence leaves the operand null.
		identifier = (ObjectIdentifier)sequence[0].GetIdentity();
		if (sequence.Count() > 1)
		{
			operand = sequence[1].GetIdentity();
		}
	}

	public ClauseBinding(ObjectIdentifier id, SerializableBase value)
	{
		if (id == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188333899));
		}
		identifier = id;
		// Unlike a null id, a null value is accepted and leaves the operand null.
		if (value != null)
		{
			operand = value.GetIdentity();
		}
	}

	public static ClauseBinding FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		if (obj is ClauseBinding result)
		{
			return result;
		}
		if (obj is ElementSet set)
		{
			return new ClauseBinding(set);
		}
		throw new ArgumentException(StringPool.Lookup(-188333890));
	}

	public ObjectIdentifier GetIdentifier()
	{
		return identifier;
	}

	public Asn1Object GetOperand()
	{
		return operand;
	}

	public override Asn1Object GetIdentity()
	{
		// The identifier goes first and the operand second, the same order the sequence
		// constructor reads them back.
		ElementCollection elements = new(identifier);
		elements.Add(operand);
		return new DerSequence(elements);
	}
}
