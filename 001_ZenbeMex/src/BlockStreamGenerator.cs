/*
 * Derives key and IV bytes by chained hashing of the enov and enow arrays with a ByteWriter3
 * digest, Md5Digest by default. Sizes arrive in bits, so 128 means 16 bytes.
 */
using System;

internal sealed class BlockStreamGenerator : BlockCipherBase {

		private readonly ByteWriter3 digest;

		public BlockStreamGenerator() : this(new Md5Digest())
		{
		}

		public BlockStreamGenerator(ByteWriter3 digest)
		{
			this.digest = digest;
		}

		/// <summary>
		/// The iteration count is ignored, and the base always gets 1.
		/// </summary>
		public override void ProcessBlocks(byte[] password, byte[] salt, int iterationCount)
		{
			base.ProcessBlocks(password, salt, 1);
		}

		public void ProcessSingleBlock(byte[] password, byte[] salt)
		{
			base.ProcessBlocks(password, salt, 1);
		}

		/// <summary>
		/// The first block hashes enov then enow, and each later block hashes the previous block,
		/// then enov, then enow. digest.Offset() sizes a block, and the last block is cut short.
		/// For example, a 16-byte block and a length of 24 give all of block one plus 8 bytes of
		/// block two.
		/// </summary>
		private byte[] DeriveBytes(int length)
		{
			byte[] array = new byte[digest.Offset()];
			byte[] array2 = new byte[length];
			int num = 0;
			while (true)
			{
				digest.Write(enov, 0, enov.Length);
				digest.Write(enow, 0, enow.Length);
				digest.ReadBlock(array, 0);
				int num2 = ((length > array.Length) ? array.Length : length);
				Array.Copy(array, 0, array2, num, num2);
				num += num2;
				length -= num2;
				if (length == 0)
				{
					break;
				}
				digest.Close();
				digest.Write(array, 0, array.Length);
			}
			return array2;
		}

		public override ICipherParameters2 CreateKeyedSegment(string algorithm, int keySize)
		{
			keySize /= 8;
			byte[] array = DeriveBytes(keySize);
			return KeyFactory.cobx(algorithm, array, 0, keySize);
		}

		public override ICipherParameters2 CreateCombinedSegment(string algorithm, int keySize, int ivSize)
		{
			keySize /= 8;
			ivSize /= 8;
			byte[] array = DeriveBytes(keySize + ivSize);
			return new AesKey(KeyFactory.cobx(algorithm, array, 0, keySize), array, keySize, ivSize);
		}

		public override ICipherParameters2 CreateSegmentBuffer(int keySize)
		{
			keySize /= 8;
			return new KeyMaterial6(DeriveBytes(keySize), 0, keySize);
		}
	}
