using System;

internal sealed class CipherSession
{
	private OptionSet2 state;
	private CipherAdapter adapter;
	private byte[] nonce;
	internal CipherSession()
	{
		state = CipherHelper.Create((CipherState)1, (CipherKind)2);
		adapter = new CipherAdapter(StringPool.Lookup(-187695790));
	}
	internal void PrepareNonce(byte[] password, byte[] salt)
	{
		byte[] hash = adapter.Transform(password);
		byte[] buffer = new byte[21];
		Array.Copy(hash, 0, buffer, 0, 5);
		Array.Copy(salt, 0, buffer, 5, salt.Length);
		byte[] block = new byte[336];
		for (int i = 0; i < 16; i++)
		{
			Array.Copy(buffer, 0, block, i * buffer.Length, buffer.Length);
		}
		nonce = adapter.Transform(block);
	}
	internal bool VerifyNonce(byte[] verifier, byte[] verifierHash)
	{
		ComputeCounterBlock(0u);
		byte[] decryptedVerifier = new byte[16];
		byte[] decryptedHash = new byte[16];
		CipherHelper.EncryptStream(state, verifier, 0u, 16u, decryptedVerifier, 0u, (uint)decryptedVerifier.Length);
		decryptedVerifier = adapter.Transform(decryptedVerifier);
		CipherHelper.EncryptStream(state, verifierHash, 0u, 16u, decryptedHash, 0u, (uint)decryptedHash.Length);
		return WordPacker.BytesEqual(decryptedVerifier, decryptedHash, (uint)decryptedHash.Length);
	}
	internal bool ComputeCounterBlock(uint blockIndex)
	{
		byte[] data = new byte[9];
		Array.Copy(nonce, data, 5);
		data[5] = (byte)blockIndex;
		data[6] = (byte)(blockIndex >> 8);
		data[7] = (byte)(blockIndex >> 16);
		data[8] = (byte)(blockIndex >> 24);
		data = adapter.Transform(data);
		return CipherHelper.EncryptBlock(state, (KeyByte)1, data, 16u, null, 0u) == (CipherResult)0;
	}
	internal bool CryptBytes(uint count)
	{
		byte[] buffer = new byte[1024];
		uint remaining = count;
		bool ok = true;
		while (ok && remaining != 0u)
		{
			uint chunk = (uint)Math.Min((long)remaining, (long)buffer.Length);
			ok = TransformBlocks(buffer, 0u, chunk, buffer, 0u, chunk);
			remaining -= chunk;
		}
		return ok;
	}
	internal bool TransformBlocks(byte[] input, uint inputOffset, uint inputCount, byte[] output, uint outputOffset, uint outputCount)
	{
		return CipherHelper.EncryptStream(state, input, inputOffset, inputCount, output, outputOffset, outputCount) == (CipherResult)0;
	}
}
