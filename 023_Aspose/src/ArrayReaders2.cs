/*
 * Static helpers that read a fixed count of records from a BinaryReader, one element after another
 * in stream order. Pair types are read field by field here, while record types go to a single
 * reader instance that is reused across the loop. Each int-count overload forwards to its uint
 * twin.
 */
using System.IO;

internal static class ArrayReaders2
{
	/// <summary>
	/// The count is cast to int, so a count above int.MaxValue turns negative and array creation
	/// throws before any byte is read. A count of zero returns an empty array and consumes nothing.
	/// </summary>
	internal static BrushHeader[] ReadSlotArray(uint count, BinaryReader reader)
	{
		BrushHeader[] result = new BrushHeader[(int)count];
		// One reader instance serves every element. Its Read result is cast to BrushHeader, so any
		// other returned type throws InvalidCastException.
		BrushHeaderReader headerReader = new BrushHeaderReader();
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = (BrushHeader)headerReader.Read(reader);
		}
		return result;
	}

	internal static CellAddress ReadIntegerValue(BinaryReader reader)
	{
		CellAddress result = new CellAddress();
		// Consumes four bytes as a little-endian Int32.
		result.SetValue(reader.ReadInt32());
		return result;
	}

	internal static Int16Pair[] ReadInt16PairArray(uint count, BinaryReader reader)
	{
		Int16Pair[] result = new Int16Pair[(int)count];
		for (int i = 0; i < result.Length; i++)
		{
			Int16Pair pair = new Int16Pair();
			// Each signed 16-bit value is widened to int with its sign kept, so 0xFFFF becomes -1.
			// Each pair consumes four bytes, first value then second.
			pair.SetFirst((int)reader.ReadInt16());
			pair.SetSecond((int)reader.ReadInt16());
			result[i] = pair;
		}
		return result;
	}

	internal static Int16Pair[] ReadInt16PairArray(int count, BinaryReader reader)
	{
		// A negative count becomes a large uint here, and the callee's int cast turns it back into
		// the same negative number, so it throws there instead of reading.
		return ArrayReaders2.ReadInt16PairArray((uint)count, reader);
	}

	internal static ColumnPair[] ReadInt32PairArray(uint count, BinaryReader reader)
	{
		ColumnPair[] result = new ColumnPair[(int)count];
		for (int i = 0; i < result.Length; i++)
		{
			ColumnPair pair = new ColumnPair();
			// Eight bytes per pair; a stream that ends mid-pair throws EndOfStreamException from
			// BinaryReader.
			pair.SetFirst(reader.ReadInt32());
			pair.SetSecond(reader.ReadInt32());
			result[i] = pair;
		}
		return result;
	}

	internal static ColumnPair[] ReadInt32PairArray(int count, BinaryReader reader)
	{
		return ArrayReaders2.ReadInt32PairArray((uint)count, reader);
	}

	internal static BrushTransform[] ReadSinglePairArray(uint count, BinaryReader reader)
	{
		BrushTransform[] result = new BrushTransform[(int)count];
		for (int i = 0; i < result.Length; i++)
		{
			BrushTransform pair = new BrushTransform();
			// Two four-byte IEEE singles per element, first then second.
			pair.SetFirst(reader.ReadSingle());
			pair.SetSecond(reader.ReadSingle());
			result[i] = pair;
		}
		return result;
	}

	internal static BrushTransform[] ReadSinglePairArray(int count, BinaryReader reader)
	{
		return ArrayReaders2.ReadSinglePairArray((uint)count, reader);
	}

	internal static IndexedRecord[] ReadIndexedRecordArray(uint count, BinaryReader reader)
	{
		IndexedRecord[] result = new IndexedRecord[(int)count];
		IndexedRecordReader recordReader = new IndexedRecordReader();
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = (IndexedRecord)recordReader.Read(reader);
		}
		return result;
	}

	internal static KeyedRecord[] ReadKeyedRecordArray(uint count, BinaryReader reader)
	{
		KeyedRecord[] result = new KeyedRecord[(int)count];
		KeyedRecordReader recordReader = new KeyedRecordReader();
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = (KeyedRecord)recordReader.Read(reader);
		}
		return result;
	}
}
