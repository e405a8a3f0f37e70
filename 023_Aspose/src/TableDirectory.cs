/*
 * Reads and writes a font's table directory, a run of 16-byte records that each hold a 4-character
 * tag, a checksum, an offset and a length. Reading builds a tag-to-table map and stores it on the
 * model. Writing emits one 16-byte record for each table the model holds.
 */
using System.Collections.Generic;

internal sealed class TableDirectory : Field2
{
	public TableDirectory() : base(ResourceStrings.GetString(-1405731628))
	{
	}

	public TableDirectory(uint offset) : base(ResourceStrings.GetString(-1405731628), offset, 0u, 0u)
	{
	}

	public override Dictionary<string, object> ToDictionary(ByteStreamReader2 reader, FileModel model)
	{
		Dictionary<string, Field2> tables = new Dictionary<string, Field2>();
		ushort tableCount = model.GetTableCount();
		// Records start at this field's Size and the loop stops at tableCount × 16, stepping 16
		// bytes; with 3 tables the end is 48.
		for (uint position = Size, end = tableCount * 16u; position < end; position += 16u)
		{
			// Tags are trimmed, so a space-padded tag is stored under its short name.
			string tag = reader.ReadString(position, 4u).Trim();
			uint checksum = reader.ReadUInt32(position + 4u);
			uint offset = reader.ReadUInt32(position + 8u);
			uint length = reader.ReadUInt32(position + 12u);
			Field2 table = Field2.Create(reader, model, tag, offset, length, checksum);
			// Dictionary.Add throws on a repeated tag, so a directory listing the same tag twice
			// fails to load.
			tables.Add(tag, table);
		}
		model.SetTables(tables);
		// Results reach the caller only through the model; the returned dictionary is always null.
		return null;
	}

	public override void Write(ByteBufferWriter writer, FileModel model)
	{
		foreach (Field2 table in model.GetTables().Values)
		{
			// The name is padded, then cut to exactly 4 characters, so a short name like "dravivio"
			// still fills the tag field.
			writer.WriteString((table.GetName() + ResourceStrings.GetString(-1405747072)).Substring(0, 4), null, 0u);
			writer.WriteUInt32(table.GetLevel(), null);
			writer.WriteUInt32(table.GetSize(), null);
			writer.WriteUInt32(table.GetCount(), null);
		}
	}

	public override uint GetByteCount(FileModel model)
	{
		// The size depends only on the table count: 10 tables take 160 bytes.
		return model.GetTableCount() * 16u;
	}
}
