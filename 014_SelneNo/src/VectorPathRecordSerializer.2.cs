/*
 * Converts a list of vector path records to and from a flat byte array. Each record takes exactly
 * 26 bytes, and the records sit back to back in list order.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Core.VectorPaths;

internal static class VectorPathRecordSerializer
{
	public static byte[] ToBytes(List<VectorPathRecord> records)
	{
		if (records == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522754956));
		}
		// Each record's ToByteArray result must hold at least 26 bytes, or BlockCopy throws.
		byte[] data = new byte[records.Count * 26];
		for (int i = 0; i < records.Count; i++)
		{
			VectorPathRecordSerializer.WriteRecord(records[i], data, i * 26);
		}
		return data;
	}

	public static List<VectorPathRecord> FromBytes(byte[] data)
	{
		if (data == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522754673));
		}
		List<VectorPathRecord> records = new List<VectorPathRecord>();
		// Integer division drops any partial tail, so 60 bytes give 2 records and the last 8 bytes
		// are ignored.
		int count = data.Length / 26;
		for (int i = 0; i < count; i++)
		{
			records.Add(VectorPathRecordSerializer.ReadRecord(data, i * 26));
		}
		return records;
	}

	private static void WriteRecord(VectorPathRecord record, byte[] data, int offset)
	{
		Buffer.BlockCopy(record.ToByteArray(), 0, data, offset, 26);
	}

	private static VectorPathRecord ReadRecord(byte[] data, int offset)
	{
		VectorPathRecordFactory factory = new VectorPathRecordFactory();
		byte[] recordBytes = new byte[26];
		Buffer.BlockCopy(data, offset, recordBytes, 0, 26);
		return factory.ProducePathRecord(recordBytes);
	}
}
