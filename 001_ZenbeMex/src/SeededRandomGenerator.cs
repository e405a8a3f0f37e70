/*
 * Produces numbers below a stored order deterministically from a private number and a message,
 * using an HMAC whose key and value buffers carry over between calls. InitializeFromBytes must run
 * first: it stores the order and seeds key and value. NextKey then draws candidates from the same
 * HMAC state. The random-source Initialize only throws, so seeding from bytes is the only working
 * path.
 */
using System;

internal sealed class SeededRandomGenerator : IBorderCollection2
{
    private readonly HmacTransform hmac;
    private readonly byte[] key;
    private readonly byte[] value;

    private BigNumber order;

    public SeededRandomGenerator(IByteStream digest)
    {
        hmac = new HmacTransform(digest);
        // Key and value buffers are sized to the HMAC output length reported by GetPosition.
        int macSize = hmac.GetPosition();
        value = new byte[macSize];
        key = new byte[macSize];
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsReadOnly()
    {
        return true;
    }

    public void Initialize(BigNumber n, RandomSource3 random)
    {
        throw new System.InvalidOperationException(StringTable2.Lookup(-2077785777));
    }

    public void InitializeFromBytes(BigNumber n, BigNumber privateKey, byte[] message)
    {
        order = n;
        // BitsToNumber reads order, so order must be stored before this call.
        BigNumber hash = BitsToNumber(message);
        if (hash.CompareTo(n) >= 0)
        {
            hash = hash.axjp(n);
        }
        int size = BigIntegerHelpers.LowestSetBit(n);
        byte[] keyBytes = BigIntegerHelpers.ToByteArrayPadded(size, privateKey);
        byte[] hashBytes = BigIntegerHelpers.ToByteArrayPadded(size, hash);
        // Seeding runs two rounds. Each round rekeys with the current key and feeds value, a
        // separator byte (0, then 1), the padded private number and the hash. It keeps the output
        // as the new key, then refreshes value under that key.
        ByteArrayHelper.achy(key, (byte)0);
        ByteArrayHelper.achy(value, (byte)1);
        hmac.Attach(new KeyParameter(key));
        hmac.WriteBytes(value, 0, value.Length);
        hmac.WriteByte((byte)0);
        hmac.WriteBytes(keyBytes, 0, keyBytes.Length);
        hmac.WriteBytes(hashBytes, 0, hashBytes.Length);
        OnBeforeMix(hmac);
        hmac.ReadBytes(key, 0);
        hmac.Attach(new KeyParameter(key));
        hmac.WriteBytes(value, 0, value.Length);
        hmac.ReadBytes(value, 0);
        hmac.WriteBytes(value, 0, value.Length);
        hmac.WriteByte((byte)1);
        hmac.WriteBytes(keyBytes, 0, keyBytes.Length);
        hmac.WriteBytes(hashBytes, 0, hashBytes.Length);
        OnAfterMix(hmac);
        hmac.ReadBytes(key, 0);
        hmac.Attach(new KeyParameter(key));
        hmac.WriteBytes(value, 0, value.Length);
        hmac.ReadBytes(value, 0);
    }

    public BigNumber NextKey()
    {
        byte[] candidate = new byte[BigIntegerHelpers.LowestSetBit(order)];
        while (true)
        {
            int offset = 0;
            int count;
            // Value is rehashed and copied out until the candidate is full; the last copy may take
            // only part of value.
            while (offset < candidate.Length)
            {
                hmac.WriteBytes(value, 0, value.Length);
                hmac.ReadBytes(value, 0);
                count = System.Math.Min(candidate.Length - offset, value.Length);
                System.Array.Copy(value, 0, candidate, offset, count);
                offset += count;
            }
            BigNumber result = BitsToNumber(candidate);
            // Candidates whose axjm is not positive, or that are not below order, are rejected.
            // Key and value are then stirred with a 0 separator before the next try.
            if (result.axjm() > 0 && result.CompareTo(order) < 0)
            {
                return result;
            }
            hmac.WriteBytes(value, 0, value.Length);
            hmac.WriteByte((byte)0);
            hmac.ReadBytes(key, 0);
            hmac.Attach(new KeyParameter(key));
            hmac.WriteBytes(value, 0, value.Length);
            hmac.ReadBytes(value, 0);
        }
    }

    protected void OnBeforeMix(HmacTransform transform)
    {
    }

    protected void OnAfterMix(HmacTransform transform)
    {
    }

    private BigNumber BitsToNumber(byte[] bits)
    {
        int bitLength = bits.Length * 8;
        int orderBits = order.axjc();
        BigNumber result = BigIntegerHelpers.FromBytes(bits);
        // A 32-byte input has 256 bits; against a 250-bit order, that leaves a 6-bit excess passed
        // to axjj.
        if (bitLength > orderBits)
        {
            result = result.axjj(bitLength - orderBits);
        }
        return result;
    }
}
