/*
 * Loads and saves a table of named object records stored in one section of a stream. ReadRecords
 * gets sizes and counts from header fields and finds the start position through the sections map.
 * It then reads the encoded span, decodes it with DataCodec, decompresses if needed, and parses
 * each record with its name and its time entries into objects. WriteRecords serializes objects,
 * encodes them, and updates the header to describe a new uncompressed single-page section. It
 * registers that section at the current stream position, then writes the padded bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class RecordStore
{
	private readonly Stream stream;

	private readonly DwgHeaderVariables header;

	private readonly Dictionary<int, FileTimeRecord> sections;

	private readonly Dictionary<string, ObjectRecord2> objects;

	private readonly DimensionData dimensionData;

	public RecordStore(Stream stream, DwgHeaderVariables header, Dictionary<int, FileTimeRecord> sections, Dictionary<string, ObjectRecord2> objects, DimensionData dimensionData)
	{
		this.stream = stream;
		this.header = header;
		this.sections = sections;
		this.objects = objects;
		this.dimensionData = dimensionData;
	}

	public void ReadRecords()
	{
		long compressedSize = header.GetOffset11();
		long decompressedSize = header.GetOffset14();
		long pageCount = header.GetOffset15();
		// Every size and count must fit an int, since each later becomes an array length or loop
		// bound.
		if (compressedSize < 0 || compressedSize > int.MaxValue || decompressedSize < 0 || decompressedSize > int.MaxValue || pageCount < 0 || pageCount > int.MaxValue)
		{
			throw new InvalidDataException();
		}
		// 239 data bytes map to each 255-byte encoded block; e.g. compressedSize 100 and one page:
		// rounded to 104, 1 block, 255 encoded bytes, rounded up to 256.
		long blockTotal = (((compressedSize + 7L) & -8L) * pageCount + 238) / 239;
		long encodedTotal = blockTotal * 255 + 7 & -8L;
		// The section's written-ticks value is used as its start position in the stream.
		long start = sections[(int)header.GetOffset13()].GetWrittenTicks();
		if (start < 0 || encodedTotal > int.MaxValue || encodedTotal > stream.Length - start)
		{
			throw new InvalidDataException();
		}
		int blockCount = (int)blockTotal;
		int encodedSize = (int)encodedTotal;
		byte[] encoded = new byte[encodedSize];
		stream.Position = start;
		int readTotal = 0;
		// Stream.Read may return fewer bytes than asked, so reading loops; zero means the stream
		// ended early.
		while (readTotal < encodedSize)
		{
			int readCount = stream.Read(encoded, readTotal, encodedSize - readTotal);
			if (readCount <= 0)
			{
				throw new InvalidDataException();
			}
			readTotal += readCount;
		}
		DataCodec codec = new DataCodec();
		byte[] decoded = codec.Decode(encoded, blockCount);
		if (decoded == null || decoded.Length < compressedSize || decoded.Length < Math.Min(compressedSize, decompressedSize))
		{
			throw new InvalidDataException();
		}
		byte[] data = new byte[decompressedSize];
		// Only a smaller compressed size means LZ data; equal or larger sizes are copied as
		// stored.
		if (compressedSize < decompressedSize)
		{
			byte[] compressed = new byte[compressedSize];
			Array.Copy(decoded, compressed, compressedSize);
			LzDecompressor2 decompressor = new LzDecompressor2(compressed, data);
			if (!decompressor.TryDecompress())
			{
				throw new InvalidDataException();
			}
		}
		else
		{
			Array.Copy(decoded, data, decompressedSize);
		}
		int offset = 0;
		// Stops at the end of data or once objects, including entries already present, reach the
		// count in offset10.
		while (offset < data.Length && objects.Count < header.GetOffset10())
		{
			ObjectRecord2 record = new ObjectRecord2();
			record.SetHandle(ByteConverter.ReadInt64At(data, offset + FormatOffsets.BaseOffset));
			record.SetOwnerHandle(ByteConverter.ReadInt64At(data, offset + FormatOffsets.StepOffset));
			record.SetReactorHandle(ByteConverter.ReadInt64At(data, offset + FormatOffsets.ReactorOffset));
			record.SetXDictionaryHandle(ByteConverter.ReadInt64At(data, offset + FormatOffsets.RightOffset));
			record.SetLayerHandle(ByteConverter.ReadInt64At(data, offset + FormatOffsets.NameLengthOffset));
			record.SetParentHandle(ByteConverter.ReadInt64At(data, offset + FormatOffsets.ParentOffset));
			record.SetLineTypeHandle(ByteConverter.ReadInt64At(data, offset + FormatOffsets.EntryCountOffset));
			// The layer-handle slot holds the name's byte length, checked against the bytes left
			// after the fixed header.
			long nameLength = record.GetLayerHandle();
			if (nameLength < 0 || nameLength > (long)data.Length - offset - FormatOffsets.WindowSize)
			{
				throw new InvalidDataException();
			}
			// Character count excludes the two-byte terminator: a 10-byte name gives 4 characters.
			record.SetName(ByteConverter.DecodeUnicodeString(data, offset + FormatOffsets.EndOffset, (int)record.GetLayerHandle() / 2 - 1, dimensionData.GetStyle(), out int _));
			offset += FormatOffsets.WindowSize + (int)record.GetLayerHandle();
			long entryCount = record.GetLineTypeHandle();
			// The entry count must fit in the remaining bytes at ViewSize bytes per entry.
			if (entryCount < 0 || entryCount > ((long)data.Length - offset) / FormatOffsets.ViewSize)
			{
				throw new InvalidDataException();
			}
			for (int i = 0; i < record.GetLineTypeHandle(); i++)
			{
				FileTimeRecord entry = new FileTimeRecord();
				entry.SetAccessedTicks(ByteConverter.ReadInt64At(data, offset));
				entry.SetModifiedTicks(ByteConverter.ReadInt64At(data, offset + 8));
				entry.SetCreatedTicks(ByteConverter.ReadInt64At(data, offset + 16));
				entry.SetStartOffset(ByteConverter.ReadInt64At(data, offset + 24));
				entry.SetEndOffset(ByteConverter.ReadInt64At(data, offset + 32));
				offset += FormatOffsets.ViewSize;
				// Entries are keyed by their created ticks cast to int, so a repeated value throws
				// from Dictionary.Add.
				record.GetEntries().Add((int)entry.GetCreatedTicks(), entry);
			}
			// Records without a name are parsed but not kept, and a repeated name throws.
			if (record.GetName() != null)
			{
				objects.Add(record.GetName(), record);
			}
		}
	}

	public void WriteRecords(ulong seed)
	{
		MemoryStream buffer = new MemoryStream();
		foreach (ObjectRecord2 record in objects.Values)
		{
			// Byte length includes a two-byte terminator: "AB" gives 6; an empty or null name
			// gives 0 and writes no name bytes.
			record.SetLayerHandle(string.IsNullOrEmpty(record.GetName()) ? 0 : ((record.GetName().Length + 1) * 2));
			record.SetLineTypeHandle(record.GetEntries().Count);
			ByteConverter.WriteInt64(record.GetHandle(), buffer);
			ByteConverter.WriteInt64(record.GetOwnerHandle(), buffer);
			ByteConverter.WriteInt64(record.GetReactorHandle(), buffer);
			ByteConverter.WriteInt64(record.GetXDictionaryHandle(), buffer);
			ByteConverter.WriteInt64(record.GetLayerHandle(), buffer);
			// A zero eight-byte field sits between the name length and the parent handle.
			ByteConverter.WriteInt64(0L, buffer);
			ByteConverter.WriteInt64(record.GetParentHandle(), buffer);
			ByteConverter.WriteInt64(record.GetLineTypeHandle(), buffer);
			if (record.GetLayerHandle() > 0)
			{
				byte[] name = ByteConverter.EncodeUnicode(record.GetName(), dimensionData.GetStyle());
				buffer.Write(name, 0, name.Length);
				buffer.WriteByte(0);
				buffer.WriteByte(0);
			}
			foreach (FileTimeRecord entry in record.GetEntries().Values)
			{
				ByteConverter.WriteInt64(entry.GetAccessedTicks(), buffer);
				ByteConverter.WriteInt64(entry.GetModifiedTicks(), buffer);
				ByteConverter.WriteInt64(entry.GetCreatedTicks(), buffer);
				ByteConverter.WriteInt64(entry.GetStartOffset(), buffer);
				ByteConverter.WriteInt64(entry.GetEndOffset(), buffer);
				ByteConverter.WriteUInt64(entry.GetAttributeFlags(), buffer);
				ByteConverter.WriteUInt64(entry.GetExtendedFlags(), buffer);
			}
		}
		byte[] data = buffer.ToArray();
		data = BufferAlignment.PadToEightBytes(data);
		ulong checksum = Crc64Hasher.MixSeedForward(seed, (uint)data.Length);
		Crc64Hasher.ComputeReflected(data, checksum);
		DataCodec codec = new DataCodec();
		byte[] encoded = codec.Encode(data);
		// Equal sizes and one page make a later ReadRecords take the plain-copy path.
		header.SetOffset11(data.Length);
		header.SetOffset14(data.Length);
		header.SetOffset15(1L);
		header.SetOffset10(objects.Count);
		// The new section id is one past the current count, and Add throws if that id is already
		// taken.
		int sectionId = sections.Count + 1;
		header.SetOffset13(sectionId);
		FileTimeRecord section = new FileTimeRecord();
		section.SetCreatedTicks(sectionId);
		// The position is recorded before writing, which is where ReadRecords will later seek.
		section.SetWrittenTicks(stream.Position);
		sections.Add(sectionId, section);
		ulong size = BufferAlignment.ComputeBufferSize((ulong)encoded.Length);
		byte[] output = BufferAlignment.ExtendBuffer(encoded, size, seed);
		stream.Write(output, 0, output.Length);
	}
}
