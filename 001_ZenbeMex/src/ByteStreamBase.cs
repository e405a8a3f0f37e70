/// <summary>
/// Adapts a byte processor that returns arrays to callers that supply buffers. Subclasses implement
/// ReadBytes, ReadAll and Encode, and the virtual overloads here route whole-array calls to ranged
/// ones and copy results into the caller's output. EncodeIntoRange chains the incremental bytes
/// from ReadIntoRange with the closing bytes from CopyDataInto. Each copy is size-checked before
/// any of its bytes are written.
/// </summary>
internal abstract class ByteStreamBase : IBufferedProcessor {
    public abstract string Label { get; }

    protected ByteStreamBase() {
    }

    protected static readonly byte [] EmptyBytes =
       new byte[0 ];
    /// <summary>
    /// An empty input is passed on as an empty range rather than skipped.
    /// </summary>
    public virtual byte [] ReadBuffer(byte [] input) {
        return ReadBytes(input, 0 , input.Length);
    }

    public virtual int ReadInto(byte [] input, byte [] output, int outputOffset) {
        return ReadIntoRange(input, 0 , input.Length, output, outputOffset);
    }

    public virtual int ReadIntoRange(byte [] input, int offset, int length, byte [] output, int outputOffset) {
        byte [] result =
           ReadBytes(input, offset, length);
        // A null result from ReadBytes means there is nothing to emit, so 0 is returned and output
        // is left untouched.
        if (result == null) {
            return 0 ;
        }

        // Checked before CopyTo so nothing is written when the result won't fit; e.g. output
        // length 16, offset 10 and a 7-byte result gives 17 > 16 and throws.
        if (outputOffset + result.Length > output.Length) {
            throw new DataLengthException(StringTable.GetString(1247080644 ));
        }

        result.CopyTo(output, outputOffset);
        return result.Length;
    }

    public abstract void SetEntry(bool forEncryption, ICipherParameters parameters);

    public abstract int GetCount();
    public abstract int ReadAt(int length);
    public abstract int SeekTo(int length);
    public virtual byte [] EncodeBuffer(byte [] input) {
        return Encode(input, 0 , input.Length);
    }

    /// <summary>
    /// Same fit check as ReadIntoRange, but the bytes come from ReadAll and there is no null
    /// branch.
    /// </summary>
    public virtual int CopyDataInto(byte [] output, int outputOffset) {
        byte [] result =
           ReadAll();
        if (outputOffset + result.Length > output.Length) {
            throw new DataLengthException(StringTable.GetString(1247080644 ));
        }

        result.CopyTo(output, outputOffset);
        return result.Length;
    }

    public abstract byte [] ReadBytes(byte [] input, int offset, int length);
    public abstract byte [] ReadAll();
    public virtual int EncodeInto(byte [] input, byte [] output, int outputOffset) {
        return EncodeIntoRange(input, 0 , input.Length, output, outputOffset);
    }

    public virtual int EncodeIntoRange(byte [] input, int offset, int length, byte [] output, int outputOffset) {
        int written =
           ReadIntoRange(input, offset, length, output, outputOffset);
        // The closing bytes start where the incremental ones ended; e.g. offset 4 with 8
        // incremental bytes puts ReadAll's output at 12, and the sum of both counts is returned.
        written += CopyDataInto(output, outputOffset + written);
        return written;
    }

    public abstract byte [] Encode(byte [] input, int offset, int length);
    public abstract void Flush();
}
