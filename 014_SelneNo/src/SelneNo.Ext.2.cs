/// <summary>
/// Stores a sequence of items where each item may or may not have three float values and a
/// DataEntry. Only the values that are present are kept, packed densely in separate arrays, and one
/// flag byte per item records which of them exist. ChannelBuilder collects items, WriteTo and
/// ReadFrom move the packed arrays through a stream, and ChannelIndexMap maps an item index back to
/// its packed values.
/// </summary>
internal sealed class ChannelData 
{
	/// <summary>
	/// Holds only the first values that are present; item i owns a slot here only when bit 1 of
	/// flags[i] is set.
	/// </summary>
	private float[] firstValues;

	private float[] secondValues;

	private float[] thirdValues;

	private ChannelData.DataEntry[] entries;

	/// <summary>
	/// One byte per item, with bit 1 for first, 2 for second, 4 for third and 8 for entry; its
	/// length is the item count.
	/// </summary>
	private byte[] flags;

	public ChannelData()
	{
	}

	/// <summary>
	/// ToArray copies each list, so Add calls made on the builder after Build do not change this
	/// instance.
	/// </summary>
	private ChannelData(ChannelData.ChannelBuilder builder)
	{
		firstValues = builder.GetFirstValues().ToArray();
		secondValues = builder.GetSecondValues().ToArray();
		thirdValues = builder.GetThirdValues().ToArray();
		entries = builder.GetEntries().ToArray();
		flags = builder.GetFlags().ToArray();
	}

	/// <summary>
	/// Format is an int32 count followed by that many float32 values. A null array is written as
	/// count 0, the same bytes as an empty array, and ReadFloats turns both back into null.
	/// </summary>
	private static void WriteFloats(float[] values, System.IO.BinaryWriter writer)
	{
		if (values != null)
		{
			writer.Write((int)values.Length);
			float[] items = values;
			for (int i = 0; i < (int)items.Length; i++)
			{
				float floatValue = items[i];
				writer.Write(floatValue);
			}
			return;
		}
		writer.Write(0);
	}

	/// <summary>
	/// Rejects negative counts before any allocation. On seekable streams it also compares the
	/// needed bytes with what is left; the long cast keeps the product from overflowing, since a
	/// count of 600,000,000 times 4 would exceed the int range. Non-seekable streams get only the
	/// sign check.
	/// </summary>
	private static void CheckCount(int count, int elementSize, System.IO.BinaryReader reader)
	{
		if (count < 0)
		{
			throw new System.IO.InvalidDataException();
		}
		System.IO.Stream baseStream = reader.BaseStream;
		if (baseStream.CanSeek && (long)count * elementSize > baseStream.Length - baseStream.Position)
		{
			throw new System.IO.EndOfStreamException();
		}
	}

	/// <summary>
	/// A stored count of 0 yields null rather than an empty array.
	/// </summary>
	private static void ReadFloats(out float[] values, System.IO.BinaryReader reader)
	{
		values = null;
		int count = reader.ReadInt32();
		if (count == 0)
		{
			return;
		}
		ChannelData.CheckCount(count, 4, reader);
		values = new float[count];
		for (int i = 0; i < count; i = i + 1)
		{
			values[i] = reader.ReadSingle();
		}
	}

	/// <summary>
	/// Writes the three float arrays, then the entries, then the flags, and ReadFrom must read them
	/// in exactly this order. The BinaryWriter is not disposed, so the caller's stream stays open.
	/// </summary>
	public void WriteTo(System.IO.Stream stream)
	{
		System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(stream);
		ChannelData.WriteFloats(firstValues, binaryWriter);
		ChannelData.WriteFloats(secondValues, binaryWriter);
		ChannelData.WriteFloats(thirdValues, binaryWriter);
		if (entries != null)
		{
            // Each entry takes three int32 values, which is 12 bytes and matches the element size
            // ReadFrom passes to CheckCount.
            binaryWriter.Write((int)entries.Length);
			ChannelData.DataEntry[] entryArray = entries;
			for (int i = 0; i < (int)entryArray.Length; i = i + 1)
			{
				ChannelData.DataEntry entry = entryArray[i];
				binaryWriter.Write(entry.GetFirst());
				binaryWriter.Write(entry.GetSecond());
				binaryWriter.Write(entry.GetThird());
			}
		}
		else
		{
			binaryWriter.Write(0);
		}
		if (flags != null)
		{
            binaryWriter.Write((int)flags.Length);
			// Write(byte[]) writes raw bytes with no length, which is why the count is written
			// first.
			binaryWriter.Write(flags);
			return;
		}
		binaryWriter.Write(0);
	}

	/// <summary>
	/// True only when flags is null, as after the default constructor or a read with a flag count
	/// of 0. A built instance whose builder had no Add calls holds an empty array, so it reports
	/// false.
	/// </summary>
	public bool IsEmpty()
	{
		return flags == null;
	}

	/// <summary>
	/// The float arrays are always reassigned. Entries and flags are assigned only for nonzero
	/// counts, so reading into a used instance keeps their previous arrays when a count is 0.
	/// </summary>
	public void ReadFrom(System.IO.Stream stream)
	{
		System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(stream);
		ChannelData.ReadFloats(out firstValues, binaryReader);
		ChannelData.ReadFloats(out secondValues, binaryReader);
		ChannelData.ReadFloats(out thirdValues, binaryReader);
		int count = binaryReader.ReadInt32();
		if (count != 0)
		{
			ChannelData.CheckCount(count, 12, binaryReader);
			entries = new ChannelData.DataEntry[count];
			for (int i = 0; i < count; i = i + 1)
			{
				ChannelData.DataEntry entry = new ChannelData.DataEntry();
				entry.SetFirst(binaryReader.ReadInt32());
				entry.SetSecond(binaryReader.ReadInt32());
				entry.SetThird(binaryReader.ReadInt32());
				entries[i] = entry;
			}
		}
		count = binaryReader.ReadInt32();
		if (count != 0)
		{
			ChannelData.CheckCount(count, 1, binaryReader);
			// BinaryReader.ReadBytes can return fewer bytes than requested when the stream ends
			// early.
			flags = binaryReader.ReadBytes(count);
		}
	}

	/// <summary>
	/// Three ints, written and read in the order first, second, third. First and second start at 1
	/// and third starts at 0.
	/// </summary>
	public sealed class DataEntry
	{
		private int third;

		private int first = 1;

		private int second = 1;

		public DataEntry()
		{
		}

		public int GetFirst()
		{
			return first;
		}

		public void SetFirst(int value)
		{
			first = value;
		}

		public int GetSecond()
		{
			return second;
		}

		public void SetSecond(int value)
		{
			second = value;
		}

		public int GetThird()
		{
			return third;
		}

		public void SetThird(int value)
		{
			third = value;
		}
	}

	/// <summary>
	/// Precomputes, for every item, its position in each packed array, or -1 when the flag bit is
	/// absent. For example, flags [1, 0, 9] give firstIndices [0, -1, 1] and entryIndices [-1, -1,
	/// 0].
	/// </summary>
	public sealed class ChannelIndexMap
	{
		private int[] firstIndices;

		private int[] secondIndices;

		private int[] thirdIndices;

		private int[] entryIndices;

		private ChannelData data;

		/// <summary>
		/// Requires data.flags to be non-null, meaning IsEmpty is false, because every array here
		/// is sized from flags.Length. The map keeps a reference to data rather than copies of its
		/// arrays.
		/// </summary>
		public ChannelIndexMap(ChannelData data)
		{
			int i;
			this.data = data;
			this.firstIndices = new int[data.flags.Length];
			this.secondIndices = new int[data.flags.Length];
			this.thirdIndices = new int[data.flags.Length];
			this.entryIndices = new int[data.flags.Length];
			int firstCount = 0;
			int secondCount = 0;
			int thirdCount = 0;
			int entryCount = 0;
			for (i = 0; i < (int)data.flags.Length; i++)
			{
				byte flag = data.flags[i];
				// Each flag bit is tested on its own, and a running counter per array assigns the
				// next dense slot only when the bit is set.
				if ((flag & 1) != 1)
				{
					this.firstIndices[i] = -1;
				}
				else
				{
					this.firstIndices[i] = firstCount;
					firstCount++;
				}
				if ((flag & 2) != 2)
				{
					this.secondIndices[i] = -1;
				}
				else
				{
					this.secondIndices[i] = secondCount;
					secondCount++;
				}
				if ((flag & 4) != 4)
				{
					this.thirdIndices[i] = -1;
				}
				else
				{
					this.thirdIndices[i] = thirdCount;
					thirdCount++;
				}
				if ((flag & 8) != 8)
				{
					this.entryIndices[i] = -1;
				}
				else
				{
					this.entryIndices[i] = entryCount;
					entryCount++;
				}
			}
		}

		public int Length()
		{
			return (int)this.data.flags.Length;
		}

		/// <summary>
		/// A missing first value returns -1, while the other getters return 0. Because Add stores
		/// first only when it is positive, -1 cannot be a value that was actually stored.
		/// </summary>
		public float GetFirstValue(int index)
		{
			if (this.firstIndices[index] == -1)
			{
				return -1f;
			}
			return this.data.firstValues[this.firstIndices[index]];
		}

		public float GetSecondValue(int index)
		{
			if (this.secondIndices[index] == -1)
			{
				return 0f;
			}
			return this.data.secondValues[this.secondIndices[index]];
		}

		public float GetThirdValue(int index)
		{
			if (this.thirdIndices[index] == -1)
			{
				return 0f;
			}
			return this.data.thirdValues[this.thirdIndices[index]];
		}

		/// <summary>
		/// Returns null when the item has no entry; otherwise returns the shared DataEntry object
		/// itself.
		/// </summary>
		public ChannelData.DataEntry GetEntry(int index)
		{
			if (this.entryIndices[index] == -1)
			{
				return null;
			}
			return this.data.entries[this.entryIndices[index]];
		}
	}

	/// <summary>
	/// Each Add call appends exactly one flag byte, while each value list grows only when that
	/// value is present, which keeps the flag bits and packed positions aligned.
	/// </summary>
	public sealed class ChannelBuilder
	{
		private System.Collections.Generic.List<float> firstValues = new System.Collections.Generic.List<float>();

		private System.Collections.Generic.List<float> secondValues = new System.Collections.Generic.List<float>();

		private System.Collections.Generic.List<float> thirdValues = new System.Collections.Generic.List<float>();

		private System.Collections.Generic.List<ChannelData.DataEntry> entries = new System.Collections.Generic.List<ChannelData.DataEntry>();

		private System.Collections.Generic.List<byte> flags = new System.Collections.Generic.List<byte>();

		public ChannelBuilder()
		{
		}

		/// <summary>
		/// These getters return the live lists, so changes made through them affect the builder and
		/// any later Build.
		/// </summary>
		public System.Collections.Generic.List<ChannelData.DataEntry> GetEntries()
		{
			return this.entries;
		}

		public System.Collections.Generic.List<float> GetFirstValues()
		{
			return this.firstValues;
		}

		public System.Collections.Generic.List<float> GetSecondValues()
		{
			return this.secondValues;
		}

		public System.Collections.Generic.List<float> GetThirdValues()
		{
			return this.thirdValues;
		}

		public System.Collections.Generic.List<byte> GetFlags()
		{
			return this.flags;
		}

		public void Add(float first)
		{
			this.Add(null, first, 0f, 0f);
		}

		/// <summary>
		/// Produces a flag from the values that are kept. For example, Add(e, 2.5f, 0f, -1f) stores
		/// 2.5 and -1, appends e and records flag 1|4|8 = 13.
		/// </summary>
		public void Add(ChannelData.DataEntry entry, float first, float second, float third)
		{
			byte flag = 0;
			// First counts as present only when positive, so 0, negatives and NaN are dropped.
			// Second and third count as present when nonzero, and NaN != 0 is true, so NaN is kept
			// for them.
			if (first > 0f)
			{
				this.firstValues.Add(first);
				flag = (byte)(flag | 1);
			}
			if (second != 0f)
			{
				this.secondValues.Add(second);
				flag = (byte)(flag | 2);
			}
			if (third != 0f)
			{
				this.thirdValues.Add(third);
				flag = (byte)(flag | 4);
			}
			if (entry != null)
			{
				this.entries.Add(entry);
				flag = (byte)(flag | 8);
			}
			this.flags.Add(flag);
		}

		/// <summary>
		/// Returns a new independent snapshot, so the builder can keep adding items and build
		/// again.
		/// </summary>
		public ChannelData Build()
		{
			return new ChannelData(this);
		}
	}
}

internal sealed class Rle4ImageSaver : PackedPixelLoader
{
	public Rle4ImageSaver(BmpImageHeader header, SelneNo.StreamContainer stream, SelneNo.IColorPalette palette) : base(header, stream, palette)
	{
	}

	/// <summary>
	/// Packs pixels as 4-bit nearest palette indices, two per byte, into buffer. When the header
	/// reports Rle4 compression, it instead run-length encodes the packed bytes into a new buffer.
	/// </summary>
	protected override void FillRow(byte[] buffer, int[] pixels, SelneNo.Rectangle rectangle, RasterDataReader.RowLayout layout)
	{
		int i;
		byte value;
		int colorIndex;
		int position;
		int height = rectangle.Height;
		int width = rectangle.Width;
		if (this.GetHeader().GetCompression() == SelneNo.FileFormats.Bmp.BitmapCompression.Rle4)
		{
			this.WriteRle4(buffer, pixels, layout, height, width);
			return;
		}
		for (i = 0; i < height; i++)
		{
			int pixelIndex = width * i;
			// Row i starts layout.adap * i bytes into buffer, and its pixels start at width * i in
			// pixels.
			int offset = layout.adap * i;
			// A shift of 0 places the next pixel in the high nibble and a shift of 4 places it in
			// the low nibble.
			int bitShift = layout.bitShift;
			int remaining = width;
			while (remaining > 0)
			{
				// (8 - bitShift) / 4 gives 2 pixels at shift 0 and 1 pixel at shift 4. For
				// example, a row 5 pixels wide starting at shift 0 fills bytes with 2, 2 and 1
				// pixels.
				int count = System.Math.Min(remaining, (8 - bitShift) / 4);
				// The new bits are ORed into whatever the byte already holds, so existing bits in
				// it are kept.
				value = buffer[offset];
				for (int j = 0; j < count; j++)
				{
					colorIndex = this.GetPaletteAdapter().GetNearestColorIndex(pixels[pixelIndex]);
					// The index is masked to 4 bits and shifted by 4 for the high nibble or 0 for
					// the low nibble. The & 31 mirrors the masking C# applies to int shift counts.
					colorIndex = (colorIndex & 15) << ((4 - bitShift) & 31);
					value = (byte)(value | colorIndex);
					bitShift = bitShift + 4;
					pixelIndex = pixelIndex + 1;
				}
				remaining = remaining - count;
				position = offset;
				offset = position + 1;
				buffer[position] = value;
				// Only a row's first byte can start mid-byte; every later byte starts at the high
				// nibble.
				bitShift = 0;
			}
		}
	}

	/// <summary>
	/// Packs each row as FillRow does, then groups equal consecutive packed bytes into
	/// count-and-value pairs where count is in pixels. Each row ends with 0,0 and the whole output
	/// ends with 0,1, which are the BMP RLE end-of-line and end-of-bitmap markers.
	/// </summary>
	private void WriteRle4(byte[] buffer, int[] pixels, RasterDataReader.RowLayout layout, int height, int width)
	{
		int runLength;
		int totalSize = 0;
		System.Collections.Generic.List<byte> output = new System.Collections.Generic.List<byte>();
		for (int i = 0; i < height; i++)
		{
			int pixelIndex = width * i;
			int offset = layout.adap * i;
			int bitShift = layout.bitShift;
			int remaining = width;
			byte runValue = 0;
			runLength = 0;
			System.Collections.Generic.List<byte> rowBytes = new System.Collections.Generic.List<byte>();
			int written = 0;
			while (remaining > 0)
			{
				int count = System.Math.Min(remaining, (8 - bitShift) / 4);
				byte value = buffer[offset];
				for (int j = 0; j < count; j++)
				{
					int nearestColorIndex = this.GetPaletteAdapter().GetNearestColorIndex(pixels[pixelIndex]);
					nearestColorIndex = (nearestColorIndex & 15) << ((4 - bitShift) & 31);
					value = (byte)(value | nearestColorIndex);
					bitShift = bitShift + 4;
					pixelIndex = pixelIndex + 1;
				}
				// The row's first packed byte seeds runValue, so the first comparison continues a
				// run instead of flushing an empty one.
				if (remaining == width)
				{
					runValue = value;
				}
				remaining = remaining - count;
				// A run is flushed when the byte changes or the count reaches 127. Counts grow by
				// the pixels in the byte, two for a full packed byte, so a count byte stays at or
				// below 129.
				if (value != runValue || runLength >= 127)
				{
					rowBytes.AddRange(new byte[] { (byte)runLength, runValue });
					written = written + runLength;
					totalSize = totalSize + 2;
					// The new run starts with the pixel count of the byte that broke the previous
					// run.
					runLength = count;
					runValue = value;
				}
				else
				{
					runLength = runLength + count;
				}
				bitShift = 0;
			}
			totalSize = totalSize + 4;
			// A run still pending at the end of the row is emitted together with the 0,0
			// end-of-line marker.
			if (written != width)
			{
				rowBytes.AddRange(new byte[] { (byte)runLength, runValue, 0, 0 });
			}
			else
			{
				rowBytes.AddRange(new byte[2]);
			}
			// Each row is inserted at the front, so the last row processed comes first in the
			// output.
			output.InsertRange(0, rowBytes);
		}
		output.AddRange(new byte[] { 0, 1 });
		// The buffer is replaced by an array of totalSize plus 2 for the final marker, and CopyTo
		// fills it from index 0.
		this.SetBuffer(new byte[totalSize + 2]);
		output.CopyTo(this.GetBuffer());
	}
}

[Label]
 internal sealed class PropertyList : SelneNo.NonGenericList, System.ICloneable
{
	private readonly System.Collections.Generic.List<DimensionEntity2> items;

	private CadBlockRecord settings;

	public PropertyList() : base(new System.Collections.Generic.List<DimensionEntity2>())
	{
		// The field is the same list instance handed to the base class, so both see every change.
		this.items = (System.Collections.Generic.List<DimensionEntity2>)base.list;
		this.settings = new CadBlockRecord();
	}

	/// <summary>
	/// The new list gets the same item references, so the items themselves are shared, while the
	/// settings object is cloned separately.
	/// </summary>
	public object Clone()
	{
		PropertyList copy = new PropertyList();
		copy.AddItems(this.items.ToArray());
		copy.settings = (CadBlockRecord)this.settings.Clone();
		return copy;
	}

	public void AddItems(DimensionEntity2[] newItems)
	{
		this.items.AddRange(newItems);
	}

	public CadBlockRecord GetSettings()
	{
		return this.settings;
	}

	/// <summary>
	/// Stores the given reference without copying it.
	/// </summary>
	public void SetSettings(CadBlockRecord value)
	{
		this.settings = value;
	}
}

[Label]
 internal sealed class ShortValueEventArgs : System.EventArgs
{
	/// <summary>
	/// Set only through the constructor, because the setter is private.
	/// </summary>
	private short value;

	public ShortValueEventArgs(short value)
	{
		this.SetValue(value);
	}

	public short GetValue()
	{
		return this.value;
	}

	private void SetValue(short value)
	{
		this.value = value;
	}
}

internal sealed class EmfPolyDrawReader : EmfRecordHandler2
{
	public EmfPolyDrawReader()
	{
	}

	/// <summary>
	/// Reads the bounds, an int32 count, then count points followed by count point types. It
	/// replaces the incoming record with the filled EmfPolyDraw and returns true.
	/// </summary>
	public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
	{
		SelneNo.FileFormats.Emf.Emf.Records.EmfPolyDraw emfPolyDraw = new SelneNo.FileFormats.Emf.Emf.Records.EmfPolyDraw(record);
		emfPolyDraw.Bounds = RectangleSerializer.ReadRectangle(reader);
		int count = reader.ReadInt32();
		System.IO.Stream baseStream = reader.BaseStream;
		// Rejects negative counts. On seekable streams it also rejects counts larger than the
		// number of bytes left, before any arrays are allocated.
		if (count < 0 || (baseStream.CanSeek && count > baseStream.Length - baseStream.Position))
		{
			throw new SelneNo.CoreExceptions.ImageFormats.EmfException("Invalid point count.");
		}
		emfPolyDraw.APoints = PointIO.ReadPoints(count, reader);
		emfPolyDraw.AbTypes = EmfPolyDraw16Handler.ReadPointTypes(count, reader);
		record = emfPolyDraw;
		return true;
	}
}

internal sealed class EmptyHelper3
{
	public EmptyHelper3()
	{
	}
}

internal sealed class EmfPlusTranslateTransformHandler : EmfPlusRecordSerializer
{
	public EmfPlusTranslateTransformHandler()
	{
	}

	public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
	{
		SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusTranslateWorldTransform emfPlusTranslateWorldTransform = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusTranslateWorldTransform(record);
		// Dx is read before Dy, both as float32, and InitializeWrite writes them back in the same
		// order.
		emfPlusTranslateWorldTransform.Dx = reader.ReadSingle();
		emfPlusTranslateWorldTransform.Dy = reader.ReadSingle();
		record = emfPlusTranslateWorldTransform;
		return true;
	}

	public override void InitializeWrite(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
	{
		// Expects record to be an EmfPlusTranslateWorldTransform; any other type makes the cast
		// yield null.
		SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusTranslateWorldTransform emfPlusTranslateWorldTransform = record as SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusTranslateWorldTransform;
		writer.Write(emfPlusTranslateWorldTransform.Dx);
		writer.Write(emfPlusTranslateWorldTransform.Dy);
	}
}

internal static class EmfPlusBrushSerializer2
{
	/// <summary>
	/// Reads the graphics version, then an int32 brush type, then the brush data for that type.
	/// Unknown types throw an EmfException with the type name appended.
	/// </summary>
	public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBrush ReadBrush(int size, System.IO.BinaryReader reader)
	{
		SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBrush emfPlusBrush = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBrush();
		emfPlusBrush.Version = EmfPlusGraphicsVersionSerializer.ReadGraphicsVersion(reader);
		emfPlusBrush.Type = (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushType)reader.ReadInt32();
		// size minus 8 bytes for the version and type fields; only the texture reader receives it.
		int dataSize = size - 8;
		SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushType type = emfPlusBrush.Type;
		SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBaseBrushData brushData = null;
		switch (type)
		{
			case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushType.BrushTypeSolidColor:
			{
				brushData = EmfPlusBrushSerializer.ReadSolidBrushData(reader);
				break;
			}
			case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushType.BrushTypeHatchFill:
			{
				brushData = HatchBrushSerializer.aykd(reader);
				break;
			}
			case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushType.BrushTypeTextureFill:
			{
				brushData = TextureBrushSerializer.ReadTextureBrush(dataSize, reader);
				break;
			}
			case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushType.BrushTypePathGradient:
			{
				brushData = PathGradientBrushSerializer.ReadBrushData(reader);
				break;
			}
			case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushType.BrushTypeLinearGradient:
			{
				brushData = EmfPlusLinearGradientBrushCodec.ReadLinearGradientBrush(reader);
				break;
			}
			default:
			{
				throw new SelneNo.CoreExceptions.ImageFormats.EmfException(StringTable.GetString(1522682793) + emfPlusBrush.Type.ToString());
			}
		}
		emfPlusBrush.BrushData = brushData;
		return emfPlusBrush;
	}

	/// <summary>
	/// Writes the version, type and brush data in the same order ReadBrush reads them. The
	/// BrushData casts rely on BrushData matching Type.
	/// </summary>
	public static void WriteBrush(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBrush brush, System.IO.BinaryWriter writer, RecordWriteContext context)
	{
		EmfPlusGraphicsVersionSerializer.WriteGraphicsVersion(brush.Version, writer);
		writer.Write((int)brush.Type);
		SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushType type = brush.Type;
		switch (type)
		{
			case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushType.BrushTypeSolidColor:
			{
				EmfPlusBrushSerializer.WriteSolidBrushData(brush.BrushData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusSolidBrushData, writer);
				return;
			}
			case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushType.BrushTypeHatchFill:
			{
				HatchBrushSerializer.ayke(brush.BrushData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusHatchBrushData, writer);
				return;
			}
			case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushType.BrushTypeTextureFill:
			{
				TextureBrushSerializer.WriteTextureBrush(brush.BrushData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusTextureBrushData, writer, context);
				return;
			}
			case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushType.BrushTypePathGradient:
			{
				PathGradientBrushSerializer.WriteBrushData(brush.BrushData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPathGradientBrushData, writer, context);
				return;
			}
			case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushType.BrushTypeLinearGradient:
			{
				EmfPlusLinearGradientBrushCodec.WriteLinearGradientBrush(brush.BrushData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusLinearGradientBrushData, writer);
				return;
			}
			default:
			{
				throw new SelneNo.CoreExceptions.ImageFormats.EmfException(StringTable.GetString(1522682793) + brush.Type.ToString());
			}
		}
	}
}

internal sealed class FontDescriptor5
{
	private string name;

	private int width;

	private int height;

	/// <summary>
	/// Always holds exactly 12 values, because SetAdvances keeps the array at that length.
	/// </summary>
	private int[] advances = new int[12];

	public FontDescriptor5(string name, int width, int height, int[] advances)
	{
		this.SetName(name);
		this.SetWidth(width);
		this.SetHeight(height);
		this.SetAdvances(advances);
	}

	public string GetName()
	{
		return this.name;
	}

	public void SetName(string value)
	{
		this.name = value;
	}

	public int GetWidth()
	{
		return this.width;
	}

	public void SetWidth(int value)
	{
		this.width = value;
	}

	public int GetHeight()
	{
		return this.height;
	}

	public void SetHeight(int value)
	{
		this.height = value;
	}

	/// <summary>
	/// Returns the internal array, so callers can modify it in place.
	/// </summary>
	public int[] GetAdvances()
	{
		return this.advances;
	}

	/// <summary>
	/// Null gives 12 zeros, and a length of exactly 12 stores the caller's array by reference.
	/// Other lengths are copied into a fresh zeroed array: 5 values fill slots 0 to 4 and leave 7
	/// zeros, while 15 values keep only the first 12.
	/// </summary>
	public void SetAdvances(int[] value)
	{
		if (value == null)
		{
			this.advances = new int[12];
			return;
		}
		if ((int)value.Length == 12)
		{
			this.advances = value;
			return;
		}
		this.advances = new int[12];
		int count = System.Math.Min((int)value.Length, 12);
		for (int i = 0; i < count; i++)
		{
			this.advances[i] = value[i];
		}
	}
}

/// <summary>
/// A plain Collection of ItemGroup that adds no behavior of its own.
/// </summary>
internal sealed class EntryCollection4 : System.Collections.ObjectModel.Collection<ItemGroup>
{
	public EntryCollection4()
	{
	}
}
