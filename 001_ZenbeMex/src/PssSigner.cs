/// <summary>
/// Signs and verifies with message recovery. Every written byte is hashed, and the first bytes, up
/// to what fits in the key block, are also buffered. ReadAll lays out a header, padding, the
/// embedded message, the hash and a trailer, and transforms the block with the cipher. Verify
/// reverses this, checks the header, trailer and hash, and recovers the embedded message; GetBytes
/// returns that message and Validate says whether it was whole. Initialize sizes the buffers, so it
/// must come before writing. Assign can recover the message before the rest is written, and Verify
/// must then get the same signature.
/// </summary>
internal sealed class PssSigner : IBufferedData, IStreamBuffer2
{
	private ByteWriter3 digest;

	private IStreamEncoder2 cipher;

	/// <summary>
	/// A value of 188 (0xBC) selects the one-byte trailer; any other value is written as a two-byte
	/// trailer.
	/// </summary>
	private int trailer;

	private int keyBits;

	private byte[] block;

	/// <summary>
	/// Holds the first message bytes up to what fits in the block; messageLength counts every byte
	/// written and can exceed this buffer's size.
	/// </summary>
	private byte[] messageBuffer;

	private int messageLength;

	private bool fullMessage;

	private byte[] recoveredMessage;

	/// <summary>
	/// The signature and decrypted block kept by Assign for the next Verify.
	/// </summary>
	private byte[] preSignature;

	private byte[] preBlock;

	public PssSigner(IStreamEncoder2 cipher, ByteWriter3 digest, bool implicitTrailer)
	{
		this.cipher = cipher;
		this.digest = digest;
		if (implicitTrailer)
		{
			trailer = 188;
		}
		else
		{
			// With an explicit trailer the constructor throws when krj.ckps(digest) is true, and
			// otherwise takes the trailer from krj.ckpr.
			if (krj.ckps(digest))
			{
				throw new System.ArgumentException(StringTable.cgza(1246140844), StringTable.cgza(1246140529));
			}
			trailer = krj.ckpr(digest);
		}
	}

	public PssSigner(IStreamEncoder2 cipher, ByteWriter3 digest)
		: this(cipher, digest, false)
	{
	}

	public byte[] GetBytes()
	{
		return recoveredMessage;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string DisplayName()
	{
		return digest.Text() + StringTable.cgza(1246140526);
	}

	public void Initialize(bool forSigning, ICipherParameters2 parameters)
	{
		CipherAlgorithm key = (CipherAlgorithm)parameters;
		cipher.Initialize(forSigning, (ICipherParameters2)key);
		keyBits = key.ecla().eugp();
		// For example, a 1024-bit key and a 20-byte digest give a 128-byte block and 128 − 20 − 2
		// = 106 bytes of message room with the one-byte trailer, or 105 with two. The subtracted
		// bytes cover the header byte and the trailer.
		block = new byte[(keyBits + 7) / 8];
		if (trailer == 188)
		{
			messageBuffer = new byte[block.Length - digest.Offset() - 2];
		}
		else
		{
			messageBuffer = new byte[block.Length - digest.Offset() - 3];
		}
		Reset();
	}

	private bool IsSameAs(byte[] first, byte[] second)
	{
		int count;
		// When more bytes were written than buffered, only the buffered prefix is compared;
		// otherwise the lengths must match exactly. The loop keeps scanning after a mismatch.
		if (messageLength > messageBuffer.Length)
		{
			if (messageBuffer.Length > second.Length)
			{
				return false;
			}
			count = messageBuffer.Length;
		}
		else
		{
			if (messageLength != second.Length)
			{
				return false;
			}
			count = second.Length;
		}
		bool isSame = true;
		for (int i = 0; i != count; i++)
		{
			if (first[i] != second[i])
			{
				isSame = false;
			}
		}
		return isSame;
	}

	private void ClearBlock(byte[] data)
	{
		System.Array.Clear(data, 0, data.Length);
	}

	public void Assign(byte[] signature)
	{
		byte[] decrypted = cipher.ComputeShare(signature, 0, signature.Length);
		// The first byte must have top bits 01 and the last byte must have low nibble 0xC, or
		// AuthenticationException is thrown.
		if ((decrypted[0] & 0xC0 ^ 0x40) != 0)
		{
			throw new AuthenticationException(StringTable.cgza(1246140496));
		}
		if ((decrypted[decrypted.Length - 1] & 0xF ^ 0xC) != 0)
		{
			throw new AuthenticationException(StringTable.cgza(1246140496));
		}
		int trailerLength = 0;
		int start;
		if ((decrypted[decrypted.Length - 1] & 0xFF ^ 0xBC) == 0)
		{
			trailerLength = 1;
		}
		else
		{
			int signatureTrailer = ((decrypted[decrypted.Length - 2] & 0xFF) << 8) | (decrypted[decrypted.Length - 1] & 0xFF);
			if (krj.ckps(digest))
			{
				throw new System.ArgumentException(StringTable.cgza(1246140693));
			}
			if (signatureTrailer != krj.ckpr(digest))
			{
				throw new System.InvalidOperationException(StringTable.cgza(1246140648) + signatureTrailer);
			}
			trailerLength = 2;
		}
		// The message starts after the first byte whose low nibble is 0xA, which is either the
		// last padding byte or the header byte itself.
		for (start = 0; start != decrypted.Length && (decrypted[start] & 0xF ^ 0xA) != 0; start++)
		{
		}
		start++;

		// delta is where the hash starts; having no room left for a message throws.
		int delta = decrypted.Length - trailerLength - digest.Offset();
		if (delta - start <= 0)
		{
			throw new AuthenticationException(StringTable.cgza(1246140478));
		}
		// Header bit 0x20 clear marks the whole message as embedded; the copy is the same in both
		// branches.
		if ((decrypted[0] & 0x20) == 0)
		{
			fullMessage = true;
			recoveredMessage = new byte[delta - start];
			System.Array.Copy(decrypted, start, recoveredMessage, 0, recoveredMessage.Length);
		}
		else
		{
			fullMessage = false;
			recoveredMessage = new byte[delta - start];
			System.Array.Copy(decrypted, start, recoveredMessage, 0, recoveredMessage.Length);
		}
		preSignature = signature;
		preBlock = decrypted;
		// The recovered bytes are hashed and buffered as if they had been written, so only the
		// rest of the message is written afterwards.
		digest.Write(recoveredMessage, 0, recoveredMessage.Length);
		messageLength = recoveredMessage.Length;
		recoveredMessage.CopyTo(messageBuffer, 0);
	}

	public void Write(byte value)
	{
		digest.WriteByte(value);
		// Every byte is hashed, but a byte is buffered only while room remains.
		if (messageLength < messageBuffer.Length)
		{
			messageBuffer[messageLength] = value;
		}
		messageLength++;
	}

	public void Write(byte[] buffer, int offset, int count)
	{
		// Fills the buffer byte by byte, then hashes the remainder in one call.
		while (count > 0 && messageLength < messageBuffer.Length)
		{
			Write(buffer[offset]);
			offset++;
			count--;
		}
		if (count > 0)
		{
			digest.Write(buffer, offset, count);
			messageLength += count;
		}
	}

	public int GetLength()
	{
		return cipher.Size();
	}

	public byte[] ReadAll()
	{
		int digestSize = digest.Offset();
		int trailerBits = 0;
		int delta = 0;
		if (trailer == 188)
		{
			trailerBits = 8;
			delta = block.Length - digestSize - 1;
			digest.ReadBlock(block, delta);
			block[block.Length - 1] = 188;
		}
		else
		{
			trailerBits = 16;
			delta = block.Length - digestSize - 2;
			digest.ReadBlock(block, delta);
			block[block.Length - 2] = (byte)((uint)trailer >> 8);
			block[block.Length - 1] = (byte)trailer;
		}
		byte header = 0;
		// Counts the bits the content needs beyond the key. With a 1024-bit key, 20-byte digest
		// and one-byte trailer, 10 message bytes give 240 + 8 + 4 − 1024 < 0, so all 10 fit at
		// bytes 97–106 with header 0x40. With 200 bytes the excess is 748, so 200 − 94 = 106 bytes
		// are embedded from byte 1, with header 0x60.
		int excess = (digestSize + messageLength) * 8 + trailerBits + 4 - keyBits;
		int index;
		if (excess > 0)
		{
			index = messageLength - (excess + 7) / 8;
			header = 96;
			delta -= index;
			System.Array.Copy(messageBuffer, 0, block, delta, index);
			fullMessage = false;
			recoveredMessage = new byte[index];
			System.Array.Copy(messageBuffer, 0, recoveredMessage, 0, index);
		}
		else
		{
			header = 64;
			delta -= messageLength;
			System.Array.Copy(messageBuffer, 0, block, delta, messageLength);
			fullMessage = true;
			recoveredMessage = new byte[messageLength];
			System.Array.Copy(messageBuffer, 0, recoveredMessage, 0, messageLength);
		}
		if (delta - 1 > 0)
		{
			// Padding is 0xBB from byte 1, and the last padding byte is XORed to 0xBA so its low
			// nibble 0xA marks the message start. Byte 0 becomes 0x0B plus the header, e.g. 0x4B.
			// Without room for padding, byte 0 is 0x0A plus the header, e.g. 0x6A, and is itself
			// the marker.
			for (index = delta - 1; index != 0; index--)
			{
				block[index] = 187;
			}
			block[delta - 1] ^= 1;
			block[0] = 11;
			block[0] |= header;
		}
		else
		{
			block[0] = 10;
			block[0] |= header;
		}
		byte[] result = cipher.ComputeShare(block, 0, block.Length);
		// Signing state is cleared here, while recoveredMessage keeps the embedded bytes for
		// GetBytes.
		messageLength = 0;
		ClearBlock(messageBuffer);
		ClearBlock(block);
		return result;
	}

	public bool Verify(byte[] signature)
	{
		byte[] decrypted;
		// After Assign, the stored block is reused and the signature must match the stored one.
		// Otherwise the signature is decrypted, and any exception returns false.
		if (preSignature == null)
		{
			try
			{
				decrypted = cipher.ComputeShare(signature, 0, signature.Length);
			}
			catch (System.Exception)
			{
				return false;
			}
		}
		else
		{
			if (!ByteUtil.bxfu(preSignature, signature))
			{
				throw new System.InvalidOperationException(StringTable.cgza(1246140448));
			}
			decrypted = preBlock;
			preSignature = null;
			preBlock = null;
		}
		// Header failures return false here, unlike in Assign, but a two-byte trailer mismatch
		// still throws.
		if ((decrypted[0] & 0xC0 ^ 0x40) != 0)
		{
			return ReturnFalse(decrypted);
		}
		if ((decrypted[decrypted.Length - 1] & 0xF ^ 0xC) != 0)
		{
			return ReturnFalse(decrypted);
		}
		int trailerLength = 0;
		int start;
		if ((decrypted[decrypted.Length - 1] & 0xFF ^ 0xBC) == 0)
		{
			trailerLength = 1;
		}
		else
		{
			int signatureTrailer = ((decrypted[decrypted.Length - 2] & 0xFF) << 8) | (decrypted[decrypted.Length - 1] & 0xFF);
			if (krj.ckps(digest))
			{
				throw new System.ArgumentException(StringTable.cgza(1246140693));
			}
			if (signatureTrailer != krj.ckpr(digest))
			{
				throw new System.InvalidOperationException(StringTable.cgza(1246140648) + signatureTrailer);
			}
			trailerLength = 2;
		}
		for (start = 0; start != decrypted.Length && (decrypted[start] & 0xF ^ 0xA) != 0; start++)
		{
		}
		start++;

		byte[] hash = new byte[digest.Offset()];
		int delta = decrypted.Length - trailerLength - hash.Length;
		int length = delta - start;
		if (length <= 0)
		{
			return ReturnFalse(decrypted);
		}
		if ((decrypted[0] & 0x20) == 0)
		{
			fullMessage = true;
			// For a full message, writing more bytes than were embedded fails. The digest is
			// closed and fed the embedded bytes, and its hash XORed over the stored hash must
			// leave all zeros.
			if (messageLength > length)
			{
				return ReturnFalse(decrypted);
			}
			digest.Close();
			digest.Write(decrypted, start, length);
			digest.ReadBlock(hash, 0);
			bool isValid = true;
			for (int i = 0; i != hash.Length; i++)
			{
				decrypted[delta + i] ^= hash[i];
				if (decrypted[delta + i] != 0)
				{
					isValid = false;
				}
			}
			if (!isValid)
			{
				return ReturnFalse(decrypted);
			}
			recoveredMessage = new byte[delta - start];
			System.Array.Copy(decrypted, start, recoveredMessage, 0, recoveredMessage.Length);
		}
		else
		{
			fullMessage = false;
			// For a partial message, the hash covers everything fed to the digest, including the
			// prefix from Assign when it was used, and is checked the same way.
			digest.ReadBlock(hash, 0);
			bool isValid = true;
			for (int j = 0; j != hash.Length; j++)
			{
				decrypted[delta + j] ^= hash[j];
				if (decrypted[delta + j] != 0)
				{
					isValid = false;
				}
			}
			if (!isValid)
			{
				return ReturnFalse(decrypted);
			}
			recoveredMessage = new byte[delta - start];
			System.Array.Copy(decrypted, start, recoveredMessage, 0, recoveredMessage.Length);
		}
		// Written bytes must match the recovered message, comparing only the buffered prefix when
		// more was written.
		if (messageLength != 0 && !IsSameAs(messageBuffer, recoveredMessage))
		{
			return ReturnFalse(decrypted);
		}
		ClearBlock(messageBuffer);
		ClearBlock(decrypted);
		messageLength = 0;
		return true;
	}

	public void Reset()
	{
		// Also drops any pending result from Assign.
		digest.Close();
		messageLength = 0;
		ClearBlock(messageBuffer);
		if (recoveredMessage != null)
		{
			ClearBlock(recoveredMessage);
		}
		recoveredMessage = null;
		fullMessage = false;
		if (preSignature != null)
		{
			preSignature = null;
			ClearBlock(preBlock);
			preBlock = null;
		}
	}

	private bool ReturnFalse(byte[] data)
	{
		// Clears the buffered message and the block before reporting failure, and resets the count
		// so a new message can be written.
		messageLength = 0;
		ClearBlock(messageBuffer);
		ClearBlock(data);
		return false;
	}

	public bool Validate()
	{
		// True when the last signature or signing carried the whole message.
		return fullMessage;
	}
}
