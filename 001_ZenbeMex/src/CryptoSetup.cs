/// <summary>
/// Holds a StyleBlock and derives from it a ChannelEncoder and a byte size. SetValue must run
/// before GetValue. GetValue encodes a header into four byte arrays and packs them, with the
/// block's key algorithm, into a QueryPair.
/// </summary>
internal sealed class CryptoSetup : IValueHolder4
{
    private StyleBlock mBlock;

    private RandomSource3 mRandom;

    private ChannelEncoder mEncoder;

    private uint mHeight;

    private uint mWidth;

    private int mSize;

    public CryptoSetup()
    {
        // Do nothing.
    }

    public void SetValue(CountedItem value)
    {
        this.mBlock = (StyleBlock)value;
        this.mRandom = value.GetSource();
        this.mHeight = (uint)this.mBlock.GetSource3().GetHeight();
        this.mWidth = (uint)this.mBlock.GetSource3().GetWidth();

        this.mEncoder = new ChannelEncoder(this.mRandom, this.mHeight, this.mWidth);
        // mSize becomes 1 + 14 * 2^height / 8, with the multiplication done before the integer
        // division; for height 3 that is 1 + 14*8/8 = 15.
        this.mSize = 1 << (int)this.mHeight;
        this.mSize = 1 + 14 * this.mSize / 8;
    }

    public QueryPair GetValue()
    {
        byte[] tffs;
        byte[] tmffs;
        byte[] alv;
        byte[] hpd;
        this.mEncoder.EncodeHeader(out tffs, out tmffs, out alv, out hpd);

        KeyAlgorithm2 algorithm = this.mBlock.GetSource3();
        KeyParameters3 parameters = new KeyParameters3(algorithm, tmffs, alv, hpd, tffs);
        return new QueryPair(new ByteArrayPart(algorithm, tffs), parameters);
    }
}
