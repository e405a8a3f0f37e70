/*
 * Encrypts or decrypts one block at a time with an ElGamal-style scheme over the key's modulus p
 * and generator g. Initialize must be called first, because it sets the direction, key, random
 * source and p's bit length, and the block sizes are derived from that length.
 */
using System;

internal sealed class RsaBlockCipher : IStreamEncoder2
{
    private KeyedItem3 key;

    private RandomSource random;

    private bool forEncryption;

    private int bitSize;

    public RsaBlockCipher()
    {
    }

    public string Identifier()
    {
        return StringTable.Get(1246072058);
    }

    /// <summary>
    /// A WrappedSource supplies both the key and the random source. A bare key gets a default
    /// random source only for encryption, because decryption draws no random numbers.
    /// </summary>
    public void Initialize(bool run, ICipherParameters2 comparison)
    {
        if (comparison is WrappedSource)
        {
            key = (KeyedItem3)((WrappedSource)comparison).GetInnerSource();
            random = ((WrappedSource)comparison).GetOptions();
        }
        else
        {
            key = (KeyedItem3)comparison;
            random = (run ? ObjectFactory.CreateDefault() : null);
        }
        forEncryption = run;
        bitSize = key.GetKey().GetModulus().BitLength();
        if (run)
        {
            if (!(key is PasswordProvider))
            {
                throw new ArgumentException(StringTable.Get(1246037433));
            }
        }
        else if (!(key is PasswordHandler))
        {
            throw new ArgumentException(StringTable.Get(1246037371));
        }
    }

    /// <summary>
    /// For a 1024-bit p, the input is 127 bytes when encrypting and 256 when decrypting; Size
    /// returns the same two values the other way round.
    /// </summary>
    public int Offset()
    {
        if (forEncryption)
        {
            return (bitSize - 1) / 8;
        }
        return 2 * ((bitSize + 7) / 8);
    }

    public int Size()
    {
        if (forEncryption)
        {
            return 2 * ((bitSize + 7) / 8);
        }
        return (bitSize - 1) / 8;
    }

    public byte[] ComputeShare(byte[] data, int offset, int length)
    {
        if (key == null)
        {
            throw new InvalidOperationException(StringTable.Get(1246037316));
        }
        // When encrypting, the limit is ceil((bitSize-1)/8), which is 128 for 1024 bits. That is
        // one byte more than Offset, and the bit-length check below rejects values as long as p.
        int num = ((!forEncryption) ? Offset() : ((bitSize - 1 + 7) / 8));
        if (length > num)
        {
            throw new CipherException(StringTable.Get(1246037279));
        }
        BigNumber2 modulus = key.GetKey().GetModulus();
        byte[] array;
        if (key is PasswordHandler)
        {
            // The two halves are gamma and phi. phi times gamma^(p-1-x) mod p equals phi divided
            // by gamma^x, which recovers the message.
            int num2 = length / 2;
            BigNumber2 msgHigh = new BigNumber2(1, data, offset, num2);
            BigNumber2 msgLow = new BigNumber2(1, data, offset + num2, num2);
            PasswordHandler passwordHandler = (PasswordHandler)key;
            array = msgHigh.ModPow(modulus.Subtract(BigNumber2.One).Subtract(passwordHandler.GetX()), modulus).Multiply(msgLow)
                .Mod(modulus)
                .ToByteArrayUnsigned();
        }
        else
        {
            BigNumber2 input = new BigNumber2(1, data, offset, length);
            if (input.BitLength() >= modulus.BitLength())
            {
                throw new CipherException(StringTable.Get(1246037279));
            }
            PasswordProvider passwordProvider = (PasswordProvider)key;
            BigNumber2 upperBound = modulus.Subtract(BigNumber2.Two);
            BigNumber2 k;
            // k has p's bit length and is redrawn until it lies between 1 and p-2.
            do
            {
                k = new BigNumber2(modulus.BitLength(), random);
            }
            while (k.Sign() == 0 || k.CompareTo(upperBound) > 0);
            BigNumber2 gamma = key.GetKey().GetGenerator().ModPow(k, modulus);
            BigNumber2 phi = input.Multiply(passwordProvider.GetY().ModPow(k, modulus)).Mod(modulus);
            // gamma = g^k and phi = m*y^k each fill one half of the output, so decryption can
            // split the block at its midpoint.
            array = new byte[Size()];
            int num3 = array.Length / 2;
            BigMath.CopyUnsigned(gamma, array, 0, num3);
            BigMath.CopyUnsigned(phi, array, num3, array.Length - num3);
        }
        return array;
    }
}
