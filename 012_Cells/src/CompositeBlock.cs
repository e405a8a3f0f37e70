/// <summary>
/// Runs two block-cipher parts side by side as one. Every written byte or range goes to both parts,
/// and CopyTo writes the first part's output and then the second's, returning the combined count.
/// Length adds the parts' lengths, and Position takes the larger of the two. When a Key is set and
/// passes the StreamIO.azdz check, CopyTo first feeds each part a keyed inner and outer pad
/// sequence through AppendDigest.
/// </summary>
internal sealed class CompositeBlock : hhu, BlockCipher
{
    protected BaseMessage Key;
    protected BlockCipher FirstPart;
    protected BlockCipher SecondPart;
    internal CompositeBlock()
    {
        FirstPart = StreamIO.azea(1);
        SecondPart = StreamIO.azea(2);
    }

    /// <summary>
    /// Each part is rebuilt from the other's through StreamIO.azdz with the same index the default
    /// constructor uses, so parts 1 and 2 keep their order.
    /// </summary>
    internal CompositeBlock(CompositeBlock other)
    {
        Key = other.Key;
        FirstPart = StreamIO.azdz(1, other.FirstPart);
        SecondPart = StreamIO.azdz(2, other.SecondPart);
    }

    public void SetKey(BaseMessage key)
    {
        Key = key;
    }

    public hhu GetIdentity()
    {
        return this;
    }

    /// <summary>
    /// Not supported on the combined cipher; it always throws.
    /// </summary>
    public void SetReserved(System.Byte value)
    {
        throw new System.InvalidOperationException(StringPool.Lookup(-188381428));
    }

    public void Finish()
    {
    }

    public hhu Clone()
    {
        return new CompositeBlock(this);
    }

    public BlockCipher CreateCopy()
    {
        return new CompositeBlock(this);
    }

    public System.Byte[] GetBytes(System.Byte value)
    {
        throw new System.InvalidOperationException(StringPool.Lookup(-188381219));
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.String Description()
    {
        return FirstPart.Description() + StringPool.Lookup(-188381298) + SecondPart.Description();
    }

    public System.Int32 Position()
    {
        return System.Math.Max(FirstPart.Position(), SecondPart.Position());
    }

    public System.Int32 Length()
    {
        return FirstPart.Length() + SecondPart.Length();
    }

    public void WriteByte(System.Byte value)
    {
        FirstPart.WriteByte(value);
        SecondPart.WriteByte(value);
    }

    public void WriteBytes(System.Byte[] buffer, System.Int32 offset, System.Int32 count)
    {
        FirstPart.WriteBytes(buffer, offset, count);
        SecondPart.WriteBytes(buffer, offset, count);
    }

    public System.Int32 CopyTo(System.Byte[] output, System.Int32 offset)
    {
        if (Key != null && StreamIO.azdz(Key))
        {
            AppendDigest(FirstPart, CbcMac.bitz, CbcMac.biua, 48);
            AppendDigest(SecondPart, CbcMac.bitz, CbcMac.biua, 40);
        }

        // The second part writes right after the first part's bytes, so output must have room for
        // both results back to back from offset.
        System.Int32 firstLength = FirstPart.CopyTo(output, offset);
        System.Int32 secondLength = SecondPart.CopyTo(output, offset + firstLength);
        return firstLength + secondLength;
    }

    public void Flush()
    {
        FirstPart.Flush();
        SecondPart.Flush();
    }

    /// <summary>
    /// Writes secret and then innerPad, and takes an intermediate result from Decryptor.azak. It
    /// then writes secret, outerPad and that result, and leaves the final value for the caller's
    /// CopyTo to collect. padLength sets how many pad bytes are used.
    /// </summary>
    protected void AppendDigest(BlockCipher digest, System.Byte[] innerPad, System.Byte[] outerPad, System.Int32 padLength)
    {
        System.Byte[] secret = Key.Keys().ykb;
        digest.WriteBytes(secret, 0, secret.Length);
        digest.WriteBytes(innerPad, 0, padLength);
        System.Byte[] inner = Decryptor.azak(digest);
        digest.WriteBytes(secret, 0, secret.Length);
        digest.WriteBytes(outerPad, 0, padLength);
        digest.WriteBytes(inner, 0, inner.Length);
    }
}
