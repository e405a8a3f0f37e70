/*
 * Keeps a growable list of byte arrays, one per slot, and reads and writes each slot through the
 * static helpers on ByteArrayHelper. The base class owns the Blocks array, LastIndex and MakeGap,
 * and this class fills the gaps it opens. Packed values are read as big-endian 32-bit integers
 * from the first four bytes of a block. The bit width is always fourteen times the width passed
 * in, both at construction and in SetGrowth. Insert methods either share the caller's arrays or
 * make fresh copies, depending on the mode argument.
 */
using System;

internal sealed class ByteMatrix : BlockListBase
{
	internal readonly CellCollection3 owner;

	internal IItemStore itemStore;

	/// <summary>
	/// Held as width * 14; for example a width of 3 gives 42. The copy constructor keeps the
	/// source's value.
	/// </summary>
	private int bitWidth;

	public ByteMatrix(int capacity, int growth, int blockSize, int width, ItemTable table, CellCollection3 cells)
		: base(capacity, growth, blockSize)
	{
		itemStore = table;
		owner = cells;
		bitWidth = width * 14;
	}

	/// <summary>
	/// A copy for another sheet takes its item store and owner from that sheet, but keeps the
	/// source's bit width.
	/// </summary>
	private ByteMatrix(ByteMatrix source, Worksheet2 sheet)
		: base(source)
	{
		itemStore = sheet.aihd().bctj;
		owner = sheet.aier;
		bitWidth = source.bitWidth;
	}

	public override CursorContext Duplicate(Worksheet2 sheet)
	{
		ByteMatrix result = new ByteMatrix(this, sheet);
		return result;
	}

	public override void SetFormat(IItemStore store)
	{
		itemStore = store;
	}

	public override void SetGrowth(int count, int width)
	{
		base.SetGrowth(count, width);
		bitWidth = width * 14;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int BitWidth()
	{
		ByteMatrix matrix = this;
		return matrix.bitWidth;
	}

	internal override int SumWidths(int width)
	{
		int value = width;
		return ByteArrayHelper.rxw(value);
	}

	internal override int ComputeBitWidth(int width)
	{
		int result = width * 14;
		return result;
	}

	internal override int RunLengthBetween(byte[] data, int start, int end)
	{
		byte[] value = data;
		return ByteArrayHelper.rxn(value);
	}

	protected override void SetItem(int index, int value)
	{
		ByteArrayHelper.rxn(Blocks[index], value);
	}

	protected override void SetItem(int index, BorderInfo info)
	{
		ByteArrayHelper.rxn(Blocks[index], info);
	}

	public override BorderInfo nlc(int index, BorderInfo info, int flags)
	{
		ByteArrayHelper.rxn(Blocks[index], info, flags);
		return info;
	}

	public override void nld(int index, BorderInfo info, int flags)
	{
		ByteArrayHelper.rxw(Blocks[index], info, flags);
	}

	internal override int mwq(byte[] data)
	{
		// Big-endian: bytes 00 01 02 03 give 1<<16 | 2<<8 | 3 = 66051.
		int result = data[0] << 24 | data[1] << 16 | data[2] << 8 | data[3];
		return result;
	}

	public override int GetPackedValue(int index)
	{
		byte[] array = Blocks[index];
		return array[0] << 24 | array[1] << 16 | array[2] << 8 | array[3];
	}

	public override ValueBuffer mwp(int index)
	{
		ByteArrayHelper result = new ByteArrayHelper(this, index);
		return result;
	}

	public override ValueBuffer mwp(object value)
	{
		throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187726409));
	}

	public override int GetRowLength(int index)
	{
		int result = ByteArrayHelper.rxx(Blocks[index]);
		return result;
	}

	public override void nld(int index, int value)
	{
		ByteArrayHelper.rxw(Blocks[index], value);
	}

	public override byte GetByte(int index, int offset)
	{
		byte result = ByteArrayHelper.rxy(Blocks[index], offset);
		return result;
	}

	public override void mwp(int index, int offset, byte value)
	{
		ByteArrayHelper.rxn(Blocks[index], offset, value);
	}

	public override int GetRowCount(int index)
	{
		int result = ByteArrayHelper.rxy(Blocks[index]);
		return result;
	}

	public override void nlc(int index, int value)
	{
		ByteArrayHelper.rxx(Blocks[index], value);
	}

	/// <summary>
	/// Inserts one slot; a negative index appends after LastIndex. Returns the index that was
	/// filled.
	/// </summary>
	public override int mwp(int index, ValueBuffer buffer, int mode)
	{
		if (index < 0)
		{
			index = LastIndex + 1;
		}

		// Shifts the later slots up by one, so Blocks[index] is free to assign.
		MakeGap(index, 1);
		if (buffer is ByteArrayHelper)
		{
			ByteArrayHelper helper = (ByteArrayHelper)buffer;
			// Modes 2 and 4 store the helper's own array, so later writes through either reference
			// change both. Other modes allocate a new array of the length the helper reports and
			// copy that many bytes.
			if (mode == 2 || mode == 4)
			{
				Blocks[index] = helper.rxn();
			}
			else
			{
				Blocks[index] = new byte[ByteArrayHelper.rxn(helper.rxn())];
				Array.Copy(helper.rxn(), 0, Blocks[index], 0, Blocks[index].Length);
			}
		}
		else
		{
			// A buffer of another type gets a block sized for its length, then a header written
			// from its BorderInfo. Its content is copied through a ByteArrayHelper view, and only
			// when the length is above zero.
			BorderInfo info = buffer.GetBit(new BorderInfo(), 15);
			int length = buffer.mwt();
			Blocks[index] = new byte[ByteArrayHelper.rxw(length)];
			ByteArrayHelper.rxn(Blocks[index], info);
			if (length > 0)
			{
				mwp(index).CopyFrom(-1, buffer, -1, length, mode);
			}
		}

		return index;
	}

	/// <summary>
	/// Inserts count slots taken from source, starting at start. A negative index appends. Returns
	/// one past the last slot filled, i.e. the index plus count.
	/// </summary>
	public override int mwp(int index, IMatrixSource source, int start, int count, int mode)
	{
		if (index < 0)
		{
			index = LastIndex + 1;
		}

		MakeGap(index, count);
		if (source is ByteMatrix)
		{
			// A negative start is clamped to 0, but only when the source is another ByteMatrix.
			if (start < 0)
			{
				start = 0;
			}

			ByteMatrix matrix = (ByteMatrix)source;
			if (mode == 2 || mode == 4)
			{
				// Shares the source's arrays by reference, in the same way as the single-slot
				// insert.
				Array.Copy(matrix.Blocks, start, Blocks, index, count);
			}
			else
			{
				int num = 0;
				while (num < count)
				{
					byte[] original = matrix.Blocks[start + num];
					byte[] copy = new byte[ByteArrayHelper.rxn(original)];
					Blocks[index + num] = copy;
					Array.Copy(original, 0, copy, 0, copy.Length);
					num++;
				}
			}

			index += count;
		}
		else
		{
			Cursor cursor = source.mwt(start, -1, false);
			BorderInfo info = new BorderInfo();
			// count becomes the end index, so the loop fills the slots index through
			// index+count-1.
			count += index;
			while (index < count)
			{
				// Each pass fetches the buffer at the position the cursor's ackx() returns. The
				// same BorderInfo instance is passed to GetBit on every pass.
				ValueBuffer buffer = source.mwp(cursor.ackx());
				int length = buffer.mwt();
				Blocks[index] = new byte[ByteArrayHelper.rxw(length)];
				BorderInfo item = buffer.GetBit(info, 15);
				ByteArrayHelper.rxn(Blocks[index], item);
				if (length > 0)
				{
					mwp(index).CopyFrom(-1, buffer, -1, length, mode);
				}

				index++;
			}
		}

		return index;
	}
}
