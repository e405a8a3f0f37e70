/*
 * A public-key block cipher built on a generator and a set of small primes. Encryption raises the
 * key's generator to the message modulo the key's modulus. Decryption recovers the message modulo
 * each small prime and joins the pieces with the Chinese remainder theorem. Initialize must run
 * first; in decryption mode it also precomputes, for each prime, a table of generator powers that
 * Process searches to read off a residue. Input and output block sizes swap between the modes,
 * ProcessAll splits long data into blocks, and CombineBlocks multiplies two ciphertexts so that
 * their plaintexts add.
 */
using System;
using System.Collections.Generic;

internal sealed class SmallPrimeCipher : IStreamWriter2
{
    private bool forEncryption;

    private ChoiceBase key;

    private IList<BigNumber>[] lookup;

    public SmallPrimeCipher()
    {
    }

    public string Name
    {
        get
        {
            return StringTable2.Lookup(-2078006534);
        }
    }

    public void Initialize(bool forEncryption, ICipherParameters parameters)
    {
        this.forEncryption = forEncryption;
        parameters = ByteDecoder.UnwrapParameters(parameters);
        // The unwrapped parameters must be a ChoiceBase, and an AlternateChoice for decryption, or
        // the casts throw.
        key = (ChoiceBase)parameters;
        if (!this.forEncryption)
        {
            AlternateChoice privateKey = (AlternateChoice)key;
            IList<BigNumber> primes = privateKey.GetAlternateItems();
            lookup = new IList<BigNumber>[primes.Count];
            // Table i holds as many entries as prime i's value. Entry 0 is One, and entry j is the
            // generator raised to the quotient of j times the primary item by the prime, modulo
            // the modulus. The accumulator adds the primary item at each step, so j times the
            // primary item never needs a multiply.
            for (int i = 0; i < primes.Count; i++)
            {
                BigNumber prime = primes[i];
                int primeValue = prime.IntValue();
                lookup[i] = new List<BigNumber>(primeValue);
                lookup[i].Add(BigNumber.One);
                BigNumber accumulator = BigNumber.Zero;
                for (int j = 1; j < primeValue; j++)
                {
                    accumulator = accumulator.Add(privateKey.GetPrimaryItem());
                    BigNumber exponent = accumulator.Divide(prime);
                    lookup[i].Add(privateKey.GetGenerator().ModPow(exponent, privateKey.GetModulus()));
                }
            }
        }
    }

    /// <summary>
    /// Plaintext blocks are one byte shorter than the lower bound rounded up to whole bytes, and
    /// ciphertext blocks are one byte longer than the modulus's whole bytes. A lower bound of 768
    /// and a 1024-bit modulus give 95 and 129.
    /// </summary>
    public int GetInputSize()
    {
        if (forEncryption)
        {
            return (key.GetLowerBound() + 7) / 8 - 1;
        }

        return key.GetModulus().BitLength() / 8 + 1;
    }

    public int GetOutputSize()
    {
        if (forEncryption)
        {
            return key.GetModulus().BitLength() / 8 + 1;
        }

        return (key.GetLowerBound() + 7) / 8 - 1;
    }

    public byte[] Process(byte[] data, int offset, int length)
    {
        if (key == null)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2078006546));
        }

        int inputSize = GetInputSize();
        // One byte above the input size is still accepted, and decryption also rejects blocks
        // shorter than the input size.
        if (length > inputSize + 1)
        {
            throw new CipherException(StringTable2.Lookup(-2078005957));
        }

        if (!forEncryption && length < inputSize)
        {
            throw new CipherException2(StringTable2.Lookup(-2078005943));
        }

        // Sign 1 reads the bytes as a non-negative magnitude.
        BigNumber input = new BigNumber(1, data, offset, length);
        if (forEncryption)
        {
            return EncodeBigInteger(input);
        }

        List<BigNumber> residues = new List<BigNumber>();
        AlternateChoice privateKey = (AlternateChoice)key;
        IList<BigNumber> primes = privateKey.GetAlternateItems();
        for (int i = 0; i < primes.Count; i++)
        {
            // Raising the ciphertext to the primary item divided by this prime should give one of
            // the table's entries; that entry's position is the message modulo this prime.
            BigNumber power = input.ModPow(privateKey.GetPrimaryItem().Divide(primes[i]), privateKey.GetModulus());
            IList<BigNumber> table = lookup[i];
            // Each table must hold exactly as many entries as its prime's value, one for each
            // possible residue.
            if (lookup[i].Count != primes[i].IntValue())
            {
                throw new CipherException2(
                    StringTable2.Lookup(-2078005876) + primes[i].IntValue().ToString()
                    + StringTable2.Lookup(-2078005853) + primes[i].IntValue().ToString()
                    + StringTable2.Lookup(-2078005772) + lookup[i].Count.ToString());
            }

            int index = table.IndexOf(power);
            // With no matching entry, no residue can be read, so decryption fails.
            if (index == -1)
            {
                throw new CipherException2(StringTable2.Lookup(-2078006258));
            }

            residues.Add(BigNumber.ValueOf(index));
        }

        return ChineseRemainder(residues, primes).ToByteArray();
    }

    public byte[] EncodeBigInteger(BigNumber value)
    {
        // The result is padded through BigIntegerHelpers to the ciphertext block size, so every
        // encrypted block has the same length.
        return BigIntegerHelpers.ToByteArrayPadded(key.GetModulus().BitLength() / 8 + 1, key.GetGenerator().ModPow(value, key.GetModulus()));
    }

    public byte[] CombineBlocks(byte[] first, byte[] second)
    {
        // Both branches pick the ciphertext block size, because input and output sizes swap
        // between the modes.
        int size = forEncryption ? GetOutputSize() : GetInputSize();
        if (first.Length > size || second.Length > size)
        {
            throw new CipherException2(StringTable2.Lookup(-2078006222));
        }

        BigNumber firstValue = new BigNumber(1, first);
        BigNumber secondValue = new BigNumber(1, second);
        // The product of two ciphertexts modulo the modulus is a power of the generator whose
        // exponent is the sum of the two plaintexts.
        BigNumber product = firstValue.Multiply(secondValue).Mod(key.GetModulus());
        return BigIntegerHelpers.ToByteArrayPadded(key.GetModulus().BitLength() / 8 + 1, product);
    }

    public byte[] ProcessAll(byte[] data)
    {
        int inputSize = GetInputSize();
        if (data.Length <= inputSize)
        {
            return Process(data, 0, data.Length);
        }

        int outputSize = GetOutputSize();
        int position = 0;
        int written = 0;
        // Leaves room for one extra block. With input size 95, output size 129 and 190 bytes of
        // data, two 95-byte blocks fill 258 of the 387 bytes, and the buffer is then trimmed.
        byte[] output = new byte[(data.Length / inputSize + 1) * outputSize];
        while (position < data.Length)
        {
            byte[] block;
            // Strict less-than sends an exactly full final block through the else branch; the
            // block length is the same either way.
            if (position + inputSize < data.Length)
            {
                block = Process(data, position, inputSize);
                position += inputSize;
            }
            else
            {
                block = Process(data, position, data.Length - position);
                position += data.Length - position;
            }

            if (block == null)
            {
                throw new CipherException2(StringTable2.Lookup(-2078006208));
            }

            block.CopyTo(output, written);
            written += block.Length;
        }

        if (written != output.Length)
        {
            output = ByteArrayHelper.CopyOf(output, written);
        }

        return output;
    }

    private static BigNumber ChineseRemainder(IList<BigNumber> residues, IList<BigNumber> moduli)
    {
        // Worked case, residues 2 mod 3 and 3 mod 5: the product is 15, the terms are 5 × 2 × 2 =
        // 20 and 3 × 2 × 3 = 18, the sum is 38, and the result is 8.
        BigNumber sum = BigNumber.Zero;
        BigNumber product = BigNumber.One;
        for (int i = 0; i < moduli.Count; i++)
        {
            product = product.Multiply(moduli[i]);
        }

        for (int i = 0; i < moduli.Count; i++)
        {
            BigNumber modulus = moduli[i];
            BigNumber partial = product.Divide(modulus);
            BigNumber inverse = partial.ModInverse(modulus);
            BigNumber term = partial.Multiply(inverse);
            term = term.Multiply(residues[i]);
            sum = sum.Add(term);
        }

        return sum.Mod(product);
    }
}
