/*
 * Block that names a class and holds two class identifiers. The constructor and setters refuse
 * null identifiers, but the class name may stay null. WriteBody emits a fixed four-byte big-endian
 * tag, the name as a swapped Unicode string, and then the class and key identifiers. GetAlignment
 * adds up the sizes of those parts, so it has to change along with WriteBody.
 */
using SelneNo;
using Newtonsoft.Json;
using System;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class ClassDescriptor : KeyedStreamBlock
{
	[JsonProperty]
	private ClassIdentifier classID;

	[JsonProperty]
	private ClassIdentifier keyID;

	[JsonProperty]
	private string className;

	public ClassDescriptor(ClassIdentifier oid, ClassIdentifier classID, ClassIdentifier keyID)
		: base(oid)
	{
		if (classID == null)
		{
			throw new ArgumentNullException(nameof(classID));
		}

		if (keyID == null)
		{
			throw new ArgumentNullException(nameof(keyID));
		}

		this.classID = classID;
		this.keyID = keyID;
	}

	public override int GetSize()
	{
		// Returns the same constant that WriteBody writes as its leading tag.
		return 1886547824;
	}

	public string GetClassName()
	{
		return className;
	}

	public void SetClassName(string className)
	{
		this.className = className;
	}

	public ClassIdentifier GetClassId()
	{
		return classID;
	}

	public void SetClassId(ClassIdentifier classID)
	{
		if (classID == null)
		{
			throw new ArgumentNullException(nameof(classID));
		}

		this.classID = classID;
	}

	public ClassIdentifier GetKeyId()
	{
		return keyID;
	}

	public void SetKeyId(ClassIdentifier keyID)
	{
		if (keyID == null)
		{
			throw new ArgumentNullException(nameof(keyID));
		}

		this.keyID = keyID;
	}

	public override int GetAlignment()
	{
		// Total is the base length plus the encoded name and both identifiers' total lengths; the
		// identifiers are non-null by construction.
		return GetLength() + PsdIoHelpers.GetUnicodeStringSize(GetClassName()) + classID.GetTotalLength() + keyID.GetTotalLength();
	}

	protected override void WriteBody(StreamContainer output)
	{
		// Order after the tag is name, class id, key id.
		output.Write(ByteOrderConverter.Int32ToBigEndianBytes(1886547824));
		PsdIoHelpers.WriteSwappedUnicodeString(output, GetClassName());
		classID.WriteTo(output);
		keyID.WriteTo(output);
	}
}
