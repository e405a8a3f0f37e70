/*
 * Decrypts the base SafeInvoker's data one byte at a time as the base advances through it and
 * collects the plain bytes in a ByteBuffer3. When the base finishes, only the bytes past the
 * source's chunk size are kept as EncodedBytes. ResetState must run before AdvanceIndex, because
 * it creates the cipher. ApplyPendingValue must also run before AdvanceIndex, because it creates
 * the buffer that decoded bytes go into. Start and End are plain stored values; Start is read when
 * the buffer is created.
 */
using System;
using System.Text;

internal sealed class EncodingTableStream : SafeInvoker, IRangeBounds
{
    private int start;
    private int end;
    private byte[] encodedBytes;
    private ByteBuffer3 buffer;
    private StreamCipher cipher;

    public EncodingTableStream(BufferSettings settings, SafeInvoker source)
        : base(settings, source)
    {
        SetFinal(true);
        // Fills the inherited suffix and prefix tables with the ASCII bytes of resource strings.
        this.suffixes = new byte[][]
        {
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923707235)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923707293)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709909)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709916))
        };
        this.prefixes = new byte[][]
        {
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923707287)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923707266)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923707325)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923707320)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709938)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709932)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709902)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709896)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923707299)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711704))
        };
    }

    public byte[] EncodedBytes()
    {
        return this.encodedBytes;
    }

    public int GetEnd()
    {
        return this.end;
    }

    public void SetEnd(int value)
    {
        this.end = value;
    }

    public int GetStart()
    {
        return this.start;
    }

    public void SetStart(int value)
    {
        this.start = value;
    }

    public override void ResetState()
    {
        // Clears the previous result and buffer so nothing from an earlier run is returned before
        // Finish runs again.
        this.encodedBytes = null;
        this.buffer = null;
        // A new decrypting cipher is made on every reset, so no cipher instance is carried over
        // from a previous run.
        this.cipher = new StreamCipher(StreamCipher.CipherMode.Decrypt);
        base.ResetState();
    }

    protected override void AdvanceIndex(int index)
    {
        // Decryption happens before the base advances the index, so the buffer receives the bytes
        // in the same order as the data.
        byte decoded = this.cipher.Decrypt(this.data[index]);
        this.buffer.WriteByte(decoded);
        base.AdvanceIndex(index);
    }

    protected override void ApplyPendingValue()
    {
        base.ApplyPendingValue();
        // The buffer is recreated only after the base has applied its pending value. Any bytes
        // collected before this point are dropped.
        this.buffer = new ByteBuffer3(this.GetStart());
    }

    protected override void Finish()
    {
        // Drops the first chunk-size bytes of the decoded output. For example, a buffer position
        // of 100 with a chunk size of 16 gives an 84-byte array copied from offset 16. If the
        // position is below the chunk size, the length is negative and the allocation throws.
        this.encodedBytes = new byte[this.buffer.GetPosition() - this.GetSource().GetChunkSize()];
        Array.Copy(this.buffer.GetBuffer(), this.GetSource().GetChunkSize(), this.encodedBytes, 0, this.buffer.GetPosition() - this.GetSource().GetChunkSize());
        base.Finish();
    }
}
