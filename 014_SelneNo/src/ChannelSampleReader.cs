/*
 * Converts a byte buffer of big-endian samples into a float or int array. ReadFloatSamples and
 * ReadIntSamples pick a private reader by SampleFormat, and each reader walks data from offset 0
 * in steps of the sample width (2, 4 or 8 bytes), filling samples[0] to samples[count - 1]. A
 * format with no matching case leaves samples unchanged.
 */
using System;

internal sealed class ChannelSampleReader
{
	public ChannelSampleReader()
	{
	}

	public static void ReadFloatSamples(SampleFormat format, byte[] data, ref float[] samples, uint count)
	{
		// Callers must supply at least count times the sample width in bytes of data and a samples
		// array of at least count elements; neither is checked here.
		switch (format)
		{
		case SampleFormat.UInt16:
			ReadUInt16AsFloat(data, ref samples, count);
			break;
		case SampleFormat.UInt32:
			ReadUInt32AsFloat(data, ref samples, count);
			break;
		case SampleFormat.Float32:
			ReadFloat32AsFloat(data, ref samples, count);
			break;
		case SampleFormat.Float64:
			ReadFloat64AsFloat(data, ref samples, count);
			break;
		}
	}

	public static void ReadIntSamples(SampleFormat format, byte[] data, ref int[] samples, uint count)
	{
		switch (format)
		{
		case SampleFormat.UInt16:
			ReadUInt16AsInt(data, ref samples, count);
			break;
		case SampleFormat.UInt32:
			ReadUInt32AsInt(data, ref samples, count);
			break;
		case SampleFormat.Float32:
			ReadFloat32AsInt(data, ref samples, count);
			break;
		case SampleFormat.Float64:
			ReadFloat64AsInt(data, ref samples, count);
			break;
		}
	}

	private static void ReadFloat32AsFloat(byte[] data, ref float[] samples, uint count)
	{
		float value = 0f;
		uint offset = 0u;
		for (uint i = 0u; i < count; i++)
		{
			BigEndianConverter3.ReadBigEndianSingle(data, offset, ref value);
			offset += 4;
			samples[i] = value;
		}
	}

	private static void ReadFloat32AsInt(byte[] data, ref int[] samples, uint count)
	{
		float value = 0f;
		uint offset = 0u;
		for (uint i = 0u; i < count; i++)
		{
			BigEndianConverter3.ReadBigEndianSingle(data, offset, ref value);
			offset += 4;
			// Convert.ToInt32 rounds to the nearest integer with ties to even, so 2.5 becomes 2
			// and 3.5 becomes 4, and it throws OverflowException outside the int range.
			samples[i] = Convert.ToInt32(value);
		}
	}

	private static void ReadFloat64AsFloat(byte[] data, ref float[] samples, uint count)
	{
		double value = 0.0;
		uint offset = 0u;
		for (uint i = 0u; i < count; i++)
		{
			BigEndianConverter3.ReadBigEndianDouble(data, offset, ref value);
			offset += 8;
			samples[i] = (float)value;
		}
	}

	private static void ReadFloat64AsInt(byte[] data, ref int[] samples, uint count)
	{
		double value = 0.0;
		uint offset = 0u;
		for (uint i = 0u; i < count; i++)
		{
			BigEndianConverter3.ReadBigEndianDouble(data, offset, ref value);
			offset += 8;
			samples[i] = Convert.ToInt32(value);
		}
	}

	private static void ReadUInt16AsFloat(byte[] data, ref float[] samples, uint count)
	{
		uint value = 0u;
		uint offset = 0u;
		for (uint i = 0u; i < count; i++)
		{
			// A 16-bit sample is read through the UInt32 reader with a byte count of 2, so three
			// samples occupy bytes 0-1, 2-3 and 4-5.
			BigEndianConverter3.ReadBigEndianUInt32(data, offset, ref value, 2u);
			offset += 2;
			samples[i] = value;
		}
	}

	private static void ReadUInt16AsInt(byte[] data, ref int[] samples, uint count)
	{
		uint value = 0u;
		uint offset = 0u;
		for (uint i = 0u; i < count; i++)
		{
			BigEndianConverter3.ReadBigEndianUInt32(data, offset, ref value, 2u);
			offset += 2;
			samples[i] = Convert.ToInt32(value);
		}
	}

	private static void ReadUInt32AsFloat(byte[] data, ref float[] samples, uint count)
	{
		uint value = 0u;
		uint offset = 0u;
		for (uint i = 0u; i < count; i++)
		{
			BigEndianConverter3.ReadBigEndianUInt32(data, offset, ref value, 4u);
			offset += 4;
			// Any 32-bit unsigned value is in float range, but above 2^24 precision is lost:
			// 16777217 is stored as 16777216.
			samples[i] = value;
		}
	}

	private static void ReadUInt32AsInt(byte[] data, ref int[] samples, uint count)
	{
		uint value = 0u;
		uint offset = 0u;
		for (uint i = 0u; i < count; i++)
		{
			BigEndianConverter3.ReadBigEndianUInt32(data, offset, ref value, 4u);
			offset += 4;
			// Values above int.MaxValue make Convert.ToInt32 throw OverflowException rather than
			// wrap.
			samples[i] = Convert.ToInt32(value);
		}
	}
}
