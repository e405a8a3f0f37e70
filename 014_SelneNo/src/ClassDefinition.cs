/*
 * Holds a class identifier, a class name and an optional array of nested keyed blocks, and
 * Json.NET serializes only these three marked fields. GetAlignment adds up a byte count from the
 * key name, the class name, the class id, a 4-byte count and each nested block's own GetAlignment.
 * WriteBody writes a big-endian constant, the swapped Unicode name, the class id, then a
 * big-endian count followed by the nested blocks.
 */
using System;
using SelneNo;

[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class ClassDefinition : KeyedStreamBlock
{
	[Newtonsoft.Json.JsonPropertyAttribute]
	private ClassIdentifier classID;
	[Newtonsoft.Json.JsonPropertyAttribute]
	private string className;
	[Newtonsoft.Json.JsonPropertyAttribute]
	private KeyedStreamBlock[] structures;
	/// <summary>
	/// Only classID is checked for null, so className and structures may be null.
	/// </summary>
	public ClassDefinition(ClassIdentifier key, ClassIdentifier classID, System.String className, KeyedStreamBlock[] structures) : base(key)
	{
		if (classID == null)
		{
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312891183));
		}

		this.classID = classID;
		this.className = className;
		this.structures = structures;
	}

	public override int GetSize()
	{
		return 1331849827;
	}

	public override int GetAlignment()
	{
		int length = 0;
		length += GetKeyName().GetTotalLength();
		length += 4 + PsdIoHelpers.GetUnicodeStringSize(GetClassName());
		length += GetClassId().GetTotalLength();
		length += sizeof(int);
		// A null structures array adds nothing beyond the 4-byte count counted above.
		if (structures != null)
		{
			foreach (var structure in structures)
			{
				length += structure.GetAlignment();
			}
		}

		return length;
	}

	public System.String GetClassName()
	{
		return className;
	}

	public void SetClassName(System.String value)
	{
		className = value;
	}

	public ClassIdentifier GetClassId()
	{
		return classID;
	}

	public void SetClassId(ClassIdentifier value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312891170));
		}
		classID = value;
	}

	public KeyedStreamBlock[] GetStructures()
	{
		return structures;
	}

	public void SetStructures(KeyedStreamBlock[] value)
	{
		structures = value;
	}

	public override int GetLength()
	{
		// Returns the character count of className, not a byte size, and throws
		// NullReferenceException when className is null.
		return className.Length;
	}

	protected override void WriteBody(StreamContainer stream)
	{
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(1331849827));
		PsdIoHelpers.WriteSwappedUnicodeString(stream, GetClassName());
		classID.WriteTo(stream);
		if (structures != null)
		{
			stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(structures.Length));
			foreach (var structure in structures)
			{
				structure.Load(stream);
			}
		}
		else
		{
			// A null structures array is written as a count of 0, so the output has the same shape
			// as an empty array.
			stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(0));
		}
	}
}
