/*
 * Transforms a slice of input bytes into an output buffer with a caller-supplied random number
 * generator, and reports its input and output block sizes.
 */
using System.Security.Cryptography;

internal interface BlockTransform
{
	int InputBlockSize();

	int OutputBlockSize();

	int TransformWithRandom(byte[] input, int inputOffset, int length, byte[] output, int outputOffset, RandomNumberGenerator rng);
}
