/// <summary>
/// Decodes a run-length stream read in chunks from a container. A control byte above 127 means
/// repeat the next byte 257 − control times. Any other control byte means copy the following
/// control + 1 bytes literally. Read writes into the range [offset, end) and returns the new
/// offset. Any run or literal that does not fit is kept in the state fields, and FlushPending sends
/// it first on the next call. FillBuffer tracks how many compressed bytes remain and where to read
/// next.
/// </summary>
internal sealed class RleDecompressStream : ZenviNor.DisposableObject {
    private readonly ZenviNor.StreamContainer source;
    private readonly byte[] buffer;
    private long remainingLength;
    private int bufferLength;
    private int bufferPosition;
    private RleState state;
    private byte[] pendingLiteral;
    private int pendingPosition;
    private byte runValue;
    private int runRemaining;
    private long streamPosition;

    public ZenviNor.StreamContainer GetSource() { return source; }

    /// <summary>
    /// end is an exclusive index, so the number of bytes produced is the return value minus the
    /// incoming offset. A null destination only advances the offset, which skips output.
    /// </summary>
    public int Read(byte[] destination, int offset, int end) {
        // end is capped at the destination length, so writes stay inside the array.
        if (destination != null) { end = System.Math.Min(end, destination.Length); }
        FlushPending(destination, ref offset, end);
        if (state == RleState.Normal) {
            while (offset < end && bufferLength > 0) {
                if (bufferPosition == bufferLength) { FillBuffer(); }
                byte control = buffer[bufferPosition++];
                if (control > 127) {
                    // Example: control 254 gives a run of 3, and control 128 gives a run of 129.
                    int runLength = 257 - control;
                    if (bufferPosition == bufferLength) { FillBuffer(); }
                    byte value = buffer[bufferPosition++];
                    int toWrite = System.Math.Min(runLength, end - offset);
                    if (destination != null) {
                        for (int r = 0; r < toWrite; r++) { destination[offset++] = value; }
                    } else { offset += toWrite; }
                    runLength -= toWrite;
                    // The part of the run that did not fit is saved, and the loop stops. The next
                    // Read finishes the run before decoding anything new.
                    if (runLength > 0) { runValue = value; runRemaining = runLength; state = RleState.PendingRun; break; }
                } else {
                    // Control values 0–127 give literal runs of 1 to 128 bytes.
                    int literalLength = control + 1;
                    int pendingOffset = 0;
                    while (literalLength > 0) {
                        if (bufferPosition == bufferLength) { FillBuffer(); }
                        // Each copy is limited by the bytes left in the buffer and by the room
                        // left in the destination.
                        int count = System.Math.Min(bufferLength - bufferPosition, literalLength);
                        count = System.Math.Min(count, end - offset);
                        if (destination != null) {
                            for (int s = 0; s < count; s++) {
                                destination[offset++] = buffer[bufferPosition++];
                            }
                        } else {
                            offset += count; bufferPosition += count;
                        }
                        literalLength -= count;
                        // Once the destination is full, the rest of the literal is copied into
                        // pendingLiteral. pendingOffset tracks the fill position across buffer
                        // refills, and the array is allocated only on the first overflow.
                        if (literalLength > 0 && end == offset) {
                            if (pendingOffset == 0) { pendingLiteral = new byte[literalLength]; pendingPosition = 0; state = RleState.PendingLiteral; }
                            count = System.Math.Min(bufferLength - bufferPosition, literalLength);
                            int m;
                            for (m = pendingOffset; m < count + pendingOffset; m++) { pendingLiteral[m] = buffer[bufferPosition++]; }
                            literalLength -= count; pendingOffset = m;
                        }
                    }
                }
            }
        }
        return offset;
    }

    /// <summary>
    /// Only the buffer read position is rewound; the other counters and the pending state are kept.
    /// </summary>
    public void Reset() { bufferPosition = 0; }

    protected override void ReleaseManagedResources() {
        // The source container is given back to the shared ImageCache when the stream is disposed.
        ImageCache.GetInstance().ReleaseContainer(source);
        base.ReleaseManagedResources();
    }

    private void FlushPending(byte[] destination, ref int offset, int end) {
        if (state == RleState.PendingLiteral) {
            int count = System.Math.Min(end - offset, pendingLiteral.Length - pendingPosition);
            if (destination != null) {
                for (int i = 0; i < count; i++) { destination[offset++] = pendingLiteral[pendingPosition++]; }
            } else { offset += count; pendingPosition += count; }
            // After the whole pending literal has been delivered, decoding goes back to Normal and
            // the array is released.
            if (pendingLiteral.Length - pendingPosition == 0) { state = RleState.Normal; pendingLiteral = null; }
        } else if (state == RleState.PendingRun) {
            int count = System.Math.Min(end - offset, runRemaining);
            if (destination != null) {
                for (int k = 0; k < count; k++) { destination[offset++] = runValue; }
            } else { offset += count; }
            runRemaining -= count;
            if (runRemaining == 0) { state = RleState.Normal; }
        }
    }

    private void FillBuffer() {
        // The previous chunk's length is subtracted first, so remainingLength counts the
        // compressed bytes not yet loaded.
        remainingLength -= bufferLength;
        long toRead = System.Math.Min(remainingLength, (long)buffer.Length);
        // Asking for more data when no compressed bytes remain is treated as corrupt input and
        // throws.
        if (toRead <= 0) { throw new ZenviNor.CadExceptions.Compressors.RleCompressorException(ResourceStrings2.GetString(-923318127)); }
        // The stream seeks to its own streamPosition before every read, so decoding continues from
        // where it stopped whatever the container's current position is.
        bufferPosition = 0; source.Position = streamPosition; bufferLength = source.Read(buffer, 0, (int)toRead); streamPosition += bufferLength;
        // A short read from the container also throws, instead of decoding a partial chunk.
        if (bufferLength != toRead) { throw new ZenviNor.CadExceptions.Compressors.RleCompressorException(ResourceStrings2.GetString(-923318183)); }
    }
}
