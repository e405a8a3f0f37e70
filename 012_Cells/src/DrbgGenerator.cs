/*
 * Implements a hash-based deterministic random bit generator over the BlockCipher passed in, which
 * is used here only as a digest through WriteBytes and CopyTo. The constructor and Reseed derive
 * the working state value and the companion constant from fetched entropy through
 * CipherKeySizes.GenerateMask. Generate optionally reseeds first, then mixes any additional input
 * into value. It then expands value into output with HashGen and advances value by a hash of
 * itself, the constant and the reseed counter. Every call reads and rewrites value, and Generate
 * returns -1 once the counter passes ReseedMax, until Reseed is called.
 */
using System;
using System.Collections;

internal sealed class DrbgGenerator : Generator
{
	/// <summary>
	/// Single byte 1, used as the increment that HashGen adds to its data copy and as the leading
	/// block of Reseed's seed material.
	/// </summary>
	private static readonly byte[] One;

	private static readonly long ReseedMax;

	private static readonly int MaxBitsRequest;

	private static readonly IDictionary SeedLengths;

	private readonly BlockCipher digest;

	private readonly EntropyOptions entropySource;

	private readonly int securityStrength;

	private readonly int seedLength;

	private byte[] value;

	private byte[] constant;

	private long reseedCounter;

	static DrbgGenerator()
	{
		One = new byte[1] { 1 };
		// Equals 2^47. Generate returns -1 instead of output once reseedCounter exceeds it.
		ReseedMax = 140737488355328L;
		// Limit on a single Generate request in bits, so output may be at most 32768 bytes long.
		MaxBitsRequest = 262144;
		SeedLengths = StreamUtil.CreateDictionary();
		// Seed lengths are keyed by the digest's Description(). The constructor unboxes the
		// matching entry, so a digest whose description is not registered here cannot be used.
		SeedLengths.Add(StringPool.Lookup(-187817279), 440);
		SeedLengths.Add(StringPool.Lookup(-188288879), 440);
		SeedLengths.Add(StringPool.Lookup(-187817235), 440);
		SeedLengths.Add(StringPool.Lookup(-188369452), 440);
		SeedLengths.Add(StringPool.Lookup(-188369414), 440);
		SeedLengths.Add(StringPool.Lookup(-188288153), 888);
		SeedLengths.Add(StringPool.Lookup(-187817229), 888);
	}

	public DrbgGenerator(BlockCipher cipher, int strength, EntropyOptions entropy, byte[] personalization, byte[] nonce)
	{
		// Requested strength may not exceed the key size reported for the digest, and the entropy
		// source must declare at least that strength.
		if (strength > CipherKeySizes.GetKeySize(cipher))
		{
			throw new ArgumentException(StringPool.Lookup(-188370021));
		}
		if (entropy.GetEntropySize() < strength)
		{
			throw new ArgumentException(StringPool.Lookup(-188370183));
		}
		digest = cipher;
		entropySource = entropy;
		securityStrength = strength;
		seedLength = (int)SeedLengths[cipher.Description()];
		byte[] entropyBytes = FetchEntropy();
		byte[] seedMaterial = ByteUtil.Concat(new byte[][] { entropyBytes, nonce, personalization });
		byte[] seed = CipherKeySizes.GenerateMask(digest, seedMaterial, seedLength);
		value = seed;
		// Byte 0 is left at zero, so the constant is derived from a zero byte followed by the new
		// value.
		byte[] prefixed = new byte[value.Length + 1];
		Array.Copy(value, 0, prefixed, 1, value.Length);
		constant = CipherKeySizes.GenerateMask(digest, prefixed, seedLength);
		reseedCounter = 1L;
	}

	public int GetOutputBits()
	{
		return digest.Length() * 8;
	}

	public int Generate(byte[] output, byte[] additionalInput, bool predictionResistant)
	{
		int numberOfBits = output.Length * 8;
		if (numberOfBits > MaxBitsRequest)
		{
			throw new ArgumentException(StringPool.Lookup(-188369612) + MaxBitsRequest, StringPool.Lookup(-188369493));
		}
		// Callers must treat -1 as a demand to call Reseed before generating again.
		if (reseedCounter > ReseedMax)
		{
			return -1;
		}
		if (predictionResistant)
		{
			// Reseed consumes additionalInput, so it is cleared to keep it from being mixed into
			// value a second time.
			Reseed(additionalInput);
			additionalInput = null;
		}
		byte[] prefixed, hashed;
		if (additionalInput != null)
		{
			byte[] additionalData = new byte[1 + value.Length + additionalInput.Length];
			// A leading byte of 2 separates this hash input from the 3-prefixed state update and
			// the 0-prefixed constant derivation.
			additionalData[0] = 2;
			Array.Copy(value, 0, additionalData, 1, value.Length);
			Array.Copy(additionalInput, 0, additionalData, 1 + value.Length, additionalInput.Length);
			hashed = Hash(additionalData);
			AddTo(value, hashed);
		}
		// Output is expanded from value before the state update below, so the bytes returned never
		// come from the updated value.
		byte[] generated = HashGen(value, numberOfBits);
		prefixed = new byte[value.Length + 1];
		Array.Copy(value, 0, prefixed, 1, value.Length);
		prefixed[0] = 3;
		byte[] updateHash = Hash(prefixed);
		AddTo(value, updateHash);
		AddTo(value, constant);
		byte[] counterBytes = new byte[4];
		counterBytes[0] = (byte)(reseedCounter >> 24);
		counterBytes[1] = (byte)(reseedCounter >> 16);
		counterBytes[2] = (byte)(reseedCounter >> 8);
		counterBytes[3] = (byte)reseedCounter;
		// Only the low 32 bits of reseedCounter are added, right-aligned against value by AddTo.
		AddTo(value, counterBytes);
		reseedCounter++;
		Array.Copy(generated, 0, output, 0, output.Length);
		return numberOfBits;
	}

	private byte[] FetchEntropy()
	{
		byte[] entropy = entropySource.GetEntropy();
		int length = entropy.Length;
		// Rounds the strength up to whole bytes. A strength of 128 needs 16 bytes and a strength
		// of 129 needs 17.
		if (length < (securityStrength + 7) / 8)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188369538));
		}
		return entropy;
	}

	private void AddTo(byte[] target, byte[] addend)
	{
		// Big-endian addition in place, with addend aligned to the right end of target and carries
		// running into the leading bytes. The final carry is dropped, so the sum wraps modulo
		// 2^(8×target.Length). For example, {0x00,0xFF} plus {0x01} gives {0x01,0x00}. The addend
		// must not be longer than target.
		int offset = target.Length - addend.Length;
		uint carry = 0u;
		int i = addend.Length;
		while ((i = i - 1) >= 0)
		{
			carry += (uint)(target[offset + i] + addend[i]);
			target[offset + i] = (byte)carry;
			carry >>= 8;
		}
		i = offset;
		while ((i = i - 1) >= 0)
		{
			carry += target[i];
			target[i] = (byte)carry;
			carry >>= 8;
		}
	}

	public void Reseed(byte[] additionalInput)
	{
		byte[] entropy = FetchEntropy();
		byte[] seedMaterial = ByteUtil.Concat(new byte[][] { One, value, entropy, additionalInput });
		byte[] seed = CipherKeySizes.GenerateMask(digest, seedMaterial, seedLength);
		value = seed;
		byte[] prefixed = new byte[value.Length + 1];
		prefixed[0] = 0;
		Array.Copy(value, 0, prefixed, 1, value.Length);
		constant = CipherKeySizes.GenerateMask(digest, prefixed, seedLength);
		reseedCounter = 1L;
	}

	private byte[] Hash(byte[] input)
	{
		byte[] result = new byte[digest.Length()];
		HashInto(input, result);
		return result;
	}

	private void HashInto(byte[] input, byte[] output)
	{
		digest.WriteBytes(input, 0, input.Length);
		digest.CopyTo(output, 0);
	}

	private byte[] HashGen(byte[] input, int lengthInBits)
	{
		int digestSize = digest.Length();
		// With a 32-byte digest and 40 requested bytes, iterations is 1: pass 0 copies 32 bytes
		// and pass 1 copies the remaining 8. The loop runs iterations+1 times, and each pass
		// increments the private data copy by One.
		int iterations = lengthInBits / 8 / digestSize;
		byte[] data = new byte[input.Length];
		Array.Copy(input, 0, data, 0, input.Length);
		byte[] result = new byte[lengthInBits / 8];
		byte[] block = new byte[digest.Length()];
		for (int i = 0; i <= iterations; i++)
		{
			HashInto(data, block);
			int bytesToCopy = result.Length - i * block.Length;
			bytesToCopy = ((bytesToCopy > block.Length) ? block.Length : bytesToCopy);
			Array.Copy(block, 0, result, i * block.Length, bytesToCopy);
			AddTo(data, One);
		}
		return result;
	}
}
