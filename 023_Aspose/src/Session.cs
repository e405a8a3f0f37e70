/*
 * Collects encoded frames in memory and writes them all as one container when writing ends.
 * BeginWrite keeps the output stream, each WriteEntry encodes one frame into its own MemoryStream
 * keyed by width, height, colour count and bit depth, and EndWrite passes the stream and every
 * collected entry to ChunkSequence.Write. BeginWrite must therefore run before EndWrite.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class Session : FrameEncoderBase
{

    private Stream m_stream;

    private readonly Dictionary<FrameKey, MemoryStream> m_entries = new Dictionary<FrameKey, MemoryStream>();

    public Session()
    {
    }

    protected override string Extension
    {
        get { return ResourceCache.Lookup(596825572); }
    }

    protected override bool CanEncode(ImageBase image, IImageData data)
    {
        return false;
    }

    protected override bool SupportsMultiPage()
    {
        return false;
    }

    protected override void WriteEntry(EncoderContext.EncoderSettings settings, ColorSpace3 colorSpace, Stream stream, IImageData image, IntRect bounds)
    {
        BitmapSource bitmap = image as BitmapSource;

        MemoryStream encoded = PixelEncoder.Encode((ImageBase)colorSpace, bitmap);

        int bitsPerPixel = bitmap.GetBitsPerPixel();
        // A colour count is only given for depths up to 8 bits: 4 bpp gives 2^4 = 16 and 8 bpp
        // gives 256, while 24 or 32 bpp give 0.
        int colorsUsed = bitsPerPixel <= 8 ? (int)Math.Pow(2, bitsPerPixel) : 0;

        FrameKey key = new FrameKey(((ImageBase)colorSpace).GetWidth(), colorSpace.GetHeight(), colorsUsed, bitsPerPixel);

        // The key records the encoded byte length of its frame.
        key.SetDataSize((int)encoded.Length);


        // Dictionary.Add throws if an equal FrameKey is already held.
        this.m_entries.Add(key, encoded);
    }

    protected override void BeginWrite(ImageBase image, Stream stream, IImageData data, EncoderContext.EncoderSettings settings, IntRect bounds, bool append)
    {

        this.m_stream = stream;
    }

    protected override void EndWrite(bool last, EncoderContext.EncoderSettings settings)
    {

        ChunkSequence.Write(this.m_stream, this.m_entries);
    }
}
