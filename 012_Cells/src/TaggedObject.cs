/*
 * Represents an ASN.1 tagged object as a constructed flag, a tag number and content bytes. It can
 * be built from raw bytes, from one object's encoding or from an element list joined together.
 * Encode writes these under an application-class identifier, GetObject parses the contents back,
 * and GetTagged re-encodes the object under a new low tag number.
 */
using System;
using System.IO;

internal class TaggedObject : Asn1Object
{
	private readonly bool constructed;

	private readonly int tagNumber;

	private readonly byte[] contents;

	internal TaggedObject(bool permanent, int tagNo, byte[] objBytes)
	{
		constructed = permanent;
		tagNumber = tagNo;
		contents = objBytes;
	}

	public TaggedObject(bool explicitly, int tagNo, SerializableBase obj)
	{
		Asn1Object asn1Object = obj.GetIdentity();
		byte[] array = asn1Object.TrySerialize();
		// For explicit tagging the whole inner encoding, with its own tag and length, becomes the
		// contents; for implicit tagging that header is cut off.
		constructed = Source.IsTerminal(explicitly, asn1Object);
		tagNumber = tagNo;
		if (explicitly)
		{
			contents = array;
			return;
		}
		int num = GetHeaderLength(array);
		byte[] array2 = new byte[array.Length - num];
		Array.Copy(array, num, array2, 0, array2.Length);
		contents = array2;
	}

	public TaggedObject(int baseTagNo, ElementCollection vec)
	{
		tagNumber = baseTagNo;
		constructed = true;
		MemoryStream memoryStream = new MemoryStream();
		// Each element's encoding is appended in order, and an IOException from any one of them is
		// rethrown as InvalidOperationException.
		for (int i = 0; i != vec.xgz(); i++)
		{
			try
			{
				byte[] array = vec[i].TrySerialize();
				memoryStream.Write(array, 0, array.Length);
			}
			catch (IOException ex)
			{
				throw new InvalidOperationException(StringPool.Lookup(-188338781), ex);
			}
		}
		contents = memoryStream.ToArray();
	}

	/// <summary>
	/// Gives the length of the identifier and length octets, assuming a one-byte tag. 0x80
	/// (indefinite) gives 2, 0x82 gives 4 and a short-form length gives 2; more than four length
	/// bytes throw.
	/// </summary>
	private int GetHeaderLength(byte[] data)
	{
		uint num = data[1];
		if (num == 128)
		{
			return 2;
		}
		if (num > 127)
		{
			uint num2 = num & 0x7Fu;
			if (num2 > 4)
			{
				throw new InvalidOperationException(StringPool.Lookup(-187695836) + num2);
			}
			return (int)(num2 + 2);
		}
		return 2;
	}

	public bool IsConstructed()
	{
		return constructed;
	}

	public byte[] GetContents()
	{
		return contents;
	}

	public int GetTagNumber()
	{
		return tagNumber;
	}

	public Asn1Object GetObject()
	{
		return Asn1Object.ageq(GetContents());
	}

	public Asn1Object GetTagged(int newTag)
	{
		// Tags of 31 and above need the multi-byte form, which ReplaceTag does not write.
		if (newTag >= 31)
		{
			throw new IOException(StringPool.Lookup(-188338760));
		}
		byte[] array = Serialize();
		byte[] replaced = ReplaceTag(newTag, array);
		// The new identifier byte holds only the tag number, so the constructed bit 0x20 is copied
		// across when the original had it.
		if ((array[0] & 0x20) != 0)
		{
			replaced[0] |= 32;
		}
		return Asn1Object.ageq(replaced);
	}

	internal override void Encode(TaggedWriter writer)
	{
		// In the identifier byte, 0x40 marks the application class and 0x20 a constructed
		// encoding.
		int num = 64;
		if (constructed)
		{
			num |= 32;
		}
		writer.WriteTaggedIntAndBytes(num, tagNumber, contents);
	}

	protected override bool Asn1Equals(Asn1Object obj)
	{
		TaggedObject other;
		if ((other = obj as TaggedObject) == null)
		{
			return false;
		}
		return constructed == other.constructed && tagNumber == other.tagNumber && ByteUtil.mha(contents, other.contents);
	}

	protected override int Asn1GetHashCode()
	{
		return constructed.GetHashCode() ^ tagNumber.GetHashCode() ^ ByteUtil.mha(contents);
	}

	private byte[] ReplaceTag(int newTag, byte[] input)
	{
		int num = 1;
		// Low five bits all set mean the tag number continues in later bytes. Those bytes are
		// skipped until one lacks the 0x80 continuation bit, and a first such byte with no number
		// bits throws.
		if ((input[0] & 0x1F) == 31)
		{
			byte b = input[num++];
			if ((b & 0x7F) == 0)
			{
				throw new IOException(StringPool.Lookup(-188223168));
			}
			while ((b & 0x80) != 0)
			{
				b = input[num++];
			}
		}
		int num2 = input.Length - num;
		byte[] array = new byte[1 + num2];
		array[0] = (byte)newTag;
		Array.Copy(input, num, array, 1, num2);
		return array;
	}
}
