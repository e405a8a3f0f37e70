/*
 * Derives every byte size of a key encapsulation scheme from a rank of 2, 3 or 4, and runs key
 * generation, encapsulation and decapsulation with those sizes. The sizes are computed once in the
 * constructor and only read afterwards. KeyMatrixCodec receives this instance and does the
 * encoding and encryption, GetSymmetric supplies the PolynomialCodec digest calls, and random
 * supplies seeds. Decapsulation reads a secret key as the inner secret part, then the public key,
 * then 64 trailing bytes whose two halves it uses separately.
 */
using System;

internal sealed class KeyParameters
{
	private readonly KeyMatrixCodec codec;

	private readonly RandomSource3 random;

	private PolynomialCodec symmetric;

	private int rank;

	private int polyVecBytes;

	private int polyCompressedBytes;

	private int polyVecCompressedBytes;

	private int eta1;

	private int indCpaPublicKeyBytes;

	private int indCpaSecretKeyBytes;

	private int indCpaBytes;

	private int publicKeyBytes;

	private int secretKeyBytes;

	private int cipherTextBytes;

	private int sharedSecretBytes;

	private int secretKeyLength;

	private int publicKeyLength;

	private int cipherTextLength;

	internal int SymmetricBytes = 32;

	internal KeyParameters(int rank, RandomSource3 random)
	{
		SetRank(rank);
		// Only ranks 2, 3 and 4 set eta1 and the compressed sizes. Any other rank leaves them at
		// 0, so the cipher text size becomes 0 while the key sizes still scale with the rank.
		switch (rank)
		{
		case 2:
			SetEta1(3);
			SetPolyCompressedBytes(128);
			SetPolyVecCompressedBytes(GetRank() * 320);
			break;
		case 3:
			SetEta1(2);
			SetPolyCompressedBytes(128);
			SetPolyVecCompressedBytes(GetRank() * 320);
			break;
		case 4:
			SetEta1(2);
			SetPolyCompressedBytes(160);
			SetPolyVecCompressedBytes(GetRank() * 352);
			break;
		}
		// For rank 3, polyVecBytes is 1152, the inner public key is 1184, the secret key is 1152 +
		// 1184 + 64 = 2400 and the cipher text is 960 + 128 = 1088. Rank 2 gives 800, 1632 and
		// 768, and rank 4 gives 1568, 3168 and 1568.
		SetPolyVecBytes(rank * 384);
		SetIndCpaPublicKeyBytes(GetPolyVecBytes() + 32);
		SetIndCpaSecretKeyBytes(GetPolyVecBytes());
		SetIndCpaBytes(GetPolyVecCompressedBytes() + GetPolyCompressedBytes());
		// The public key size equals the inner public key size, and the three *Length fields
		// mirror the matching *Bytes values.
		SetPublicKeyBytes(GetIndCpaPublicKeyBytes());
		SetSecretKeyBytes(GetIndCpaSecretKeyBytes() + GetIndCpaPublicKeyBytes() + 64);
		SetCipherTextBytes(GetIndCpaBytes());
		SetSharedSecretBytes(32);
		SetSecretKeyLength(GetSecretKeyBytes());
		SetPublicKeyLength(GetPublicKeyBytes());
		SetCipherTextLength(GetCipherTextBytes());
		SetSymmetric(new PolynomialCodec.bcq());
		codec = new KeyMatrixCodec(this);
		this.random = random;
	}

	internal PolynomialCodec GetSymmetric()
	{
		return symmetric;
	}

	private void SetSymmetric(PolynomialCodec value)
	{
		symmetric = value;
	}

	internal int GetRank()
	{
		return rank;
	}

	private void SetRank(int value)
	{
		rank = value;
	}

	internal int GetPolyVecBytes()
	{
		return polyVecBytes;
	}

	private void SetPolyVecBytes(int value)
	{
		polyVecBytes = value;
	}

	internal int GetPolyCompressedBytes()
	{
		return polyCompressedBytes;
	}

	private void SetPolyCompressedBytes(int value)
	{
		polyCompressedBytes = value;
	}

	internal int GetPolyVecCompressedBytes()
	{
		return polyVecCompressedBytes;
	}

	private void SetPolyVecCompressedBytes(int value)
	{
		polyVecCompressedBytes = value;
	}

	internal int GetEta1()
	{
		return eta1;
	}

	private void SetEta1(int value)
	{
		eta1 = value;
	}

	internal int GetIndCpaPublicKeyBytes()
	{
		return indCpaPublicKeyBytes;
	}

	private void SetIndCpaPublicKeyBytes(int value)
	{
		indCpaPublicKeyBytes = value;
	}

	internal int GetIndCpaSecretKeyBytes()
	{
		return indCpaSecretKeyBytes;
	}

	private void SetIndCpaSecretKeyBytes(int value)
	{
		indCpaSecretKeyBytes = value;
	}

	internal int GetIndCpaBytes()
	{
		return indCpaBytes;
	}

	private void SetIndCpaBytes(int value)
	{
		indCpaBytes = value;
	}

	internal int GetPublicKeyBytes()
	{
		return publicKeyBytes;
	}

	private void SetPublicKeyBytes(int value)
	{
		publicKeyBytes = value;
	}

	internal int GetSecretKeyBytes()
	{
		return secretKeyBytes;
	}

	private void SetSecretKeyBytes(int value)
	{
		secretKeyBytes = value;
	}

	internal int GetCipherTextBytes()
	{
		return cipherTextBytes;
	}

	private void SetCipherTextBytes(int value)
	{
		cipherTextBytes = value;
	}

	internal int GetSharedSecretBytes()
	{
		return sharedSecretBytes;
	}

	private void SetSharedSecretBytes(int value)
	{
		sharedSecretBytes = value;
	}

	internal int GetSecretKeyLength()
	{
		return secretKeyLength;
	}

	private void SetSecretKeyLength(int value)
	{
		secretKeyLength = value;
	}

	internal int GetPublicKeyLength()
	{
		return publicKeyLength;
	}

	private void SetPublicKeyLength(int value)
	{
		publicKeyLength = value;
	}

	internal int GetCipherTextLength()
	{
		return cipherTextLength;
	}

	private void SetCipherTextLength(int value)
	{
		cipherTextLength = value;
	}

	internal void GenerateKeyPair(out byte[] encodedT, out byte[] rho, out byte[] secretKey, out byte[] publicKeyHash, out byte[] z, out byte[] seed)
	{
		// Draws two fresh 32-byte seeds and delegates to the overload below, which can also be
		// called directly with fixed seeds to get repeatable keys.
		byte[] keySeed = new byte[32];
		byte[] rejectionSeed = new byte[32];
		random.NextBytes(keySeed);
		random.NextBytes(rejectionSeed);
		GenerateKeyPair(keySeed, rejectionSeed, out encodedT, out rho, out secretKey, out publicKeyHash, out z, out seed);
	}

	internal void GenerateKeyPair(byte[] keySeed, byte[] rejectionSeed, out byte[] encodedT, out byte[] rho, out byte[] secretKey, out byte[] publicKeyHash, out byte[] z, out byte[] seed)
	{
		byte[] publicKey;
		codec.DeriveKeyPair(keySeed, out publicKey, out secretKey);
		publicKeyHash = new byte[32];
		// publicKeyHash is a 32-byte aiip digest of the whole public key. encodedT and rho are
		// taken by achz over the ranges before and after the last 32 bytes of the inner public key
		// size. z is the rejection seed itself, and seed is acic of both seeds.
		GetSymmetric().aiip(publicKey, 0, publicKey.Length, publicKeyHash, 0);
		encodedT = ByteArrayHelper.achz(publicKey, 0, GetIndCpaPublicKeyBytes() - 32);
		rho = ByteArrayHelper.achz(publicKey, GetIndCpaPublicKeyBytes() - 32, GetIndCpaPublicKeyBytes());
		z = rejectionSeed;
		seed = ByteArrayHelper.acic(keySeed, rejectionSeed);
	}

	internal void Decapsulate(byte[] sharedSecret, int sharedSecretOffset, byte[] cipherText, int cipherTextOffset, byte[] secretKey)
	{
		byte[] keyAndCoins;
		byte[] rejectionInput;
		byte[] messageAndHash = new byte[64];
		keyAndCoins = new byte[64];
		byte[] comparisonCipherText = new byte[GetCipherTextBytes()];
		// The stored public key is the range from the end of the inner secret part to the end of
		// secretKey.
		byte[] publicKey = ByteArrayHelper.achz(secretKey, GetIndCpaSecretKeyBytes(), secretKey.Length);
		rejectionInput = new byte[32 + GetCipherTextBytes()];
		// The decrypted message fills the first half of messageAndHash. The 32 bytes at
		// secretKeyBytes - 64 (2336 for rank 3) then fill the second half, and the whole is hashed
		// into 64 bytes of candidate key and coins.
		codec.DecryptMessage(messageAndHash, cipherText, cipherTextOffset, secretKey);
		Array.Copy(secretKey, GetSecretKeyBytes() - 64, messageAndHash, 32, 32);
		GetSymmetric().aiip(messageAndHash, keyAndCoins);
		// Re-encrypts with bytes 32..63 of keyAndCoins as coins. failed is true when achy does not
		// accept the re-encryption against the received cipher text.
		codec.EncryptMessage(comparisonCipherText, 0, ByteArrayHelper.achx(messageAndHash, 32), publicKey, ByteArrayHelper.achz(keyAndCoins, 32, keyAndCoins.Length));
		bool failed = !ByteArrayHelper.achy(comparisonCipherText.Length, comparisonCipherText, 0, cipherText, cipherTextOffset);
		// A digest of the received cipher text overwrites bytes 32..63 of keyAndCoins; the
		// candidate secret in bytes 0..31 is left in place.
		GetSymmetric().aiip(cipherText, cipherTextOffset, GetCipherTextBytes(), keyAndCoins, 32);
		// rejectionInput is the last 32 bytes of the secret key followed by the cipher text (32 +
		// 1088 bytes for rank 3), and aiiq hashes it in place.
		Array.Copy(secretKey, GetSecretKeyBytes() - 32, rejectionInput, 0, 32);
		Array.Copy(cipherText, cipherTextOffset, rejectionInput, 32, GetCipherTextBytes());
		GetSymmetric().aiiq(rejectionInput, rejectionInput);
		// On failure the start of the rejection digest replaces the candidate secret. A mismatched
		// cipher text therefore still yields a 32-byte secret, just not the decrypted one, and no
		// exception is raised.
		ConditionalCopy(keyAndCoins, rejectionInput, 32, failed);
		Array.Copy(keyAndCoins, 0, sharedSecret, sharedSecretOffset, 32);
	}

	internal void Encapsulate(byte[] cipherText, int cipherTextOffset, byte[] sharedSecret, int sharedSecretOffset, byte[] publicKey, byte[] randomness)
	{
		// Two checks run before encapsulating. The key must have exactly the inner public key
		// size, and decoding it with ExtractKeyBlob then re-encoding it with ComposeKeyBlob must
		// give bytes that achx accepts against the input. Either failure throws ArgumentException.
		if (publicKey.Length != GetIndCpaPublicKeyBytes())
		{
			throw new ArgumentException(StringTable2.Lookup(-2077765792));
		}
		PolyVector polyVector = new PolyVector(this);
		byte[] keyBlob = codec.ExtractKeyBlob(polyVector, publicKey);
		if (!ByteArrayHelper.achx(codec.ComposeKeyBlob(polyVector, keyBlob), publicKey))
		{
			throw new ArgumentException(StringTable2.Lookup(-2077765665));
		}
		EncapsulateUnchecked(cipherText, cipherTextOffset, sharedSecret, sharedSecretOffset, publicKey, randomness);
	}

	internal void EncapsulateUnchecked(byte[] cipherText, int cipherTextOffset, byte[] sharedSecret, int sharedSecretOffset, byte[] publicKey, byte[] randomness)
	{
		byte[] messageAndHash = new byte[64];
		byte[] keyAndCoins = new byte[64];
		// randomness must supply at least 32 bytes; they become the message, and a 32-byte digest
		// of the public key follows them.
		Array.Copy(randomness, 0, messageAndHash, 0, 32);
		GetSymmetric().aiip(publicKey, 0, publicKey.Length, messageAndHash, 32);
		// The 64-byte digest is split in two: bytes 0..31 become the shared secret and bytes
		// 32..63 become the encryption coins.
		GetSymmetric().aiip(messageAndHash, keyAndCoins);
		codec.EncryptMessage(cipherText, cipherTextOffset, ByteArrayHelper.achz(messageAndHash, 0, 32), publicKey, ByteArrayHelper.achz(keyAndCoins, 32, 64));
		Array.Copy(keyAndCoins, 0, sharedSecret, sharedSecretOffset, 32);
	}

	private static void ConditionalCopy(byte[] destination, byte[] source, int length, bool condition)
	{
		// Both branches copy length bytes. When condition is false, the destination is copied onto
		// itself and stays unchanged, so the same amount of copying happens either way.
		if (condition)
		{
			Array.Copy(source, 0, destination, 0, length);
		}
		else
		{
			Array.Copy(destination, 0, destination, 0, length);
		}
	}

	internal void FillRandom(byte[] buffer, int length)
	{
		random.arwe(buffer, 0, length);
	}
}
