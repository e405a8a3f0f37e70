/*
 * Parses an embedded thumbnail block: a 28-byte big-endian header followed by either raw planar
 * RGB (format 0) or a JPEG stream. Either way the result is opaque 32-bit ARGB pixels stored on an
 * EmbeddedThumbnail. The thumbnail is created first, so every validation failure can attach it to
 * the thrown PsdContextException. CreateThumbnail and ReadPlanarPixels are virtual so subclasses
 * can replace them.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Jpeg;

[Tag]
internal class EmbeddedImageReader : ChannelInfoBase
{
    public virtual int FormatCode()
    {
        return 1036;
    }

    public PsdResource LoadFromBytes(byte[] srcData)
    {
        EmbeddedThumbnail data = this.CreateThumbnail();

        if (srcData.Length < 28)
        {
            throw new PsdContextException("Input data is incorrect.", data);
        }

        {
            // The header holds format, width, height, a stride check value, a data size check
            // value and the stream length as Int32 at offsets 0 to 20, then bits per pixel and
            // plane count as Int16 at 24 and 26.
            data.SetFormat((FileSignature)ByteOrderConverter.ReadInt32BigEndian(srcData, 0));
            data.SetWidth(ByteOrderConverter.ReadInt32BigEndian(srcData, 4));
            data.SetHeight(ByteOrderConverter.ReadInt32BigEndian(srcData, 8));

            int realWidth = ByteOrderConverter.ReadInt32BigEndian(srcData, 12);
            int realHeight = ByteOrderConverter.ReadInt32BigEndian(srcData, 16);
            int streamLength = ByteOrderConverter.ReadInt32BigEndian(srcData, 20);

            data.SetBitsPerPixel(ByteOrderConverter.ReadInt16BigEndian(srcData, 24));
            data.SetPlanesCount(ByteOrderConverter.ReadInt16BigEndian(srcData, 26));

            if (streamLength > srcData.Length - 28)
            {
                throw new PsdContextException("stream length is incorrect", data);
            }

            // For raw data, the two check values must equal what the thumbnail reports through
            // GetStride and GetPixelDataSize. The bytes after the header must also be exactly
            // three per pixel.
            if (data.GetFormat() == 0)
            {
                if (realWidth != data.GetStride())
                {
                    throw new PsdContextException("Width is incorrect.", data);
                }

                if (realHeight != data.GetPixelDataSize())
                {
                    throw new PsdContextException("Height is incorrect.", data);
                }

                int pixelLength = data.GetWidth() * data.GetHeight();
                if (pixelLength * 3 != srcData.Length - 28)
                {
                    throw new PsdContextException("Pixel stream length is incorrect.", data);
                }

                data.SetPixelData(this.ReadPlanarPixels(srcData, pixelLength));
            } else
            {
                MemoryStream m = new MemoryStream(srcData);
                m.Seek(28, SeekOrigin.Begin);

                try
                {
                    // The container starts at offset 28, so the JPEG loader sees only the embedded
                    // stream. Any failure while loading or reading pixels is rethrown as
                    // PsdContextException with the cause attached.
                    StreamContainer jpgStream = new StreamContainer(m, m.Position, true);
                    JpegImageLoader loader = new JpegImageLoader();
                    LoadOptions loadOptions = new LoadOptions();
                    loadOptions.SetSkipStreamCopying(true);
                    JpegImage jpImage = (JpegImage)loader.Load(jpgStream, loadOptions);

                    try
                    {
                        data.SetPixelData(jpImage.LoadArgb32Pixels(jpImage.Bounds));
                        data.SetJpegOptions(jpImage.JpegOptions);
                        jpImage.DetachStream(jpgStream);
                    } finally
                    {
                        jpImage?.Dispose();
                    }
                } catch (Exception ex)
                {
                    throw new PsdContextException("Decoding JPEG stream is faild.", data, ex);
                }
            }
        }

        return data;
    }

    /// <summary>
    /// Pixels are stored as three consecutive planes of pixelLength bytes each. With pixelLength 2
    /// and bytes r0 r1 g0 g1 b0 b1 after the header, pixel 0 becomes 0xFF r0 g0 b0, with alpha
    /// forced to 255.
    /// </summary>
    protected virtual int[] ReadPlanarPixels(byte[] srcData, int pixelLength)
    {
        // alpha | red | green | blue
        int[] pixels = new int[pixelLength];
        for (int i = 0; i < pixelLength; i++)
        {
            var r = srcData[28 + i];
            var g = srcData[28 + i + pixelLength];
            var b = srcData[28 + i + pixelLength * 2];
            pixels[i] = unchecked((int)0xFF000000) | (r << 16) | (g << 8) | (b);
        }

        return pixels;
    }

    protected virtual EmbeddedThumbnail CreateThumbnail()
    {
        return new EmbeddedThumbnail();
    }
}
