/// <summary>
/// Decrypts bytes one at a time with a StreamCipher, appends them to a ByteBuffer3, and on Complete
/// keeps all decrypted bytes except the first GetChunkSize() as the decoded data. The calls run in
/// this order. ResetState clears the output and builds a fresh cipher. ApplyPendingValue allocates
/// the output buffer sized by GetStart(). AdvanceIndex decrypts and appends each byte in call
/// order. Complete trims and copies the result. The IRangeBounds start and end are backed by the
/// bytesPerColor and totalPixels fields as they stand.
/// </summary>
internal sealed class BlockDecoder : SafeInvoker, IRangeBounds
{
    private byte[] decodedData;
    private ByteBuffer3 output;

    private StreamCipher cipher;

    private int bytesPerColor;

    private int totalPixels;

    public BlockDecoder(BufferSettings epsDocument, SafeInvoker root) : base(epsDocument, root)
    {
        this.SetFinal(true);

        this.startMarkers = new byte[][]
        {
            System.Text.Encoding.ASCII.GetBytes("(!>'"),
            System.Text.Encoding.ASCII.GetBytes(">'"),
            System.Text.Encoding.ASCII.GetBytes(">z"),
            System.Text.Encoding.ASCII.GetBytes("~>")
        };
        this.prefixes = new byte[][]
        {
            System.Text.Encoding.ASCII.GetBytes("[u"),
            System.Text.Encoding.ASCII.GetBytes("x!"),
            System.Text.Encoding.ASCII.GetBytes("[X"),
            System.Text.Encoding.ASCII.GetBytes("[["),
            System.Text.Encoding.ASCII.GetBytes("zj"),
            System.Text.Encoding.ASCII.GetBytes("{0"),
            System.Text.Encoding.ASCII.GetBytes("{y"),
            System.Text.Encoding.ASCII.GetBytes("ul"),
            System.Text.Encoding.ASCII.GetBytes("[i"),
            System.Text.Encoding.ASCII.GetBytes("[F")
        };
    }

    public byte[] GetDecodedData()
    {
        return this.decodedData;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetEnd()
    {
        return this.totalPixels;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetEnd(int value)
    {
        this.totalPixels = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetStart()
    {
        return this.bytesPerColor;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetStart(int value)
    {
        this.bytesPerColor = value;
    }

    public override void ResetState()
    {
        this.decodedData = null;
        this.output = null;
        // A new cipher on every reset means each run decrypts with a freshly constructed cipher
        // and does not continue the previous run's instance.
        this.cipher = new StreamCipher(StreamCipher.CipherKind.Primary);
        base.ResetState();
    }

    protected override void AdvanceIndex(int firstIndex)
    {
        // Bytes are decrypted and appended strictly in the order AdvanceIndex is called.
        byte intRes = this.cipher.Decrypt(buffer[firstIndex]);
        this.output.WriteByte(intRes);
        base.AdvanceIndex(firstIndex);
    }

    protected override void ApplyPendingValue()
    {
        base.ApplyPendingValue();
        // The base call runs first. The buffer is then sized by the value most recently given to
        // SetStart.
        this.output = new ByteBuffer3(this.GetStart());
    }

    protected override void Complete()
    {
        // The leading GetChunkSize() bytes are dropped. For example, 100 written bytes with a
        // chunk size of 16 give an 84-byte array copied from offset 16. Fewer written bytes than
        // the chunk size give a negative length, which the array allocation rejects with an
        // exception.
        this.decodedData = new byte[this.output.GetPosition() - this.GetSource().GetChunkSize()];
        System.Array.Copy(
            this.output.GetBuffer(),
            this.GetSource().GetChunkSize(),
            this.decodedData,
            0,
            this.output.GetPosition() - this.GetSource().GetChunkSize());

        base.Complete();
    }
}
