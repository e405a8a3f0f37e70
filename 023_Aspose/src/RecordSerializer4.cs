using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Converter class.
/// </summary>
internal static class RecordSerializer4
{
	/// <summary>
	/// Convert a collection of records to a byte array.
	/// </summary>
	/// <param name="records">Collection of records.</param>
	/// <returns>Byte array.</returns>
	internal static byte[] SerializeAll(global::System.Collections.Generic.IEnumerable<global::EncodedRecord> records)
	{
		if (records == null) 
		{
			throw new global::System.ArgumentNullException(global::ResourceStrings.GetString(-1405852040));
		}
		
		using (global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream())
		{
			using (global::System.IO.BinaryWriter writer = new global::System.IO.BinaryWriter(stream))
			{
				foreach (global::EncodedRecord record in records) 
				{
					// Records are written back to back with no count or length prefix. Reading
					// therefore depends on each record parsing exactly what was written.
					global::RecordSerializer4.WriteRecord(writer, record);
				}
				
				// The array is taken inside both using blocks, after all records are written and
				// before the writer is disposed.
				return stream.ToArray();
			}
		}
	}
	
	/// <summary>
	/// Convert a single record to a byte array.
	/// </summary>
	/// <param name="record">A single record.</param>
	/// <returns>Byte array.</returns>
	internal static byte[] Serialize(global::EncodedRecord record)
	{
		if (record == null) 
		{
			throw new global::System.ArgumentNullException(global::ResourceStrings.GetString(-1405851761));
		}
		
		// A single record is written through the same path as a list, so both outputs share one
		// layout.
		return global::RecordSerializer4.SerializeAll(new global::EncodedRecord[]{record});
	}
	
	/// <summary>
	/// Convert an array of bytes to a collection of records.
	/// </summary>
	/// <param name="data">Byte array.</param>
	/// <returns>Collection of records.</returns>
	internal static global::System.Collections.Generic.List<global::EncodedRecord> Deserialize(byte[] data)
	{
		if (data == null) 
		{
			throw new global::System.ArgumentNullException(global::ResourceStrings.GetString(-1405851758));
		}
		
		using (global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(data))
		{
			using (global::System.IO.BinaryReader reader = new global::System.IO.BinaryReader(stream))
			{
				return global::RecordSerializer4.ReadAll(reader);
			}
		}
	}
	
	/// <summary>
	/// Writes a record to the stream.
	/// </summary>
	/// <param name="writer">BinaryWriter.</param>
	/// <param name="record">Record.</param>
	private static void WriteRecord(global::System.IO.BinaryWriter writer, global::EncodedRecord record) 
	{
		// Every record starts with the same call made before its fields; ReadRecord makes the
		// matching call before reading them.
		global::Cp.d(writer);
		global::Cp.d(writer, record.d());
		global::Cp.d(writer, record.lva());
		global::Cp.d(writer, record.lvb());
	}
	
	/// <summary>
	/// Reads all records from the stream.
	/// </summary>
	/// <param name="reader">BinaryReader.</param>
	/// <returns>Collection of records.</returns>
	private static global::System.Collections.Generic.List<global::EncodedRecord> ReadAll(global::System.IO.BinaryReader reader) 
	{
		global::System.Collections.Generic.List<global::EncodedRecord> records = new global::System.Collections.Generic.List<global::EncodedRecord>();
		// Reading stops only at the end of the stream. A record cut short at the end makes the
		// reader throw instead of yielding a partial list.
		while (reader.BaseStream.Position < reader.BaseStream.Length) 
		{
			records.Add(global::RecordSerializer4.ReadRecord(reader));
		}
		
		return records;
	}
	
	/// <summary>
	/// Reads a single record from the stream.
	/// </summary>
	/// <param name="reader">BinaryReader.</param>
	/// <returns>Record.</returns>
	private static global::EncodedRecord ReadRecord(global::System.IO.BinaryReader reader)
	{
		global::Cp.d(reader);
		// The three fields are read in the same order they were written: d, lva, lvb.
		return new global::EncodedRecord(global::Cp.hzu(reader), global::Cp.hzv(reader), global::Cp.hzw(reader));
	}
}
