/*
 * Decodes a stream of LZW-style codes into bytes, taking each code from the overridable ReadCode
 * and expanding it through a dictionary of linked entries in transmissionMap. Decode fills the
 * caller's buffer up to bufferCapacity and reports the byte count, or an error message, in a
 * Token2 instead of throwing. Each new entry stores one byte and a backward offset to its prefix
 * entry, and DecodeFrommap follows those offsets to write a string from back to front. When a
 * string does not fit, its unwritten tail is remembered in remainingvalue and
 * transmissionBaseline, and MatchTransmissionData emits it at the start of the next call, so calls
 * must continue on the same instance.
 */
#nullable disable
#pragma warning disable

using System.Collections.Generic;

abstract class LzwDecoderBase : BaseCoder
{
    /// <summary>
    /// Number of filled map entries, which is also the slot the next entry goes into; it is reset
    /// to 0 by a synchronization code.
    /// </summary>
    int currentConnection;
    /// <summary>
    /// Count of bytes from the last decoded string that did not fit into the caller's buffer and
    /// are still owed to a later call.
    /// </summary>
    int remainingvalue;
    /// <summary>
    /// Internal code value of map slot 0; lower internal codes are literal bytes. It is set to 1
    /// &lt;&lt; GetFrameWidth() on the first call.
    /// </summary>
    int connectionIndex;
    /// <summary>
    /// Previous code in that internal space, or -1 when no code has been seen since a reset; each
    /// new entry extends the string it names.
    /// </summary>
    int connectionSymbol;
    DictionaryEntry[] transmissionMap;
    /// <summary>
    /// Map index of the string whose tail is pending in remainingvalue.
    /// </summary>
    int transmissionBaseline;
    bool isFirstCall = true;

    protected LzwDecoderBase(int width, BlockFlags mode) : base(width, mode)
    {
    }

    /// <summary>
    /// Derived decoders supply the next code here; the default Token2 has IsValid false, so Decode
    /// would stop at once with a null message.
    /// </summary>
    public virtual Token2 ReadCode()
    {
        return default(Token2);
    }

    public Token2 Decode(System.Collections.Generic.IList<byte> signalBuffer, int bufferCapacity)
    {
        int currentBytes;
        DictionaryEntry[] newTransmissionMap;
        bool isValid = true;
        string errorMessage = null;
        currentBytes = 0;

        try
        {
            newTransmissionMap = this.transmissionMap;
            // Map size is 4096 minus GetWidth(), e.g. 3840 entries when GetWidth() is 256; the
            // array is reused across calls and reallocated only when that size changes.
            int transmissionThreshold = 4096 - base.GetWidth();

            if (newTransmissionMap == null || newTransmissionMap.Length != transmissionThreshold)
            {
                newTransmissionMap = this.transmissionMap = new DictionaryEntry[transmissionThreshold];
            }

            // The first code is handled before the loop: a synchronization code only resets state,
            // a termination code forces bufferCapacity to 0 so the loop reads nothing, and any
            // other code is a literal byte that starts the output.
            if (this.isFirstCall)
            {
                Token2 transmissionHandshake = ReadCode();

                if (!transmissionHandshake.IsValid)
                {
                    isValid = false;
                    errorMessage = transmissionHandshake.Label;
                }
                else
                {
                    int symbolValue = transmissionHandshake.Index;

                    if (symbolValue == this.GetSynchronizationSymbol())
                    {
                        EstablishTransmitterHandshake();
                        ArrayHelpers.ClearArray(newTransmissionMap);
                        this.currentConnection = 0;
                        this.connectionSymbol = -1;
                        this.connectionIndex = 1 << this.GetFrameWidth();
                    }
                    else if (symbolValue == GetTerminationSymbol())
                    {
                        bufferCapacity = 0;
                    }
                    else
                    {
                        EstablishTransmitterHandshake();
                        ArrayHelpers.ClearArray(newTransmissionMap);
                        this.currentConnection = 0;
                        this.connectionSymbol = -1;
                        this.connectionIndex = 1 << this.GetFrameWidth();
                        byte literalByte = (byte)symbolValue;
                        signalBuffer[currentBytes++] = literalByte;
                        // With connectionSymbol just set to -1, this adds no entry; the literal
                        // only becomes the prefix for the next one.
                        LzwDecoderBase.WriteToTransmissionMap(literalByte, newTransmissionMap, ref this.currentConnection, this.connectionSymbol, this.connectionIndex);
                        this.connectionSymbol = symbolValue;
                    }
                }
                this.isFirstCall = false;
            }
            else
            {
                // Later calls first flush any tail left over from the previous call, which sets
                // currentBytes to the number of bytes written.
                this.MatchTransmissionData(signalBuffer, ref currentBytes, bufferCapacity);
            }
            byte operationToken;

            if (isValid)
            {
                while (currentBytes < bufferCapacity)
                {
                    if (this.currentConnection >= GetmapCapacity())
                    {
                        AdjustTransmissionmap();
                    }

                    Token2 handshakeState = ReadCode();

                    if (!handshakeState.IsValid)
                    {
                        isValid = false;
                        errorMessage = handshakeState.Label;
                        break;
                    }

                    int controlByte = handshakeState.Index;

                    // A synchronization code restarts the dictionary by rewinding
                    // currentConnection; old entries are overwritten as new ones are added.
                    if (controlByte == this.GetSynchronizationSymbol())
                    {
                        EstablishTransmitterHandshake();
                        this.connectionSymbol = -1;
                        this.currentConnection = 0;
                    }
                    else
                    {
                        if (controlByte == GetTerminationSymbol())
                        {
                            break;
                        }

                        // Codes below the synchronization symbol are literal bytes; each is
                        // written directly and, together with the previous code, forms one new
                        // entry.
                        if (controlByte < this.GetSynchronizationSymbol())
                        {
                            operationToken = (byte)controlByte;
                            signalBuffer[currentBytes++] = operationToken;
                            LzwDecoderBase.WriteToTransmissionMap(operationToken, newTransmissionMap, ref this.currentConnection, this.connectionSymbol, this.connectionIndex);
                            this.connectionSymbol = controlByte;
                        }
                        else
                        {
                            // Other codes name map entries offset by GetWidth(); e.g. with
                            // GetWidth() of 258, code 260 is entry 2.
                            int tokenIndex = controlByte - GetWidth();

                            // For a known entry, DecodeFrommap writes its string and returns its
                            // first byte, which is appended to the previous string as the new
                            // entry.
                            if (tokenIndex < this.currentConnection)
                            {
                                LzwDecoderBase.WriteToTransmissionMap(this.DecodeFrommap(tokenIndex, signalBuffer, ref currentBytes, bufferCapacity), newTransmissionMap, ref this.currentConnection, this.connectionSymbol, this.connectionIndex);
                            }
                            else
                            {
                                // A code not yet in the map must be the entry about to be created:
                                // the previous string plus its own first byte, taken from the
                                // previous entry's RelayIndex or from the previous literal itself.
                                tokenIndex = this.currentConnection;

                                if (this.connectionSymbol >= this.connectionIndex)
                                {
                                    LzwDecoderBase.WriteToTransmissionMap(newTransmissionMap[this.connectionSymbol - this.connectionIndex].RelayIndex, newTransmissionMap, ref this.currentConnection, this.connectionSymbol, this.connectionIndex);
                                }
                                else if (this.connectionSymbol >= 0)
                                {
                                    LzwDecoderBase.WriteToTransmissionMap((byte)this.connectionSymbol, newTransmissionMap, ref this.currentConnection, this.connectionSymbol, this.connectionIndex);
                                }
                                else
                                {
                                    // Right after a reset there is no previous string, so such a
                                    // code cannot be resolved and decoding fails.
                                    isValid = false;
                                    errorMessage = ResourceStrings.GetString(-1405624337);
                                    break;
                                }
                                // The entry just added, at currentConnection - 1, is then expanded
                                // into the buffer.
                                this.DecodeFrommap(this.currentConnection - 1, signalBuffer, ref currentBytes, bufferCapacity);
                            }
                            // The code is kept in the internal space based on connectionIndex so
                            // that WriteToTransmissionMap can tell entries from literals.
                            this.connectionSymbol = this.connectionIndex + tokenIndex;
                        }
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            // Any exception becomes an invalid result carrying its message instead of propagating
            // to the caller.
            isValid = false;
            errorMessage = ex.Message;
        }
        {
            Token2 transmissionResult;
            transmissionResult.IsValid = isValid;
            // Index reports how many bytes were written to signalBuffer during this call.
            transmissionResult.Index = currentBytes;
            transmissionResult.Label = errorMessage;
            return transmissionResult;
        }
    }

    /// <summary>
    /// Appends one entry made of the string named by currentCode plus value, and adds nothing when
    /// the map is full or currentCode is negative. SignalData holds the last byte, RelayIndex the
    /// first, RunningLength the string length minus one, and GapSize the distance back to the
    /// prefix entry.
    /// </summary>
    private static void WriteToTransmissionMap(byte value, DictionaryEntry[] transmissionMap, ref int currentEntry, int currentCode, int baseline)
    {
        if (currentEntry < transmissionMap.Length)
        {
            if (currentCode >= baseline)
            {
                // The prefix is another entry: subtracting GapSize from the new slot lands on
                // priorCode, and the first byte is inherited from it.
                int priorCode = currentCode - baseline;
                DictionaryEntry priorEntry = transmissionMap[priorCode];
                DictionaryEntry newEntry = new DictionaryEntry();
                newEntry.SignalData = value;
                newEntry.RunningLength = priorEntry.RunningLength + 1;
                newEntry.GapSize = currentEntry - priorCode;
                newEntry.RelayIndex = priorEntry.RelayIndex;
                transmissionMap[currentEntry++] = newEntry;
                return;
            }

            // The prefix is a single literal byte, and GapSize makes the backward walk go negative
            // and stop; e.g. slot 5 after literal 65 gets GapSize 71, and 5 - 71 = -66.
            if (currentCode >= 0)
            {
                DictionaryEntry newEntry = new DictionaryEntry();
                newEntry.SignalData = value;
                newEntry.GapSize = currentEntry + currentCode + 1;
                newEntry.RunningLength = 1;
                newEntry.RelayIndex = (byte)currentCode;
                transmissionMap[currentEntry++] = newEntry;
            }
        }
    }

    /// <summary>
    /// Writes the pending tail of the string at transmissionBaseline to the front of buffer,
    /// starting from its last byte and stepping backwards through the entries.
    /// </summary>
    private void MatchTransmissionData(IList<byte> buffer, ref int offset, int capacity)
    {
        if (remainingvalue > 0)
        {
            DictionaryEntry[] map = this.transmissionMap;
            DictionaryEntry entry = map[this.transmissionBaseline];
            int index = 0;
            int next = this.transmissionBaseline;
            // If more bytes are owed than fit, the walk first skips the excess from the end of the
            // string and counts it in index, which becomes the new remainingvalue.
            while (remainingvalue > capacity)
            {
                remainingvalue--;
                next = next - entry.GapSize;
                index++;
                if (next < 0)
                {
                    break;
                }
                entry = map[next];
            }
            // The remaining bytes go from buffer[remainingvalue - 1] down to buffer[0]; e.g. 3
            // owed bytes with capacity 10 land in buffer[2], [1] and [0], and offset becomes 3.
            int count = remainingvalue - 1;
            while (count >= 0)
            {
                buffer[count--] = entry.SignalData;
                next = next - entry.GapSize;
                if (next < 0)
                {
                    break;
                }
                entry = map[next];
            }
            offset = remainingvalue;
            remainingvalue = index;
        }
    }

    /// <summary>
    /// Writes the string of entry index into buffer at offset, advances offset by the number of
    /// bytes written, and returns the string's first byte for building the next entry.
    /// </summary>
    private byte DecodeFrommap(int index, IList<byte> buffer, ref int offset, int capacity)
    {
        DictionaryEntry entry = this.transmissionMap[index];
        int totalLength = offset + entry.RunningLength;
        int additional = entry.RunningLength + 1;
        if (totalLength >= capacity)
        {
            remainingvalue = totalLength - capacity + 1;
            additional = additional - remainingvalue;
            this.transmissionBaseline = index;
            // Skips the bytes at positions from capacity onwards, stepping back one link per byte;
            // e.g. offset 8, a 4-byte string and capacity 10 give remainingvalue 2 and leave
            // offset at 10.
            while (totalLength >= capacity)
            {
                totalLength--;
                index -= entry.GapSize;
                if (index < 0)
                {
                    break;
                }
                entry = this.transmissionMap[index];
            }
        }
        else
        {
            remainingvalue = 0;
            // Else case example: the entry built from literal 65 plus 66 at offset 3 puts 66 in
            // buffer[4], stops at index -66, puts 65 in buffer[3] and sets offset to 5.
            buffer[totalLength--] = entry.SignalData;
            index -= entry.GapSize;
        }

        while (index >= 0)
        {
            entry = this.transmissionMap[index];
            buffer[totalLength--] = entry.SignalData;
            index -= entry.GapSize;
        }
        // Entries store only their last byte, so the string's first byte comes from RelayIndex,
        // which every entry in a chain shares.
        buffer[offset] = entry.RelayIndex;
        offset = offset + additional;
        return entry.RelayIndex;
    }
}
