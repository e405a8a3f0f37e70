/*
 * Encodes one plane of the decoding state (buffer index 3) into a byte array. Encode gates the
 * work and reports the size. EncodeAlpha copies the plane into a tight array. WriteChannel then
 * either entropy-codes it through a ProbabilityTable filled by a TileEncoder, or stores it raw
 * behind a one-byte header. The options object is shared and can be changed here: once a coded
 * result comes out larger than the raw data, IsEnabled is turned off for every later call.
 */
using System;
using System.Collections.Generic;

internal sealed class ImageCompressor
{
	private readonly DecodingState decodingState;

	private readonly MemoryTracker memoryTracker;

	private EncoderOptions2 options;

	public ImageCompressor(EncoderOptions2 options, DecodingState state, MemoryTracker tracker)
	{
		this.options = options;
		decodingState = state;
		memoryTracker = tracker;
	}

	/// <summary>
	/// When isTrue is false, nothing is encoded and the outputs are 0 and null. The colour type
	/// chosen from Passes is passed on to EncodeAlpha.
	/// </summary>
	public void Encode(bool isTrue, out long size, out byte[] result)
	{
		if (!isTrue)
		{
			size = 0L;
			result = null;
			return;
		}
		long Info = 0L;
		int Info2 = options.Level;
		PixelColorType Info3 = (options.Passes == 0) ? PixelColorType.Grayscale : ((options.Passes == 1) ? PixelColorType.TruecolorWithAlpha : PixelColorType.Palette);
		EncodeAlpha((int)Info3, Info2, decodingState, out result, out Info);
		// The cast through uint keeps only the low 32 bits of the long size.
		size = (uint)Info;
	}

	private void CompressChannel(byte[] data, bool alpha, int bpp, out byte[] result, out long size)
	{
		ArithmeticEncoder Value = new ArithmeticEncoder();
		WriteChannel(data, 0, alpha, bpp, Value);
		size = Value.GetByteCount();
		result = Value.ToByteArray();
	}

	/// <summary>
	/// Copies `rows` rows of `length` bytes between buffers with different row strides. It starts
	/// at offset 0 in both buffers.
	/// </summary>
	private void CopyRows(IList<byte> source, int sourceStride, byte[] destination, int destinationStride, int length, int rows)
	{
		int Value = 0;
		int Value2 = 0;
		while (rows-- > 0)
		{
			ArrayCopier.CopyList<byte>(source, Value, destination, Value2, length);
			Value += sourceStride;
			Value2 += destinationStride;
		}
	}

	/// <summary>
	/// Widens each byte to an int scaled by 256 (200 becomes 51200). GetCurrentColumn gives the row
	/// count and GetCurrentRow the row width, the same layout CopyRows uses.
	/// </summary>
	private void ExpandToWords(IList<byte> source, int inputWidth, IList<int> destination, int width)
	{
		int Value = 0;
		int Value2 = 0;
		for (int Value3 = 0; Value3 < decodingState.GetCurrentColumn(); Value3++)
		{
			for (int Value4 = 0; Value4 < decodingState.GetCurrentRow(); Value4++)
			{
				destination[Value2 + Value4] = source[Value + Value4] << 8;
			}
			Value += inputWidth;
			Value2 += width;
		}
	}

	/// <summary>
	/// A Quality outside 0..100 returns a null array with size 0. A Quality below 100 sets the flag
	/// that is passed on as `alpha`.
	/// </summary>
	private void EncodeAlpha(int colorType, int bpp, DecodingState state, out byte[] pixel, out long result)
	{
		long Value = state.GetCurrentRow() * state.GetCurrentColumn();
		bool Value2 = options.Quality < 100;
		result = 0L;
		pixel = null;
		if (options.Quality < 0 || options.Quality > 100)
		{
			return;
		}
		byte[] Value3 = new byte[Value];
		// Uses the plane's offset entry as the source stride and GetCurrentRow as the packed row
		// width. The destination has no padding, so its length is rows × columns.
		CopyRows(state.GetBuffers()[3], state.GetOffsets()[3], Value3, state.GetCurrentRow(), state.GetCurrentRow(), state.GetCurrentColumn());
		CompressChannel(Value3, Value2, bpp, out pixel, out result);
	}

	/// <summary>
	/// CompressChannel passes 0 as `bpp` and its own bpp as `level`. The header byte is therefore
	/// bit 0 for "coded", bit 4 (0x10) for the alpha flag, and bpp shifted into bits 2 and up.
	/// </summary>
	private void WriteChannel(byte[] data, int bpp, bool alpha, int level, ArithmeticEncoder encoder)
	{
		if (options.IsEnabled)
		{
			int Info = decodingState.GetCurrentRow() * decodingState.GetCurrentColumn();
			ProbabilityTable Result = new ProbabilityTable(Info, memoryTracker);
			try
			{
				EncodeWithTable(data, level, Result);
				Result.EncodeFrame();
				int value_6 = Result.GetEncodedSize();
				// If the coded size is larger than the raw pixel count, for example 5000 bytes for
				// a 64×64 plane of 4096, coding is switched off in the shared options and the
				// channel is written again raw. The finally block still disposes the table.
				if (value_6 > Info)
				{
					options.IsEnabled = false;
					WriteChannel(data, bpp, alpha, level, encoder);
					return;
				}
				byte b = (byte)(Convert.ToByte(options.IsEnabled) | bpp << 2);
				if (alpha)
				{
					b = (byte)(b | 0x10u);
				}
				encoder.EncodeBytes(new byte[] { b });
				// Only the first value_6 bytes of the table's buffer are valid output.
				encoder.EncodeBytes(Result.GetEncodedData(), 0, value_6);
				return;
			}
			finally
			{
				((IDisposable)Result).Dispose();
			}
		}
		byte b2 = (byte)(Convert.ToByte(options.IsEnabled) | bpp << 2);
		if (alpha)
		{
			b2 = (byte)(b2 | 0x10u);
		}
		encoder.EncodeBytes(new byte[] { b2 });
		encoder.EncodeBytes(data);
	}

	/// <summary>
	/// Runs a single-channel tile encode of the widened plane into the probability table. Scale is
	/// 8 × level, so level 2 gives 16. The layer and the tile encoder are both disposed even if
	/// encoding throws.
	/// </summary>
	private void EncodeWithTable(IList<byte> source, int level, ProbabilityTable table)
	{
		LayerState Value = new LayerState(memoryTracker);
		try
		{
			Value.Allocate(decodingState.GetCurrentRow(), decodingState.GetCurrentColumn());
			ExpandToWords(source, Value.Width, Value.GetPixels(), Value.Width);
			EncoderOptions2 Value2 = new EncoderOptions2(FillMode3.Default)
			{
				IsSingleChannel = true,
				Level = level,
				Scale = 8f * (float)level
			};
			EncoderOptions2 Value3 = Value2;
			TileEncoder Value4 = new TileEncoder(null, Value3, memoryTracker);
			try
			{
				Value4.Start(Value, table);
			}
			finally
			{
				((IDisposable)Value4).Dispose();
			}
		}
		finally
		{
			((IDisposable)Value).Dispose();
		}
	}
}
