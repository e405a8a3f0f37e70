/*
 * Reads and writes packed handle references: one header byte whose high nibble is a code and low
 * nibble a byte count, followed by that many handle bytes, most significant first. ReadValue
 * parses one reference at the current bit position and records its code, count and handle in
 * entryInfo, which only the reading constructor creates. The WriteEntry overloads encode the same
 * layout through the owner.
 */
using System;
using System.Collections;

internal class PackedIntegerCodec2 : CadObjectBase2
{
	protected readonly HandleEntry entryInfo;

	public PackedIntegerCodec2(BitBuffer bits, long position)
		: base(bits, position)
	{
		entryInfo = new HandleEntry();
	}

	public PackedIntegerCodec2(BitWriter5 writer)
		: base(writer)
	{
		entryInfo = null;
	}

	public HandleEntry GetEntryInfo()
	{
		return entryInfo;
	}

	public virtual long ReadValue()
	{
		byte header = ByteConverter.ReadByteFromBits(bitBuffer, GetOffset());
		bitPosition += 8L;
		// Header 0x42 gives code 4 and count 2; bytes 0x01 0x2C then give 300.
		int code = header >> 4;
		int count = header & 0xF;
		byte[] array = ByteConverter.ReadBytesFromBits(bitBuffer, bitPosition, count);
		long value = 0L;
		bitPosition += count * 8;
		if (array.Length == 1)
		{
			value = array[0];
		}
		else if (array.Length == 2)
		{
			value = ByteConverter.ReadUInt16BigEndian(array, 0);
		}
		else if (array.Length == 3 || array.Length == 4)
		{
			value = ByteConverter.ReadUInt32BigEndian(array, 0);
		}
		if (array.Length >= 5)
		{
			// Reversing puts the least significant byte first, so weighting byte i by 256^i yields
			// the same big-endian value.
			Array.Reverse(array);
			for (int i = 0; i < count; i++)
			{
				value += array[i] * (long)Math.Pow(256.0, i);
			}
		}
		entryInfo.SetCode(code);
		entryInfo.SetIndex(count);
		entryInfo.SetHandle(value);
		return value;
	}

	public void WriteEntry(HandleEntry entry, bool updateBuffer)
	{
		byte header = ByteConverter.ReadByteFromBits(new BitBuffer(BitConverter.GetBytes((entry.GetCode() << 4) + entry.GetIndex()), false), 0L);
		BitBuffer handleBits = new BitBuffer(BitConverter.GetBytes(entry.GetHandle()), false);
		byte[] array = ByteConverter.ReadBytesFromBits(handleBits, 0L, (int)Math.Ceiling((decimal)handleBits.GetBitLength() / 8m));
		byte[] array2 = new byte[entry.GetIndex()];
		for (int num = 0; num < entry.GetIndex(); num++)
		{
			array2[num] = array[num];
		}
		// BitConverter gives the handle low byte first on little-endian platforms; reversing the
		// kept bytes matches the most-significant-first order ReadValue expects.
		Array.Reverse(array2);
		BitArray bitArray = new BitArray(array2);
		bool[] array3 = new bool[bitArray.Length];
		bitArray.CopyTo(array3, 0);
		BitArray bitArray2 = new BitArray(BitConverter.GetBytes((short)header));
		bool[] array4 = new bool[bitArray2.Length];
		bitArray2.CopyTo(array4, 0);
		BitArray bitArray3 = new BitArray((1 + entry.GetIndex()) * 8);
		bool[] array5 = new bool[bitArray3.Length];
		bitArray3.CopyTo(array5, 0);
		Array.Copy(array4, 0, array5, 0, 8);
		Array.Copy(array3, 0, array5, 8, entry.GetIndex() * 8);
		GetOwner().WriteBits(array5);
		if (updateBuffer)
		{
			bitBuffer = GetOwner().GetWrittenBits();
		}
	}

	public void WriteEntry(int code, long handle)
	{
		int num = 0;
		byte[] array = BitConverter.GetBytes(handle);
		// Counts bytes up to the highest non-zero one: 300 has bytes 2C 01 00 and so on, and needs
		// 2, while 0 needs none.
		for (int num2 = array.Length - 1; num2 >= 0; num2--)
		{
			if (array[num2] > 0)
			{
				num = num2 + 1;
				break;
			}
		}
		HandleEntry obj = new HandleEntry();
		obj.SetCode(code);
		obj.SetIndex(num);
		obj.SetHandle(handle);
		WriteEntry(obj, true);
	}
}
