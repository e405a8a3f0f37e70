/*
 * Writes integers most-significant byte first into a caller-supplied fixed-size buffer, advancing
 * an internal position after each write. Seek limits the position to 0..Length. The write methods
 * check no room themselves, so the array indexer throws when fewer bytes remain than the value
 * needs.
 */
using System;

namespace Aspose.PSD
{
	internal sealed class BigEndianWriter3
	{
		private byte[] data;

		private int position;

		public BigEndianWriter3(byte[] data)
		{
			this.data = data;
		}

		public int Position()
		{
			return position;
		}

		public void Seek(int value)
		{
			if (value < 0)
			{
				throw new ArgumentException("Property cannot have negative position!");
			}
			// A position equal to Length is accepted; it marks the end, where no further byte
			// fits.
			if (value > data.Length)
			{
				throw new ArgumentException("Property cannot have position greater than data length!");
			}
			position = value;
		}

		public int Length()
		{
			return data.Length;
		}

		public void WriteInt32(int value)
		{
			// Example: 0x01020304 is stored as 01 02 03 04 at position through position + 3.
			data[position] = (byte)(value >> 24);
			data[position + 1] = (byte)(value >> 16);
			data[position + 2] = (byte)(value >> 8);
			data[position + 3] = (byte)value;
			position += 4;
		}

		public void WriteUInt32(uint value)
		{
			data[position] = (byte)(value >> 24);
			data[position + 1] = (byte)(value >> 16);
			data[position + 2] = (byte)(value >> 8);
			data[position + 3] = (byte)value;
			position += 4;
		}

		public void WriteInt16(short value)
		{
			// For -2 the bytes are FF FE; each cast keeps only the low eight bits, so the sign
			// bits a right shift brings in do not matter.
			data[position] = (byte)(value >> 8);
			data[position + 1] = (byte)value;
			position += 2;
		}

		public void WriteUInt16(ushort value)
		{
			data[position] = (byte)(value >> 8);
			data[position + 1] = (byte)value;
			position += 2;
		}

		public void WriteByte(byte value)
		{
			data[position] = value;
			position++;
		}
	}
}
