/*
 * Derives key bytes with an HKDF-style extract-and-expand built on the HMAC wrapper hmac. Bind
 * must be called first: it keys hmac, either directly or with the extracted pseudo-random key,
 * stores info and resets the output counter. ReadBuffer then serves the derived bytes, calling
 * ExpandNext whenever the current block is used up.
 */
using System;

internal sealed class EncryptingStream : IBufferReader {
	private CipherCore hmac;
	private int hashLength;
	private byte[] info;
	private byte[] currentBlock;
	private int generatedBytes;
	public EncryptingStream(ByteWriter3 digest) {
		hmac = new CipherCore(digest);
		hashLength = digest.Offset();
	}
	public void Bind(CipherParameters4 parameters) {
		KeyParameter keyParameters = (object)parameters as KeyParameter;
		if (keyParameters == null) {
			throw new System.ArgumentException(StringTable.GetString(1246159749), StringTable.GetString(1246159695));
		}
		if (keyParameters.SkipExtract()) {
			hmac.Init(new KeyMaterial6(keyParameters.GetKeyMaterial()));
		} else {
			hmac.Init(Extract(keyParameters.GetSalt(), keyParameters.GetKeyMaterial()));
		}
		info = keyParameters.GetInfo();
		generatedBytes = 0;
		currentBlock = new byte[hashLength];
	}
	/// <summary>
	/// Extract step: hmac is keyed with the salt, or with hashLength zero bytes when the salt is
	/// null, and run over the input key material; the resulting tag keys every later expansion
	/// block.
	/// </summary>
	private KeyMaterial6 Extract(byte[] salt, byte[] keyMaterial) {
		if (salt == null) {
			hmac.Init(new KeyMaterial6(new byte[hashLength]));
		} else {
			hmac.Init(new KeyMaterial6(salt));
		}
		hmac.Write(keyMaterial, 0, keyMaterial.Length);
		byte[] pseudoRandomKey = new byte[hashLength];
		hmac.ReadBlock(pseudoRandomKey, 0);
		return new KeyMaterial6(pseudoRandomKey);
	}
	private void ExpandNext() {
		// Called only on block boundaries, so with hashLength 32, generatedBytes 0 gives block 1
		// and 32 gives block 2. Each block after the first chains the previous block ahead of info
		// and the counter byte.
		int blockNumber = generatedBytes / hashLength + 1;
		if (blockNumber >= 256) {
			throw new CipherException(StringTable.GetString(1246159684));
		}
		if (generatedBytes != 0) {
			hmac.Write(currentBlock, 0, hashLength);
		}
		hmac.Write(info, 0, info.Length);
		hmac.WriteByte((byte)blockNumber);
		hmac.ReadBlock(currentBlock, 0);
	}
	public ByteWriter3 GetBufferRef() {
		return hmac.GetUnderlying();
	}
	public int ReadBuffer(byte[] output, int offset, int length) {
		// Caps the total output at 255 blocks (8160 bytes for a 32-byte hash) before any byte is
		// copied. Unused bytes left in currentBlock are served first: with generatedBytes 40 and
		// hashLength 32, the 24 bytes from position 8 go out before a new block is made.
		if (generatedBytes > 255 * hashLength - length) {
			throw new CipherException(StringTable.GetString(1246159620));
		}
		int remaining = length;
		int positionInBlock = generatedBytes % hashLength;
		if (positionInBlock != 0) {
			int leftInBlock = System.Math.Min(hashLength - positionInBlock, remaining);
			System.Array.Copy(currentBlock, positionInBlock, output, offset, leftInBlock);
			generatedBytes += leftInBlock;
			remaining -= leftInBlock;
			offset += leftInBlock;
		}
		while (remaining > 0) {
			ExpandNext();
			int toCopy = System.Math.Min(hashLength, remaining);
			System.Array.Copy(currentBlock, 0, output, offset, toCopy);
			generatedBytes += toCopy;
			remaining -= toCopy;
			offset += toCopy;
		}
		return length;
	}
}
