/*
 * Computes big-number values over a modulus: hashes of fixed-width encodings of two or three
 * numbers, a hash built from identity, password and salt, a random value in a range, and a check
 * that a value is nonzero modulo the modulus. Each hash path writes bytes into digest, reads the
 * result with ReadInto into an array sized by GetPosition, and reads those bytes as a non-negative
 * number.
 */
using System;

internal sealed class ModularOperations
{
    public ModularOperations()
    {
    }

    public static BigNumber Evaluate(IByteStream digest, BigNumber modulus, BigNumber generator)
    {
        // Hashes the modulus itself followed by generator, each padded to the modulus byte length.
        return HashPaddedPair(digest, modulus, modulus, generator);
    }

    public static BigNumber Evaluate(IByteStream digest, BigNumber modulus, BigNumber first, BigNumber second)
    {
        return HashPaddedPair(digest, modulus, first, second);
    }

    public static BigNumber Evaluate(IByteStream digest, BigNumber modulus, byte[] salt, byte[] identity, byte[] password)
    {
        // Two passes share one array: first hash identity, ':' and password, then hash salt
        // followed by that inner hash.
        byte[] hash = new byte[digest.GetPosition()];
        digest.WriteChunk(identity, 0, identity.Length);
        digest.WriteByte((byte)':');
        digest.WriteChunk(password, 0, password.Length);
        digest.ReadInto(hash, 0);

        digest.WriteChunk(salt, 0, salt.Length);
        digest.WriteChunk(hash, 0, hash.Length);
        digest.ReadInto(hash, 0);

        return new BigNumber(1, hash);
    }

    public static BigNumber Evaluate(IByteStream digest, BigNumber modulus, BigNumber generator, RandomSource3 random)
    {
        // The lower bound is 2 to the power minBits minus 1 and the upper bound is modulus minus
        // 1; for a 2048-bit modulus minBits is min(256, 1024) = 256, so the value is drawn between
        // 2^255 and modulus minus 1.
        int minBits = Math.Min(256, modulus.GetBitLength() / 2);
        BigNumber min = BigNumber.One.ShiftLeft(minBits - 1);
        BigNumber max = modulus.Subtract(BigNumber.One);
        return BigIntegerHelpers.RandomInRange(min, max, random);
    }

    public static BigNumber Evaluate(BigNumber modulus, BigNumber value)
    {
        // Reduces value modulo modulus and throws CryptoException3 when the result is zero;
        // otherwise returns the reduced value.
        value = value.Mod(modulus);
        if (value.Equals(BigNumber.Zero))
            throw new CryptoException3(StringTable2.Lookup(-2078013610));
        return value;
    }

    public static BigNumber Evaluate(IByteStream digest, BigNumber modulus, BigNumber first, BigNumber second, BigNumber third)
    {
        return HashPaddedTriplet(digest, modulus, first, second, third);
    }

    public static BigNumber EvaluateRaw(IByteStream digest, BigNumber modulus, BigNumber first, BigNumber second, BigNumber third)
    {
        return HashPaddedTriplet(digest, modulus, first, second, third);
    }

    public static BigNumber EvaluateRaw(IByteStream digest, BigNumber modulus, BigNumber value)
    {
        // The byte length rounds bits up: a 2047-bit or a 2048-bit modulus both give 256 bytes.
        int length = (modulus.GetBitLength() + 7) / 8;
        int hashSize = digest.GetPosition();
        byte[] padded = new byte[length];
        BigIntegerHelpers.WriteBytesPadded(value, padded, 0, padded.Length);
        digest.WriteChunk(padded, 0, padded.Length);

        byte[] hash = new byte[hashSize];
        digest.ReadInto(hash, 0);

        return new BigNumber(1, hash);
    }

    /// <summary>
    /// Each value is written into the same padded buffer and fed to the digest in turn, so the
    /// order first, second, third determines the hash.
    /// </summary>
    private static BigNumber HashPaddedTriplet(IByteStream digest, BigNumber modulus, BigNumber first, BigNumber second, BigNumber third)
    {
        int length = (modulus.GetBitLength() + 7) / 8;
        int hashSize = digest.GetPosition();
        byte[] padded = new byte[length];
        BigIntegerHelpers.WriteBytesPadded(first, padded, 0, padded.Length);
        digest.WriteChunk(padded, 0, padded.Length);
        BigIntegerHelpers.WriteBytesPadded(second, padded, 0, padded.Length);
        digest.WriteChunk(padded, 0, padded.Length);
        BigIntegerHelpers.WriteBytesPadded(third, padded, 0, padded.Length);
        digest.WriteChunk(padded, 0, padded.Length);

        byte[] hash = new byte[hashSize];
        digest.ReadInto(hash, 0);

        return new BigNumber(1, hash);
    }

    private static BigNumber HashPaddedPair(IByteStream digest, BigNumber modulus, BigNumber first, BigNumber second)
    {
        int length = (modulus.GetBitLength() + 7) / 8;
        int hashSize = digest.GetPosition();
        byte[] padded = new byte[length];
        BigIntegerHelpers.WriteBytesPadded(first, padded, 0, padded.Length);
        digest.WriteChunk(padded, 0, padded.Length);
        BigIntegerHelpers.WriteBytesPadded(second, padded, 0, padded.Length);
        digest.WriteChunk(padded, 0, padded.Length);

        byte[] hash = new byte[hashSize];
        digest.ReadInto(hash, 0);

        return new BigNumber(1, hash);
    }
}
