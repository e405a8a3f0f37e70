/*
 * Serializable block that holds a key, a class identifier, a class name and an array of nested
 * blocks. GetAlignment adds up the byte lengths of its own fields and, recursively, of each child
 * block. WriteBody emits the integers big-endian, followed by the name, the identifier, a count
 * and the children.
 */
using System;
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class ClassStructure : KeyedStreamBlock
{
	[JsonProperty]
	private int key;

	[JsonProperty]
	private ClassIdentifier classID;

	[JsonProperty]
	private string className;

	[JsonProperty]
	private KeyedStreamBlock[] structures;

	public ClassStructure(int key, ClassIdentifier classID, ClassIdentifier clsid, string className, KeyedStreamBlock[] structures)
		: base(classID)
	{
		// Only clsid is checked for null; the classID argument goes to the base constructor
		// instead.
		if (clsid == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312891127));
		}
		this.key = key;
		this.classID = clsid;
		this.className = className;
		this.structures = structures;
	}

	public override int GetSize()
	{
		return 1331839346;
	}

	public int GetStructureCount()
	{
		// A null array counts as zero structures.
		int structureSize = 0;
		if (GetStructures() != null)
		{
			structureSize = GetStructures().Length;
		}

		return structureSize;
	}

	public string GetClassName()
	{
		return this.className;
	}

	public void SetClassName(string value)
	{
		this.className = value;
	}

	public ClassIdentifier GetClassID()
	{
		return this.classID;
	}

	public void SetClassID(ClassIdentifier value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312891018));
		}

		this.classID = value;
	}

	public KeyedStreamBlock[] GetStructures()
	{
		return this.structures;
	}

	public void SetStructures(KeyedStreamBlock[] value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312891009));
		}

		this.structures = value;
	}

	public override int GetAlignment()
	{
		// Sums the key name, two 4-byte ints, the Unicode name size, the identifier length and a
		// 4-byte count, then adds each child's GetAlignment.
		int structureSize = 0;

		structureSize += GetKeyName().GetTotalLength();

		structureSize += 4;
		structureSize += 4;
		structureSize += PsdIoHelpers.GetUnicodeStringSize(GetClassName());

		structureSize += GetClassID().GetTotalLength();
		structureSize += 4;

		if (structures != null)
		{
			foreach (KeyedStreamBlock structure in structures)
			{
				structureSize += structure.GetAlignment();
			}
		}

		return structureSize;
	}

	protected override void WriteBody(StreamContainer stream)
	{
		// Multi-byte integers are written big-endian.
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(1331839346));
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.key));

		PsdIoHelpers.WriteSwappedUnicodeString(stream, GetClassName());

		this.classID.WriteTo(stream);

		// The count comes first and also bounds the loop; a null array writes 0 and no children.
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetStructureCount()));
		for (int i = 0; i < GetStructureCount(); i++)
		{
			GetStructures()[i].Load(stream);
		}
	}
}
