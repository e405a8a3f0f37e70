/*
 * Derives a number between 1 and order−1 from a secret and a message hash through repeated HMAC of
 * a key buffer and a value buffer. Generate must run first: it stores the order, reduces the hash
 * and seeds both buffers. Reconstruct then draws candidates from the value buffer until one lies
 * in range. Both arrays are reused and overwritten on each call.
 */
using System;

/// <summary>
/// Generates values deterministically from a secret and a message using HMAC.
/// </summary>
internal sealed class KeyDerivationGenerator : StreamBase
{
    private readonly HmacTransform mHmac;
    private readonly byte[] mKey;
    private readonly byte[] mValue;
    private BigNumber mOrder;

    public KeyDerivationGenerator(ByteBuffer3 digest)
    {
        mHmac = new HmacTransform(digest);

        int size = mHmac.GetDigestSize();
        mValue = new byte[size];
        mKey = new byte[size];
    }

    public bool IsReady
    {
        get { return true; }
    }

    public void ThrowNotSupported(BigNumber order, RandomSource random)
    {
        throw new InvalidOperationException(StringTable.GetString(1246141252));
    }

    public void Generate(BigNumber order, BigNumber secret, byte[] message)
    {
        mOrder = order;

        // Truncation keeps the hash below 2^n for an n-bit order, which is less than twice the
        // order, so one subtraction brings it below the order.
        BigNumber hash = BitsToNumber(message);
        if (hash.CompareTo(order) >= 0)
            hash = hash.Subtract(order);

        int length = BigIntegerConverter.GetByteLength(order);
        byte[] secretBytes = BigIntegerConverter.ToUnsignedBytes(length, secret);
        byte[] hashBytes = BigIntegerConverter.ToUnsignedBytes(length, hash);

        // Both buffers are reset on every call so that output from an earlier generation does not
        // carry into the new seed.
        ArrayComparer.Fill(mKey, (byte)0);
        ArrayComparer.Fill(mValue, (byte)1);

        // First update of the key and the value.
        mHmac.SetKey(new ByteBuffer6(mKey));
        mHmac.Update(mValue, 0, mValue.Length);
        // The byte 0 here and the byte 1 in the second round make the two key updates differ, even
        // though the rest of their input is the same.
        mHmac.Update((byte)0);
        mHmac.Update(secretBytes, 0, secretBytes.Length);
        mHmac.Update(hashBytes, 0, hashBytes.Length);
        // OnPrepare and OnFinish have empty bodies, so they add nothing to the HMAC input.
        OnPrepare(mHmac);
        mHmac.DoFinal(mKey, 0);

        mHmac.SetKey(new ByteBuffer6(mKey));
        mHmac.Update(mValue, 0, mValue.Length);
        mHmac.DoFinal(mValue, 0);

        // Second update of the key and the value.
        mHmac.Update(mValue, 0, mValue.Length);
        mHmac.Update((byte)1);
        mHmac.Update(secretBytes, 0, secretBytes.Length);
        mHmac.Update(hashBytes, 0, hashBytes.Length);
        OnFinish(mHmac);
        mHmac.DoFinal(mKey, 0);

        mHmac.SetKey(new ByteBuffer6(mKey));
        mHmac.Update(mValue, 0, mValue.Length);
        mHmac.DoFinal(mValue, 0);
    }

    public BigNumber Reconstruct()
    {
        // Example: with a 32-byte digest and an order whose byte length is 66, each pass runs
        // three HMAC rounds that copy 32, 32 and 2 bytes.
        byte[] buffer = new byte[BigIntegerConverter.GetByteLength(mOrder)];

        while (true)
        {
            int offset = 0;
            int count;
            while (offset < buffer.Length)
            {
                mHmac.Update(mValue, 0, mValue.Length);
                mHmac.DoFinal(mValue, 0);
                count = Math.Min(buffer.Length - offset, mValue.Length);
                Array.Copy(mValue, 0, buffer, offset, count);
                offset += count;
            }

            // The result must lie strictly between zero and the order.
            BigNumber candidate = BitsToNumber(buffer);
            if (candidate.GetSign() > 0 && candidate.CompareTo(mOrder) < 0)
                return candidate;

            // A rejected candidate updates the key from the value and a byte 0, then refreshes the
            // value before the next try.
            mHmac.Update(mValue, 0, mValue.Length);
            mHmac.Update((byte)0);
            mHmac.DoFinal(mKey, 0);
            mHmac.SetKey(new ByteBuffer6(mKey));
            mHmac.Update(mValue, 0, mValue.Length);
            mHmac.DoFinal(mValue, 0);
        }
    }

    protected void OnPrepare(HmacTransform hmac)
    {
    }

    protected void OnFinish(HmacTransform hmac)
    {
    }

    private BigNumber BitsToNumber(byte[] data)
    {
        int dataBits = data.Length * 8;
        int orderBits = mOrder.GetBitLength();

        BigNumber result = BigIntegerConverter.FromUnsignedBytes(data);
        // Only the leftmost order-length bits are kept; for example, 32 bytes (256 bits) against a
        // 255-bit order shift right by 1.
        if (dataBits > orderBits)
            result = result.ShiftRight(dataBits - orderBits);

        return result;
    }
}
