using System;

// Implementation of hmac.
// hmac allows to calculate the 'signature' of a message using a shared secret.
// It is similar to a standard MD (Message Digest) except that you need to know
// the secret key to verify the authenticity of the message.
internal sealed class HmacComputer
{
	private readonly int hashLength;
	private readonly int byteLength;
	private Sha1Digest _ipad;
	private Sha1Digest _opad;
	private readonly byte[] _inputPad;
	private readonly byte[] _keyBuffer;
	private readonly Sha1Digest _md = new Sha1Digest();

	public HmacComputer()
	{
		hashLength = _md.GetDigestSize();
		byteLength = _md.GetBlockSize();
		_inputPad = new byte[byteLength];
		_keyBuffer = new byte[byteLength + hashLength];
	}

	/// <summary>
	/// Keys longer than one block are hashed first and replaced by the digest; shorter keys are
	/// zero-padded to the block size.
	/// </summary>
	public void SetKey(byte[] key)
	{
		_md.Reset();

		int keyLength = key.Length;
		if (keyLength > byteLength)
		{
			_md.UpdateBytes(key, 0, keyLength);
			_md.ComputeHash(_inputPad, 0);
			keyLength = hashLength;
		}
		else
		{
			System.Array.Copy(key, 0, _inputPad, 0, keyLength);
		}

		System.Array.Clear(_inputPad, keyLength, byteLength - keyLength);
		// The padded key is copied before the inner XOR so the outer pad starts from the same
		// bytes.
		System.Array.Copy(_inputPad, 0, _keyBuffer, 0, byteLength);

		XOR(_inputPad, byteLength, (byte) 0x36); // padding for inner
		XOR(_keyBuffer, byteLength, (byte) 0x5C);

		// create an outer stream
		_opad = _md.Clone();
		// The outer digest is seeded with the key and 0x5C pad here and restored for every Finish.
		_opad.UpdateBytes(_keyBuffer, 0, byteLength);

		_md.UpdateBytes(_inputPad, 0, _inputPad.Length);
		// A copy of the digest after the inner pad lets Finish reset for the next message without
		// re-keying.
		_ipad = _md.Clone();
	}

	// return the mac size in bytes
	public int GetHashSize()
	{
		return hashLength;
	}

	// Update the message digest with input
	public void Update(byte[] input, int offset, int length)
	{
		_md.UpdateBytes(input, offset, length);
	}

	// finish a message digest with input
	public int Finish(byte[] destination, int offset)
	{
		// The inner hash is stored just after the outer pad in the same buffer, then hashed by the
		// outer digest.
		_md.ComputeHash(_keyBuffer, byteLength); // create the inner hash
		_md.CopyFrom(_opad);
		_md.UpdateBytes(_keyBuffer, byteLength, _md.GetDigestSize());

		int mac = _md.ComputeHash(destination, offset);
		// The inner hash is cleared and the digest reset, so the same key can sign the next
		// message.
		System.Array.Clear(_keyBuffer, byteLength, hashLength);
		_md.CopyFrom(_ipad); // reset the message digest

		return mac;
	}

	// perform an xor twiddle on n bytes of destination with value
	private static void XOR(byte[] destination, int count, byte value)
	{
		for (int i = 0; i < count; i++)
		{
			destination[i] ^= value;
		}
	}
}
