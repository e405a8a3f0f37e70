/*
 * Computes an HMAC over a wrapped digest. SetKey builds the inner and outer pads from the key,
 * Update feeds message bytes into the digest, and DoFinal finishes the inner hash and then hashes
 * the outer pad followed by that inner hash. When the digest is an IPrototype, the states after
 * absorbing each pad are cloned, so DoFinal and Reset restore them instead of hashing the pads
 * again. Update and DoFinal rely on SetKey having primed the digest.
 */
using System;

internal sealed class HmacTransform : bbx
{
    public HmacTransform(ByteBuffer3 d)
        : this(d, d.adng())
    {
    }

    public HmacTransform(ByteBuffer3 d, int e)
    {
        // The block size defaults to the digest's adng() value, and anything below 16 is rejected.
        if (e < 16)
            throw new System.ArgumentException("Block size must be bigger or equal to 16 bytes.", "blockSize");

        digest = d;
        digestSize = d.aaop();
        blockSize = e;
        inputPad = new byte[e];
        // outputPad holds the outer pad followed by room for the inner digest, so both can be
        // hashed in one call.
        outputPad = new byte[e + digestSize];
    }

    public string AlgorithmName()
    {
        return digest.aaoo() + "Wrapper";
    }

    public ByteBuffer3 GetDigest()
    {
        return digest;
    }

    public void SetKey(BinaryItemBase d)
    {
        digest.aaor();

        ByteBuffer6 key = (ByteBuffer6)d;
        int keyLength = key.GetLength();
        if (keyLength > blockSize)
        {
            // Keys longer than the block size are replaced by their digest.
            byte[] encoded = key.ToArray();
            digest.aaoo(encoded, 0, keyLength);
            digest.aaoo(inputPad, 0);
            // After hashing, the key occupies digestSize bytes of inputPad.
            keyLength = digestSize;
        }
        else
        {
            key.CopyTo(inputPad, 0, keyLength);
        }

        // Pad the key with zeros up to the block size.
        Array.Clear(inputPad, keyLength, blockSize - keyLength);

        // Create ipad and opad buffers.
        Array.Copy(inputPad, 0, outputPad, 0, blockSize);
        // 0x36 and 0x5C are the HMAC inner and outer pad bytes. The copy into outputPad is made
        // before the XOR so that both pads come from the same zero-padded key.
        XorPad(inputPad, blockSize, 0x36);
        XorPad(outputPad, blockSize, 0x5C);

        // Hash the ipad.
        var ma = digest as IPrototype;
        if (ma != null)
        {
            // outerState is a clone that has absorbed the outer pad, and innerState is the digest
            // after absorbing the inner pad.
            outerState = ma.Clone();
            ((ByteBuffer3)outerState).aaoo(outputPad, 0, blockSize);

            digest.aaoo(inputPad, 0, inputPad.Length);
            innerState = ma.Clone();
        }
        else
        {
            digest.aaoo(inputPad, 0, inputPad.Length);
        }
    }

    public int GetDigestSize()
    {
        return digestSize;
    }

    public void Update(byte d)
    {
        digest.aaoo(d);
    }

    public void Update(byte[] d, int e, int x)
    {
        digest.aaoo(d, e, x);
    }

    public int DoFinal(byte[] d, int e)
    {
        // Finish the inner hash and hash it together with the opad.
        digest.aaoo(outputPad, blockSize);

        // With a saved outer state, only the inner hash remains to be added. Without one, the
        // whole outer pad plus inner hash is hashed in a single call.
        if (outerState != null)
        {
            ((IPrototype)digest).CopyFrom(outerState);
            digest.aaoo(outputPad, blockSize, digestSize);
        }
        else
        {
            digest.aaoo(outputPad, 0, outputPad.Length);
        }

        int result = digest.aaoo(d, e);
        // Clears the inner hash bytes so the next DoFinal starts with that area zeroed.
        Array.Clear(outputPad, blockSize, digestSize);

        // Resubmit the ipad buffer.
        if (innerState != null)
        {
            ((IPrototype)digest).CopyFrom(innerState);
        }
        else
        {
            // Without a saved inner state, the inner pad is fed in again so the digest is ready
            // for the next message.
            digest.aaoo(inputPad, 0, inputPad.Length);
        }

        return result;
    }

    public void Reset()
    {
        // Either restores the saved inner state or resets the digest and absorbs the inner pad,
        // which leaves the same ready state as after SetKey.
        if (innerState != null)
        {
            ((IPrototype)digest).CopyFrom(innerState);
        }
        else
        {
            digest.aaor();
            digest.aaoo(inputPad, 0, inputPad.Length);
        }
    }

    private static void XorPad(byte[] d, int e, byte x)
    {
        for (int y = 0; y < e; ++y)
            d[y] ^= x;
    }

    private readonly ByteBuffer3 digest;
    private readonly int digestSize;
    private readonly int blockSize;
    private IPrototype innerState;
    private IPrototype outerState;
    private readonly byte[] inputPad;
    private readonly byte[] outputPad;
}
