/*
 * Derives a key by hashing the salt followed by the UTF-16 bytes of the password, then runs the
 * cipher over data addressed by absolute offset, re-keying it for each 1024-byte block from a hash
 * of that key and the block number. Two separate positions, one per stream method, record where
 * that method's last call ended. A later call first feeds filler through the cipher over any
 * skipped bytes, so the output lines up with its offset. Construct the object, optionally call
 * VerifyPassword, then pass offsets that never fall below the end of the previous call on the same
 * stream. ResetPosition or EncryptFromStart restarts both positions.
 */
using System;
using System.Text;

internal sealed class BinaryDecryptor
{
	/// <summary>
	/// Password digest from ComputeDigest; every block key is hashed from these bytes plus the
	/// block number.
	/// </summary>
	public byte[] key;

	/// <summary>
	/// Replaced by the array ComputeDigest returns, so after construction it and key refer to the
	/// same hasher output.
	/// </summary>
	public byte[] digest = new byte[20];

	internal uint saltSize;

	private uint headerFlags;

	private uint algorithmId;

	private uint hashAlgorithmId;

	/// <summary>
	/// Key length in bits; keyBits / 8 bytes of each block hash become the block key, so it must
	/// not exceed eight times the hash length or 160.
	/// </summary>
	internal uint keyBits;

	internal string algorithmName;

	internal CipherAdapter hasher;

	/// <summary>
	/// Set by the constructor only for the four exact, case-sensitive RC4 names; chooses which
	/// CipherHelper call ApplyBlockKey uses to key the cipher.
	/// </summary>
	private bool isRc4;

	internal OptionSet2 cipher;

	internal byte[] verifierBuffer;

	internal byte[] verifierHashBuffer;

	internal byte[] blockBuffer;

	/// <summary>
	/// Offset just past the last byte EncryptStream returned; EncryptAltStream keeps its own in
	/// altStreamPosition, so each method measures gaps from its own last call.
	/// </summary>
	private uint streamPosition;

	private uint altStreamPosition;

	public BinaryDecryptor(string password, byte[] salt, string name, uint saltLength, uint flags, uint algorithm, uint hashAlgorithm, uint keyLength)
	{
		// A null or empty password is rejected before any hashing.
		if (password == null || password.Length == 0)
		{
			throw new ArgumentException("Empty password is not allowed");
		}
		byte[] bytes = Encoding.Unicode.GetBytes(password);
		saltSize = saltLength;
		headerFlags = flags;
		algorithmId = algorithm;
		hashAlgorithmId = hashAlgorithm;
		keyBits = keyLength;
		algorithmName = name;
		// The hasher must exist before ComputeDigest runs on the next line, because ComputeDigest
		// uses it.
		hasher = new CipherAdapter("MD5");
		key = ComputeDigest(bytes, salt);
		cipher = CipherHelper.Create(CipherState.Initial, CipherKind.ZUUM_TWOFISH);
		// A null digest from the hasher is reported as a rejected password.
		if (key == null)
		{
			throw new ArgumentException("Password was not accepted");
		}
		if (algorithmName.Equals("RC4-40-bit") || algorithmName.Equals("RC4-56-bit") || algorithmName.Equals("RC4-64-bit") || algorithmName.Equals("RC4-128-bit"))
		{
			isRc4 = true;
		}
		else
		{
			isRc4 = false;
		}
	}

	/// <summary>
	/// Sets both positions to zero, so the next stream call measures its gap from offset 0.
	/// </summary>
	public void ResetPosition()
	{
		streamPosition = 0u;
		altStreamPosition = 0u;
	}

	/// <summary>
	/// Hashes salt first, then password, in one pass and also stores the result in digest; e.g. a
	/// 16-byte salt and the password "ab" (4 UTF-16 bytes) give a 20-byte input.
	/// </summary>
	public byte[] ComputeDigest(byte[] password, byte[] salt)
	{
		byte[] input = new byte[password.Length + salt.Length];
		Array.Copy(salt, 0, input, 0, salt.Length);
		Array.Copy(password, 0, input, salt.Length, password.Length);
		digest = hasher.Transform(input);
		return digest;
	}

	/// <summary>
	/// Re-keys the shared cipher for one 1024-byte block by hashing key followed by the block
	/// number and keeping the first keyBits / 8 bytes of that hash. Always returns true.
	/// </summary>
	internal bool ApplyBlockKey(uint block)
	{
		// Little-endian block number, e.g. block 258 gives bytes 02 01 00 00.
		byte[] blockBytes = new byte[4]
		{
			(byte)block,
			(byte)((block & 0xFF00) >> 8),
			(byte)((block & 0xFF0000) >> 16),
			(byte)((block & 0xFF000000u) >> 24)
		};
		byte[] input = new byte[4 + key.Length];
		Array.Copy(key, 0, input, 0, key.Length);
		Array.Copy(blockBytes, 0, input, key.Length, 4);
		byte[] hash = hasher.Transform(input);
		// Fixed 20-byte buffer; bytes past keyBits / 8 stay zero, and only the first keyBits / 8
		// are passed on, e.g. 5 bytes for keyBits 40.
		byte[] blockKey = new byte[20];
		Array.Copy(hash, 0, blockKey, 0, (int)(keyBits / 8));
		if (isRc4)
		{
			CipherHelper.DecryptBlock(cipher, KeyByte.Primary, blockKey, keyBits / 8u, null, 0u);
		}
		else
		{
			CipherHelper.EncryptBlock(cipher, KeyByte.Primary, blockKey, keyBits / 8u, null, 0u);
		}
		return true;
	}

	/// <summary>
	/// Re-keys for block 0, then processes the 16-byte verifier and as many hash bytes as the
	/// hasher yields in place, in this order. The keystream runs on from the first call into the
	/// second. Both arrays are modified.
	/// </summary>
	internal bool VerifyPassword(byte[] verifier, byte[] verifierHash)
	{
		uint length = 16u;
		ApplyBlockKey(0u);
		CipherHelper.EncryptStream(cipher, verifier, 0u, length, verifier, 0u, length);
		byte[] hash = hasher.Transform(verifier);
		CipherHelper.EncryptStream(cipher, verifierHash, 0u, (uint)hash.Length, verifierHash, 0u, (uint)hash.Length);
		// Compares, as hex strings, the first hash.Length processed bytes with the hash of the
		// processed verifier; a verifierHash shorter than the hash makes BitConverter throw.
		return BitConverter.ToString(verifierHash, 0, hash.Length).Equals(BitConverter.ToString(hash));
	}

	/// <summary>
	/// Returns a new array holding data transformed as if it sat at offset; data itself is left
	/// unchanged. offset must be at or after streamPosition, because the gap is an unsigned
	/// difference.
	/// </summary>
	internal byte[] EncryptStream(byte[] data, uint offset)
	{
		uint position = offset;
		uint gap = 0u;
		uint length = (uint)data.Length;
		gap = offset - streamPosition;
		// True when the previous call ended at the start of offset's block, e.g. streamPosition
		// 2048 and offset 2100: offset & 0x3FF and the gap are both 52, so block 2 is keyed before
		// the skip.
		if ((offset & 0x3FF) == gap)
		{
			ApplyBlockKey(offset >> 10);
		}
		// The skip crosses a block end: process the rest of the old block, re-key for offset's
		// block, then process offset & 0x3FF bytes. E.g. streamPosition 1000 and offset 1100 give
		// 24 filler bytes, a key for block 1, then 76 bytes.
		if (gap + (streamPosition & 0x3FF) >= 1024)
		{
			byte[] buffer = new byte[1024 - (int)(streamPosition & 0x3FF)];
			for (int i = 0; i < buffer.Length; i++)
			{
				buffer[i] = 204;
			}
			gap = (uint)buffer.Length;
			// The transformed filler is discarded; only the call's effect on the cipher state is
			// kept.
			CipherHelper.EncryptStream(cipher, buffer, 0u, (uint)buffer.Length, buffer, 0u, (uint)buffer.Length);
			ApplyBlockKey(offset >> 10);
			buffer = new byte[(int)offset & 0x3FF];
			for (int j = 0; j < buffer.Length; j++)
			{
				buffer[j] = 204;
			}
			gap = (uint)buffer.Length;
			CipherHelper.EncryptStream(cipher, buffer, 0u, (uint)buffer.Length, buffer, 0u, (uint)buffer.Length);
		}
		else
		{
			// The skip stays inside the current block, so gap filler bytes are processed with no
			// re-key.
			byte[] buffer = new byte[(int)gap];
			for (int k = 0; k < gap; k++)
			{
				buffer[k] = 204;
			}
			CipherHelper.EncryptStream(cipher, buffer, 0u, (uint)buffer.Length, buffer, 0u, (uint)buffer.Length);
		}
		// The data reaches or passes a block end: transform up to the end of offset's block, then
		// each later block after re-keying. E.g. offset 1000 and length 100 give 24 bytes, a key
		// for block 1, then 76 bytes.
		if ((offset & 0x3FF) + length >= 1024)
		{
			uint firstPart = 1024 - (offset & 0x3FF);
			gap = firstPart;
			uint remaining = length - firstPart;
			byte[] buffer = new byte[(int)firstPart];
			byte[] output = new byte[(int)length];
			for (int l = 0; l < firstPart; l++)
			{
				buffer[l] = data[l];
			}
			CipherHelper.EncryptStream(cipher, buffer, 0u, (uint)buffer.Length, buffer, 0u, (uint)buffer.Length);
			Array.Copy(buffer, 0, output, 0, (int)firstPart);
			position += firstPart;
			// Each pass handles at most 1024 bytes; firstPart tracks where the chunk is read from
			// data and written to output.
			while (remaining > 0)
			{
				ApplyBlockKey(position >> 10);
				uint chunk = ((remaining <= 1024) ? remaining : 1024);
				gap = chunk;
				buffer = new byte[(int)gap];
				for (int m = 0; m < chunk; m++)
				{
					buffer[m] = data[firstPart + m];
				}
				CipherHelper.EncryptStream(cipher, buffer, 0u, (uint)buffer.Length, buffer, 0u, (uint)buffer.Length);
				Array.Copy(buffer, 0, output, (int)firstPart, (int)chunk);
				remaining -= chunk;
				position += chunk;
				firstPart += chunk;
			}
			// Ending exactly on a block boundary leaves streamPosition there, so the gap check in
			// the next call keys the new block.
			streamPosition = offset + length;
			return output;
		}
		if ((offset & 0x3FF) + length < 1024)
		{
			byte[] buffer = new byte[(int)length];
			gap = length;
			for (int n = 0; n < length; n++)
			{
				buffer[n] = data[n];
			}
			// A write that begins a block is also keyed for that block here.
			if ((offset & 0x3FF) == 0)
			{
				ApplyBlockKey(offset >> 10);
			}
			CipherHelper.EncryptStream(cipher, buffer, 0u, (uint)buffer.Length, buffer, 0u, (uint)buffer.Length);
			streamPosition = offset + length;
			return buffer;
		}
		return null;
	}

	/// <summary>
	/// Same steps as EncryptStream, but gaps are measured from and stored in altStreamPosition; the
	/// cipher object is shared with EncryptStream.
	/// </summary>
	internal byte[] EncryptAltStream(byte[] data, uint offset)
	{
		uint position = offset;
		uint gap = 0u;
		uint length = (uint)data.Length;
		gap = offset - altStreamPosition;
		if ((offset & 0x3FF) == gap)
		{
			ApplyBlockKey(offset >> 10);
		}
		if (gap + (altStreamPosition & 0x3FF) >= 1024)
		{
			byte[] buffer = new byte[1024 - (int)(altStreamPosition & 0x3FF)];
			for (int i = 0; i < buffer.Length; i++)
			{
				buffer[i] = 204;
			}
			gap = (uint)buffer.Length;
			CipherHelper.EncryptStream(cipher, buffer, 0u, (uint)buffer.Length, buffer, 0u, (uint)buffer.Length);
			ApplyBlockKey(offset >> 10);
			buffer = new byte[(int)offset & 0x3FF];
			for (int j = 0; j < buffer.Length; j++)
			{
				buffer[j] = 204;
			}
			gap = (uint)buffer.Length;
			CipherHelper.EncryptStream(cipher, buffer, 0u, (uint)buffer.Length, buffer, 0u, (uint)buffer.Length);
		}
		else
		{
			byte[] buffer = new byte[(int)gap];
			for (int k = 0; k < gap; k++)
			{
				buffer[k] = 204;
			}
			CipherHelper.EncryptStream(cipher, buffer, 0u, (uint)buffer.Length, buffer, 0u, (uint)buffer.Length);
		}
		if ((offset & 0x3FF) + length >= 1024)
		{
			uint firstPart = 1024 - (offset & 0x3FF);
			gap = firstPart;
			uint remaining = length - firstPart;
			byte[] buffer = new byte[(int)firstPart];
			byte[] output = new byte[(int)length];
			for (int l = 0; l < firstPart; l++)
			{
				buffer[l] = data[l];
			}
			CipherHelper.EncryptStream(cipher, buffer, 0u, (uint)buffer.Length, buffer, 0u, (uint)buffer.Length);
			Array.Copy(buffer, 0, output, 0, (int)firstPart);
			position += firstPart;
			while (remaining > 0)
			{
				ApplyBlockKey(position >> 10);
				uint chunk = ((remaining <= 1024) ? remaining : 1024);
				gap = chunk;
				buffer = new byte[(int)gap];
				for (int m = 0; m < chunk; m++)
				{
					buffer[m] = data[firstPart + m];
				}
				CipherHelper.EncryptStream(cipher, buffer, 0u, (uint)buffer.Length, buffer, 0u, (uint)buffer.Length);
				Array.Copy(buffer, 0, output, (int)firstPart, (int)chunk);
				remaining -= chunk;
				position += chunk;
				firstPart += chunk;
			}
			altStreamPosition = offset + length;
			return output;
		}
		if ((offset & 0x3FF) + length < 1024)
		{
			byte[] buffer = new byte[(int)length];
			gap = length;
			for (int n = 0; n < length; n++)
			{
				buffer[n] = data[n];
			}
			if ((offset & 0x3FF) == 0)
			{
				ApplyBlockKey(offset >> 10);
			}
			CipherHelper.EncryptStream(cipher, buffer, 0u, (uint)buffer.Length, buffer, 0u, (uint)buffer.Length);
			altStreamPosition = offset + length;
			return buffer;
		}
		return null;
	}

	/// <summary>
	/// Clears both positions, keys the given block and transforms data in place from that block's
	/// start, returning the same array.
	/// </summary>
	internal byte[] EncryptFromStart(byte[] data, uint block)
	{
		ResetPosition();
		ApplyBlockKey(block);
		CipherHelper.EncryptStream(cipher, data, 0u, (uint)data.Length, data, 0u, (uint)data.Length);
		return data;
	}
}
