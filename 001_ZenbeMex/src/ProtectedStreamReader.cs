/*
 * Opens an encrypted entry whose session key is wrapped in an envelope. UnwrapKey recovers the key
 * bytes in one of two ways: it decrypts the envelope blobs with an AES or RSA cipher initialised
 * from the caller's key, or, for Ecdh, it runs a key agreement whose secret becomes a
 * key-encryption key for unwrapping. Open then verifies the checksum and picks the data cipher
 * from the algorithm byte and the source type. It wraps the source stream and consumes a prefix
 * before returning the stream. Inside the guarded blocks, other exceptions are wrapped in
 * ArchiveWriteException, while ArchiveWriteException passes through unchanged.
 */
using System;
using System.IO;

sealed class ProtectedStreamReader : CompressedEntry
{
	readonly ifq envelope;

	internal ProtectedStreamReader(ifq envelope, BinaryRecord2 record)
		:
		base(record)
	{
		this.envelope = envelope;
	}

	/// <summary>
	/// AES-128 and AES-256 share one cipher name, and RSA and RSA-OAEP share another. Any other
	/// format throws ArchiveWriteException carrying the format name.
	/// </summary>
	private static IStreamCodec CreateKeyCipher(ArchiveFormat format)
	{
		try
		{
			switch (format)
			{
				case ArchiveFormat.Aes128:
				case ArchiveFormat.Aes256:
					return ExportFactory.bltt(StringTable2.Lookup(-2077981014));
				case ArchiveFormat.Rsa:
				case ArchiveFormat.RsaOaep:
					return ExportFactory.bltt(StringTable2.Lookup(-2077980974));
				default:
					throw new ArchiveWriteException(StringTable2.Lookup(-2077968061) + format.ToString());
			}
		}
		catch (ArchiveWriteException)
		{
			throw;
		}
		catch (Exception ex)
		{
			throw new ArchiveWriteException(StringTable2.Lookup(-2077968275), ex);
		}
	}

	/// <summary>
	/// Sums bytes 1 through Length-3, skipping the algorithm byte and the two trailing bytes. The
	/// low 16 bits of the sum are compared big-endian with those trailing bytes: for {7, 1, 2, 0,
	/// 3} the sum is 3, giving 0 and 3, so the check passes.
	/// </summary>
	private bool IsChecksumValid(byte[] data)
	{
		int num = 0;
		for (int index = 1; index != data.Length - 2; ++index)
			num += (int)data[index] & (int)byte.MaxValue;
		return data[data.Length - 2] == (byte)(num >> 8) && data[data.Length - 1] == (byte)num;
	}

	public long GetLength()
	{
		return this.envelope.byvt();
	}

	public KeyAlgorithm GetStreamType(ResourceKey key)
	{
		// Reads only the algorithm byte; unlike Open, this runs no checksum check.
		return (KeyAlgorithm)this.UnwrapKey(key)[0];
	}

	public Stream Open(ResourceKey key)
	{
		byte[] keyData = this.UnwrapKey(key);
		if (!this.IsChecksumValid(keyData))
			throw new DocumentException(StringTable2.Lookup(-2077967216));
		KeyAlgorithm algorithm = (KeyAlgorithm)keyData[0];
		// With no algorithm, the source stream is returned without decryption.
		if (algorithm == KeyAlgorithm.None)
			return source.GetContext();

		string algorithmName = ChunkFactory.cror(algorithm);
		string cipherName = algorithmName;
		IStreamCodec cipher;
		try
		{
			if (source is bma)
				cipherName += StringTable2.Lookup(-2077981049);
			else
				cipherName += StringTable2.Lookup(-2077968319);
			cipher = ExportFactory.bltt(cipherName);
		}
		catch (ArchiveWriteException)
		{
			throw;
		}
		catch (Exception ex)
		{
			throw new ArchiveWriteException(StringTable2.Lookup(-2077967170), ex);
		}

		try
		{
			// The session key is the run of bytes between the algorithm byte and the two checksum
			// bytes.
			KeyParameter keyParameter = ByteDecoder.dbyj(algorithmName, keyData, 1, keyData.Length - 3);
			// The cipher is initialised with an all-zero IV whose length comes from
			// cipher.Count().
			byte[] iv = new byte[cipher.Count()];
			cipher.Process(false, (ICipherParameters)new ByteWrapper2(keyParameter, iv));
			stream = PeekableStream.Wrap(new CipherOutputStream(source.GetContext(), cipher, null));

			IByteStream suffixCodec;
			// For a bma source, the decrypted stream is buffered backwards and wrapped in ovb with
			// the padding codec.
			if (source is bma)
			{
				reader = new CompressedEntry.BackwardBufferedStream(stream);
				suffixCodec = ChunkFactory.cros(BlockKind.Padding);
				stream = new ovb(reader, suffixCodec, null);
			}

			// An IV-length prefix plus two more bytes is read and consumed here, so the caller
			// gets the stream positioned after them. A short read throws EndOfStreamException.
			if (Guard.CheckBuffer(stream, iv, 0, iv.Length) < iv.Length)
				throw new EndOfStreamException(StringTable2.Lookup(-2077967405));
			int num1 = stream.ReadByte();
			int num2 = stream.ReadByte();
			if (num1 < 0 || num2 < 0)
				throw new EndOfStreamException(StringTable2.Lookup(-2077967405));

			return stream;
		}
		catch (ArchiveWriteException)
		{
			throw;
		}
		catch (Exception ex)
		{
			throw new ArchiveWriteException(StringTable2.Lookup(-2077967138), ex);
		}
	}

	private byte[] UnwrapKey(ResourceKey key)
	{
		byte[][] blobs = envelope.byvv();
		if (envelope.byvu() != ArchiveFormat.Ecdh)
		{
			IStreamCodec cipher = CreateKeyCipher(envelope.byvu());
			try
			{
				cipher.Process(false, (ICipherParameters)key.GetScope());
			}
			catch (CryptoException2 ex)
			{
				throw new ArchiveWriteException(StringTable2.Lookup(-2077967118), ex);
			}
			// AES envelopes decrypt the first blob past its two-byte prefix. RSA envelopes size
			// each of two blobs to the key length in bytes, rounded up with (n + 7) / 8, so 2049
			// gives 257.
			if (envelope.byvu() == ArchiveFormat.Aes256 || envelope.byvu() == ArchiveFormat.Aes128)
			{
				byte[] wrapped = blobs[0];
				cipher.Process(wrapped, 2, wrapped.Length - 2);
			}
			else
			{
				int keyLength = (((qlj)key.GetScope()).ezvj().armu().axjc() + 7) / 8;
				ProcessPadded(cipher, keyLength, blobs[0]);
				ProcessPadded(cipher, keyLength, blobs[1]);
			}
			try
			{
				return cipher.Finish();
			}
			catch (Exception ex)
			{
				throw new ArchiveWriteException(StringTable2.Lookup(-2077966572), ex);
			}
		}

		ConfigPacket config = (ConfigPacket)key.GetOwner().cstl();
		byte[] bytes = blobs[0];

		// The first two bytes give a big-endian bit count, rounded up to bytes: 0x01, 0x07 is 263,
		// giving 33 bytes of ephemeral key. The next byte is the wrapped-key length, and both
		// lengths are checked against the blob before copying.
		int num3 = (((bytes[0] & 255) << 8) + (bytes[1] & 255) + 7) / 8;
		if (2 + num3 + 1 > bytes.Length)
			throw new ArchiveWriteException(StringTable2.Lookup(-2077966546));
		byte[] ephemeralKey = new byte[num3];
		Array.Copy(bytes, 2, ephemeralKey, 0, num3);
		int num4 = bytes[num3 + 2];
		if (2 + num3 + 1 + num4 > bytes.Length)
			throw new ArchiveWriteException(StringTable2.Lookup(-2077966546));
		byte[] buffer = new byte[num4];
		Array.Copy(bytes, 2 + num3 + 1, buffer, 0, buffer.Length);
		ResourceKey2 curveId = config.daph();

		byte[] secret;
		// Two curve ids require the ephemeral key to start with byte 64 and to have a fixed
		// length. Other curves decode a point on the key's FieldCurve and pad the agreed value to
		// the agreement's degree.
		if (NamedStyles.aito.aszc((AsnObject)curveId) || XmlNamespaces.leafNamespace.aszc((AsnObject)curveId))
		{
			if (ephemeralKey.Length != 1 + wfq.esqm || 64 != ephemeralKey[0])
				throw new ArgumentException(StringTable2.Lookup(-2077967079));
			wfq publicPoint = new wfq(ephemeralKey, 1);
			RecordBinder binder = new RecordBinder();
			binder.Attach((ICipherParameters)key.GetScope());
			secret = new byte[binder.Code()];
			binder.WriteChunk((ICipherParameters)publicPoint, secret, 0);
		}
		else if (NamedStyles.aitp.aszc((AsnObject)curveId))
		{
			if (ephemeralKey.Length != 1 + FixedBlock.BlockLength || 64 != ephemeralKey[0])
				throw new ArgumentException(StringTable2.Lookup(-2077967047));
			FixedBlock publicBlock = new FixedBlock(ephemeralKey, 1);
			WriterAdapter adapter = new WriterAdapter();
			adapter.Attach((ICipherParameters)key.GetScope());
			secret = new byte[adapter.Code()];
			adapter.WriteChunk((ICipherParameters)publicBlock, secret, 0);
		}
		else
		{
			FieldCurve curve = ((ValueKey)key.GetScope()).ciwo();
			ScopedIdentity publicKey = new ScopedIdentity(curve.etrb().aafm(ephemeralKey), curve);
			FieldResolver2 agreement = new FieldResolver2();
			agreement.Bind((ICipherParameters)key.GetScope());
			BigNumber shared = agreement.Evaluate(publicKey);
			secret = BigIntegerHelpers.ToByteArrayPadded(agreement.GetDegree(), shared);
		}

		// The shared secret and the key owner go through AesGcmHelper.Encrypt to form the
		// key-encryption key. That key unwraps the buffer using the mode from the config.
		KeyParameter keyEncryptionKey = new KeyParameter(AesGcmHelper.Encrypt(key.GetOwner(), secret));
		IStreamCodec2 unwrapper = ChunkFactory.crot(config.GetMode());
		unwrapper.Init(false, (ICipherParameters)keyEncryptionKey);
		return aiz.acxa(unwrapper.ProcessBlock(buffer, 0, buffer.Length));
	}

	/// <summary>
	/// If the content after the two-byte prefix is longer than spaceLen, processing starts at
	/// offset 3, dropping one more byte. Otherwise the content is left-padded with zeros to
	/// spaceLen: spaceLen 4 and {p, p, x, y} give {0, 0, x, y}.
	/// </summary>
	private static void ProcessPadded(IStreamCodec cipher, int spaceLen, byte[] spaceBuf)
	{
		if (spaceBuf.Length - 2 > spaceLen)
			cipher.Process(spaceBuf, 3, spaceBuf.Length - 3);
		else
		{
			byte[] input = new byte[spaceLen];
			Array.Copy(spaceBuf, 2, input, input.Length - (spaceBuf.Length - 2), spaceBuf.Length - 2);
			cipher.Process(input, 0, input.Length);
		}
	}
}
