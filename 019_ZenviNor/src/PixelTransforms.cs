/*
 * Rotates raster images by 90, 180 or 270 degrees and mirrors them, in two forms: segments with
 * one int per pixel, and packed indexed bitmaps of 1, 4 or 8 bits per pixel. Each public method
 * copies width, height, stride and the pixel array into a private PixelBuffer. It then picks a
 * transform by bit depth and angle or flip mode, and rebuilds the same kind of object from the
 * returned buffer. Every transform allocates a new zero-filled target array and only reads the
 * source array. Turns of 90 and 270 degrees swap width and height and recompute the stride; the
 * 180 degree turn and the flips keep the source stride.
 */
using System;

internal static class PixelTransforms
{
  /// <summary>
  /// Int-per-pixel rotation; the source object rebuilds the result from the rotated buffer.
  /// </summary>
  public static IndexedSegmentBase RotateRaster(IndexedSegmentBase source, RotationAngle angle)
  {
    // input wraps the source size and the array returned by GetIndices. GetDegree's value serves
    // as the row stride, counted in ints.
    PixelTransforms.PixelBuffer<int> input = new PixelTransforms.PixelBuffer<int>();
    input.SetWidth(source.GetWidth());
    input.SetHeight(source.GetHeight());
    input.SetStride(source.GetDegree());
    input.SetData(source.GetIndices());
    PixelTransforms.PixelBuffer<int> result;
    // Only the three right-angle turns are handled. Any other RotationAngle value throws
    // ArgumentException, with the angle's name appended to the resource message.
    switch (angle)
    {
      case RotationAngle.Rotate90Degrees:
        result = PixelTransforms.RotateInt32By90(input);
        break;
      case RotationAngle.Rotate270Degrees:
        result = PixelTransforms.RotateInt32By270(input);
        break;
      case RotationAngle.Rotate180Degrees:
        result = PixelTransforms.RotateInt32By180(input);
        break;
      default:
        throw new ArgumentException(ResourceStrings2.GetString(-922952515) + angle.ToString());
    }
    // The new width, height, stride and data go back through the source's own CreateWithIndices,
    // so the source decides what object type is returned.
    return source.CreateWithIndices(result.GetWidth(), result.GetHeight(), result.GetStride(), result.GetData());
  }

  /// <summary>
  /// Packed counterpart of RotateRaster; here the stride comes from GetRowStride and counts bytes
  /// per row.
  /// </summary>
  public static PixelBuffer3 RotateIndexedRaster(PixelBuffer3 source, RotationAngle angle)
  {
    PixelTransforms.PixelBuffer<byte> input = new PixelTransforms.PixelBuffer<byte>();
    input.SetWidth(source.GetWidth());
    input.SetHeight(source.GetHeight());
    input.SetStride(source.GetRowStride());
    input.SetData(source.GetPackedData());
    PixelTransforms.PixelBuffer<byte> result;
    // Bit depth is checked before the angle, so an unsupported depth throws
    // NotImplementedException even if the angle is also invalid. Depths 1, 4 and 8 each have their
    // own 90, 180 and 270 degree routines, because pixels share bytes differently at each depth.
    switch (source.GetBitDepth())
    {
      case 1:
        switch (angle)
        {
          case RotationAngle.Rotate90Degrees:
            result = PixelTransforms.Rotate1BitBy90(input);
            break;
          case RotationAngle.Rotate180Degrees:
            result = PixelTransforms.Rotate1BitBy180(input);
            break;
          case RotationAngle.Rotate270Degrees:
            result = PixelTransforms.Rotate1BitBy270(input);
            break;
          default:
            throw new ArgumentException(ResourceStrings2.GetString(-922952515) + angle.ToString());
        }
        break;
      case 4:
        switch (angle)
        {
          case RotationAngle.Rotate90Degrees:
            result = PixelTransforms.Rotate4BitBy90(input);
            break;
          case RotationAngle.Rotate180Degrees:
            result = PixelTransforms.Rotate4BitBy180(input);
            break;
          case RotationAngle.Rotate270Degrees:
            result = PixelTransforms.Rotate4BitBy270(input);
            break;
          default:
            throw new ArgumentException(ResourceStrings2.GetString(-922952515) + angle.ToString());
        }
        break;
      case 8:
        switch (angle)
        {
          case RotationAngle.Rotate90Degrees:
            result = PixelTransforms.Rotate8BitBy90(input);
            break;
          case RotationAngle.Rotate180Degrees:
            result = PixelTransforms.Rotate8BitBy180(input);
            break;
          case RotationAngle.Rotate270Degrees:
            result = PixelTransforms.Rotate8BitBy270(input);
            break;
          default:
            throw new ArgumentException(ResourceStrings2.GetString(-922952515) + angle.ToString());
        }
        break;
      default:
        throw new NotImplementedException(ResourceStrings2.GetString(-922952545) + source.GetBitDepth().ToString());
    }
    // Bit depth and transparent color pass through unchanged. The palette goes through
    // ClonePalette, so the result gets its own color array, or null when the source has none.
    return new PixelBuffer3(result.GetWidth(), result.GetHeight(), source.GetBitDepth(), result.GetStride(), result.GetData(), PixelTransforms.ClonePalette(source.GetPalette()), source.GetTransparentColor());
  }

  /// <summary>
  /// Int-per-pixel mirroring. Size and stride stay the same; only pixel positions change.
  /// </summary>
  public static IndexedSegmentBase FlipRaster(IndexedSegmentBase source, FlipMode mode)
  {
    PixelTransforms.PixelBuffer<int> input = new PixelTransforms.PixelBuffer<int>();
    input.SetWidth(source.GetWidth());
    input.SetHeight(source.GetHeight());
    input.SetStride(source.GetDegree());
    input.SetData(source.GetIndices());
    PixelTransforms.PixelBuffer<int> result;
    switch (mode)
    {
      case FlipMode.FlipX:
        result = PixelTransforms.FlipInt32Horizontally(input);
        break;
      case FlipMode.FlipY:
        result = PixelTransforms.FlipInt32Vertically(input);
        break;
      // Mirroring on both axes equals a 180 degree turn, so FlipXY reuses RotateInt32By180.
      case FlipMode.FlipXY:
        result = PixelTransforms.RotateInt32By180(input);
        break;
      default:
        throw new ArgumentException(ResourceStrings2.GetString(-922952625) + mode.ToString());
    }
    return source.CreateWithIndices(result.GetWidth(), result.GetHeight(), result.GetStride(), result.GetData());
  }

  /// <summary>
  /// Packed counterpart of FlipRaster. As in RotateIndexedRaster, an unsupported depth is rejected
  /// before the flip mode is looked at.
  /// </summary>
  public static PixelBuffer3 FlipIndexedRaster(PixelBuffer3 source, FlipMode mode)
  {
    PixelTransforms.PixelBuffer<byte> input = new PixelTransforms.PixelBuffer<byte>();
    input.SetWidth(source.GetWidth());
    input.SetHeight(source.GetHeight());
    input.SetStride(source.GetRowStride());
    input.SetData(source.GetPackedData());
    PixelTransforms.PixelBuffer<byte> result;
    switch (source.GetBitDepth())
    {
      case 1:
        switch (mode)
        {
          case FlipMode.FlipX:
            result = PixelTransforms.Flip1BitHorizontally(input);
            break;
          case FlipMode.FlipY:
            // A vertical flip only reorders whole rows and never looks inside a byte, so one
            // byte-row copier serves all three bit depths.
            result = PixelTransforms.FlipBytesVertically(input);
            break;
          case FlipMode.FlipXY:
            // Mirroring both axes is a 180 degree turn, so the depth-specific rotation is reused
            // here and for 4 and 8 bits.
            result = PixelTransforms.Rotate1BitBy180(input);
            break;
          default:
            throw new ArgumentException(ResourceStrings2.GetString(-922952625) + mode.ToString());
        }
        break;
      case 4:
        switch (mode)
        {
          case FlipMode.FlipX:
            result = PixelTransforms.Flip4BitHorizontally(input);
            break;
          case FlipMode.FlipY:
            result = PixelTransforms.FlipBytesVertically(input);
            break;
          case FlipMode.FlipXY:
            result = PixelTransforms.Rotate4BitBy180(input);
            break;
          default:
            throw new ArgumentException(ResourceStrings2.GetString(-922952625) + mode.ToString());
        }
        break;
      case 8:
        switch (mode)
        {
          case FlipMode.FlipX:
            result = PixelTransforms.Flip8BitHorizontally(input);
            break;
          case FlipMode.FlipY:
            result = PixelTransforms.FlipBytesVertically(input);
            break;
          case FlipMode.FlipXY:
            result = PixelTransforms.Rotate8BitBy180(input);
            break;
          default:
            throw new ArgumentException(ResourceStrings2.GetString(-922952625) + mode.ToString());
        }
        break;
      default:
        throw new NotImplementedException(ResourceStrings2.GetString(-922952667) + source.GetBitDepth().ToString());
    }
    return new PixelBuffer3(result.GetWidth(), result.GetHeight(), source.GetBitDepth(), result.GetStride(), result.GetData(), PixelTransforms.ClonePalette(source.GetPalette()), source.GetTransparentColor());
  }

  /// <summary>
  /// Clockwise turn of a 1-bit image: source pixel (x, y) lands at target (H-1-y, x). Source rows
  /// are read bottom-up, so the loop counter row equals the target column. Each pixel is OR-ed into
  /// its bit, which relies on the new target array starting at zero and on every bit being written
  /// at most once.
  /// </summary>
  private static PixelTransforms.PixelBuffer<byte> Rotate1BitBy90(PixelTransforms.PixelBuffer<byte> source)
  {
    int newWidth = source.GetHeight();
    int newHeight = source.GetWidth();
    // The new row length is the old height in bits, so the stride is recomputed for 1 bit per
    // pixel.
    int newStride = MathUtil.CalculateStride(1, newWidth);
    byte[] target = new byte[newStride * newHeight];
    byte[] sourceData = source.GetData();
    int fullBytes = source.GetWidth() / 8;
    int remainingBits = source.GetWidth() % 8;
    // rowOffset starts at the last source row and moves up one stride per iteration, which pairs
    // source row H-1-row with target column row.
    int rowOffset = source.GetStride() * (source.GetHeight() - 1);
    for (int row = 0; row < source.GetHeight(); ++row)
    {
      // Target column row lives in byte row/8, at bit 7-(row%8), most significant bit first. For
      // example, row 11 goes to byte 1, bit 4 (value 16).
      int bitShift = row % 8;
      int targetIndex = row / 8;
      // Unrolled over the 8 pixels of each full source byte, leftmost pixel in bit 7. Each pixel
      // goes to the next target row, so targetIndex advances by one new stride after every bit.
      for (int column = 0; column < fullBytes; ++column)
      {
        byte value = sourceData[rowOffset + column];
        // This parses as ((value & 128) >> 7) << (7 - bitShift). It isolates the pixel as 0 or 1,
        // then moves it to the column's bit, because subtraction binds tighter than shift.
        target[targetIndex] |= (byte) ((value & 128) >> 7 << 7 - bitShift);
        targetIndex += newStride;
        target[targetIndex] |= (byte) ((value & 64) >> 6 << 7 - bitShift);
        targetIndex += newStride;
        target[targetIndex] |= (byte) ((value & 32) >> 5 << 7 - bitShift);
        targetIndex += newStride;
        target[targetIndex] |= (byte) ((value & 16) >> 4 << 7 - bitShift);
        targetIndex += newStride;
        target[targetIndex] |= (byte) ((value & 8) >> 3 << 7 - bitShift);
        targetIndex += newStride;
        target[targetIndex] |= (byte) ((value & 4) >> 2 << 7 - bitShift);
        targetIndex += newStride;
        target[targetIndex] |= (byte) ((value & 2) >> 1 << 7 - bitShift);
        targetIndex += newStride;
        target[targetIndex] |= (byte) ((value & 1) << 7 - bitShift);
        targetIndex += newStride;
      }
      // Leftover pixels of a width not divisible by 8 sit in the high bits of the next byte. Width
      // 10 gives fullBytes 1 and remainingBits 2, so two more target rows are filled from bits 7
      // and 6 of byte 1.
      if (remainingBits != 0)
      {
        byte value = sourceData[rowOffset + fullBytes];
        for (int bit = 0; bit < remainingBits; ++bit)
        {
          target[targetIndex] |= (byte) ((value & 128) >> 7 << 7 - bitShift);
          // Shifting left brings the next pixel into bit 7, so the same 128 mask works on each
          // pass.
          value <<= 1;
          targetIndex += newStride;
        }
      }
      rowOffset -= source.GetStride();
    }
    PixelTransforms.PixelBuffer<byte> result = new PixelTransforms.PixelBuffer<byte>();
    result.SetWidth(newWidth);
    result.SetHeight(newHeight);
    result.SetStride(newStride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// Clockwise turn of a 4-bit image with the same bottom-up read order as the 1-bit version. Each
  /// source byte holds two pixels, the left one in the high nibble, and they land in two
  /// consecutive target rows.
  /// </summary>
  private static PixelTransforms.PixelBuffer<byte> Rotate4BitBy90(PixelTransforms.PixelBuffer<byte> source)
  {
    int newWidth = source.GetHeight();
    int newHeight = source.GetWidth();
    int newStride = MathUtil.CalculateStride(4, newWidth);
    byte[] target = new byte[newStride * newHeight];
    byte[] sourceData = source.GetData();
    int fullBytes = source.GetWidth() / 2;
    // With an odd width the last byte of each row carries one pixel in its high nibble; its low
    // nibble is never read.
    bool hasOddPixel = source.GetWidth() % 2 == 1;
    int rowOffset = source.GetStride() * (source.GetHeight() - 1);
    // Each full source byte fills two target rows, so the cursor advances two strides per byte.
    int doubleStride = 2 * newStride;
    for (int row = 0; row < source.GetHeight(); ++row)
    {
      // Target column row is byte row/2, in the high nibble for even row and the low nibble for
      // odd row.
      int targetIndex = row / 2;
      bool isHighNibble = (row & 1) == 0;
      for (int column = 0; column < fullBytes; ++column)
      {
        byte value = sourceData[rowOffset + column];
        if (isHighNibble)
        {
          target[targetIndex] |= PixelTransforms.HighNibble(value);
          target[targetIndex + newStride] |= (byte) (PixelTransforms.LowNibble(value) << 4);
        }
        else
        {
          // For odd columns both pixels are moved into the low half. Value 0x5C gives 0x05 in row
          // 2c and 0x0C in row 2c+1, where an even column would get 0x50 and 0xC0.
          target[targetIndex] |= (byte) (PixelTransforms.HighNibble(value) >> 4);
          target[targetIndex + newStride] |= PixelTransforms.LowNibble(value);
        }
        targetIndex += doubleStride;
      }
      if (hasOddPixel)
      {
        // The lone last pixel goes into the final target row, at the position targetIndex reached
        // after the full bytes.
        byte value = sourceData[rowOffset + fullBytes];
        if (isHighNibble)
          target[targetIndex] |= PixelTransforms.HighNibble(value);
        else
          target[targetIndex] |= (byte) (PixelTransforms.HighNibble(value) >> 4);
      }
      rowOffset -= source.GetStride();
    }
    PixelTransforms.PixelBuffer<byte> result = new PixelTransforms.PixelBuffer<byte>();
    result.SetWidth(newWidth);
    result.SetHeight(newHeight);
    result.SetStride(newStride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// Clockwise turn for one byte per pixel. Source row r becomes target column newWidth-1-r, filled
  /// top to bottom one target stride per pixel; a 3x2 source puts row 0 into column 1 and row 1
  /// into column 0.
  /// </summary>
  private static PixelTransforms.PixelBuffer<byte> Rotate8BitBy90(PixelTransforms.PixelBuffer<byte> source)
  {
    int newWidth = source.GetHeight();
    int newHeight = source.GetWidth();
    int newStride = MathUtil.CalculateStride(8, newWidth);
    byte[] target = new byte[newStride * newHeight];
    for (int row = 0; row < source.GetHeight(); ++row)
    {
      // Each source row is addressed as row times stride, so any padding after the width is never
      // read.
      int sourceIndex = row * source.GetStride();
      int targetIndex = newWidth - row - 1;
      int sourceStep = 1;
      int targetStep = newStride;
      for (int column = 0; column < source.GetWidth(); ++column)
      {
        target[targetIndex] = source.GetData()[sourceIndex];
        sourceIndex += sourceStep;
        targetIndex += targetStep;
      }
    }
    PixelTransforms.PixelBuffer<byte> result = new PixelTransforms.PixelBuffer<byte>();
    result.SetWidth(newWidth);
    result.SetHeight(newHeight);
    result.SetStride(newStride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// Int version of Rotate8BitBy90 with the same index walk; only the element type and the stride
  /// unit differ.
  /// </summary>
  private static PixelTransforms.PixelBuffer<int> RotateInt32By90(PixelTransforms.PixelBuffer<int> source)
  {
    int newWidth = source.GetHeight();
    int newHeight = source.GetWidth();
    // CalculateStride is asked for 32 bits per pixel, and its result is divided by 4 so newStride
    // can serve as a count of int elements per row.
    int newStride = MathUtil.CalculateStride(32, newWidth) / 4;
    int[] target = new int[newStride * newHeight];
    for (int row = 0; row < source.GetHeight(); ++row)
    {
      int sourceIndex = row * source.GetStride();
      int targetIndex = newWidth - row - 1;
      int sourceStep = 1;
      int targetStep = newStride;
      for (int column = 0; column < source.GetWidth(); ++column)
      {
        target[targetIndex] = source.GetData()[sourceIndex];
        sourceIndex += sourceStep;
        targetIndex += targetStep;
      }
    }
    PixelTransforms.PixelBuffer<int> result = new PixelTransforms.PixelBuffer<int>();
    result.SetWidth(newWidth);
    result.SetHeight(newHeight);
    result.SetStride(newStride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// Counter-clockwise turn of a 1-bit image: source pixel (x, y) goes to (y, W-1-x). Rows are read
  /// top-down and the counter picks the target bit column as in Rotate1BitBy90. Each row's pixels
  /// are written from the last target row upward.
  /// </summary>
  private static PixelTransforms.PixelBuffer<byte> Rotate1BitBy270(PixelTransforms.PixelBuffer<byte> source)
  {
    int newWidth = source.GetHeight();
    int newHeight = source.GetWidth();
    int newStride = MathUtil.CalculateStride(1, newWidth);
    byte[] target = new byte[newStride * newHeight];
    int fullBytes = source.GetWidth() / 8;
    int remainingBits = source.GetWidth() % 8;
    int rowOffset = 0;
    for (int row = 0; row < source.GetHeight(); ++row)
    {
      int bitShift = row % 8;
      // Starts in the last target row at byte row/8. Each pixel moves one stride up, so pixel x
      // lands in row newHeight-1-x.
      int targetIndex = row / 8 + (newHeight - 1) * newStride;
      for (int column = 0; column < fullBytes; ++column)
      {
        byte value = source.GetData()[rowOffset + column];
        target[targetIndex] |= (byte) ((value & 128) >> 7 << 7 - bitShift);
        targetIndex -= newStride;
        target[targetIndex] |= (byte) ((value & 64) >> 6 << 7 - bitShift);
        targetIndex -= newStride;
        target[targetIndex] |= (byte) ((value & 32) >> 5 << 7 - bitShift);
        targetIndex -= newStride;
        target[targetIndex] |= (byte) ((value & 16) >> 4 << 7 - bitShift);
        targetIndex -= newStride;
        target[targetIndex] |= (byte) ((value & 8) >> 3 << 7 - bitShift);
        targetIndex -= newStride;
        target[targetIndex] |= (byte) ((value & 4) >> 2 << 7 - bitShift);
        targetIndex -= newStride;
        target[targetIndex] |= (byte) ((value & 2) >> 1 << 7 - bitShift);
        targetIndex -= newStride;
        target[targetIndex] |= (byte) ((value & 1) << 7 - bitShift);
        targetIndex -= newStride;
      }
      if (remainingBits != 0)
      {
        byte value = source.GetData()[rowOffset + fullBytes];
        for (int bit = 0; bit < remainingBits; ++bit)
        {
          target[targetIndex] |= (byte) ((value & 128) >> 7 << 7 - bitShift);
          value <<= 1;
          targetIndex -= newStride;
        }
      }
      rowOffset += source.GetStride();
    }
    PixelTransforms.PixelBuffer<byte> result = new PixelTransforms.PixelBuffer<byte>();
    result.SetWidth(newWidth);
    result.SetHeight(newHeight);
    result.SetStride(newStride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// Counter-clockwise 4-bit turn, reading rows top-down. Pixel x must land in target row W-1-x, so
  /// each row's pixels are visited right to left.
  /// </summary>
  private static PixelTransforms.PixelBuffer<byte> Rotate4BitBy270(PixelTransforms.PixelBuffer<byte> source)
  {
    int newWidth = source.GetHeight();
    int newHeight = source.GetWidth();
    int newStride = MathUtil.CalculateStride(4, newWidth);
    byte[] target = new byte[newStride * newHeight];
    int fullBytes = source.GetWidth() / 2;
    bool hasOddPixel = source.GetWidth() % 2 == 1;
    int rowOffset = 0;
    int doubleStride = 2 * newStride;
    for (int row = 0; row < source.GetHeight(); ++row)
    {
      int targetIndex = row / 2;
      bool isHighNibble = (row & 1) == 0;
      // With an odd width, the last pixel (high nibble of byte fullBytes) becomes target row 0 and
      // is placed first. Width 3 puts pixel 2 in row 0, then pixels 1 and 0 in rows 1 and 2.
      if (hasOddPixel)
      {
        byte value = source.GetData()[rowOffset + fullBytes];
        if (isHighNibble)
          target[targetIndex] |= PixelTransforms.HighNibble(value);
        else
          target[targetIndex] |= (byte) (PixelTransforms.HighNibble(value) >> 4);
        targetIndex += newStride;
      }
      // Byte columns run backwards. In each byte the low-nibble pixel, the right one, is written
      // first, and the high-nibble pixel goes one row lower.
      for (int column = fullBytes - 1; column >= 0; --column)
      {
        byte value = source.GetData()[rowOffset + column];
        if (isHighNibble)
        {
          target[targetIndex] |= (byte) (PixelTransforms.LowNibble(value) << 4);
          target[targetIndex + newStride] |= PixelTransforms.HighNibble(value);
        }
        else
        {
          target[targetIndex] |= PixelTransforms.LowNibble(value);
          target[targetIndex + newStride] |= (byte) (PixelTransforms.HighNibble(value) >> 4);
        }
        targetIndex += doubleStride;
      }
      rowOffset += source.GetStride();
    }
    PixelTransforms.PixelBuffer<byte> result = new PixelTransforms.PixelBuffer<byte>();
    result.SetWidth(newWidth);
    result.SetHeight(newHeight);
    result.SetStride(newStride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// Counter-clockwise turn for one byte per pixel: source row r becomes target column r, filled
  /// from the last target row upward.
  /// </summary>
  private static PixelTransforms.PixelBuffer<byte> Rotate8BitBy270(PixelTransforms.PixelBuffer<byte> source)
  {
    int newWidth = source.GetHeight();
    int newHeight = source.GetWidth();
    int newStride = MathUtil.CalculateStride(8, newWidth);
    byte[] target = new byte[newStride * newHeight];
    int sourceIndex = 0;
    int sourceStep = 1;
    // A negative step moves the target cursor up one row per source pixel.
    int targetStep = -newStride;
    for (int row = 0; row < source.GetHeight(); ++row)
    {
      // target.Length - newStride is the start of the last target row; adding row selects that
      // row's column.
      int targetIndex = target.Length - newStride + row;
      for (int column = 0; column < source.GetWidth(); ++column)
      {
        target[targetIndex] = source.GetData()[sourceIndex];
        sourceIndex += sourceStep;
        targetIndex += targetStep;
      }
      // sourceIndex runs continuously instead of being recomputed from row times stride, so the
      // row's padding must be skipped here. Stride 8 with width 5 skips 3 bytes.
      sourceIndex += source.GetStride() - source.GetWidth();
    }
    PixelTransforms.PixelBuffer<byte> result = new PixelTransforms.PixelBuffer<byte>();
    result.SetWidth(newWidth);
    result.SetHeight(newHeight);
    result.SetStride(newStride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// Int version of Rotate8BitBy270 with the same walk, including the padding skip at each row end.
  /// </summary>
  private static PixelTransforms.PixelBuffer<int> RotateInt32By270(PixelTransforms.PixelBuffer<int> source)
  {
    int newWidth = source.GetHeight();
    int newHeight = source.GetWidth();
    // Same conversion as in RotateInt32By90: the result of CalculateStride for 32 bits is divided
    // by 4 to count ints per row.
    int newStride = MathUtil.CalculateStride(32, newWidth) / 4;
    int[] target = new int[newStride * newHeight];
    int sourceIndex = 0;
    for (int row = 0; row < source.GetHeight(); ++row)
    {
      int targetIndex = target.Length - newStride + row;
      int sourceStep = 1;
      int targetStep = -newStride;
      for (int column = 0; column < source.GetWidth(); ++column)
      {
        target[targetIndex] = source.GetData()[sourceIndex];
        sourceIndex += sourceStep;
        targetIndex += targetStep;
      }
      sourceIndex += source.GetStride() - source.GetWidth();
    }
    PixelTransforms.PixelBuffer<int> result = new PixelTransforms.PixelBuffer<int>();
    result.SetWidth(newWidth);
    result.SetHeight(newHeight);
    result.SetStride(newStride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// Mirrors each row of a 1-bit image left to right, keeping size and stride. Each row is handled
  /// on its own at the same offset in source and target.
  /// </summary>
  private static PixelTransforms.PixelBuffer<byte> Flip1BitHorizontally(PixelTransforms.PixelBuffer<byte> source)
  {
    int width = source.GetWidth();
    int height = source.GetHeight();
    int stride = source.GetStride();
    byte[] sourceData = source.GetData();
    byte[] target = new byte[stride * height];
    // When the width is a multiple of 8, every byte is full and the row can be reversed byte by
    // byte with bit reversal. Otherwise the bits must be realigned across byte boundaries.
    bool isAligned = (width & 7) == 0;
    // At 1 bit per pixel the row length in bits equals the width.
    int bitLength = width;
    int sourceOffset = 0;
    int targetOffset = 0;
    if (isAligned)
    {
      for (int row = 0; row < height; ++row)
      {
        PixelTransforms.ReverseBitRow(sourceData, sourceOffset, target, targetOffset, bitLength);
        sourceOffset += stride;
        targetOffset += stride;
      }
    }
    else
    {
      for (int row = 0; row < height; ++row)
      {
        PixelTransforms.ReverseBitRowUnaligned(sourceData, sourceOffset, target, targetOffset, bitLength);
        sourceOffset += stride;
        targetOffset += stride;
      }
    }
    PixelTransforms.PixelBuffer<byte> result = new PixelTransforms.PixelBuffer<byte>();
    result.SetWidth(width);
    result.SetHeight(height);
    result.SetStride(stride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// 4-bit counterpart of Flip1BitHorizontally. An even width fills whole bytes; an odd width needs
  /// nibble realignment.
  /// </summary>
  private static PixelTransforms.PixelBuffer<byte> Flip4BitHorizontally(PixelTransforms.PixelBuffer<byte> source)
  {
    int width = source.GetWidth();
    int height = source.GetHeight();
    int stride = source.GetStride();
    byte[] sourceData = source.GetData();
    byte[] target = new byte[stride * height];
    bool isAligned = (width & 1) == 0;
    // Row length is passed in bits, 4 per pixel, which is the unit the row reversers divide by 8.
    int bitLength = width * 4;
    int sourceOffset = 0;
    int targetOffset = 0;
    if (isAligned)
    {
      for (int row = 0; row < height; ++row)
      {
        PixelTransforms.ReverseNibbleRow(sourceData, sourceOffset, target, targetOffset, bitLength);
        sourceOffset += stride;
        targetOffset += stride;
      }
    }
    else
    {
      for (int row = 0; row < height; ++row)
      {
        PixelTransforms.ReverseNibbleRowUnaligned(sourceData, sourceOffset, target, targetOffset, bitLength);
        sourceOffset += stride;
        targetOffset += stride;
      }
    }
    PixelTransforms.PixelBuffer<byte> result = new PixelTransforms.PixelBuffer<byte>();
    result.SetWidth(width);
    result.SetHeight(height);
    result.SetStride(stride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// Byte pixels need no realignment, so every row goes through ReverseByteRow.
  /// </summary>
  private static PixelTransforms.PixelBuffer<byte> Flip8BitHorizontally(PixelTransforms.PixelBuffer<byte> source)
  {
    int width = source.GetWidth();
    int height = source.GetHeight();
    int stride = source.GetStride();
    byte[] sourceData = source.GetData();
    byte[] target = new byte[stride * height];
    // Row length is passed in bits; ReverseByteRow divides by 8, which gives back the pixel count.
    int bitLength = width * 8;
    int sourceOffset = 0;
    int targetOffset = 0;
    for (int row = 0; row < height; ++row)
    {
      PixelTransforms.ReverseByteRow(sourceData, sourceOffset, target, targetOffset, bitLength);
      sourceOffset += stride;
      targetOffset += stride;
    }
    PixelTransforms.PixelBuffer<byte> result = new PixelTransforms.PixelBuffer<byte>();
    result.SetWidth(width);
    result.SetHeight(height);
    result.SetStride(stride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// Mirrors rows of the int buffer in place of index, keeping size and stride.
  /// </summary>
  private static PixelTransforms.PixelBuffer<int> FlipInt32Horizontally(PixelTransforms.PixelBuffer<int> source)
  {
    int width = source.GetWidth();
    int height = source.GetHeight();
    int stride = source.GetStride();
    int sourceOffset = 0;
    int targetOffset = 0;
    int[] sourceData = source.GetData();
    int[] target = new int[stride * height];
    for (int row = 0; row < height; ++row)
    {
      for (int column = 0; column < width; ++column)
      {
        // Column c of the output reads column width-1-c of the same row. Positions between width
        // and stride stay zero in the new array.
        int value = sourceData[sourceOffset + width - column - 1];
        target[targetOffset + column] = value;
      }
      sourceOffset += stride;
      targetOffset += stride;
    }
    PixelTransforms.PixelBuffer<int> result = new PixelTransforms.PixelBuffer<int>();
    result.SetWidth(width);
    result.SetHeight(height);
    result.SetStride(stride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// Copies whole rows, padding included, in reverse order. Packing inside a row is untouched, so
  /// this works for any bit depth.
  /// </summary>
  private static PixelTransforms.PixelBuffer<byte> FlipBytesVertically(PixelTransforms.PixelBuffer<byte> source)
  {
    int width = source.GetWidth();
    int height = source.GetHeight();
    int stride = source.GetStride();
    byte[] sourceData = source.GetData();
    byte[] target = new byte[stride * height];
    int sourceOffset = 0;
    // Writing starts at the last row and moves up, so source row r becomes target row height-1-r.
    int targetOffset = target.Length - stride;
    for (int row = 0; row < height; ++row)
    {
      Buffer.BlockCopy(sourceData, sourceOffset, target, targetOffset, stride);
      sourceOffset += stride;
      targetOffset -= stride;
    }
    PixelTransforms.PixelBuffer<byte> result = new PixelTransforms.PixelBuffer<byte>();
    result.SetWidth(width);
    result.SetHeight(height);
    result.SetStride(stride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// Int version of FlipBytesVertically.
  /// </summary>
  private static PixelTransforms.PixelBuffer<int> FlipInt32Vertically(PixelTransforms.PixelBuffer<int> source)
  {
    int width = source.GetWidth();
    int height = source.GetHeight();
    int stride = source.GetStride();
    int[] sourceData = source.GetData();
    int[] target = new int[stride * height];
    int sourceOffset = 0;
    int targetOffset = target.Length - stride;
    for (int row = 0; row < height; ++row)
    {
      // Array.Copy counts elements, which matches a stride measured in ints.
      Array.Copy(sourceData, sourceOffset, target, targetOffset, stride);
      sourceOffset += stride;
      targetOffset -= stride;
    }
    PixelTransforms.PixelBuffer<int> result = new PixelTransforms.PixelBuffer<int>();
    result.SetWidth(width);
    result.SetHeight(height);
    result.SetStride(stride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// A 180 degree turn is each row mirrored and written in reverse row order. It uses the same row
  /// reversal and alignment choice as Flip1BitHorizontally, but targetOffset walks up from the last
  /// row.
  /// </summary>
  private static PixelTransforms.PixelBuffer<byte> Rotate1BitBy180(PixelTransforms.PixelBuffer<byte> source)
  {
    int width = source.GetWidth();
    int height = source.GetHeight();
    int stride = source.GetStride();
    byte[] sourceData = source.GetData();
    byte[] target = new byte[stride * height];
    bool isAligned = (width & 7) == 0;
    int bitLength = width;
    int sourceOffset = 0;
    int targetOffset = target.Length - stride;
    if (isAligned)
    {
      for (int row = 0; row < height; ++row)
      {
        PixelTransforms.ReverseBitRow(sourceData, sourceOffset, target, targetOffset, bitLength);
        sourceOffset += stride;
        targetOffset -= stride;
      }
    }
    else
    {
      for (int row = 0; row < height; ++row)
      {
        PixelTransforms.ReverseBitRowUnaligned(sourceData, sourceOffset, target, targetOffset, bitLength);
        sourceOffset += stride;
        targetOffset -= stride;
      }
    }
    PixelTransforms.PixelBuffer<byte> result = new PixelTransforms.PixelBuffer<byte>();
    result.SetWidth(width);
    result.SetHeight(height);
    result.SetStride(stride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// 4-bit 180 degree turn: rows are mirrored as in Flip4BitHorizontally and written from the last
  /// row upward.
  /// </summary>
  private static PixelTransforms.PixelBuffer<byte> Rotate4BitBy180(PixelTransforms.PixelBuffer<byte> source)
  {
    int width = source.GetWidth();
    int height = source.GetHeight();
    int stride = source.GetStride();
    byte[] sourceData = source.GetData();
    byte[] target = new byte[stride * height];
    bool isAligned = (width & 1) == 0;
    int bitLength = width * 4;
    int sourceOffset = 0;
    int targetOffset = target.Length - stride;
    if (isAligned)
    {
      for (int row = 0; row < height; ++row)
      {
        PixelTransforms.ReverseNibbleRow(sourceData, sourceOffset, target, targetOffset, bitLength);
        sourceOffset += stride;
        targetOffset -= stride;
      }
    }
    else
    {
      for (int row = 0; row < height; ++row)
      {
        PixelTransforms.ReverseNibbleRowUnaligned(sourceData, sourceOffset, target, targetOffset, bitLength);
        sourceOffset += stride;
        targetOffset -= stride;
      }
    }
    PixelTransforms.PixelBuffer<byte> result = new PixelTransforms.PixelBuffer<byte>();
    result.SetWidth(width);
    result.SetHeight(height);
    result.SetStride(stride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// 8-bit 180 degree turn: rows are reversed byte by byte and written from the last row upward.
  /// </summary>
  private static PixelTransforms.PixelBuffer<byte> Rotate8BitBy180(PixelTransforms.PixelBuffer<byte> source)
  {
    int width = source.GetWidth();
    int height = source.GetHeight();
    int stride = source.GetStride();
    byte[] sourceData = source.GetData();
    byte[] target = new byte[stride * height];
    int bitLength = width * 8;
    int sourceOffset = 0;
    int targetOffset = target.Length - stride;
    for (int row = 0; row < height; ++row)
    {
      PixelTransforms.ReverseByteRow(sourceData, sourceOffset, target, targetOffset, bitLength);
      sourceOffset += stride;
      targetOffset -= stride;
    }
    PixelTransforms.PixelBuffer<byte> result = new PixelTransforms.PixelBuffer<byte>();
    result.SetWidth(width);
    result.SetHeight(height);
    result.SetStride(stride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// Int 180 degree turn: each row is mirrored element by element into the row mirrored vertically,
  /// combining FlipInt32Horizontally with a bottom-up target.
  /// </summary>
  private static PixelTransforms.PixelBuffer<int> RotateInt32By180(PixelTransforms.PixelBuffer<int> source)
  {
    int width = source.GetWidth();
    int height = source.GetHeight();
    int stride = source.GetStride();
    int[] sourceData = source.GetData();
    int[] target = new int[stride * height];
    int sourceOffset = 0;
    int targetOffset = target.Length - stride;
    for (int row = 0; row < height; ++row)
    {
      for (int column = 0; column < width; ++column)
      {
        int value = sourceData[sourceOffset + width - column - 1];
        target[targetOffset + column] = value;
      }
      sourceOffset += stride;
      targetOffset -= stride;
    }
    PixelTransforms.PixelBuffer<int> result = new PixelTransforms.PixelBuffer<int>();
    result.SetWidth(width);
    result.SetHeight(height);
    result.SetStride(stride);
    result.SetData(target);
    return result;
  }

  /// <summary>
  /// Returns null when there is no palette or its color array is null. Otherwise it returns a new
  /// holder with a cloned color array and the same header value passed to SetHeader.
  /// </summary>
  private static ByteDataHolder ClonePalette(ByteDataHolder palette)
  {
    if (palette == null || palette.GetDataBytes() == null)
      return null;
    ByteDataHolder copy = new ByteDataHolder();
    copy.SetDataBytes((Color3[]) palette.GetDataBytes().Clone());
    copy.SetHeader(palette.GetHeader());
    return copy;
  }

  /// <summary>
  /// Copies length/8 bytes in reverse order. length is in bits, so for 8-bit pixels this reverses
  /// the pixel order. dst bytes past that count are not written.
  /// </summary>
  private static void ReverseByteRow(byte[] src, int srcOffset, byte[] dst, int dstOffset, int length)
  {
    int byteCount = length / 8;
    for (int index = 0; index < byteCount; ++index)
    {
      byte value = src[srcOffset + byteCount - index - 1];
      dst[dstOffset + index] = value;
    }
  }

  /// <summary>
  /// Reverses the byte order and swaps each byte's nibbles, so two-pixel bytes come out in reverse
  /// pixel order. Row [0x12, 0x34] becomes [0x43, 0x21].
  /// </summary>
  private static void ReverseNibbleRow(byte[] src, int srcOffset, byte[] dst, int dstOffset, int length)
  {
    int byteCount = length / 8;
    for (int index = 0; index < byteCount; ++index)
    {
      byte value = src[srcOffset + byteCount - index - 1];
      byte swapped = PixelTransforms.SwapNibbles(value);
      dst[dstOffset + index] = swapped;
    }
  }

  /// <summary>
  /// For an odd pixel count, the lone pixel in the high nibble of byte byteCount must come first,
  /// which shifts every other pixel by one nibble. carry holds one pixel between output bytes.
  /// </summary>
  private static void ReverseNibbleRowUnaligned(byte[] src, int srcOffset, byte[] dst, int dstOffset, int length)
  {
    int byteCount = length / 8;
    // A length that is a whole number of bytes needs no realignment and falls back to the plain
    // nibble reversal.
    if (length - byteCount * 8 == 0)
    {
      PixelTransforms.ReverseNibbleRow(src, srcOffset, dst, dstOffset, length);
    }
    else
    {
      // The trailing pixel, moved to the low nibble, is the first pixel of the mirrored row.
      byte carry = (byte) (src[srcOffset + byteCount] >> 4);
      for (int index = 0; index < byteCount; ++index)
      {
        byte value = src[srcOffset + byteCount - index - 1];
        // Combines the right pixel of value with the carried pixel and swaps them. With width 3
        // and bytes [p0 p1][p2 -], this yields [p2 p1].
        byte swapped = PixelTransforms.SwapNibbles((byte) (value << 4 | carry));
        dst[dstOffset + index] = swapped;
        // The left pixel of this byte carries into the next output byte.
        carry = (byte) (value >> 4);
      }
      // The last carry holds p0, and swapping puts it in the high nibble with a zero low nibble:
      // [p0 0] for width 3.
      dst[dstOffset + byteCount] = PixelTransforms.SwapNibbles(carry);
    }
  }

  /// <summary>
  /// Byte-order reversal plus bit reversal inside each byte, valid only when the row fills whole
  /// bytes.
  /// </summary>
  private static void ReverseBitRow(byte[] src, int srcOffset, byte[] dst, int dstOffset, int length)
  {
    int byteCount = length / 8;
    for (int index = 0; index < byteCount; ++index)
    {
      byte value = src[srcOffset + byteCount - index - 1];
      byte reversed = PixelTransforms.ReverseBits(value);
      dst[dstOffset + index] = reversed;
    }
  }

  /// <summary>
  /// Mirrors a 1-bit row whose width leaves a partial last byte. Every output byte is built from
  /// two neighboring source bytes, joined through carry.
  /// </summary>
  private static void ReverseBitRowUnaligned(byte[] src, int srcOffset, byte[] dst, int dstOffset, int length)
  {
    int byteCount = length / 8;
    int remainingBits = length - byteCount * 8;
    if (remainingBits == 0)
    {
      PixelTransforms.ReverseBitRow(src, srcOffset, dst, dstOffset, length);
    }
    else
    {
      // carry takes the remainingBits pixels from the high end of the partial byte down to its low
      // bits.
      byte carry = (byte) (src[srcOffset + byteCount] >> 8 - remainingBits);
      for (int index = 0; index < byteCount; ++index)
      {
        byte value = src[srcOffset + byteCount - index - 1];
        // Shifting value left by remainingBits and OR-ing carry forms a byte whose bit reversal is
        // the next output byte. The byte cast drops bits shifted out. For width 10, value p0..p7
        // and carry p8 p9 give p9 p8 p7 ... p2.
        byte reversed = PixelTransforms.ReverseBits((byte) (value << remainingBits | carry));
        dst[dstOffset + index] = reversed;
        // The top remainingBits of this byte become the carry for the next output byte.
        carry = (byte) (value >> 8 - remainingBits);
      }
      // The final carry holds the first pixels of the row in its low bits. Reversal moves them to
      // the high bits, giving p1 p0 followed by zeros for width 10.
      dst[dstOffset + byteCount] = PixelTransforms.ReverseBits(carry);
    }
  }

  /// <summary>
  /// Keeps the low four bits in place, without shifting.
  /// </summary>
  private static byte LowNibble(byte value) => (byte) (value & 15);

  /// <summary>
  /// Keeps the high four bits in place, without shifting, so callers shift when they need the low
  /// half.
  /// </summary>
  private static byte HighNibble(byte value) => (byte) (value & 240);

  /// <summary>
  /// Reverses the bit order in three swaps: nibbles, then bit pairs, then single bits. For example,
  /// 0b10110000 becomes 0b00001101.
  /// </summary>
  private static byte ReverseBits(byte value)
  {
    value = (byte) ((value & 240) >> 4 | (value & 15) << 4);
    value = (byte) ((value & 204) >> 2 | (value & 51) << 2);
    value = (byte) ((value & 170) >> 1 | (value & 85) << 1);
    return value;
  }

  /// <summary>
  /// value &lt;&lt; 4 is computed as an int, and the byte cast drops the old high nibble, so 0xAB
  /// becomes 0xBA.
  /// </summary>
  private static byte SwapNibbles(byte value) => (byte) (value << 4 | (value & 240) >> 4);

  /// <summary>
  /// Mutable holder that carries size and pixels between the public methods and the transforms.
  /// stride counts elements of T (bytes or ints), and SetData stores the array reference as given.
  /// </summary>
  private sealed class PixelBuffer<T>
  {
    private int width;
    private int height;
    private int stride;
    private T[] data;

    public int GetWidth() => this.width;

    public void SetWidth(int value) => this.width = value;

    public int GetHeight() => this.height;

    public void SetHeight(int value) => this.height = value;

    public int GetStride() => this.stride;

    public void SetStride(int value) => this.stride = value;

    public T[] GetData() => this.data;

    public void SetData(T[] value) => this.data = value;
  }
}
