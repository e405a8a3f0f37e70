/*
 * Writes a zlib stream in three parts: a two-byte header, the compressed data and a big-endian
 * Adler-32 trailer. Compression uses the framework DeflateStream for the recommended level and a
 * CodecStream at the given level otherwise. Process compresses each raw block and updates the
 * running checksum over the uncompressed bytes. Finish must follow the last block to flush the
 * compressor and append the trailer. CreateState and RestoreState save and reload the output,
 * compressor and checksum together so writing can resume from a saved point.
 */
using System.IO;
using System.IO.Compression;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class ZlibStreamWriter :
    DisposableObject,
    IPartialRawDataLoader, ICacheHolder
{
    /// <summary>
    /// Zlib (DEFLATE) compressor
    /// </summary>
    private readonly DeflateStream deflateStream;

    /// <summary>
    /// Exactly one of the two compressors is created, chosen by useCodecStream.
    /// </summary>
    private readonly CodecStream codecStream;

    private bool useCodecStream;

    private readonly Stream output;

    // Adler-32 checksum
    private ushort checksumHigh;

    /// <summary>
    /// Adler-32 starts with a low sum of 1 and a high sum of 0.
    /// </summary>
    private ushort checksumLow = 1;
    /// <summary>
    /// Initializes a new instance of the <see cref="ZlibStreamWriter"/> class.
    /// </summary>
    public ZlibStreamWriter(Stream stream, PngCompressionLevel level)
    {
        // write zlib header
        stream.WriteByte(120); // CM is "8"
        stream.WriteByte(156); // FLEVEL = 2

        if (level == PngCompressionLevel.DeflateRecomended)
        {
            // leaveOpen is true so that disposing the compressor in Finish leaves the output open
            // for the checksum trailer.
            deflateStream = new DeflateStream(stream, CompressionMode.Compress, true);
        }
        else
        {
            // The enum's numeric value is cast straight to CodecContext2, so the two sets of
            // values must line up.
            var compressionLevel = (int)level;
            useCodecStream = true;
            codecStream = new CodecStream(stream, CompressionMode2.Compress, (CodecContext2)compressionLevel, true);
        }

        output = stream;
    }

    public void Finish()
    {
        if (useCodecStream)
        {
            codecStream.Flush();
            codecStream.Dispose();
        }
        else
        {
            deflateStream.Flush();
            deflateStream.Dispose();
        }

        // The trailer is big-endian, high sum first. For example, high 0x1234 and low 0x0001 give
        // the bytes 12 34 00 01.
        output.WriteByte((byte)(checksumHigh >> 8));
        output.WriteByte((byte)checksumHigh);
        output.WriteByte((byte)(checksumLow >> 8));
        output.WriteByte((byte)checksumLow);
        output.Flush();
    }

    public void Process(Rectangle rectangle, byte[] rawData, Point bufferOffset, Point stride)
    {
        if (useCodecStream)
        {
            codecStream.Write(rawData, 0, rawData.Length);
        }
        else
        {
            deflateStream.Write(rawData, 0, rawData.Length);
        }

        // calc Adler-32 checksum
        uint checksum = Adler32Checksum.csed((uint)((checksumHigh << 16) | checksumLow), rawData, 0, rawData.Length);
        checksumLow = (ushort)checksum;
        checksumHigh = (ushort)(checksum >> 16);
    }

    public void Process(Rectangle rectangle, byte[] rawData, Point bufferOffset, Point stride,
        LoadOptions loadOptions)
    {
        // This overload always throws NotSupportedException; only the four-argument Process writes
        // data.
        throw new System.NotSupportedException();
    }

    public object CreateState()
    {
        // The output's state is null when the output is not an ICacheHolder.
        var streamState = (output as ICacheHolder)?.CreateState();
        object state = streamState;
        var exportState = new SavedStateHolder();
        exportState.SetState(state);
        // Only the active compressor is captured, so a state restores into a writer using the same
        // mode.
        exportState.SetWrapper(TypeMemberPair.FromObject(useCodecStream ? (object)codecStream : deflateStream));
        exportState.ChecksumHigh = checksumHigh;
        exportState.ChecksumLow = checksumLow;
        return exportState;
    }

    public void RestoreState(object state)
    {
        var exportState = state as SavedStateHolder;
        if (exportState == null)
        {
            // Anything other than a SavedStateHolder is ignored without error.
            return;
        }

        if (output is ICacheHolder saver)
        {
            saver.RestoreState(exportState.GetState());
        }

        checksumHigh = exportState.ChecksumHigh;
        checksumLow = exportState.ChecksumLow;

        if (useCodecStream)
        {
            exportState.GetWrapper().SaveTo(codecStream);
        }
        else
        {
            exportState.GetWrapper().SaveTo(deflateStream);
        }
    }

    /// <summary>
    /// Releases the managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (useCodecStream)
        {
            codecStream?.Dispose();
        }
        else
        {
            deflateStream?.Dispose();
        }
        // Disposal also flushes and disposes the output stream, whereas Finish only flushes it.
        output.Flush();
        output.Dispose();
    }
    #region ExportState class to save compressor state

    private sealed class SavedStateHolder
    {
        private object state;
        private TypeMemberPair wrapper;
        public ushort ChecksumHigh;
        public ushort ChecksumLow;
        public object GetState() { return this.state; }
        public void SetState(object value) { state = value; }
        public TypeMemberPair GetWrapper() { return this.wrapper; }
        public void SetWrapper(TypeMemberPair value) { wrapper = value; }
    }
    #endregion
}
