/*
 * Builds a 46-byte record body with type code 398 from a SectionCollection's settings.
 */
using System;

internal sealed class CryptoHeader : RecordBase3
{
	internal CryptoHeader(SectionCollection sections)
	{
		typeCode = 398;
		bodyBytes = new byte[46];
		// Byte 0 is 13, or 15 when compressed; bytes 2-17 hold sectionId, 18-33 sectionKey or else
		// sectionId, 34-37 sectionCount, 38-41 the value 2, byte 42 flags, 44-45 timeoutSeconds.
		// Ids shorter than 16 bytes make Array.Copy throw.
		int offset = 0;
		bodyBytes[offset] = 13;
		if (sections.isCompressed)
		{
			bodyBytes[offset] |= 2;
		}
		offset += 2;
		byte[] key = sections.sectionId;
		Array.Copy(sections.sectionId, 0, bodyBytes, offset, 16);
		offset += 16;
		key = sections.sectionKey;
		if (key == null)
		{
			key = sections.sectionId;
		}
		Array.Copy(key, 0, bodyBytes, offset, 16);
		offset += 16;
		Array.Copy(BitConverter.GetBytes(sections.sectionCount), 0, bodyBytes, offset, 4);
		offset += 4;
		Array.Copy(BitConverter.GetBytes(2), 0, bodyBytes, offset, 4);
		offset += 4;
		int flags = 0;
		if (!sections.isReadable)
		{
			flags |= 1;
		}
		if (sections.isSigned)
		{
			flags |= 2;
		}
		bodyBytes[offset] = (byte)flags;
		offset += 2;
		Array.Copy(BitConverter.GetBytes(sections.timeoutSeconds), 0, bodyBytes, offset, 2);
		offset += 2;
	}
}
