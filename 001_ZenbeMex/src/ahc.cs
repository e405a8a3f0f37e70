/*
 * Gathers several unrelated internal types. The largest, PacketTransport, frames, encodes and
 * decodes records with a 13-byte header: content type at offset 0, version at 1, epoch at 3, a
 * 48-bit sequence at 5 and the fragment length at 11. It keeps current, pending, read, write and
 * previous sessions, which the handshake code moves through BeginPendingSession, the change
 * records and CommitSession, and it splits datagrams that hold several records through a byte
 * queue. LineBoxBuilder pairs horizontal and vertical segments into cell rectangles, and
 * TransformPipeline rotates shapes around a pivot while it nests shape groups. The smaller types
 * are a four-part key compared by value, a library reference record that reads and writes itself,
 * a field switch node that classifies switch text, and a factory of binary-field elements.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
/// <summary>
/// Holds four BorderLine2 parts. The parameterless constructor leaves each part at BorderLine2's
/// default, while Default fills them from fixed values through the private constructor.
/// </summary>
internal sealed class ProtectionKey
{
    internal BorderLine2 part1 = new BorderLine2();
    internal BorderLine2 part2 = new BorderLine2();
    internal BorderLine2 part3 = new BorderLine2();
    internal BorderLine2 part4 = new BorderLine2();
    internal ProtectionKey()
    {
    }
    private ProtectionKey(int first, int second, int third, int fourth)
    {
        part1 = new BorderLine2(first);
        part2 = new BorderLine2(second);
        part3 = new BorderLine2(third);
        part4 = new BorderLine2(fourth);
    }
    /// <summary>
    /// One instance is shared by every user, and its parts are mutable internal fields, so changing
    /// a part of Default changes it for all callers; take Duplicate() first.
    /// </summary>
    internal static readonly ProtectionKey Default = new ProtectionKey(3163, 3163, 18437, 18437);
    /// <summary>
    /// Compares by value: null gives false and the same reference gives true. Otherwise every part
    /// must match its counterpart by dkyj, checked in order and stopping at the first mismatch.
    /// </summary>
    public bool SameAs(ProtectionKey d)
    {
        if (d == null)
        {
            return false;
        }
        if (this == (object)d)
        {
            return true;
        }
        return part1.dkyj(d.part1) && part2.dkyj(d.part2) && part3.dkyj(d.part3) && part4.dkyj(d.part4);
    }
    /// <summary>
    /// Builds a new key whose four parts are the results of each part's dkyj().
    /// </summary>
    internal ProtectionKey Duplicate()
    {
        return new ProtectionKey
        {
            part1 = part1.dkyj(),
            part2 = part2.dkyj(),
            part3 = part3.dkyj(),
            part4 = part4.dkyj()
        };
    }
}
/// <summary>
/// Sits between a caller and inner. Read pulls records from inner, checks and decodes them with the
/// session chosen by the record's epoch, and returns the payloads. OnDataReceived is the outgoing
/// path and encodes the caller's bytes into records written to inner. When an internal step returns
/// -1 it means "drop this record and keep reading", not end of stream.
/// </summary>
internal sealed class PacketTransport : qgm, IChecksumSource2, IChecksumWriter, IFlushable
{
    private readonly IPacket packet;
    private readonly IDocumentPart2 observer;
    private readonly qgm inner;
    private readonly ByteQueue pending = new ByteQueue();
    private readonly object sendLock = new object();
    /// <summary>
    /// closed is set once CloseInternal has run. aborted stops CloseInternal from sending its code
    /// 0 alert.
    /// </summary>
    private volatile bool closed;
    private volatile bool aborted;
    /// <summary>
    /// localId starts null and is fixed from the version of the first acceptable record in
    /// ProcessRecord. SendRecord sends nothing until remoteId has been set.
    /// </summary>
    private volatile EffectFormat localId;
    private volatile EffectFormat remoteId;
    /// <summary>
    /// active is set when any record of at least 13 bytes arrives or ResetSession runs. Flush and
    /// CloseWithCode send alerts only while it is set.
    /// </summary>
    private volatile bool active;
    private volatile bool handshaking;
    private volatile int maxPayload;
    /// <summary>
    /// currentSession is the committed session and pendingSession the one being set up. readSession
    /// and writeSession point at whichever of them each direction uses, so the two directions can
    /// switch at different change records.
    /// </summary>
    private ljl currentSession;
    private ljl pendingSession;
    private ljl readSession;
    private ljl writeSession;
    /// <summary>
    /// retransmitWriter, previousSession and previousSessionTimer belong together. CommitSession
    /// sets them, and they are cleared together when the timer runs out or application data arrives
    /// after the handshake.
    /// </summary>
    private IBlockWriter retransmitWriter;
    private ljl previousSession;
    private RateLimiter previousSessionTimer;
    private IChunkSource renewalSource;
    private bool renewalResponder;
    /// <summary>
    /// renewalRequest is the request still waiting for an answer. renewalDelay starts at -1 and is
    /// the resend interval, which PartWriter.dkyx recomputes on each resend.
    /// </summary>
    private mez renewalRequest;
    private int renewalDelay = -1;
    private RateLimiter renewalTimer;
    private RateLimiter retryTimer;
    internal PacketTransport(IPacket packet, IDocumentPart2 observer, qgm inner)
    {
        this.packet = packet;
        this.observer = observer;
        this.inner = inner;
        handshaking = true;
        // Creates an epoch 0 session with a 13-byte header in both directions and no connection
        // id. Reads and writes both use it until the pending session takes over.
        currentSession = new ljl(0, kji.cizy, 13, 13);
        pendingSession = null;
        readSession = currentSession;
        writeSession = currentSession;
        SetMaxPayload(16384);
    }
    /// <summary>
    /// Checks a candidate first record without any session state. It needs content type 22, a
    /// version accepted by epkj.eplc, epoch 0, a fragment length from 1 to 16384, the whole
    /// fragment present and a first fragment byte of 1. It returns the fragment length, or -1; for
    /// example, a 60-byte buffer with length field 47 passes the size check because 13 + 47 = 60.
    /// </summary>
    internal static int ParseHeader(byte[] buffer, int offset, int length)
    {
        if (length < 13)
        {
            return -1;
        }
        short contentType = ArrayHelper.awyk(buffer, offset);
        if (22 != contentType)
        {
            return -1;
        }
        EffectFormat version = ArrayHelper.awyn(buffer, offset + 1);
        if (!EffectFormat.epkj.eplc(version))
        {
            return -1;
        }
        int epoch = ArrayHelper.awyi(buffer, offset + 3);
        if (epoch != 0)
        {
            return -1;
        }
        int fragmentLength = ArrayHelper.awyi(buffer, offset + 11);
        if (fragmentLength < 1 || fragmentLength > 16384)
        {
            return -1;
        }
        if (length < 13 + fragmentLength)
        {
            return -1;
        }
        short messageType = ArrayHelper.awyk(buffer, offset + 13);
        if (1 != messageType)
        {
            return -1;
        }
        return fragmentLength;
    }
    /// <summary>
    /// Builds an unencoded epoch 0, type 22 record. The header fields go at offsets 0, 1, 3, 5 and
    /// 11, the payload is copied after the 13-byte header, and the whole frame reaches writer in a
    /// single call.
    /// </summary>
    internal static void WriteFrame(IChecksumWriter writer, long sequence, byte[] payload)
    {
        ArrayHelper.awyg(payload.Length);
        byte[] frame = new byte[13 + payload.Length];
        ArrayHelper.awyf(22, frame, 0);
        ArrayHelper.awyf(EffectFormat.epkj, frame, 1);
        ArrayHelper.awyg(0, frame, 3);
        ArrayHelper.awyg(sequence, frame, 5);
        ArrayHelper.awyg(payload.Length, frame, 11);
        Array.Copy(payload, 0, frame, 13, payload.Length);
        SendRaw(writer, frame, 0, frame.Length);
    }
    private static void SendRaw(IChecksumWriter writer, byte[] buffer, int offset, int length)
    {
        writer.OnDataReceived(buffer, offset, length);
    }
    internal bool IsClosed()
    {
        return closed;
    }
    /// <summary>
    /// Passes the same sequence to the current session's cqat and to its cqay tracker. It also
    /// marks the transport active, so later closes send alerts.
    /// </summary>
    internal void ResetSession(long sequence)
    {
        active = true;
        currentSession.cqat(sequence);
        currentSession.cqay().bzuu(sequence);
    }
    internal void SetMaxPayload(int value)
    {
        maxPayload = value;
    }
    internal int GetActiveSessionId()
    {
        return readSession.cqav();
    }
    internal EffectFormat GetLocalId()
    {
        return localId;
    }
    internal void SetLocalId(EffectFormat value)
    {
        localId = value;
    }
    internal void SetRemoteId(EffectFormat value)
    {
        remoteId = value;
    }
    /// <summary>
    /// Only one pending session can exist at a time; a second call before CommitSession throws. The
    /// new epoch is one past the write session's epoch. Each direction's header grows by the length
    /// of its connection id, so a 4-byte read id gives a 17-byte read header.
    /// </summary>
    internal void BeginPendingSession(IBufferReader reader)
    {
        if (pendingSession != null)
        {
            throw new InvalidOperationException();
        }
        BodyBlock body = packet.Body();
        int readHeaderLength = 13 + (body.aimk()?.Length ?? 0);
        int writeHeaderLength = 13 + (body.aimj()?.Length ?? 0);
        pendingSession = new ljl(writeSession.cqav() + 1, reader, readHeaderLength, writeHeaderLength);
    }
    /// <summary>
    /// Both readSession and writeSession must already have left currentSession through the change
    /// records before the pending session becomes current. When a writer is given, the old session
    /// is kept for 240000 ms so that its late type 22 records can still be handed to that writer.
    /// </summary>
    internal void CommitSession(IBlockWriter writer)
    {
        if (readSession == currentSession || writeSession == currentSession)
        {
            throw new InvalidOperationException();
        }
        if (writer != null)
        {
            retransmitWriter = writer;
            previousSession = currentSession;
            previousSessionTimer = new RateLimiter(240000L);
        }
        handshaking = false;
        currentSession = pendingSession;
        pendingSession = null;
    }
    /// <summary>
    /// Renewal is allowed only after the handshake. A non-null source arms the renewal timer, and
    /// respond lets incoming type 1 renewal messages get an answer.
    /// </summary>
    internal void StartRenewal(IChunkSource source, bool respond)
    {
        if (handshaking)
        {
            throw new InvalidOperationException();
        }
        renewalSource = source;
        renewalResponder = respond;
        if (source != null)
        {
            ResetRenewal();
        }
    }
    /// <summary>
    /// Moves the write direction back to the kept previous session if one exists, otherwise to the
    /// current one. OnDataReceived then sends writes as type 22 until a message starting with byte
    /// 20 moves it forward again.
    /// </summary>
    internal void RollBackSession()
    {
        if (previousSession != null)
        {
            writeSession = previousSession;
            return;
        }
        writeSession = currentSession;
    }
    /// <summary>
    /// Gives the largest plaintext that fits one incoming record. It takes inner's capacity minus
    /// the read session's header length, maps it through the read codec (ahds for an IIndexMapper,
    /// otherwise ahdr) and caps it at maxPayload. For example, a capacity of 1500 with a 13-byte
    /// header offers 1487 to the codec.
    /// </summary>
    public int GetWritableCount()
    {
        int available = ((IChecksumSource2)inner).GetWritableCount() - readSession.cqaw();
        IBufferReader reader = readSession.cqau();
        IIndexMapper mapper = reader as IIndexMapper;
        int limit;
        if (mapper != null)
        {
            limit = mapper.ahds(available);
        }
        else
        {
            limit = reader.ahdr(available);
        }
        return Math.Min(maxPayload, limit);
    }
    /// <summary>
    /// Does the same computation for outgoing records, using the write session's header length and
    /// ahdt.
    /// </summary>
    public int GetReadableCount()
    {
        IBufferReader reader = writeSession.cqau();
        int available = ((IChecksumWriter)inner).GetReadableCount() - writeSession.cqax();
        IIndexMapper mapper = reader as IIndexMapper;
        int limit;
        if (mapper != null)
        {
            limit = mapper.ahdt(available);
        }
        else
        {
            limit = reader.ahdr(available);
        }
        return Math.Min(maxPayload, limit);
    }
    public int Read(byte[] buffer, int offset, int length, int timeout)
    {
        return ReceiveLoop(buffer, offset, length, timeout, null);
    }
    /// <summary>
    /// Loops until one record yields data or the overall timeout runs out. Each pass drops an
    /// expired previous session, sends or resends a renewal request when one is due, and shortens
    /// the wait so the renewal timers are not overshot. It then reads and processes one record. A
    /// negative timeout returns -1 without reading.
    /// </summary>
    internal int ReceiveLoop(byte[] buffer, int offset, int length, int timeout, NodeCallback callback)
    {
        long now = UnixTime.NowUnixMilliseconds();
        RateLimiter deadline = RateLimiter.CreateWithWindow(timeout, now);
        byte[] record = null;
        while (timeout >= 0)
        {
            // A Consume result below 1 means the 240000 ms window set by CommitSession has ended.
            if (previousSessionTimer != null && previousSessionTimer.Consume(now) < 1L)
            {
                retransmitWriter = null;
                previousSession = null;
                previousSessionTimer = null;
            }
            if (RateLimiter.IsExhaustedAt(renewalTimer, now))
            {
                // If a renewal request is still unanswered when the next one falls due, the read
                // ends with an exception.
                if (renewalRequest != null)
                {
                    throw new StoreException(StringTable2.Lookup(-2077824782));
                }
                renewalRequest = mez.cuuf(packet, 1, renewalSource.GetData());
                renewalTimer = new RateLimiter(renewalSource.Count(), now);
                renewalDelay = ArrayHelper.awyf(observer);
                retryTimer = new RateLimiter(renewalDelay, now);
                SendRenewal(renewalRequest);
            }
            else if (RateLimiter.IsExhaustedAt(retryTimer, now))
            {
                renewalDelay = PartWriter.dkyx(renewalDelay);
                retryTimer = new RateLimiter(renewalDelay, now);
                SendRenewal(renewalRequest);
            }
            timeout = RateLimiter.GetLimitedCount(timeout, renewalTimer, now);
            timeout = RateLimiter.GetLimitedCount(timeout, retryTimer, now);
            // If the timer limits leave a negative value, a 1 ms wait is used so the read still
            // takes place.
            if (timeout < 0)
            {
                timeout = 1;
            }
            int capacity = ((IChecksumSource2)inner).GetWritableCount();
            // The buffer is reallocated only when inner can deliver more than it holds, so one
            // buffer is reused across passes.
            if (record == null || record.Length < capacity)
            {
                record = new byte[capacity];
            }
            int received = ReadRecord(record, 0, capacity, timeout);
            int result = ProcessRecord(received, record, buffer, offset, length, callback);
            if (result >= 0)
            {
                return result;
            }
            now = UnixTime.NowUnixMilliseconds();
            // The remaining time comes from the deadline fixed on entry, so dropped records do not
            // extend the total wait.
            timeout = RateLimiter.GetAllowance(deadline, now);
        }
        return -1;
    }
    /// <summary>
    /// Works through only the records already split off into pending, without reading inner. It
    /// returns the size of the first payload delivered, or -1 once the queue is empty.
    /// </summary>
    internal int ReceiveBuffered(byte[] buffer, int offset, int length, NodeCallback callback)
    {
        if (pending.cufj() > 0)
        {
            int size = pending.cufj();
            byte[] record = new byte[size];
            do
            {
                int received = ReadQueued(record, 0, size);
                int result = ProcessRecord(received, record, buffer, offset, length, callback);
                if (result >= 0)
                {
                    return result;
                }
            }
            while (pending.cufj() > 0);
        }
        return -1;
    }
    /// <summary>
    /// Application data is sent as type 23. During the handshake, or while writing under the kept
    /// previous session, it is sent as type 22. When such a message starts with byte 20, a one-byte
    /// change record goes out first under the old write session, and the message itself goes under
    /// the next session.
    /// </summary>
    public void OnDataReceived(byte[] buffer, int offset, int length)
    {
        short contentType = 23;
        if (handshaking || writeSession == previousSession)
        {
            contentType = 22;
            if (ArrayHelper.awyk(buffer, offset) == 20)
            {
                ljl next = null;
                if (handshaking)
                {
                    next = pendingSession;
                }
                else if (writeSession == previousSession)
                {
                    next = currentSession;
                }
                if (next == null)
                {
                    throw new InvalidOperationException();
                }
                byte[] changeMessage = new byte[] { 1 };
                SendRecord(20, changeMessage, 0, changeMessage.Length);
                writeSession = next;
            }
        }
        SendRecord(contentType, buffer, offset, length);
    }
    /// <summary>
    /// Closes without an error code. If the handshake is unfinished but traffic has been seen, the
    /// peer first gets alert 90.
    /// </summary>
    public void Flush()
    {
        if (!closed)
        {
            if (handshaking && active)
            {
                SendError(90, StringTable2.Lookup(-2077824232));
            }
            CloseInternal();
        }
    }
    /// <summary>
    /// Sends a level 2 alert with the given code if traffic has been seen, ignoring send failures.
    /// It then closes with aborted set, so no code 0 alert follows.
    /// </summary>
    internal void CloseWithCode(short code)
    {
        if (!closed)
        {
            if (active)
            {
                try
                {
                    SendAlert(2, code, null, null);
                }
                catch (Exception)
                {
                }
            }
            aborted = true;
            CloseInternal();
        }
    }
    internal void Abort()
    {
        if (!closed)
        {
            aborted = true;
            CloseInternal();
        }
    }
    internal void SendError(short code, string message)
    {
        SendAlert(1, code, message, null);
    }
    /// <summary>
    /// Runs only once, guarded by closed. It sends the code 0 alert unless aborted is set, then
    /// flushes inner. Any failure is ignored, so closed is always set at the end.
    /// </summary>
    private void CloseInternal()
    {
        if (!closed)
        {
            try
            {
                if (!aborted)
                {
                    SendError(0, null);
                }
                inner.Flush();
            }
            catch (Exception)
            {
            }
            closed = true;
        }
    }
    /// <summary>
    /// The observer is told before the record is sent, so it sees the alert even when SendRecord
    /// throws or, with remoteId null, sends nothing.
    /// </summary>
    private void SendAlert(short level, short code, string message, Exception cause)
    {
        observer.Update(level, code, message, cause);
        byte[] alert = new byte[]
        {
            (byte)level,
            (byte)code
        };
        SendRecord(21, alert, 0, 2);
    }
    /// <summary>
    /// Turns read failures (StoreException, and any SocketException that awyf accepts) and a result
    /// longer than length into -1. ReceiveLoop treats -1 as a dropped record.
    /// </summary>
    private int ReceiveRaw(byte[] buffer, int offset, int length, int timeout)
    {
        try
        {
            int received = ((IChecksumSource2)inner).Read(buffer, offset, length, timeout);
            if (received <= length)
            {
                return received;
            }
        }
        catch (StoreException)
        {
        }
        catch (SocketException exception) when (ArrayHelper.awyf(exception))
        {
        }
        return -1;
    }
    /// <summary>
    /// Checks and decodes one record, then returns the plaintext length copied into buffer, or -1
    /// to drop it. Only application data, and type 22 during the handshake, reach the caller.
    /// Alerts, change records, late handshake records and renewal messages are handled here and
    /// then dropped.
    /// </summary>
    private int ProcessRecord(int recordLength, byte[] record, byte[] buffer, int offset, int length, NodeCallback callback)
    {
        if (recordLength < 13)
        {
            return -1;
        }
        short contentType = ArrayHelper.awyk(record, 0);
        // The unsigned subtraction accepts only types 20 to 25. For example, 19 becomes 4294967295
        // and 26 becomes 6, and both are rejected.
        if ((uint)(contentType - 20) > 5u)
        {
            return -1;
        }
        EffectFormat version = ArrayHelper.awyn(record, 1);
        if (!version.epla())
        {
            return -1;
        }
        int epoch = ArrayHelper.awyi(record, 3);
        ljl session = null;
        // Records from the kept previous epoch are accepted only as type 22, for the writer that
        // CommitSession set.
        if (epoch == readSession.cqav())
        {
            session = readSession;
        }
        else if (previousSession != null && epoch == previousSession.cqav() && contentType == 22)
        {
            session = previousSession;
        }
        if (session == null)
        {
            return -1;
        }
        long sequence = ArrayHelper.awym(record, 5);
        // This first bzut call only queries the session's sequence tracker. The record is marked
        // only after it decodes successfully.
        if (session.cqay().bzut(sequence))
        {
            return -1;
        }
        int headerLength = session.cqaw();
        byte[] connectionId;
        // A header longer than 13 bytes carries a connection id at offset 11. In that case only
        // type 25 is valid and the id must equal the expected read id. Without a connection id,
        // type 25 is refused.
        if (headerLength > 13)
        {
            if (25 != contentType)
            {
                return -1;
            }
            if (recordLength < headerLength)
            {
                return -1;
            }
            connectionId = packet.Body().aimk();
            if (!ByteArrayHelper.achy(connectionId.Length, connectionId, 0, record, 11))
            {
                return -1;
            }
        }
        else if (25 == contentType)
        {
            return -1;
        }
        // The length field is the last two header bytes, so its offset moves with the connection
        // id. The record must be exactly the header plus the fragment.
        int fragmentLength = ArrayHelper.awyi(record, headerLength - 2);
        if (recordLength != fragmentLength + headerLength)
        {
            return -1;
        }
        if (localId != null && !localId.eplf(version))
        {
            // Once localId is fixed, records with a different version are refused. The one
            // exception is an epoch 0 handshake record whose first byte is 1.
            if (!(GetActiveSessionId() != 0 || fragmentLength <= 0 || 22 != contentType ? false : 1 == ArrayHelper.awyk(record, headerLength)))
            {
                return -1;
            }
        }
        long nonce = CombineSequence(session.cqav(), sequence);
        ByteSegment plain;
        try
        {
            plain = session.cqau().ahdq(nonce, contentType, version, record, headerLength, fragmentLength);
        }
        catch (CodecException2 exception) when (20 == exception.ekht())
        {
            return -1;
        }
        if (plain.Length > maxPayload)
        {
            return -1;
        }
        if (plain.Length < 1 && plain.Flags != 23)
        {
            return -1;
        }
        // The first record that is not an epoch 0 handshake starting with byte 3 fixes localId.
        // Records that do start with byte 3 only have their version checked by epkk.epld.
        if (localId == null)
        {
            if (GetActiveSessionId() != 0 || fragmentLength <= 0 || 22 != contentType ? false : 3 == ArrayHelper.awyk(record, headerLength))
            {
                if (!EffectFormat.epkk.epld(version))
                {
                    return -1;
                }
            }
            else
            {
                localId = version;
            }
        }
        session.cqay().bzut(sequence, out bool marked);
        // The callback gets CurrentEpoch when the tracker reports marked for a read-session
        // record, and ConnectionId for type 25.
        if (callback != null)
        {
            rhb flags = 0;
            if (session == readSession && marked)
            {
                flags |= rhb.CurrentEpoch;
            }
            if (25 == contentType)
            {
                flags |= rhb.ConnectionId;
            }
            callback(flags);
        }
        short kind = plain.Flags;
        switch (kind)
        {
            // Handles a 2-byte alert. Level 2 aborts the transport and throws with the code. Code
            // 0 at any other level closes normally. Other alerts are only reported to observer.
            case 21:
                if (plain.Length == 2)
                {
                    short level = ArrayHelper.awyk(plain.Data, plain.Offset);
                    short code = ArrayHelper.awyk(plain.Data, plain.Offset + 1);
                    observer.Update(level, code);
                    if (level == 2)
                    {
                        Abort();
                        throw new CodecException2(code);
                    }
                    else if (code == 0)
                    {
                        CloseInternal();
                    }
                }
                return -1;
            case 23:
                if (handshaking)
                {
                    return -1;
                }
                break;
            // Any byte equal to 1 moves reads to the pending session; nothing happens if no
            // session is pending.
            case 20:
                for (int i = 0; i < plain.Length; i++)
                {
                    if (ArrayHelper.awyk(plain.Data, plain.Offset + i) == 1 && pendingSession != null)
                    {
                        readSession = pendingSession;
                    }
                }
                return -1;
            case 22:
                // After the handshake, handshake records go only to the retransmit writer, tagged
                // with their epoch.
                if (!handshaking)
                {
                    if (retransmitWriter != null)
                    {
                        retransmitWriter.WriteBlock(epoch, plain.Data, plain.Offset, plain.Length);
                    }
                    return -1;
                }
                break;
            case 24:
                // Renewal messages are parsed only when a request is outstanding or this side is a
                // responder. A type 1 message is echoed back as type 2 with the same payload. A
                // type 2 whose payload matches the outstanding request re-arms the renewal timer.
                // Parse errors are ignored.
                if (renewalRequest != null || renewalResponder)
                {
                    try
                    {
                        mez message = mez.cuug(new MemoryStream(plain.Data, plain.Offset, plain.Length, false));
                        if (message != null)
                        {
                            switch (message.cuuh())
                            {
                                case 1:
                                    if (!renewalResponder)
                                    {
                                        break;
                                    }
                                    mez reply = mez.cuuf(packet, 2, message.cuug());
                                    SendRenewal(reply);
                                    break;
                                case 2:
                                    if (renewalRequest != null && ByteArrayHelper.achx(message.cuug(), renewalRequest.cuug()))
                                    {
                                        ResetRenewal();
                                    }
                                    break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                return -1;
            default:
                return -1;
        }
        // Data delivered after the handshake means the peer now uses the new session, so the kept
        // previous session is released.
        if (!handshaking && retransmitWriter != null)
        {
            retransmitWriter = null;
            previousSession = null;
            previousSessionTimer = null;
        }
        // If the caller's buffer is too small, code 80 is raised instead of truncating the data.
        if (plain.Length > length)
        {
            throw new CodecException2(80);
        }
        Array.Copy(plain.Data, plain.Offset, buffer, offset, plain.Length);
        return plain.Length;
    }
    /// <summary>
    /// Takes exactly one record from pending. The epoch at offset 3 picks the session, and an
    /// unknown epoch discards the whole queue. With too few bytes for a header or length field,
    /// whatever is queued is returned and later checks drop it. For example, 40 queued bytes with a
    /// 13-byte header and length 10 return 23 bytes and leave 17.
    /// </summary>
    private int ReadQueued(byte[] buffer, int offset, int length)
    {
        int needed = 13;
        if (pending.cufj() >= needed)
        {
            int epoch = pending.cufn(3);
            ljl session = null;
            if (epoch == readSession.cqav())
            {
                session = readSession;
            }
            else if (previousSession != null && epoch == previousSession.cqav())
            {
                session = previousSession;
            }
            if (session == null)
            {
                pending.cufk(pending.cufj());
                return -1;
            }
            needed = session.cqaw();
            if (pending.cufj() >= needed)
            {
                int fragmentLength = pending.cufn(needed - 2);
                needed += fragmentLength;
            }
        }
        int count = Math.Min(pending.cufj(), needed);
        pending.cufj(buffer, offset, count, 0);
        return count;
    }
    /// <summary>
    /// Reads one datagram and queues any bytes past the first complete record in pending for later
    /// ReadQueued calls. An unknown epoch drops the whole datagram. For example, a 100-byte
    /// datagram whose first record is 13 + 30 bytes returns 43 and queues 57.
    /// </summary>
    private int ReadRecord(byte[] buffer, int offset, int length, int timeout)
    {
        if (pending.cufj() > 0)
        {
            return ReadQueued(buffer, offset, length);
        }
        int received = ReceiveRaw(buffer, offset, length, timeout);
        if (received >= 13)
        {
            active = true;
            int epoch = ArrayHelper.awyi(buffer, offset + 3);
            ljl session = null;
            if (epoch == readSession.cqav())
            {
                session = readSession;
            }
            else if (previousSession != null && epoch == previousSession.cqav())
            {
                session = previousSession;
            }
            if (session == null)
            {
                return -1;
            }
            int headerLength = session.cqaw();
            if (received >= headerLength)
            {
                int fragmentLength = ArrayHelper.awyi(buffer, offset + headerLength - 2);
                int recordLength = headerLength + fragmentLength;
                if (received > recordLength)
                {
                    pending.cufk(buffer, offset + recordLength, received - recordLength);
                    received = recordLength;
                }
            }
        }
        return received;
    }
    /// <summary>
    /// Clears any outstanding request and its retry timer, and schedules the next request from
    /// renewalSource.Offset().
    /// </summary>
    private void ResetRenewal()
    {
        renewalRequest = null;
        renewalDelay = -1;
        retryTimer = null;
        renewalTimer = new RateLimiter(renewalSource.Offset());
    }
    private void SendRenewal(mez message)
    {
        MemoryStream stream = new MemoryStream();
        message.cuuf(stream);
        byte[] data = stream.ToArray();
        SendRecord(24, data, 0, data.Length);
    }
    /// <summary>
    /// Encodes and sends one record, and does nothing until remoteId is set. Sizes above maxPayload
    /// raise code 80, and so do empty records of any type except 23.
    /// </summary>
    private void SendRecord(short contentType, byte[] buffer, int offset, int length)
    {
        if (remoteId == null)
        {
            return;
        }
        if (length > maxPayload)
        {
            throw new CodecException2(80);
        }
        if (length < 1 && contentType != 23)
        {
            throw new CodecException2(80);
        }
        // The lock keeps reading the epoch and sequence, encoding and writing to inner together
        // for one record, so concurrent senders do not interleave.
        lock (sendLock)
        {
            int epoch = writeSession.cqav();
            long sequence = writeSession.cqat();
            long nonce = CombineSequence(epoch, sequence);
            EffectFormat version = remoteId;
            int headerLength = writeSession.cqax();
            ReadResult encoded = writeSession.cqau().ahdq(nonce, contentType, version, headerLength, buffer, offset, length);
            // The codec returns the buffer (etus), the start (etut) and the total length (etuu),
            // which includes space for the header. The header fields are then written in place
            // before the record is sent.
            int fragmentLength = encoded.etuu - headerLength;
            ArrayHelper.awyg(fragmentLength);
            ArrayHelper.awyf(encoded.etuv, encoded.etus, encoded.etut);
            ArrayHelper.awyf(version, encoded.etus, encoded.etut + 1);
            ArrayHelper.awyg(epoch, encoded.etus, encoded.etut + 3);
            ArrayHelper.awyg(sequence, encoded.etus, encoded.etut + 5);
            if (headerLength > 13)
            {
                byte[] connectionId = packet.Body().aimj();
                Array.Copy(connectionId, 0, encoded.etus, encoded.etut + 11, connectionId.Length);
            }
            ArrayHelper.awyg(fragmentLength, encoded.etus, encoded.etut + (headerLength - 2));
            SendRaw(inner, encoded.etus, encoded.etut, encoded.etuu);
        }
    }
    /// <summary>
    /// Packs the epoch above the 48-bit sequence to form the codec nonce; for example, epoch 1 and
    /// sequence 5 give 2^48 + 5 = 281474976710661. The mask stops a negative int from
    /// sign-extending.
    /// </summary>
    private static long CombineSequence(int epoch, long sequence)
    {
        return (epoch & 4294967295L) << 48 | sequence;
    }
}
internal sealed partial class LineBoxBuilder : IListMerger
{
    /// <summary>
    /// delta is the base tolerance. horDelta is the minimum cell height and verDelta the minimum
    /// cell width, and the constructor raises each to at least delta.
    /// </summary>
    private readonly float delta;
    private readonly global::System.Drawing.RectangleF area;
    private readonly float horDelta;
    private readonly float verDelta;
    private readonly OverlapFilter overlapFilter;
    public LineBoxBuilder(global::System.Drawing.RectangleF area, float horDelta, float verDelta, float delta)
    {
        overlapFilter = new OverlapFilter();
        this.delta = delta;
        this.area = area;
        this.horDelta = horDelta;
        this.verDelta = verDelta;
        if (this.horDelta < this.delta)
        {
            this.horDelta = this.delta;
        }
        if (this.verDelta < this.delta)
        {
            this.verDelta = this.delta;
        }
    }
    /// <summary>
    /// Takes each horizontal line inside area, from Top - delta down to Bottom, as a top edge and
    /// gathers vertical lines near its span with dcqj. When only one is found, ExtendNeighbors may
    /// add another. Each consecutive pair of candidates at least verDelta apart becomes a left and
    /// right edge, and a bottom edge is searched below. Found cells keep their four lines, and
    /// covered or overlapping cells are filtered before returning.
    /// </summary>
    public System.Collections.Generic.IEnumerable<ConnectorSegment> MergeLists(System.Collections.Generic.ICollection<Segment3> hlines, System.Collections.Generic.ICollection<Segment3> vlines)
    {
        Segment3 top;
        int index;
        EdgeItemList horizontal;
        int i;
        System.Collections.Generic.List<ConnectorSegment> result = new System.Collections.Generic.List<ConnectorSegment>();
        horizontal = new EdgeItemList(hlines);
        global::System.Drawing.RectangleF bounds;
        EdgeItemList candidates;
        Segment3 left, right, bottom;
        EdgeItemList vertical = new EdgeItemList(vlines);
        index = 0;
        while (index < horizontal.Count && horizontal[index].cskk() < (bounds = area).Bottom)
        {
            if (!(horizontal[index].cskk() < bounds.Top - delta))
            {
                top = horizontal[index];
                EdgeItemList source = vertical;
                // The span passed on is the top line widened by 2·delta at each end; for example,
                // a top line from 50 to 250 with delta 2 gives 46 to 254.
                float minX = top.cskl() - delta * 2f;
                float maxX = top.cskm() + delta * 2f;
                bounds = area;
                // The other bounds come from area and the rounded top position: 0.9·delta above
                // area.Top, 0.9·delta below the top line, horDelta below the top line, and
                // area.Bottom plus a quarter of the area's height.
                float minTop = bounds.Top - 0.9f * delta;
                float maxTop = (float)Math.Round((double)top.cskk()) + 0.9f * delta;
                float minBottom = (float)Math.Round((double)top.cskk()) + horDelta;
                bounds = area;
                float maxBottom = bounds.Bottom;
                bounds = area;
                candidates = source.dcqj(minX, maxX, minTop, maxTop, minBottom, maxBottom + bounds.Height / 4f, 0f);
                ExtendNeighbors(candidates, vertical, top);
                for (i = 0; i < candidates.Count - 1; i++)
                {
                    left = candidates[i];
                    right = candidates[i + 1];
                    if (!(right.cskk() - left.cskk() < verDelta))
                    {
                        bottom = FindClosingLine(left, top, right, horizontal, index);
                        if (bottom != null)
                        {
                            global::System.Drawing.RectangleF cell = global::System.Drawing.RectangleF.FromLTRB(left.cskk(), top.cskk(), right.cskk(), bottom.cskk());
                            ConnectorSegment segment = new ConnectorSegment(cell);
                            segment.etsf(new Segment3[] { top, left, right, bottom });
                            result.Add(segment);
                        }
                    }
                }
            }
            index++;
        }
        // The mostly-covered filter runs before the overlap filter, so overlaps are resolved only
        // among the cells that remain.
        overlapFilter.RemoveMostlyCovered(result);
        overlapFilter.RemoveOverlaps(result);
        return result;
    }
    /// <summary>
    /// Needs a horizontal line below top by at least horDelta that starts before 35% of the cell
    /// width and ends after 65% of it, and reaches within 2·delta of the left or right edge. For
    /// example, with left 100 and right 300, maxStart is 170 and minEnd is 230. The scan begins
    /// after the top line and stops past area.Bottom + 2·delta, returning the first match.
    /// </summary>
    private Segment3 FindClosingLine(Segment3 left, Segment3 top, Segment3 right, EdgeItemList lines, int startIndex)
    {
        float maxStart = left.cskk() + (right.cskk() - left.cskk()) * 0.35f;
        float minEnd = right.cskk() - (right.cskk() - left.cskk()) * 0.35f;
        int index = startIndex + 1;
        Segment3 line;
        while (index < lines.Count && lines[index].cskk() <= area.Bottom + delta * 2f)
        {
            line = lines[index];
            if (line.cskk() - top.cskk() >= horDelta && line.cskl() < maxStart && line.cskm() > minEnd)
            {
                if (line.cskl() < left.cskk() + 2f * delta || line.cskm() > right.cskk() - 2f * delta)
                {
                    return line;
                }
            }
            index++;
        }
        return null;
    }
    /// <summary>
    /// Runs only when exactly one vertical candidate was found. If that candidate lies within
    /// 2·delta of the top line's start, the first line matching akkm is appended after it. If it
    /// lies near the top line's end instead, the last line matching akkn is inserted before it, so
    /// a left and right pair can form.
    /// </summary>
    private void ExtendNeighbors(EdgeItemList candidates, EdgeItemList allLines, Segment3 top)
    {
        NeighborSearchState state = new NeighborSearchState();
        state.anchor = top;
        if (candidates.Count == 1)
        {
            state.first = candidates[0];
            if (FloatComparer.ztq(candidates[0].cskk(), state.anchor.cskl(), 2f * delta))
            {
                Segment3 extra = allLines.Find(state.akkm);
                if (extra != null)
                {
                    candidates.Add(extra);
                    return;
                }
            }
            else if (FloatComparer.ztq(candidates[0].cskk(), state.anchor.cskm(), 2f * delta))
            {
                Segment3 extra = allLines.FindLast(state.akkn);
                if (extra != null)
                {
                    candidates.Insert(0, extra);
                }
            }
        }
    }
    private sealed partial class NeighborSearchState
    {
        /// <summary>
        /// These fields are read by the akkm and akkn predicates passed to Find and FindLast.
        /// </summary>
        public Segment3 anchor;
        public Segment3 first;
    }
}
/// <summary>
/// Provides reference to the macro library.
/// </summary>
internal sealed class VbaLibraryReference : vwy
{
    /// <summary>
    /// This field is set only by ReadRecord through SetLibraryId. LibId and WriteRecord read it
    /// back.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string libraryId;
    /// <summary>
    /// Initializes a library reference instance.
    /// </summary>
    internal VbaLibraryReference(string libId) : base(libId)
    {
    }
    /// <summary>
    /// Stores data for the class in the byte stream according to the format.
    /// </summary>
    internal override void WriteRecord(ByteWriter stream)
    {
        // Writes the type and the id after the base part from fjbt. The 0x2F marker and the eqrd
        // tail follow only when eqrd() holds a valid string, which is the marker ReadRecord tests
        // for.
        fjbt(stream);
        stream.dzdg((ushort)Type);
        stream.dzdg(GetLibraryId());
        if (StringHelper.IsValid(eqrd()))
        {
            stream.dzdg((ushort)0x2F);
            eqrd(stream);
        }
    }
    /// <summary>
    /// Reads class data from the stream.
    /// </summary>
    internal override void ReadRecord(ByteReader stream)
    {
        // The base part is read only when azyr yields the 0x2F marker, which matches WriteRecord's
        // optional tail. azyp runs before base.ReadRecord.
        SetLibraryId(stream.azys());
        if (stream.azyr() == 0x2f)
        {
            stream.azyp();
            base.ReadRecord(stream);
        }
    }
    public override ZenbeMex.Vba.VbaReferenceType Type => ZenbeMex.Vba.VbaReferenceType.Original;
    public override string LibId => GetLibraryId();
    internal string GetLibraryId()
    {
        return libraryId;
    }
    private void SetLibraryId(string value)
    {
        libraryId = value;
    }
}
/// <summary>
/// Wraps an hdb entry as a node of type HtmlTag with subtype ValueAttribute. The switch text and
/// flags come from info and are read again on every call.
/// </summary>
internal sealed class FieldSwitchNode : Block2
{
    private readonly hdb info;
    internal FieldSwitchNode(hdb fdTableInfoType)
    {
        ArgumentGuard.Require(fdTableInfoType, StringTable2.Lookup(-2076248953));
        info = fdTableInfoType;
    }
    internal override void afkw(MarkdownWordWriter column)
    {
        // boes() decides whether the writer opens or closes this node, and IsEmptyNode reports the
        // same flag.
        if (info.boes())
        {
            column.OpenNode(this);
        }
        else
        {
            column.CloseNode(this);
        }
    }
    /// <summary>
    /// Both merge-style overloads decline by returning false.
    /// </summary>
    internal override bool afkw(string fieldValue, int fieldValueStartPos)
    {
        return false;
    }
    internal override bool afkw(Block2 newList)
    {
        return false;
    }
    [ZenbeMex.XAttr.DisplayName]
    internal string GetSwitchText()
    {
        // Each U+E00B character in the raw text becomes a space before brqc processes the text.
        return StringHelper.brqc(info.boer().Replace('\uE00B', ' ')).ToString();
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetDisplayText()
    {
        return info.bagh();
    }
    /// <summary>
    /// Only two-character switch text that starts with the looked-up prefix, ignoring case, is
    /// considered. The second character goes to dxhc, where int.MinValue means the parse failed.
    /// Any other text gives -1.
    /// </summary>
    internal int GetNumericSwitch()
    {
        if (GetSwitchText().Length == 2 && GetSwitchText().StartsWith(StringTable2.Lookup(-2076887050), StringComparison.InvariantCultureIgnoreCase))
        {
            int areaPos = NumberFormatter3.dxhc(GetSwitchText().Substring(1));
            if (areaPos != int.MinValue)
            {
                return areaPos;
            }
        }
        return -1;
    }
    internal bool IsNumberSwitch()
    {
        // True for the looked-up number switch text, or for any switch that GetNumericSwitch can
        // parse.
        return GetSwitchText() == StringTable2.Lookup(-2076887490) || !(GetNumericSwitch() == -1);
    }
    internal bool IsSeparatorSwitch()
    {
        return GetSwitchText() == StringTable2.Lookup(-2076873820);
    }
    internal bool IsFormatSwitch()
    {
        return GetSwitchText() == StringTable2.Lookup(-2076873776);
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override BlockType GetNodeType()
    {
        return BlockType.HtmlTag;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override BlockLevel GetNodeSubtype()
    {
        return BlockLevel.ValueAttribute;
    }
    internal bool IsEmptyNode()
    {
        return info.boes();
    }
    internal bool HasTrailingSpace()
    {
        return info.boet();
    }
}
/// <summary>
/// Makes BinaryFieldElement3 elements and the maa objects built from them. CreateBatch casts every
/// element it is given to that type.
/// </summary>
internal sealed class ColorMatrixFactory : stg
{
    public static readonly BigNumber DefaultFormat = BinaryFieldElement3.FieldOrder;
    private static readonly FieldElement[] DefaultElements = new FieldElement[]
    {
        new BinaryFieldElement3(BigNumber.axid)
    };
    protected readonly maa builder;
    /// <summary>
    /// Sets the inherited fields egdg through egdk: two elements from BigNumber.axic and axja(7), a
    /// number parsed from a looked-up string, BigNumber.axid and 2. builder is a maa with no
    /// elements.
    /// </summary>
    public ColorMatrixFactory() : base(DefaultFormat, true)
    {
        builder = new maa(this, null, null);
        egdg = CreateFormat(BigNumber.axic);
        egdh = CreateFormat(BigNumber.axja(7));
        egdi = new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077935452)));
        egdj = BigNumber.axid;
        egdk = 2;
    }
    protected override ExpressionContext CreateNew()
    {
        return new ColorMatrixFactory();
    }
    /// <summary>
    /// Only method 2 is reported as supported.
    /// </summary>
    public override bool IsSupported(int method)
    {
        if (method == 2)
        {
            return true;
        }
        return false;
    }
    public BigNumber GetDefaultFormat()
    {
        return DefaultFormat;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override Expression3 GetMatrixBuilder()
    {
        return builder;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetComponentCount()
    {
        return DefaultFormat.axjc();
    }
    public override FieldElement CreateFormat(BigNumber desc)
    {
        return new BinaryFieldElement3(desc);
    }
    protected internal override Expression3 CreateMatrix2(FieldElement white, FieldElement black)
    {
        return new maa(this, white, black);
    }
    protected internal override Expression3 CreateMatrix3(FieldElement white, FieldElement black, FieldElement[] pattern)
    {
        return new maa(this, white, black, pattern);
    }
    /// <summary>
    /// Packs count entries from caches, starting at offset, each as two 8-word elements (bwou
    /// first, then bwov). For example, count 3 needs 3·8·2 = 48 words, and the second entry's bwou
    /// starts at index 16. The casts throw if an entry holds another element type.
    /// </summary>
    public override BatchResult CreateBatch(Expression3[] caches, int offset, int count)
    {
        uint[] state = new uint[count * 8 * 2];
        int destOff = 0;
        for (int i = 0; i < count; i++)
        {
            Expression3 cache = caches[offset + i];
            BigIntArithmetic.ebls(((BinaryFieldElement3)cache.bwou()).words, 0, state, destOff);
            destOff += 8;
            BigIntArithmetic.ebls(((BinaryFieldElement3)cache.bwov()).words, 0, state, destOff);
            destOff += 8;
        }
        return new BatchMatrix(this, state, count);
    }
    /// <summary>
    /// Fills a fresh word array with a random element drawn from color. CreateFromTarget does the
    /// same with the non-zero fill.
    /// </summary>
    public override FieldElement CreateFromSource(RandomSource3 color)
    {
        uint[] state = BigIntArithmetic.eblr();
        ModularFieldMath.FillRandomElement(color, state);
        return new BinaryFieldElement3(state);
    }
    public override FieldElement CreateFromTarget(RandomSource3 color)
    {
        uint[] state = BigIntArithmetic.eblr();
        ModularFieldMath.FillRandomNonZeroElement(color, state);
        return new BinaryFieldElement3(state);
    }
    /// <summary>
    /// Holds the packed words, the entry count and the factory that made them.
    /// </summary>
    private sealed class BatchMatrix : ItemListBase
    {
        private readonly ColorMatrixFactory owner;
        private readonly uint[] state;
        private readonly int count;
        internal BatchMatrix(ColorMatrixFactory owner, uint[] state, int count)
        {
            this.owner = owner;
            this.state = state;
            this.count = count;
        }
    }
}
/// <summary>
/// Nests a new ShapeGroup for each group entered and returns to the parent when the group ends.
/// Shapes can be rotated by -artk around artq before base processing. afqu rotates the built
/// widgets back by +artk, after setting up the canvas transforms and the outline.
/// </summary>
internal abstract class TransformPipeline : GeometryTransform2
{
    /// <summary>
    /// currentGroup starts null and is bound to cgeb on the first group entered. aguz moves it back
    /// up through dwnj.
    /// </summary>
    private ShapeGroup currentGroup;
    private readonly bool rotateShapes;
    private bool rotationApplied;
    /// <summary>
    /// normalizeOrigin is set by any group whose bcgn is true and is never cleared, so it affects
    /// every later GetScaleOrigin call.
    /// </summary>
    private bool normalizeOrigin;
    protected abstract IShapeLayout CreateBaseShape();
    protected abstract IGlyphRunner CreatePrimaryNode();
    protected abstract Outline2 CreateProjection(Brush2 direction, ChangeSet position);
    protected TransformPipeline(EffectOptions settings, ContextOptions2 context) : base(settings, context)
    {
        // efpi acts as a zero test, as the divisions below show. Rotation applies only when artk
        // is non-zero and at least one of artn and arto is non-zero.
        rotateShapes = !MathUtil.efpi(cgdy.artk()) && (!MathUtil.efpi(cgdy.artn()) || !MathUtil.efpi(cgdy.arto()));
    }
    public override void aguy(ShapeGroup widget)
    {
        if (currentGroup == null)
        {
            currentGroup = cgeb;
        }
        ShapeGroup group = new ShapeGroup(null);
        if (widget.bcgn())
        {
            normalizeOrigin = true;
        }
        // The new group is attached to the current one before it becomes current, so later
        // children land inside it.
        currentGroup.ahsr((Drawable)group);
        currentGroup = group;
        currentGroup.bcgj(widget.bcgj());
        base.aguy(widget);
    }
    public override void aguz(ShapeGroup widget)
    {
        base.aguz(widget);
        currentGroup = (ShapeGroup)currentGroup.dwnj();
    }
    /// <summary>
    /// Each shape is turned by -artk before base processing, and rotationApplied tells afqu to turn
    /// the built widgets back.
    /// </summary>
    public override void aguy(DrawingShape shape)
    {
        if (rotateShapes)
        {
            TransformMatrix rotation = CreatePivotRotation(-cgdy.artk());
            shape.dbyc(rotation);
            rotationApplied = true;
        }
        base.aguy(shape);
    }
    /// <summary>
    /// Steps run in this order: spacing, grouping and outline when arth + arti is non-zero, then
    /// the font set, the rotation transform around the scale origin, and finally the layout. The
    /// angle takes the sign of cgdx.elgf(); for example, artn 30 with elgf -1 gives -30.
    /// </summary>
    protected override void afqu()
    {
        if (cgdy.arth() + cgdy.arti() != 0f)
        {
            GetCanvas().SetSpacing(CreatePrimaryNode());
            GetCanvas().SetGrouping(new PolygonOffsetter());
            GetCanvas().SetOutline(CreateOutline());
        }
        Drawable[] widgets;
        int i;
        float num = cgdx.elgf() < 0f ? -cgdy.artn() : cgdy.artn();
        global::System.Drawing.PointF scaleOriginRelativeTransform = GetScaleOrigin();
        GetCanvas().SetFontSet(CreateBaseShape());
        AffineMatrix2 transform = CreateRotationTransform(scaleOriginRelativeTransform, num, cgdy.arto(), cgdy.artp());
        GetCanvas().SetScriptStyle(transform);
        widgets = GetCanvas().BuildLayout(CreateStartTransform(cgdy), cgdy.aruh(), cgdy.arui());
        if (widgets != null)
        {
            // The widgets are turned back only when a forward rotation was applied, and the flag
            // is then cleared so no later widgets are turned twice.
            if (rotateShapes && rotationApplied)
            {
                TransformMatrix rotation = CreatePivotRotation(cgdy.artk());
                for (i = 0; i < widgets.Length; i++)
                {
                    ((DrawingShape)widgets[i]).dbyc(rotation);
                }
                rotationApplied = false;
            }
            currentGroup.ahst(widgets);
        }
        cgdx.elfp();
        base.afqu();
    }
    /// <summary>
    /// Uses artq directly when cgeg is set, otherwise artq mapped through cgdx.elfp. With
    /// normalizeOrigin set, artq is instead divided by the elgc and elgf factors, skipping any zero
    /// factor. For example, artq (10, 20) with factors 2 and 4 gives (5, 5).
    /// </summary>
    private global::System.Drawing.PointF GetScaleOrigin()
    {
        global::System.Drawing.PointF result = cgeg ? cgdy.artq() : cgdx.elfp(cgdy.artq());
        if (normalizeOrigin)
        {
            float x = cgdy.artq().X;
            float y = cgdy.artq().Y;
            if (!MathUtil.efpi(cgdx.elgc()))
            {
                x /= cgdx.elgc();
            }
            if (!MathUtil.efpi(cgdx.elgf()))
            {
                y /= cgdx.elgf();
            }
            result = new global::System.Drawing.PointF(x, y);
        }
        return result;
    }
    /// <summary>
    /// Moves the pivot artq to the origin, rotates, then moves it back, all appended in that order,
    /// so the pivot itself stays fixed.
    /// </summary>
    private TransformMatrix CreatePivotRotation(float angle)
    {
        TransformMatrix rotation = new TransformMatrix();
        float x = cgdy.artq().X;
        float y = cgdy.artq().Y;
        rotation.elfp(-x, -y, System.Drawing.Drawing2D.MatrixOrder.Append);
        rotation.elfq(angle, System.Drawing.Drawing2D.MatrixOrder.Append);
        rotation.elfp(x, y, System.Drawing.Drawing2D.MatrixOrder.Append);
        return rotation;
    }
    protected override PathBuilder3 afqw()
    {
        return new MathBox(cgdy.arth(), cgdy.arti());
    }
    /// <summary>
    /// In explicit mode, the direction runs from artq plus the artm offset to artl, with a z of
    /// -anxo. Otherwise it comes from artj: an efph result of π gives angle 0, so the direction is
    /// (-0.5, 0, -1), and artj 0 gives (0, 0, -1). The position is artl plus the artm offset.
    /// </summary>
    private Outline2 CreateOutline()
    {
        global::System.Drawing.PointF point;
        Brush2 direction;
        float x;
        float y;
        if (cgdy.arug() == WrapType2.Explicit)
        {
            point = cgdy.artl();
            double lightX = point.X;
            point = cgdy.artq();
            double offsetX = lightX - (point.X + cgdy.artm().anxm());
            point = cgdy.artl();
            double lightY = point.Y;
            point = cgdy.artq();
            direction = new Brush2(offsetX, lightY - (point.Y + cgdy.artm().anxn()), -cgdy.artm().anxo());
        }
        else
        {
            x = 0f;
            y = 0f;
            if (cgdy.artj() != 0f)
            {
                float angle = (float)(Math.PI - MathUtil.efph(cgdy.artj()));
                x = (float)Math.Cos(angle) / 2f;
                y = (float)Math.Sin(angle) / 2f;
            }
            direction = new Brush2(-x, -y, -1d);
        }
        point = cgdy.artl();
        double positionX = point.X + cgdy.artm().anxm();
        point = cgdy.artl();
        ChangeSet position = new ChangeSet(positionX, point.Y + cgdy.artm().anxn(), cgdy.artm().anxo());
        return CreateProjection(direction, position);
    }
    /// <summary>
    /// A null settings gives dvsp(0). Explicit mode builds the transform from the artm coordinates
    /// and artl, and any other mode uses the artj angle.
    /// </summary>
    internal static AffineMatrix2 CreateStartTransform(EffectOptions settings)
    {
        if (settings == null)
        {
            return AffineMatrix2.dvsp(0d);
        }
        if (settings.arug() == WrapType2.Explicit)
        {
            return AffineMatrix2.dvsp(new ChangeSet(settings.artm().anxm(), settings.artm().anxn(), settings.artm().anxo()), settings.artl());
        }
        return AffineMatrix2.dvsp((double)settings.artj());
    }
    /// <summary>
    /// Moves the scale origin to zero, applies dvsq with the angle and scales, then moves it back,
    /// so the rotation and scaling happen about that origin.
    /// </summary>
    internal static AffineMatrix2 CreateRotationTransform(global::System.Drawing.PointF scaleOriginRelativeTransform, float angle, float scaleX, float scaleY)
    {
        AffineMatrix2 result = new AffineMatrix2();
        result.dvsp(-scaleOriginRelativeTransform.X, -scaleOriginRelativeTransform.Y, 0d);
        result.dvsq(angle, scaleX, scaleY);
        result.dvsp(scaleOriginRelativeTransform.X, scaleOriginRelativeTransform.Y, 0d);
        return result;
    }
    /// <summary>
    /// The cast throws InvalidCastException when cgea is not a MathBox.
    /// </summary>
    protected MathBox GetCanvas()
    {
        return (MathBox)(object)cgea;
    }
}
