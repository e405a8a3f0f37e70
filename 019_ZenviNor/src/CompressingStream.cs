/*
 * Wraps a base stream so that bytes written or read pass through a deflate codec, either
 * compressing or decompressing, in zlib, gzip or headerless form. The first Write or Read fixes
 * the direction in State; after that, a call in the other direction throws. For gzip this class
 * handles the framing itself: it parses the header before the first read, adds the CRC and length
 * trailer when a compressing writer is finished, and checks that trailer at the end of a read.
 * Static helpers run whole byte arrays or strings through any stream built by a caller-supplied
 * factory. The same file also holds small plot, text-command, document-info, letter-spacing and
 * hashing classes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed partial class CompressingStream : Stream
{
    protected internal CompressionMode4 Mode;
    /// <summary>
    /// Created lazily by GetCodec on the first Write or Read, and set back to null by EndCodec.
    /// </summary>
    [DeepSnapshot]
    protected internal ZlibStream Codec;
    /// <summary>
    /// Stays Undefined until the first Write (which sets Writer) or the first Read (which sets
    /// Reader); WriteInput and Read both throw if the other direction already claimed the stream.
    /// </summary>
    protected internal CompressingStream.CompressionMode2 State = CompressingStream.CompressionMode2.Undefined;
    protected internal FlushMode FlushMode;
    protected internal CompressionFormat Format;
    protected internal bool LeaveOpen;
    protected internal CompressionLevel Level;
    protected internal byte[] Buffer;
    /// <summary>
    /// Size of the work buffer that GetWorkBuffer allocates on first use; changing it only has an
    /// effect before that first call.
    /// </summary>
    protected internal int BufferSize = 8192;
    /// <summary>
    /// One-byte scratch array reused by ReadZeroTerminatedString so it can read the base stream a
    /// byte at a time.
    /// </summary>
    protected internal byte[] SingleByte = new byte[1];
    protected internal Stream BaseStream;
    protected internal StreamFlags Dictionary;
    protected internal CancellationToken Cancellation;
    [DeepSnapshot]
    private Crc32Calculator2 crc;
    protected internal string FileName;
    protected internal string Comment;
    protected internal DateTime ModificationTime;
    /// <summary>
    /// Set by Read from ReadGzipHeader; a value of 0 means the base stream was empty.
    /// </summary>
    protected internal int HeaderLength;
    /// <summary>
    /// Becomes true once a base-stream read returns 0 bytes, and then stops any further refill
    /// attempts in Read.
    /// </summary>
    private bool inputExhausted;

    public CompressingStream(Stream stream, CompressionMode4 mode, CompressionLevel level, CompressionFormat format, bool leaveOpen)
    {
        FlushMode = FlushMode.None;
        BaseStream = stream;
        LeaveOpen = leaveOpen;
        Mode = mode;
        Format = format;
        Level = level;
        if (format == CompressionFormat.Gzip)
        {
            crc = new Crc32Calculator2();
        }
    }

    /// <summary>
    /// Returns 0 instead of throwing when no CRC is kept, that is for any format other than gzip.
    /// </summary>
    internal int GetChecksum()
    {
        if (crc == null)
        {
            return 0;
        }
        return crc.GetValue();
    }

    public CancellationToken GetCancellation()
    {
        return Cancellation;
    }

    public void SetCancellation(CancellationToken cancellation)
    {
        Cancellation = cancellation;
    }

    protected internal bool IsCompressing()
    {
        return Mode == CompressionMode4.Compress;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        WriteInput(new ByteBuffer10(buffer), offset, count);
    }

    /// <summary>
    /// Hands the caller's bytes to the codec as its input. It then drains the codec into the work
    /// buffer and writes every produced chunk to BaseStream until the input is used up. The CRC is
    /// updated over the bytes exactly as passed in, before the state check.
    /// </summary>
    public void WriteInput(ByteBuffer10 input, int offset, int count)
    {
        if (crc != null)
        {
            crc.Update(input.nP40CHMQEmdgpZnEFRRKzy(), offset, count);
        }
        if (State == CompressingStream.CompressionMode2.Undefined)
        {
            State = CompressingStream.CompressionMode2.Writer;
        }
        else if (State != CompressingStream.CompressionMode2.Writer)
        {
            throw new InflateException(ResourceStrings2.GetString(-923383588));
        }
        // A zero-length write still claims Writer state but never touches the codec.
        if (count == 0)
        {
            return;
        }
        GetCodec().SetStream(input);
        Codec.SetStreamOffset(offset);
        Codec.SetAvailableBytes(count);
        bool done = false;
        do
        {
            Cancellation.ThrowIfCancellationRequested();
            Codec.SetBuffer(GetWorkBuffer());
            Codec.SetBufferOffset(0);
            // The pending count starts at the full buffer length, so after each codec step
            // Buffer.Length minus the pending count is the number of bytes produced.
            Codec.SetPendingCount(Buffer.Length);
            int result = IsCompressing() ? Codec.Deflate(FlushMode) : Codec.Inflate(FlushMode);
            switch (result)
            {
                // Codes 0 and 1 count as progress; any other code throws with the codec's header
                // text added to the message.
                case 0:
                case 1:
                    break;
                default:
                    throw new InflateException((IsCompressing() ? ResourceStrings2.GetString(-923383622) : ResourceStrings2.GetString(-923276934)) + ResourceStrings2.GetString(-923383679) + Codec.GetHeaderText());
            }
            BaseStream.Write(Buffer, 0, Buffer.Length - Codec.GetPendingCount());
            // The loop stops only when all input is consumed and the codec left room in the
            // buffer. For example, 3000 bytes produced into 8192 leaves 5192 pending and ends the
            // loop, while a full buffer (0 pending) loops again because more output may still be
            // queued.
            done = Codec.GetAvailableBytes() == 0 && Codec.GetPendingCount() != 0;
            if (Format == CompressionFormat.Gzip && !IsCompressing())
            {
                // When decompressing gzip, the last 8 input bytes are the trailer, which the codec
                // does not consume, so the loop stops with those 8 bytes left over.
                done = Codec.GetAvailableBytes() == 8 && Codec.GetPendingCount() != 0;
            }
        }
        while (!done);
    }

    /// <summary>
    /// Ends a writer by draining the codec with the Finish flush mode and then writing the gzip
    /// trailer. For a gzip reader it instead checks the trailer against the CRC and output length.
    /// It must run after the last Write so that the trailer follows all compressed data.
    /// </summary>
    private void FinishStream()
    {
        if (Codec == null)
        {
            return;
        }
        if (State == CompressingStream.CompressionMode2.Writer)
        {
            bool done = false;
            do
            {
                Codec.SetBuffer(GetWorkBuffer());
                Codec.SetBufferOffset(0);
                Codec.SetPendingCount(Buffer.Length);
                int result = IsCompressing() ? Codec.Deflate(FlushMode.Finish) : Codec.Inflate(FlushMode.Finish);
                switch (result)
                {
                    case 1:
                    case 0:
                        break;
                    default:
                        throw new InflateException((IsCompressing() ? ResourceStrings2.GetString(-923383622) : ResourceStrings2.GetString(-923276934)) + ResourceStrings2.GetString(-923383679) + Codec.GetHeaderText());
                }
                // With Finish, a step can produce nothing, so an empty write to the base stream is
                // skipped.
                if (Buffer.Length - Codec.GetPendingCount() > 0)
                {
                    BaseStream.Write(Buffer, 0, Buffer.Length - Codec.GetPendingCount());
                }
                done = Codec.GetAvailableBytes() == 0 && Codec.GetPendingCount() != 0;
                if (Format == CompressionFormat.Gzip && !IsCompressing())
                {
                    done = Codec.GetAvailableBytes() == 8 && Codec.GetPendingCount() != 0;
                }
            }
            while (!done);
            Flush();
            if (Format == CompressionFormat.Gzip)
            {
                if (IsCompressing())
                {
                    // The trailer is the CRC of all uncompressed input and then its length, 4
                    // bytes each, in the byte order that BitConverter gives.
                    int checksum = crc.GetValue();
                    BaseStream.Write(BitConverter.GetBytes(checksum), 0, 4);
                    // The length is kept modulo 2^32: for example, 5,000,000,000 bytes becomes
                    // 705,032,704.
                    int totalLength = (int)(crc.GetTotalLength() & 4294967295L);
                    BaseStream.Write(BitConverter.GetBytes(totalLength), 0, 4);
                }
                else
                {
                    // A gzip stream that was used for decompression through Write is rejected here
                    // instead of getting a trailer check.
                    throw new InflateException(ResourceStrings2.GetString(-923383347));
                }
            }
        }
        else if (State == CompressingStream.CompressionMode2.Reader && Format == CompressionFormat.Gzip)
        {
            if (!IsCompressing())
            {
                // When the codec produced no output, nothing was decompressed, so the trailer
                // check is skipped.
                if (Codec.GetTotalOut() != 0)
                {
                    byte[] trailer = new byte[8];
                    // The raw inflater leaves the 8-byte gzip trailer in its input, or only its
                    // start when the trailer spans two input chunks; the rest is then read from the
                    // base stream. A short or longer trailer throws before the checksum and length
                    // are compared.
                    int buffered = Codec.GetAvailableBytes();
                    int available = buffered < 8 ? buffered + BaseStream.Read(trailer, buffered, 8 - buffered) : buffered;
                    if (available != 8)
                    {
                        throw new InflateException(string.Format(ResourceStrings2.GetString(-923383366), available));
                    }
                    // The buffered part is read from the codec's own input buffer at its current
                    // offset, because those bytes were already taken from the base stream.
                    Codec.GetStream().Read(trailer, Codec.GetStreamOffset(), buffered);
                    int expectedChecksum = BitConverter.ToInt32(trailer, 0);
                    int actualChecksum = crc.GetValue();
                    int expectedLength = BitConverter.ToInt32(trailer, 4);
                    // Compared modulo 2^32, in the same way the length is written on the
                    // compressing side.
                    int actualLength = (int)(Codec.GetTotalOut() & 4294967295L);
                    if (actualChecksum != expectedChecksum)
                    {
                        throw new InflateException(string.Format(ResourceStrings2.GetString(-923383437), actualChecksum, expectedChecksum));
                    }
                    if (actualLength != expectedLength)
                    {
                        throw new InflateException(string.Format(ResourceStrings2.GetString(-923383504), actualLength, expectedLength));
                    }
                }
            }
            else
            {
                throw new InflateException(ResourceStrings2.GetString(-923383052));
            }
        }
    }

    private byte[] GetWorkBuffer()
    {
        if (Buffer == null)
        {
            Buffer = new byte[BufferSize];
        }
        return Buffer;
    }

    /// <summary>
    /// Builds the codec on first use for the chosen mode. Only the Zlib format asks the codec for
    /// its own header; gzip framing is done by this class around a headerless stream.
    /// </summary>
    private ZlibStream GetCodec()
    {
        if (Codec == null)
        {
            bool withHeader = Format == CompressionFormat.Zlib;
            Codec = new ZlibStream();
            if (Mode == CompressionMode4.Decompress)
            {
                Codec.InitializeInflate(withHeader);
            }
            else
            {
                // The value must be set on the codec before InitializeDeflate, because
                // initialization is the step that reads the codec's settings.
                Codec.aksd = Dictionary;
                Codec.InitializeDeflate(Level, withHeader);
            }
        }
        return Codec;
    }

    /// <summary>
    /// Ends the codec in the way that matches the mode and drops it, so that a later GetCodec
    /// builds a new one.
    /// </summary>
    private void EndCodec()
    {
        if (GetCodec() == null)
        {
            return;
        }
        if (IsCompressing())
        {
            Codec.FinishDeflate();
        }
        else
        {
            Codec.FinishInflate();
        }
        Codec = null;
    }

    public override void Flush()
    {
        BaseStream.Flush();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotImplementedException();
    }

    public override void SetLength(long value)
    {
        BaseStream.SetLength(value);
    }

    /// <summary>
    /// Reads single bytes until a 0 byte, which is not kept, and decodes the collected bytes with
    /// GzipFilterStream.flvy. If the base stream ends before the terminator, this throws.
    /// </summary>
    private string ReadZeroTerminatedString()
    {
        MemoryStream memoryStream = new MemoryStream();
        bool done = false;
        do
        {
            if (BaseStream.Read(SingleByte, 0, 1) != 1)
            {
                throw new InflateException(ResourceStrings2.GetString(-923383133));
            }
            if (SingleByte[0] == 0)
            {
                done = true;
            }
            else
            {
                memoryStream.WriteByte(SingleByte[0]);
            }
        }
        while (!done);
        byte[] bytes = memoryStream.ToArray();
        return GzipFilterStream.flvy.GetString(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// Parses a gzip member header: the fixed 10 bytes, then the optional fields selected by the
    /// flag byte. It returns 0 only when the base stream is already at its end, which Read treats
    /// as empty output. The returned count covers the 10 fixed bytes and the extra field, but not
    /// the name, comment or header-CRC bytes.
    /// </summary>
    private int ReadGzipHeader()
    {
        int totalRead = 0;
        byte[] header = new byte[10];
        int read = BaseStream.Read(header, 0, header.Length);
        if (read == 0)
        {
            return 0;
        }
        if (10 != read)
        {
            throw new InflateException(ResourceStrings2.GetString(-923383159));
        }
        // These are the gzip magic bytes 31 and 139 followed by compression method 8, which is
        // deflate; any other value throws.
        if (31 != header[0] || 139 != header[1] || 8 != header[2])
        {
            throw new InflateException(ResourceStrings2.GetString(-923383190));
        }
        // Bytes 4 to 7 hold the modification time as seconds since the Unix epoch.
        int seconds = BitConverter.ToInt32(header, 4);
        ModificationTime = GzipFilterStream.UnixEpoch.AddSeconds(seconds);
        totalRead += read;
        // The later optional reads reuse header indices 0 and 1 only, so the flag byte at index 3
        // stays intact for the checks that follow.
        if ((header[3] & 4) == 4)
        {
            read = BaseStream.Read(header, 0, 2);
            totalRead += read;
            // The extra-field length is stored low byte first: for example, bytes 16 and 1 give 16
            // + 256 = 272.
            short extraLength = (short)(header[0] + header[1] * 256);
            byte[] extra = new byte[extraLength];
            read = BaseStream.Read(extra, 0, extra.Length);
            if (read != extraLength)
            {
                throw new InflateException(ResourceStrings2.GetString(-922965084));
            }
            totalRead += read;
        }
        if ((header[3] & 8) == 8)
        {
            FileName = ReadZeroTerminatedString();
        }
        if ((header[3] & 16) == 16)
        {
            Comment = ReadZeroTerminatedString();
        }
        // The two header-CRC bytes are read and skipped, not checked.
        if ((header[3] & 2) == 2)
        {
            BaseStream.Read(header, 0, 2);
        }
        return totalRead;
    }

    /// <summary>
    /// Fills the caller's buffer directly from the codec's output, refilling the codec's input from
    /// BaseStream into the work buffer whenever it runs dry. In Compress mode it compresses while
    /// reading; in Decompress mode it inflates. The returned count is the output produced, and the
    /// CRC is updated over that output so that FinishStream can check the gzip trailer.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
        if (State == CompressingStream.CompressionMode2.Undefined)
        {
            if (!BaseStream.CanRead)
            {
                throw new InflateException(ResourceStrings2.GetString(-923383663));
            }
            State = CompressingStream.CompressionMode2.Reader;
            // Starting with no available input makes the first loop pass refill from the base
            // stream.
            GetCodec().SetAvailableBytes(0);
            if (Format == CompressionFormat.Gzip)
            {
                HeaderLength = ReadGzipHeader();
                // An empty base stream reads as empty output instead of being an error.
                if (HeaderLength == 0)
                {
                    return 0;
                }
            }
        }
        if (State != CompressingStream.CompressionMode2.Reader)
        {
            throw new InflateException(ResourceStrings2.GetString(-923383681));
        }
        if (count == 0)
        {
            return 0;
        }
        // Once input is exhausted in Compress mode, the final block has already been flushed, so
        // every later read returns 0.
        if (inputExhausted && IsCompressing())
        {
            return 0;
        }
        if (buffer == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-922965102));
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922965145));
        }
        if (offset < buffer.GetLowerBound(0))
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922965140));
        }
        if (offset + count > buffer.GetLength(0))
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922965135));
        }
        int result = 0;
        Codec.SetBuffer(buffer);
        Codec.SetBufferOffset(offset);
        Codec.SetPendingCount(count);
        Codec.SetStream(new ByteBuffer10(GetWorkBuffer()));
        do
        {
            // The codec's input is refilled only after it has consumed everything it had, and
            // never after the base stream has ended.
            if (Codec.GetAvailableBytes() == 0 && !inputExhausted)
            {
                Codec.SetStreamOffset(0);
                Codec.SetAvailableBytes(BaseStream.Read(Buffer, 0, Buffer.Length));
                Codec.SetStream(new ByteBuffer10(GetWorkBuffer()));
                if (Codec.GetAvailableBytes() == 0)
                {
                    inputExhausted = true;
                }
            }
            result = IsCompressing() ? Codec.Deflate(FlushMode) : Codec.Inflate(FlushMode);
            // Once input is exhausted, this code from the codec ends the read with 0 bytes instead
            // of throwing.
            if (inputExhausted && -5 == result)
            {
                return 0;
            }
            switch (result)
            {
                case 0:
                case 1:
                    break;
                default:
                    throw new InflateException(string.Format(ResourceStrings2.GetString(-923383806), IsCompressing() ? ResourceStrings2.GetString(-923383622) : ResourceStrings2.GetString(-923276934), result, Codec.GetHeaderText()));
            }
            // The loop breaks without producing anything when the stream has ended (result 1) or
            // no input remains, and the pending count still equals the full count.
            if ((inputExhausted || 1 == result) && Codec.GetPendingCount() == count)
            {
                break;
            }
        }
        while (Codec.GetPendingCount() > 0 && (!inputExhausted && result == 0));
        if (Codec.GetPendingCount() > 0)
        {
            if (result == 0)
            {
                Codec.GetAvailableBytes();
            }
            // When compressing and the base stream has ended, a Finish step flushes the last
            // compressed block into the remaining output space.
            if (inputExhausted && IsCompressing())
            {
                result = Codec.Deflate(FlushMode.Finish);
                switch (result)
                {
                    case 0:
                    case 1:
                        break;
                    default:
                        throw new InflateException(string.Format(ResourceStrings2.GetString(-923383313), result, Codec.GetHeaderText()));
                }
            }
        }
        // This is the number of bytes written into the caller's buffer: for example, a count of
        // 4096 with 1000 still pending gives 3096.
        result = count - Codec.GetPendingCount();
        if (crc != null)
        {
            crc.Update(buffer, offset, result);
        }
        return result;
    }

    public override bool CanRead
    {
        get
        {
            return BaseStream.CanRead;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return BaseStream.CanSeek;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return BaseStream.CanWrite;
        }
    }

    public override long Length
    {
        get
        {
            return BaseStream.Length;
        }
    }

    public override long Position
    {
        get
        {
            throw new NotImplementedException();
        }
        set
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Encodes the text as UTF-8 and compresses it at BestCompression through a stream made by the
    /// factory. The result is read from the memory stream only after the compressor is disposed, so
    /// that whatever the compressor writes on disposal is included.
    /// </summary>
    public static byte[] CompressString(string text, CompressingStream.StreamFactoryWithContext factory)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
        using (MemoryStream memoryStream = new MemoryStream(4096))
        {
            using (Stream stream = factory(memoryStream, CompressionMode4.Compress, CompressionLevel.BestCompression))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            return memoryStream.ToArray();
        }
    }

    /// <summary>
    /// Decompresses through a stream made by the factory in 4096-byte reads until a read returns 0.
    /// It then rewinds the collected output and decodes it as UTF-8.
    /// </summary>
    public static string DecompressToString(byte[] data, CompressingStream.StreamFactory factory)
    {
        byte[] array = new byte[4096];
        using (MemoryStream memoryStream = new MemoryStream(4096))
        {
            using (MemoryStream input = new MemoryStream(data))
            {
                using (Stream stream = factory(input, CompressionMode4.Decompress))
                {
                    int read;
                    while ((read = stream.Read(array, 0, array.Length)) != 0)
                    {
                        memoryStream.Write(array, 0, read);
                    }
                }
                memoryStream.Seek(0L, SeekOrigin.Begin);
                return new StreamReader(memoryStream, System.Text.Encoding.UTF8).ReadToEnd();
            }
        }
    }

    /// <summary>
    /// Like CompressString but for raw bytes; the result is likewise taken only after the
    /// compressing stream is disposed.
    /// </summary>
    public static byte[] CompressBytes(byte[] data, CompressingStream.StreamFactoryWithContext factory)
    {
        using (MemoryStream memoryStream = new MemoryStream(4096))
        {
            using (Stream stream = factory(memoryStream, CompressionMode4.Compress, CompressionLevel.BestCompression))
            {
                stream.Write(data, 0, data.Length);
            }
            return memoryStream.ToArray();
        }
    }

    /// <summary>
    /// Like DecompressToString but returns the collected bytes instead of decoding them as text.
    /// </summary>
    public static byte[] DecompressBytes(byte[] data, CompressingStream.StreamFactory factory)
    {
        byte[] array = new byte[4096];
        using (MemoryStream memoryStream = new MemoryStream(4096))
        {
            using (MemoryStream input = new MemoryStream(data))
            {
                using (Stream stream = factory(input, CompressionMode4.Decompress))
                {
                    int read;
                    while ((read = stream.Read(array, 0, array.Length)) != 0)
                    {
                        memoryStream.Write(array, 0, read);
                    }
                }
                return memoryStream.ToArray();
            }
        }
    }

    /// <summary>
    /// Lets the static decompression helpers work with any stream type that can be built from a
    /// base stream and a mode.
    /// </summary>
    internal delegate Stream StreamFactory(Stream stream, CompressionMode4 mode);

    /// <summary>
    /// Lets the static compression helpers choose the compression level when the stream is built.
    /// </summary>
    internal delegate Stream StreamFactoryWithContext(Stream stream, CompressionMode4 mode, CompressionLevel level);
}

internal sealed class ParsedResult : ElementSource2
{
    [SpecialName]
    internal override NodeKind6 GetElement()
    {
        return NodeKind6.Parsed;
    }
}

internal sealed class PltWedgeCommand : KindBase
{
    [SpecialName]
    internal override OperationCode GetKind()
    {
        return OperationCode.Ew;
    }

    /// <summary>
    /// Reads three or four numeric parameters: radius, start angle, sweep angle and an optional
    /// fourth angle. A non-numeric parameter, or a total count outside 3 to 4, is reported through
    /// buau and leaves item null. A positive radius gives a wedge; any other radius gives a point
    /// at the position from auas. The item is returned, and a second instance built from the same
    /// values is added to the scale settings between Suspend and Resume.
    /// </summary>
    internal override void BuildItem(ref PltPlotProperties properties, out PltPlotObject item)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462606));
        }
        item = null;
        int count = 0;
        double radius = 0.0;
        double startAngle = 0.0;
        double sweepAngle = 0.0;
        double chordAngle = 0.0;
        count = 0;
        foreach (object current in bual())
        {
            // Parameters past the fourth are still counted but not read, so that the range check
            // below can reject them.
            count++;
            if (count == 1)
            {
                NumericValue first = current as NumericValue;
                if (first == null)
                {
                    buau(string.Format(ResourceStrings2.GetString(-923462771), count, current));
                    return;
                }
                radius = first.GetValue();
            }
            if (count == 2)
            {
                NumericValue second = current as NumericValue;
                if (second == null)
                {
                    buau(string.Format(ResourceStrings2.GetString(-923462771), count, current));
                    return;
                }
                startAngle = second.GetValue();
            }
            if (count == 3)
            {
                NumericValue third = current as NumericValue;
                if (third == null)
                {
                    buau(string.Format(ResourceStrings2.GetString(-923462771), count, current));
                    return;
                }
                sweepAngle = third.GetValue();
            }
            if (count != 4)
            {
                continue;
            }
            NumericValue fourth = current as NumericValue;
            if (fourth == null)
            {
                buau(string.Format(ResourceStrings2.GetString(-923462771), count, current));
                return;
            }
            chordAngle = fourth.GetValue();
        }
        if (count < 3 || count > 4)
        {
            buau(string.Format(ResourceStrings2.GetString(-923462698), count));
            return;
        }
        properties.GetScaleSettings().Suspend();
        // A radius of exactly 0 (or a negative one) leads to the point branch.
        if (radius > 0.0)
        {
            if (count == 3)
            {
                item = new PltPlotWedge(properties, radius, startAngle, sweepAngle);
                properties.GetScaleSettings().Add(new PltPlotWedge(properties, radius, startAngle, sweepAngle));
            }
            else if (count == 4)
            {
                item = new PltPlotWedge(properties, radius, startAngle, sweepAngle, chordAngle);
                properties.GetScaleSettings().Add(new PltPlotWedge(properties, radius, startAngle, sweepAngle, chordAngle));
            }
        }
        else
        {
            PltPlotProperties pointProperties = properties;
            float x = properties.GetLineProperties().auas().GetX();
            Offset2D position = properties.GetLineProperties().auas();
            item = new PltPlotPoint(pointProperties, x, position.GetY());
            PlotBuffer plotBuffer = properties.GetScaleSettings();
            PltPlotProperties addedProperties = properties;
            float addedX = properties.GetLineProperties().auas().GetX();
            Offset2D addedPosition = properties.GetLineProperties().auas();
            plotBuffer.Add(new PltPlotPoint(addedProperties, addedX, addedPosition.GetY()));
        }
        properties.GetScaleSettings().Resume();
    }
}

internal sealed class PltPenCommand : CommandParserBase
{
    [SpecialName]
    internal override int GetCommandCode()
    {
        return '=';
    }

    [SpecialName]
    internal override bool RequiresPayload()
    {
        return true;
    }

    /// <summary>
    /// Never parses anything: it always returns false.
    /// </summary>
    internal override bool TryParse(IEnumerator<ByteFlagValue> values, NumberDecoder decoder, ref int position, ref int length, PltPlotProperties properties)
    {
        return false;
    }

    /// <summary>
    /// Matches only the '=' code, 61, and then returns a new instance instead of this one.
    /// </summary>
    protected override bool TryMatch(int code, out CommandParserBase parser)
    {
        parser = null;
        if (GetCommandCode() == code)
        {
            parser = new PltPenCommand();
            return true;
        }
        return false;
    }
}

internal sealed class PltMatrixCommand : NamedReference
{
    /// <summary>
    /// Pops one item that must be an array of exactly six numbers and passes those numbers to cqri
    /// on the current context. Every failure throws with the same message. When the reader or its
    /// context is null, the method returns without popping anything.
    /// </summary>
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null || reader.GetCurrentContext() == null)
        {
            return;
        }
        if (reader.GetItemCount() < 1)
        {
            throw new Exception(ResourceStrings2.GetString(-923441263));
        }
        TypedValue[] array;
        if (!TypedValue.TryGetArray(reader.PopItem(), out array))
        {
            throw new Exception(ResourceStrings2.GetString(-923441263));
        }
        if (6 != array.Length)
        {
            throw new Exception(ResourceStrings2.GetString(-923441263));
        }
        double[] values = new double[6];
        for (int i = 0; i < array.Length; i++)
        {
            if (!TypedValue.TryGetDouble(array[i], out values[i]))
            {
                throw new Exception(ResourceStrings2.GetString(-923441263));
            }
        }
        reader.GetCurrentContext().cqri(values);
    }
}

internal sealed class PltLabelPrefixCommand : NamedReference
{
    /// <summary>
    /// Pops the prefix (the top item) and then the text, and both must be non-empty strings. If the
    /// text starts with the prefix, it pushes the remainder, the prefix and true. Otherwise it
    /// pushes the text and false. For example, text "abc" with prefix "ab" pushes "c", "ab", true.
    /// </summary>
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }
        if (reader.GetItemCount() < 2)
        {
            throw new Exception(ResourceStrings2.GetString(-923441960));
        }
        StringValue2 prefixValue = reader.PopItem() as StringValue2;
        StringValue2 textValue = reader.PopItem() as StringValue2;
        if (prefixValue == null || textValue == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923441960));
        }
        string text = textValue.GetText();
        string text2 = prefixValue.GetText();
        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(text2))
        {
            throw new Exception(ResourceStrings2.GetString(-923441960));
        }
        if (text.StartsWith(text2))
        {
            string text3 = text.Substring(text2.Length);
            reader.PushItem(new StringValue2(text3));
            reader.PushItem(new StringValue2(text2));
            reader.PushItem(new BooleanValue(true));
        }
        else
        {
            reader.PushItem(new StringValue2(text));
            reader.PushItem(new BooleanValue(false));
        }
    }
}

/// <summary>
/// The setters are private, so the six values are fixed when the object is constructed.
/// </summary>
internal sealed class DocumentInfo
{
    private string title;
    private string author;
    private string subject;
    private string keywords;
    private string creator;
    private string producer;

    public DocumentInfo(string title, string author, string subject, string keywords, string creator, string producer)
    {
        SetTitle(title);
        SetAuthor(author);
        SetSubject(subject);
        SetKeywords(keywords);
        SetCreator(creator);
        SetProducer(producer);
    }

    public string GetTitle()
    {
        return title;
    }

    private void SetTitle(string value)
    {
        title = value;
    }

    public string GetAuthor()
    {
        return author;
    }

    private void SetAuthor(string value)
    {
        author = value;
    }

    public string GetSubject()
    {
        return subject;
    }

    private void SetSubject(string value)
    {
        subject = value;
    }

    public string GetKeywords()
    {
        return keywords;
    }

    private void SetKeywords(string value)
    {
        keywords = value;
    }

    public string GetCreator()
    {
        return creator;
    }

    private void SetCreator(string value)
    {
        creator = value;
    }

    public string GetProducer()
    {
        return producer;
    }

    private void SetProducer(string value)
    {
        producer = value;
    }
}

internal sealed class LetterSpacingSetting : SymbolReferenceReader
{
    /// <summary>
    /// Shared by all instances and built once in the static constructor; CreateLookup returns this
    /// same object, so any change to it is seen everywhere.
    /// </summary>
    private static Registry2<CodedValue> values;

    static LetterSpacingSetting()
    {
        values = new Registry2<CodedValue>();
        // The single registered entry maps to the same value that GetDefaultValue returns.
        values.droj(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.fjsu);
    }

    [SpecialName]
    public override string GetSettingName()
    {
        return ResourceStrings2.GetString(-923513670);
    }

    [SpecialName]
    public override CssProperty GetSpacingKind()
    {
        return CssProperty.LetterSpacing;
    }

    [SpecialName]
    public override bool IsEnabledByDefault()
    {
        return true;
    }

    public override CodedValue GetDefaultValue()
    {
        return StyleCatalog.Primitives2.fjsu;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return values;
    }
}

internal sealed class StringHash
{
    /// <summary>
    /// Computes the 32-bit FNV-1a hash over the string's UTF-16 chars, using the offset basis
    /// 2166136261 and the prime 16777619. Multiplication wraps modulo 2^32. A null string gives 0,
    /// while an empty string gives the offset basis. For example, "a" gives 0xE40C292C.
    /// </summary>
    internal static uint ComputeFnv1aHash(string text)
    {
        uint hash = 0u;
        if (text != null)
        {
            hash = 2166136261u;
            for (int i = 0; i < text.Length; i++)
            {
                hash = (text[i] ^ hash) * 16777619u;
            }
        }
        return hash;
    }
}
