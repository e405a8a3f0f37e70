/// <summary>
/// SetValue must run first, taking the mode and random source from its item cast to CipherOptions.
/// Each GetValue then sizes new payload and blob arrays from the mode's cipher info, fills them via
/// Generate, and wraps both with the mode.
/// </summary>
internal sealed class CipherFactory3 : IValueHolder4
{
    private DrawMode2 mode;
    private RandomSource3 random;

    public CipherFactory3()
    {
    }

    public void SetValue(CountedItem item)
    {
        CipherOptions options = (CipherOptions)item;
        mode = options.GetMode();
        random = options.GetSource();
    }

    public QueryPair GetValue()
    {
        CipherInfo info = mode.CreateCipher();
        byte[] blob = new byte[info.GetBlobLength()];
        byte[] payload = new byte[info.GetPayloadLength()];
        info.Generate(payload, blob, random);
        return new QueryPair(new PayloadBlock(mode, payload), new ByteBlob(mode, blob));
    }
}
