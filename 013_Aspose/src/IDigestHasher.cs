/*
 * Digest contract that reports its digest and block sizes and writes a digest into an output array
 * at an offset, returning an int.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal interface IDigestHasher
{
    int GetDigestSize();
    int GetBlockSize();
    int ComputeDigest(byte[] input, int inputOffset, int count, byte[] output, int outputOffset, System.Security.Cryptography.RandomNumberGenerator random);
}
