/*
 * Writes ARGB32 pixel regions to a stream in one of three layouts: three bytes of red, green and
 * blue per pixel, one gray byte, or one palette-index byte. The constructor picks the layout from
 * whether a palette is given and from the gray flag, and builds a color-to-index map from the
 * palette. WriteRegion appends each region's rows at the current stream position and records
 * whether any pixel is less than fully opaque. When a color has no palette entry, RewriteAsRgb
 * re-reads the index bytes already written, expands them to RGB in place, switches the layout to
 * RGB and writes the region again.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Drawing;

internal sealed class IndexedRasterStream : StreamRasterSource, IReadyState
{
    /// <summary>
    /// Built only when a palette is given; it stays null otherwise, so lookups happen only in the
    /// palette layout.
    /// </summary>
    private readonly Dictionary<int, int> paletteToIndex;
    private readonly int[] palette;
    /// <summary>
    /// Set once RewriteAsRgb has switched the stream to RGB; any later call to RewriteAsRgb then
    /// throws.
    /// </summary>
    private bool isMonochrome;
    /// <summary>
    /// Set by the first pixel whose alpha byte is below 255 and never cleared; IsReady reports it.
    /// </summary>
    private bool containsAlpha;
    /// <summary>
    /// While set through SetIndexed, WriteRegion writes nothing and only scans for transparency.
    /// </summary>
    private bool convertTo32Bpp;
    private ModeDescriptor mode;

    public IndexedRasterStream(Stream stream, int[] palette, bool isGray) : base(stream)
    {
        // Without a palette, the gray flag chooses GetModeTwo (one byte per pixel) over
        // GetModeZero (three bytes); a given palette chooses GetModeOne (index bytes).
        RestoreState(palette == null ? (isGray ? ModeDescriptor.GetModeTwo() : ModeDescriptor.GetModeZero()) : ModeDescriptor.GetModeOne());
        if (palette != null)
        {
            this.palette = palette;
            paletteToIndex = new Dictionary<int, int>();
            for (int i = 0; i < palette.Length; i++)
            {
                int argb32Value = palette[i];
                // The first index holding a color wins, so a color at indexes 3 and 7 maps to 3.
                if (!paletteToIndex.ContainsKey(argb32Value))
                {
                    paletteToIndex.Add(argb32Value, i);
                }
            }
        }
    }

    public bool IsReady()
    {
        return containsAlpha;
    }

    private void SetContainsAlpha(bool value)
    {
        containsAlpha = value;
    }

    public override int __nf49e026e59babac2062e423c()
    {
        return 8;
    }

    public bool IsIndexed()
    {
        return convertTo32Bpp;
    }

    public void SetIndexed(bool value)
    {
        convertTo32Bpp = value;
    }

    public override void WriteRegion(int[] data, Rectangle rect)
    {
        if (IsIndexed())
        {
            ScanAlpha(data, rect);
            return;
        }

        int w = rect.Width;
        bool formatRgb = CreateState() == ModeDescriptor.GetModeZero(), formatGray = CreateState() == ModeDescriptor.GetModeTwo();
        // A 10-pixel row needs a 30-byte buffer in RGB and a 10-byte buffer in gray or palette
        // layout.
        int byteCount = formatRgb ? 3 : 1;
        var buffer = new byte[w * byteCount];
        // Kept so RewriteAsRgb can drop rows of this region that were written before an unmatched
        // color turned up.
        var startPos = stream.Position;
        // data holds the region row after row with rect.Width pixels each, so row 2 of a 10-wide
        // region starts at offset 20.
        for (int y = 0, bufferPos, pos = 0; y < rect.Height; y++, pos += w)
        {
            bufferPos = 0;
            for (int x = 0; x < rect.Width; x++)
            {
                int item = data[pos + x];
                const byte opaqueAlpha = 255;
                byte alphaVal = (byte)(item >> 24);
                // Check if any pixel with alpha channel less then MaxValue to recognize does image have any transparency
                if (!IsReady() && alphaVal < opaqueAlpha)
                {
                    SetContainsAlpha(true);
                }
                if (formatRgb)
                {
                    // Alpha is dropped: 0x80112233 becomes the bytes 0x11, 0x22, 0x33.
                    byte r = (byte)(item >> 16), g = (byte)(item >> 8), b = (byte)item;
                    buffer[bufferPos++] = r;
                    buffer[bufferPos++] = g;
                    buffer[bufferPos++] = b;
                }
                else if (formatGray)
                {
                    // Gray keeps only the low byte, the blue channel.
                    buffer[bufferPos++] = (byte)item;
                }
                else
                {
                    int index;
                    // Exact ARGB match first; once transparency has been seen, a pixel may also
                    // match the opaque entry with the same RGB. For example, 0x80112233 sets the
                    // alpha flag just above and then matches a palette entry 0xFF112233 through
                    // the second lookup.
                    if (paletteToIndex.TryGetValue(item, out index) ||
                        IsReady() && paletteToIndex.TryGetValue(item | unchecked((int)0xff000000U), out index))
                    {
                        buffer[bufferPos++] = (byte)index;
                    }
                    else
                    {
                        // Cannot find exactly the color: Write full 3-bytes Argb32-data into stream then re-load
                        RewriteAsRgb(data, rect, startPos);
                        // RewriteAsRgb has already written this whole region again, so nothing is
                        // left to do here.
                        return;
                    }
                }
            }
            // write
            stream.Write(buffer, 0, buffer.Length);
        }
    }

    /// <summary>
    /// Stops at the first pixel with alpha below 255, since the flag is never cleared.
    /// </summary>
    private void ScanAlpha(int[] data, Rectangle rect)
    {
        int w = rect.Width;
        for (int y = 0, pos = 0; y < rect.Height; y++, pos += w)
        {
            for (int x = 0; x < rect.Width; x++)
            {
                if ((byte)(data[pos + x] >> 24) < byte.MaxValue)
                {
                    SetContainsAlpha(true);
                    return;
                }
            }
        }
    }

    public sealed override ModeDescriptor CreateState()
    {
        return mode;
    }

    protected sealed override void RestoreState(ModeDescriptor format)
    {
        mode = format;
    }

    private void RewriteAsRgb(int[] data, Rectangle rect, long startPos)
    {
        if (isMonochrome)
        {
            throw new InvalidOperationException(StringDecoder.DecodeString(312805458));
        }
        byte[] oldData;
        int r;
        byte[] tmpBuffer;
        int pos;
        // Bytes written from the base's startPosition up to this region's start, one palette index
        // each.
        long streamLength = startPos - startPosition;
        if (streamLength > int.MaxValue)
        {
            throw new InvalidOperationException(StringDecoder.DecodeString(312805389));
        }
        if (streamLength > 0)
        {
            oldData = new byte[(int)streamLength];
            stream.Seek(startPosition, SeekOrigin.Begin);
            r = 0;
            // Stream.Read may return fewer bytes than asked, so it loops; a zero read means the
            // stream ended early and throws.
            while (r < oldData.Length)
            {
                int read = stream.Read(oldData, r, oldData.Length - r);
                if (read == 0)
                {
                    throw new InvalidOperationException(StringDecoder.DecodeString(312806350));
                }
                r += read;
            }
            // Seeks back so the expanded bytes overwrite the index bytes from the same start: 100
            // index bytes become 300 RGB bytes, which also covers any rows of this region already
            // written.
            stream.Seek(startPosition, SeekOrigin.Begin);
            tmpBuffer = new byte[3];
            for (pos = 0; pos < oldData.Length; pos++)
            {
                int value = palette[oldData[pos]];
                tmpBuffer[0] = (byte)(value >> 16);
                tmpBuffer[1] = (byte)(value >> 8);
                tmpBuffer[2] = (byte)value;
                stream.Write(tmpBuffer, 0, tmpBuffer.Length);
            }
        }
        else
        {
            // Nothing precedes this region, so returning to its start just drops its partial rows.
            stream.Seek(startPos, SeekOrigin.Begin);
        }

        isMonochrome = true;
        // With the layout set to RGB, the repeated WriteRegion takes the three-byte branch and
        // cannot reach the palette lookup again.
        RestoreState(ModeDescriptor.GetModeZero());

        WriteRegion(data, rect);
    }
}
