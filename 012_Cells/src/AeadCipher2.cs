/*
 * Protects records with an authenticated cipher pair, one cipher for each direction. The
 * constructor splits key material from the context into two keys and two fixed IVs, picks which
 * pair encrypts based on context.nrv(), and installs each key once. Encrypt and Decrypt then
 * re-initialise their cipher with a null key and a fresh nonce for every record. Mode 1 builds
 * nonces from a 4-byte fixed IV plus an 8-byte part carried at the front of each record. Mode 2
 * XORs the sequence number into a 12-byte IV and carries nothing. Both directions bind the
 * sequence number, content type and plaintext length through the 13 bytes from BuildNonce.
 */
using System;

internal sealed class AeadCipher2 : IBlockCodec
{
	protected readonly BaseMessage aeadKey;

	/// <summary>
	/// Tag length in bytes. It is subtracted from record lengths and multiplied by 8 to give the
	/// tag size in bits.
	/// </summary>
	protected readonly int headerLength;

	/// <summary>
	/// Bytes of nonce written at the front of each record: 8 in mode 1, 0 in mode 2.
	/// </summary>
	protected readonly int recordIvLength;

	protected readonly BlockBase encryptor;

	protected readonly BlockBase decryptor;

	protected readonly byte[] encryptIv;

	protected readonly byte[] decryptIv;

	protected readonly int mode;

	internal AeadCipher2(BaseMessage context, BlockBase clientCipher, BlockBase serverCipher, int keySize, int macSize, int nonceMode)
	{
		if (!StreamIO.azeb(context))
		{
			throw new ProtocolException2((byte)80);
		}
		mode = nonceMode;
		int fixedIvLength;
		switch (nonceMode)
		{
		case 1:
			fixedIvLength = 4;
			recordIvLength = 8;
			break;
		case 2:
			fixedIvLength = 12;
			recordIvLength = 0;
			break;
		default:
			throw new ProtocolException2((byte)80);
		}
		aeadKey = context;
		headerLength = macSize;
		// Example: keySize 16 in mode 1 needs 2*16 + 2*4 = 40 bytes, split as client key 0-15,
		// server key 16-31, client IV 32-35 and server IV 36-39.
		int keyBlockSize = 2 * keySize + 2 * fixedIvLength;
		byte[] keyBlock = StreamIO.azdz(context, keyBlockSize);
		int offset = 0;
		KeyBytes clientKey = new KeyBytes(keyBlock, offset, keySize);
		offset += keySize;
		KeyBytes serverKey = new KeyBytes(keyBlock, offset, keySize);
		offset += keySize;
		byte[] clientIv = ByteUtil.mhc(keyBlock, offset, offset + fixedIvLength);
		offset += fixedIvLength;
		byte[] serverIv = ByteUtil.mhc(keyBlock, offset, offset + fixedIvLength);
		offset += fixedIvLength;
		if (offset != keyBlockSize)
		{
			throw new ProtocolException2((byte)80);
		}
		KeyBytes encryptKey;
		KeyBytes decryptKey;
		// When true, this side encrypts with the server key, IV and cipher and decrypts with the
		// client ones; otherwise the roles are swapped.
		if (context.nrv())
		{
			encryptor = serverCipher;
			decryptor = clientCipher;
			encryptIv = serverIv;
			decryptIv = clientIv;
			encryptKey = serverKey;
			decryptKey = clientKey;
		}
		else
		{
			encryptor = clientCipher;
			decryptor = serverCipher;
			encryptIv = clientIv;
			decryptIv = serverIv;
			encryptKey = clientKey;
			decryptKey = serverKey;
		}
		// The first byte differs from encryptIv[0] and the second from decryptIv[1]. Every real
		// nonce starts with its direction's IV bytes, so this setup nonce never equals a nonce
		// used by Encrypt or Decrypt.
		byte[] dummyNonce = new byte[fixedIvLength + recordIvLength];
		dummyNonce[0] = (byte)(~encryptIv[0]);
		dummyNonce[1] = (byte)(~decryptIv[1]);
		// Keys are supplied only here; the later spi calls pass a null key.
		encryptor.spi(true, new AeadParameters(encryptKey, 8 * macSize, dummyNonce));
		decryptor.spi(false, new AeadParameters(decryptKey, 8 * macSize, dummyNonce));
	}

	public int GetBlockSize(int length)
	{
		// Example: a 40-byte record with a 16-byte tag in mode 1 leaves 40 - 16 - 8 = 16 plaintext
		// bytes. A negative result means the record is too short.
		return length - headerLength - recordIvLength;
	}

	public byte[] Encrypt(long sequenceNumber, byte contentType, byte[] plaintext, int offset, int length)
	{
		byte[] nonce = new byte[encryptIv.Length + recordIvLength];
		int outputPos;
		switch (mode)
		{
		// Mode 1: the fixed IV followed by the 8-byte sequence number; that last part is also
		// copied to the front of the output.
		case 1:
			Array.Copy(encryptIv, 0, nonce, 0, encryptIv.Length);
			StreamIO.azeb(sequenceNumber, nonce, encryptIv.Length);
			break;
		case 2:
		{
			// Mode 2: the sequence number goes in the last 8 bytes and is then XORed with the IV.
			// For example, sequence 1 flips only the lowest bit of IV byte 11.
			StreamIO.azeb(sequenceNumber, nonce, nonce.Length - 8);
			for (int i = 0; i < encryptIv.Length; i++)
			{
				nonce[i] ^= encryptIv[i];
			}
			break;
		}
		default:
			throw new ProtocolException2((byte)80);
		}
		int inputOffset = offset;
		int outputSize = encryptor.spl(length);
		byte[] output = new byte[recordIvLength + outputSize];
		if (recordIvLength != 0)
		{
			Array.Copy(nonce, nonce.Length - recordIvLength, output, 0, recordIvLength);
		}
		outputPos = recordIvLength;
		// The additional data uses the plaintext length, so Decrypt must rebuild it with that same
		// length or authentication fails.
		byte[] additionalData = BuildNonce(sequenceNumber, contentType, length);
		AeadParameters parameters = new AeadParameters(null, 8 * headerLength, nonce, additionalData);
		try
		{
			encryptor.spi(true, parameters);
			outputPos += encryptor.spi(plaintext, inputOffset, length, output, outputPos);
			outputPos += encryptor.spi(output, outputPos);
		}
		catch (Exception ex)
		{
			throw new ProtocolException2((byte)80, ex);
		}
		// The cipher must fill the buffer exactly; any other count is reported as code 80.
		if (outputPos != output.Length)
		{
			throw new ProtocolException2((byte)80);
		}
		return output;
	}

	public byte[] Decrypt(long sequenceNumber, byte contentType, byte[] ciphertext, int offset, int length)
	{
		// Records shorter than the explicit nonce plus the tag are rejected with code 50.
		if (GetBlockSize(length) < 0)
		{
			throw new ProtocolException2((byte)50);
		}
		byte[] nonce = new byte[decryptIv.Length + recordIvLength];
		switch (mode)
		{
		case 1:
			Array.Copy(decryptIv, 0, nonce, 0, decryptIv.Length);
			// Mode 1 reads the explicit nonce part from the first 8 bytes of the record.
			Array.Copy(ciphertext, offset, nonce, nonce.Length - recordIvLength, recordIvLength);
			break;
		case 2:
		{
			StreamIO.azeb(sequenceNumber, nonce, nonce.Length - 8);
			for (int i = 0; i < decryptIv.Length; i++)
			{
				nonce[i] ^= decryptIv[i];
			}
			break;
		}
		default:
			throw new ProtocolException2((byte)80);
		}
		int ciphertextOffset = offset + recordIvLength;
		int ciphertextLength = length - recordIvLength;
		int plaintextLength = decryptor.spl(ciphertextLength);
		byte[] output = new byte[plaintextLength];
		int outputPos = 0;
		// plaintextLength is the decryptor's output size for the ciphertext, which matches the
		// length that Encrypt put in its additional data.
		byte[] additionalData = BuildNonce(sequenceNumber, contentType, plaintextLength);
		AeadParameters parameters = new AeadParameters(null, 8 * headerLength, nonce, additionalData);
		try
		{
			decryptor.spi(false, parameters);
			outputPos += decryptor.spi(ciphertext, ciphertextOffset, ciphertextLength, output, outputPos);
			outputPos += decryptor.spi(output, outputPos);
		}
		catch (Exception ex)
		{
			// Any cipher failure, including a tag mismatch, surfaces as code 20.
			throw new ProtocolException2((byte)20, ex);
		}
		if (outputPos != output.Length)
		{
			throw new ProtocolException2((byte)80);
		}
		return output;
	}

	protected byte[] BuildNonce(long sequenceNumber, byte contentType, int length)
	{
		// Layout: sequence number in bytes 0-7, content type at 8, aeadKey.Inbound() at 9-10 and
		// length at 11-12.
		byte[] additionalData = new byte[13];
		StreamIO.azeb(sequenceNumber, additionalData, 0);
		StreamIO.azdz(contentType, additionalData, 8);
		StreamIO.azdz(aeadKey.Inbound(), additionalData, 9);
		StreamIO.azdz(length, additionalData, 11);
		return additionalData;
	}
}
