/*
 * Sends and receives numbered records split into fragments. Each fragment has a 12-byte header:
 * kind at 0, total length at 1, 16-bit id at 4, fragment offset at 6 and fragment length at 9.
 * AppendRecord numbers a record, keeps it in sentRecords and sends it. ReceiveRecord starts a
 * retransmit timer, reads the transport and assembles fragments in pending until the record for
 * nextReceiveId is whole. Every record except kinds 0, 3 and 24 is also written unfragmented into
 * buffer. Retransmit resends sentRecords, and Commit or Reset ends a sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
internal sealed partial class PartWriter
{
    internal sealed partial class Record
    {
        private readonly int recordId;

        private readonly short recordKind;

        /// <summary>
        /// The data array is stored by reference, not copied.
        /// </summary>
        private readonly byte[] recordData;

        internal Record(int id, short kind, byte[] data)
        {
            recordId = id;
            recordKind = kind;
            recordData = data;
        }
    }

    internal sealed partial class WriterCallback : IBlockWriter
    {
        private readonly PartWriter owner;

        internal WriterCallback(PartWriter stm)
        {
            owner = stm;
        }
    }

    internal sealed partial class BufferStream : MemoryStream
    {
        /// <summary>
        /// The stream is preallocated to exactly one header plus one fragment.
        /// </summary>
        internal BufferStream(int initialCapacity)
            : base(initialCapacity)
        {
        }
    }

    private PacketTransport transport;

    private RateLimiter timeoutLimiter;

    private IStreamBuffer2 buffer;

    /// <summary>
    /// Maps record ids to reassembly buffers for records not yet delivered, which have ids from
    /// nextReceiveId upward.
    /// </summary>
    private IDictionary<int, FragmentBuffer> pending = new Dictionary<int, FragmentBuffer>();

    /// <summary>
    /// Holds the previous set of pending buffers, used to spot a repeat of that earlier flight. It
    /// is null when there is none.
    /// </summary>
    private IDictionary<int, FragmentBuffer> completed;

    /// <summary>
    /// Holds the records sent since the last receive began. Retransmit resends them as a whole.
    /// </summary>
    private IList<Record> sentRecords = new List<Record>();

    private readonly int initialTimeout;

    /// <summary>
    /// A value of -1, together with a null retransmitLimiter, means no receive is in progress.
    /// </summary>
    private int retransmitTimeout = -1;

    private RateLimiter retransmitLimiter;

    private int nextSendId;

    private int nextReceiveId;

    internal PartWriter(IPacket packet, PacketTransport fibRange, int deadlineTicks, int deadlineMillis, ChunkRecord initialChunk)
    {
        transport = fibRange;
        buffer = new PacketBuffer(packet);
        timeoutLimiter = RateLimiter.Create(deadlineTicks);
        initialTimeout = deadlineMillis;
        // With an initial chunk, the timer starts, the transport session is reset to the chunk id,
        // and a buffer is stored under the chunk's length field. Receiving then resumes at that
        // value plus one, so a length field of 0 gives nextReceiveId 1.
        if (initialChunk != null)
        {
            retransmitTimeout = initialTimeout;
            retransmitLimiter = new RateLimiter(retransmitTimeout);
            long fc = initialChunk.GetId();
            int sca = initialChunk.GetLengthField();
            byte[] data = initialChunk.GetData();
            transport.ResetSession(fc);
            // The body size excludes the 12-byte header.
            FragmentBuffer value = new FragmentBuffer(1, data.Length - 12);
            pending[sca] = value;
            int num = 1;
            nextSendId = num;
            nextReceiveId = sca + 1;
            ((IByteBuffer2)buffer).Write(data, 0, data.Length);
        }
    }

    /// <summary>
    /// Accepts only a single unfragmented message of kind 1 whose fragment offset is 0 and whose
    /// fragment length equals its total length. It returns a read-only stream over the body, or
    /// null otherwise. For example, a length of 20 with a length field of 8 passes, and a length of
    /// 21 does not.
    /// </summary>
    internal static MemoryStream TryOpenPayload(byte[] data, int offset, int length)
    {
        if (length < 12)
        {
            return null;
        }
        short num = ArrayHelper.ReadUInt8(data, offset);
        if (1 != num)
        {
            return null;
        }
        int num2 = ArrayHelper.ReadUInt24(data, offset + 1);
        if (length != 12 + num2)
        {
            return null;
        }
        long num3 = ArrayHelper.ReadUInt24(data, offset + 6);
        if (num3 != 0)
        {
            return null;
        }
        long num4 = ArrayHelper.ReadUInt24(data, offset + 9);
        if (num2 != num4)
        {
            return null;
        }
        return new MemoryStream(data, offset + 12, (int)num2, writable: false);
    }

    /// <summary>
    /// Builds a kind-3 frame whose length field is 3 + data.Length, written at offsets 1 and 9,
    /// with the id and fragment offset left zero. The marker is written at 12 and the data at 14.
    /// For example, 5 bytes of data give a length field of 8 and a 20-byte array.
    /// </summary>
    internal static void WriteRecord(IChecksumWriter wordDoc, long fc, byte[] data)
    {
        ArrayHelper.CheckUInt16(data.Length);
        int num = 3 + data.Length;
        byte[] array = new byte[12 + num];
        ArrayHelper.WriteUInt8(3, array, 0);
        ArrayHelper.WriteUInt24(num, array, 1);
        ArrayHelper.WriteUInt24(num, array, 9);
        ArrayHelper.WriteMarker(EffectFormat.ByteOrderMark, array, 12);
        ArrayHelper.CopyTo(data, array, 14);
        PacketTransport.WriteFrame(wordDoc, fc, array);
    }

    /// <summary>
    /// Restarts receiving at id 1 and drops every buffer and sent record. nextSendId is left as is.
    /// </summary>
    internal void Reset()
    {
        pending = new Dictionary<int, FragmentBuffer>();
        completed = null;
        sentRecords = new List<Record>();
        retransmitTimeout = -1;
        retransmitLimiter = null;
        int num = 1;
        nextReceiveId = num;
        buffer.Flush();
    }

    internal IStreamBuffer2 GetStream()
    {
        return buffer;
    }

    internal void Flush()
    {
        buffer.Close();
    }

    internal void AppendRecord(short id, byte[] data)
    {
        // A record longer than a 24-bit length is rejected before any state changes.
        ArrayHelper.CheckUInt24(data.Length);
        // The first send after a receive clears the old flight, so sentRecords then holds only
        // records sent from here on.
        if (retransmitLimiter != null)
        {
            DrainPending();
            retransmitTimeout = -1;
            retransmitLimiter = null;
            sentRecords.Clear();
        }
        int num = nextSendId;
        nextSendId = num + 1;
        Record record = new Record(num, id, data);
        sentRecords.Add(record);
        SendRecord(record);
        // Buffer writes follow the send, in send order.
        WriteRecordBody(record);
    }

    internal Record ConsumeRecord()
    {
        Record record = ReceiveRecord();
        WriteRecordBody(record);
        return record;
    }

    internal byte[] ReadRecordData(short kind)
    {
        Record record = ReceiveRecord();
        if (record.GetKind() != kind)
        {
            // The kind is checked before anything is written to buffer, so a mismatched record
            // leaves buffer unchanged.
            throw new CodecException2(10);
        }
        WriteRecordBody(record);
        return record.GetData();
    }

    /// <summary>
    /// This method does not write to buffer. Call WriteRecordBody if the record must be included.
    /// </summary>
    internal Record ReadRecord(short kind)
    {
        Record record = ReceiveRecord();
        if (record.GetKind() != kind)
        {
            throw new CodecException2(10);
        }
        return record;
    }

    internal void WriteRecordBody(Record segment)
    {
        short kind = segment.GetKind();
        // Kinds 0, 3 and 24 are never written to buffer.
        switch (kind)
        {
            case 0:
            case 3:
            case 24:
                return;
        }
        byte[] array2 = segment.GetData();
        byte[] array3 = new byte[12];
        ArrayHelper.WriteUInt8(kind, array3, 0);
        ArrayHelper.WriteUInt24(array2.Length, array3, 1);
        ArrayHelper.WriteUInt16(segment.GetId(), array3, 4);
        // The fragment offset is 0 and the fragment length equals the total length, so buffer
        // always holds the whole-record form.
        ArrayHelper.WriteUInt24(0, array3, 6);
        ArrayHelper.WriteUInt24(array2.Length, array3, 9);
        ((IByteBuffer2)buffer).Write(array3, 0, array3.Length);
        ((IByteBuffer2)buffer).Write(array2, 0, array2.Length);
    }

    internal void Commit()
    {
        IBlockWriter match = null;
        // When no receive is in progress, pending becomes null and the old buffers move to
        // completed. A callback is handed over only if such buffers existed.
        if (retransmitLimiter != null)
        {
            DrainPending();
        }
        else
        {
            SwapPending(null);
            if (completed != null)
            {
                match = new WriterCallback(this);
            }
        }
        transport.CommitSession(match);
    }

    /// <summary>
    /// Doubles the value but caps it at 60000: 1000 becomes 2000, and 40000 becomes 60000.
    /// </summary>
    internal static int DoubleCapacity(int v)
    {
        return Math.Min(v * 2, 60000);
    }

    private void DrainPending()
    {
        foreach (int _ in pending.Keys)
        {
        }
    }

    /// <summary>
    /// Returns a record only when the buffer for nextReceiveId is fully assembled. Delivery then
    /// drops completed, because the previous flight can no longer be repeated.
    /// </summary>
    private Record TakeNextRecord()
    {
        if (pending.TryGetValue(nextReceiveId, out var value))
        {
            byte[] array = value.GetData();
            if (array != null)
            {
                completed = null;
                int num = nextReceiveId;
                nextReceiveId = num + 1;
                return new Record(num, value.GetKind(), array);
            }
        }
        return null;
    }

    private Record ReceiveRecord()
    {
        long num = UnixTime.NowUnixMilliseconds();
        // The first receive of a flight starts the timer at initialTimeout and moves the old
        // pending buffers to completed.
        if (retransmitLimiter == null)
        {
            retransmitTimeout = initialTimeout;
            retransmitLimiter = new RateLimiter(retransmitTimeout, num);
            SwapPending(new Dictionary<int, FragmentBuffer>());
        }
        byte[] array = null;
        while (true)
        {
            // A closed transport throws code 90 before any further record is taken.
            if (transport.IsClosed())
            {
                throw new CodecException2(90);
            }
            Record record = TakeNextRecord();
            if (record != null)
            {
                return record;
            }
            if (RateLimiter.IsExhaustedAt(timeoutLimiter, num))
            {
                throw new StoreException(StringTable2.Lookup(-2077824198));
            }
            // The wait is the overall allowance passed through the retransmit timer, and it is
            // never less than 1.
            int num2 = RateLimiter.GetAllowance(timeoutLimiter, num);
            num2 = RateLimiter.GetLimitedCount(num2, retransmitLimiter, num);
            if (num2 < 1)
            {
                num2 = 1;
            }
            int num3 = transport.GetWritableCount();
            if (array == null || array.Length < num3)
            {
                array = new byte[num3];
            }
            int num4 = transport.Read(array, 0, num3, num2);
            // A negative read count is treated as a timeout and causes a resend. Otherwise the
            // bytes are parsed with a window of 16 ids.
            if (num4 < 0)
            {
                Retransmit();
            }
            else
            {
                AcceptFragments(16, transport.GetActiveSessionId(), array, 0, num4);
            }
            num = UnixTime.NowUnixMilliseconds();
        }
    }

    /// <summary>
    /// The outgoing pending buffers are reset and kept as completed, and segStm becomes the new
    /// pending map.
    /// </summary>
    private void SwapPending(IDictionary<int, FragmentBuffer> segStm)
    {
        ResetAll(pending);
        completed = pending;
        pending = segStm;
    }

    private void AcceptFragments(int version, int plcId, byte[] data, int offset, int length)
    {
        bool flag = false;
        while (length >= 12)
        {
            // The size of one fragment is its fragment length plus 12. A truncated fragment, an
            // offset plus length beyond the total, or a session mismatch stops parsing of all
            // remaining bytes.
            long num = ArrayHelper.ReadUInt24(data, offset + 9);
            int continuationOffset = (int)num + 12;
            if (length < continuationOffset)
            {
                break;
            }
            int num2 = ArrayHelper.ReadUInt24(data, offset + 1);
            int num3 = ArrayHelper.ReadUInt24(data, offset + 6);
            if ((long)num3 + num > num2)
            {
                break;
            }
            short kind = ArrayHelper.ReadUInt8(data, offset);
            // Kind 20 maps to session 1 and every other kind maps to session 0. The result must
            // equal plcId.
            int num4 = ((kind == 20) ? 1 : 0);
            if (plcId != num4)
            {
                break;
            }
            int num5 = (int)ArrayHelper.ReadUInt16(data, offset + 4);
            // With nextReceiveId 5 and a window of 16, ids 5 to 20 go to pending and ids below 5
            // go to completed if they are there. Id 21 is dropped.
            if (num5 < nextReceiveId + version)
            {
                if (num5 >= nextReceiveId)
                {
                    if (!pending.TryGetValue(num5, out var value))
                    {
                        value = new FragmentBuffer(kind, num2);
                        pending[num5] = value;
                    }
                    value.AddFragment(kind, num2, data, offset + 12, num3, (int)num);
                }
                else if (completed != null && completed.TryGetValue(num5, out var value2))
                {
                    value2.AddFragment(kind, num2, data, offset + 12, num3, (int)num);
                    flag = true;
                }
            }
            offset += continuationOffset;
            length -= continuationOffset;
        }
        // When an old fragment arrives and the previous flight is fully reassembled again, the
        // earlier flight has been repeated. In that case every sent record is resent, and the
        // buffers are reset for the next repeat.
        if (flag && IsComplete(completed))
        {
            Retransmit();
            ResetAll(completed);
        }
    }

    private void Retransmit()
    {
        transport.RollBackSession();
        foreach (Record record in sentRecords)
        {
            SendRecord(record);
        }
        // Each resend doubles the timeout up to the 60000 cap.
        retransmitTimeout = DoubleCapacity(retransmitTimeout);
        retransmitLimiter = new RateLimiter(retransmitTimeout);
    }

    private void SendRecord(Record segment)
    {
        // The space per fragment is the transport's readable count less the 12-byte header. Code
        // 80 is thrown when no byte fits.
        int num = transport.GetReadableCount() - 12;
        if (num < 1)
        {
            throw new CodecException2(80);
        }
        int num2 = segment.GetData().Length;
        int num3 = 0;
        // The do-while loop sends one zero-length fragment for empty data. For example, 1000 bytes
        // with a limit of 400 go out at offsets 0, 400 and 800, with lengths 400, 400 and 200.
        do
        {
            int num4 = Math.Min(num2 - num3, num);
            SendFragment(segment, num3, num4);
            num3 += num4;
        }
        while (num3 < num2);
    }

    private void SendFragment(Record segment, int innerOffset, int innerMemLength)
    {
        // The header matches WriteRecordBody's header, but carries this fragment's real offset and
        // length.
        int initialCapacity = 12 + innerMemLength;
        BufferStream stream = new BufferStream(initialCapacity);
        ArrayHelper.WriteUInt8(segment.GetKind(), stream);
        ArrayHelper.WriteUInt24(segment.GetData().Length, stream);
        ArrayHelper.WriteUInt16(segment.GetId(), stream);
        ArrayHelper.WriteUInt24(innerOffset, stream);
        ArrayHelper.WriteUInt24(innerMemLength, stream);
        stream.Write(segment.GetData(), innerOffset, innerMemLength);
        stream.SendTo(transport);
    }

    private static bool IsComplete(IDictionary<int, FragmentBuffer> x)
    {
        // An empty map counts as complete.
        foreach (FragmentBuffer value in x.Values)
        {
            if (value.GetData() == null)
            {
                return false;
            }
        }
        return true;
    }

    private static void ResetAll(IDictionary<int, FragmentBuffer> x)
    {
        foreach (FragmentBuffer value in x.Values)
        {
            value.Reset();
        }
    }
}
