/*
 * Decodes interlaced PNG pixel data into a caller's buffer, keeping only the rows and columns
 * inside bounds. The seven passes are read in order from one stream built from the data parts.
 * Each pass is treated as a small non-interlaced image whose rows are scattered into the
 * destination at that pass's row and column steps. When the requested format differs from the
 * file's, each pass row is converted first. When the buffer exposes no backing array, each
 * destination row is read, patched and written back through the container's delegates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;

internal sealed class InterlacedPixelDecoder
{
  public static void DecodeInterlacedPixels(
    List<ChunkedStream> parts,
    PngImageState header,
    BufferedList<byte> inputStreamContainer,
    SelneNo.Rectangle bounds,
    RawDataSettings rawDataSettings,
    LoadOptions loadOptions)
  {
    if (header.Interlace != (ushort) 1)
      throw new InvalidOperationException();
    long count = inputStreamContainer.Count;
    PixelDataFormat pixelDataFormat = rawDataSettings?.PixelDataFormat;
    int bitsPerPixel = pixelDataFormat?.BitsPerPixel ?? (int) header.BitsPerPixel;
    // Byte length of one destination row of bounds.Width pixels; it serves as the row stride in
    // the buffer and as the scratch size when no backing array exists.
    int indexInInputBuffer = BitUtils.GetRowBytesSize(bitsPerPixel * bounds.Width);
    // An empty buffer, or one smaller than bounds.Height rows of that stride, is rejected before
    // any decoding.
    if (count == 0L || count < (long) indexInInputBuffer * (long) bounds.Height)
      throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312970138), $"{StringDecoder.DecodeString(312969602)}{bounds}{StringDecoder.DecodeString(312690100)}");
    byte[] inputArray = inputStreamContainer.GetBackingArray() ?? new byte[indexInInputBuffer];
    BitUtils binaryStream = new BitUtils(inputArray);
    PixelRowConverter3 multipartStreamReader = null;
    byte[] restoreRowBuffer = null;
    PixelDataFormat inputPixelDataFormat = header.GetPixelDataFormat();
    // A row converter is built only when raw settings ask for a pixel format or bit depth other
    // than the file's; restoreRowBuffer then receives each converted row.
    if (rawDataSettings != null && (inputPixelDataFormat.PixelFormat != pixelDataFormat.PixelFormat || inputPixelDataFormat.BitsPerPixel != pixelDataFormat.BitsPerPixel))
    {
      multipartStreamReader = PixelConverterFactory.CreateRowConverter((int) header.Width, 1, new RawDataSettings()
      {
        PixelDataFormat = header.GetPixelDataFormat(),
        ColorPalette = header.Palette
      }, bounds, rawDataSettings, loadOptions);
      restoreRowBuffer = new byte[BitUtils.GetRowBytesSize((int) header.Width * bitsPerPixel)];
    }
    Stream stream = StreamFactory.Create(parts);
    try
    {
      // All passes share one stream, so they run strictly from 0 to 6; a pass with zero width or
      // height contributes no data and is skipped.
      for (int pass = 0; pass <= 6; ++pass)
      {
        int passHeight = SubbandMath.ComputeRoundedOffset((int) header.Height, pass);
        int passWidth = SubbandMath.ComputeQuantOffset((int) header.Width, pass);
        if (passHeight * passWidth != 0)
        {
          int startRow = SubbandMath.StartRows[pass];
          int rowStep = SubbandMath.IncRows[pass];
          int colStep = SubbandMath.IncCols[pass];
          int startCol = SubbandMath.StartCols[pass];
          // The clone describes the pass as a non-interlaced image of the reduced size, so
          // ScanlineReader yields exactly that pass's rows.
          PngImageState passHeader = (PngImageState) header.Clone();
          passHeader.Height = (uint) passHeight;
          passHeader.Width = (uint) passWidth;
          passHeader.Interlace = (ushort) 0;
          ScanlineReader scanlineReader = new ScanlineReader(passHeader, stream, false);
          if (multipartStreamReader != null)
          {
            multipartStreamReader.TargetWidth = passWidth;
            multipartStreamReader.SourceRect = passHeader.Bounds;
            multipartStreamReader.RowBytes = BitUtils.GetRowBytesSize(passHeader.Bounds.Width * bitsPerPixel);
          }
          bool isDirect = inputStreamContainer.GetBackingArray() == inputArray;
          int nextRow = startRow;
          foreach (PixelBlock part in scanlineReader.ReadRows(passHeader.Bounds, false))
          {
            // The k-th row of a pass lands on image row startRow + k*rowStep; rows outside bounds
            // are still iterated but are dropped.
            int row = nextRow;
            nextRow += rowStep;
            if (row >= bounds.Y && row < bounds.Bottom)
            {
              PngInterlaceWriter.ComputePassRegion(bounds, passWidth, startCol, colStep, out int sourceStart, out int destStart, out int columns);
              if (columns > 0)
              {
                multipartStreamReader?.ReadRegion(part.GetBounds(), part.GetData(), 0, restoreRowBuffer, 0);
                int rowOffset = (row - bounds.Y) * indexInInputBuffer;
                // Without a backing array the destination row is fetched first, because earlier
                // passes have already written other columns of it; pass 0 has nothing to preserve.
                if (pass > 0 && !isDirect)
                  inputStreamContainer.GetReader().Invoke(rowOffset, inputArray, 0, inputArray.Length);
                binaryStream.SetSource(restoreRowBuffer ?? part.GetData());
                // Position is in bits: sourceStart pixels times bitsPerPixel.
                binaryStream.Position = (long) (sourceStart * bitsPerPixel);
                long destStep = (long) destStart * (long) bitsPerPixel;
                // Example with 8 bits per pixel, destStart 2, colStep 8 and a 16-byte row: writing
                // runs from bit 16 to below bit 128 in steps of 64, placing pixels 2 and 10;
                // direct mode adds rowOffset*8 to both ends.
                long destBitOffset = isDirect ? (long) rowOffset * 8L + destStep : destStep;
                long endBitOffset = destBitOffset + (long) indexInInputBuffer * 8L - destStep;
                for (long bitOffset = destBitOffset; bitOffset < endBitOffset; bitOffset += (long) (colStep * bitsPerPixel))
                  binaryStream.ReadBits(inputArray, bitOffset, bitsPerPixel);
                if (!isDirect)
                  inputStreamContainer.GetWriter().Invoke(rowOffset, inputArray, 0, inputArray.Length);
              }
            }
          }
        }
      }
    }
    finally
    {
      // The combined stream is disposed even when a pass throws.
      stream?.Dispose();
    }
  }
}
