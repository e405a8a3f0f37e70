/*
 * Combines several block ciphers into one SymmetricAlgorithm that chains blocks CBC-style over a
 * buffer: whole blocks of the largest-block cipher come first, and each smaller cipher takes what
 * remains. The constructor sorts the ciphers by falling block size and sets each to raw ECB. The
 * transform splits the key among them in that order on first use and does the chaining itself.
 */
using System;
using System.Security.Cryptography;

internal sealed class CascadeCipher : SymmetricAlgorithm
{
	/// <summary>
	/// Sorted largest block size first; this order fixes both the key layout and which cipher
	/// handles which part of a buffer.
	/// </summary>
	private readonly SymmetricAlgorithm[] algorithms;

	private readonly int chainBlockSize;

	public CascadeCipher(params SymmetricAlgorithm[] algorithms)
	{
		// The clone leaves the caller's array unsorted, but the cipher objects are shared and get
		// their Mode and Padding changed below. Array.Sort is not stable, so ciphers with equal
		// block sizes may not keep argument order.
		algorithms = (SymmetricAlgorithm[])algorithms.Clone();
		Array.Sort(algorithms, (first, second) => second.BlockSize.CompareTo(first.BlockSize));
		this.algorithms = algorithms;
		int num = 0;
		foreach (SymmetricAlgorithm symmetricAlgorithm in algorithms)
		{
			num += symmetricAlgorithm.KeySize;
			symmetricAlgorithm.Mode = CipherMode.ECB;
			symmetricAlgorithm.Padding = PaddingMode.None;
		}
		// BlockSize reports the smallest block, while the IV must match the largest one, which is
		// kept in chainBlockSize.
		base.BlockSizeValue = algorithms[^1].BlockSize;
		base.LegalBlockSizesValue = new KeySizes[1]
		{
			new KeySizes(base.BlockSizeValue, base.BlockSizeValue, 0)
		};
		base.KeySizeValue = num;
		base.LegalKeySizesValue = new KeySizes[1]
		{
			new KeySizes(num, num, 0)
		};
		chainBlockSize = algorithms[0].BlockSize;
		base.Mode = CipherMode.ECB;
		base.Padding = PaddingMode.None;
	}

	public int GetChainBlockSize()
	{
		return chainBlockSize;
	}

	public override byte[] IV
	{
		get
		{
			return base.IV;
		}
		// Writes IVValue directly because the base setter would demand an IV of BlockSize bits.
		// Reading IV before setting it makes the base getter call GenerateIV, which throws here.
		set
		{
			base.IVValue = (byte[])value.Clone();
		}
	}

	public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
	{
		return CreateTransform(rgbKey, rgbIV, encrypting: false);
	}

	public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
	{
		return CreateTransform(rgbKey, rgbIV, encrypting: true);
	}

	private ICryptoTransform CreateTransform(byte[] key, byte[] iv, bool encrypting)
	{
		// The key must hold all sub-keys back to back, and the IV one block of the largest cipher;
		// the exception texts come from resource strings.
		if (key.Length * 8 != base.KeySize)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405737675), ResourceStrings.GetString(-1405737651));
		}
		if (iv.Length * 8 != GetChainBlockSize())
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405737648), ResourceStrings.GetString(-1405737621));
		}
		return new CascadeTransform(algorithms, key, iv, encrypting);
	}

	public override void GenerateIV()
	{
		throw new NotSupportedException();
	}

	public override void GenerateKey()
	{
		throw new NotSupportedException();
	}

	private sealed class CascadeTransform : ICryptoTransform, IDisposable
	{
		/// <summary>
		/// Key and IV are held by reference and sub-keys are cut lazily, so changes to the key
		/// array before the first transform reach the ciphers.
		/// </summary>
		private readonly byte[] key;

		private readonly byte[] iv;

		private readonly SymmetricAlgorithm[] algorithms;

		private ICryptoTransform[] transforms;

		private readonly bool encrypting;

		private readonly int blockSize;

		public CascadeTransform(SymmetricAlgorithm[] algorithms, byte[] key, byte[] iv, bool encrypting)
		{
			this.key = key;
			this.iv = iv;
			this.algorithms = algorithms;
			this.encrypting = encrypting;
			this.blockSize = algorithms[^1].BlockSize / 8;
		}

		public int InputBlockSize
		{
			get
			{
				return blockSize;
			}
		}

		public int OutputBlockSize
		{
			get
			{
				return blockSize;
			}
		}

		public bool CanTransformMultipleBlocks
		{
			get
			{
				return true;
			}
		}

		public bool CanReuseTransform
		{
			get
			{
				return true;
			}
		}

		public void Dispose()
		{
			if (transforms != null)
			{
				foreach (ICryptoTransform cryptoTransform in transforms)
				{
					cryptoTransform?.Dispose();
				}
				transforms = null;
			}
		}

		private void EnsureTransforms()
		{
			SymmetricAlgorithm[] array = algorithms;
			int num = array.Length;
			if (transforms != null)
			{
				return;
			}
			ICryptoTransform[] array2 = new ICryptoTransform[num];
			int num2 = 0;
			for (int i = 0; i < num; i++)
			{
				SymmetricAlgorithm symmetricAlgorithm = array[i];
				// Sub-keys follow sorted order: with 32- and 16-byte keys, the first cipher gets
				// bytes 0 to 31 and the second bytes 32 to 47. The zero IV is ignored in ECB.
				int num3 = symmetricAlgorithm.KeySize / 8;
				byte[] array3 = new byte[num3];
				Buffer.BlockCopy(key, num2, array3, 0, num3);
				num2 += num3;
				byte[] rgbIV = new byte[symmetricAlgorithm.BlockSize / 8];
				ICryptoTransform cryptoTransform = (encrypting ? symmetricAlgorithm.CreateEncryptor(array3, rgbIV) : symmetricAlgorithm.CreateDecryptor(array3, rgbIV));
				array2[i] = cryptoTransform;
			}
			transforms = array2;
		}

		public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
		{
			byte[] array = new byte[inputCount];
			TransformBlock(inputBuffer, inputOffset, inputCount, array, 0);
			return array;
		}

		public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
		{
			// Works in place in outputBuffer and returns inputCount, even when trailing bytes fit
			// no cipher's block and keep their copied values.
			Buffer.BlockCopy(inputBuffer, inputOffset, outputBuffer, outputOffset, inputCount);
			EnsureTransforms();
			if (encrypting)
			{
				EncryptBlocks(outputBuffer, outputOffset, inputCount);
			}
			else
			{
				DecryptBlocks(outputBuffer, outputOffset, inputCount);
			}
			return inputCount;
		}

		private void EncryptBlocks(byte[] buffer, int offset, int count)
		{
			// The chain restarts from the IV on every call, so separate calls are chained
			// independently; smaller ciphers use the front of this buffer.
			byte[] array = new byte[iv.Length];
			Buffer.BlockCopy(iv, 0, array, 0, array.Length);
			int num = 0;
			foreach (ICryptoTransform cryptoTransform in transforms)
			{
				int inputBlockSize = cryptoTransform.InputBlockSize;
				// Masking rounds the remainder down to whole blocks and needs a power-of-two block
				// size: of 40 bytes, 16-byte blocks take 32, an 8-byte cipher takes the last 8,
				// and the loop stops.
				int num2 = (count - num) & ~(inputBlockSize - 1);
				int num3 = num + num2;
				for (int j = num; j < num3; j += inputBlockSize)
				{
					int num4 = j + offset;
					XorBytes(buffer, num4, array, 0, inputBlockSize);
					cryptoTransform.TransformBlock(buffer, num4, inputBlockSize, buffer, num4);
					Buffer.BlockCopy(buffer, num4, array, 0, inputBlockSize);
				}
				num = num3;
				if (num3 == count)
				{
					break;
				}
			}
		}

		private void DecryptBlocks(byte[] buffer, int offset, int count)
		{
			byte[] array = new byte[iv.Length];
			Buffer.BlockCopy(iv, 0, array, 0, array.Length);
			byte[] array2 = new byte[array.Length];
			int num = 0;
			foreach (ICryptoTransform cryptoTransform in transforms)
			{
				int inputBlockSize = cryptoTransform.InputBlockSize;
				int num2 = (count - num) & ~(inputBlockSize - 1);
				int num3 = num + num2;
				for (int j = num; j < num3; j += inputBlockSize)
				{
					int num4 = j + offset;
					// The ciphertext is saved before in-place decryption because it is the chain
					// value for the next block.
					Buffer.BlockCopy(buffer, num4, array2, 0, inputBlockSize);
					cryptoTransform.TransformBlock(buffer, num4, inputBlockSize, buffer, num4);
					XorBytes(buffer, num4, array, 0, inputBlockSize);
					Buffer.BlockCopy(array2, 0, array, 0, inputBlockSize);
				}
				num = num3;
				if (num3 == count)
				{
					break;
				}
			}
		}

		private static void XorBytes(byte[] target, int targetOffset, byte[] source, int sourceOffset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				target[targetOffset + i] ^= source[sourceOffset + i];
			}
		}
	}
}
