/*
 * Compresses or decompresses raw pixel rows with a DeflateStream over an in-memory buffer; which
 * one depends on whether the constructor data is null. In write mode, two header bytes are written
 * first, ApplyData feeds rows in, and GetData closes the stream and returns the buffer. In read
 * mode, the two header bytes are skipped and ReadPixels fills a whole image's worth of rows.
 */
using System.IO;
using System.IO.Compression;
using SelneNo;

internal sealed class DeflateRowCodec : PixelBuffer2
{
    private System.IO.MemoryStream buffer;

    private DeflateStream deflateStream;

    /// <summary>
    /// Null data selects compression; any array, even an empty one, selects decompression.
    /// </summary>
    public DeflateRowCodec(byte[] data, Size size, int bitsPerPixel) : base(size, bitsPerPixel)
    {
        if (data is null)
        {
            this.InitializeCompressor();
            return;
        }

        this.InitializeDecompressor(data);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected override bool IsDataReference()
    {
        return false;
    }

    public override byte[] GetData()
    {
        // Closing flushes the final compressed block; the buffer was passed with leaveOpen true,
        // so it stays readable. A length of exactly 2 means nothing follows the header bytes, and
        // an empty array is returned.
        this.deflateStream.Close();
        if (this.buffer.Length != 2L)
        {
            return this.buffer.ToArray();
        }

        return new byte[0];
    }

    internal override void ReadPixels(byte[] data)
    {
        // Store decoded data info the given array
        Size size = this.GetSize();
        long count = size.Height * (long)this.GetRowBytes();
        PsdStrings.CheckAllocationSize(count);
        int total = 0;
        while (total < count)
        {
            // Read may return fewer bytes than asked, so the loop runs until height × row bytes
            // are filled (for example, 10 rows of 12 bytes gives 120). A zero return before that
            // means the data ended early, and the loop throws.
            int read = this.deflateStream.Read(data, total, (int)count - total);
            if (read <= 0)
            {
                throw new global::System.Exception("[DeflateDecoder] corrupted stream.");
            }

            total += read;
        }
    }

    internal override void ApplyData(byte[] data)
    {
        this.deflateStream.Write(data, 0, data.Length);
    }

    private void InitializeCompressor()
    {
        this.buffer = new MemoryStream();
        this.buffer.WriteByte((byte)0x48);
        this.buffer.WriteByte((byte)0x89);
        this.deflateStream = new DeflateStream(this.buffer, CompressionMode.Compress, true);
    }

    private void InitializeDecompressor(byte[] data)
    {
        this.buffer = new MemoryStream(data);
        this.buffer.ReadByte();
        this.buffer.ReadByte();
        this.deflateStream = new DeflateStream(this.buffer, CompressionMode.Decompress, true);
    }
}
