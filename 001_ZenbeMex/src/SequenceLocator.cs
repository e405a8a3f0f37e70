/// <summary>
/// Frames, protects and unframes datagram records over a transport, following the DTLS record
/// layout. The 13-byte header holds a type at 0, a version at 1, an epoch at 3, a sequence at 5 and
/// a length at 11; connection-id records put the id at 11 and move the length to the end of a
/// longer header. Sending goes Append to SendRecord, then the write epoch's cipher, then the
/// transport under writeLock. Receiving goes ReadRecord to ReceiveRecord, then ProcessRecord, which
/// drops any record it can't accept by returning -1 and hands back only data. Epoch changes must
/// run in order: BeginEpoch, then both read and write epochs switched to the pending one, then
/// CompleteEpoch. A timer-driven request/response exchange runs inside the read loop.
/// </summary>
internal sealed class SequenceLocator : lvd, ICrcCalculator, IByteCounter, IFlushable {
    private readonly IChunkStore context;
    private readonly ITableState peer;
    private readonly lvd transport;

    internal SequenceLocator(IChunkStore context, ITableState peer, lvd transport) {
        this.context = context;
        this.peer = peer;
        this.transport = transport;
        // Every connection starts handshaking under epoch 0 with plain 13-byte headers. The
        // current, read and write epochs all share that one object.
        inHandshake = true;
        currentEpoch = new tit(0, CipherStateFactory.dyhq, 13, 13);
        pendingEpoch = null;
        readEpoch = currentEpoch;
        writeEpoch = currentEpoch;
        SetMaxFragment(16384);
    }

    /// <summary>
    /// Bytes of a datagram that follow its first record, served by ReadPending before the transport
    /// is read again.
    /// </summary>
    private readonly ByteBuffer5 pending = new ByteBuffer5();
    private readonly object writeLock = new object();
    /// <summary>
    /// failed stops CloseInternal from sending its description-0 alert.
    /// </summary>
    private volatile bool closed;
    private volatile bool failed;
    /// <summary>
    /// The version the peer's records must carry; it stays null until the first accepted record
    /// sets it.
    /// </summary>
    private volatile CharacterClass remoteParams;
    /// <summary>
    /// Version written into outgoing records. While it is null, SendRecord sends nothing.
    /// </summary>
    private volatile CharacterClass localParams;
    private volatile bool receivedData;
    private volatile bool inHandshake;
    private volatile int maxFragment;
    /// <summary>
    /// currentEpoch is the established epoch, pendingEpoch the next one from BeginEpoch, and
    /// readEpoch and writeEpoch the ones used for decrypting and encrypting. They move separately
    /// while an epoch changes.
    /// </summary>
    private tit currentEpoch;
    private tit pendingEpoch;
    private tit readEpoch;
    private tit writeEpoch;
    /// <summary>
    /// After CompleteEpoch the old epoch is kept as retransmitEpoch so late type-22 records under
    /// it still reach retransmitWriter, until the retransmit timer runs out or data arrives.
    /// </summary>
    private IBlockWriter2 retransmitWriter;
    private tit retransmitEpoch;
    private bnu retransmitTimeout;
    private IByteSource pendingSecrets;
    private bool respondToRequests;
    /// <summary>
    /// -1 means no request is outstanding; it is reset again by ResetTimers.
    /// </summary>
    private int retryInterval = -1;
    private tur outstandingRequest;
    private bnu requestTimer;
    private bnu retryTimer;

    /// <summary>
    /// Checks for an unprotected epoch-0 type-22 record whose body starts with byte 1, and returns
    /// its fragment length, or -1 for anything else. The length must be between 1 and 16384 and fit
    /// the buffer: a length field of 200 needs at least 213 bytes.
    /// </summary>
    internal static int ParseRecordLength(byte[] buffer, int offset, int length) {
        if (length < 13) {
            return -1;
        }
        short contentType = BigEndianWriter.eorb(buffer, offset);
        if (22 != contentType) {
            return -1;
        }
        CharacterClass version = BigEndianWriter.eore(buffer, offset + 1);
        if (!CharacterClass.ByteOrderMark.IsBeforeOrEqual(version)) {
            return -1;
        }
        int epoch = BigEndianWriter.eoqz(buffer, offset + 3);
        if (epoch != 0) {
            return -1;
        }
        int fragmentLength = BigEndianWriter.eoqz(buffer, offset + 11);
        if (fragmentLength < 1 || fragmentLength > 16384) {
            return -1;
        }
        if (length < 13 + fragmentLength) {
            return -1;
        }
        short messageType = BigEndianWriter.eorb(buffer, offset + 13);
        if (1 != messageType) {
            return -1;
        }
        return fragmentLength;
    }

    /// <summary>
    /// Frames payload as an epoch-0 type-22 record without protection, using the ByteOrderMark
    /// version and the given sequence.
    /// </summary>
    internal static void WriteRecord(IByteCounter output, long sequence, byte[] payload) {
        BigEndianWriter.eoqx(payload.Length);
        byte[] record = new byte[13 + payload.Length];
        BigEndianWriter.eoqw((short) 22, record, 0);
        BigEndianWriter.eoqw(CharacterClass.ByteOrderMark, record, 1);
        BigEndianWriter.eoqx(0, record, 3);
        BigEndianWriter.eoqx(sequence, record, 5);
        BigEndianWriter.eoqx(payload.Length, record, 11);
        System.Array.Copy(payload, 0, record, 13, payload.Length);
        SendRaw(output, record, 0, record.Length);
    }

    private static void SendRaw(IByteCounter output, byte[] buffer, int offset, int length) {
        output.Append(buffer, offset, length);
    }

    internal bool IsClosed() {
        return closed;
    }

    /// <summary>
    /// Passes the sequence to the current epoch and to its window (efce().axru), and marks that
    /// data has arrived.
    /// </summary>
    internal void AdvanceSequence(long sequence) {
        receivedData = true;
        currentEpoch.efbz(sequence);
        currentEpoch.efce().axru(sequence);
    }

    internal void SetMaxFragment(int size) {
        maxFragment = size;
    }

    internal int GetReadEpochIndex() {
        return readEpoch.efcb();
    }

    internal CharacterClass GetRemoteParams() {
        return remoteParams;
    }

    internal void SetRemoteParams(CharacterClass value) {
        remoteParams = value;
    }

    internal void SetLocalParams(CharacterClass value) {
        localParams = value;
    }

    /// <summary>
    /// Only one pending epoch may exist at a time. Its index is one past the write epoch's index.
    /// Header lengths grow by the connection-id lengths: ceyc for reading and ceyb for writing, so
    /// an 8-byte id gives 21-byte headers.
    /// </summary>
    internal void BeginEpoch(CipherState cipher) {
        if (pendingEpoch != null) {
            throw new System.InvalidOperationException();
        }
        KeyMaterial3 keys = context.GetOptions();
        int readHeaderLength = 13 + (keys.ceyc()?.Length ?? 0);
        int writeHeaderLength = 13 + (keys.ceyb()?.Length ?? 0);
        pendingEpoch = new tit(writeEpoch.efcb() + 1, cipher, readHeaderLength, writeHeaderLength);
    }

    /// <summary>
    /// Both readEpoch and writeEpoch must already have moved off currentEpoch, so a change record
    /// must have been both sent and received before this runs. With a writer, the old epoch stays
    /// available for retransmissions for a timer built from 240000.
    /// </summary>
    internal void CompleteEpoch(IBlockWriter2 writer) {
        if (readEpoch == currentEpoch || writeEpoch == currentEpoch) {
            throw new System.InvalidOperationException();
        }
        if (writer != null) {
            retransmitWriter = writer;
            retransmitEpoch = currentEpoch;
            retransmitTimeout = new bnu(240000);
        }
        inHandshake = false;
        currentEpoch = pendingEpoch;
        pendingEpoch = null;
    }

    /// <summary>
    /// Allowed only after the handshake. A non-null source starts the request timer cycle through
    /// ResetTimers.
    /// </summary>
    internal void SetPendingSecrets(IByteSource source, bool respond) {
        if (inHandshake) {
            throw new System.InvalidOperationException();
        }
        pendingSecrets = source;
        respondToRequests = respond;
        if (source != null) {
            ResetTimers();
        }
    }

    /// <summary>
    /// Moves writing back to the kept retransmit epoch when there is one, otherwise to the current
    /// epoch.
    /// </summary>
    internal void ActivateWriteEpoch() {
        if (retransmitEpoch != null) {
            writeEpoch = retransmitEpoch;
        }
        else {
            writeEpoch = currentEpoch;
        }
    }

    /// <summary>
    /// Largest plaintext one received record can hold: the transport's limit minus the read header,
    /// converted by the read cipher, then capped at maxFragment. For example, 1500 with a 13-byte
    /// header hands 1487 to the cipher.
    /// </summary>
    public int GetCrc() {
        int available = ((ICrcCalculator) transport).GetCrc() - readEpoch.efcc();
        CipherState cipher = readEpoch.efca();
        ExtendedCipherState extended = cipher as ExtendedCipherState;
        int limit;
        if (extended != null) {
            limit = extended.MapIndex(available);
        }
        else {
            limit = cipher.ComputeOffset(available);
        }
        return System.Math.Min(maxFragment, limit);
    }

    /// <summary>
    /// Send-side counterpart of GetCrc, using the write epoch's header length and cipher.
    /// </summary>
    public int GetCount() {
        CipherState cipher = writeEpoch.efca();
        int available = ((IByteCounter) transport).GetCount() - writeEpoch.efcd();
        ExtendedCipherState extended = cipher as ExtendedCipherState;
        int limit;
        if (extended != null) {
            limit = extended.MapOffset(available);
        }
        else {
            limit = cipher.ComputeOffset(available);
        }
        return System.Math.Min(maxFragment, limit);
    }

    public int ComputeCrc(byte[] buffer, int offset, int length, int timeout) {
        return ReadRecord(buffer, offset, length, timeout, null);
    }

    /// <summary>
    /// Loops until a record yields data or the deadline passes, and returns -1 on timeout. Each
    /// pass first drops expired retransmit state and services the request and retry timers,
    /// shortening the wait to the nearest timer. It then receives one record and recomputes the
    /// remaining time from the fixed deadline. callback receives the flags of each accepted record.
    /// </summary>
    internal int ReadRecord(byte[] buffer, int offset, int length, int timeout, NativeVisitor callback) {
        long now = SeedSource.cfbc();
        byte[] record;
        int receiveLimit, received;
        bnu deadline = bnu.akju(timeout, now);
        record = null;
        while (timeout >= 0) {
            if (retransmitTimeout != null && retransmitTimeout.akju(now) < 1) {
                retransmitWriter = null;
                retransmitEpoch = null;
                retransmitTimeout = null;
            }
            if (bnu.akjv(requestTimer, now)) {
                if (outstandingRequest != null) {
                    // A request is due while the previous one is still unanswered, so the exchange
                    // is treated as failed.
                    throw new rye(StringTable.cgza(1246216623));
                }
                // Sends a type-1 message built from pendingSecrets' bytes and arms the next
                // request timer and a retry timer whose interval comes from peer.
                outstandingRequest = tur.ehww(context, (short) 1, pendingSecrets.GetBytes());
                requestTimer = new bnu(pendingSecrets.GetSize(), now);
                retryInterval = BigEndianWriter.eoqw(peer);
                retryTimer = new bnu(retryInterval, now);
                SendMessage(outstandingRequest);
            }
            else if (bnu.akjv(retryTimer, now)) {
                // Resends the same outstanding request with an interval updated by
                // StreamSlicer.cnif.
                retryInterval = StreamSlicer.cnif(retryInterval);
                retryTimer = new bnu(retryInterval, now);
                SendMessage(outstandingRequest);
            }
            timeout = bnu.akju(timeout, requestTimer, now);
            timeout = bnu.akju(timeout, retryTimer, now);
            // A negative wait is raised to 1 so the receive below still runs with the shortest
            // wait.
            if (timeout < 0) {
                timeout = 1;
            }
            receiveLimit = ((ICrcCalculator) transport).GetCrc();
            // The receive buffer is reused between passes and reallocated only when the
            // transport's limit outgrows it.
            if (record == null || record.Length < receiveLimit) {
                record = new byte[receiveLimit];
            }
            int recordLength = ReceiveRecord(record, 0, receiveLimit, timeout);
            received = ProcessRecord(recordLength, record, buffer, offset, length, callback);
            if (received >= 0) {
                return received;
            }
            now = SeedSource.cfbc();
            timeout = bnu.akju(deadline, now);
        }
        return -1;
    }

    /// <summary>
    /// Tries only the records already sitting in pending and never touches the transport. It
    /// returns the first data found, or -1 once pending is empty.
    /// </summary>
    internal int ReadBufferedRecord(byte[] buffer, int offset, int length, NativeVisitor callback) {
        if (pending.dwnb() > 0) {
            int available = pending.dwnb();
            byte[] record = new byte[available];
            do {
                int recordLength = ReadPending(record, 0, available);
                int received = ProcessRecord(recordLength, record, buffer, offset, length, callback);
                if (received >= 0) {
                    return received;
                }
            }
            while (pending.dwnb() > 0);
        }
        return -1;
    }

    public void Append(byte[] buffer, int offset, int length) {
        short contentType = 23;
        // Data goes out as type 23. While handshaking, or while writing under the kept retransmit
        // epoch, buffers are sent as type 22.
        if (inHandshake || writeEpoch == retransmitEpoch) {
            contentType = 22;
            // A type-22 buffer starting with byte 20 must go out under the next epoch. A type-20
            // record holding the single byte 1 is sent first under the old epoch, and writeEpoch
            // then advances. ProcessRecord's case 20 reads that byte 1 as the signal to switch
            // readEpoch.
            if (BigEndianWriter.eorb(buffer, offset) == 20) {
                tit nextEpoch = null;
                if (inHandshake) {
                    nextEpoch = pendingEpoch;
                }
                else if (writeEpoch == retransmitEpoch) {
                    nextEpoch = currentEpoch;
                }
                if (nextEpoch == null) {
                    throw new System.InvalidOperationException();
                }
                byte[] changeCipherSpec = new byte[] {
                    1
                };
                SendRecord((short) 20, changeCipherSpec, 0, changeCipherSpec.Length);
                writeEpoch = nextEpoch;
            }
        }
        SendRecord(contentType, buffer, offset, length);
    }

    /// <summary>
    /// Closing during a handshake after data has arrived first sends a type-90 warning alert.
    /// </summary>
    public void Flush() {
        if (!closed) {
            if (inHandshake && receivedData) {
                SendAlert((short) 90, StringTable.cgza(1246216597));
            }
            CloseInternal();
        }
    }

    /// <summary>
    /// Sends a level-2 alert only if the peer has been heard from. Failures while sending are
    /// ignored. failed then suppresses the normal closing alert.
    /// </summary>
    internal void SendAlertAndClose(short description) {
        if (!closed) {
            if (receivedData) {
                try {
                    RaiseAlert((short) 2, description, null, null);
                }
                catch (System.Exception) {
                }
            }
            failed = true;
            CloseInternal();
        }
    }

    internal void MarkClosing() {
        if (!closed) {
            failed = true;
            CloseInternal();
        }
    }

    internal void SendAlert(short description, string message) {
        RaiseAlert((short) 1, description, message, null);
    }

    /// <summary>
    /// Unless failed, a level-1 description-0 alert goes out before the transport is flushed.
    /// Exceptions are swallowed, so closed is always set and a second call does nothing.
    /// </summary>
    private void CloseInternal() {
        if (!closed) {
            try {
                if (!failed) {
                    SendAlert((short) 0, null);
                }
                transport.Flush();
            }
            catch (System.Exception) {
            }
            closed = true;
        }
    }

    /// <summary>
    /// peer is told about every outgoing alert before the two-byte alert record, [level,
    /// description], is sent as type 21.
    /// </summary>
    private void RaiseAlert(short level, short description, string message, System.Exception cause) {
        peer.ReportError(level, description, message, cause);
        byte[] alert = new byte[] {
            (byte) level,
            (byte) description
        };
        SendRecord((short) 21, alert, 0, 2);
    }

    /// <summary>
    /// Turns rye, SocketExceptions accepted by BigEndianWriter.eoqw, and oversized reads into -1,
    /// so callers see a dropped datagram instead of an exception.
    /// </summary>
    private int ReceiveRaw(byte[] buffer, int offset, int length, int timeout) {
        try {
            int received = ((ICrcCalculator) transport).ComputeCrc(buffer, offset, length, timeout);
            if (received <= length) {
                return received;
            }
        }
        catch (rye) {
        }
        catch (System.Net.Sockets.SocketException exception) when (BigEndianWriter.eoqw(exception)) {
        }
        return -1;
    }

    /// <summary>
    /// Validates, decrypts and dispatches one record, returning the plaintext length only for data
    /// (type 23, or type 22 while handshaking). Every rejection returns -1 so the caller keeps
    /// reading. Only the fatal-alert case, a decryption error other than code 20, and an oversized
    /// result throw.
    /// </summary>
    private int ProcessRecord(int recordLength, byte[] record, byte[] buffer, int offset, int length, NativeVisitor callback) {
        if (recordLength < 13) {
            return -1;
        }
        short contentType = BigEndianWriter.eorb(record, 0);
        if (20 != contentType && 21 != contentType && 22 != contentType && 23 != contentType && 24 != contentType && 25 != contentType) {
            return -1;
        }
        CharacterClass version = BigEndianWriter.eore(record, 1);
        if (!version.IsMarker()) {
            return -1;
        }
        int epoch = BigEndianWriter.eoqz(record, 3);
        tit recordEpoch = null;
        // Records under the read epoch are accepted. The kept retransmit epoch is accepted only
        // for type 22, so late handshake records still reach retransmitWriter.
        if (epoch == readEpoch.efcb()) {
            recordEpoch = readEpoch;
        }
        else if (retransmitEpoch != null && epoch == retransmitEpoch.efcb() && 22 == contentType) {
            recordEpoch = retransmitEpoch;
        }
        if (recordEpoch == null) {
            return -1;
        }
        long sequence = BigEndianWriter.eord(record, 5);
        // A sequence the window already rejects is dropped before any decryption work.
        if (recordEpoch.efce().axrt(sequence)) {
            return -1;
        }
        int headerLength = recordEpoch.efcc();
        // Longer headers belong to connection-id epochs. Only type 25 is allowed there, and its id
        // at offset 11 must match ceyc. Plain epochs reject type 25.
        if (headerLength > 13) {
            if (25 != contentType) {
                return -1;
            }
            if (recordLength < headerLength) {
                return -1;
            }
            byte[] connectionId = context.GetOptions().ceyc();
            if (!ByteUtil.bxfv(connectionId.Length, connectionId, 0, record, 11)) {
                return -1;
            }
        }
        else {
            if (25 == contentType) {
                return -1;
            }
        }
        int fragmentLength = BigEndianWriter.eoqz(record, headerLength - 2);
        // A record must be exactly header plus fragment; ReceiveRecord has already split off any
        // trailing records.
        if (recordLength != fragmentLength + headerLength) {
            return -1;
        }
        bool isNewest;
        // Once the peer's version is known, a record with a different version is accepted only as
        // an epoch-0, non-empty type-22 record whose body starts with byte 1.
        if (remoteParams != null && !remoteParams.SameCodeAs(version)) {
            if (!(GetReadEpochIndex() != 0 || fragmentLength <= 0 || 22 != contentType || 1 != BigEndianWriter.eorb(record, headerLength))) {
            }
            else {
                return -1;
            }
        }
        short alertLevel, alertDescription;
        // The MAC sequence puts the epoch in the top 16 bits: epoch 1 with sequence 5 gives 2^48 +
        // 5 = 281474976710661.
        long macSequence = CombineSequence(recordEpoch.efcb(), sequence);
        ByteSegment3 plaintext;
        try {
            plaintext = recordEpoch.efca().BuildShortRecord(macSequence, contentType, version, record, headerLength, fragmentLength);
        }
        catch (ErrorCodeException exception) when (20 == exception.GetErrorCode()) {
            return -1;
        }
        if (plaintext.Length > maxFragment) {
            return -1;
        }
        // Empty plaintext is allowed only for type 23.
        if (plaintext.Length < 1 && plaintext.Tag != 23) {
            return -1;
        }
        // The first accepted record fixes remoteParams. The exception is an epoch-0 type-22 record
        // starting with byte 3, which only has to be at or after Boundary and leaves the version
        // unset.
        if (remoteParams == null) {
            if (GetReadEpochIndex() != 0 || fragmentLength <= 0 || 22 != contentType || 3 != BigEndianWriter.eorb(record, headerLength)) {
                remoteParams = version;
            }
            else {
                if (!CharacterClass.Boundary.IsAfterOrEqual(version)) {
                    return -1;
                }
            }
        }
        // This second window call comes only after decryption succeeded, and yields isNewest for
        // the callback flags.
        recordEpoch.efce().axrt(sequence, out isNewest);
        if (callback != null) {
            uvp flags = default(uvp);
            // IsNewest is reported only for records of the current read epoch, not the retransmit
            // epoch.
            if (recordEpoch == readEpoch & isNewest) {
                flags |= uvp.IsNewest;
            }
            if (25 == contentType) {
                flags |= uvp.UsesConnectionId;
            }
            callback(flags);
        }
        // Dispatch uses the decrypted inner type, so a type-25 record is handled as whatever its
        // plaintext tag says.
        short type = plaintext.Tag;
        switch (type) {
            case 21:
                if (plaintext.Length == 2) {
                    alertLevel = BigEndianWriter.eorb(plaintext.Data, plaintext.Offset);
                    alertDescription = BigEndianWriter.eorb(plaintext.Data, plaintext.Offset + 1);
                    peer.SetPosition(alertLevel, alertDescription);
                    // A level-2 alert closes without sending an alert of our own and throws with
                    // the peer's description. A description of 0 closes normally.
                    if (alertLevel == 2) {
                        MarkClosing();
                        throw new ErrorCodeException(alertDescription);
                    }
                    if (alertDescription == 0) {
                        CloseInternal();
                    }
                }
                return -1;
            case 23:
                if (inHandshake) {
                    return -1;
                }
                break;
            case 20:
                for (int i = 0; i < plaintext.Length; i++) {
                    // Any byte 1 in a type-20 record switches reading to the pending epoch, if one
                    // exists.
                    if (BigEndianWriter.eorb(plaintext.Data, plaintext.Offset + i) == 1 && pendingEpoch != null) {
                        readEpoch = pendingEpoch;
                    }
                }
                return -1;
            case 22:
                // After the handshake, type-22 records go to retransmitWriter, tagged with their
                // epoch, and are never returned as data.
                if (!inHandshake) {
                    if (retransmitWriter != null) {
                        retransmitWriter.WriteBlock(recordEpoch.efcb(), plaintext.Data, plaintext.Offset, plaintext.Length);
                    }
                    return -1;
                }
                break;
            case 24:
                // Type-1 messages are echoed back as type 2 when responding is enabled. A type-2
                // reply whose payload matches the outstanding request restarts the timer cycle.
                // Parse errors are ignored.
                if (outstandingRequest != null || respondToRequests) {
                    try {
                        tur message = tur.ehwx(new System.IO.MemoryStream(plaintext.Data, plaintext.Offset, plaintext.Length, false));
                        if (message != null) {
                            switch (message.ehwy()) {
                                case 1:
                                    if (!respondToRequests) {
                                        break;
                                    }
                                    tur response = tur.ehww(context, (short) 2, message.ehwx());
                                    SendMessage(response);
                                    break;
                                case 2:
                                    if (outstandingRequest != null && ByteUtil.bxfu(message.ehwx(), outstandingRequest.ehwx())) {
                                        ResetTimers();
                                    }
                                    break;
                            }
                        }
                    }
                    catch (System.Exception) {
                    }
                }
                return -1;
            case 25:
            default:
                return -1;
        }
        // The first data delivered after the handshake ends the retransmit state.
        if (!inHandshake && retransmitWriter != null) {
            retransmitWriter = null;
            retransmitEpoch = null;
            retransmitTimeout = null;
        }
        // A caller buffer smaller than the plaintext raises error 80 instead of truncating.
        if (plaintext.Length > length) {
            throw new ErrorCodeException(80);
        }
        System.Array.Copy(plaintext.Data, plaintext.Offset, buffer, offset, plaintext.Length);
        return plaintext.Length;
    }

    /// <summary>
    /// Copies one record's worth of bytes out of pending: the header length of the record's epoch
    /// plus its length field. If fewer bytes remain, all of them are copied and ProcessRecord
    /// rejects the short record. An unknown epoch hands the whole pending count to dwnc and returns
    /// -1.
    /// </summary>
    private int ReadPending(byte[] buffer, int offset, int length) {
        int recordSize = 13;
        if (pending.dwnb() >= recordSize) {
            int epoch = pending.dwnf(3);
            tit recordEpoch = null;
            if (epoch == readEpoch.efcb()) {
                recordEpoch = readEpoch;
            }
            else if (retransmitEpoch != null && epoch == retransmitEpoch.efcb()) {
                recordEpoch = retransmitEpoch;
            }
            if (recordEpoch == null) {
                pending.dwnc(pending.dwnb());
                return -1;
            }
            recordSize = recordEpoch.efcc();
            if (pending.dwnb() >= recordSize) {
                int fragmentLength = pending.dwnf(recordSize - 2);
                recordSize += fragmentLength;
            }
        }
        int count = System.Math.Min(pending.dwnb(), recordSize);
        pending.dwnb(buffer, offset, count, 0);
        return count;
    }

    /// <summary>
    /// Serves pending bytes first. A fresh datagram holding several records is cut after the first:
    /// with a 13-byte header and a 100-byte fragment, a 250-byte datagram returns 113 and moves 137
    /// bytes into pending.
    /// </summary>
    private int ReceiveRecord(byte[] buffer, int offset, int length, int timeout) {
        if (pending.dwnb() > 0) {
            return ReadPending(buffer, offset, length);
        }
        int received = ReceiveRaw(buffer, offset, length, timeout);
        if (received >= 13) {
            receivedData = true;
            int epoch = BigEndianWriter.eoqz(buffer, offset + 3);
            tit recordEpoch = null;
            if (epoch == readEpoch.efcb()) {
                recordEpoch = readEpoch;
            }
            else if (retransmitEpoch != null && epoch == retransmitEpoch.efcb()) {
                recordEpoch = retransmitEpoch;
            }
            if (recordEpoch == null) {
                return -1;
            }
            int headerLength = recordEpoch.efcc();
            if (received >= headerLength) {
                int fragmentLength = BigEndianWriter.eoqz(buffer, offset + headerLength - 2);
                int recordSize = headerLength + fragmentLength;
                if (received > recordSize) {
                    pending.dwnc(buffer, offset + recordSize, received - recordSize);
                    received = recordSize;
                }
            }
        }
        return received;
    }

    /// <summary>
    /// Clears the outstanding request and schedules the next one from pendingSecrets.GetOffset.
    /// pendingSecrets must be non-null here.
    /// </summary>
    private void ResetTimers() {
        outstandingRequest = null;
        retryInterval = -1;
        retryTimer = null;
        requestTimer = new bnu(pendingSecrets.GetOffset());
    }

    private void SendMessage(tur message) {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        message.ehww(stream);
        byte[] data = stream.ToArray();
        SendRecord((short) 24, data, 0, data.Length);
    }

    /// <summary>
    /// Records above maxFragment, or empty ones other than type 23, raise error 80. The lock keeps
    /// reading the sequence, encrypting and sending as one step, so records leave in sequence
    /// order. Header fields are written after encryption into the space the cipher reserved. The
    /// written type is the one the cipher returns in deik.
    /// </summary>
    private void SendRecord(short contentType, byte[] buffer, int offset, int length) {
        if (localParams == null) {
            return;
        }
        if (length > maxFragment) {
            throw new ErrorCodeException(80);
        }
        if (length < 1 && contentType != 23) {
            throw new ErrorCodeException(80);
        }
        lock (writeLock) {
            int epoch = writeEpoch.efcb();
            long sequence = writeEpoch.efbz();
            CharacterClass version = localParams;
            int headerLength = writeEpoch.efcd();
            RawBlock encoded = writeEpoch.efca().BuildRecord(CombineSequence(epoch, sequence), contentType, version, headerLength, buffer, offset, length);
            int fragmentLength = encoded.Length - headerLength;
            BigEndianWriter.eoqx(fragmentLength);
            BigEndianWriter.eoqw(encoded.deik, encoded.Data, encoded.Offset);
            BigEndianWriter.eoqw(version, encoded.Data, encoded.Offset + 1);
            BigEndianWriter.eoqx(epoch, encoded.Data, encoded.Offset + 3);
            BigEndianWriter.eoqx(sequence, encoded.Data, encoded.Offset + 5);
            if (headerLength > 13) {
                byte[] connectionId = context.GetOptions().ceyb();
                System.Array.Copy(connectionId, 0, encoded.Data, encoded.Offset + 11, connectionId.Length);
            }
            BigEndianWriter.eoqx(fragmentLength, encoded.Data, encoded.Offset + (headerLength - 2));
            SendRaw((IByteCounter) transport, encoded.Data, encoded.Offset, encoded.Length);
        }
    }

    /// <summary>
    /// The epoch is masked to 32 bits and shifted 48 places, so only its low 16 bits stay in the
    /// long.
    /// </summary>
    private static long CombineSequence(int epoch, long sequence) {
        return (((long) epoch) & 4294967295L) << 48 | sequence;
    }
}
