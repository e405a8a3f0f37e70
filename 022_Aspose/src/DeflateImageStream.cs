/// <summary>
/// Buffers an image's scanlines through a deflate stream held in memory. With no input data it
/// compresses whatever Store writes; with data it decompresses for Load. A two-byte prefix is
/// written before the deflate data when compressing and skipped when decompressing. CreateBuffer
/// closes the compressor, so it comes after the last Store.
/// </summary>
internal sealed class DeflateImageStream : ScanlineBuffer {
    private System.IO.MemoryStream stream;
    private System.IO.Compression.DeflateStream deflateStream;
    public DeflateImageStream(byte[] data, Aspose.PSD.Size size, int stride) : base(size, stride) {
        if (data == null) {
            InitializeCompression();
            return;
        }
        InitializeDecompression(data);
    }
    protected override bool IsUncompressed {
        get {
            return false;
        }
    }
    /// <summary>
    /// The deflate stream leaves the memory stream open, so ToArray still works after Close; a
    /// stream holding only the two prefix bytes yields an empty array.
    /// </summary>
    public override byte[] CreateBuffer() {
        deflateStream.Close();
        byte[] result = stream.Length == 2L ? new byte[0] : stream.ToArray();
        return result;
    }
    internal override void Load(byte[] buffer) {
        Aspose.PSD.Size size = Size();
        // The read target is height times stride, and its size is checked before reading.
        long length = (long)size.Height * Stride();
        PsdStringIO.ValidateAllocationSize(length);
        int read = 0;
        int count;
        // One Read may return less, so reads repeat; data that ends before one full image of
        // scanlines throws, because each Load must fill exactly that.
        while (read < length && (count = deflateStream.Read(buffer, read, (int)length - read)) > 0) {
            read += count;
        }
        if (read != length) {
            throw new System.Exception(StringTable.DecodeString(2109638415));
        }
    }
    internal override void Store(byte[] buffer) {
        deflateStream.Write(buffer, 0, buffer.Length);
    }
    private void InitializeCompression() {
        stream = new System.IO.MemoryStream();
        stream.WriteByte(72);
        stream.WriteByte(137);
        deflateStream = new System.IO.Compression.DeflateStream(stream, System.IO.Compression.CompressionMode.Compress, true);
    }
    private void InitializeDecompression(byte[] data) {
        stream = new System.IO.MemoryStream(data);
        stream.ReadByte();
        stream.ReadByte();
        deflateStream = new System.IO.Compression.DeflateStream(stream, System.IO.Compression.CompressionMode.Decompress, true);
    }
}
