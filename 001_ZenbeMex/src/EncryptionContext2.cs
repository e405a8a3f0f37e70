/*
 * Derives document encryption material from a permission mask, user and owner passwords and a
 * document id, using MD5 and a byte-oriented cipher. The constructor order matters: the owner hash
 * feeds the encryption key, and the key feeds the user hash. The permissions and both hashes go to
 * each encryptor, and per-object keys come from the key plus object and generation numbers.
 */
using System;

internal sealed class EncryptionContext2 : CipherBase3
{
	private static readonly byte[] PasswordPadding = new byte[32]
	{
		40, 191, 78, 94, 78, 117, 138, 65, 100, 0,
		78, 86, 255, 250, 1, 8, 46, 46, 0, 182,
		208, 104, 62, 128, 47, 12, 169, 254, 100, 83,
		105, 122
	};

	private readonly byte[] encryptionKey;

	private readonly int permissions;

	private readonly byte[] ownerHash;

	private readonly byte[] userHash;

	public EncryptionContext2(int permissions, string userPassword, string ownerPassword, KeyBundle keys)
	{
		byte[] password = PadPassword(userPassword);
		byte[] password2 = PadPassword(ownerPassword);
		this.permissions = permissions;
		ownerHash = ComputeOwnerHash(password, password2);
		encryptionKey = ComputeEncryptionKey(keys, password, ownerHash, this.permissions);
		userHash = ComputeUserHash(keys, encryptionKey);
	}

	private static byte[] PadPassword(string password)
	{
		// Passwords become UTF-8 bytes cut or filled to 32 with the padding table; "abc" gives its
		// 3 bytes followed by the first 29 table bytes, and a password without text becomes the
		// whole table.
		byte[] bytes = (StringHelper.HasText(password) ? System.Text.Encoding.UTF8.GetBytes(password) : ArrayHelper.EmptyBytes);
		byte[] array = new byte[32];
		Array.Copy(bytes, 0, array, 0, Math.Min(bytes.Length, 32));
		if (bytes.Length < 32)
		{
			Array.Copy(PasswordPadding, 0, array, bytes.Length, 32 - bytes.Length);
		}
		return array;
	}

	private static byte[] ComputeOwnerHash(byte[] userPassword, byte[] ownerPassword)
	{
		// The padded owner password is hashed and then rehashed 50 times, and the first 16 bytes
		// key the cipher that encrypts the padded user password.
		byte[] array = DigestHelper.Compute(AlgorithmKind.Md5, ownerPassword);
		for (int i = 0; i < 50; i++)
		{
			array = DigestHelper.Compute(AlgorithmKind.Md5, array);
		}
		byte[] array2 = new byte[16];
		byte[] array3 = new byte[32];
		CipherState3 cipher = new CipherState3();
		Array.Copy(array, array2, 16);
		cipher.Init(array2);
		cipher.Process(userPassword, array3);
		// Rounds 1 to 19 re-encrypt the output in place under the key with each byte XORed by the
		// round number.
		for (int j = 1; j < 20; j++)
		{
			for (int k = 0; k < array2.Length; k++)
			{
				array2[k] = (byte)(array[k] ^ j);
			}
			cipher.Init(array2);
			cipher.Process(array3);
		}
		return array3;
	}

	private static byte[] ComputeEncryptionKey(KeyBundle keys, byte[] userPassword, byte[] owner, int permissions)
	{
		DigestAlgorithm2 digest = CryptoBridge.CreateDigest(AlgorithmKind.Md5);
		// The permission mask is hashed as four bytes, lowest first.
		byte[] buf = new byte[4]
		{
			(byte)permissions,
			(byte)(permissions >> 8),
			(byte)(permissions >> 16),
			(byte)(permissions >> 24)
		};
		digest.Update(userPassword, 0, userPassword.Length);
		digest.Update(owner, 0, owner.Length);
		digest.Update(buf, 0, 4);
		digest.Update(keys.GetDocumentId(), 0, keys.GetDocumentId().Length);
		byte[] array = new byte[16];
		digest.DoFinal(array, 0);
		for (int i = 0; i < 50; i++)
		{
			array = DigestHelper.Compute(AlgorithmKind.Md5, array);
		}
		return array;
	}

	public override Encryptor2 CreateEncryptor(ExportContext6 context)
	{
		return Encryptor2.Create(context, permissions, ownerHash, userHash);
	}

	public override KeyStream CreateKeyStream(int objectNumber, int generation)
	{
		// The suffix is the low three bytes of the object number and the low two of the
		// generation, lowest first; object 0x010203 with generation 1 gives 03 02 01 01 00.
		byte[] suffix = GetObjectKeySuffix(objectNumber, generation);
		byte[] buf = new byte[4] { 115, 65, 108, 84 };
		DigestAlgorithm2 digest = CryptoBridge.CreateDigest(AlgorithmKind.Md5);
		digest.Update(encryptionKey, 0, encryptionKey.Length);
		digest.Update(suffix, 0, suffix.Length);
		digest.Update(buf, 0, buf.Length);
		byte[] array = new byte[16];
		digest.DoFinal(array, 0);
		return new KeyStream(array);
	}

	private static byte[] GetObjectKeySuffix(int objectNumber, int generation)
	{
		return new byte[5]
		{
			(byte)objectNumber,
			(byte)(objectNumber >> 8),
			(byte)(objectNumber >> 16),
			(byte)generation,
			(byte)(generation >> 8)
		};
	}

	private static byte[] ComputeUserHash(KeyBundle keys, byte[] key)
	{
		byte[] array = new byte[16];
		DigestAlgorithm2 digest = CryptoBridge.CreateDigest(AlgorithmKind.Md5);
		digest.Update(PasswordPadding, 0, PasswordPadding.Length);
		digest.Update(keys.GetDocumentId(), 0, keys.GetDocumentId().Length);
		digest.DoFinal(array, 0);
		byte[] array2 = new byte[16];
		CipherState3 cipher = new CipherState3();
		cipher.Init(key, 0, key.Length);
		cipher.Process(array, array2);
		byte[] array3 = new byte[16];
		// Same 19 XOR rounds as the owner hash, keyed from the encryption key; the 16-byte result
		// fills the first half of a 32-byte array whose second half stays zero.
		for (int i = 1; i < 20; i++)
		{
			for (int j = 0; j < key.Length; j++)
			{
				array3[j] = (byte)(key[j] ^ i);
			}
			cipher.Init(array3);
			cipher.Process(array2);
		}
		byte[] array4 = new byte[32];
		Array.Copy(array2, 0, array4, 0, 16);
		return array4;
	}
}
