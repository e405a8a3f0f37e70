/*
 * Converts between the entries of an icon-style container and standalone BMP or PNG images, in
 * both directions. Reading goes from ExtractFrames to ConvertDibToBmp: each entry's bytes are
 * copied from the shared data source, and a headerless bitmap entry gets a 14-byte file header, a
 * halved height and a separately decoded transparency mask. Writing goes the other way:
 * ToBmpStream and BuildFrameDictionary encode an image, append a packed mask, drop the 14-byte
 * file header and double the stored height. BuildFrameDictionary then calls AssignOffsets to place
 * the entries one after another after the directory. Every decode in the class is opened with
 * CreateLoadConfig.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal static class BmpConverter
{
    /// <summary>
    /// A new config is built on each call, so callers never share or change one instance; it turns
    /// on IgnoreErrors and lenient mode for every OpenStreamWithFilter call here.
    /// </summary>
    private static ConfigBase CreateLoadConfig()
    {
        var config = new ConfigBase {IgnoreErrors = true};
        config.SetLenient(true);
        return config;
    }

    public static List<RasterImage2> ExtractFrames(ImageSet images)
    {
        var frames = new List<RasterImage2>();
        // A null entry list gives an empty result instead of an exception, and an empty list gives
        // one through the loop.
        if (images.GetEntries() == null)
        {
            return frames;
        }

        // The cast throws InvalidCastException if the set is not a BitmapProvider, and all entries
        // are read from this single source.
        var source = ((BitmapProvider) images).GetDataSource();
        foreach (var entry in images.GetEntries())
        {
            var data = new byte[entry.GetSize()];
            // Seek and Read share the source's position, so the pair runs under its sync root; a
            // thread seeking between them would make this read come from the wrong offset.
            lock (source.GetSyncRoot())
            {
                source.Seek(entry.GetOffset());
                source.Read(data);
            }

            // Frames come back in entry order, one per entry, and each is built from its own copy
            // of the bytes.
            var frame = ConvertDibToBmp(data, (int) entry.GetBitCount());
            frames.Add(frame);
        }

        return frames;
    }

    public static RasterImage2 ConvertDibToBmp(byte[] data,
        int bitCount)
    {
        // Bytes that match the signature in DetectFormat are opened as a whole image; anything
        // else takes the headerless bitmap path below.
        if (DetectFormat(data) == ImageFormat2.Png)
        {
            return RasterImage2.OpenStreamWithFilter(new MemoryStream(data), CreateLoadConfig());
        }

        // The header fields read below lie within the first 40 bytes: width at 4, height at 8, bit
        // count at 14 and colour counts at 32 and 36.
        if (data.Length < 40)
        {
            throw new InvalidDataException("Icon entry is too short to hold a bitmap header.");
        }

        var width = BitConverter.ToInt32(data, 4);
        // An icon bitmap's stored height counts the image rows and the mask rows, so it is halved;
        // a stored 32×64 means a 32×32 image.
        var height = BitConverter.ToInt32(data, 8) / 2;
        // Each pixel needs at least one bit, so width×height may not exceed 8×data.Length, and the
        // product is taken as long so it cannot overflow. For example, 1000 bytes allow 8000
        // pixels, so 100×100 is rejected; a stored height of 1 halves to 0 and is rejected too.
        if (width <= 0 || height <= 0 || (long) width * height > 8L * data.Length)
        {
            throw new InvalidDataException("Icon entry has invalid dimensions.");
        }

        // The halved height is written back into the caller's array so the decoder sees the real
        // image height.
        BitConverter.GetBytes(height).CopyTo(data, 8);
        // A bitCount of 0 falls back to the header's own bit-count field at offset 14.
        if (bitCount == 0)
        {
            bitCount = BitConverter.ToUInt16(data, 14);
        }

        // Both colour-count fields get 2^bitCount for depths up to 8 (4 → 16) and 0 above that,
        // the same palette rule CreateFileHeader uses for the pixel offset.
        var header = BitConverter.GetBytes(bitCount <= 8 ? (int) Math.Pow(2, bitCount) : 0);
        header.CopyTo(data, 32);
        header.CopyTo(data, 36);
        // The mask takes up the last maskSize bytes of the entry and must fit after the 40-byte
        // header; a negative size is rejected as well.
        var maskSize = BitPacking.ComputeRowBytes(width, height);
        if (maskSize < 0 || maskSize > data.Length - 40)
        {
            throw new InvalidDataException("Icon entry is too short for its transparency mask.");
        }

        // Only the bytes before the mask go into the BMP stream; the mask is applied separately
        // after decoding.
        var imageLength = data.Length - maskSize;
        header = CreateFileHeader(imageLength, bitCount);
        // These two assignments overwrite bytes 6–7 of the file header, the first reserved field,
        // which CreateFileHeader writes as zero.
        header[6] = 73;
        header[7] = 67;
        var buffer = new byte[header.Length + data.Length];
        header.CopyTo(buffer, 0);
        Array.Copy(data, 0, buffer, header.Length, imageLength);
        var image = RasterImage2.OpenStreamWithFilter(new MemoryStream(buffer), CreateLoadConfig()) as BmpImage;
        var target = image;
        var mask = new BitmapMask();
        mask.Source(new Bitmap3(width, height));
        // The mask is unpacked from the same array, after the height correction, using the real
        // width and height.
        mask.Mask(BitPacking.UnpackBits(data, width, height));
        target.SetMask(mask);
        return image;
    }

    public static MemoryStream ToBmpStream(RasterImage2 image,
        ImageEncoder encoder)
    {
        var stream = new MemoryStream();
        var options = encoder.CreateOptions(image);
        image.SaveToStreamSimple(stream, options);
        // For BMP output the encoded file is turned into an icon entry; other formats come back as
        // they were written.
        if (encoder.GetFormat() == ImageFormat2.Bmp)
        {
            // Offset 22 is 14 bytes of file header plus 8, the info-header height field, which
            // gets twice image.ReadInt(); this mirrors the halving in ConvertDibToBmp.
            stream.Position = 22;
            stream.Write(BitConverter.GetBytes(image.ReadInt() * 2), 0, 4);
            byte[] mask = BitPacking.PackSamples((image as RasterImageBase).ReadPixels(image.Bounds()), image.Bounds(), image.ReadInt());
            stream.Position = stream.Length;
            stream.Write(mask, 0, mask.Length);
            // ToArray copies the bytes before the original stream is disposed. The returned stream
            // is a fixed-size view that starts at offset 14, so the file header is left out.
            using (stream)
            {
                return new MemoryStream(stream.ToArray(), 14, (int) stream.Length - 14);
            }
        }

        return stream;
    }

    public static RasterImage2 ConvertToBmpImage(RasterImage2 image,
        ImageEncoder encoder)
    {
        // A palette image is first re-encoded as truecolour with alpha and reopened, so the mask
        // and the encoder work on direct colours; converted marks that temporary raster so it can
        // be disposed.
        bool converted = image is PaletteImage;
        RasterImageBase raster;
        if (image is PaletteImage)
        {
            var buffer = new MemoryStream();
            var settings = new EncoderSettings();
            settings.SetPixelFormat(PixelFormat2.TruecolorWithAlpha);
            image.SaveToStreamSimple(buffer, settings);
            buffer.Position = 0;
            raster = RasterImage2.OpenStreamWithFilter(buffer, CreateLoadConfig()) as RasterImageBase;
        }
        else
        {
            raster = image as RasterImageBase;
        }

        byte[] mask = null;
        // The mask is read from the pixels before encoding, and only when the target format is
        // BMP.
        if (encoder.GetFormat() == ImageFormat2.Bmp)
        {
            mask = BitPacking.PackSamples(raster.ReadPixels(((RasterImage2) raster).Bounds()), ((RasterImage2) raster).Bounds(), raster.ReadInt());
        }

        var output = new MemoryStream();
        var options = encoder.CreateOptions(raster);
        raster.SaveToStreamSimple(output, options);
        // Only the temporary raster made here is disposed; the caller's image stays open.
        if (converted)
        {
            raster.Dispose();
        }

        // The stream is rewound so the decoder reads the newly encoded bytes from the start.
        output.Position = 0;
        var result = RasterImage2.OpenStreamWithFilter(output, CreateLoadConfig());
        if (result is BmpImage)
        {
            var bmp = result as BmpImage;
            var target = bmp;
            var bitmapMask = new BitmapMask();
            bitmapMask.Source(((RasterImage2) bmp).Bounds());
            bitmapMask.Mask(BitPacking.UnpackBits(mask, ((RasterImage2) bmp).Bounds(), bmp.ReadInt()));
            target.SetMask(bitmapMask);
        }

        return result;
    }

    public static Dictionary<ImageHeader2, MemoryStream> BuildFrameDictionary(ImageSet images)
    {
        // The cast throws if the set is not a MultiFrameImage.
        var frames = ((MultiFrameImage) images).GetFrames();
        var headers = new List<ImageHeader2>();
        var streams = new List<MemoryStream>();
        for (int i = 0; i < frames.Length; i++)
        {
            var frame = frames[i];
            var stream = new MemoryStream();
            ((BitmapProvider) frame).SetRawMode(true);
            ((BitmapProvider) frame).Save(stream);
            int size = (int) stream.Length;
            // For a BMP frame the recorded size is the encoded length minus the 14-byte file
            // header plus the mask bytes; an encoded length of 1200 with a 128-byte mask gives
            // 1314.
            if (frame is BmpImage)
            {
                var bmp = frame as BmpImage;
                int maskSize = BitPacking.ComputeRowBytes(((RasterImage2) bmp).Bounds(), bmp.ReadInt());
                size = size - 14 + maskSize;
                var mask = BitPacking.PackSamples(((RasterImageBase) bmp).ReadPixels(((RasterImage2) bmp).Bounds()), ((RasterImage2) bmp).Bounds(), bmp.ReadInt());
                stream.Position = stream.Length;
                stream.Write(mask, 0, mask.Length);
                using (stream)
                {
                    // The entry view skips the file header, and at position 8, the info-header
                    // height, it writes twice bmp.ReadInt(), as ToBmpStream does; after the write
                    // the view is left at position 12.
                    var entryStream = new MemoryStream(stream.ToArray(), 14, size) {Position = 8};
                    entryStream.Write(BitConverter.GetBytes(bmp.ReadInt() * 2), 0, 4);
                    streams.Add(entryStream);
                }
            }
            else
            {
                // A non-BMP frame keeps its encoded bytes unchanged, and its size is the full
                // stream length.
                streams.Add(stream);
            }

            // A missing colour profile is recorded as 0.
            int profileValue = frame.GetColorProfile() == null ? 0 : frame.GetColorProfile().GetValue();
            var header = new ImageHeader2(frame.Bounds(), frame.ReadInt(), profileValue, frame.GetColorMapValue());
            header.SetSize(size);
            headers.Add(header);
        }

        var result = new Dictionary<ImageHeader2, MemoryStream>();
        // Headers and streams share indices, so header i maps to the bytes of frame i;
        // Dictionary.Add throws if two headers compare as equal.
        for (int i = 0; i < streams.Count; i++)
        {
            result.Add(headers[i], streams[i]);
        }

        // Offsets are assigned last, once every entry's size is known.
        AssignOffsets(result);
        return result;
    }

    public static void AssignOffsets(Dictionary<ImageHeader2, MemoryStream> entries)
    {
        // Null or empty input is left as it is.
        if (entries == null || entries.Count == 0)
        {
            return;
        }

        // Offsets follow the order in which the dictionary enumerates its keys.
        var headers = new List<ImageHeader2>(entries.Keys);

        var first = headers[0];
        // Image data starts after a 6-byte header and a 16-byte record per entry, and each later
        // entry begins where the one before it ends. For example, three entries of sizes 100, 200
        // and 50 get offsets 54, 154 and 354.
        first.SetOffset(6 + 16 * entries.Count);
        int offset = first.GetOffset() + first.GetSize();
        for (int i = 1; i < headers.Count; i++)
        {
            var header = headers[i];
            header.SetOffset(offset);
            offset += header.GetSize();
        }
    }

    private static ImageFormat2 DetectFormat(byte[] data)
    {
        byte[] signature =
        {
            0x89,
            0x50,
            0x4E,
            0x47,
            0x0D,
            0x0A,
            0x1A,
            0x0A
        };

        // Input shorter than the signature cannot match and counts as Bmp.
        if (data.Length < signature.Length)
        {
            return ImageFormat2.Bmp;
        }

        // Only a full eight-byte match gives Png; any mismatch gives Bmp, so all other data is
        // sent to the bitmap path.
        bool isPng = true;
        for (int i = 0; i < signature.Length; i++)
        {
            if (data[i] != signature[i])
            {
                isPng = false;
                break;
            }
        }

        if (!isPng)
        {
            return ImageFormat2.Bmp;
        }

        return ImageFormat2.Png;
    }

    private static byte[] CreateFileHeader(int imageLength,
        int bitCount)
    {
        // The palette takes 4 bytes per colour for depths up to 8: bitCount 8 gives 1024 bytes and
        // bitCount 1 gives 8.
        int paletteBytes = bitCount <= 8 ? (int) Math.Pow(2, bitCount) * 4 : 0;
        // Writes the 14-byte file header in order: a 2-byte signature, the total size (14 +
        // imageLength), a zeroed 4-byte reserved area, and the offset where pixel data starts.
        using (var stream = new MemoryStream(14))
        using (var writer = new BinaryWriter(stream))
        {
            writer.Write((short) 19778);
            writer.Write(14 + imageLength);
            writer.Write(0);
            // 54 is the 14-byte file header plus a 40-byte info header, so with bitCount 8 the
            // pixels start at 1078.
            writer.Write(54 + paletteBytes);
            return stream.ToArray();
        }
    }
}
