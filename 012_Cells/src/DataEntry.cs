/*
 * Pairs an object identifier with a value, either given directly or read from a two-element set,
 * and encodes the pair back as a DER sequence in that same order.
 */
using Aspose.Cells;
using System;
using System.Runtime.CompilerServices;

internal sealed class DataEntry : SerializableBase
{
	private readonly ObjectIdentifier identifier;

	private readonly SerializableBase value;

	/// <summary>
	/// Takes element 0 as the identifier, and the cast fails if it is not one; element 1 becomes
	/// the value, and any later elements are ignored.
	/// </summary>
	private DataEntry(ElementSet elements)
	{
		identifier = (ObjectIdentifier)(object)elements[0];
		value = elements[1];
	}

	public DataEntry(ObjectIdentifier identifier, SerializableBase value)
	{
		this.identifier = identifier;
		this.value = value;
	}

	/// <summary>
	/// An existing entry is returned as it is, an element set is parsed into a new entry, and any
	/// other input throws ArgumentException.
	/// </summary>
	public static DataEntry FromObject(object obj)
	{
		if (obj is DataEntry)
		{
			return (DataEntry)obj;
		}
		if (obj is ElementSet)
		{
			return new DataEntry((ElementSet)obj);
		}
		throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188235737));
	}

	public ObjectIdentifier GetHead()
	{
		return identifier;
	}

	public SerializableBase GetTail()
	{
		return value;
	}

	public override Asn1Object GetIdentity()
	{
		// Identifier first, then value: this matches the order the ElementSet constructor reads
		// back.
		return new DerSequence(new SerializableBase[2] { identifier, value });
	}
}
