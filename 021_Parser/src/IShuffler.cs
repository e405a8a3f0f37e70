/*
 * Contract that reports a count and an offset and processes an input byte range into an output
 * buffer using a supplied RandomNumberGenerator, returning an int.
 */
using System.Security.Cryptography;

internal interface IShuffler
{
    int GetCount();
    int GetOffset();
    int Shuffle(byte[] input, int inputOffset, int count, byte[] output, int outputOffset, RandomNumberGenerator random);
}
