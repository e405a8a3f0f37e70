/*
 * Holds several unrelated helpers. PngInterlaceWriter takes Adam7-interlaced PNG data from a list
 * of chunks and reads each of the seven passes as its own non-interlaced image through one shared
 * stream. It scatters the decoded pixels of a chosen rectangle into an int (8 bits per channel) or
 * long (16 bits per channel) ARGB buffer. PsdResource is a JSON-serializable base whose Write
 * emits a big-endian header, a padded name, the subclass content and an even-length pad, and
 * GetTotalSize predicts that same byte count. SceneSectionWriter emits its points, axes, extents
 * and items as numbered group-code fields between an opening and a closing marker,
 * ResourceFactory2 hands out a new registry, and LineJoinConverter maps join styles both ways.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// Stateless: every member is static, and the public entry points differ only in how the
/// destination buffer or array is typed.
/// </summary>
internal sealed class PngInterlaceWriter {

/// <summary>
/// Both typed overloads forward to the DiskBackedBuffer overload, which recovers the concrete list
/// type again with 'as' casts.
/// </summary>
public	static void SaveInterlaced (System.Collections.Generic.List<ChunkedStream> chunks, PngImageState state, BufferedList<int> buffer, Rectangle sourceRect)
	{
		SaveInterlaced(chunks, state, (DiskBackedBuffer) buffer, sourceRect);
	}
	

public	static void SaveInterlaced (System.Collections.Generic.List<ChunkedStream> chunks, PngImageState state, BufferedList<long> buffer, Rectangle sourceRect)
	{
		SaveInterlaced(chunks, state, (DiskBackedBuffer) buffer, sourceRect);
	}
	

/// <summary>
/// Requires state.Interlace to be Adam7 and buffer to hold at least sourceRect.Width *
/// sourceRect.Height elements. Row r, column c of the image lands at index (r - Y) * Width + (c -
/// X). The stream built from the chunks is disposed in the finally block, also when decoding
/// throws.
/// </summary>
public	static void SaveInterlaced (System.Collections.Generic.List<ChunkedStream> chunks, PngImageState state, DiskBackedBuffer buffer, Rectangle sourceRect)
	{
		if (state.Interlace != SelneNo.FileFormats.Png.PngInterlaceMode.Adam7)
			throw new InvalidOperationException();

		// At most one cast succeeds; a buffer of any other type gives length 0 and is rejected
		// below as an empty buffer.
		BufferedList<int> intBuffer = buffer as BufferedList<int>;
		BufferedList<long> longBuffer = buffer as BufferedList<long>;
		long bufferLength = intBuffer != null ? intBuffer.GetBufferLength2() : (longBuffer == null ? 0L : longBuffer.GetBufferLength2());
    // The product is taken in long so a large rectangle cannot overflow int before the comparison.
    if (bufferLength == 0L || bufferLength < (long) sourceRect.Width * (long) sourceRect.Height)
    {
      Exception exception;
      // A zero length gets its own ArgumentException; a nonzero length here means the rectangle
      // does not fit in the buffer.
      if (bufferLength != 0L)
      {
        DefaultInterpolatedStringHandler interpolatedStringHandler = new DefaultInterpolatedStringHandler(23, 1);
        interpolatedStringHandler.AppendLiteral("Incorrect rectangle: ");
        interpolatedStringHandler.AppendFormatted<Rectangle>(sourceRect);
        interpolatedStringHandler.AppendLiteral(StringDecoder.DecodeString(312690100));
        exception = new ArgumentOutOfRangeException("originalSourceRect", interpolatedStringHandler.ToStringAndClear());
      }
      else
        exception = new ArgumentException("targetBufferSize must not be 0.", "targetBufferSize");
      throw exception;
    }
    // Reaching here means the length was nonzero, so one of the two typed lists is non-null.
    Array sourceArray = intBuffer != null ? intBuffer.GetBackingArray() : longBuffer.GetBackingArray();
    // With a backing array (flag true), pixels go straight into it at their final index. Without
    // one, a scratch array one rectangle row wide is used, and each row segment is loaded from and
    // stored back to the buffer through its reader and writer delegates.
    bool flag = sourceArray != null;
    if (!flag)
    {
      sourceArray = Array.CreateInstance(buffer.ElementType, sourceRect.Width);
    }
    // Turns a pixel position inside a pass row into a byte offset into that row's data.
    int bytesPerPixel = BitUtils.BitsToBytes(state.BitsPerPixel);
    // All seven passes share this stream, and each pass reader takes its rows from where the
    // previous one stopped. Passes must therefore be read in order 0 to 6, and every row of a pass
    // must be consumed.
    Stream stream = StreamFactory.CreateStream(chunks);
 
    try
    {
      // Adam7 has exactly seven passes; the start and step tables below are indexed by the pass
      // number.
      for (int passIndex = 0; passIndex < 7; ++passIndex)
      {
        // Pass dimensions come from the full image size, not from sourceRect.
        int passHeight = SubbandMath.ComputeRoundedOffset ((int) state.Height, passIndex);
        int passWidth = SubbandMath.ComputeQuantOffset ((int) state.Width, passIndex);
        // Small images can leave a pass with no rows or no columns; such a pass has no scanlines
        // in the data, so it is skipped without creating a reader.
        if (passHeight * passWidth != 0)
        {
          // Where the pass's pixels sit in the full image: pixel (i, j) of the pass is at image
          // row rowStart + i * rowStep and column columnStart + j * columnStep.
          int rowStart = SubbandMath.PassRowStart[passIndex];
          int rowStep = SubbandMath.PassRowStep[passIndex];
          int columnStart = SubbandMath.PassColumnStart[passIndex];
          int columnStep = SubbandMath.PassColumnStep[passIndex];
          // Cloning leaves the caller's state unchanged, while the reader sees this pass as a
          // plain passWidth by passHeight image with interlacing off.
          PngImageState Parameters = (PngImageState) state.Clone();
          Parameters.Height = (uint) passHeight;
          Parameters.Width = (uint) passWidth;
          Parameters.Interlace = SelneNo.FileFormats.Png.PngInterlaceMode.Off;
          ScanlineReader Reader = new ScanlineReader(Parameters, stream, false);
          bool subByteDepth = PngSampleUnpacker.IsSubByteDepth(state);
          // Tracks the image row of each pass row. It advances for every row read, including rows
          // outside the rectangle, which are still enumerated so the stream stays in step.
          int nextRow = rowStart;
          foreach (PixelBlock pass in Reader.ReadRows(Parameters.Bounds, subByteDepth))
          {
            int row = nextRow;
            nextRow += rowStep;
            // Pass rows outside the rectangle's vertical range are read but discarded.
            if (row >= sourceRect.Y && row < sourceRect.Bottom)
            {
              int firstPixel;
              int targetX;
              int count;
           
              // Example: sourceRect.X 5, Width 20, passWidth 4, columnStart 0 and columnStep 8
              // give firstPixel 1, targetX 3 and count 17. Pass pixels 1, 2 and 3 then land at
              // rectangle columns 3, 11 and 19, which are image columns 8, 16 and 24.
              ComputePassRegion(sourceRect, passWidth, columnStart, columnStep, out firstPixel, out targetX, out count);
              if (count > 0)
              {
                // Position of the first written pixel in the whole rectangle buffer. It indexes
                // the backing array directly when there is one; otherwise the scratch row is
                // indexed by targetX and bufferIndex addresses the buffer for the reader and
                // writer calls.
                int bufferIndex = (row - sourceRect.Y) * sourceRect.Width + targetX;
                int targetIndex = !flag ? targetX : bufferIndex;
                // Each pass fills only every columnStep-th element of the span, yet the writer
                // below stores the whole span of count elements. Reading that span back first
                // keeps pixels written by earlier passes from being replaced with stale scratch
                // data. Pass 0 has nothing earlier to keep.
                if (passIndex > 0 && !flag)
                  buffer.GetReader()(bufferIndex, sourceArray, targetIndex, count);
                // Skips the pass pixels left of the rectangle; the unpackers then walk the row
                // data one pixel at a time while the target index moves by columnStep.
                int byteOffset = firstPixel * bytesPerPixel;
                if (sourceArray is int[] intArray)
                {
                  UnpackPassPixels(Parameters, pass.GetData(), byteOffset, intArray, targetIndex, count, columnStep);
                }
                else if (sourceArray is long[] numArray)
                {
                  UnpackPassPixels(Parameters, pass.GetData(), byteOffset, numArray, targetIndex, count, columnStep);
                }
                // Stores the filled span back; this is the counterpart of the read above.
                if (!flag)
                  buffer.GetWriter()(bufferIndex, sourceArray, targetIndex, count);
              }
            }
          }
        }
      }
    }
    finally
    {
      if (stream != null)
			    stream.Dispose();
    }
  }
	

/// <summary>
/// Maps the rectangle's horizontal extent onto one pass row. firstPixel is the index of the first
/// pass pixel at or right of region.X, and targetX is that pixel's column within the region. count
/// is the span of target positions from targetX that the caller steps through by columnStep. The
/// region itself is returned unchanged.
/// </summary>
public	static SelneNo.Rectangle ComputePassRegion (SelneNo.Rectangle region, int passWidth, int columnStart, int columnStep, out int firstPixel, out int targetX, out int count)
	{
		// Rounds up by adding columnStep - 1 before dividing; a result below zero is clamped to
		// the pass's first pixel.
		firstPixel = Math.Max(0, (region.X - columnStart + columnStep - 1) / columnStep);
		// Example: columnStart 4, columnStep 8 and region.X 0 give firstPixel 0 and targetX 4.
		targetX = Math.Max(0, columnStart + firstPixel * columnStep - region.X);
		// Capped by the region width and by passWidth * columnStep, then shortened by targetX; a
		// zero or negative result makes the caller skip the row.
		count = Math.Min(region.Width, passWidth * columnStep) - targetX;
		return region;
	}

	

/// <summary>
/// Dispatches on the runtime array type; any target other than int[] or long[] throws
/// InvalidOperationException.
/// </summary>
public	static void CopyPassPixels (ScanlineReader reader, Array target, SelneNo.Rectangle bounds)
	{
		int[] intArray = target as int[];
    if (intArray != null)
    {
			CopyPassPixels(reader, intArray, bounds);
			return;
		}
 
    long[] numArray = target as long[];
    if (numArray != null)
		{
			CopyPassPixels(reader, numArray, bounds);
			return;
    }
    throw new InvalidOperationException();
	}
	

/// <summary>
/// Reads every row of bounds from reader and stores the rows back to back with no gaps, so target
/// needs rows times width elements from index 0. Colour type and palette come from the reader's own
/// state.
/// </summary>
public	static void CopyPassPixels (ScanlineReader reader, int[] target, SelneNo.Rectangle bounds)
	{
	  bool flag = PngSampleUnpacker.IsSubByteDepth(reader.GetSource());
    int rowIndex = 0;
	  
    foreach (PixelBlock pass in reader.ReadRows(bounds, flag))
    {
      // Row k starts at k * width; offset 0 and step 1 unpack the full row contiguously.
      int targetIndex = rowIndex++ * pass.GetBounds().Width;
      UnpackPassPixels(reader.GetSource(), pass.GetData(), 0, target, targetIndex, pass.GetBounds().Width, 1);
    }
	}
	

public	static void CopyPassPixels (ScanlineReader reader, long[] target, SelneNo.Rectangle bounds)
	{
    bool flag = PngSampleUnpacker.IsSubByteDepth(reader.GetSource());
    int rowIndex = 0;

    foreach (PixelBlock pass in reader.ReadRows(bounds, flag))
    {
      int targetIndex = rowIndex++ * pass.GetBounds().Width;
      UnpackPassPixels(reader.GetSource(), pass.GetData(), 0, target, targetIndex, pass.GetBounds().Width, 1);
    }
	}
	

/// <summary>
/// Produces 32-bit ARGB with 8 bits per channel. Ranges are checked before any element is written,
/// and only the five PNG colour types are accepted.
/// </summary>
public	static void UnpackPassPixels (PngImageState state, byte[] data, int offset, int[] target, int targetIndex, int count, int step)
	{
		ValidateRanges(state.BitsPerPixel, data, offset, target, targetIndex, count, step);
		switch (state.ColorType)
		{
			case SelneNo.FileFormats.Png.PngColorType.IndexedColor:
			{
				// Indexed data is looked up through the palette the state supplies for its bit
				// depth.
				UnpackIndexed(data, offset, target, targetIndex, count, state.GetPaletteForBitDepth (), step);
        return;
      }
			case SelneNo.FileFormats.Png.PngColorType.Grayscale:
			{
				UnpackGrayscale((int) state.BitDepth, data, offset, target, targetIndex, count, step);
				return;
      }
			case SelneNo.FileFormats.Png.PngColorType.GrayscaleWithAlpha:
			{
				UnpackGrayscaleAlpha((int) state.BitDepth, data, offset, target, targetIndex, count, step);
				return;
      }
			case SelneNo.FileFormats.Png.PngColorType.Truecolor:
			{
				UnpackTruecolor((int) state.BitDepth, data, offset, target, targetIndex, count, step);
				return;
      }
			case SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha:
			{
				UnpackTruecolorAlpha((int) state.BitDepth, data, offset, target, targetIndex, count, step);
				return;
      }
			default:
				throw new ArgumentOutOfRangeException ("reader.PngColorType", StringDecoder.DecodeString(312969596));
		}
	}
	

/// <summary>
/// Same dispatch as the int[] overload, but the unpackers write 64-bit ARGB with 16 bits per
/// channel.
/// </summary>
public	static void UnpackPassPixels (PngImageState state, byte[] data, int offset, long[] target, int targetIndex, int count, int step)
	{
		ValidateRanges(state.BitsPerPixel, data, offset, target, targetIndex, count, step);
		switch (state.ColorType)
		{
			case SelneNo.FileFormats.Png.PngColorType.IndexedColor:
			{
				UnpackIndexed(data, offset, target, targetIndex, count, state.GetPaletteForBitDepth (), step);
        return;
      }
			case SelneNo.FileFormats.Png.PngColorType.Grayscale:
			{
				UnpackGrayscale((int) state.BitDepth, data, offset, target, targetIndex, count, step);
				return;
      }
			case SelneNo.FileFormats.Png.PngColorType.GrayscaleWithAlpha:
			{
				UnpackGrayscaleAlpha((int) state.BitDepth, data, offset, target, targetIndex, count, step);
				return;
      }
			case SelneNo.FileFormats.Png.PngColorType.Truecolor:
			{
				UnpackTruecolor((int) state.BitDepth, data, offset, target, targetIndex, count, step);
				return;
      }
			case SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha:
			{
				UnpackTruecolorAlpha((int) state.BitDepth, data, offset, target, targetIndex, count, step);
				return;
      }
			default:
				throw new ArgumentOutOfRangeException (StringDecoder.DecodeString(312969502), StringDecoder.DecodeString(312969596));
		}
	}
	

/// <summary>
/// Each pixel is three samples read from offset onward: 1 byte each up to depth 8, or 2 bytes at
/// depth 16. The 16-bit path scales each sample down to a byte.
/// </summary>
private	static void UnpackTruecolor (int bitDepth, byte[] data, int offset, int[] target, int targetIndex, int count, int step)
	{
		int stride = 3 * GetBytesPerSample(bitDepth);
		if (bitDepth == 16)
		{
			int source = offset;
			for (int index = targetIndex; index < targetIndex + count; index += step)
			{
				byte red = ReadScaledByte(data, source);
				byte green = ReadScaledByte(data, source + 2);
				byte blue = ReadScaledByte(data, source + 4);
				// -16777216 is 0xFF000000, so alpha is forced fully opaque; red, green and blue
				// fill the lower three bytes.
				int argb = -16777216 | (int) red << 16 | (int) green << 8 | (int) blue;
				target[index] = argb;
				source += stride;
			}
		}
		else
		{
			int source = offset;
			for (int index = targetIndex; index < targetIndex + count; index += step)
			{
				byte red = data[source];
				byte green = data[source + 1];
				byte blue = data[source + 2];
				int argb = -16777216 | (int) red << 16 | (int) green << 8 | (int) blue;
				target[index] = argb;
				source += stride;
			}
		}
	}
	

/// <summary>
/// 16-bit samples are kept whole, and 8-bit samples are widened by ExpandToUInt16, so both depths
/// span the full 16-bit channel range.
/// </summary>
private	static void UnpackTruecolor (int bitDepth, byte[] data, int offset, long[] target, int targetIndex, int count, int step)
	{
		int stride = 3 * GetBytesPerSample(bitDepth);
		if (bitDepth == 16)
		{
			int source = offset;
			for (int index = targetIndex; index < targetIndex + count; index += step)
			{
				ushort red = ReadUInt16 (data, source);
				ushort green = ReadUInt16 (data, source + 2);
				ushort blue = ReadUInt16 (data, source + 4);
				// -281474976710656L is 0xFFFF000000000000, an opaque 16-bit alpha in the top word;
				// red, green and blue occupy the next three 16-bit words.
				long argb = (long) blue | (long) red << 32 | (long) green << 16 | -281474976710656L;
				target[index] = argb;
				source += stride;
			}
		}
		else
		{
			int source = offset;
			for (int index = targetIndex; index < targetIndex + count; index += step)
			{
				ushort red = ExpandToUInt16 (data, source);
				ushort green = ExpandToUInt16 (data, source + 1);
				ushort blue = ExpandToUInt16 (data, source + 2);
				long argb = (long) blue | (long) red << 32 | (long) green << 16 | -281474976710656L;
				target[index] = argb;
				source += stride;
			}
		}
	}
	

/// <summary>
/// Four samples per pixel in red, green, blue, alpha order; alpha comes from the data instead of
/// being forced opaque.
/// </summary>
private	static void UnpackTruecolorAlpha (int bitDepth, byte[] data, int offset, int[] target, int targetIndex, int count, int step)
	{
		int stride = 4 * GetBytesPerSample(bitDepth);
		if (bitDepth == 16)
		{
			int source = offset;
			for (int index = targetIndex; index < targetIndex + count; index += step)
			{
				byte red = ReadScaledByte(data, source);
				byte green = ReadScaledByte(data, source + 2);
				byte blue = ReadScaledByte(data, source + 4);
				byte alpha = ReadScaledByte(data, source + 6);
				int argb = (int) alpha << 24 | (int) red << 16 | (int) green << 8 | (int) blue;
				target[index] = argb;
				source += stride;
			}
		}
		else
		{
			int source = offset;
			for (int index = targetIndex; index < targetIndex + count; index += step)
			{
				byte red = data[source];
				byte green = data[source + 1];
				byte blue = data[source + 2];
				byte alpha = data[source + 3];
				int argb = (int) alpha << 24 | (int) red << 16 | (int) green << 8 | (int) blue;
				target[index] = argb;
				source += stride;
			}
		}
	}
	

/// <summary>
/// Same layout as the 32-bit variant but with 16-bit channels: alpha in bits 48-63, then red, green
/// and blue.
/// </summary>
private	static void UnpackTruecolorAlpha (int bitDepth, byte[] data, int offset, long[] target, int targetIndex, int count, int step)
	{
		int stride = 4 * GetBytesPerSample(bitDepth);
		if (bitDepth == 16)
		{
			int source = offset;
			for (int index = targetIndex; index < targetIndex + count; index += step)
			{
				ushort red = ReadUInt16 (data, source);
				ushort green = ReadUInt16 (data, source + 2);
				ushort blue = ReadUInt16 (data, source + 4);
				ushort alpha = ReadUInt16 (data, source + 6);
				long argb = (long) alpha << 48 | (long) red << 32 | (long) green << 16 | (long) blue;
				target[index] = argb;
				source += stride;
			}
		}
		else
		{
			int source = offset;
			for (int index = targetIndex; index < targetIndex + count; index += step)
			{
				ushort red = ExpandToUInt16 (data, source);
				ushort green = ExpandToUInt16 (data, source + 1);
				ushort blue = ExpandToUInt16 (data, source + 2);
				ushort alpha = ExpandToUInt16 (data, source + 3);
				long argb = (long) alpha << 48 | (long) red << 32 | (long) green << 16 | (long) blue;
				target[index] = argb;
				source += stride;
			}
		}
	}
	

/// <summary>
/// Gray and alpha pairs; the gray value is copied into all three colour channels.
/// </summary>
private	static void UnpackGrayscaleAlpha (int bitDepth, byte[] data, int offset, int[] target, int targetIndex, int count, int step)
	{
		int stride = 2 * GetBytesPerSample(bitDepth);
		if (bitDepth == 16)
		{
			int source = offset;
			for (int index = targetIndex; index < targetIndex + count; index += step)
			{
				byte gray = ReadScaledByte(data, source);
				byte alpha = ReadScaledByte(data, source + 2);
				int argb = (int) alpha << 24 | (int) gray << 16 | (int) gray << 8 | (int) gray;
				target[index] = argb;
				source += stride;
			}
		}
		else
		{
			int source = offset;
			for (int index = targetIndex; index < targetIndex + count; index += step)
			{
				byte gray = data[source];
				byte alpha = data[source + 1];
				int argb = (int) alpha << 24 | (int) gray << 16 | (int) gray << 8 | (int) gray;
				target[index] = argb;
				source += stride;
			}
		}
	}
	

/// <summary>
/// 16-bit counterpart: gray fills the red, green and blue words, and alpha fills the top word.
/// </summary>
private	static void UnpackGrayscaleAlpha (int bitDepth, byte[] data, int offset, long[] target, int targetIndex, int count, int step)
	{
		int stride = 2 * GetBytesPerSample(bitDepth);
		if (bitDepth == 16)
		{
			int source = offset;
			for (int index = targetIndex; index < targetIndex + count; index += step)
			{
				ushort gray = ReadUInt16 (data, source);
				ushort alpha = ReadUInt16 (data, source + 2);
				long argb = (long) alpha << 48 | (long) gray << 32 | (long) gray << 16 | (long) gray;
				target[index] = argb;
				source += stride;
			}
		}
		else
		{
			int source = offset;
			for (int index = targetIndex; index < targetIndex + count; index += step)
			{
				ushort gray = ExpandToUInt16 (data, source);
				ushort alpha = ExpandToUInt16 (data, source + 1);
				long argb = (long) alpha << 48 | (long) gray << 32 | (long) gray << 16 | (long) gray;
				target[index] = argb;
				source += stride;
			}
		}
	}
	

/// <summary>
/// One sample per pixel; gray is repeated in red, green and blue with opaque alpha.
/// </summary>
private	static void UnpackGrayscale (int bitDepth, byte[] data, int offset, int[] target, int targetIndex, int count, int step)
	{
		int stride = GetBytesPerSample(bitDepth);
		if (bitDepth == 16)
		{
			int source = offset;
			for (int index = targetIndex; index < targetIndex + count; index += step)
			{
				byte gray = ReadScaledByte(data, source);
				int argb = -16777216 | (int) gray << 16 | (int) gray << 8 | (int) gray;
				target[index] = argb;
				source += stride;
			}
		}
		else
		{
			int source = offset;
			for (int index = targetIndex; index < targetIndex + count; index += step)
			{
				byte gray = data[source];
				int argb = -16777216 | (int) gray << 16 | (int) gray << 8 | (int) gray;
				target[index] = argb;
				source += stride;
			}
		}
	}

	

private	static void UnpackGrayscale (int bitDepth, byte[] data, int offset, long[] target, int targetIndex, int count, int step)
	{
		int stride = GetBytesPerSample(bitDepth);
		if (bitDepth == 16)
		{
			int source = offset;
			for (int index = targetIndex; index < targetIndex + count; index += step)
			{
				ushort gray = ReadUInt16 (data, source);
				// Convert.ToInt16(-1) is the short -1, which widens to -1L, so shifting by 48
				// yields 0xFFFF in the top word: an opaque alpha.
				long argb = (long) System.Convert.ToInt16(-1) << 48 | (long) gray << 32 | (long) gray << 16 | (long) gray;
				target[index] = argb;
				source += stride;
			}
		}
		else
		{
			int source = offset;
			for (int index = targetIndex; index < targetIndex + count; index += step)
			{
				ushort gray = ExpandToUInt16 (data, source);
				long argb = (long) System.Convert.ToInt16(-1) << 48 | (long) gray << 32 | (long) gray << 16 | (long) gray;
				target[index] = argb;
				source += stride;
			}
		}
	}
	

/// <summary>
/// One byte is read per pixel as the palette index, and source advances by exactly one byte each
/// time.
/// </summary>
private	static void UnpackIndexed (byte[] data, int offset, int[] target, int targetIndex, int count, SelneNo.IColorPalette palette, int step)
	{
		int source = offset;
		for (int index = targetIndex; index < targetIndex + count; index += step)
		{
			byte paletteIndex = data[source];
			target[index] = palette.GetArgb32Color(paletteIndex);
			++source;
		}
	}
	

private	static void UnpackIndexed (byte[] data, int offset, long[] target, int targetIndex, int count, SelneNo.IColorPalette palette, int step)
	{
		int source = offset;
		for (int index = targetIndex; index < targetIndex + count; index += step)
		{
			int argb32Color = palette.GetArgb32Color(data[source]);
			// The palette yields a 32-bit colour, which is then converted to the 64-bit layout the
			// long target holds.
			target[index] = ColorConversion4.ToArgb64(argb32Color);
			++source;
		}
	}
	

/// <summary>
/// Rounds up to whole bytes: depth 16 gives 2, depth 8 gives 1, and depths 1, 2 and 4 also give 1.
/// </summary>
private	static int GetBytesPerSample (int bitDepth)
	{
		return (bitDepth + 7) / 8;
	}

	/// <summary>
	/// Multiplying by 257 repeats the byte in both halves, so 0 maps to 0, 255 to 65535 and 0x80 to
	/// 0x8080.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private static ushort ExpandToUInt16 (byte[] data, int index) => (ushort) ((uint) data[index] * 257U);
	

		/// <summary>
		/// Scales the big-endian 16-bit value v to 0-255. (v * 255 + 32895) &gt;&gt; 16 rounds v *
		/// 255 / 65535, so 65535 gives 255, 0x8080 gives 128 and 0 gives 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private static byte ReadScaledByte (byte[] data, int index) => (byte) ((uint) ReadUInt16 (data, index) * (uint) byte.MaxValue + 32895U >> 16);
	

		/// <summary>
		/// PNG stores multi-byte samples most significant byte first.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private static ushort ReadUInt16 (byte[] data, int index) => (ushort) ((uint) data[index] << 8 | (uint) data[index + 1]);
	

/// <summary>
/// Throws ArgumentOutOfRangeException when offset or targetIndex is negative. It also throws when
/// data holds fewer bytes from offset than count / step pixels need at bitsPerPixel, or when target
/// has fewer than count / step elements from targetIndex.
/// </summary>
private	static void ValidateRanges (int bitsPerPixel, byte[] data, int offset, Array target, int targetIndex, int count, int step)
	{
		int length = count / step;
		int byteCount = PngSampleUnpacker.GetRowByteCountForDepth(bitsPerPixel, length);
		if (data.Length - offset < byteCount || offset < 0)
      throw new ArgumentOutOfRangeException("originalSourceData.Length", "Specified array is out of range.");
    if (target.Length - targetIndex < length || targetIndex < 0)
      throw new ArgumentOutOfRangeException("targetLongArray.Length", "Specified array is out of range.");
	}
}

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal abstract partial class PsdResource {

	/// <summary>
	/// The class serializes only members marked JsonProperty: id, name, state, signature and the
	/// LayerAndMaskInfo property.
	/// </summary>
	[JsonProperty]
	private short id;

	[JsonProperty]
	private string name;

	[JsonProperty]
  private PsdResource.ResourceState state;

	/// <summary>
	/// Not marked itself; it is serialized through the LayerAndMaskInfo property.
	/// </summary>
	private PsdLayerInfo layerAndMaskInfo;

	/// <summary>
	/// Default signature that Write emits first; SetSignature can replace it.
	/// </summary>
	[JsonProperty]
	private int signature = 943868237;

	/// <summary>
	/// Parameterless constructor for JSON deserialization; all fields keep their defaults.
	/// </summary>
	[JsonConstructor]
	protected PsdResource ()
	{
	}

public	int GetSignature ()
	{
		return this.signature;
	}
	

internal	void SetSignature (int value)
	{
		this.signature = value;
	}
	

public	abstract int GetDataSize ();

public	short GetId ()
	{
		return this.id;
	}
	

public	void SetId (short value)
	{
		this.id = value;
	}
	

public	string GetName ()
	{
		return this.name;
	}
	

public	void SetName (string value)
	{
		this.name = value;
	}
	

/// <summary>
/// Must match the bytes Write emits: 10 fixed bytes (4 signature, 2 id, 4 size), then the name
/// block, then the data padded to even length.
/// </summary>
public	int GetTotalSize ()
	{
		int nameSize = 2;
		if (this.name != null)
		{
			int byteCount = EncodingHelper.GetEncodingByName("Windows-1251").GetByteCount (this.name);
			if (byteCount > (int) byte.MaxValue)
				byteCount = (int) byte.MaxValue;
			// The name block is a length byte plus the name bytes, padded so the block is even. 3
			// bytes give 3 + 0 + 1 = 4, 4 bytes give 4 + 1 + 1 = 6, and the 255-byte cap gives
			// 256. A null name stays at the 2 bytes Write emits for it.
			nameSize = byteCount + (byteCount + 1) % 2 + 1;
		}
		int dataSize = this.GetDataSize ();
		// A data size of 5 counts as 6, matching the pad byte Write adds after odd-sized content.
		if (dataSize % 2 != 0)
			++dataSize;
		return 10 + nameSize + dataSize;
	}
	

internal	PsdResource.ResourceState GetState ()
	{
		return this.state;
	}
	

/// <summary>
/// Fires a hook on every call, even when the state is unchanged: Active calls OnActivated, and
/// every other value calls OnDeactivated.
/// </summary>
internal	void SetState (PsdResource.ResourceState value)
	{
		this.state = value;
		if (value == PsdResource.ResourceState.Active)
		{
			this.OnActivated();
		}
		else
		{
			this.OnDeactivated();
		}
	}
	

[JsonProperty]
internal 	PsdLayerInfo LayerAndMaskInfo
	{
		get
		{
			return this.layerAndMaskInfo;
		}
		set
		{
			this.layerAndMaskInfo = value;
		}
	}

public	abstract int GetResourceType ();

/// <summary>
/// BeforeWrite runs before any size is read, and multi-byte header fields are big-endian. The size
/// field comes from GetDataSize, so WriteContent must emit exactly that many bytes for the trailing
/// pad and any following data to line up.
/// </summary>
public	void Write (SelneNo.StreamContainer stream)
	{
		this.BeforeWrite();
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes (this.GetSignature ()));
		stream.Write(ByteOrderConverter.Int16ToBigEndianBytes (this.id));
    // Null and empty names both become two zero bytes: a zero length and one pad byte.
    if (this.name == null || string.IsNullOrEmpty(this.name))
    {
      stream.Write(new byte[2]);
    }
    else
    {
      byte[] bytes = EncodingHelper.GetEncodingByName("Windows-1251").GetBytes (this.name);
      int count = bytes.Length;
      // Encoded names longer than 255 bytes are cut to fit the single length byte; GetTotalSize
      // applies the same cap and the same encoding.
      if (count > (int) byte.MaxValue)
        count = (int) byte.MaxValue;
      stream.WriteByte((byte) count);
      stream.Write(bytes, 0, count);
      // Pads when the length byte plus the name is odd, that is when count is even.
      if ((count + 1) % 2 != 0)
        stream.WriteByte((byte) 0);
    }
    stream.Write(ByteOrderConverter.Int32ToBigEndianBytes (this.GetDataSize ()));
    this.WriteContent(stream);
    // GetDataSize is called again here, so it must return the same value it gave for the header.
    if (this.GetDataSize() % 2 == 0)
      return;
    stream.WriteByte(0);
	}
	

/// <summary>
/// Writes the resource body; its length must equal GetDataSize.
/// </summary>
protected	abstract void WriteContent (SelneNo.StreamContainer stream)
	;

public	virtual void BeforeWrite ()
	{
	}
	

protected	virtual void OnActivated ()
	{
	}
	

protected	virtual void OnDeactivated ()
	{
	}
}

[TagAttribute]
internal sealed partial class SceneSectionWriter : StyledElement {

	/// <summary>
	/// Written in list order, as group codes 10, 20 and 30 per point.
	/// </summary>
	private List<Vector3D> points;

	/// <summary>
	/// Both extents start null, and WriteContent skips each one until it is set.
	/// </summary>
	private Vector3D min;

	private Vector3D max;

	private List<ValueDescriptorBase> items;

/// <summary>
/// The lists start empty, and both axes get optional int columns with group codes Cad090 and
/// Cad091.
/// </summary>
public	SceneSectionWriter ()
	{
		this.points = new List<Vector3D> ();
		this.FirstAxis = (IntProperty) ColumnFactory.CreateOptionalColumn(CadGroupCode.Cad090, AttributeFlag.Normal);
		this.SecondAxis = (IntProperty) ColumnFactory.CreateOptionalColumn(CadGroupCode.Cad091, AttributeFlag.Normal);
		this.items = new List<ValueDescriptorBase> ();
	}
	

public	List<ValueDescriptorBase> GetItems ()
	{
		return this.items;
	}
	

public	void SetItems (List<ValueDescriptorBase> value)
	{
		this.items = value;
	}
	

public	Vector3D GetMin ()
	{
		return this.min;
	}
	

public	void SetMin (Vector3D value)
	{
		this.min = value;
	}
	

public	IntProperty GetFirstAxis ()
	{
		return this.FirstAxis;
	}
	

public	void SetFirstAxis (IntProperty value)
	{
		this.FirstAxis = value;
	}
	

public	Vector3D GetMax ()
	{
		return this.max;
	}
	

public	void SetMax (Vector3D value)
	{
		this.max = value;
	}
	

public	IntProperty GetSecondAxis ()
	{
		return this.SecondAxis;
	}
	

public	void SetSecondAxis (IntProperty value)
	{
		this.SecondAxis = value;
	}
	

public	List<Vector3D> GetPoints ()
	{
		return this.points;
	}
	

public	void SetPoints (List<Vector3D> value)
	{
		this.points = value;
	}

	/// <summary>
	/// Field order is fixed: opening marker 304, each point, the first axis, the maximum
	/// (11/21/31), the minimum (12/22/32), the second axis, each item under its own type code, and
	/// closing marker 305. Points and items are iterated without a null check, so both lists must
	/// be non-null when this runs.
	/// </summary>
	internal override void WriteContent (DocumentWriter writer, StreamContainer stream)
	{
		writer.WriteField(stream, 304.ToString(CultureInfo.InvariantCulture), StringDecoder.DecodeString(312964081), AutoCadVersion.NONE, 3, 1);
		foreach (Vector3D point in this.GetPoints())
		{
			writer.WriteField(stream, 10.ToString(CultureInfo.InvariantCulture), point.X, AutoCadVersion.NONE, 3, 1);
			writer.WriteField(stream, 20.ToString(CultureInfo.InvariantCulture), point.Y, AutoCadVersion.NONE, 3, 1);
			writer.WriteField(stream, 30.ToString(CultureInfo.InvariantCulture), point.Z, AutoCadVersion.NONE, 3, 1);
		}
		writer.WriteOptional(stream, this.GetFirstAxis());
		if (this.GetMax() != null)
		{
			writer.WriteField(stream, 11.ToString(CultureInfo.InvariantCulture), this.GetMax().X, AutoCadVersion.NONE, 3, 1);
			writer.WriteField(stream, 21.ToString(CultureInfo.InvariantCulture), this.GetMax().Y, AutoCadVersion.NONE, 3, 1);
			writer.WriteField(stream, 31.ToString(CultureInfo.InvariantCulture), this.GetMax().Z, AutoCadVersion.NONE, 3, 1);
		}
		if (this.GetMin() != null)
		{
			writer.WriteField(stream, 12.ToString(CultureInfo.InvariantCulture), this.GetMin().X, AutoCadVersion.NONE, 3, 1);
			writer.WriteField(stream, 22.ToString(CultureInfo.InvariantCulture), this.GetMin().Y, AutoCadVersion.NONE, 3, 1);
			writer.WriteField(stream, 32.ToString(CultureInfo.InvariantCulture), this.GetMin().Z, AutoCadVersion.NONE, 3, 1);
		}
		writer.WriteOptional(stream, this.GetSecondAxis());
		foreach (ValueDescriptorBase item in this.GetItems())
		{
			// The group code is the item's Type value written as its integer text.
			writer.WriteField(stream, ((int) item.Type).ToString(), item, AutoCadVersion.NONE, 3, 1);
		}
		writer.WriteField(stream, 305.ToString(CultureInfo.InvariantCulture), StringDecoder.DecodeString(312678069), AutoCadVersion.NONE, 3, 1);
	}
}

/// <summary>
/// Each call returns a new RecordHandlerRegistry; nothing is cached.
/// </summary>
[TagAttribute]
internal sealed class ResourceFactory2 : IHasTransformer {

public	StyledElement GetTransformer ()
	{
		return new RecordHandlerRegistry ();
	}
}

/// <summary>
/// Converts between LineJoinStyle and System.Drawing LineJoin for Miter, Round and Bevel only.
/// </summary>
internal static class LineJoinConverter {

public	static System.Drawing.Drawing2D.LineJoin ToLineJoin (LineJoinStyle style)
	{
		switch (style)
		{
			case LineJoinStyle.Miter:
				return System.Drawing.Drawing2D.LineJoin.Miter;
			case LineJoinStyle.Round:
				return System.Drawing.Drawing2D.LineJoin.Round;
			case LineJoinStyle.Bevel:
				return System.Drawing.Drawing2D.LineJoin.Bevel;
			// Any other style value throws NotSupportedException with the value formatted into the
			// message.
			default:
				throw new NotSupportedException(string.Format (StringDecoder.DecodeString(312943819), (object) style));
		}
	}
	

	public static LineJoinStyle FromLineJoin (System.Drawing.Drawing2D.LineJoin lineJoin)
	{
		switch (lineJoin)
		{
			case System.Drawing.Drawing2D.LineJoin.Miter:
				return LineJoinStyle.Miter;
			case System.Drawing.Drawing2D.LineJoin.Round:
				return LineJoinStyle.Round;
			case System.Drawing.Drawing2D.LineJoin.Bevel:
				return LineJoinStyle.Bevel;
			// This covers LineJoin.MiterClipped, which has no LineJoinStyle counterpart here.
			default:
				throw new NotSupportedException(string.Format (StringDecoder.DecodeString(312943819), (object) lineJoin));
		}
	}
}
