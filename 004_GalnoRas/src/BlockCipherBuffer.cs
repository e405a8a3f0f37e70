/// <summary>
/// Collects input bytes in one fixed buffer and hands them to the wrapped filter in a single
/// FilterBytes call on Flush or DecodeBlock. ProcessByte and ProcessBytes only store bytes and
/// return null. Init must run before any input, because it allocates the buffer with
/// filter.Offset() bytes, plus one when encrypting, and rewinds the fill position. Flush and Reset
/// wipe the buffer and rewind it, so each message starts empty.
/// </summary>
internal sealed class BlockCipherBuffer : BufferedCipherBase {
    private readonly IStreamFilter filter;
    private byte[] buffer;
    private int bufferOffset;
    public BlockCipherBuffer(IStreamFilter filter) {
        this.filter = filter;
    }
    internal int GetBufferOffset() {
        return this.bufferOffset;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string AlgorithmName() {
        return this.filter.Filter();
    }
    public override int BlockSize() {
        return this.filter.Offset();
    }
    public override int GetOutputSize(int length) {
        return this.filter.GetOutputBlockSize();
    }
    public override int ComputePaddedSize(int length) {
        return 0;
    }
    public override void Init(bool forEncryption, ICipherParameters parameters) {
        this.Reset();
        filter.Configure(forEncryption, parameters);
        // For example, if filter.Offset() returns 8, encryption allows 9 buffered bytes and
        // decryption allows 8. The next byte after that makes ProcessByte or ProcessBytes throw
        // DataLengthException.
        buffer = new byte[filter.Offset() + (forEncryption ? 1 : 0)];
        bufferOffset = 0;
    }
    public override byte[] ProcessByte(byte input) {
        if (bufferOffset >= buffer.Length) {
            throw new DataLengthException("attempt to process message to long for cipher");
        }
        byte[] target = buffer;
        int current = bufferOffset;
        int index = current;
        int next = current + 1;
        target[index] = input;
        byte[] result = null;
        bufferOffset = next;
        return result;
    }
    public override byte[] ProcessBytes(byte[] input, int offset, int length) {
        // Empty input returns before the null check, so a null array with length 0 is accepted
        // without error.
        if (length < 1) {
            return null;
        }
        if (input == null) {
            throw new System.ArgumentNullException("input");
        }
        if (this.bufferOffset + length > this.buffer.Length) {
            throw new DataLengthException("attempt to process message to long for cipher");
        }
        System.Array.Copy(input, offset, buffer, bufferOffset, length);
        bufferOffset = bufferOffset + length;
        return null;
    }
    public override byte[] Flush() {
        // When nothing is buffered, the filter is not called and the shared EmptyBytes array is
        // returned.
        byte[] output = this.bufferOffset > 0 ? filter.FilterBytes(buffer, 0, bufferOffset) : BufferedCipherBase.EmptyBytes;
        this.Reset();
        return output;
    }
    public override byte[] DecodeBlock(byte[] input, int offset, int length) {
        this.ProcessBytes(input, offset, length);
        return this.Flush();
    }
    public override void Reset() {
        if (buffer != null) {
            System.Array.Clear(buffer, 0, buffer.Length);
            bufferOffset = 0;
        }
    }
}
