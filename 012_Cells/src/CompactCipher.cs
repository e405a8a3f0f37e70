/*
 * A 32-bit block cipher with an 80-bit key, exposed through SymmetricAlgorithm as ECB with no
 * padding. CipherTransform runs algoGuts on each 4-byte block. algoGuts does 24 Feistel rounds
 * over two 16-bit halves, and each round calls roundFunction, which mixes one half through the
 * static sbox with four key bytes. Decryption reuses the same routine with the rounds in reverse
 * order.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;

internal sealed class CompactCipher
	: SymmetricAlgorithm
{
	/// <summary>S-box</summary>
	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	private static byte [] sbox; 
	
	public CompactCipher()
	{
		// Block and key sizes are in bits, so the only accepted sizes are a 4-byte block and a
		// 10-byte key.
		this.LegalBlockSizesValue = new KeySizes[]{ new KeySizes(32, 32, 0)};
		this.LegalKeySizesValue = new KeySizes[]{ new KeySizes(80, 80, 0)};
		
		BlockSizeValue = 32;
		KeySizeValue = 80;
		ModeValue = CipherMode.ECB;
		PaddingValue = PaddingMode.None;
	}
	
	/// <summary>
	/// The IV is ignored, as expected for ECB; only the key and the direction reach the transform.
	/// </summary>
	public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
	{
		byte[] key = rgbKey;
		return new CipherTransform(key, false);
	}
	
	public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
	{
		byte[] key = rgbKey;
		return new CipherTransform(key, true);
	}
	
	public override void GenerateIV()
	{
		throw new NotSupportedException();
	}
	
	public override void GenerateKey()
	{
		throw new NotSupportedException();
	}
	
	
	/// <summary>
	/// Round function
	/// </summary>
	/// <param name="key">[IN] Whitening key</param>
	/// <param name="round">[IN] Round number</param>
	/// <param name="plain">[IN] Plaintext word</param>
	/// <returns></returns>
	private static ushort roundFunction(byte[] key, int round, ushort plain)
	{
		// Four chained sbox lookups, each keyed by one byte. Round r uses key bytes 4r through
		// 4r+3, wrapped mod 10. For example, round 2 uses bytes 8, 9, 0 and 1, and round 23 uses
		// bytes 2, 3, 4 and 5.
		byte l1, l2, r1, r2;
		
		l2 = (byte) (plain >> 8);
		l1 = (byte) plain;
		r1 = (byte) (sbox[l1 ^ key[(4 * round) % 10]] ^ l2);
		r2 = (byte) (sbox[r1 ^ key[(4 * round + 1) % 10]] ^ l1);
		l2 = (byte) (sbox[r2 ^ key[(4 * round + 2) % 10]] ^ r1);
		l1 = (byte) (sbox[l2 ^ key[(4 * round + 3) % 10]] ^ r2);
		
		return (ushort) ((l2 << 8) + l1);
	}

	/// <summary>
	/// Decrypts/Encrypts a block
	/// </summary>
	/// <param name="key">[IN] The key</param>
	/// <param name="cipher">[IN] Input block</param>
	/// <param name="cipherBegin">[IN] Begin of the input block</param>
	/// <param name="plain">[OUT] Output block</param>
	/// <param name="plainBegin">[IN] Begin of the output block</param>
	/// <param name="encryption">[IN] true/false means encryption/decryption mode</param>
	private static void algoGuts(byte[] key, byte[] cipher, int cipherBegin,byte[] plain, int plainBegin, bool encryption)
	{
		int direction;
		int round;

		// Encryption counts rounds 0 to 23. Decryption starts at 23 and counts down, so each step
		// undoes the matching encryption step.
		if (encryption)
		{
			direction = 1;
			round = 0;
		}
		else
		{
			direction = -1;
			round = 23;
		}
		
		// Each half is read big-endian: the first byte becomes the high byte.
		ushort L0 = (ushort) ((cipher[cipherBegin] << 8) + cipher[cipherBegin + 1]);
		ushort R0 = (ushort) ((cipher[cipherBegin + 2] << 8) + cipher[cipherBegin + 3]);

		for (int cnt = 0; cnt < 12; cnt++)
		{
			// The round number is XORed in as well as the round-function output, so rounds that
			// happen to share key bytes still differ.
			R0 ^= (ushort) (roundFunction(key, round, L0) ^ round);
			round += direction;
			L0 ^= (ushort) (roundFunction(key, round, R0) ^ round);
			round += direction;
		}
		
		// The halves are written back swapped, R before L. Because of this, feeding the output
		// back in with the rounds reversed restores the input.
		plain[plainBegin] = (byte) (R0 >> 8); 
		plain[plainBegin + 1] = (byte) (R0); 
		plain[plainBegin + 2] = (byte) (L0 >> 8); 
		plain[plainBegin + 3] = (byte) (L0); 
	}
	
	private sealed class CipherTransform
		: ICryptoTransform
	{
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		private byte[] key;
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		private bool encryption;
		public CipherTransform(byte[] key, bool encryption)
		{
			this.key = key;
			this.encryption = encryption;
		}
		
		public int InputBlockSize
		{
			get { return 4;}
		}
		
		public int OutputBlockSize
		{
			get { return 4;}
		}
		
		public bool CanTransformMultipleBlocks
		{
			get {return true;}
		}
		
		public bool CanReuseTransform
		{
			get {return true;}
		}
		
		public void Dispose()
		{
		}
		
		public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
		{
			// Only whole 4-byte blocks are accepted; any remainder throws.
			if (inputCount % 4 != 0)
				throw new System.ArgumentOutOfRangeException();

			for (int counter = 0; counter < inputCount; counter += 4)
			{
				algoGuts(key, inputBuffer, inputOffset + counter, outputBuffer, outputOffset + counter, encryption);
			}
			
			return inputCount;
		}
		
		public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
		{
			// The final block gets the same whole-block rule through TransformBlock, so a partial
			// final block also throws.
			byte[] output = new byte[inputCount];
			this.TransformBlock(inputBuffer, inputOffset, inputCount, output, 0);
			return output;
		}
	}
}
