/*
 * Reads an Adam7-interlaced PNG into a raster buffer, limited to a bounds rectangle. Each of the
 * seven passes is decoded as a small non-interlaced image through RowStreamReader, and all passes
 * read from one stream built over the segments, so they must be read in order. Each pass row is
 * mapped to its image row, optionally converted to the target format, and its pixels are scattered
 * into the destination line every stepX pixels. When the buffer exposes its array, writes go
 * straight into it; otherwise each line is read back, patched and written again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;

internal sealed class InterlacedPixelReader
{
      public InterlacedPixelReader()
      {
      }

      public static void ReadInterlacedPasses(List<StreamSegmentReader> segments, PngImageData imageData, RasterBuffer2<byte> buffer, Rectangle bounds, RawDataSettings dataSettings, LoadOptions loadOptions)
      {
            // Only images flagged progressive 1 are handled; passData later sets 0 so that each
            // pass reads as a plain image.
            if (imageData.GetProgressive() != 1)
            {
                  throw new InvalidOperationException();
            }
            long bufferSize = buffer.Count;
            PixelDataFormat targetFormat = dataSettings?.PixelDataFormat;
            // The target format's bit depth wins when one is given. lineSize is the byte length of
            // one destination line of bounds.Width pixels.
            int bitsPerPixel = targetFormat?.BitsPerPixel ?? imageData.GetBitsPerPixel();
            int lineSize = LineSizeCalculator.BitsToBytes(bitsPerPixel * bounds.Width);
            // The buffer must hold a full line for every row in bounds; an empty buffer is
            // rejected even when bounds are empty.
            if (bufferSize == 0L || bufferSize < (long)lineSize * (long)bounds.Height)
            {
                  throw new ArgumentOutOfRangeException(StringTable.GetString(1522716045), string.Format(StringTable.GetString(1522717596), bounds));
            }
            // When GetArray returns the whole buffer, lineBuffer is that array and directBuffer is
            // true; otherwise lineBuffer is a one-line scratch area.
            byte[] lineBuffer = buffer.GetArray() ?? new byte[lineSize];
            LineSizeCalculator bitWriter = new LineSizeCalculator(lineBuffer);
            PixelConverter2 converter = null;
            byte[] convertedLine = null;
            PixelDataFormat sourceFormat = imageData.GetPixelDataFormat();
            // Conversion is set up only for explicit settings whose format or depth differs from
            // the source. convertedLine is sized for a full-width source row.
            if (dataSettings != null && (sourceFormat.PixelFormat != targetFormat.PixelFormat || sourceFormat.BitsPerPixel != targetFormat.BitsPerPixel))
            {
                  converter = PixelConverterRegistry.CreateConverter((int)imageData.GetWidth(), 1, new RawDataSettings { PixelDataFormat = imageData.GetPixelDataFormat(), ColorPalette = imageData.GetPalette() }, bounds, dataSettings, loadOptions);
                  convertedLine = new byte[LineSizeCalculator.BitsToBytes(imageData.GetWidth() * bitsPerPixel)];
            }
            using (Stream stream = StreamFactory2.dabj(segments))
            {
                  for (int pass = 0; pass < 7; pass++)
                  {
                        int passHeight = Interlace2.GetPassHeight((int)imageData.GetHeight(), pass);
                        int passWidth = Interlace2.GetPassWidth((int)imageData.GetWidth(), pass);
                        // A pass can have no rows or columns for small images; it is then skipped
                        // and no reader is created for it.
                        if (passHeight * passWidth != 0)
                        {
                              int offsetY = Interlace2.PassOffsetY[pass];
                              int stepY = Interlace2.PassStepY[pass];
                              int offsetX = Interlace2.PassOffsetX[pass];
                              int stepX = Interlace2.PassStepX[pass];
                              PngImageData passData = (PngImageData)imageData.Clone();
                              passData.SetHeight((uint)passHeight);
                              passData.SetWidth((uint)passWidth);
                              passData.SetProgressive(0);
                              RowStreamReader reader = new RowStreamReader(passData, stream, false);
                              if (converter != null)
                              {
                                    // The converter is built for the full image width, so it is
                                    // retargeted to this pass's width, area and row size on every
                                    // pass.
                                    converter.width = passWidth;
                                    converter.area = passData.GetBounds();
                                    converter.rowBytes = LineSizeCalculator.BitsToBytes(passData.GetBounds().Width * bitsPerPixel);
                              }
                              bool directBuffer = buffer.GetArray() == lineBuffer;
                              int rowIndex = offsetY;
                              foreach (BoundedBuffer row in reader.GetRows(passData.GetBounds(), false))
                              {
                                    int currentRow = rowIndex;
                                    // rowIndex advances before the bounds test, so rows outside
                                    // bounds still keep the mapping in step: pass row k is image
                                    // row offsetY + k × stepY.
                                    rowIndex += stepY;
                                    if (currentRow >= bounds.Y && currentRow < bounds.Bottom)
                                    {
                                          int firstColumn;
                                          int columnOffset;
                                          int columnCount;
                                          PixelRowDecoder.ComputeTileBounds(bounds, passWidth, offsetX, stepX, out firstColumn, out columnOffset, out columnCount);
                                          if (columnCount > 0)
                                          {
                                                converter?.Convert(row.GetBounds(), row.GetData(), 0, convertedLine, 0);
                                                int lineOffset = (currentRow - bounds.Y) * lineSize;
                                                // Pass 0 has no earlier pass data to keep. Later
                                                // passes first load the current line so that pixels
                                                // written by previous passes survive the write-back.
                                                if (pass > 0 && !directBuffer)
                                                {
                                                      buffer.CreateReader()(lineOffset, lineBuffer, 0, lineBuffer.Length);
                                                }
                                                bitWriter.OcPeq0AbuRTbU2QYn4EoWYwH34srP(convertedLine ?? row.GetData());
                                                bitWriter.Position = (long)(firstColumn * bitsPerPixel);
                                                long startBit = (long)columnOffset * (long)bitsPerPixel;
                                                // In direct mode bit positions are absolute within
                                                // the whole buffer, so the line's start (lineOffset
                                                // × 8) is added.
                                                long firstBit = directBuffer ? (lineOffset * 8L + startBit) : startBit;
                                                long endBit = firstBit + lineSize * 8L - startBit;
                                                long bitPosition = firstBit;
                                                while (bitPosition < endBit)
                                                {
                                                      bitWriter.BY10s4RgKHGjb(lineBuffer, bitPosition, bitsPerPixel);
                                                      // Each step skips stepX destination pixels. At 8
                                                      // bits per pixel and stepX 8 this is a 64-bit
                                                      // stride, so a 240-bit line with startBit 0 gets
                                                      // writes at bits 0, 64, 128 and 192.
                                                      bitPosition += (long)(stepX * bitsPerPixel);
                                                }
                                                if (!directBuffer)
                                                {
                                                      buffer.CreateWriter()(lineOffset, lineBuffer, 0, lineBuffer.Length);
                                                }
                                          }
                                    }
                              }
                        }
                  }
            }
      }
}
