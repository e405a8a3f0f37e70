using System;

/// <summary>
/// Fixed 88-byte record of type 343 built from an ObjectRecord's bounds and value.
/// </summary>
internal sealed class PrivateKeyBlob : RecordBase3
{
	internal PrivateKeyBlob(ObjectRecord record)
	{
		this.cagp = 343;
		this.cago = new byte[88];
		int offset = 0;
		BinaryCodec.WriteBounds(record.avgg, this.cago, offset);
		// Bounds fill the first 16 bytes; each later field sits at a fixed offset that the format
		// depends on.
		offset += 16;
		this.cago[offset] = 2;
		offset += 4;
		Array.Copy(BitConverter.GetBytes(record.avgk()), 0, this.cago, offset, 4);
		offset += 12;
		this.cago[offset] = 2;
		offset += 4;
		this.cagq(offset, 24, 255);
		offset += 24;
		this.cago[offset] = 2;
		offset += 4;
		this.cagq(offset, 24, 255);
	}
}
