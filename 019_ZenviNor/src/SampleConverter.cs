/*
 * Turns a packed byte buffer of samples into float or int arrays, choosing the element reader by
 * format: UInt16, UInt32, Single or Double. Each reader walks the buffer from offset 0 in steps of
 * the element size (2, 4, 4 or 8 bytes). The data must therefore hold count times that size, and
 * values must have at least count slots. Byte order is left to ByteConverterHelper.
 */
using System;

internal sealed class SampleConverter
{
	public static void ConvertToFloats(HeaderBlock2 format, byte[] data, ref float[] values, uint count)
	{
		// Any other format falls through the switch and leaves values untouched.
		switch (format)
		{
		case HeaderBlock2.UInt16:
			ReadUInt16AsFloats(data, ref values, count);
			break;
		case HeaderBlock2.UInt32:
			ReadUInt32AsFloats(data, ref values, count);
			break;
		case HeaderBlock2.Single:
			ReadSinglesAsFloats(data, ref values, count);
			break;
		case HeaderBlock2.Double:
			ReadDoublesAsFloats(data, ref values, count);
			break;
		}
	}

	public static void ConvertToInts(HeaderBlock2 format, byte[] data, ref int[] values, uint count)
	{
		switch (format)
		{
		case HeaderBlock2.UInt16:
			ReadUInt16AsInts(data, ref values, count);
			break;
		case HeaderBlock2.UInt32:
			ReadUInt32AsInts(data, ref values, count);
			break;
		case HeaderBlock2.Single:
			ReadSinglesAsInts(data, ref values, count);
			break;
		case HeaderBlock2.Double:
			ReadDoublesAsInts(data, ref values, count);
			break;
		}
	}

	private static void ReadSinglesAsFloats(byte[] data, ref float[] values, uint count)
	{
		float value = 0f;
		uint offset = 0u;
		for (uint i = 0u; i < count; i++)
		{
			ByteConverterHelper.ReadSingleFromStream(data, offset, ref value);
			offset += 4;
			values[(int)i] = value;
		}
	}

	private static void ReadSinglesAsInts(byte[] data, ref int[] values, uint count)
	{
		float value = 0f;
		uint offset = 0u;
		for (uint i = 0u; i < count; i++)
		{
			ByteConverterHelper.ReadSingleFromStream(data, offset, ref value);
			offset += 4;
			// Here and in ReadDoublesAsInts, Convert.ToInt32 rounds to nearest with ties to even,
			// so 2.5 gives 2 and 3.5 gives 4. It throws OverflowException outside the int range.
			values[(int)i] = Convert.ToInt32(value);
		}
	}

	private static void ReadDoublesAsFloats(byte[] data, ref float[] values, uint count)
	{
		double value = 0.0;
		uint offset = 0u;
		for (uint i = 0u; i < count; i++)
		{
			ByteConverterHelper.ReadDoubleFromStream(data, offset, ref value);
			offset += 8;
			values[(int)i] = (float)value;
		}
	}

	private static void ReadDoublesAsInts(byte[] data, ref int[] values, uint count)
	{
		double value = 0.0;
		uint offset = 0u;
		for (uint i = 0u; i < count; i++)
		{
			ByteConverterHelper.ReadDoubleFromStream(data, offset, ref value);
			offset += 8;
			values[(int)i] = Convert.ToInt32(value);
		}
	}

	private static void ReadUInt16AsFloats(byte[] data, ref float[] values, uint count)
	{
		uint value = 0u;
		uint offset = 0u;
		for (uint i = 0u; i < count; i++)
		{
			// Reads a 2-byte value through the 32-bit reader by passing a size of 2.
			ByteConverterHelper.ReadUInt32FromStream(data, offset, ref value, 2u);
			offset += 2;
			values[(int)i] = value;
		}
	}

	private static void ReadUInt16AsInts(byte[] data, ref int[] values, uint count)
	{
		uint value = 0u;
		uint offset = 0u;
		for (uint i = 0u; i < count; i++)
		{
			ByteConverterHelper.ReadUInt32FromStream(data, offset, ref value, 2u);
			offset += 2;
			values[(int)i] = Convert.ToInt32(value);
		}
	}

	private static void ReadUInt32AsFloats(byte[] data, ref float[] values, uint count)
	{
		uint value = 0u;
		uint offset = 0u;
		for (uint i = 0u; i < count; i++)
		{
			ByteConverterHelper.ReadUInt32FromStream(data, offset, ref value, 4u);
			offset += 4;
			// Values above 2^24 lose precision as floats; for example, 16777217 is stored as
			// 16777216.
			values[(int)i] = value;
		}
	}

	private static void ReadUInt32AsInts(byte[] data, ref int[] values, uint count)
	{
		uint value = 0u;
		uint offset = 0u;
		for (uint i = 0u; i < count; i++)
		{
			ByteConverterHelper.ReadUInt32FromStream(data, offset, ref value, 4u);
			offset += 4;
			// Values above int.MaxValue, such as 3000000000, make Convert.ToInt32 throw
			// OverflowException.
			values[(int)i] = Convert.ToInt32(value);
		}
	}
}
