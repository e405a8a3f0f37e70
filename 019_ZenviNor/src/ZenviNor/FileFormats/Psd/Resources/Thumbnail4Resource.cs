/*
 * Writes a thumbnail after the shared header from SaveCommonData, storing ThumbnailArgb32Data as
 * three byte planes: blue for every pixel, then green, then red, with alpha dropped. With a
 * full-size buffer all planes are filled and written at once; otherwise one smaller buffer is
 * reused, the planes are packed back to back, and the buffer is flushed whenever it fills.
 */
using ZenviNor.FileFormats.Psd.Containers;
using System;

namespace ZenviNor.FileFormats.Psd.Resources
{
    /// <summary>
    /// Represents the thumbnail resource block version 4.
    /// </summary>
    public sealed class Thumbnail4Resource : ThumbnailResource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Thumbnail4Resource"/> class.
        /// </summary>
        public Thumbnail4Resource()
        {
            ID = 0x0409;
        }

        /// <inheritdoc/>
        public override int MinimalVersion => 4;

        /// <inheritdoc/>
        protected override void SaveData(StreamContainer streamContainer)
        {
            SaveCommonData(streamContainer);

            // Asks for one byte per colour per pixel; the length check below handles a shorter
            // buffer.
            byte[] data = ArrayAllocator.AllocateBytes(ThumbnailArgb32Data.Length * 3, false);

            if (data.Length == ThumbnailArgb32Data.Length * 3)
            {
                int pixelCount = ThumbnailArgb32Data.Length;
                int doublePixelCount = pixelCount * 2;
                byte blue, green, red;

                for (int i = 0; i < ThumbnailArgb32Data.Length; i++)
                {
                    int pixel = ThumbnailArgb32Data[i];
                    // Casting to byte keeps the low 8 bits, so each shift picks one channel and
                    // the top byte is never stored.
                    red = (byte)(pixel >> 16);
                    green = (byte)(pixel >> 8);
                    blue = (byte)(pixel);

                    // With 4 pixels, blue goes to 0..3, green to 4..7 and red to 8..11; pixel
                    // 0x00112233 gives blue 0x33, green 0x22 and red 0x11.
                    data[i] = blue;
                    data[pixelCount + i] = green;
                    data[doublePixelCount + i] = red;
                }

                streamContainer.Write(data);
            }
            else
            {
                // bufferPosition counts the filled bytes of the reused buffer; each of the three
                // passes restarts pixelPosition at the first pixel.
                int bufferPosition = 0, pixelPosition, unwrittenPixelsCount;

                pixelPosition = 0;
                unwrittenPixelsCount = ThumbnailArgb32Data.Length;

                while (unwrittenPixelsCount > 0)
                {
                    // Copies only as many pixels as fit in the free part of the buffer; for
                    // example, 10 pixels with a 4-byte buffer go as 4, 4, then 2, leaving
                    // bufferPosition at 2.
                    int countToWrite = Math.Min(unwrittenPixelsCount, data.Length - bufferPosition);
                    unwrittenPixelsCount -= countToWrite;

                    for (; countToWrite > 0; countToWrite--)
                    {
                        byte blue = (byte)ThumbnailArgb32Data[pixelPosition++];
                        data[bufferPosition++] = blue;
                    }

                    if (bufferPosition == data.Length)
                    {
                        streamContainer.Write(data);
                        bufferPosition = 0;
                    }
                }

                // bufferPosition carries over from the blue pass, so green continues in the same
                // buffer; in the example, the first green chunk fills the 2 free bytes.
                pixelPosition = 0;
                unwrittenPixelsCount = ThumbnailArgb32Data.Length;

                while (unwrittenPixelsCount > 0)
                {
                    int countToWrite = Math.Min(unwrittenPixelsCount, data.Length - bufferPosition);
                    unwrittenPixelsCount -= countToWrite;

                    for (; countToWrite > 0; countToWrite--)
                    {
                        byte green = (byte)(ThumbnailArgb32Data[pixelPosition++] >> 8);

                        data[bufferPosition++] = green;
                    }

                    if (bufferPosition == data.Length)
                    {
                        streamContainer.Write(data);
                        bufferPosition = 0;
                    }
                }

                pixelPosition = 0;
                unwrittenPixelsCount = ThumbnailArgb32Data.Length;

                while (unwrittenPixelsCount > 0)
                {
                    int countToWrite = Math.Min(unwrittenPixelsCount, data.Length - bufferPosition);
                    unwrittenPixelsCount -= countToWrite;

                    for (; countToWrite > 0; countToWrite--)
                    {
                        byte red = (byte)(ThumbnailArgb32Data[pixelPosition++] >> 16);

                        data[bufferPosition++] = red;
                    }

                    if (bufferPosition == data.Length)
                    {
                        streamContainer.Write(data);
                        bufferPosition = 0;
                    }
                }

                // Flushes what is left after the red pass, which is zero bytes when the last chunk
                // exactly filled the buffer and it was already written.
                streamContainer.Write(data, 0, bufferPosition);
            }
        }
    }
}
