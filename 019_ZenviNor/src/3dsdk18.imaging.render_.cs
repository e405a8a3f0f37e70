/*
 * Adjusts and converts pixel data with three parts: a three-channel mixer that rebuilds each
 * packed pixel from per-channel weights, several row converters, and a bit writer. The row
 * converters read interleaved 8-bit or 16-bit pixels and write luminance floats, bytes or packed
 * palette indices. The mixer keeps one ColorChannel2 per channel in bdbu and copies channel
 * changes back into the color converter. Each converter starts a row at inputOffset plus a row
 * stride times the row, and writes from outputOffset plus outputStride times the row. The writer
 * collects bits in WriteBits, and FinishRowsAndFlush must run last to emit pending bits and the
 * end marker.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

[MarkedCode]
internal sealed partial class ColorChannelProcessor : PsdProcessorBase
{
	internal ColorChannelProcessor(ImageSource source, ColorItem[] items)
		: base(source, items)
	{
		// The channels are built during construction because GetChannel, ApplyToPixels and change
		// notifications all index bdbu.
		InitializeChannels();
	}

	public ColorChannel2 GetFirstChannel()
	{
		ColorChannel2 result = bdbu[ChannelKind2.Red];
		return result;
	}

	public ColorChannel2 GetThirdChannel()
	{
		ColorChannel2 result = bdbu[ChannelKind2.Blue];
		return result;
	}

	public ColorChannel2 GetSecondChannel()
	{
		ColorChannel2 result = bdbu[ChannelKind2.Green];
		return result;
	}

	public override ChannelBase GetChannel(int index)
	{
		// Only indices 0 to 2 are valid, matching the three entries InitializeChannels adds; any
		// other index throws ColorModeException.
		if (index >= 3 || index < 0)
		{
			throw new ColorModeException(StringTable.GetString(-933794256));
		}
		ChannelBase result = bdbu[(ChannelKind2)index];
		return result;
	}

	internal override ProcessResult<int[], Rectangle> ApplyToPixels(Rectangle bounds, int[] pixels, Point start, Point end)
	{
		// The four corner coordinates are stored before the call below receives bounds and pixels.
		bkzg(end.X);
		bkzc(start.X);
		bkza(start.Y);
		bkze(end.Y);
		__n2d922a9ab51ab5a314decd65(bounds, pixels);
		for (int i = 0; i < pixels.Length; i++)
		{
			CmykConverter.chft(pixels[i], out byte first, out byte second, out byte third, out byte alpha);
			byte[] values = new byte[3] { first, second, third };
			// Every output channel is computed from the original first, second and third bytes, so
			// the order in which channels are visited does not change the result.
			for (int channelIndex = 0; channelIndex < bdbu.Count; channelIndex++)
			{
				ColorChannel2 channel = bdbu[(ChannelKind2)channelIndex];
				// Weights are in percent: clae() adds a constant of clae() * 255 / 100, and each
				// dxm* weight scales one input byte. For example, dxmj() = 100 with all other
				// terms 0 copies the first byte unchanged. The result is clamped to 0..255 before
				// Convert.ToByte rounds it.
				values[channelIndex] = Convert.ToByte(Math.Min(255.0, Math.Max(0.0, 0.01 * ((double)(int)channel.clae() * 255.0 + channel.dxmj() * (double)(int)first + channel.dxml() * (double)(int)second + channel.dxmn() * (double)(int)third))));
			}
			pixels[i] = CmykConverter.chga(values[0], values[1], values[2], alpha);
		}
		// When IsEnabled() is true, the mixed pixels are then collapsed to gray.
		if (IsEnabled())
		{
			ConvertToGrayscale(pixels);
		}
		return new ProcessResult<int[], Rectangle>(pixels, bounds);
	}

	private void InitializeChannels()
	{
		bdbu = new Dictionary<ChannelKind2, ColorChannel2>();
		// Exactly three entries are added, keyed 0 to 2, which is the range GetChannel and the
		// mixing loop rely on.
		for (int i = 0; i < 3; i++)
		{
			ChannelKind2 key = (ChannelKind2)i;
			ColorChannel2 channel = new ColorChannel2(GetColorConverter().crgc(i));
			bdbu.Add(key, channel);
			channel.clac(OnChannelChanged);
		}
	}

	private void ConvertToGrayscale(int[] pixels)
	{
		for (int i = 0; i < pixels.Length; i++)
		{
			CmykConverter.chft(pixels[i], out byte first, out byte second, out byte third);
			// Gray is the largest of the three bytes, not a weighted average, and alpha is forced
			// to 255; e.g. (10, 200, 40) becomes (200, 200, 200, 255).
			byte gray = Math.Max(first, Math.Max(second, third));
			pixels[i] = CmykConverter.chga(gray, gray, gray, 255);
		}
	}

	private void OnChannelChanged(object sender, ChannelChangedEventArgs e)
	{
		byte[] values = null;
		// Finds the channel that raised the event and copies its clag() values into the converter
		// under that channel's index.
		foreach (ChannelKind2 key in bdbu.Keys)
		{
			if (bdbu[key] == sender)
			{
				values = bdbu[key].clag();
				GetColorConverter().crgd((int)key, values);
				break;
			}
		}
		// Only when IsEnabled() is true are the same values also copied into every other channel
		// and into the converter, so all three stay in step.
		if (!IsEnabled())
		{
			return;
		}
		foreach (ChannelKind2 otherKey in bdbu.Keys)
		{
			if (bdbu[otherKey] != sender)
			{
				bdbu[otherKey].clah(values);
				GetColorConverter().crgd((int)otherKey, values);
			}
		}
	}
}
internal sealed class LuminanceFloatConverter : FloatConverterBase
{
	protected override void ConvertRowsToFloatLuminance(byte[] input, int inputOffset, int inputLength, int width, int height, byte[] output, int outputOffset, int outputStride)
	{
		for (int row = 0; row < height; row++)
		{
			// bdda is the input row stride in bytes. Each pixel is three bytes, and each output
			// value is a four-byte float from BitConverter in machine byte order.
			int rowStart = inputOffset + bdda * row;
			int outputIndex = row * outputStride + outputOffset;
			int inputIndex = rowStart;
			for (int column = 0; column < width; column++)
			{
				byte first = input[inputIndex++];
				byte second = input[inputIndex++];
				byte third = input[inputIndex++];
				// These are Rec. 709 weights with the first byte taken as red; e.g. (0, 0, 255)
				// gives 0.0722 * 255 ≈ 18.41.
				float luminance = 0.2126f * (float)(int)first + 0.7152f * (float)(int)second + 0.0722f * (float)(int)third;
				byte[] bytes = BitConverter.GetBytes(luminance);
				Buffer.BlockCopy(bytes, 0, output, outputIndex, bytes.Length);
				outputIndex += bytes.Length;
			}
		}
	}
}
internal sealed class PaletteIndexPacker : PaletteConverterBase
{
	protected override void PackPaletteIndices(byte[] input, int inputOffset, int inputLength, int width, int height, byte[] output, int outputOffset, int outputStride, int startShift)
	{
		for (int row = 0; row < height; row++)
		{
			int rowStart = inputOffset + bdda * row;
			int outputIndex = row * outputStride + outputOffset;
			int shift = startShift;
			int pixelOffset = rowStart;
			for (int column = 0; column < width; column++)
			{
				int index = pixelOffset;
				// Bytes are read as blue, green, red, and alpha is forced to 0xFF before matching.
				int argb = (int)(0xFF000000u | (uint)(input[index + 2] << 16) | (uint)(input[index + 1] << 8) | input[index]);
				int nearestColorIndex = PaletteMatcher.GetNearestColorIndex(argb);
				if (nearestColorIndex > ektm)
				{
					nearestColorIndex = bddk;
				}
				// Indices are packed high bits first: each one is shifted into bddu at the current
				// shift, which then drops by bdcw. For example, with startShift and ekto of 4 and
				// bdcw of 4, two pixels fill a byte: the first at shift 4 and the second at 0,
				// after which shift becomes -4 and the byte is written.
				byte bits = (byte)(nearestColorIndex << shift);
				bddu |= bits;
				shift -= bdcw;
				// A partly filled byte is also written at the end of each row, so bddu is zero
				// again when the next row starts.
				if (shift < 0 || column + 1 == width)
				{
					shift = ekto;
					output[outputIndex++] = bddu;
					bddu = 0;
				}
				pixelOffset += ektq;
			}
		}
	}
}
internal sealed class Rgb555GrayscaleDecoder : PixelConverterBase
{
	protected override void ConvertRgb555ToLuminance(byte[] input, int inputOffset, int inputLength, int width, int height, byte[] output, int outputOffset, int outputStride)
	{
		for (int row = 0; row < height; row++)
		{
			int rowStart = inputOffset + ctpw * row;
			int outputIndex = row * outputStride + outputOffset;
			int byteOffset = 0;
			for (int column = 0; column < width; column++)
			{
				// Each pixel is a little-endian 16-bit value: bits 10-14, 5-9 and 0-4 hold
				// five-bit red, green and blue, and bit 15 is ignored.
				int pixel = (input[rowStart + byteOffset] | (input[rowStart + byteOffset + 1] << 8)) & 0xFFFF;
				// Scaling by 255/31 with rounding maps 0..31 onto 0..255; e.g. 31 becomes 255 and
				// 16 becomes 132.
				byte red = (byte)(8.225806451612904 * (double)((pixel & 0x7C00) >> 10) + 0.5);
				byte green = (byte)(8.225806451612904 * (double)((pixel & 0x3E0) >> 5) + 0.5);
				byte blue = (byte)(8.225806451612904 * (double)(pixel & 0x1F) + 0.5);
				// Output is two bytes per pixel: luminance, then an opaque 255. For example, pure
				// blue 0x001F gives 0.0722 * 255, which truncates to 18.
				output[outputIndex++] = (byte)(0.2126 * (double)(int)red + 0.7152 * (double)(int)green + 0.0722 * (double)(int)blue);
				output[outputIndex++] = byte.MaxValue;
				byteOffset += 2;
			}
		}
	}
}
internal sealed class Rgb555BgrDecoder : PixelConverterBase
{
	protected override void ConvertRgb555ToBgr(byte[] input, int inputOffset, int inputLength, int width, int height, byte[] output, int outputOffset, int outputStride)
	{
		for (int row = 0; row < height; row++)
		{
			int rowStart = inputOffset + ctpw * row;
			int outputIndex = row * outputStride + outputOffset;
			for (int column = 0; column < width; column++)
			{
				int byteOffset = column * 2;
				int pixel = (input[rowStart + byteOffset] | (input[rowStart + byteOffset + 1] << 8)) & 0xFFFF;
				byte red = (byte)(8.225806451612904 * (double)((pixel & 0x7C00) >> 10) + 0.5);
				byte green = (byte)(8.225806451612904 * (double)((pixel & 0x3E0) >> 5) + 0.5);
				byte blue = (byte)(8.225806451612904 * (double)(pixel & 0x1F) + 0.5);
				// Written as blue, green, red, three bytes per pixel.
				output[outputIndex++] = blue;
				output[outputIndex++] = green;
				output[outputIndex++] = red;
			}
		}
	}
}
internal sealed class BgrLuminanceFloatConverter : FloatConverterBase
{
	protected override void ConvertRowsToFloatBgrLuminance(byte[] input, int inputOffset, int inputLength, int width, int height, byte[] output, int outputOffset, int outputStride)
	{
		for (int row = 0; row < height; row++)
		{
			int rowStart = inputOffset + bdda * row;
			int outputIndex = row * outputStride + outputOffset;
			int inputIndex = rowStart;
			for (int column = 0; column < width; column++)
			{
				byte first = input[inputIndex++];
				byte second = input[inputIndex++];
				byte third = input[inputIndex++];
				// Same as the luminance converter above, but the bytes are read as blue, green,
				// red, so the 0.2126 weight goes to the third byte.
				float luminance = 0.2126f * (float)(int)third + 0.7152f * (float)(int)second + 0.0722f * (float)(int)first;
				byte[] bytes = BitConverter.GetBytes(luminance);
				Buffer.BlockCopy(bytes, 0, output, outputIndex, bytes.Length);
				outputIndex += bytes.Length;
			}
		}
	}
}
internal partial class BufferedBitWriter : BitWriterBase
{
	/// <summary>
	/// The default header size is 1, which is one length byte in front of each block.
	/// </summary>
	public BufferedBitWriter(IAdvancedBufferProcessor processor, int codeSize)
		: this(processor, codeSize, 1, BlockFlags.None)
	{
	}

	protected BufferedBitWriter(IAdvancedBufferProcessor processor, int codeSize, int headerSize, BlockFlags flags)
		: base(processor, codeSize, flags)
	{
		bfin = 1;
		bfin = headerSize;
		// The buffer holds bfin header bytes plus up to 255 data bytes; bfis is the next write
		// position and bfio is the end of the buffer.
		bfip = new byte[255 + bfin];
		bfis = bfin;
		bfio = bfip.Length;
		// bfit masks a code to blcy() bits; e.g. 9 bits gives 0x1FF.
		bfit = (1 << blcy()) - 1;
	}

	protected byte[] GetBuffer()
	{
		byte[] result = bfip;
		return result;
	}

	public override void FinishRowsAndFlush(int rows)
	{
		base.FinishRowsAndFlush(rows);
		byja(blcu());
		// Drains what is left. A partly filled buffer is flushed; a pending partial byte is
		// appended first if room remains, or else sent afterwards as its own block. With an empty
		// buffer, only the partial byte is sent. The end marker and FinishRows on the processor
		// follow in every case.
		if (bfis != bfin)
		{
			if (bfiq != 0)
			{
				if (bfis < bfio)
				{
					bfip[bfis++] = (byte)bfir;
					FlushBuffer(bfis - bfin);
				}
				else
				{
					FlushBuffer(bfis - bfin);
					WriteLastByte();
				}
			}
			else
			{
				FlushBuffer(bfis - bfin);
			}
		}
		else if (bfiq != 0)
		{
			WriteLastByte();
		}
		WriteEndMarker();
		byiy().FinishRows(rows);
	}

	protected override void WriteBits(int code)
	{
		// Codes are packed least significant bit first. For example, with blcy() = 9, writing
		// 0x1FF into an empty accumulator emits byte 0xFF and leaves bfir = 1 and bfiq = 1.
		code &= bfit;
		bfir |= code << bfiq;
		bfiq += blcy();
		while (bfiq >= 8)
		{
			if (bfis < bfio)
			{
				bfip[bfis++] = (byte)bfir;
				bfir >>= 8;
				bfiq -= 8;
				continue;
			}
			// A full buffer is flushed as a block and refilled from bfin, and the loop then
			// retries the same byte.
			FlushBuffer(bfis - bfin);
			bfis = bfin;
		}
	}

	protected override void ResetState()
	{
		// The mask is rebuilt so that it matches the current blcy() after a reset.
		bfit = (1 << blcy()) - 1;
		base.ResetState();
	}

	protected virtual void FlushBuffer(int length)
	{
		// Byte 0 carries the data length, and length + 1 bytes are passed on.
		bfip[0] = (byte)length;
		byiy().ProcessBuffer(bfip, length + 1);
	}

	protected virtual void WriteEndMarker()
	{
		// A single zero byte ends the block stream.
		byiy().ProcessBuffer(new byte[1], 1);
	}

	private void WriteLastByte()
	{
		// With a header, the last byte goes out as a block of length 1; without one, it is written
		// raw.
		byte[] bytes = ((bfin > 0) ? new byte[2]
		{
			1,
			(byte)bfir
		} : new byte[1] { (byte)bfir });
		byiy().ProcessBuffer(bytes, bytes.Length);
	}
}
