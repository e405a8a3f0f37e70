/*
 * TIFF stream reader that turns raw byte buffers into arrays of big-endian values. The base reader
 * passes it the bytes it has read, and each override slices the buffer into fixed-width elements.
 * The constructors read from a whole array, an array from a position, an array slice, or a stream
 * container.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal sealed class TiffValueReader : TiffStreamReader
{
	public TiffValueReader(byte[] data) : base(data)
	{
	}

	public TiffValueReader(byte[] data, int position) : base(data, position)
	{
	}

	public TiffValueReader(byte[] data, int position, int length) : base(data, position, length)
	{
	}

	public TiffValueReader(StreamContainer container) : base(container)
	{
	}

	protected override double[] ProcessReadDataDouble(byte[] buffer)
	{
		// The element count truncates: a 20-byte buffer gives 2 doubles, and its last 4 bytes are
		// ignored.
		double[] array = new double[buffer.Length / 8];
		for (int i = 0; i < buffer.Length / 8; i++)
		{
			array[i] = ByteReader.ToDoubleBigEndian(buffer, i * 8);
		}

		return array;
	}

	protected override float[] ProcessReadDataFloat(byte[] buffer)
	{
		float[] array = new float[buffer.Length / 4];
		for (int i = 0; i < buffer.Length / 4; i++)
		{
			array[i] = ByteReader.ToSingleBigEndian(buffer, i * 4);
		}

		return array;
	}

	protected override int[] ProcessReadDataLong(byte[] buffer)
	{
		int[] array = new int[buffer.Length / 4];
		for (int i = 0; i < buffer.Length / 4; i++)
		{
			array[i] = ByteReader.ToInt32BigEndian((IList<byte>)buffer, i * 4);
		}

		return array;
	}

	protected override short[] ProcessReadDataShort(byte[] buffer)
	{
		short[] array = new short[buffer.Length / 2];
		for (int i = 0; i < buffer.Length / 2; i++)
		{
			array[i] = ByteReader.ToInt16BigEndian(buffer, i * 2);
		}

		return array;
	}

	protected override uint[] ProcessReadDataULong(byte[] buffer)
	{
		uint[] array = new uint[buffer.Length / 4];
		for (int i = 0; i < buffer.Length / 4; i++)
		{
			// Unsigned values reuse the signed 32-bit reader and cast, so bytes FF FF FF FF become
			// 4294967295, not -1.
			array[i] = (uint)ByteReader.ToInt32BigEndian((IList<byte>)buffer, i * 4);
		}

		return array;
	}

	protected override ushort[] ProcessReadDataUShort(byte[] buffer)
	{
		ushort[] array = new ushort[buffer.Length / 2];
		for (int i = 0; i < buffer.Length / 2; i++)
		{
			// The same cast trick applies here: FF FF reads as -1 and becomes 65535.
			array[i] = (ushort)ByteReader.ToInt16BigEndian(buffer, i * 2);
		}

		return array;
	}
}
