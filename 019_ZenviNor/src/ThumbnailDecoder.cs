/*
 * Decodes a thumbnail resource from a byte array into a ThumbnailResource by reading a 28-byte
 * big-endian header, then the pixels, either as three uncompressed colour planes or as JPEG data
 * that follows the header. Every failure is raised as PsdErrorWrapper carrying the block filled so
 * far. The block factory, the planar reader and GetVersion are virtual and may be overridden.
 */
using ZenviNor;
using ZenviNor.FileFormats.Psd.Resources;
using System;
using System.IO;

[StringValue]
internal class ThumbnailDecoder : IBlobDecoder
{
    public virtual int GetVersion() => 0x040C;

    public BinaryRecord Decode(byte[] data)
    {
        // Created before the length check, so even a too-short header error carries a block.
        ThumbnailResource block = CreateThumbnailResource();
        // The header is six 4-byte fields plus two 2-byte fields: 6*4 + 2*2 = 28 bytes.
        if (data.Length < 28)
        {
            throw new PsdErrorWrapper("Invalid PSD thumbnail: header too short", block);
        }

        block.SetThumbnailFormat((ThumbnailFormat)BigEndianConverter.ReadInt32BigEndian(data, 0));
        block.SetWidth(BigEndianConverter.ReadInt32BigEndian(data, 4));
        block.SetHeight(BigEndianConverter.ReadInt32BigEndian(data, 8));
        var widthBytes = BigEndianConverter.ReadInt32BigEndian(data, 12);
        var totalSize = BigEndianConverter.ReadInt32BigEndian(data, 16);
        var compressedSize = BigEndianConverter.ReadInt32BigEndian(data, 20);
        block.SetBitsPerPixel(BigEndianConverter.ReadInt16BigEndian(data, 24));
        block.SetPlaneCount(BigEndianConverter.ReadInt16BigEndian(data, 26));

        // compressedSize must fit in the bytes after the header; with a 100-byte array it may be
        // at most 72.
        if (compressedSize > data.Length - 28)
        {
            throw new PsdErrorWrapper("Invalid PSD compression data", block);
        }

        if (block.GetThumbnailFormat() == ThumbnailFormat.KRawRgb)
        {
            // Raw thumbnail data
            if (widthBytes != block.GetRowStride())
            {
                throw new PsdErrorWrapper($"Invalid PSD thumbnail {nameof(widthBytes)} for image", block);
            }

            if (totalSize != block.GetDataSize())
            {
                throw new PsdErrorWrapper($"Invalid PSD thumbnail {nameof(totalSize)} for image", block);
            }

            // Three one-byte planes must fill the rest exactly, which also keeps ReadPlanarPixels
            // in bounds: a 4x2 thumbnail needs 28 + 8*3 = 52 bytes.
            var expectedSize = block.GetWidth() * block.GetHeight();
            if (expectedSize * 3 != data.Length - 28)
            {
                throw new PsdErrorWrapper("Invalid PSD thumbnail data", block);
            }

            block.SetColorTable(ReadPlanarPixels(data, expectedSize));
        }
        else
        {
            // JPEG format
            MemoryStream compressedDataStream = new MemoryStream(data);
            compressedDataStream.Seek(28, SeekOrigin.Begin);

            try
            {
                StreamContainer container = new StreamContainer(compressedDataStream, compressedDataStream.Position, true);
                JpegLoader4 loader = new JpegLoader4();
                EntityAppearance appearance = new EntityAppearance();
                appearance.SetSelected(true);

                // Pixels and the raw image are taken inside the using block, before the image is
                // disposed.
                using (JpegImage jpegImage = (JpegImage)loader.ReadShape(container, appearance))
                {
                    block.SetColorTable(jpegImage.ReadPixels(jpegImage.GetBounds()));

                    block.SetMetadata(jpegImage.GetRawImage());
                    jpegImage.DataStreamContainer = container;
                }
            }
            catch (Exception e)
            {
                // Any loader error, including a failed cast to JpegImage, becomes PsdErrorWrapper
                // with the original as inner exception.
                throw new PsdErrorWrapper("Cannot read JPEG thumbnail from PSD", block, e);
            }
        }

        return block;
    }

    protected virtual int[] ReadPlanarPixels(byte[] source, int pixelCountPerPlane)
    {
        int[] argb = new int[pixelCountPerPlane];

        // Planes follow one another: for n pixels, pixel i takes red at 28+i, green at 28+n+i and
        // blue at 28+2n+i.
        for (int i = 0; i < pixelCountPerPlane; i++)
        {
            byte r = source[28 + i];
            byte g = source[28 + i + pixelCountPerPlane];
            byte b = source[28 + i + (pixelCountPerPlane * 2)];
            // -16777216 sets every bit of the top byte, so r=0x12, g=0x34, b=0x56 gives
            // 0xFF123456.
            argb[i] = ((int)-16777216) | r << 16 | g << 8 | b;
        }

        return argb;
    }

    protected virtual ThumbnailResource CreateThumbnailResource()
    {
        return new ThumbnailResource();
    }
}
