using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Png;

internal sealed class PngRowLoader : IPartialRawDataLoader
{
	/// <summary>
	/// Maximum sample value at the target bit depth.
	/// </summary>
	private readonly double targetMaxSample;

	/// <summary>
	/// Data buffer
	/// </summary>
	private readonly RowSink rowSink;

	/// <summary>
	/// The image header.
	/// </summary>
	private readonly PngImage header;

	/// <summary>
	/// Packs the scaled samples of a row into bytes.
	/// </summary>
	private readonly BitWriter bitWriter;

	/// <summary>
	/// Maximum sample value in the image 
	/// </summary>
	private readonly int sourceMaxSample = 255;

	/// <summary>
	/// Initializes a new instance of the <see cref="T:PngRowLoader" /> class.
	/// </summary>
	/// <param name="header">The header.</param>
	/// <param name="dataBuffer">The data buffer.</param>
	public PngRowLoader(PngImage header, RowSink dataBuffer)
	{
		this.header = header;
		rowSink = dataBuffer;
		// The maximum value a sample can hold at the target depth, e.g. 15 for a bit depth of 4
		// and 255 for a bit depth of 8.
		targetMaxSample = (1 << header.BitDepth) - 1;
		if (this.header.ColorType == PngColorType.IndexedColor)
		{
			// Indexed images scale palette indices, so the source range is 0 to count - 1. A
			// palette with one entry gives zero here, and scaling then divides by zero.
			sourceMaxSample = this.header.Palette.EntriesCount - 1;
		}
		else
		{
			sourceMaxSample = 255;
		}
		// The row buffer is sized once for the full image width, so rectangles wider than the
		// image overrun it.
		bitWriter = new BitWriter(BitMath.aapt((int)header.Width * header.BitDepth));
	}

	public void Process(Rectangle imageRectangle, byte[] data, Point dataStart, Point unpackedSize)
	{
		byte[] array = null;
		int num = imageRectangle.Y;
		foreach (byte[] item in PackRows(imageRectangle, data))
		{
			array = item;
			Rectangle rectangle = new Rectangle(imageRectangle.X, num++, imageRectangle.Width, 1);
			rowSink.Process(rectangle, array, rectangle.Location, rectangle.GetEndPoint());
		}
	}

	public void Process(Rectangle imageRectangle, byte[] data, Point dataStart, Point unpackedSize, LoadOptions loadOptions)
	{
		Process(imageRectangle, data, dataStart, unpackedSize);
	}

	private IEnumerable<byte[]> PackRows(Rectangle rectangle, byte[] indexedData)
	{
		BitWriter transparencyData = bitWriter;
		for (int j = 0; j < rectangle.Height; j++)
		{
			// The input holds one byte per pixel, row after row, with no padding between rows.
			int num = j * rectangle.Width;
			for (int k = 0; k < rectangle.Width; k++)
			{
				WriteBits(ScaleSample(indexedData[num + k]), header.BitDepth, transparencyData);
			}
			// Pads the final partial byte with zeros so that every row starts on a byte boundary.
			Flush(transparencyData);
			// Reset only rewinds the writer, so the next row overwrites the same array that was
			// just yielded.
			transparencyData.Reset();
			// Every row yields the same shared buffer, so consumers must use it before asking for
			// the next row.
			yield return transparencyData.GetBuffer();
		}
	}

	/// <summary>
	/// Scale a sample to a specified bit depth.
	/// </summary>
	/// <param name="sample">Sample.</param>
	/// <returns>The <see cref="T:System.Int32" />.</returns>
	private int ScaleSample(int sample)
	{
		// Maps the range 0 to sourceMaxSample linearly onto 0 to targetMaxSample and rounds to
		// nearest. For example, index 3 in a 16-entry palette at depth 2 gives 3 * 3 / 15 + 0.5 =
		// 1.1, which becomes 1.
		return (int)((double)sample * targetMaxSample / (double)sourceMaxSample + 0.5);
	}

	/// <summary>
	/// Writes to data.
	/// </summary>
	/// <param name="data">The data.</param>
	/// <param name="numBits">The number  of bits.</param>
	/// <param name="transparencyData">The bit writer.</param>
	private static void WriteBits(int data, int numBits, BitWriter transparencyData)
	{
		if (numBits == 0)
		{
			throw new ArgumentOutOfRangeException(ColorModelKeys.addk(645539733));
		}
		// Bits are kept left-aligned in a 24-bit window of the accumulator, and the next byte is
		// always taken from bits 16 to 23.
		int num = data;
		int num2 = transparencyData.GetBitCount();
		// Masks away any bits of the value above numBits.
		num &= (1 << numBits) - 1;
		num2 += numBits;
		// Places the new bits just below those already pending. For example, with 3 bits pending
		// and 2 new bits, num2 becomes 5 and the shift is 19.
		num <<= 24 - num2;
		num |= transparencyData.GetAccumulator();
		while (num2 >= 8)
		{
			// Takes the top pending byte from the window and writes it out.
			int num3 = num >> 16 & 0xFF;
			transparencyData.WriteByte((byte)num3);
			num <<= 8;
			num2 -= 8;
		}
		transparencyData.SetAccumulator(num);
		transparencyData.SetBitCount(num2);
	}

	/// <summary>
	/// Flushes and pad with zeroes if necessary
	/// </summary>
	/// <param name="transparencyData">The bit writer.</param>
	private static void Flush(BitWriter transparencyData)
	{
		// Seven zero bits are enough to complete any partial byte. When fewer than 8 bits result,
		// they stay pending and Reset clears them.
		WriteBits(0, 7, transparencyData);
	}

	/// <summary>
	/// Collects bits into a byte buffer.
	/// </summary>
	private sealed class BitWriter
	{
		private int position;

		private readonly byte[] buffer;

		private int accumulator;

		private int bitCount;

		public BitWriter(int size)
		{
			buffer = new byte[size];
		}

		public byte[] GetBuffer()
		{
			return buffer;
		}

		public int GetAccumulator()
		{
			return accumulator;
		}

		public void SetAccumulator(int value)
		{
			accumulator = value;
		}

		public int GetBitCount()
		{
			return bitCount;
		}

		public void SetBitCount(int value)
		{
			bitCount = value;
		}

		public void WriteByte(byte value)
		{
			byte[] data = GetBuffer();
			data[position++] = value;
		}

		public void Reset()
		{
			SetAccumulator(0);
			SetBitCount(0);
			position = 0;
		}
	}
}
