/// <summary>
/// Extends svm with a 48-byte result: HashCore writes six 64-bit state words and then calls Reset,
/// so the same instance can hash again. Clone and CopyTo hand state between instances through base
/// members.
/// </summary>
internal sealed class Sha384Digest : svm
{
    public Sha384Digest()
    {
    }

    public Sha384Digest(Sha384Digest d) : base(d)
    {
    }

    public override string AlgorithmName
    {
        get
        {
            return StringTable.cgza(1247363158);
        }
    }

    public override int HashSize()
    {
        return 48;
    }

    public override int HashCore(byte[] d, int e)
    {
        this.ecac();
        // Six words of 8 bytes fill 48 bytes starting at offset e, so d needs that much room from
        // e; the seventh and eighth words are not written out.
        ByteConverter.bxnh(ebzr, d, e);
        ByteConverter.bxnh(ebzs, d, e + 8);
        ByteConverter.bxnh(ebzt, d, e + 16);
        ByteConverter.bxnh(ebzu, d, e + 24);
        ByteConverter.bxnh(ebzv, d, e + 32);
        ByteConverter.bxnh(ebzw, d, e + 40);
        Reset();
        return 48;
    }

    public override void Reset()
    {
        base.Reset();
        ebzr = 14680500436340154072UL;
        ebzs = 7105036623409894663UL;
        ebzt = 10473403895298186519UL;
        ebzu = 1526699215303891257UL;
        ebzv = 7436329637833083697UL;
        ebzw = 10282925794625328401UL;
        ebzx = 15784041429090275239UL;
        ebzy = 5167115440072839076UL;
    }

    public override IPrototype Clone()
    {
        return new Sha384Digest(this);
    }

    public override void CopyTo(IPrototype d)
    {
        Sha384Digest sha384Digest = (Sha384Digest)d;
        // The cast throws InvalidCastException when d is not a Sha384Digest.
        this.ecac(sha384Digest);
    }
}
