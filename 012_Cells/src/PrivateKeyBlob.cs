/*
 * Fills an 88-byte body for record type 343 from an ObjectRecord at fixed offsets.
 */
using System;

internal sealed class PrivateKeyBlob : RecordBase3
{
	internal PrivateKeyBlob(ObjectRecord record)
	{
		this.typeCode = 343;
		this.bodyBytes = new byte[88];
		int offset = 0;
		BinaryCodec.WriteBounds(record.avgg, this.bodyBytes, offset);
		offset += 16;
		this.bodyBytes[offset] = 2;
		offset += 4;
		Array.Copy(BitConverter.GetBytes(record.avgk()), 0, this.bodyBytes, offset, 4);
		offset += 12;
		this.bodyBytes[offset] = 2;
		offset += 4;
		this.cagq(offset, 24, 255);
		offset += 24;
		this.bodyBytes[offset] = 2;
		offset += 4;
		// This last 24-byte run starts at 64, so it ends at 64 + 24 = 88 and fills the body
		// exactly.
		this.cagq(offset, 24, 255);
	}
}
