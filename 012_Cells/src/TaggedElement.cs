/*
 * Writes ASN.1 BER tag-length-value elements to the stream from buvb, optionally retagging each
 * under a context-specific tag number.
 */
using System.IO;


internal abstract class TaggedElement : StreamEncoder
{
	private bool isTagged;

	private bool isExplicit;

	private int tagNumber;

	protected TaggedElement(Stream stream, int tag, bool explicitTag)
		: base(stream)
	{
		isTagged = true;
		isExplicit = explicitTag;
		tagNumber = tag;
	}

	/// <summary>
	/// Lengths up to 127 take one byte. Longer ones write 0x80 plus the count of big-endian length
	/// bytes, so 300 becomes 0x82 0x01 0x2C.
	/// </summary>
	private static void WriteLength(Stream stream, int length)
	{
		if (length > 127)
		{
			int num = 1;
			int num2 = length;
			while ((num2 = num2 >> 8) != 0)
			{
				num++;
			}
			stream.WriteByte((byte)(num | 128));
			for (int num3 = (num - 1) * 8; num3 >= 0; num3 -= 8)
			{
				stream.WriteByte((byte)(length >> num3));
			}
		}
		else
		{
			stream.WriteByte((byte)length);
		}
	}

	internal static void WriteTagged(Stream stream, int tag, byte[] data)
	{
		stream.WriteByte((byte)tag);
		WriteLength(stream, data.Length);
		stream.Write(data, 0, data.Length);
	}

	internal void WriteElement(int tag, byte[] data)
	{
		if (isTagged)
		{
			int num = tagNumber | 0x80;
			if (isExplicit)
			{
				// Explicit tagging encodes the whole inner element first, then wraps it in a
				// constructed context tag.
				int aParam = tagNumber | 0x20 | 0x80;
				MemoryStream memoryStream = new MemoryStream();
				WriteTagged(memoryStream, tag, data);
				WriteTagged(buvb(), aParam, memoryStream.ToArray());
			}
			else
			{
				// Implicit tagging replaces the tag but keeps the original's constructed bit.
				if ((tag & 0x20) != 0)
				{
					num |= 0x20;
				}
				WriteTagged(buvb(), num, data);
			}
		}
		else
		{
			WriteTagged(buvb(), tag, data);
		}
	}

	internal static void WriteTaggedStream(Stream stream, int tag, Stream source)
	{
		WriteTagged(stream, tag, StreamHelpers.ReadAllBytes(source));
	}
}
