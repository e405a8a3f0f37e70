/*
 * Seals and opens numbered records with a stream cipher and a Poly1305 tag, keeping separate keys
 * and nonces for each direction. The constructor splits one 88-byte block taken from the message
 * into two 32-byte keys and two 12-byte nonces. Each record call re-seeds its engine with a nonce
 * mixed from the sequence number and takes a one-time MAC key from the engine's first output. It
 * then appends or checks a 16-byte tag over the additional data and the ciphertext.
 */
using System;

internal sealed class AuthenticatedCipher3 : IBlockCodec
{
	private static readonly byte[] zeroPadding = new byte[15];

	protected readonly BaseMessage context;

	protected readonly AeadEngine encryptor;

	protected readonly AeadEngine decryptor;

	protected readonly byte[] encryptNonce;

	protected readonly byte[] decryptNonce;

	public AuthenticatedCipher3(BaseMessage message)
	{
		if (!StreamIO.azeb(message))
		{
			throw new ProtocolException2(80);
		}
		context = message;
		int keyLength = 32;
		int nonceLength = 12;
		int total = 2 * keyLength + 2 * nonceLength;
		// Layout of the 88 bytes: first key 0-31, second key 32-63, first nonce 64-75, second
		// nonce 76-87.
		byte[] keyBlock = StreamIO.azdz(message, total);
		int offset = 0;
		KeyBytes firstKey = new KeyBytes(keyBlock, offset, keyLength);
		offset += keyLength;
		KeyBytes secondKey = new KeyBytes(keyBlock, offset, keyLength);
		offset += keyLength;
		byte[] firstNonce = ByteUtil.mhc(keyBlock, offset, offset + nonceLength);
		offset += nonceLength;
		byte[] secondNonce = ByteUtil.mhc(keyBlock, offset, offset + nonceLength);
		offset += nonceLength;
		if (offset != total)
		{
			throw new ProtocolException2(80);
		}
		encryptor = new AeadEngine();
		decryptor = new AeadEngine();
		KeyBytes encryptKey;
		KeyBytes decryptKey;
		// When nrv() is true the two halves swap roles, so two peers that get opposite results
		// pair each one's encryption key with the other's decryption key.
		if (message.nrv())
		{
			encryptKey = secondKey;
			decryptKey = firstKey;
			encryptNonce = secondNonce;
			decryptNonce = firstNonce;
		}
		else
		{
			encryptKey = firstKey;
			decryptKey = secondKey;
			encryptNonce = firstNonce;
			decryptNonce = secondNonce;
		}
		encryptor.Initialize(true, new CascadeStream(encryptKey, encryptNonce));
		decryptor.Initialize(false, new CascadeStream(decryptKey, decryptNonce));
	}

	public int GetBlockSize(int length)
	{
		// Plaintext length of a sealed record, which is its length minus the 16-byte tag: 100
		// gives 84. A negative result means the record is shorter than a tag.
		return length - 16;
	}

	public byte[] Encrypt(long sequence, byte type, byte[] data, int offset, int length)
	{
		KeyBytes key = InitCipher(encryptor, true, sequence, encryptNonce);
		byte[] array = new byte[length + 16];
		encryptor.TransformBlock(data, offset, length, array, 0);
		byte[] output = BuildAdditionalData(sequence, type, length);
		// The tag covers the ciphertext just written, not the plaintext, and is stored from index
		// length onward.
		byte[] tag = ComputeTag(key, output, array, 0, length);
		Array.Copy(tag, 0, array, length, tag.Length);
		return array;
	}

	public byte[] Decrypt(long sequence, byte type, byte[] data, int offset, int length)
	{
		if (GetBlockSize(length) < 0)
		{
			throw new ProtocolException2(50);
		}
		KeyBytes key = InitCipher(decryptor, false, sequence, decryptNonce);
		int plainLength = length - 16;
		// The additional data carries the plaintext length, as Encrypt's did, so both sides
		// authenticate identical bytes.
		byte[] output = BuildAdditionalData(sequence, type, plainLength);
		byte[] expectedTag = ComputeTag(key, output, data, offset, plainLength);
		byte[] receivedTag = ByteUtil.mhc(data, offset + plainLength, offset + length);
		// The tag is checked before any decryption, so a record that fails authentication yields
		// no plaintext.
		if (!ByteUtil.mhc(expectedTag, receivedTag))
		{
			throw new ProtocolException2(20);
		}
		byte[] array = new byte[plainLength];
		decryptor.TransformBlock(data, offset, plainLength, array, 0);
		return array;
	}

	protected KeyBytes InitCipher(IStreamCipher cipher, bool forEncryption, long sequence, byte[] nonce)
	{
		byte[] parameters = BuildNonce(sequence, nonce);
		cipher.Initialize(forEncryption, new CascadeStream(null, parameters));
		return DeriveSubkey(cipher);
	}

	protected byte[] BuildNonce(long sequence, byte[] nonce)
	{
		byte[] array = new byte[12];
		StreamIO.azeb(sequence, array, 4);
		for (int i = 0; i < 12; i++)
		{
			array[i] ^= nonce[i];
		}
		return array;
	}

	protected KeyBytes DeriveSubkey(IStreamCipher cipher)
	{
		// Running 64 zero bytes through the freshly seeded engine gives its first 64 output bytes.
		// The first 32 become the one-time MAC key, and the same engine then processes the record.
		byte[] buffer = new byte[64];
		byte[] block = buffer;
		cipher.TransformBlock(block, 0, block.Length, block, 0);
		KeyBytes result = new KeyBytes(block, 0, 32);
		ByteUtil.mhb(block, 0);
		return result;
	}

	protected byte[] ComputeTag(KeyBytes key, byte[] additionalData, byte[] data, int offset, int length)
	{
		BlockCipher3 mac = new Poly1305();
		mac.Init(key);
		WritePadded(mac, additionalData, 0, additionalData.Length);
		WritePadded(mac, data, offset, length);
		WriteLength(mac, additionalData.Length);
		WriteLength(mac, length);
		return CryptoFactory.Drain(mac);
	}

	protected void WriteLength(BlockCipher3 mac, int length)
	{
		byte[] array = ArrayUtil.bgrb((ulong)length);
		mac.BlockUpdate(array, 0, array.Length);
	}

	protected void WritePadded(BlockCipher3 mac, byte[] data, int offset, int length)
	{
		mac.BlockUpdate(data, offset, length);
		int remainder = length % 16;
		if (remainder != 0)
		{
			mac.BlockUpdate(zeroPadding, 0, 16 - remainder);
		}
	}

	protected byte[] BuildAdditionalData(long sequence, byte type, int length)
	{
		byte[] array = new byte[13];
		StreamIO.azeb(sequence, array, 0);
		StreamIO.azdz(type, array, 8);
		StreamIO.azdz(context.Inbound(), array, 9);
		StreamIO.azdz(length, array, 11);
		return array;
	}
}
