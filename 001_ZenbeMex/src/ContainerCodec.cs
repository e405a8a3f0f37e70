/*
 * Rewrites a packaged archive entry by entry into a new container and re-encodes some tables more
 * compactly. UnpackArchive reads four headers in a fixed order. It then routes each named entry to
 * PackDeltas, CompressPlane, RebuildTable, an empty body, the document-part serializer or a raw
 * copy, and adds every result to one BinaryEntryWriter. CompressPlane and RebuildTable switch to a
 * ChecksumHelper result when their output would outgrow the input. WriteGlyph and WritePoint store
 * glyph points as differences from predicted values.
 */
using System;
using System.IO;

internal static class ContainerCodec
{
	internal static PackageData UnpackArchive(byte[] data)
	{
		PackageData result;
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			PackageReader reader = new PackageReader(memoryStream);
			// A false result from avan yields null instead of a package.
			if (!reader.avan())
			{
				result = null;
			}
			else
			{
				// Each header is read with avao right after avam names its table, so these four
				// reads must keep this order. The metrics depend on values from the two headers
				// read before them.
				reader.avam(StringTable2.Lookup(-2076910653));
				PackageHeader header = PackageHeader.dlmo(reader.avao());
				reader.avam(StringTable2.Lookup(-2076910600));
				FontTableHeader tableHeader = new FontTableHeader(reader.avao());
				reader.avam(StringTable2.Lookup(-2076910603));
				FontLimits limits = new FontLimits(reader.avao());
				reader.avam(StringTable2.Lookup(-2076910622));
				GlyphMetrics2 metrics = GlyphMetrics2.cvmv(reader.avao(), (int)limits.dmoo, (int)tableHeader.exwf);
				BinaryEntryWriter writer = new BinaryEntryWriter(reader.avaq().ckwu());
				PackageData packageData = new PackageData();
				foreach (PackageEntry entry in reader.avar().Values)
				{
					string text = entry.dtie;
					if (text == StringTable2.Lookup(-2076911073))
					{
						byte[] array = ContainerCodec.CompressPlane(reader.avan(text), tableHeader.exwf, header.dlmc, metrics);
						writer.azai(text, array);
					}
					else if (text == StringTable2.Lookup(-2076911084))
					{
						writer.azai(text, ContainerCodec.RebuildTable(reader.avan(text)));
					}
					else if (text == StringTable2.Lookup(-2076911103))
					{
						writer.azai(text, ContainerCodec.PackDeltas(reader.avan(text)));
					}
					else if (text == StringTable2.Lookup(-2076911042))
					{
						writer.azai(text, new byte[0]);
					}
					else if (text == StringTable2.Lookup(-2076911061))
					{
						// This entry replaces packageData, so the default instance made above is
						// dropped, and its serialized bytes are also written as the entry body.
						packageData = RecordEncoder.SerializeDocumentPart(reader, header.dlmo());
						writer.azai(text, packageData.aumi());
					}
					else
					{
						writer.azai(text, reader.avan(text));
					}
				}
				// The whole rewritten container is attached only after the loop, once every entry
				// has been added to the writer.
				packageData.aumi(writer.azaj());
				result = packageData;
			}
		}
		return result;
	}

	internal static byte[] PackDeltas(byte[] data)
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			EndianBinaryReader reader = new EndianBinaryReader(memoryStream);
			using (MemoryStream output = new MemoryStream())
			{
				RecordWriter5 writer = new RecordWriter5(output);
				// Each value is two bytes, so an odd trailing byte is ignored because the count is
				// the byte length halved.
				int count = data.Length / 2;
				writer.dtej(count);
				int previous = 0;
				int i = 0;
				while (i < count)
				{
					short value = reader.ReadInt16();
					int delta = value - previous;
					previous = value;
					bool negative = delta < 0;
					int magnitude = negative ? (0 - delta) : delta;
					// Deltas are bucketed by 238. A positive delta below 238 takes one byte.
					// Larger positive deltas up to bucket 8 take a marker of 248 to 255 plus the
					// remainder, negative ones take a marker of 239 to 247 plus the remainder, and
					// 238 escapes to a full integer. For the values 100, 600, 500 the bytes are
					// 100, then 249, 24 for +500, then 239, 100 for -100.
					int bucket = magnitude / 238;
					if (bucket <= 8 && delta != -32768)
					{
						if (negative)
						{
							int marker = 239 + bucket;
							writer.dtei((byte)marker);
							magnitude -= bucket * 238;
							writer.dtei((byte)magnitude);
						}
						else
						{
							if (bucket > 0)
							{
								int marker2 = 248 + bucket - 1;
								writer.dtei((byte)marker2);
								magnitude -= bucket * 238;
							}
							writer.dtei((byte)magnitude);
						}
					}
					else
					{
						writer.dtei((byte)238);
						writer.dtej(delta);
					}
					i++;
				}
				result = output.ToArray();
			}
		}
		return result;
	}

	internal static byte[] CompressPlane(byte[] data, ushort entryCount, ushort scale, GlyphMetrics2 metrics)
	{
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			EntryTable table = EntryTable.ReadTable(new EndianBinaryReader(memoryStream), (int)entryCount);
			using (MemoryStream output = new MemoryStream())
			{
				RecordWriter5 writer = new RecordWriter5(output);
				table.WriteHeader(writer);
				int i = 0;
				while (i < table.Entries.Length)
				{
					table.Entries[i].eneh(writer);
					i++;
				}
				DeltaWriter deltaWriter = new DeltaWriter(output);
				int bitCount = 0;
				int j = 0;
				while (j < table.Entries.Length)
				{
					GlyphRecord record = table.Entries[j];
					int k = 0;
					while (k < record.eneg.Length)
					{
						byte actual = record.eneg[k];
						// Each stored byte is coded as its difference from a value predicted from
						// the entry, the metrics at index k and the scale.
						int predicted = ChecksumHelper.bmij(table.Entries[j], metrics.cvmv(k), scale);
						int difference = actual - predicted;
						// Stops as soon as the estimated size would pass the input length: 8 bytes
						// plus the bits so far and this difference, rounded up to bytes. For a
						// 20-byte input with 80 bits written and a difference of 5 it gives 8 + 94
						// / 8 = 19, so coding goes on.
						if (8 + (bitCount + Math.Abs(difference) + 2 + 7) / 8 > data.Length)
						{
							return ChecksumHelper.bmij(data, (ushort)(65535 - table.ankt));
						}
						bitCount += deltaWriter.ezxe((short)difference);
						k++;
					}
					j++;
				}
				deltaWriter.ezxe();
				return output.ToArray();
			}
		}
	}

	internal static byte[] RebuildTable(byte[] data)
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			EndianBinaryReader reader = new EndianBinaryReader(memoryStream);
			using (MemoryStream output = new MemoryStream())
			{
				RecordWriter5 writer = new RecordWriter5(output);
				ushort num = reader.ReadUInt16();
				ushort second = reader.ReadUInt16();
				ushort count = reader.ReadUInt16();
				writer.dtek(num);
				writer.dtek(second);
				writer.dtek(count);
				writer.dtei(reader.ReadBytes(4 * (int)count));
				ushort[] offsets = new ushort[(int)count];
				int i = 0;
				while (i < count)
				{
					offsets[i] = reader.ReadUInt16();
					writer.dtek(offsets[i]);
					i++;
				}
				GlyphData[] glyphs = new GlyphData[(int)count];
				int j = 0;
				while (j < count)
				{
					// Offsets are absolute positions within data, and each glyph is parsed from
					// its own offset whatever the order of the offsets.
					reader.BaseStream.Position = (long)offsets[j];
					glyphs[j] = GlyphData.crqq(reader);
					j++;
				}
				int k = 0;
				while (k < count)
				{
					ContainerCodec.WriteGlyph(writer, glyphs[k]);
					// Once the rewritten output is longer than the input, the rebuilt table is
					// given up for the fallback built from the first header value.
					if (output.Position > (long)data.Length)
					{
						return ChecksumHelper.bmij(data, (ushort)(65535 - num));
					}
					k++;
				}
				result = output.ToArray();
			}
		}
		return result;
	}

	private static void WriteGlyph(RecordWriter5 writer, GlyphData glyph)
	{
		writer.dtek((short)glyph.crqn.Length);
		writer.dtej(glyph.crqq());
		writer.dtej(glyph.crqr());
		// Point indices are expected to start at 8 and rise by one per point, so WritePoint stores
		// only how far each index strays.
		ushort index = 8;
		DeltaWriter deltaWriter = new DeltaWriter((MemoryStream)writer.dtei());
		PointRecord[] points = glyph.crqn;
		int i = 0;
		while (i < points.Length)
		{
			PointRecord point = points[i];
			ContainerCodec.WritePoint(deltaWriter, point, glyph, (int)index);
			index++;
			i++;
		}
		deltaWriter.ezxe();
	}

	private static void WritePoint(DeltaWriter writer, PointRecord point, GlyphData glyph, int expectedIndex)
	{
		// Coordinates are predicted by scaling the point index by the glyph's two values over
		// 2048, with rounding: index 10 and a value of 300 give (3000 + 1024) / 2048 = 1. The Y
		// prediction is negated.
		int predictedX = (point.Index * (int)glyph.crqq() + 1024) / 2048;
		int predictedY = -(point.Index * (int)glyph.crqr() + 1024) / 2048;
		// For example, indices 8, 9 and 12 against expected 8, 9 and 10 give deltas 0, 0 and 2.
		int indexDelta = (int)point.Index - expectedIndex;
		int xDelta = (int)point.X - predictedX;
		int yDelta = (int)point.Y - predictedY;
		writer.ezxe((short)indexDelta);
		writer.ezxe((short)xDelta);
		writer.ezxe((short)yDelta);
	}
}
