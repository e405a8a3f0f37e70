/*
 * Wraps a stream so that one byte can be inspected without being consumed, and reads the data as a
 * sequence of tagged records. ReadHeaderType peeks the header byte and derives its tag.
 * ReadNextDecoder then consumes the header, reads the body length in one of two header formats,
 * wraps the body in a length-limited stream and builds the record object chosen by the tag. The
 * peeked byte is shared state: ReadByte and Read return it before reading the inner stream again.
 * ChunkedStream keeps record bodies within their length and continues across further chunks when
 * the length is partial.
 */
using System.Diagnostics;
using System.IO;

internal sealed partial class PeekableStream : ByteStreamBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Stream inner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool hasPeeked;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int peekedByte;

    private PeekableStream(Stream inner)
    {
        this.inner = inner;
    }

    /// <summary>
    /// An existing wrapper is reused, so a peeked byte is never split between two wrappers of the
    /// same stream.
    /// </summary>
    internal static PeekableStream Wrap(Stream stream)
    {
        PeekableStream existing = stream as PeekableStream;
        if (existing != null)
        {
            return existing;
        }
        return new PeekableStream(stream);
    }

    public override int ReadByte()
    {
        if (hasPeeked)
        {
            hasPeeked = false;
            return peekedByte;
        }
        return inner.ReadByte();
    }

    /// <summary>
    /// With a pending peek, only that one byte is returned, whatever count is. A peeked end returns
    /// 0 and stays pending, so later reads keep reporting the end.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
        if (!hasPeeked)
        {
            return inner.Read(buffer, offset, count);
        }
        Guard.CheckBuffer(buffer, offset, count);
        if (peekedByte < 0)
        {
            return 0;
        }
        buffer[offset] = (byte)peekedByte;
        hasPeeked = false;
        return 1;
    }

    /// <summary>
    /// These helpers go through this wrapper, so a peeked byte is included in what they read.
    /// </summary>
    public byte[] ReadRemainingBytes()
    {
        return Guard.ReadToEnd(this);
    }

    public void ReadExactly(byte[] buffer, int offset, int count)
    {
        StreamLength.ReadFully(this, buffer, offset, count);
    }

    public void ReadFully(byte[] buffer)
    {
        StreamLength.ReadFully(this, buffer);
    }

    public byte ReadSingleByte()
    {
        return StreamLength.ReadByteOrThrow(this);
    }

    /// <summary>
    /// Repeated calls do not consume anything. The tag is the low six bits of the header byte; when
    /// bit 64 is clear, the low two length bits are dropped. Example: 0x99 (153) gives 153 &amp; 63
    /// = 25, then 25 &gt;&gt; 2 = 6; 0xC2 gives 2. The end of the stream returns -1 cast to the tag
    /// type.
    /// </summary>
    public ByteClass ReadHeaderType()
    {
        if (!hasPeeked)
        {
            try
            {
                peekedByte = inner.ReadByte();
            }
            catch (EndOfStreamException)
            {
                peekedByte = -1;
            }
            hasPeeked = true;
        }
        if (peekedByte < 0)
        {
            return (ByteClass)peekedByte;
        }
        int tag = peekedByte & 63;
        if ((peekedByte & 64) == 0)
        {
            tag >>= 2;
        }
        return (ByteClass)tag;
    }

    /// <summary>
    /// Returns null at the end of the stream, and throws IOException when the header's top bit is
    /// clear or the tag is unknown.
    /// </summary>
    public DefaultPlaceholder ReadNextDecoder()
    {
        PeekableStream body;
        // ReadByte consumes any byte left pending by ReadHeaderType, so peeking first and then
        // decoding reads the header only once.
        int header = ReadByte();
        if (header < 0)
        {
            return null;
        }
        if ((header & 128) == 0)
        {
            throw new IOException(StringTable2.Lookup(-2077981338));
        }
        bool newFormat = (header & 64) != 0;
        uint length;
        ByteClass tag = ByteClass.Reserved;
        bool partial = false;
        if (newFormat)
        {
            tag = (ByteClass)(header & 63);
            StreamLength.LengthFlags flags;
            length = StreamLength.ReadNewFormatLength(this, out flags);
            partial = (flags & StreamLength.LengthFlags.Partial) == StreamLength.LengthFlags.Partial;
        }
        else
        {
            // In the old format, the low two bits choose the length field: one byte, two bytes,
            // four bytes, or 3 for a body of unstated length that runs as a partial body.
            int lengthType = header & 3;
            tag = (ByteClass)((header & 63) >> 2);
            switch (lengthType)
            {
                case 0:
                    length = StreamLength.ReadByteOrThrow(this);
                    break;
                case 1:
                    length = StreamLength.ReadUInt16(this);
                    break;
                case 2:
                    length = StreamLength.ReadUInt32(this);
                    break;
                case 3:
                    length = 0u;
                    partial = true;
                    break;
                default:
                    throw new IOException(StringTable2.Lookup(-2077981307));
            }
        }
        // A partial body with no stated length is read straight from this stream until its end,
        // without a length limit.
        if (length == 0u & partial)
        {
            body = this;
        }
        else
        {
            // The body reads from this same stream, so it must be consumed before the next header
            // is read.
            body = new PeekableStream(new BufferedStream(new ChunkedStream(this, partial, length)));
        }
        switch (tag)
        {
            case ByteClass.Reserved:
                return new BinaryRecord2(body);
            case ByteClass.PublicKeyEncryptedSession:
                return new PublicKeySessionRecord(body);
            case ByteClass.Signature:
                return new BlockHeader(body);
            case ByteClass.SymmetricKeyEncryptedSession:
                return new EncryptionInfo4(body);
            case ByteClass.OnePassSignature:
                return new StreamSink(body);
            case ByteClass.SecretKey:
                return new SecretKeyRecord(body);
            case ByteClass.PublicKey:
                return new SessionContext(body);
            case ByteClass.SecretSubkey:
                return new LayoutRecord(body);
            case ByteClass.CompressedData:
                return new CompressedDataRecord(body);
            case ByteClass.SymmetricEncryptedData:
                return new ReadOnlyWrapper(body);
            case ByteClass.Marker:
                return new PngSignatureRecord(body);
            case ByteClass.LiteralData:
                return new LiteralDataRecord(body);
            case ByteClass.Trust:
                return new RelationProvider(body);
            case ByteClass.UserId:
                return new ByteValue2(body);
            case ByteClass.UserAttribute:
                return new LegacyElement(body);
            case ByteClass.PublicSubkey:
                return new CellValueWriter(body);
            case ByteClass.IntegrityProtectedData:
                return new IntegrityProtectedRecord(body);
            case ByteClass.ModificationDetectionCode:
                return new ModificationDetectionRecord(body);
            case ByteClass.Experimental1:
            case ByteClass.Experimental2:
            case ByteClass.Experimental3:
            case ByteClass.Experimental4:
                return new ExperimentalRecord(tag, body);
            default:
                throw new IOException(StringTable2.Lookup(-2077981217) + tag.ToString());
        }
    }

    /// <summary>
    /// Builds and drops a record for each Marker tag, and returns the first other tag while leaving
    /// its header byte pending.
    /// </summary>
    public ByteClass ReadSkippingPadding()
    {
        ByteClass tag;
        while ((tag = ReadHeaderType()) == ByteClass.Marker)
        {
            ReadNextDecoder();
        }
        return tag;
    }

    /// <summary>
    /// Disposing the wrapper also disposes the wrapped stream.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            inner.Dispose();
        }
        base.Dispose(disposing);
    }

    private sealed partial class ChunkedStream : ByteStreamBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PeekableStream source;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool partial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint remaining;

        internal ChunkedStream(PeekableStream source, bool partial, uint remaining)
        {
            this.source = source;
            this.partial = partial;
            this.remaining = remaining;
        }

        /// <summary>
        /// Throws EndOfStreamException if the source ends while bytes of the chunk remain, and
        /// returns -1 once all chunks are used up.
        /// </summary>
        public override int ReadByte()
        {
            do
            {
                if (remaining > 0u)
                {
                    int value = source.ReadByte();
                    if (value < 0)
                    {
                        throw new EndOfStreamException(StringTable2.Lookup(-2077981358));
                    }
                    remaining--;
                    return value;
                }
            } while (partial && ReadNextChunk());
            return -1;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            Guard.CheckBuffer(buffer, offset, count);
            do
            {
                if (remaining > 0u)
                {
                    // The request is capped at the bytes left in the chunk; for example, count
                    // 4096 with 300 remaining reads at most 300. One source read is made per call,
                    // so fewer bytes than requested can come back.
                    int toRead = (int)((uint)count < remaining ? (uint)count : remaining);
                    int read = source.Read(buffer, offset, toRead);
                    if (read < 1)
                    {
                        throw new EndOfStreamException(StringTable2.Lookup(-2077981358));
                    }
                    remaining -= (uint)read;
                    return read;
                }
            } while (partial && ReadNextChunk());
            return 0;
        }
    }
}
