/*
 * Decrypts an encrypted session packet with a private key and opens the payload stream it
 * protects. RecoverSessionData gets the session bytes from the TagBinding. For EC keys it derives
 * a shared point and unwraps a key; otherwise it uses an RSA or ElGamal cipher. Decrypt checks the
 * two-byte checksum, takes the algorithm from byte 0 and builds a decrypting stream over
 * aplm.zsc(). It reads past the prefix and two check bytes before returning the stream.
 */
using System;
using System.IO;

internal sealed class PrivateKeyDecryptor : SignedPayload
{
	private KeyMaterial2 keyMaterial;

	internal PrivateKeyDecryptor(KeyMaterial2 material, ByteReaderBase reader)
		: base(reader)
	{
		this.keyMaterial = material;
	}

	/// <summary>
	/// RSA kinds map to one pooled cipher name and ElGamal kinds to another; any other kind throws.
	/// A WrapperException is rethrown as is, and other failures are wrapped.
	/// </summary>
	private static BlockCipher4 CreateCipher(Certificate algorithm)
	{
		try
		{
			switch (algorithm)
			{
			case Certificate.RsaGeneral:
			case Certificate.RsaEncrypt:
				return CipherFactory.kby(StringPool.Lookup(-188290757));
			case Certificate.ElGamalEncrypt:
			case Certificate.ElGamalGeneral:
				return CipherFactory.kby(StringPool.Lookup(-188290797));
			default:
				throw new WrapperException(StringPool.Lookup(-188290630) + algorithm.ToString());
			}
		}
		catch (WrapperException ex)
		{
			throw ex;
		}
		catch (Exception e)
		{
			throw new WrapperException(StringPool.Lookup(-188290942), e);
		}
	}

	/// <summary>
	/// Sums the bytes from index 1 up to the last two, which must hold the sum's high byte and then
	/// its low byte. For example, key bytes 0x10 and 0x20 sum to 0x30, so the trailer must be 0x00,
	/// 0x30.
	/// </summary>
	private bool VerifyChecksum(byte[] data)
	{
		int sum = 0;
		for (int i = 1; i != data.Length - 2; i++)
		{
			sum += data[i] & 0xFF;
		}
		if (data[data.Length - 2] != (byte)(sum >> 8))
		{
			return false;
		}
		if (data[data.Length - 1] != (byte)sum)
		{
			return false;
		}
		return true;
	}

	public long GetTimestamp()
	{
		return this.keyMaterial.bvab();
	}

	public KeyHandle GetAlgorithm(TagBinding data)
	{
		// Reads only byte 0 of the recovered data and, unlike Decrypt, does not check the
		// checksum.
		return (KeyHandle)RecoverSessionData(data)[0];
	}

	public Stream Decrypt(TagBinding data)
	{
		byte[] sessionData = RecoverSessionData(data);
		if (!VerifyChecksum(sessionData))
		{
			throw new InvalidKeyFormatException(StringPool.Lookup(-188290013));
		}
		KeyHandle keyHandle = (KeyHandle)sessionData[0];
		// Algorithm 0 means no session cipher, so the stream from aplm.zsc() is returned directly.
		if ((int)keyHandle == 0)
		{
			return aplm.zsc();
		}
		string text = ParameterBuilder.bzrj(keyHandle);
		string cipherName = text;
		BlockCipher4 cipher;
		try
		{
			// The cipher name gets one of two pooled suffixes depending on whether aplm is a
			// CipherStreamWrapper, while text keeps the bare name for building the key.
			cipherName = ((!(aplm is CipherStreamWrapper)) ? (cipherName + StringPool.Lookup(-188290898)) : (cipherName + StringPool.Lookup(-188290772)));
			cipher = CipherFactory.kby(cipherName);
		}
		catch (WrapperException ex)
		{
			throw ex;
		}
		catch (Exception e)
		{
			throw new WrapperException(StringPool.Lookup(-188290043), e);
		}
		try
		{
			// The key is built from the bytes between the algorithm byte and the two checksum
			// bytes: offset 1, length Length - 3.
			KeyBytes key = BlockSplitter.balt(text, sessionData, 1, sessionData.Length - 3);
			// This zero-filled array goes in with the key and is reused afterwards to receive the
			// stream's first mjt() bytes.
			byte[] prefix = new byte[cipher.mjt()];
			cipher.mjs(false, (CipherParameters)new CascadeStream((CipherParameters)key, prefix));
			apln = PacketReader2.pft(new CryptoStream(aplm.zsc(), cipher, null));
			// For a CipherStreamWrapper, the decrypted stream is wrapped in an end-record reader
			// and then passed through a TeeStream with a SHA-1 digest.
			if (aplm is CipherStreamWrapper)
			{
				aplo = new SignedPayload.EndRecordReader(apln);
				BlockCipher digest = Decryptor.azal(ParameterBuilder.bzrj(HashAlgorithmId.Sha1));
				apln = new TeeStream(aplo, digest, null);
			}
			// The prefix and the next two bytes are consumed here, so the caller's first read
			// starts after them; a stream too short for them throws EndOfStreamException.
			if (StreamHelpers.ReadBlock(apln, prefix, 0, prefix.Length) < prefix.Length)
			{
				throw new EndOfStreamException(StringPool.Lookup(-188290468));
			}
			int check1 = apln.ReadByte();
			int check2 = apln.ReadByte();
			if (check1 < 0 || check2 < 0)
			{
				throw new EndOfStreamException(StringPool.Lookup(-188290468));
			}
			return apln;
		}
		catch (WrapperException ex)
		{
			throw ex;
		}
		catch (Exception cr)
		{
			throw new WrapperException(StringPool.Lookup(-188289819), cr);
		}
	}

	private byte[] RecoverSessionData(TagBinding data)
	{
		byte[][] parts = keyMaterial.bvad();
		if (keyMaterial.bvac() == Certificate.EC)
		{
			hru ecKey = (hru)data.GetKind().mit();
			KeyDescriptor curve = EcKeyPairGenerator.GetCurveDomain(ecKey.aapo());
			byte[] encoded = parts[0];
			// encoded starts with a two-byte big-endian bit count for the point. For example, 0x01
			// 0x07 is 263 bits, giving (263 + 7) / 8 = 33 bytes. A length byte and the wrapped key
			// follow, and each is bounds-checked before copying.
			int pointLength = ((((encoded[0] & 0xFF) << 8) + (encoded[1] & 0xFF) + 7) / 8);
			if (2 + pointLength + 1 > encoded.Length)
			{
				throw new WrapperException(StringPool.Lookup(-188289855));
			}
			byte[] point = new byte[pointLength];
			Array.Copy(encoded, 2, point, 0, pointLength);
			byte wrappedLength = encoded[pointLength + 2];
			if (2 + pointLength + 1 + wrappedLength > encoded.Length)
			{
				throw new WrapperException(StringPool.Lookup(-188289855));
			}
			byte[] wrapped = new byte[wrappedLength];
			Array.Copy(encoded, 2 + pointLength + 1, wrapped, 0, wrapped.Length);
			IPoint ephemeral = curve.GetKeyData().ltw(point);
			Endpoint privateKey = (Endpoint)(object)data.GetDescriptor();
			// The shared point from the ephemeral point and private key yields the unwrapping key;
			// the unwrapped bytes then have their padding removed.
			IPoint shared = ephemeral.nvx(privateKey.ztk()).brrd();
			KeyBytes key = new KeyBytes(CryptoHelper.EncryptPayload(data.GetKind(), shared));
			IChunkReader unwrapper = ParameterBuilder.bzrl(ecKey.bnoy());
			unwrapper.Initialize(false, (CipherParameters)key);
			return BlockPadding.RemovePadding(unwrapper.PeekChunk(wrapped, 0, wrapped.Length));
		}
		BlockCipher4 cipher = CreateCipher(keyMaterial.bvac());
		try
		{
			cipher.mjs(false, (CipherParameters)data.GetDescriptor());
		}
		catch (CryptoException ex)
		{
			throw new WrapperException(StringPool.Lookup(-188289885), ex);
		}
		// RSA data skips the two-byte header of parts[0]; ElGamal data feeds both parts, each
		// sized to the key's byte length.
		if (keyMaterial.bvac() == Certificate.RsaEncrypt || keyMaterial.bvac() == Certificate.RsaGeneral)
		{
			byte[] value = parts[0];
			cipher.mjs(value, 2, value.Length - 2);
		}
		else
		{
			// The key's bit size is rounded up to bytes, so 1024 bits give 128.
			int length = ((((KeyedReference)data.GetDescriptor()).bxoc().lgo().anwa() + 7) / 8);
			ProcessPadded(cipher, length, parts[0]);
			ProcessPadded(cipher, length, parts[1]);
		}
		try
		{
			return cipher.mju();
		}
		catch (Exception ex3)
		{
			throw new WrapperException(StringPool.Lookup(-188289911), ex3);
		}
	}

	/// <summary>
	/// Drops the two-byte header and left-pads with zeros to length; for example, a 126-byte body
	/// in a 128-byte field starts at index 2. A body longer than length is passed from offset 3
	/// instead.
	/// </summary>
	private static void ProcessPadded(BlockCipher4 cipher, int length, byte[] value)
	{
		if (value.Length - 2 > length)
		{
			cipher.mjs(value, 3, value.Length - 3);
			return;
		}
		byte[] array = new byte[length];
		Array.Copy(value, 2, array, array.Length - (value.Length - 2), value.Length - 2);
		cipher.mjs(array, 0, array.Length);
	}
}
