/*
 * Helpers for reading binary media and compressed data. TelraraStreamProperties2 parses a
 * stream-properties record: it maps the stream-type GUID to an enum, reads the fixed fields, then
 * hands type-specific data to the audio or video parser or keeps it as raw bytes. CountingStream2
 * wraps another stream and passes every byte read or written through a CRC calculator, whose
 * running total serves as Position and enforces an optional read limit. DecodingStreamReader
 * checks a version word, loads a code tree, then reads records that each have a code and a 64-bit
 * length, decoding one symbol per character. IndexTriple and ScoreHelper are small value and
 * arithmetic helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Metadata.Formats.Video;

#pragma warning disable 618
/// <summary>
/// Immutable holder for three integers, set once in the constructor.
/// </summary>
internal sealed class IndexTriple
{
    private readonly int _octA;

    private readonly int _octB;

    private readonly int _octC;

    public IndexTriple(int octA, int octB, int octC)
    {
        this._octA = octA;
        this._octB = octB;
        this._octC = octC;
    }

    public int GetFirstValue()
    {
        return this._octA;
    }

    public int GetSecondValue()
    {
        return this._octB;
    }

    public int GetThirdValue()
    {
        return this._octC;
    }

    /// <summary>
    /// Plain int addition, which wraps on overflow unless run in a checked context.
    /// </summary>
    public int GetFirstPlusSecond()
    {
        return this.GetFirstValue() + this.GetSecondValue();
    }
}

internal abstract class ScoreHelper : ItemDescriptor
{
    /// <summary>
    /// Builds a 16-bit value with b1 as the high byte and b2 as the low byte. For example, (0x12,
    /// 0x34) gives 0x1234, which is 4660.
    /// </summary>
    internal static int CombineBytes(byte b1, byte b2)
    {
        return (b1 & byte.MaxValue) << 8 | b2 & byte.MaxValue;
    }

    /// <summary>
    /// Adjusts y according to x. An x of zero lowers y by 10, an x from 32 to 255 or equal to 10
    /// raises it by 10, and any other x leaves it as is. The result is then clamped to 0..100. For
    /// example, x=65, y=95 gives 105, clamped to 100; x=0, y=5 gives -5, clamped to 0.
    /// </summary>
    internal static int AdjustScore(int x, int y)
    {
        if (x == 0)
            y -= 10;
        else if (x >= 32 && x <= (int)byte.MaxValue || x == 10)
            y += 10;
        if (y < 0)
            y = 0;
        else if (y > 100)
            y = 100;
        return y;
    }
}

internal sealed class TelraraStreamProperties2 : SerializableBase
{
    private TelraraStreamType streamType;

    private Guid errorCorrectionGuid;

    private ulong timeOffset;

    /// <summary>
    /// Declared byte count of the type-specific block. It bounds the read only for types other than
    /// audio and video.
    /// </summary>
    private uint typeSpecificDataLength;

    private uint errorCorrectionDataLength;

    private ushort flags;

    private StreamTypeBase typeSpecificData;

    private byte[] errorCorrectionData;

    public static readonly Guid ObjectGuid = new Guid("B7DC0791-A9B7-11CF-8EE6-00C00C205365");
    /// <summary>
    /// A GUID not listed here leaves the stream type as Undefined.
    /// </summary>
    private static readonly Dictionary<Guid, TelraraStreamType> TelraraStreamTypeGuidMap = new Dictionary<Guid, TelraraStreamType>()
    {
      {
        new Guid("F8699E40-5B4D-11CF-A8FD-00805F5C442B"),
        TelraraStreamType.Audio
      },
      {
        new Guid("BC19EFC0-5B4D-11CF-A8FD-00805F5C442B"),
        TelraraStreamType.Video
      },
      {
        new Guid("59DACFC0-59E6-11D0-A3AC-00A0C90348F6"),
        TelraraStreamType.Command
      },
      {
        new Guid("B61BE100-5B4E-11CF-A8FD-00805F5C442B"),
        TelraraStreamType.Jfif
      },
      {
        new Guid("35907DE0-E415-11CF-A917-00805F5C442B"),
        TelraraStreamType.DegradableJpeg
      },
      {
        new Guid("91BD222C-F21C-497A-8B6D-5AA86BFC0185"),
        TelraraStreamType.FileTransfer
      },
      {
        new Guid("3AFB65E2-47EF-40F2-AC2C-70A90D71D343"),
        TelraraStreamType.Binary
      },
      {
        new Guid("776257D4-C627-41CB-8F81-7AC7FF1C40CC"),
        TelraraStreamType.WebStreamMediaSubtype
      },
      {
        new Guid("DA1E6B13-8359-4050-B398-388E965BF00C"),
        TelraraStreamType.WebStreamFormat
      }
    };

    public override Guid ClassId()
    {
        return TelraraStreamProperties2.ObjectGuid;
    }

    public TelraraStreamType GetStreamType()
    {
        return this.streamType;
    }

    private void SetStreamType(TelraraStreamType value)
    {
        this.streamType = value;
    }

    public Guid GetErrorCorrectionGuid()
    {
        return this.errorCorrectionGuid;
    }

    private void SetErrorCorrectionGuid(Guid value)
    {
        this.errorCorrectionGuid = value;
    }

    public ulong GetTimeOffset()
    {
        return this.timeOffset;
    }

    private void SetTimeOffset(ulong value)
    {
        this.timeOffset = value;
    }

    public uint GetTypeSpecificDataLength()
    {
        return this.typeSpecificDataLength;
    }

    private void SetTypeSpecificDataLength(uint value)
    {
        this.typeSpecificDataLength = value;
    }

    public uint GetErrorCorrectionDataLength()
    {
        return this.errorCorrectionDataLength;
    }

    private void SetErrorCorrectionDataLength(uint value)
    {
        this.errorCorrectionDataLength = value;
    }

    public ushort GetFlags()
    {
        return this.flags;
    }

    private void SetFlags(ushort value)
    {
        this.flags = value;
    }

    public StreamTypeBase GetTypeSpecificData()
    {
        return this.typeSpecificData;
    }

    private void SetTypeSpecificData(StreamTypeBase value)
    {
        this.typeSpecificData = value;
    }

    public byte[] GetErrorCorrectionData()
    {
        return this.errorCorrectionData;
    }

    private void SetErrorCorrectionData(byte[] value)
    {
        this.errorCorrectionData = value;
    }

    /// <summary>
    /// The field order is fixed: type GUID, error-correction GUID, 64-bit time offset, two 32-bit
    /// lengths, 16-bit flags, then 4 skipped bytes. After that come the type-specific block and the
    /// error-correction block.
    /// </summary>
    protected override void ReadProperties(BinaryStreamReader parser)
    {
        Guid key = parser.ReadGuid();
        TelraraStreamType type = TelraraStreamType.Undefined;
        // An unknown GUID keeps Undefined and falls through to the default branch below, which
        // stores raw bytes.
        if (TelraraStreamProperties2.TelraraStreamTypeGuidMap.ContainsKey(key))
            type = TelraraStreamProperties2.TelraraStreamTypeGuidMap[key];
        this.SetStreamType(type);
        this.SetErrorCorrectionGuid(parser.ReadGuid());
        this.SetTimeOffset(parser.ReadUInt64());
        this.SetTypeSpecificDataLength(parser.ReadUInt32());
        this.SetErrorCorrectionDataLength(parser.ReadUInt32());
        this.SetFlags(parser.ReadUInt16());
        // Skips the 4 bytes that sit between the flags and the type-specific data.
        parser.SeekRelative(4L);
        switch (type)
        {
            // The audio and video parsers consume their own data. The declared type-specific
            // length does not limit them, so the error-correction read starts wherever they stop.
            case TelraraStreamType.Audio:
                this.SetTypeSpecificData(TelraraStreamProperties.ReadFrom(parser));
                break;
            case TelraraStreamType.Video:
                this.SetTypeSpecificData(VideoStreamInfo.ReadFrom(parser));
                break;
            // Any other type, including Undefined, keeps exactly the declared number of bytes,
            // uninterpreted.
            default:
                TelraraStreamInfo obj = new TelraraStreamInfo(type);
                obj.SetData(ReadBlock(parser, this.GetTypeSpecificDataLength()));
                this.SetTypeSpecificData(obj);
                break;
        }
        this.SetErrorCorrectionData(ReadBlock(parser, this.GetErrorCorrectionDataLength()));
    }

    /// <summary>
    /// A length up to 64 KiB is read in a single call. A larger length is read in 64 KiB pieces
    /// that are appended to a MemoryStream. For example, 150000 bytes is read as 65536, 65536 and
    /// 18928.
    /// </summary>
    private static byte[] ReadBlock(BinaryStreamReader parser, uint length)
    {
        const uint ChunkSize = 65536;
        if (length <= ChunkSize)
            return parser.ReadBytes(length);
        using (MemoryStream buffer = new MemoryStream())
        {
            uint remaining = length;
            while (remaining > 0)
            {
                uint count = Math.Min(remaining, ChunkSize);
                byte[] chunk = parser.ReadBytes(count);
                buffer.Write(chunk, 0, chunk.Length);
                // A short chunk means the source ran out. Reading stops and the bytes gathered so
                // far are returned, so the result can be shorter than length.
                if (chunk.Length < count)
                    break;
                remaining -= count;
            }
            return buffer.ToArray();
        }
    }
}

internal sealed class CountingStream2 : Stream, IDisposable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal Stream innerStream;

    private CountingStream2(bool leaveOpen, long length, Stream actualStream, Crc32Calculator3 crc)
    {
        this.innerStream = actualStream;
        this._crc = crc ?? new Crc32Calculator3();
        this._length = length;
        this._leaveOpen = leaveOpen;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly long NO_LENGTH = -99L;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Crc32Calculator3 _crc;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool _leaveOpen;

    /// <summary>
    /// NO_LENGTH (-99) means no limit: reads are not capped, and Length reports the inner stream's
    /// length.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private long _length = NO_LENGTH;

    /// <summary>
    /// The total comes from the CRC calculator, so bytes read and bytes written both add to it.
    /// </summary>
    public long GetBytesCounted()
    {
        return this._crc.GetTotalLength();
    }

    public int GetCountedByte()
    {
        return this._crc.GetCrc32();
    }

    public bool GetLeaveOpen()
    {
        return this._leaveOpen;
    }

    public void SetLeaveOpen(bool value)
    {
        this._leaveOpen = value;
    }

    /// <summary>
    /// With a limit set, this returns 0 once the counted total reaches the limit, and otherwise
    /// trims the request to the remainder. For example, with a limit of 100, 90 counted and 50
    /// requested, at most 10 bytes are read.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
        int length = count;
        if(_length != NO_LENGTH)
        {
            if (this._crc.GetTotalLength() >= this._length)
                return 0;
            long num = this._length - this._crc.GetTotalLength();
            if (num<( count))
                length = (int)num;
        }
        int num1 = this.innerStream.Read(buffer, offset, length);
        // Only the bytes the inner stream actually returned are fed to the CRC, so both the count
        // and the checksum match the delivered data.
        if(num1 > 0)
        {
            this._crc.UpdateBlock(buffer, offset, num1);
        }
        return num1;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        int num = count;

        if (num > 0)
        {
            // Every written byte is added to the CRC and the count before being passed to the
            // inner stream.
            this._crc.UpdateBlock(buffer, offset, count);
        }
        this.innerStream.Write(buffer, offset, count);
    }

    public override bool CanRead
    {
        get
        {
            return this.innerStream.CanRead;
        }
    }

    /// <summary>
    /// Position is derived from counted bytes and cannot be moved, so seeking is reported as
    /// unsupported, and Seek, the Position setter and SetLength all throw.
    /// </summary>
    public override bool CanSeek
    {
        get
        {
            return false;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return this.innerStream.CanWrite;
        }
    }

    public override void Flush()
    {
        this.innerStream.Flush();
    }

    public override long Length
    {
        get
        {
            if (this._length == NO_LENGTH)
            {
                return this.innerStream.Length;
            }
            return this._length;
        }
    }

    public override long Position
    {
        get
        {
            return this._crc.GetTotalLength();
        }
        set
        {
            throw new NotSupportedException();
        }
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException();
    }

    public override void SetLength(long value)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Explicit disposal goes through Close, so the leaveOpen rule also applies to using blocks.
    /// </summary>
    void System.IDisposable.Dispose()
    {
        this.Close();
    }

    public override void Close()
    {
        base.Close();
        // The inner stream is closed only when leaveOpen is false, which leaves ownership with the
        // caller otherwise.
        if (!this._leaveOpen)
            this.innerStream.Close();
    }
}

internal sealed class DecodingStreamReader
{
    /// <summary>
    /// Number of characters in the current record, set by ReadCode.
    /// </summary>
    private long length;

    /// <summary>
    /// Characters of the current record already consumed by Read. It is reset to zero by ReadCode.
    /// </summary>
    private long byteOffset;

    private InflateInputStream fileStream;

    /// <summary>
    /// Starts the next record. It returns -1 when no 4 bytes remain and the buffer cannot be
    /// refilled. Otherwise it reads a 32-bit code, then a 64-bit length as a low half followed by a
    /// high half. For example, halves 16 and 0 give a length of 16.
    /// </summary>
    public int ReadCode()
    {
        if (this.fileStream.GetBytePosition() + 4 >= this.fileStream.GetBytesRead() && !this.fileStream.RefillBuffer())
            return -1;
        int code = this.fileStream.PeekInt32();
        // The stream must not end between the code and the length, so running out of data here
        // throws instead of returning -1.
        if (this.fileStream.GetBytePosition() >= this.fileStream.GetBufferEnd() && !this.fileStream.RefillBuffer())
            throw new InvalidDataException(string.Format("Premature termination of stream."));
        // The cast to uint before widening stops a low half with its top bit set from being
        // sign-extended into the high 32 bits.
        this.length = (long)(uint)this.fileStream.PeekInt32();
        this.length = this.length | (long)this.fileStream.PeekInt32() << 32;
        this.byteOffset = 0L;
        if (this.fileStream.GetBytePosition() < this.fileStream.GetBufferEnd() || this.fileStream.RefillBuffer())
            return code;
        throw new InvalidDataException(string.Format("Premature termination of stream."));
    }

    /// <summary>
    /// Reads and checks the header at once, so a stream with the wrong version or a bad tree fails
    /// here in the constructor.
    /// </summary>
    public DecodingStreamReader(Stream streamInput)
    {
        this.fileStream = new InflateInputStream(streamInput, new byte[2000000]);
        this.verifyVersion();
    }

    /// <summary>
    /// Decodes up to len characters of the current record into data starting at pos, one symbol
    /// each. It returns 0 once the record is used up, and the caller must then call ReadCode before
    /// reading more.
    /// </summary>
    public int Read(char[] data, int pos, int len)
    {
        long num = this.length - this.byteOffset;
        int len1 = (int)(num < len ? num : len);
        if (len1 == 0)
            return 0;
        for (int index = 0; index < len1; ++index)
            data[index + pos] = (char)this.fileStream.DecodeSymbol();
        this.byteOffset += len1;
        // At the end of a record the bit position is aligned to a byte, so the next ReadCode reads
        // whole integers.
        if (this.byteOffset == this.length)
            this.fileStream.AlignToByte();
        return len1;
    }

    public bool IsEndOfStream()
    {
        return this.byteOffset >= this.length;
    }

    /// <summary>
    /// The version word must be 1. The code tree is then read and installed as the decoding table.
    /// </summary>
    private void verifyVersion()
    {
        int requiredVersion = 1;
        int version;
        if ((version = this.fileStream.PeekInt32()) != 1)
        {
            throw new InvalidDataException(string.Format("Invalid format version: {0}. Required: {1}.",
                version, requiredVersion));
        }
        TreeNode table = TreeNode.ReadTree(this.fileStream);
        this.fileStream.SetTable(table);
        // This many bytes are held back at the buffer's end, where ReadCode compares the position
        // against BufferEnd. The count is the tree's maximum depth divided by 8, plus one, with a
        // minimum of 4. For example, depth 20 gives 3, raised to 4, and depth 40 gives 6.
        int num = table.MaxDepth() / 8 + 1;
        if (num < 4)
            num = 4;
        this.fileStream.SetBufferEnd(this.fileStream.GetBuffer().Length - num);
        // Aligns to a byte after the tree so the first ReadCode starts on whole bytes.
        this.fileStream.AlignToByte();
    }
}
#pragma warning restore 618
