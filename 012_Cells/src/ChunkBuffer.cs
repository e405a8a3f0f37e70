/*
 * Splits outgoing messages into numbered chunks and sends them as fragments no larger than the
 * transport allows. It also rebuilds incoming fragments into whole chunks by sequence number. The
 * buffer alternates between two phases: Append starts a sending phase and records its chunks in
 * sentChunks, while NextChunk starts a receiving phase and moves the reset pendingChunks into
 * previousChunks. The last outgoing flight is sent again on a timeout, or when the peer has sent
 * its whole previous flight again. Each chunk completed in either direction is also written as one
 * whole record into the current stream, which Rotate and SwapCurrent replace.
 */
using System;
using System.Collections;
using System.IO;

internal sealed partial class ChunkBuffer
{
    private readonly dan transport;
    private hhu current;
    /// <summary>
    /// Reassembly buffers of the flight received before the current one. Fragments landing here
    /// show that the peer is repeating itself. Null until the first swap, and cleared once a newer
    /// chunk completes.
    /// </summary>
    private IDictionary previousChunks;
    private int nextSendSequence;
    /// <summary>
    /// Sequence of the only chunk NextChunk may return next; received chunks are handed out
    /// strictly in this order.
    /// </summary>
    private int nextReceiveSequence;
    /// <summary>
    /// Reassembly buffers for the flight being received, keyed by sequence number.
    /// </summary>
    private IDictionary pendingChunks = StreamUtil.CreateDictionary();
    /// <summary>
    /// Chunks of the current outgoing flight; Resend sends these again.
    /// </summary>
    private IList sentChunks = StreamUtil.CreateArrayList();
    /// <summary>
    /// Starts true. The first NextChunk after sending flips it to false, and the first Append after
    /// receiving flips it back.
    /// </summary>
    private bool sending = true;

    internal ChunkBuffer(BaseMessage message, dan transport)
    {
        this.transport = transport;
        this.current = (hhu) new BroadcastStream();
        ((BroadcastStream) this.current).SetContext(message);
    }

    internal void Rotate() => this.current = this.current.ResolveSubstream();

    internal hhu GetCurrent() => this.current;

    /// <summary>
    /// Returns the stream in use and installs its fork, so later writes go to the fork.
    /// </summary>
    internal hhu SwapCurrent()
    {
        hhu previous = this.current;
        this.current = this.current.Fork();
        return previous;
    }

    internal void Append(byte kind, byte[] data)
    {
        StreamIO.azeb(data.Length);
        // A new outgoing flight drops the chunks of the earlier one, so Resend only replays chunks
        // appended since the last receive.
        if (!this.sending)
        {
            this.TouchPendingKeys();
            this.sending = true;
            this.sentChunks.Clear();
        }
        // Sequence numbers count up across the whole buffer, one per appended chunk.
        int sequence = this.nextSendSequence;
        this.nextSendSequence = sequence + 1;
        ChunkBuffer.ChunkEntry chunk = new ChunkBuffer.ChunkEntry(sequence, kind, data);
        this.sentChunks.Add((object) chunk);
        this.SendFragmented(chunk);
        this.WriteChunk(chunk);
    }

    internal byte[] ReadChunk(byte expectedKind)
    {
        ChunkBuffer.ChunkEntry chunk = this.NextChunk();
        // A chunk of a different kind from the one expected ends the exchange with
        // ProtocolException2(10).
        if (chunk.aumg() != expectedKind)
            throw new ProtocolException2((byte) 10);
        return chunk.aumh();
    }

    internal ChunkBuffer.ChunkEntry NextChunk()
    {
        // On switching to receive, the reset pending buffers become previousChunks so repeated
        // fragments of the peer's previous flight can still be recognised.
        if (this.sending)
        {
            this.sending = false;
            this.SwapPending(StreamUtil.CreateDictionary());
        }
        byte[] buffer = (byte[]) null;
        // Read wait in milliseconds. NextTimeout doubles it after each resend and caps it: 1000,
        // 2000, 4000 … 32000, then 60000.
        int timeout = 1000;
        while (true)
        {
            try
            {
                while (true)
                {
                    // A true akio() aborts with ProtocolException2(90) before any further read.
                    if (this.transport.akio())
                        throw new ProtocolException2((byte) 90);
                    // A chunk that is already complete is returned without reading from the
                    // transport.
                    ChunkBuffer.ChunkEntry ready = this.TakeReadyChunk();
                    if (ready != null)
                        return ready;
                    // The receive buffer grows to the size wpo() reports and is reused across
                    // reads.
                    int length = this.transport.wpo();
                    if (buffer == null || buffer.Length < length)
                        buffer = new byte[length];
                    int received = this.transport.wpo(buffer, 0, length, timeout);
                    // A negative count leaves the inner loop just as an IOException does. Both
                    // lead to a resend and a longer wait.
                    if (received < 0)
                        break;
                    // Uses a window of 16 sequences. When the datagram triggered a resend, the
                    // wait is lengthened too.
                    if (this.ProcessIncoming(16, this.transport.akiq(), buffer, 0, received))
                        timeout = this.NextTimeout(timeout);
                }
            }
            catch (IOException)
            {
            }
            this.Resend();
            timeout = this.NextTimeout(timeout);
        }
    }

    internal void Flush()
    {
        IBufferFiller filler = (IBufferFiller) null;
        // In sending mode the pending buffers are retired into previousChunks. A FlushHandler for
        // this buffer is passed to akip only when such retired buffers exist; otherwise null is
        // passed.
        if (!this.sending)
        {
            this.TouchPendingKeys();
        }
        else
        {
            this.SwapPending((IDictionary) null);
            if (this.previousChunks != null)
                filler = (IBufferFiller) new ChunkBuffer.FlushHandler(this);
        }
        this.transport.akip(filler);
    }

    internal void Commit() => this.current.Flush();

    private int NextTimeout(int timeout) => Math.Min(timeout * 2, 60000);

    private void TouchPendingKeys()
    {
        foreach (int key in this.pendingChunks.Keys)
        {
        }
    }

    private ChunkBuffer.ChunkEntry TakeReadyChunk()
    {
        // Only the buffer for nextReceiveSequence is checked, so chunks that complete early stay
        // in pendingChunks until every earlier one has arrived.
        ByteRangeBuffer buffer = (ByteRangeBuffer) this.pendingChunks[(object) this.nextReceiveSequence];
        if (buffer != null)
        {
            byte[] data = buffer.GetData();
            if (data != null)
            {
                // Once a newer chunk completes, the previous flight no longer needs tracking.
                this.previousChunks = (IDictionary) null;
                return this.WriteChunk(new ChunkBuffer.ChunkEntry(this.nextReceiveSequence++, buffer.GetFill(), data));
            }
        }
        return (ChunkBuffer.ChunkEntry) null;
    }

    private void SwapPending(IDictionary next)
    {
        // Buffers are reset before becoming previousChunks. AllComplete therefore reports true
        // only after the peer has sent every one of them again.
        ChunkBuffer.ResetAll(this.pendingChunks);
        this.previousChunks = this.pendingChunks;
        this.pendingChunks = next;
    }

    private bool ProcessIncoming(int window, int expectedHandshake, byte[] data, int offset, int count)
    {
        bool completedPrevious = false;
        // Each record is a 12-byte header followed by its payload. The header is read as kind at
        // 0, total length at 1, sequence at 4, fragment offset at 6 and fragment length at 9.
        while (count >= 12)
        {
            int fragmentLength = StreamIO.azeb(data, offset + 9);
            int recordLength = fragmentLength + 12;
            // Any of these stops parsing the rest of the datagram: a truncated record, a fragment
            // that runs past its total length, or the wrong handshake flag.
            if (count < recordLength)
                break;
            int totalLength = StreamIO.azeb(data, offset + 1);
            int fragmentOffset = StreamIO.azeb(data, offset + 6);
            if (fragmentOffset + fragmentLength > totalLength)
                break;
            byte kind = StreamIO.azdz(data, offset);
            // Kind 20 maps to 1 and any other kind maps to 0, for comparison with the transport's
            // expected value.
            int isHandshake = kind == 20 ? 1 : 0;
            if (expectedHandshake != isHandshake)
                break;
            int sequence = StreamIO.azea(data, offset + 4);
            // Example with nextReceiveSequence 5 and window 16. Sequences 5 to 20 fill pending
            // buffers, lower ones only fill buffers that already exist in previousChunks, and 21
            // and above are dropped.
            if (sequence < this.nextReceiveSequence + window)
            {
                if (sequence >= this.nextReceiveSequence)
                {
                    ByteRangeBuffer buffer = (ByteRangeBuffer) this.pendingChunks[(object) sequence];
                    if (buffer == null)
                    {
                        // The first fragment of a sequence creates its buffer, sized to the total
                        // length.
                        buffer = new ByteRangeBuffer(kind, totalLength);
                        this.pendingChunks[(object) sequence] = (object) buffer;
                    }
                    buffer.FillRange(kind, totalLength, data, offset + 12, fragmentOffset, fragmentLength);
                }
                else if (this.previousChunks != null)
                {
                    ByteRangeBuffer buffer = (ByteRangeBuffer) this.previousChunks[(object) sequence];
                    if (buffer != null)
                    {
                        buffer.FillRange(kind, totalLength, data, offset + 12, fragmentOffset, fragmentLength);
                        completedPrevious = true;
                    }
                }
            }
            offset += recordLength;
            count -= recordLength;
        }
        // A resend fires only when this datagram touched previous buffers and all of them are now
        // complete. They are then reset again, so the next full repeat triggers another resend.
        bool resend = completedPrevious && ChunkBuffer.AllComplete(this.previousChunks);
        if (resend)
        {
            this.Resend();
            ChunkBuffer.ResetAll(this.previousChunks);
        }
        return resend;
    }

    private void Resend()
    {
        // akis() runs on the transport before every chunk of the current flight is fragmented and
        // sent again.
        this.transport.akis();
        for (int index = 0; index < this.sentChunks.Count; ++index)
            this.SendFragmented((ChunkBuffer.ChunkEntry) this.sentChunks[index]);
    }

    private ChunkBuffer.ChunkEntry WriteChunk(ChunkBuffer.ChunkEntry chunk)
    {
        // Chunks of kind 0 are returned without being written to the stream.
        if (chunk.aumg() != 0)
        {
            byte[] source = chunk.aumh();
            // The header follows the fragment layout, but with offset 0 and fragment length equal
            // to the total, so the chunk is recorded as one unfragmented record.
            byte[] header = new byte[12];
            StreamIO.azdz(chunk.aumg(), header, 0);
            StreamIO.azea(source.Length, header, 1);
            StreamIO.azdz(chunk.aumf(), header, 4);
            StreamIO.azea(0, header, 6);
            StreamIO.azea(source.Length, header, 9);
            ((BlockCipher) this.current).WriteBytes(header, 0, header.Length);
            ((BlockCipher) this.current).WriteBytes(source, 0, source.Length);
        }
        return chunk;
    }

    private void SendFragmented(ChunkBuffer.ChunkEntry chunk)
    {
        // Payload room is what remains after the 12-byte header; below 1 raises
        // ProtocolException2(80). Example: with wpp() at 112 and 250 bytes of data, fragments
        // start at 0, 100 and 200 with lengths 100, 100 and 50.
        int maxFragment = this.transport.wpp() - 12;
        if (maxFragment < 1)
            throw new ProtocolException2((byte) 80);
        int length = chunk.aumh().Length;
        int offset = 0;
        // The do-while still sends one zero-length fragment when the data is empty.
        do
        {
            int fragmentLength = Math.Min(length - offset, maxFragment);
            this.SendFragment(chunk, offset, fragmentLength);
            offset += fragmentLength;
        }
        while (offset < length);
    }

    private void SendFragment(ChunkBuffer.ChunkEntry chunk, int offset, int length)
    {
        // The fragment is sized for header plus payload, filled in header order, then handed to
        // the transport through aumj.
        ChunkBuffer.epq fragment = new ChunkBuffer.epq(12 + length);
        StreamIO.azdz(chunk.aumg(), (Stream) fragment);
        StreamIO.azea(chunk.aumh().Length, (Stream) fragment);
        StreamIO.azdz(chunk.aumf(), (Stream) fragment);
        StreamIO.azea(offset, (Stream) fragment);
        StreamIO.azea(length, (Stream) fragment);
        fragment.Write(chunk.aumh(), offset, length);
        fragment.aumj(this.transport);
    }

    private static bool AllComplete(IDictionary chunks)
    {
        // Also true for an empty dictionary.
        foreach (ByteRangeBuffer buffer in chunks.Values)
        {
            if (buffer.GetData() == null)
                return false;
        }
        return true;
    }

    private static void ResetAll(IDictionary chunks)
    {
        foreach (ByteRangeBuffer buffer in chunks.Values)
            buffer.Reset();
    }

    internal sealed partial class ChunkEntry
    {
        /// <summary>
        /// Immutable record of one chunk's sequence, kind and payload.
        /// </summary>
        private readonly int sequence;
        private readonly byte kind;
        private readonly byte[] data;

        internal ChunkEntry(
          int sequence,
          byte kind,
          byte[] data)
        {
            this.sequence = sequence;
            this.kind = kind;
            this.data = data;
        }
    }

    internal sealed partial class FlushHandler : IBufferFiller
    {
        private readonly ChunkBuffer owner;

        internal FlushHandler(ChunkBuffer owner) => this.owner = owner;
    }
}
