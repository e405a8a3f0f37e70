/*
 * Compresses image rows with PackBits and hands them to an output view strip by strip. The first
 * call to __nbf22d352ad9ca62eb44abbf9 creates a decoder, a PackBitsEncoder and a
 * StripBufferStream. These stay cached for later calls until ReleaseResources disposes the
 * decoder. The decoder writes row bytes into the StripBufferStream, which forwards them to the
 * encoder and counts rows through Resize. When a strip's rows are all in, the encoder's buffer and
 * row count go to the output and a new buffer is started.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

sealed class PackBitsImageWriter : PaletteRowEncoder
{
 PackBitsImageWriter.StripBufferStream stripStream;
 PaletteRowEncoder.TiffDecoderBase decoder;

 public override void __nbf22d352ad9ca62eb44abbf9(int[] pixels, Rectangle area, IPanelView output)
 {
  // Setup happens once; later calls reuse the decoder and strip stream, so row counting continues
  // across calls.
  if (decoder == null)
  {
   int rowsPerStrip = this.GetRowsPerStrip();

   decoder = PaletteRowEncoder.CreateDecoder(this.GetDirectory(), this.GetImageWidth(), this.GetImageHeight(), rowsPerStrip, this.GetData());
   PackBitsImageWriter.PackBitsEncoder encoder = new PackBitsImageWriter.PackBitsEncoder(output, rowsPerStrip, this.GetDirectory().cfig(), this.GetImageWidth());

   encoder.ClearBuffer();

   stripStream = new PackBitsImageWriter.StripBufferStream(encoder, this.GetImageHeight(), rowsPerStrip);
  }

  decoder.Decode(pixels, stripStream);
 }

 protected override void ReleaseResources()
 {
  if (decoder != null)
  {
   // Only the decoder is disposed and nulled, which makes the next call rebuild all three objects.
   decoder.Dispose();
   decoder = null;
  }

  base.ReleaseResources();
 }

 /// <summary>
 /// Tracks rows per strip: rowsPending counts rows still missing from the current strip, and
 /// rowsRemaining counts rows left in the image.
 /// </summary>
 sealed class StripBufferStream : IPanelView, IByteWriter, IRefreshable
 {
  readonly PackBitsImageWriter.PackBitsEncoder encoder;
  int currentStripRows;
  int rowsRemaining;
  int rowsPending;
  readonly int rowsPerStrip;
  readonly int imageHeight;

  public StripBufferStream(PackBitsImageWriter.PackBitsEncoder encoder, int imageHeight, int rowsPerStrip)
  {
   this.rowsPerStrip = rowsPerStrip;
   this.encoder = encoder;
   this.imageHeight = imageHeight;

   this.Refresh();
  }

  /// <summary>
  /// Reports a full strip's worth of rows at once.
  /// </summary>
  public void Refresh2() => this.Resize(currentStripRows);

  /// <summary>
  /// Subtracts the reported rows. When the strip fills, it flushes min(strip rows, rows remaining)
  /// and, if rows remain, starts a new strip with a fresh buffer. For example, with height 10 and 4
  /// rows per strip it flushes 4, then 4, then 2.
  /// </summary>
  public void Resize(int rows)
  {
   rowsPending = rowsPending - rows;
   if (rowsPending == 0)
   {
    int r = Math.Min(currentStripRows, rowsRemaining);

    encoder.FlushBuffer(r);
    rowsRemaining = rowsRemaining - r;
    if (rowsRemaining > 0)
    {
     rowsPending = Math.Min(currentStripRows, rowsRemaining);
     encoder.ClearBuffer();
    }
   }
  }

  public void __nc5aafe32e78245ac1f569a17(byte[] data, int length) => encoder.EncodeRows(data, length);

  /// <summary>
  /// Resets counting to the start of the image and clears the buffer; the constructor calls it so
  /// the first strip is ready.
  /// </summary>
  public void Refresh()
  {
   currentStripRows = rowsPerStrip;
   rowsRemaining = imageHeight;
   rowsPending = currentStripRows;

   encoder.ClearBuffer();
  }
 }

 sealed class PackBitsEncoder
 {
  readonly IPanelView output;
  readonly int rowBytes;
  readonly int bufferSize;
  byte[] buffer;
  int position;

  public PackBitsEncoder(IPanelView output, int rows, int bitsPerPixel, int width)
  {
   this.output = output;
   // The row byte count is rounded up to whole bytes, and PackBits may add one header byte per 128
   // literal bytes, so each row gets that much room. For example, 8 bits at width 300 gives 300
   // bytes, 303 per row, and 4848 for 16 rows.
   int i = (bitsPerPixel * width + 7) / 8;

   int j = i + (i + 128 - 1) / 128;

   bufferSize = j * rows;
   this.rowBytes = i;
  }

  public void ClearBuffer()
  {
   buffer = new byte[bufferSize];
   position = 0;
  }

  /// <summary>
  /// Passes the buffer with position as its used length, then the row count.
  /// </summary>
  public void FlushBuffer(int rows)
  {
   output.__nc5aafe32e78245ac1f569a17(buffer, position);
   output.Resize(rows);
  }

  /// <summary>
  /// Encodes data one row at a time, rowBytes per step, appending to buffer; bytes left over after
  /// the last whole row raise TiffImageException.
  /// </summary>
  public void EncodeRows(byte[] data, int length)
  {
   int remaining = length;
   int offset = 0;

   do
   {
    position = EncodeRow(data, offset, rowBytes, buffer, position);
    offset += rowBytes;
    remaining = remaining - rowBytes;
   } while (remaining >= rowBytes);

   if (remaining != 0)
   {
    throw new TiffImageException("Invalid data size.");
   }
  }

  /// <summary>
  /// Returns the new write position. A repeat of 2 to 127 bytes becomes the count -(n-1) followed
  /// by the byte, and a literal becomes the count n-1 followed by up to 128 bytes. For example,
  /// AAAB gives FE 41 00 42, and ABC gives 02 41 42 43.
  /// </summary>
  static int EncodeRow(byte[] source, int start, int count, byte[] target, int targetPosition)
  {
   int runLength;
   byte value;
   int last = start + count - 1;
   int headerPosition;
   int beforeLast = last - 1;

   while (start <= last)
   {
    runLength = 1;
    value = source[start];

    while (runLength < 127 && (start < last && source[start] == source[start + 1]))
    {
     runLength++;
     start++;
    }

    if (runLength > 1)
    {
     start++;
     target[targetPosition++] = (byte)(-(runLength - 1));
     target[targetPosition++] = value;
    }

    runLength = 0;
    // Reserves a header slot; literal bytes are written after it and the count is filled in once
    // the literal ends.
    headerPosition = targetPosition;

    // A literal ends only where three equal bytes begin, so a pair of equal bytes stays inside the
    // literal.
    while (runLength < 128 && (start < last && source[start] != source[start + 1] || start < beforeLast && source[start] != source[start + 2]))
    {
     runLength++;
     target[++targetPosition] = source[start++];
    }

    if (runLength > 0)
    {
     target[headerPosition] = (byte)(runLength - 1);
     targetPosition++;
    }

    // A single last byte joins the open literal if that literal has room; otherwise it becomes its
    // own one-byte literal with header 0.
    if (start == last)
    {
     if (runLength > 0 && runLength < 128)
     {
      target[headerPosition]++;
      target[targetPosition++] = source[start++];
     }
     else
     {
      target[targetPosition++] = 0;
      target[targetPosition++] = source[start++];
     }
    }
   }

   return targetPosition;
  }
 }
}
