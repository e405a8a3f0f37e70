/// <summary>
/// Produces a 64-byte digest from eight 64-bit state words held through DigestBase. Reset loads
/// fixed starting words. Serialize calls ecac, writes the words in order at 8-byte steps and then
/// resets, so each instance can start a new computation after output.
/// </summary>
internal sealed class Accumulator : DigestBase
{
    public Accumulator()
    {
    }
    public Accumulator(Accumulator d) : base(d)
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringTable.cgza(1247627600);
    }
    public override int GetLength()
    {
        return 64;
    }
    /// <summary>
    /// The caller must provide at least e + 64 bytes in d, since the eighth word is written at e +
    /// 56.
    /// </summary>
    public override int Serialize(byte[] d, int e)
    {
        this.ecac();
        ByteWordConverter.bxnh(ebzr, d, e);
        ByteWordConverter.bxnh(ebzs, d, e + 8);
        ByteWordConverter.bxnh(ebzt, d, e + 16);
        ByteWordConverter.bxnh(ebzu, d, e + 24);
        ByteWordConverter.bxnh(ebzv, d, e + 32);
        ByteWordConverter.bxnh(ebzw, d, e + 40);
        ByteWordConverter.bxnh(ebzx, d, e + 48);
        ByteWordConverter.bxnh(ebzy, d, e + 56);
        // The state is reset only after all eight words are written, so the output reflects the
        // finished state.
        this.Reset();
        return 64;
    }
    public override void Reset()
    {
        base.Reset();
        ebzr = 7640891576956012808UL;
        ebzs = 13503953896175478587UL;
        ebzt = 4354685564936845355UL;
        ebzu = 11912009170470909681UL;
        ebzv = 5840696475078001361UL;
        ebzw = 11170449401992604703UL;
        ebzx = 2270897969802886507UL;
        ebzy = 6620516959819538809UL;
    }
    public override IChainable Clone()
    {
        return new Accumulator(this);
    }
    public override void CopyFrom(IChainable d)
    {
        // A d that is not an Accumulator makes this cast throw InvalidCastException.
        Accumulator e = ((Accumulator)d);
        this.ecac(e);
    }
}
