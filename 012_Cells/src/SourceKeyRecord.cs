/*
 * Fills a record's fixed 48-byte payload once, at construction: SourceKeyWriter output, two
 * 16-byte GUIDs, then two version bytes.
 */
using System;

internal sealed class SourceKeyRecord : HeaderBase
{
	// Fields
	[Exclude]
	private SourceKey sourceKey;

	[Exclude]
	private HeaderOptions options;

	// Methods
	internal SourceKeyRecord(SourceKey sourceKey, HeaderOptions options)
	{
		this.sourceKey = sourceKey;
		this.options = options;
		this.RecordType = 0x197;
		this.BuildData();
	}

	private void BuildData()
	{
		// The two GUIDs and the version need 34 bytes, so the offset the writer returns must be at
		// most 14.
		this.Data = new byte[0x30];
		int offset = new SourceKeyWriter(this.sourceKey).Write(this.Data);
		BufferWriter.WriteGuid(this.sourceKey.PrimaryId, this.Data, offset);
		offset += 0x10;
		BufferWriter.WriteGuid(this.sourceKey.SecondaryId, this.Data, offset);
		offset += 0x10;
		Array.Copy(BitConverter.GetBytes(this.sourceKey.Version), 0, this.Data, offset, 2);
	}
}
