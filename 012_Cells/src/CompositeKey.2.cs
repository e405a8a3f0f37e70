/// <summary>
/// Gives a key value equality built from three parts: key bytes compared by ByteUtil.BytesEqual, a
/// number compared by object.Equals and an alternate key compared by ChainBuilder2.AreEqual. The
/// hash starts from the byte hash and XORs in the hash of each part that is not null.
/// </summary>
internal sealed class CompositeKey : ChainBuilder2
{
    public override int GetHashCode()
    {
        int a = ByteUtil.HashBytes(this.GetKeyBytes());
        BigNumber2 number = this.GetNumber();
        if (number != null)
        {
            a ^= number.GetHashCode();
        }
        AlternateKey alternate = this.GetAlternateKey();
        if (alternate != null)
        {
            a ^= alternate.GetHashCode();
        }
        return a;
    }

    public override bool Equals(object obj)
    {
        if (obj == this) { return true; }

        var a = obj as CompositeKey;

        if (a == null)
        {
            return false;
        }

        return ByteUtil.BytesEqual(this.GetKeyBytes(), a.GetKeyBytes()) && object.Equals(this.GetNumber(), a.GetNumber()) && ChainBuilder2.AreEqual(this.GetAlternateKey(), a.GetAlternateKey());
    }
}
