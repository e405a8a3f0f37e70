/*
 * Turns a key object into a ByteSink envelope that holds an algorithm identifier, the encoded key
 * data, optional attributes and, for some key kinds, a separate public part. CreateEnvelope tests
 * the key against a fixed series of concrete types, and the first match decides the encoding. Most
 * branches map the key's parameters to an identifier through EnumValueMappings.GetOid and wrap its
 * raw bytes in a ByteSequence. A key that matches none of the types raises ArgumentException, with
 * its runtime type name appended to the message.
 */
using System;

internal static class EnvelopeFactory
{
	public static ByteSink CreateEnvelope(CipherBase4 key)
	{
		return CreateEnvelope(key, null);
	}

	public static ByteSink CreateEnvelope(CipherBase4 key, Asn1Collection attributes)
	{
		// Branch order matters: a key that is an instance of several listed types is encoded by
		// the first type that matches. The full and public forms here both start with a level
		// count of 1, the same layout the multi-level branch below writes.
		if (key is EncryptedDocument2 document)
		{
			byte[] data = BinaryBuilder.Create().WriteInt(1).Write(document).ToArray();
			byte[] publicData = BinaryBuilder.Create().WriteInt(1).Write(document.GetPublicKey()).ToArray();
			return new ByteSink(new CertificateChain(Algorithms.HssLmsHashSignature), new ByteSequence(data), attributes, publicData);
		}
		if (key is ChunkedSource source)
		{
			// Here the prefix is the source's own level count. For example, 3 levels writes 3 in
			// front of both the full data and the public part of its parameters.
			int levels = source.GetLevelCount();
			byte[] data = BinaryBuilder.Create().WriteInt(levels).Write(source).ToArray();
			byte[] publicData = BinaryBuilder.Create().WriteInt(levels).Write(source.GetParameters().GetPublicPart()).ToArray();
			return new ByteSink(new CertificateChain(Algorithms.HssLmsHashSignature), new ByteSequence(data), attributes, publicData);
		}
		if (key is ProtectedBlob protectedBlob)
		{
			return new ByteSink(new CertificateChain(EnumValueMappings.GetOid(protectedBlob.GetParameters())), new ByteSequence(protectedBlob.GetEncoded()), attributes);
		}
		if (key is EncryptionKeyBlob keyBlob)
		{
			keyBlob.GetClone();
			CertificateChain algorithm = new CertificateChain(EnumValueMappings.GetOid(keyBlob.GetScope()));
			// Unlike the other branches, this one builds a structured CipherParameters value: a
			// leading 0, then header, salt, encrypted key, verifier, signature and the key's
			// buffer as a BER sequence.
			BerSequence sequence = new BerSequence(keyBlob.TransformToBuffer());
			CipherParameters parameters = new CipherParameters(0, keyBlob.GetHeader(), keyBlob.GetSalt(), keyBlob.GetEncryptedKey(), keyBlob.GetVerifier(), keyBlob.GetSignature(), sequence);
			return new ByteSink(algorithm, parameters, attributes);
		}
		if (key is ByteBlob byteBlob)
		{
			byte[] data = byteBlob.GetDataSnapshot();
			return new ByteSink(new CertificateChain(EnumValueMappings.GetOid(byteBlob.GetParameters())), new ByteSequence(data), attributes);
		}
		if (key is DataSource2 dataSource)
		{
			byte[] data = dataSource.GetData();
			return new ByteSink(new CertificateChain(EnumValueMappings.GetOid(dataSource.GetParameters())), new ByteSequence(data), attributes);
		}
		if (key is KeyDataBlob keyData)
		{
			byte[] data = keyData.GetKeyData();
			return new ByteSink(new CertificateChain(EnumValueMappings.GetOid(keyData.Owner())), new ByteSequence(data), attributes);
		}
		if (key is KeyParameters3 keyParameters)
		{
			// Capacity 4 matches the four items added, a default header block followed by three
			// byte sequences; the fourth value is passed separately as the envelope's extra data.
			ItemList5 items = new ItemList5(4);
			items.Add(HeaderBlock.Default);
			items.Add(new ByteSequence(keyParameters.GetFirst()));
			items.Add(new ByteSequence(keyParameters.GetSecond()));
			items.Add(new ByteSequence(keyParameters.GetThird()));
			return new ByteSink(new CertificateChain(EnumValueMappings.GetOid(keyParameters.GetParameters())), new ValueCollection2(items), attributes, keyParameters.GetFourth());
		}
		if (key is FileSource fileSource)
		{
			CertificateChain algorithm = new CertificateChain(EnumValueMappings.GetOid(fileSource.GetParameters()));
			ChecksumInfo checksum = fileSource.GetChecksum();
			return new ByteSink(algorithm, new ByteSequence(fileSource.GetData()), attributes, checksum.GetBytes());
		}
		if (key is SerializedBytesTriple triple)
		{
			byte[] data = triple.Concatenate();
			return new ByteSink(new CertificateChain(EnumValueMappings.GetOid(triple.Options())), new ByteSequence(data), attributes);
		}
		if (key is EmbeddedPayload payload)
		{
			CertificateChain algorithm = new CertificateChain(EnumValueMappings.GetOid(payload.GetParameters()));
			byte[] data = payload.GetData();
			return new ByteSink(algorithm, new ByteSequence(data), attributes);
		}
		if (key is KeyPreparedCipher preparedCipher)
		{
			CertificateChain algorithm = new CertificateChain(EnumValueMappings.GetOid(preparedCipher.GetKey()));
			byte[] data = preparedCipher.GetBytes();
			return new ByteSink(algorithm, new ByteSequence(data), attributes);
		}
		throw new ArgumentException(StringTable2.Lookup(-2077796618) + TypeNameFormatter2.GetTypeName(key));
	}
}
