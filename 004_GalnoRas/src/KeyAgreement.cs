/*
 * Derives BigNumber values from an IByteStream digest and a modulus. HashPair left-pads two inputs
 * to a width taken from the modulus, writes them in order and reads the digest result.
 * DeriveSecretFromBytes runs two chained passes over identity, password and salt. Both build a
 * positive BigNumber from the result and pass it through ahaq(modulus).
 */
using System;

internal sealed class KeyAgreement
{
    public static BigNumber DeriveSecret(IByteStream digest, BigNumber modulus, BigNumber generator)
    {
        // The modulus doubles as the first hashed input.
        return HashPair(digest, modulus, modulus, generator);
    }

    public static BigNumber DeriveSecretWithPeer(IByteStream digest, BigNumber modulus, BigNumber first, BigNumber second)
    {
        return HashPair(digest, modulus, first, second);
    }

    public static BigNumber DeriveSecretFromBytes(IByteStream digest, BigNumber modulus, byte[] salt, byte[] identity, byte[] password)
    {
        // Sized from GetPosition before anything is written, and reused for both the inner and the
        // final result.
        byte[] output = new byte[digest.GetPosition()];
        digest.WriteBytes(identity, 0, identity.Length);
        digest.WriteByte((byte) 58);
        digest.WriteBytes(password, 0, password.Length);
        digest.ReadBytes(output, 0);
        // Second pass: the salt, then the first pass's result.
        digest.WriteBytes(salt, 0, salt.Length);
        digest.WriteBytes(output, 0, output.Length);
        digest.ReadBytes(output, 0);
        return new BigNumber(1, output).ahaq(modulus);
    }

    public static BigNumber DeriveSecretWithKdf(IByteStream digest, BigNumber modulus, BigNumber generator, RandomSource2 random)
    {
        // Example: an ahak() of 2048 gives min(256, 1024) = 256, and one of 300 gives 150.
        int bits = Math.Min(256, modulus.ahak() / 2);
        BigNumber min = BigNumber.agzl.ahaj(bits - 1);
        BigNumber max = modulus.ahar(BigNumber.agzl);
        return BigNumberHelper.RandomBetween(min, max, random);
    }

    public static BigNumber ValidatePublicValue(BigNumber modulus, BigNumber value)
    {
        value = value.ahaq(modulus);
        if (value.Equals(BigNumber.agzk))
        {
            throw new InvalidKeyException("Invalid public value: 0");
        }

        return value;
    }

    private static BigNumber HashPair(IByteStream digest, BigNumber modulus, BigNumber first, BigNumber second)
    {
        // Rounds up, so an ahak() of 1025 gives 129.
        int byteLength = (modulus.ahak() + 7) / 8;
        byte[] firstBytes = DeriveKeyBlock(first, byteLength);
        byte[] secondBytes = DeriveKeyBlock(second, byteLength);
        digest.WriteBytes(firstBytes, 0, firstBytes.Length);
        digest.WriteBytes(secondBytes, 0, secondBytes.Length);
        byte[] output = new byte[digest.GetPosition()];
        digest.ReadBytes(output, 0);
        return new BigNumber(1, output).ahaq(modulus);
    }

    private static byte[] DeriveKeyBlock(BigNumber value, int length)
    {
        byte[] asArray = BigNumberHelper.ToBytes(value);
        // Shorter arrays get leading zeros, so three bytes at length 4 become a zero byte followed
        // by them; longer arrays pass through unchanged.
        if (asArray.Length < length)
        {
            byte[] destinationArray = new byte[length];
            Array.Copy(asArray, 0, destinationArray, length - asArray.Length, asArray.Length);
            asArray = destinationArray;
        }

        return asArray;
    }
}
