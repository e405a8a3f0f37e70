/*
 * Keeps byte buffers, counters and two EncryptionState references for one processing pass. The
 * constructor copies the input into inputBuffer and derives per-byte flags. It makes sure the
 * primary state is scrambled. ChainStream must supply the secondary state before Verify, which
 * compares the tail of the input with the secondary's result buffer. AppendName grows
 * outputBuffer, and Advance steps the counters.
 */
#nullable enable

internal sealed class PreviewStateMachine
{
    private byte retryCount;
    private byte[] flags;
    private ByteTransformPair transform;
    private int counter;
    private EncryptionState primary;
    private EncryptionState secondary;
    private global::System.IO.MemoryStream inputBuffer = new global::System.IO.MemoryStream();
    /// <summary>
    /// Starts at 255 and is only replaced from the constructor data or by ApplyOptions.
    /// </summary>
    private byte marker = 255;
    private global::System.IO.MemoryStream outputBuffer = new global::System.IO.MemoryStream();

    internal PreviewStateMachine(EncryptionState state, byte[] data, ByteTransformPair transformPair, bool first, bool second) {
        // When exactly one of the two switches is set, the first two input bytes seed retryCount
        // and marker, so data needs at least two bytes then.
        if (first != second) {
            retryCount = data[0];
            marker = data[1];
        }

        inputBuffer.Write(data, 0, data.Length);
        transform = transformPair;

        if (ComputeFlags(data)) {
            counter = 10;
        }

        // The primary state is scrambled here only if it is not already encrypted.
        if (!state.IsEncrypted()) {
            state.Scramble(0);
        }

        primary = state;
    }

    /// <summary>
    /// Each flag keeps only the high bit of its byte and sets bit 1; for example 0x85 gives 0x82
    /// and 0x05 gives 0x02.
    /// </summary>
    internal bool ComputeFlags(byte[] p1) {
        flags = new byte[p1.Length];
        for (int index = 0; index < p1.Length; index++) {
            flags[index] = (byte)(p1[index] & 128);
            flags[index] |= 2;
        }

        return (flags[0] & 8) == 8;
    }

    /// <summary>
    /// The p1 argument is overwritten, so only p2 matters: its UTF-16 bytes are appended, e.g.
    /// "abc" adds 6 bytes and returns true while the buffer holds under 16.
    /// </summary>
    internal bool AppendName(byte[] p1, string p2) {
        p1 = global::System.Text.Encoding.Unicode.GetBytes(p2);
        outputBuffer.Write(p1, 0, p1.Length);
        Advance();
        if (outputBuffer.Length < 16L) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Stores p2 as the secondary state used by Verify and returns the primary state.
    /// </summary>
    internal EncryptionState ChainStream(int[] p1, EncryptionState p2) {
        secondary = p2;
        return primary;
    }

    internal void Verify(bool p1) {
        if (p1) {
            retryCount = 0;
        }

        if (ResourceLoader.LoadResource(transform.GetEncoder())[19] != 109
            && ResourceLoader.LoadResource(transform.GetEncoder())[13] != 115
            && ResourceLoader.LoadResource(transform.GetEncoder())[15] != 8
            && ResourceLoader.LoadResource(transform.GetEncoder())[7] != 104) {
            SettingsHolder.GetOrCreate().SetDepth(83);
        }

        // Walks backward from the last byte over half the buffer plus one, e.g. length 6 gives 4
        // steps over indexes 5, 4, 3 and 2.
        if (inputBuffer.Length > 0L) {
            int num = (int)inputBuffer.Length / 2 + 1;
            byte[] bytes = inputBuffer.ToArray();
            if (SettingsHolder.GetOrCreate().GetQuality() == byte.MaxValue) {
                SettingsHolder.GetOrCreate().SetQuality(128);
            }

            int num2 = bytes.Length - 1;
            for (int i = 0; i < num; i++) {
                if (bytes[num2] == 255) {
                    counter++;
                }

                // The secondary result buffer must reach every visited index, or this throws.
                if (bytes[num2] != (byte)secondary.GetResultBuffer()[num2]) {
                    SettingsHolder.GetOrCreate().SetDepth(128);
                }

                num2--;
            }
        }
    }

    internal void ApplyOptions(string p1, bool p2) {
        StreamKeyHolder keyHolder = new StreamKeyHolder(this, ResourceLoader.LoadResource(transform.GetEncoder()));
        int[] array = keyHolder.BuildSignatureBlocks(5u, 5u);
        // The marker is only taken when at least ten blocks come back, using the tenth.
        if (array.Length >= 10) {
            marker = (byte)array[9];
        }
    }

    /// <summary>
    /// The counter rises by 5 unless it is exactly 10, and retryCount drops by one on each call.
    /// </summary>
    private void Advance() {
        if (counter != 10) {
            counter += 5;
        }

        retryCount--;
    }

    internal global::System.IO.MemoryStream InputBuffer() {
        PreviewStateMachine that = this;
        global::System.IO.MemoryStream result = that.inputBuffer;
        return result;
    }

    internal byte RetryCount() {
        PreviewStateMachine that = this;
        byte result = that.retryCount;
        return result;
    }

    internal byte Marker() {
        PreviewStateMachine that = this;
        byte result = that.marker;
        return result;
    }

    internal global::System.IO.MemoryStream OutputBuffer() {
        PreviewStateMachine that = this;
        global::System.IO.MemoryStream result = that.outputBuffer;
        return result;
    }

    internal EncryptionState Primary() {
        PreviewStateMachine that = this;
        EncryptionState result = that.primary;
        return result;
    }

    internal EncryptionState Secondary() {
        PreviewStateMachine that = this;
        EncryptionState result = that.secondary;
        return result;
    }
}
