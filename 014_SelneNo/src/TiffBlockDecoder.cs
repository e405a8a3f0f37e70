/*
 * Works on a table of entries indexed by an offset table, in the layout of TrueType loca/glyf.
 * ReadOffsets must run first, because every other method indexes the offsets array. EncodeBlock
 * copies the entries selected by an old-to-new index mapping into new streams, renumbers component
 * references, and writes a new offset table. DecodeTiles instead parses each selected entry into a
 * PathBuilder4 outline, recursing into component entries.
 */
using System.IO;
using System.Runtime.CompilerServices;

internal sealed partial class TiffBlockDecoder
{
	private BigEndianReader3 reader;
	private bool shortOffsets;
	private int[] offsets;
	private IntList newOffsets;
	private MemoryStream offsetStream;
	private MemoryStream valueStream;
	private MemoryStream blockStream;

	internal TiffBlockDecoder(BigEndianReader3 reader, bool shortOffsets)
	{
		this.reader = reader;
		this.shortOffsets = shortOffsets;
	}

	internal MemoryStream GetOffsetStream()
	{
		return offsetStream;
	}

	internal MemoryStream GetValueStream()
	{
		return valueStream;
	}

	internal MemoryStream GetBlockStream()
	{
		return blockStream;
	}

	internal int EncodeBlock(mga offsetTable, mga dataTable, ColumnTable columns, IntKeyedSortedList mapping)
	{
		ReadOffsets(offsetTable);
		CopyEntries(dataTable, columns, mapping);
		WriteOffsets();
		// The offset list ends with an extra end position, so its count minus one is the number of
		// entries written.
		return newOffsets.GetCount() - 1;
	}

	internal System.Collections.Hashtable DecodeTiles(mga offsetTable, mga dataTable, IntKeyedSortedList mapping, int capacity)
	{
		ReadOffsets(offsetTable);
		System.Collections.Hashtable result = new System.Collections.Hashtable();
		IntKeyedSortedList inverse = InvertMap(mapping);
		for (int i = 0; i < inverse.GetCount(); i++)
		{
			PathBuilder4 builder = new PathBuilder4(capacity);
			int index = (int)inverse.GetValueAt(i);
			ReadEntry(index, dataTable, builder);
			// Keys are positions in the inverted mapping, which is ordered by new index.
			result[i] = builder;
		}
		return result;
	}

	private void ReadEntry(int index, mga dataTable, PathBuilder4 builder)
	{
		// Composite entries recurse through here, and this throws
		// InsufficientExecutionStackException before deep or cyclic nesting can overflow the
		// stack.
		RuntimeHelpers.EnsureSufficientExecutionStack();
		// Equal neighbouring offsets mean an empty entry, which adds nothing.
		if (offsets[index + 1] == offsets[index])
		{
			return;
		}
		reader.GetBaseStream().Position = dataTable.deah() + offsets[index];
		short contourCount = reader.ReadBigInt16();
		// The rewind lets both readers start at the entry's count field.
		reader.GetBaseStream().Position -= 2L;
		if (contourCount < 0)
		{
			ReadCompositeEntry(builder, dataTable);
		}
		else
		{
			ReadSimpleEntry(builder);
		}
	}

	private void ReadCompositeEntry(PathBuilder4 builder, mga dataTable)
	{
		reader.ReadBigInt16();
		builder.SetLeft(reader.ReadBigInt16());
		builder.SetRight(reader.ReadBigInt16());
		builder.SetTop(reader.ReadBigInt16());
		builder.SetBottom(reader.ReadBigInt16());
		kkv flags;
		do
		{
			flags = (kkv)reader.ReadBigUInt16();
			int componentIndex = reader.ReadBigUInt16();
			int offsetX = 0;
			int offsetY = 0;
			if ((flags & kkv.ArgsAreWords) != 0)
			{
				if ((flags & kkv.ArgsAreXyValues) != 0)
				{
					offsetX = reader.ReadBigInt16();
					offsetY = reader.ReadBigInt16();
				}
				else
				{
					offsetX = reader.ReadBigUInt16();
					offsetY = reader.ReadBigUInt16();
				}
			}
			else if ((flags & kkv.ArgsAreXyValues) != 0)
			{
				offsetX = reader.ReadSByte();
				offsetY = reader.ReadSByte();
			}
			else
			{
				offsetX = reader.ReadUInt8();
				offsetY = reader.ReadUInt8();
			}
			// The component offset is scaled by butu() and rounded, then handed to the builder
			// before the component is read.
			builder.GetPoints().buts(UnitConverter2.TwentiethsRounded(offsetX * builder.GetPoints().butu()));
			builder.GetPoints().butt(UnitConverter2.TwentiethsRounded(offsetY * builder.GetPoints().butu()));
			if ((flags & kkv.HasScale) != 0)
			{
				// Scale values are read only to move past them; they are not applied.
				ReadF2Dot14();
			}
			else
			{
				if ((flags & kkv.HasXAndYScale) != 0)
				{
					ReadF2Dot14();
					ReadF2Dot14();
				}
				else if ((flags & kkv.HasTwoByTwo) != 0)
				{
					ReadF2Dot14();
					ReadF2Dot14();
					ReadF2Dot14();
					ReadF2Dot14();
				}
			}
			// The recursive read moves the stream, so the position is saved and restored to
			// continue with the next component.
			long position = reader.GetBaseStream().Position;
			ReadEntry(componentIndex, dataTable, builder);
			reader.GetBaseStream().Position = position;
		}
		while ((flags & kkv.MoreComponents) != 0);
		if ((flags & kkv.HasInstructions) != 0)
		{
			int instructionLength = reader.ReadBigUInt16();
			// Instructions follow the last component and are skipped.
			reader.ReadBytes(instructionLength);
		}
	}

	private void ReadSimpleEntry(PathBuilder4 builder)
	{
		int pointCount;
		int flagIndex;
		int xIndex;
		int yIndex;
		int pointIndex;
		byte[] flags;
		int[] endPoints;
		int contourIndex;
		int endIndex;
		int[] xCoordinates;
		int[] yCoordinates;
		int repeatIndex;
		bool[] xBits;
		bool[] yBits;
		int contour;
		int contourCount = (int)reader.ReadBigInt16();
		reader.ReadBigInt16();
		reader.ReadBigInt16();
		reader.ReadBigInt16();
		reader.ReadBigInt16();
		endPoints = new int[contourCount];
		for (endIndex = 0; endIndex < contourCount; endIndex++)
		{
			endPoints[endIndex] = (int)reader.ReadBigUInt16();
		}
		pointCount = 0;
		for (contourIndex = 0; contourIndex < endPoints.Length; contourIndex++)
		{
			// Ends up as one more than the largest end point; for end points [2, 5, 9] this gives
			// 3, 6, then 10.
			pointCount = 1 + ((pointCount < endPoints[contourIndex]) ? endPoints[contourIndex] : pointCount);
		}
		byte flag;
		bool isEndPoint;
		int instructionLength = (int)reader.ReadBigUInt16();
		reader.ReadBytes(instructionLength);
		flags = new byte[pointCount];
		for (flagIndex = 0; flagIndex < pointCount; flagIndex++)
		{
			flag = reader.ReadUInt8();
			flags[flagIndex] = flag;
			// Bit 3 means the next byte gives how many extra slots repeat this flag; a count of 2
			// fills three slots in total.
			if (GeneralUtils.ByteToBits(flags[flagIndex])[3])
			{
				int repeatCount = (int)reader.ReadUInt8();
				repeatIndex = 0;
				while (repeatIndex < repeatCount)
				{
					flagIndex++;
					flags[flagIndex] = flag;
					repeatIndex++;
				}
			}
		}
		xCoordinates = new int[pointCount];
		for (xIndex = 0; xIndex < pointCount; xIndex++)
		{
			xBits = GeneralUtils.ByteToBits(flags[xIndex]);
			if (xBits[1])
			{
				// One unsigned byte whose sign comes from bit 4: set means positive, clear means
				// negative.
				xCoordinates[xIndex] = reader.ReadUInt8() * (xBits[4] ? 1 : -1);
			}
			else
			{
				// Without the short bit, a set bit 4 reads no bytes and leaves the slot at 0.
				xCoordinates[xIndex] = (xBits[4] ? xCoordinates[xIndex] : reader.ReadBigInt16());
			}
		}
		yCoordinates = new int[pointCount];
		for (yIndex = 0; yIndex < pointCount; yIndex++)
		{
			yBits = GeneralUtils.ByteToBits(flags[yIndex]);
			if (yBits[2])
			{
				yCoordinates[yIndex] = reader.ReadUInt8() * (yBits[5] ? 1 : -1);
			}
			else
			{
				yCoordinates[yIndex] = (yBits[5] ? yCoordinates[yIndex] : reader.ReadBigInt16());
			}
		}
		contour = 0;
		for (pointIndex = 0; pointIndex < pointCount; pointIndex++)
		{
			bool[] pointBits = GeneralUtils.ByteToBits(flags[pointIndex]);
			// A point ends its contour when it matches the current end point, and the next point
			// then checks the next contour's end.
			isEndPoint = (endPoints[contour] == pointIndex);
			if (isEndPoint)
			{
				contour++;
			}
			builder.GetPoints().butp(xCoordinates[pointIndex], yCoordinates[pointIndex], pointBits[0], isEndPoint);
		}
	}

	private float ReadF2Dot14()
	{
		short raw = reader.ReadBigInt16();
		// The arithmetic shift keeps the sign of the top two bits; 0x4000 gives 1 and -16384 gives
		// -1.
		int integerPart = (int)(raw >> 14);
		// Divides by 16383 rather than 16384, so 8192 gives about 0.50003.
		float fraction = (raw & 16383) / 16383f;
		return integerPart + fraction;
	}

	private void ReadOffsets(mga offsetTable)
	{
		reader.GetBaseStream().Position = (long)offsetTable.deah();
		if (shortOffsets)
		{
			int shortCount = offsetTable.deae / 2;
			offsets = new int[shortCount];
			for (int i = 0; i < shortCount; i++)
			{
				// Short offsets are stored halved; a stored 50 means byte offset 100.
				offsets[i] = reader.ReadBigUInt16() * 2;
			}
			return;
		}
		int longCount = offsetTable.deae / 4;
		offsets = new int[longCount];
		for (int j = 0; j < longCount; j++)
		{
			offsets[j] = reader.ReadBigInt32();
		}
	}

	private void WriteOffsets()
	{
		offsetStream = new MemoryStream();
		BinaryStreamWriter writer = new BinaryStreamWriter(offsetStream);
		if (shortOffsets)
		{
			for (int i = 0; i < newOffsets.GetCount(); i++)
			{
				// Halving is exact only because CopyEntries pads every entry to an even length.
				writer.WriteInt16(newOffsets[i] / 2);
			}
			return;
		}
		for (int j = 0; j < newOffsets.GetCount(); j++)
		{
			writer.WriteInt32(newOffsets[j]);
		}
	}

	private void CopyEntries(mga dataTable, ColumnTable columns, IntKeyedSortedList mapping)
	{
		IntKeyedSortedList inverse = InvertMap(mapping);
		newOffsets = new IntList();
		valueStream = new MemoryStream();
		BinaryStreamWriter writer = new BinaryStreamWriter(valueStream);
		blockStream = new MemoryStream();
		BinaryStreamWriter blockWriter = new BinaryStreamWriter(blockStream);
		// The count is read again on every pass, so component entries added to the inverse map
		// below are also copied in this same loop.
		for (int i = 0; i < inverse.GetCount(); i++)
		{
			newOffsets.Add((int)writer.GetBaseStream().Position);
			int index = (int)inverse.GetValueAt(i);
			reader.GetBaseStream().Position = dataTable.deah() + offsets[index];
			int length = offsets[index + 1] - offsets[index];
			if (length > 0)
			{
				short contourCount = reader.ReadBigInt16();
				if (contourCount < 0)
				{
					writer.WriteInt16(contourCount);
					byte[] header = reader.ReadBytes(8);
					writer.WriteBytes(header, 0, header.Length);
					kkv flags;
					do
					{
						flags = (kkv)reader.ReadBigUInt16();
						writer.WriteInt16((int)flags);
						int oldIndex = (int)reader.ReadBigUInt16();
						object mapped = mapping[oldIndex];
						int newIndex;
						if (mapped != null)
						{
							newIndex = (int)mapped;
						}
						else
						{
							// An unmapped component gets the next free new index; with keys {0, 1,
							// 2} that is 3. It is recorded in both directions so later references
							// reuse it.
							newIndex = inverse.GetKeyAt(inverse.GetCount() - 1) + 1;
							mapping.AddEntry(oldIndex, newIndex);
							inverse.AddEntry(newIndex, oldIndex);
						}
						// The arguments are copied unchanged, with only the component index
						// rewritten.
						byte[] arguments = reader.ReadBytes(GetComponentArgumentsSize(flags));
						writer.WriteInt16(newIndex);
						writer.WriteBytes(arguments, 0, arguments.Length);
					}
					while ((flags & kkv.MoreComponents) != 0);
					if ((flags & kkv.HasInstructions) != 0)
					{
						int instructionLength = (int)reader.ReadBigUInt16();
						byte[] instructions = reader.ReadBytes(instructionLength);
						writer.WriteInt16(instructionLength);
						writer.WriteBytes(instructions, 0, instructions.Length);
					}
				}
				else
				{
					reader.GetBaseStream().Position -= 2L;
					byte[] data = reader.ReadBytes(length);
					writer.WriteBytes(data, 0, data.Length);
				}
				// Pads to an even length, which the halved short offsets need.
				if (GeneralUtils.IsOdd(writer.GetBaseStream().Position))
				{
					writer.WriteByte(0);
				}
			}
			// Runs for every selected entry, including empty ones, using the old index.
			columns.GetColumn(index).anrr(blockWriter);
		}
		// A final end offset, so each entry's length is the difference between neighbouring
		// offsets.
		newOffsets.Add((int)writer.GetBaseStream().Position);
	}

	private static int GetComponentArgumentsSize(kkv flags)
	{
		int size;
		// Word arguments take 4 bytes and byte arguments 2, plus 2, 4 or 8 bytes of scale. Word
		// arguments with a 2×2 matrix come to 12.
		if ((flags & kkv.ArgsAreWords) != 0)
		{
			size = 4;
		}
		else
		{
			size = 2;
		}
		if ((flags & kkv.HasScale) != 0)
		{
			size += 2;
		}
		else if ((flags & kkv.HasXAndYScale) != 0)
		{
			size += 4;
		}
		else if ((flags & kkv.HasTwoByTwo) != 0)
		{
			size += 8;
		}
		return size;
	}

	private static IntKeyedSortedList InvertMap(IntKeyedSortedList source)
	{
		IntKeyedSortedList result = new IntKeyedSortedList();
		for (int i = 0; i < source.GetCount(); i++)
		{
			int key = source.GetKeyAt(i);
			int value = (int)source.GetValueAt(i);
			// Swaps keys and values, giving new index to old index in ascending order of new
			// index.
			result.AddEntry(value, key);
		}
		return result;
	}
}
