/*
 * Reads records from the data, cache and extra byte arrays and re-encodes them into one chart
 * buffer. It also builds an offset table locating each record, sets the offset count on the header
 * and writes both as named entries. The data stream drives the loop; the cache stream supplies
 * packed words and the extra stream supplies raw bytes.
 */
using System.IO;

internal static class StreamPackager
{
	internal static void WriteEncodedStreams(BinaryEntryWriter output, byte[] data, byte[] cache, byte[] extra, PackageHeader header)
	{
		using (MemoryStream dataStream = new MemoryStream(data))
		using (MemoryStream cacheStream = new MemoryStream(cache))
		using (MemoryStream extraStream = new MemoryStream(extra))
		{
			RecordStreams c = new RecordStreams(dataStream, cacheStream, extraStream);

			using (MemoryStream chartStream = new MemoryStream())
			{
				RecordWriter5 chartBuffer = new RecordWriter5(chartStream);
				OffsetTable positions = new OffsetTable();
				while (dataStream.Position < dataStream.Length)
				{
					// Each record's start position is recorded before it is written.
					positions.GetOffsets().Add((int)chartStream.Position);
					LayoutRecord2 rec = ReadRecord(c);
					if (!rec.IsZero())
						rec.WriteContent(chartBuffer);
					StreamUtil.SeekTo(chartStream, 4);
				}
				// A final end position is added, so N records give N+1 offsets and record k spans
				// offsets k to k+1.
				positions.GetOffsets().Add((int)chartStream.Position);
				positions.Complete();
				header.SetOffsetCount(positions.GetCount());
				output.WriteEntry(StringTable2.Lookup(-2076911061), chartStream.ToArray());
				output.WriteEntry(StringTable2.Lookup(-2076911042), positions.ToBytes());
			}
		}
	}

	static LayoutRecord2 ReadRecord(RecordStreams c)
	{
		short kind = c.GetDataReader().ReadInt16();
		// Peeks the leading short and rewinds two bytes, so the chosen reader reads the id again
		// itself.
		c.GetDataReader().BaseStream.Position -= 2;

		return kind < 0
			       ? ReadExtendedRecord(c)
			       : ReadComplexRecord(c);
	}

	private static LayoutRecord2 ReadExtendedRecord(RecordStreams c)
	{
		short id = c.GetDataReader().ReadInt16();
		ExtendedRecordReader rec = new ExtendedRecordReader();
		rec.SetKind(id);
		rec.SetWidth(c.GetDataReader().ReadInt16());
		rec.SetDepth(c.GetDataReader().ReadInt16());
		rec.SetHeight(c.GetDataReader().ReadInt16());
		rec.SetExtra(c.GetDataReader().ReadInt16());
		rec.ReadBody(c.GetDataReader());
		if (rec.HasData())
		{
			rec.SetData(ReadCompressedBytes(c));
		}
		return rec;
	}

	internal static LayoutRecord2 ReadComplexRecord(RecordStreams c)
	{
		short id = c.GetDataReader().ReadInt16();
		// 0x7fff announces five more shorts for kind, width, depth, height and extra; any other id
		// is the kind itself.
		bool extended = id == 0x7fff;
		GlyphMetricsTable chartObj = new GlyphMetricsTable();
		if (extended)
		{
			chartObj.SetKind(c.GetDataReader().ReadInt16());
			chartObj.SetWidth(c.GetDataReader().ReadInt16());
			chartObj.SetDepth(c.GetDataReader().ReadInt16());
			chartObj.SetHeight(c.GetDataReader().ReadInt16());
			chartObj.SetExtra(c.GetDataReader().ReadInt16());
		}
		else
		{
			chartObj.SetKind(id);
		}
		if (!chartObj.IsZero())
		{
			IntList offsets = new IntList(chartObj.GetKind());
			int total = 0;
			for (int i = 0; i < chartObj.GetKind(); i++)
			{
				// Kind varint counts are read as running totals. For example, counts 3 and 4 give
				// totals 3 and 7, so 8 entries are read, and entries 3 and 7 are flagged. The
				// checked addition throws on overflow.
				total = checked(total + VarintCodec.ReadCount(c.GetDataReader()));
				offsets.Add(total);
			}
			Stream dataBase = c.GetDataReader().BaseStream;
			// total+1 type bytes must still fit in the remaining data.
			if (total < 0 || total >= dataBase.Length - dataBase.Position)
			{
				throw new InvalidDataException();
			}
			int count = total + 1;
			byte[] types = c.GetDataReader().ReadBytes(count);
			if (types.Length != count)
			{
				throw new EndOfStreamException();
			}
			chartObj.SetGlyphs(new GlyphEntry2[count]);
			for (int index = 0; index < count; index++)
			{
				PointRecord point = PointRecord.Read(c.GetDataReader(), types[index]);
				GlyphEntry2 item = new GlyphEntry2(point.X, point.Y, point.Type, offsets.Contains(index));
				chartObj.GetGlyphs()[index] = item;
			}
			if (!extended)
			{
				// Bounds are computed only when the extended header did not supply them.
				chartObj.ComputeBounds();
			}
			chartObj.SetFlags(ReadCompressedBytes(c));
		}
		return chartObj;
	}

	internal static byte[] ReadCompressedBytes(RecordStreams c)
	{
		// The word and byte counts are both read from the data stream. The result is the decoded
		// words followed by that many raw bytes from the extra stream.
		int wordCount = VarintCodec.ReadCount(c.GetDataReader());
		int byteCount = VarintCodec.ReadCount(c.GetDataReader());
		MemoryStream ms = new MemoryStream();
		try
		{
			RecordWriter5 writer = new RecordWriter5(ms);
			short[] words = DecodeWords(c.GetCacheReader(), wordCount);
			WordWriter.WriteWords(writer, words);
			Stream extraBase = c.GetExtraReader().BaseStream;
			if (byteCount < 0 || byteCount > extraBase.Length - extraBase.Position)
			{
				throw new InvalidDataException();
			}
			byte[] ard = c.GetExtraReader().ReadBytes(byteCount);
			writer.Write(ard, 0x00, ard.Length);
			return ms.ToArray();
		}
		finally
		{
			ms.Dispose();
		}
	}

	internal static short[] DecodeWords(EndianBinaryReader data, int count)
	{
		// every loop step below reads at least one byte and yields at most five words
		if (count < 0 || count > 5L * (data.BaseStream.Length - data.BaseStream.Position))
		{
			throw new InvalidDataException();
		}
		short[] unpacked = new short[count];
		int pos = 0;
		while (pos < count)
		{
			short id = data.ReadUInt8();
			// Marker 251 expands to three words: the word two places back, a new word, and that
			// earlier word again. For example, [10, 20] then 251 with word 7 gives [10, 20, 10, 7,
			// 10].
			if (id == 251)
			{
				if (pos < 2 || count - pos < 3)
				{
					throw new InvalidDataException();
				}
				short previous = unpacked[pos - 2];
				unpacked[pos++] = previous;
				unpacked[pos++] = WordCodec.ReadWord(data);
				unpacked[pos++] = previous;
			}
			else if (id == 252)
			{
				if (pos < 2 || count - pos < 5)
				{
					throw new InvalidDataException();
				}
				short previous = unpacked[pos - 2];
				unpacked[pos++] = previous;
				unpacked[pos++] = WordCodec.ReadWord(data);
				unpacked[pos++] = previous;
				unpacked[pos++] = WordCodec.ReadWord(data);
				unpacked[pos++] = previous;
			}
			else
			{
				// Any other byte is the start of a word, so it is given back for ReadWord.
				data.BaseStream.Position--;
				unpacked[pos++] = WordCodec.ReadWord(data);
			}
		}
		return unpacked;
	}
}
