/*
 * Writes a RIFF-style image container to a stream that may already hold earlier data. The
 * constructor records the start position. WriteFile picks the chunk kind from the settings and
 * writes the container header, plus a header chunk for the extended kind. WriteImageData encodes
 * the image data according to that kind, and FinalizeLength then patches the length field.
 * WriteImageData relies on the kind WriteFile leaves, and FinalizeLength must follow all data so
 * that stream.Length covers it.
 */
using System;
using System.IO;

internal sealed class RecordWriter24
{
    private readonly CacheNode callback;
    private readonly Stream stream;
    private readonly BinaryWriter writer;

    private readonly long startPosition;
    private FileHeader8 settings;

    public RecordWriter24(Stream stream, FileHeader8 image, CacheNode callback)
    {
        this.stream = stream;
        // remember the initial stream position
        startPosition = stream.Position;
        writer = new BinaryWriter(this.stream);
        SetSettings(image);
        this.callback = callback;
    }

    public CacheNode GetOptions()
    {
        return this.callback;
    }

    public FileHeader8 GetSettings()
    {
        return this.settings;
    }

    public void SetSettings(FileHeader8 value)
    {
        settings = value;
    }

    /// <summary>
    /// Writes data to the file
    /// </summary>
    public void WriteFile()
    {
        // Compressed settings choose Lossless and others choose Lossy; the hidden or preview flag
        // overrides both with Extended.
        if (GetSettings().IsCompressed()) GetSettings().SetCompression(ImageChunkKind.Lossless);
        else GetSettings().SetCompression(ImageChunkKind.Lossy);
        if (GetSettings().IsHidden() || GetSettings().IsPreviewPresent())
            GetSettings().SetCompression(ImageChunkKind.Extended);

        stream.Position = startPosition;
        writer.Write((uint)1179011410); // "RIFF"
        // Holds a provisional length at start + 4, which FinalizeLength later overwrites.
        writer.Write(EndianBitConverter.SwapEndian32((int)stream.Length));
        writer.Write((uint)1346520407); // "WEBP"

        if (GetSettings().GetCompression() == ImageChunkKind.Extended)
        {
            writer.Write(EndianBitConverter.SwapEndian32((int)GetSettings().GetCompression()));
            // 10 = 1 flag byte + 3 reserved bytes + two 3-byte values, matching what
            // WriteFlagsAndSize writes.
            writer.Write(10); // Payload length
            WriteFlagsAndSize();
            WriteProfile();

            // Hidden output is written whole by BinaryImageWriter, and the kind stays Extended, so
            // WriteImageData also goes through BinaryImageWriter.
            if (GetSettings().IsHidden())
            {
                BinaryImageWriter webpImage = new BinaryImageWriter(stream);
                webpImage.WriteHeader(GetSettings());
                return;
            }

            // Resets the kind so that the data after the extended header uses the lossless or
            // lossy encoder.
            if (GetSettings().IsCompressed())
            {
                GetSettings().SetCompression(ImageChunkKind.Lossless);
                return;
            }

            GetSettings().SetCompression(ImageChunkKind.Lossy);
        }
    }

    /// <summary>
    /// Writes all pixels to the webp format
    /// </summary>
    /// <param name="vP8Chunk"></param>
    public void WriteImageData(BitmapDataReader vP8Chunk)
    {
        switch (GetSettings().GetCompression())
        {
            case ImageChunkKind.Lossy:
                ImageData vP8Chunk1 = new ImageData(stream, GetSettings().GetValidGamma(false), callback);
                // The finally block disposes the encoder even when encoding throws.
                try
                {
                    vP8Chunk1.EncodeImage(vP8Chunk.GetBuffer(), GetSettings().GetMajorVersion(), GetSettings().GetMinorVersion());
                }
                finally
                {
                    ((IDisposable)vP8Chunk1).Dispose();
                }
                break;
            case ImageChunkKind.Lossless:
                {
                    CompressionOptions vP8LOptions = new CompressionOptions(default(ColorModel))
                    {
                        PreserveMetadata = true,
                        Sharpness = GetSettings().GetValidGamma(true)
                    };
                    // When GetMinorVersion() × GetMajorVersion() exceeds 10,000,000, as with 4000
                    // × 3000 = 12,000,000, Mode is set to 0.
                    if ((GetSettings().GetMinorVersion() * GetSettings().GetMajorVersion()) > 10000000)
                    {
                        vP8LOptions.Mode = 0;
                    }
                    var losslessEncoder = new ImageStreamEncoder(stream, vP8LOptions, callback);
                    try
                    {
                        losslessEncoder.Encode(vP8Chunk, GetSettings().GetMajorVersion(), GetSettings().GetMinorVersion());
                    }
                    finally
                    {
                        ((IDisposable)losslessEncoder).Dispose();
                    }
                    break;
                }
            case ImageChunkKind.Extended:
                {
                    BinaryImageWriter webP = new BinaryImageWriter(stream);
                    webP.WriteImage(vP8Chunk, GetSettings());
                }
                break;
        }
    }

    /// <summary>
    /// Updates the stored length of the file
    /// </summary>
    public void FinalizeLength()
    {
        // BinaryWriter writes the int little-endian, so a 1,000-byte stream stores 992. The
        // position then returns to the end so that later writes append.
        stream.Position = startPosition + 4;
        writer.Write((int)stream.Length - 8);
        stream.Position = stream.Length;
    }

    private void WriteFlagsAndSize()
    {
        // Writes the flags and reserved bytes
        writer.Write(new[] { GetSettings().PackFlags() });
        // 24 bit reserved
        writer.Write(new byte[3]);
        // On a little-endian machine the first three bytes are the low 24 bits of the value minus
        // one, so 640 writes 639 as 7F 02 00.
        byte[] dimension = BitConverter.GetBytes(GetSettings().GetMajorVersion() - 1);
        writer.Write(dimension, 0, 3);
        dimension = BitConverter.GetBytes(GetSettings().GetMinorVersion() - 1);
        writer.Write(dimension, 0, 3);
    }

    private void WriteProfile()
    {
        // The profile chunk needs the preview flag and non-empty header bytes. GetPaletteSize
        // bytes are copied, so that size must not exceed the array length.
        if (GetSettings().IsPreviewPresent() && GetSettings().GetHeaderBytes() != null && GetSettings().GetHeaderBytes().Length > 0)
        {
            // Write ICCP header
            writer.Write(EndianBitConverter.ToBigEndianBytes(1229144912), 0, 4);
            // Write Chunk
            writer.Write(GetSettings().GetPaletteSize());
            writer.Write(GetSettings().GetHeaderBytes(), 0, GetSettings().GetPaletteSize());
        }
    }
}
