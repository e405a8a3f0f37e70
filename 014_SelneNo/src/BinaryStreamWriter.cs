/*
 * Serializes a WMF image into the container from GetContainer(), writing every multi-byte value
 * least significant byte first through small helpers. WriteImage picks one of two paths: a cached
 * image is written from its in-memory record list, and a streamed image is re-read record by
 * record from its data stream while that stream's lock is held. Both paths call WriteFileHeader
 * first, which stores the header and writes size and count fields that FinalizeHeader later
 * overwrites in place. Each record goes through WriteRecord, which patches its own length and
 * updates the running maximum record size, so FinalizeHeader has to run after the last record.
 */
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class BinaryStreamWriter : MetaImageContainerBase
{
	/// <summary>
	/// Header from the most recent WriteFileHeader call; FinalizeHeader reads IsSpecialHeader from
	/// it to locate the size field, so it must be set before finalizing.
	/// </summary>
	private WmfHeader header;

	/// <summary>
	/// Largest record seen since the last WriteFileHeader, counted in 16-bit words including the
	/// 6-byte size and type prefix; FinalizeHeader writes it into the header.
	/// </summary>
	private long maxRecordSize;

	/// <summary>
	/// Writes the low 16 bits, low byte first; WriteWord produces the same bytes from an int, so
	/// 0x1234 becomes 34 12 and anything above 0xFFFF loses its upper bits.
	/// </summary>
	internal void WriteShort(short value)
	{
		byte[] array = new byte[2];
		array[0] = (byte)value;
		array[1] = (byte)(value >> 8);
		GetContainer().Write(array, 0, 2);
	}

	internal void WriteWord(int value)
	{
		byte[] array = new byte[2];
		array[0] = (byte)value;
		array[1] = (byte)(value >> 8);
		GetContainer().Write(array, 0, 2);
	}

	/// <summary>
	/// Writes four bytes, least significant first, so 0x11223344 goes out as 44 33 22 11; WriteLong
	/// below uses the same layout for a long and drops the bits above 32.
	/// </summary>
	internal void WriteDword(int value)
	{
		byte[] array = new byte[4];
		array[0] = (byte)value;
		array[1] = (byte)(value >> 8);
		array[2] = (byte)(value >> 16);
		array[3] = (byte)(value >> 24);
		GetContainer().Write(array, 0, 4);
	}

	internal void WriteDwordArray(int[] values)
	{
		foreach (int value in values)
		{
			WriteDword(value);
		}
	}

	/// <summary>
	/// Packs every value into one buffer so the container sees a single Write call; each short is
	/// stored low byte first.
	/// </summary>
	internal void WriteShortArray(short[] values)
	{
		byte[] array = new byte[values.Length * 2];
		int offset = 0;
		for (int i = 0; i < values.Length; i++)
		{
			array[offset] = (byte)values[i];
			offset++;
			array[offset] = (byte)(values[i] >> 8);
			offset++;
		}
		GetContainer().Write(array, 0, array.Length);
	}

	/// <summary>
	/// Writes left, top, right and bottom as four shorts; the (short) cast keeps only the low 16
	/// bits, so a coordinate of 40000 is written as -25536.
	/// </summary>
	internal void WriteRectangleShorts(Rectangle rectangle)
	{
		short[] array = new short[4];
		array[0] = (short)rectangle.X;
		array[1] = (short)rectangle.Y;
		array[2] = (short)rectangle.Right;
		array[3] = (short)rectangle.Bottom;
		WriteShortArray(array);
	}

	internal void WriteLong(long value)
	{
		byte[] array = new byte[4];
		array[0] = (byte)value;
		array[1] = (byte)(value >> 8);
		array[2] = (byte)(value >> 16);
		array[3] = (byte)(value >> 24);
		GetContainer().Write(array, 0, 4);
	}

	internal void WriteByte2(byte value)
	{
		StreamContainer streamContainer = GetContainer();
		byte[] array = new byte[1];
		array[0] = value;
		streamContainer.Write(array, 0, 1);
	}

	internal void WriteBytes(byte[] data)
	{
		StreamContainer streamContainer = GetContainer();
		streamContainer.Write(data, 0, data.Length);
	}

	/// <summary>
	/// Y is written before X, the reverse of WritePoint.
	/// </summary>
	internal void WritePointYFirst(Point point)
	{
		WriteShort((short)point.Y);
		WriteShort((short)point.X);
	}

	internal void WritePoint(Point point)
	{
		WriteShort((short)point.X);
		WriteShort((short)point.Y);
	}

	/// <summary>
	/// Interleaves the X and Y of each point into one short array, so n points become 4n bytes in a
	/// single write.
	/// </summary>
	internal void WritePoints(Point[] points)
	{
		short[] array = new short[points.Length * 2];
		int offset = 0;
		for (int i = 0; i < points.Length; i++)
		{
			array[offset] = (short)points[i].X;
			offset++;
			array[offset] = (short)points[i].Y;
			offset++;
		}
		WriteShortArray(array);
	}

	/// <summary>
	/// Reverse order of WriteRectangleShorts: bottom, right, top, left.
	/// </summary>
	internal void WriteRectangleSwapped(Rectangle rectangle)
	{
		short[] array = new short[4];
		array[0] = (short)rectangle.Bottom;
		array[1] = (short)rectangle.Right;
		array[2] = (short)rectangle.Y;
		array[3] = (short)rectangle.X;
		WriteShortArray(array);
	}

	/// <summary>
	/// Writes bits 16–23 first, then bits 8–15, then bits 0–7, then a zero byte, so 0x112233
	/// becomes 11 22 33 00; WriteColorRefWithFlags puts its flags byte in that last slot instead of
	/// zero.
	/// </summary>
	internal void WriteColorRef(int color)
	{
		byte[] array = new byte[4];
		array[0] = (byte)(color >> 16);
		array[1] = (byte)(color >> 8);
		array[2] = (byte)color;
		array[3] = 0;
		WriteBytes(array);
	}

	internal void WriteColorRefWithFlags(int color, byte flags)
	{
		byte[] array = new byte[4];
		array[0] = (byte)(color >> 16);
		array[1] = (byte)(color >> 8);
		array[2] = (byte)color;
		array[3] = flags;
		WriteBytes(array);
	}

	/// <summary>
	/// Writes UTF-8 bytes with no terminator; an odd byte count gets one padding byte so the output
	/// stays aligned to 16-bit words, e.g. "abc" writes 3 bytes plus the pad.
	/// </summary>
	internal void WriteStringPadded(string text, byte padding)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		GetContainer().Write(bytes, 0, bytes.Length);
		if (bytes.Length % 2 != 0)
		{
			GetContainer().WriteByte(padding);
		}
	}

	/// <summary>
	/// Follows the same even-length rule as WriteStringPadded, but the bytes come from the code
	/// page 1250 encoding and the pad is always zero.
	/// </summary>
	internal void WriteString(string text)
	{
		byte[] bytes = EncodingHelper.GetEncodingByCodePage(1250).GetBytes(text);
		GetContainer().Write(bytes, 0, bytes.Length);
		if (bytes.Length % 2 != 0)
		{
			GetContainer().WriteByte(0);
		}
	}

	/// <summary>
	/// Appends a zero byte after the UTF-8 bytes and does not pad to an even length, so a 2-byte
	/// string writes 3 bytes.
	/// </summary>
	internal void WriteNullTerminatedString(string text)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		GetContainer().Write(bytes, 0, bytes.Length);
		GetContainer().WriteByte(0);
	}

	internal void WriteFileHeaderFields(WmfHeader wmfHeader)
	{
		// With the special header, 22 bytes are written before the standard fields: 4 for the
		// leading constant, 2 for the handle, 8 for the frame, 2 for the inch value, 4 reserved
		// and 2 for the checksum. FinalizeHeader's offsets depend on this layout.
		if (wmfHeader.IsSpecialHeader)
		{
			// The checksum is assigned from bjfc() before anything is written, so the value stored
			// on the header object matches the one that is emitted.
			wmfHeader.SpecialHeader.Checksum = (int)wmfHeader.SpecialHeader.bjfc();
			WriteLong(2596720087L);
			WriteWord(wmfHeader.SpecialHeader.Handle);
			WriteRectangleShorts(wmfHeader.SpecialHeader.Frame);
			WriteWord(wmfHeader.SpecialHeader.Inch);
			WriteDword(wmfHeader.SpecialHeader.Reserved);
			WriteWord(wmfHeader.SpecialHeader.Checksum);
		}
		// FileSize, NumOfObjects and MaxRecordSize are written as the header holds them and are
		// overwritten by FinalizeHeader once all records exist.
		WriteShort(wmfHeader.FileType);
		WriteShort(wmfHeader.HeaderSize);
		WriteShort(wmfHeader.Version);
		WriteLong(wmfHeader.FileSize);
		WriteWord(wmfHeader.NumOfObjects);
		WriteLong(wmfHeader.MaxRecordSize);
		WriteShort(wmfHeader.NoParameters);
	}

	/// <summary>
	/// Must come before any WriteRecord call: it keeps the header for FinalizeHeader and resets
	/// maxRecordSize, so a later image written through the same instance starts its maximum from
	/// zero.
	/// </summary>
	internal void WriteFileHeader(WmfHeader wmfHeader)
	{
		header = wmfHeader;
		WriteFileHeaderFields(wmfHeader);
		maxRecordSize = 0L;
	}

	internal void WriteRecord(WmfRecordHandler2 handler, WmfObject record)
	{
		// A zero size is written first and patched after the handler has emitted the body, because
		// the record length is only known at that point.
		long position = GetContainer().Position;
		WriteLong(0L);
		WriteShort((short)WmfRecordRegistry.GetRecordType(record));
		handler.__na04d5e5a5dee531e0976757f(record, this);
		// Counts the bytes of the prefix plus the body; an odd count gets a zero pad so the size
		// divides evenly into words. For example, a 5-byte body gives 4+2+5 = 11 bytes, padded to
		// 12 and stored as 6.
		long size = GetContainer().Position - position;
		if (size % 2 != 0)
		{
			GetContainer().WriteByte(0);
			size++;
		}
		size /= 2;
		maxRecordSize = ((size > maxRecordSize) ? size : maxRecordSize);
		// Seeks back to patch the size, then returns to the end so the next record is appended
		// after this one.
		GetContainer().Position = position;
		WriteLong(size);
		GetContainer().Position = GetContainer().Length;
	}

	/// <summary>
	/// Patches the header written by WriteFileHeader. The file size field sits at byte 6, after
	/// FileType, HeaderSize and Version, or at byte 28 when the 22-byte special header comes first.
	/// The size is counted in 16-bit words and leaves out those 11 special-header words: a
	/// 1000-byte output with the special header stores 500 - 11 = 489.
	/// </summary>
	internal void FinalizeHeader(int objectCount)
	{
		long length = GetContainer().Length;
		GetContainer().Position = (header.IsSpecialHeader ? 28 : 6);
		WriteLong(length / 2 - (header.IsSpecialHeader ? 11 : 0));
		if (objectCount == 0 && objectCount > header.NumOfObjects)
		{
			GetContainer().Seek(2L, SeekOrigin.Current);
		}
		else
		{
			// Writing at this position fills the NumOfObjects field that follows the 4-byte size;
			// MaxRecordSize is written straight after it.
			WriteWord(objectCount);
		}
		WriteLong(maxRecordSize);
	}

	/// <summary>
	/// Cached images are written from memory; streamed images hold the data stream's SyncRoot for
	/// the whole pass, because the loader moves the position of that shared stream.
	/// </summary>
	protected override void WriteImage(MetaImage image)
	{
		WmfImage wmfImage = (WmfImage)image;
		if (wmfImage.IsCached)
		{
			WriteCachedWmf(wmfImage);
			return;
		}
		lock (wmfImage.DataStreamContainer.SyncRoot)
		{
			WriteStreamedWmf(wmfImage);
		}
	}

	internal void WriteCachedWmf(WmfImage image)
	{
		// Makes sure the written list ends with a WmfEof by adding one to the image's own record
		// list when that list is empty or ends with another record, so the image itself is
		// changed.
		if (image.Records.Count == 0 || !(image.Records[image.Records.Count - 1] is WmfEof))
		{
			image.AddRecord(new WmfEof());
		}
		WriteFileHeader(image.Header);
		WmfObject[] appended = GetAppendedRecords(image);
		int nextIndex;
		if (appended == null)
		{
			for (int i = 0; i < image.Records.Count; i++)
			{
				WmfObject record = (WmfObject)image.Records[i];
				WriteRecord(WmfRecordFactory.CreateRecord(record), record);
			}
			// The value from NextGraphicIndex becomes the object count in the header.
			nextIndex = HandleRemapper.NextGraphicIndex(image.Records);
		}
		else
		{
			HandleRemapper.HandleState state = new HandleRemapper.HandleState();
			for (int j = 0; j < image.Records.Count - 1; j++)
			{
				WmfObject record = (WmfObject)image.Records[j];
				HandleRemapper.RemapHandles(record, state);
				WriteRecord(WmfRecordFactory.CreateRecord(record), record);
			}
			int lastGraphicIndex = -1;
			foreach (WmfObject record in appended)
			{
				HandleRemapper.RemapHandles(record, state);
				if (record is WmfGraphicObject)
				{
					lastGraphicIndex = ((WmfGraphicObject)record).Index;
				}
				else if (record is WmfSelectObject)
				{
					((WmfSelectObject)record).ObjectIndex = lastGraphicIndex;
				}
				WriteRecord(WmfRecordFactory.CreateRecord(record), record);
			}
			nextIndex = HandleRemapper.NextGraphicIndex(appended);
		}
		FinalizeHeader(nextIndex);
	}

	internal void WriteStreamedWmf(WmfImage image)
	{
		// Records are read straight from the image's data stream and written one at a time,
		// without first building a record list.
		WriteFileHeader(image.Header);
		WmfImageLoader2 loader = new WmfImageLoader2(image.DataStreamContainer.Stream);
		// Reset before reading and RestorePosition after the pass enclose this loader's use of the
		// shared stream.
		loader.Reset();
		WmfObject[] appended = GetAppendedRecords(image);
		int nextIndex;
		if (appended == null)
		{
			int maxIndex = 0;
			while (!loader.IsEndOfRecords())
			{
				WmfObject record = loader.ReadRecord();
				// A null result from ReadRecord is skipped and not written.
				if (record != null)
				{
					WriteRecord(WmfRecordFactory.CreateRecord(record), record);
					WmfGraphicObject graphicObject = record as WmfGraphicObject;
					if (graphicObject != null && graphicObject.Index > maxIndex)
					{
						maxIndex = graphicObject.Index;
					}
				}
			}
			// The object count is the highest graphic object index plus one: indices 0, 3 and 1
			// give 4, and with no graphic objects maxIndex stays 0 and the count is 1.
			nextIndex = maxIndex + 1;
		}
		else
		{
			HandleRemapper.HandleState state = new HandleRemapper.HandleState();
			while (!loader.IsEndOfRecords())
			{
				WmfObject record = loader.ReadRecord();
				if (record != null && !(record is WmfEof))
				{
					HandleRemapper.RemapHandles(record, state);
					WriteRecord(WmfRecordFactory.CreateRecord(record), record);
				}
			}
			int lastGraphicIndex = -1;
			foreach (WmfObject record in appended)
			{
				HandleRemapper.RemapHandles(record, state);
				if (record is WmfGraphicObject)
				{
					lastGraphicIndex = ((WmfGraphicObject)record).Index;
				}
				else if (record is WmfSelectObject)
				{
					((WmfSelectObject)record).ObjectIndex = lastGraphicIndex;
				}
				WriteRecord(WmfRecordFactory.CreateRecord(record), record);
			}
			nextIndex = HandleRemapper.NextGraphicIndex(appended);
		}
		loader.RestorePosition();
		FinalizeHeader(nextIndex);
	}

	private static WmfObject[] GetAppendedRecords(WmfImage image)
	{
		return null;
	}
}
