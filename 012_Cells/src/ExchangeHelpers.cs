/*
 * Big-number helpers for a proof-of-knowledge and key-confirmation exchange, built on modular
 * arithmetic, a hash digest and an HMAC. ComputeSignatureParts and VerifySignatureParts make and
 * check a commitment/response pair over a shared hash of the public values and a message.
 * SealMessage and VerifyResult key an HMAC from a hashed secret and compare tags made with the
 * parties' roles swapped. Every byte array fed to the digest or MAC is zero-filled after writing.
 */
using System;
using System.Text;

internal abstract class ExchangeHelpers
{
    public static readonly BigNumber2 One = BigNumber2.One;
    public static readonly BigNumber2 Zero = BigNumber2.Zero;

    /// <summary>
    /// Draws a random value through FieldSize.CreateRandomInRange with One as the lower bound and
    /// max as the upper bound; subtracting Zero leaves max unchanged.
    /// </summary>
    public static BigNumber2 ModPow(BigNumber2 max, RandomSource3 random)
    {
        BigNumber2 upper = max.Subtract(Zero);
        return FieldSize.CreateRandomInRange(One, upper, random);
    }

    /// <summary>
    /// Same as ModPow, but with Zero as the lower bound.
    /// </summary>
    public static BigNumber2 ModPowFromZero(BigNumber2 max, RandomSource3 random)
    {
        BigNumber2 upper = max.Subtract(Zero);
        return FieldSize.CreateRandomInRange(Zero, upper, random);
    }

    /// <summary>
    /// The UTF-8 bytes of the characters are read as a number by the BigNumber2 byte-array
    /// constructor.
    /// </summary>
    public static BigNumber2 FromCharsUtf8(char[] chars)
    {
        Encoding encoding = Encoding.UTF8;
        return new BigNumber2(encoding.GetBytes(chars));
    }

    public static BigNumber2 ReduceModulo(BigNumber2 modulus, BigNumber2 value, BigNumber2 exponent)
    {
        return value.ModPow(exponent, modulus);
    }

    /// <summary>
    /// All three factors are multiplied before a single final reduction, so the intermediate
    /// products are not reduced.
    /// </summary>
    public static BigNumber2 ModExpCompute(BigNumber2 modulus, BigNumber2 first, BigNumber2 second, BigNumber2 third)
    {
        BigNumber2 product = first.Multiply(second);
        return product.Multiply(third).Mod(modulus);
    }

    public static BigNumber2 MultiplyMod(BigNumber2 modulus, BigNumber2 first, BigNumber2 second)
    {
        BigNumber2 product = first.Multiply(second);
        return product.Mod(modulus);
    }

    public static BigNumber2 PowerMod(BigNumber2 modulus, BigNumber2 order, BigNumber2 value, BigNumber2 exponent)
    {
        return value.ModPow(exponent, modulus);
    }

    /// <summary>
    /// The nonce is random between One and order. commitment = generator^nonce mod prime, and
    /// response = (nonce - privateKey * challenge) mod order, where the challenge hashes generator,
    /// commitment, publicKey and message.
    /// </summary>
    public static BigNumber2[] ComputeSignatureParts(BigNumber2 prime, BigNumber2 order, BigNumber2 generator, BigNumber2 publicKey, BigNumber2 privateKey, string message, BlockCipher digest, RandomSource3 random)
    {
        BigNumber2 upper = order.Subtract(Zero);
        BigNumber2 nonce = FieldSize.CreateRandomInRange(One, upper, random);
        BigNumber2 commitment = generator.ModPow(nonce, prime);
        BigNumber2 challenge = ComputeHash(generator, commitment, publicKey, message, digest);
        return new BigNumber2[] { commitment, nonce.Subtract(privateKey.Multiply(challenge)).Mod(order) };
    }

    /// <summary>
    /// The digest is flushed first so earlier input does not affect the hash. Each value gets a
    /// 4-byte length prefix, so different splits of the same bytes hash differently.
    /// </summary>
    private static BigNumber2 ComputeHash(BigNumber2 generator, BigNumber2 commitment, BigNumber2 publicKey, string message, BlockCipher digest)
    {
        digest.Flush();
        UpdateWithLength(digest, generator);
        UpdateWithLength(digest, commitment);
        UpdateWithLength(digest, publicKey);
        UpdateWithLength(digest, message);
        return new BigNumber2(Decryptor.Finish(digest));
    }

    public static void ValidateNonZero(BigNumber2 value)
    {
        if (value.Equals(Zero))
        {
            throw new CryptoException(StringPool.Lookup(-188388711));
        }
    }

    public static void ValidateNonOne(BigNumber2 value)
    {
        if (value.Equals(One))
        {
            throw new CryptoException(StringPool.Lookup(-188388022));
        }
    }

    /// <summary>
    /// Passes only when publicKey lies strictly between One and prime, publicKey^order mod prime is
    /// One, and generator^response * publicKey^challenge mod prime equals the commitment. With
    /// response = nonce - privateKey * challenge, that product gives back generator^nonce.
    /// </summary>
    public static void VerifySignatureParts(BigNumber2 prime, BigNumber2 order, BigNumber2 generator, BigNumber2 publicKey, BigNumber2[] parts, string message, BlockCipher digest)
    {
        BigNumber2 commitment = parts[0];
        BigNumber2 response = parts[1];
        BigNumber2 challenge = ComputeHash(generator, commitment, publicKey, message, digest);
        if (publicKey.CompareTo(One) != 1
            || publicKey.CompareTo(prime) != -1
            || publicKey.ModPow(order, prime).CompareTo(One) != 0
            || generator.ModPow(response, prime).Multiply(publicKey.ModPow(challenge, prime)).Mod(prime).CompareTo(commitment) != 0)
        {
            throw new CryptoException(StringPool.Lookup(-188387883));
        }
    }

    public static BigNumber2 ComputeChallenge(BigNumber2 modulus, BigNumber2 order, BigNumber2 baseValue, BigNumber2 exponent, BigNumber2 factor, BigNumber2 multiplier)
    {
        // reduced = -(exponent * factor) mod order, and the result is (baseValue^reduced *
        // multiplier)^exponent mod modulus.
        BigNumber2 reduced = exponent.Multiply(factor).Negate().Mod(order);
        return baseValue.ModPow(reduced, modulus).Multiply(multiplier).ModPow(exponent, modulus);
    }

    public static void RequireMatch(string first, string second)
    {
        // Throws when the two strings are equal, putting the first one in the message.
        if (first.Equals(second))
        {
            throw new CryptoException(StringPool.Lookup(-188387912) + first + StringPool.Lookup(-188388227));
        }
    }

    public static void ThrowIfMismatch(string first, string second)
    {
        // Throws when the strings differ; the message names second before first.
        if (!first.Equals(second))
        {
            throw new CryptoException(string.Concat(
                StringPool.Lookup(-188388339),
                second,
                StringPool.Lookup(-188388099),
                first,
                StringPool.Lookup(-187749589)));
        }
    }

    public static void RequireNotNull(object value, string name)
    {
        if (value == null)
        {
            throw new ArgumentNullException(name);
        }
    }

    public static BigNumber2 SealMessage(string firstLabel, string secondLabel, BigNumber2 value1, BigNumber2 value2, BigNumber2 value3, BigNumber2 value4, BigNumber2 key, BlockCipher digest)
    {
        // The HMAC key is a digest of key, and the derived bytes are wiped once the HMAC is keyed.
        // The MAC then covers a fixed pooled string, both labels and the four values in that
        // order, so swapping labels or values changes the tag.
        byte[] derivedKey = DeriveKey(key, digest);
        HmacAlgorithm hmac = new HmacAlgorithm(digest);
        hmac.InitializeKey(new KeyBytes(derivedKey));
        ByteUtil.Fill(derivedKey, 0);
        BlockCipher3 mac = (BlockCipher3)hmac;
        Update(mac, StringPool.Lookup(-188388186));
        Update(mac, firstLabel);
        Update(mac, secondLabel);
        Update(mac, value1);
        Update(mac, value2);
        Update(mac, value3);
        Update(mac, value4);
        return new BigNumber2(CryptoFactory.DoFinal(mac));
    }

    private static byte[] DeriveKey(BigNumber2 key, BlockCipher digest)
    {
        digest.Flush();
        Update(digest, key);
        Update(digest, StringPool.Lookup(-188388171));
        return Decryptor.Finish(digest);
    }

    public static void VerifyResult(string firstLabel, string secondLabel, BigNumber2 value1, BigNumber2 value2, BigNumber2 value3, BigNumber2 value4, BigNumber2 key, BlockCipher digest, BigNumber2 expected)
    {
        // Recomputes the tag with the labels swapped and the value pairs exchanged (value3 and
        // value4 first), so expected must be the tag the other party made with its own label
        // first.
        if (!SealMessage(secondLabel, firstLabel, value3, value4, value1, value2, key, digest).Equals(expected))
        {
            throw new CryptoException(StringPool.Lookup(-188388166));
        }
    }

    private static void Update(BlockCipher digest, BigNumber2 value)
    {
        Update(digest, FieldSize.ToUnsignedBytes(value));
    }

    private static void Update(BlockCipher digest, string text)
    {
        Update(digest, Encoding.UTF8.GetBytes(text));
    }

    private static void Update(BlockCipher digest, byte[] data)
    {
        // The input array is zero-filled after writing, so callers must not reuse it; the string
        // and number overloads pass arrays made just for this call.
        digest.WriteBytes(data, 0, data.Length);
        ByteUtil.Fill(data, 0);
    }

    private static void UpdateWithLength(BlockCipher digest, BigNumber2 value)
    {
        UpdateWithLength(digest, FieldSize.ToUnsignedBytes(value));
    }

    private static void UpdateWithLength(BlockCipher digest, string text)
    {
        UpdateWithLength(digest, Encoding.UTF8.GetBytes(text));
    }

    private static void UpdateWithLength(BlockCipher digest, byte[] data)
    {
        // The length is written as 4 bytes from ArrayUtil.UInt32ToBytes before the data.
        digest.WriteBytes(ToLengthBytes(data.Length), 0, 4);
        digest.WriteBytes(data, 0, data.Length);
        ByteUtil.Fill(data, 0);
    }

    private static void Update(BlockCipher3 mac, BigNumber2 value)
    {
        Update(mac, FieldSize.ToUnsignedBytes(value));
    }

    private static void Update(BlockCipher3 mac, string text)
    {
        Update(mac, Encoding.UTF8.GetBytes(text));
    }

    private static void Update(BlockCipher3 mac, byte[] data)
    {
        mac.Write(data, 0, data.Length);
        ByteUtil.Fill(data, 0);
    }

    private static byte[] ToLengthBytes(int length)
    {
        byte[] arr = ArrayUtil.UInt32ToBytes((uint)length);
        return arr;
    }
}
