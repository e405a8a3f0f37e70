/*
 * Parses a buffer of records into text, numeric and hex tables keyed by record id; the
 * MessageTables set that contains the id picks the table. The count is at byte 8 and records start
 * at byte 12, each laid out as id, total size including that 8-byte header, then payload. Parsing
 * stops early at a truncated or oversized record.
 */
using System.Collections;

internal sealed class MetadataReader
{
	public Hashtable NumericValues;

	public Hashtable TextValues;

	public Hashtable BinaryValues;

	public MetadataReader(byte[] data)
	{
		this.NumericValues = new Hashtable();
		this.TextValues = new Hashtable();
		this.BinaryValues = new Hashtable();
		BinaryUtil.ReadUInt32(data, 4u);
		uint count = BinaryUtil.ReadUInt32(data, 8u);
		uint offset = 12u;
		for (int i = 0; i < count; i++)
		{
			if ((long)offset + 8L > data.Length)
			{
				break;
			}
			int id = (int)BinaryUtil.ReadUInt32(data, offset);
			uint size = BinaryUtil.ReadUInt32(data, offset + 4u);
			if (size < 8u || (long)offset + (long)size > data.Length)
			{
				break;
			}
			if (MessageTables.atdg.ContainsKey(id))
			{
				string @string = System.Text.Encoding.UTF8.GetString(BinaryUtil.CopyRange(data, (long)(offset + 8u), (long)(size - 8u)));
				if (this.TextValues.ContainsKey(id))
				{
					// For ids 100 and 517, repeats are appended after a pooled separator, with '&'
					// in the new text replaced by '＆'. Other repeated ids keep their first value.
					if (id == 100 || id == 517)
					{
						this.TextValues[id] = this.TextValues[id]?.ToString() + StringPool.Lookup(-187752016) + @string.Replace('&', '＆');
					}
				}
				else
				{
					this.TextValues.Add(id, @string);
				}
			}
			else if (MessageTables.ExtendedMessages.ContainsKey(id))
			{
				long value = 0L;
				// Sizes 9, 10, 12 and 16 read 1, 2, 4 and 8 payload bytes; any other size stores
				// 0.
				switch ((int)size)
				{
				case 9:
					value = BinaryUtil.ReadByte(data, offset + 8u);
					break;
				case 10:
					value = BinaryUtil.ReadUInt16(data, offset + 8u);
					break;
				case 12:
					value = BinaryUtil.ReadUInt32(data, offset + 8u);
					break;
				case 16:
					value = BinaryUtil.ReadInt64(data, (long)(offset + 8u));
					break;
				}
				if (!this.NumericValues.ContainsKey(id))
				{
					this.NumericValues.Add(id, value);
				}
			}
			else if (MessageTables.atdi.ContainsKey(id))
			{
				string text = BinaryUtil.ToHexString(data, offset + 8u, size - 8u);
				if (!this.BinaryValues.ContainsKey(id))
				{
					this.BinaryValues.Add(id, text);
				}
			}
			offset += size;
		}
	}
}
