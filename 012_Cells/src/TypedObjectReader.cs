/*
 * Reads the next PEM block from a text reader and turns it into a key, key pair, certificate,
 * revocation list, algorithm identifier, request or dated entry according to its label. ReadObject
 * dispatches on the label. Labels ending in one suffix go to ReadKeyPair, which may decrypt the
 * body with a password from the password source before parsing it by key type. Most readers wrap
 * parse failures in PemFormatException carrying the inner exception's text.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class TypedObjectReader : PemReader
{
	public TypedObjectReader(TextReader reader, IPasswordSource passwordSourceVar) : base(reader)
	{
		this.passwordSource = passwordSourceVar;
	}

	public object ReadObject()
	{
		// Returns null when no block is left, so callers read until null. An unrecognised label
		// raises IOException naming the label.
		PemBlock pemBlock = base.ReadPemBlock();
		if (pemBlock == null)
		{
			return null;
		}
		if (StreamUtil.EndsWith(pemBlock.GetLabel(), StringPool.Lookup(-188353704)))
		{
			return this.ReadKeyPair(pemBlock);
		}
		string name = pemBlock.GetLabel();
		if (name == StringPool.Lookup(-188354450))
		{
			return this.ReadPublicKey(pemBlock);
		}
		if (name == StringPool.Lookup(-188353750))
		{
			return this.ReadKeyStructure(pemBlock);
		}
		if (name == StringPool.Lookup(-188354467) || name == StringPool.Lookup(-188353791))
		{
			return this.ReadRevocationList(pemBlock);
		}
		if (name == StringPool.Lookup(-188354081) || name == StringPool.Lookup(-188353561))
		{
			return this.ReadCertificate(pemBlock);
		}
		if (name == StringPool.Lookup(-188373568) || name == StringPool.Lookup(-188353540))
		{
			return this.ReadAlgorithmIdentifier(pemBlock);
		}
		if (name == StringPool.Lookup(-188354164))
		{
			return this.ReadDatedEntry(pemBlock);
		}
		if (name == StringPool.Lookup(-188354439))
		{
			return this.ReadRequest(pemBlock);
		}
		throw new IOException(StringPool.Lookup(-188353594) + pemBlock.GetLabel());
	}

	private FlaggedEquatable ReadKeyStructure(PemBlock pemBlock)
	{
		KeyStructure keyStructure = KeyStructure.FromObject(Asn1Object.FromByteArray(pemBlock.GetContent()));
		// The structure's first two values become a KeyHolder with the flag false, the same
		// construction used for the public half of a nine-element pair.
		return new KeyHolder(false, keyStructure.GetFirst(), keyStructure.GetSecond());
	}

	private FlaggedEquatable ReadPublicKey(PemBlock pemBlock)
	{
		// Unlike the readers below, failures here and in ReadRequest are not wrapped in
		// PemFormatException.
		return PublicKeyFactory.CreateKey(pemBlock.GetContent());
	}

	private CertificateData ReadCertificate(PemBlock pemBlock)
	{
		CertificateData result;
		try
		{
			result = new AsnSequenceReader().ParseBytes(pemBlock.GetContent());
		}
		catch (Exception ex)
		{
			throw new PemFormatException(StringPool.Lookup(-188353574) + ex.ToString());
		}
		return result;
	}

	private DatedEntry ReadDatedEntry(PemBlock pemBlock)
	{
		DatedEntry result;
		try
		{
			result = new AsnReader().ReadFromBytes(pemBlock.GetContent());
		}
		catch (Exception ex)
		{
			throw new PemFormatException(StringPool.Lookup(-188353574) + ex.ToString());
		}
		return result;
	}

	private RevocationList ReadRevocationList(PemBlock pemBlock)
	{
		RevocationList result;
		try
		{
			result = new RevocationList(pemBlock.GetContent());
		}
		catch (Exception ex)
		{
			throw new PemFormatException(StringPool.Lookup(-188353574) + ex.ToString());
		}
		return result;
	}

	private SourceContext ReadRequest(PemBlock pemBlock)
	{
		return new RequestData(pemBlock.GetContent());
	}

	private AlgorithmIdentifier4 ReadAlgorithmIdentifier(PemBlock pemBlock)
	{
		AlgorithmIdentifier4 result;
		try
		{
			result = AlgorithmIdentifier4.FromObject(Asn1Object.FromByteArray(pemBlock.GetContent()));
		}
		catch (Exception ex)
		{
			throw new PemFormatException(StringPool.Lookup(-188353607) + ex.ToString());
		}
		return result;
	}

	private object ReadKeyPair(PemBlock pemBlock)
	{
		// Dropping the last 11 characters of the label and trimming leaves the key type that
		// selects the parsing branch below.
		string text = pemBlock.GetLabel().Substring(0, pemBlock.GetLabel().Length - 11).Trim();
		byte[] array = pemBlock.GetContent();
		IDictionary dictionary = StreamUtil.CreateDictionary();
		// Headers are copied into a dictionary by name, so a later header with the same name
		// replaces an earlier one.
		foreach (PemHeader header in pemBlock.GetHeaders())
		{
			dictionary[header.GetName()] = header.GetValue();
		}
		// When one header holds the expected value, the body is encrypted. A password source and a
		// non-null password are then required. A second header supplies the algorithm name and a
		// hex IV separated by a comma, and any further parts are ignored.
		if ((string)dictionary[StringPool.Lookup(-188354341)] == StringPool.Lookup(-188354389))
		{
			if (this.passwordSource == null)
			{
				throw new PasswordException(StringPool.Lookup(-188353948));
			}
			char[] password = this.passwordSource.GetPassword();
			if (password == null)
			{
				throw new PasswordException(StringPool.Lookup(-188354011));
			}
			string[] parts = ((string)dictionary[StringPool.Lookup(-188354427)]).Split(new char[]
			{
				','
			});
			string algorithmName = parts[0].Trim();
			byte[] iv = ByteEncoder2.DecodeHex(parts[1].Trim());
			// Decryption and its password checks run before the try block, so their errors
			// propagate without PemFormatException wrapping.
			array = PemCipherInfo.Crypt(false, array, password, algorithmName, iv);
		}
		object result;
		try
		{
			ElementSet elements = ElementSet.FromObject(array);
			FlaggedEquatable publicPart;
			FlaggedEquatable privatePart;
			if (text == StringPool.Lookup(-188291616))
			{
				// This branch expects exactly nine elements. The public half uses the first two
				// sequence values and the private half uses the first eight.
				if (elements.Count() != 9)
				{
					throw new PemFormatException(StringPool.Lookup(-188353818));
				}
				DataSequence sequence = DataSequence.Create(elements);
				publicPart = new KeyHolder(false, sequence.GetFirst(), sequence.GetSecond());
				privatePart = new CompositeKey3(sequence.GetFirst(), sequence.GetSecond(), sequence.GetThird(), sequence.GetFourth(), sequence.GetFifth(), sequence.GetSixth(), sequence.GetSeventh(), sequence.GetEighth());
				result = new KeyPair(publicPart, privatePart);
			}
			else if (text == StringPool.Lookup(-188291606))
			{
				if (elements.Count() != 6)
				{
					throw new PemFormatException(StringPool.Lookup(-188353846));
				}
				// Element 0 is skipped. Elements 1 to 3 build the shared Key, element 4 the public
				// part and element 5 the private part.
				Header first = (Header)elements[1];
				Header second = (Header)elements[2];
				Header third = (Header)elements[3];
				Header fourth = (Header)elements[4];
				Header fifth = (Header)elements[5];
				Key key = new Key(first.GetValue(), second.GetValue(), third.GetValue());
				privatePart = new BoundKey(fifth.GetValue(), key);
				publicPart = new PublicKeyPart(fourth.GetValue(), key);
				result = new KeyPair(publicPart, privatePart);
			}
			else if (text == StringPool.Lookup(-187820962))
			{
				TaggedSequence taggedSequence = TaggedSequence.FromObject(elements);
				Algorithm algorithm = new Algorithm(PropertyPathTable.PathRootThreeOne, (SerializableBase)taggedSequence.GetPublicKey());
				privatePart = PrivateKeyFactory.CreateKey(new EncryptedDataInfo(algorithm, (SerializableBase)taggedSequence.GetIdentity()));
				DerBitString bitString = taggedSequence.GetParameters();
				// When the optional bit string is absent, the public key is derived from the
				// private key instead of read from the data.
				if (bitString != null)
				{
					publicPart = PublicKeyFactory.CreateKey(new ExtensionData(algorithm, bitString.GetBytes()));
				}
				else
				{
					publicPart = EcKeyPairGenerator.ConvertToKeyPair((Endpoint)privatePart);
				}
				result = new KeyPair(publicPart, privatePart);
			}
			else if (text == StringPool.Lookup(-188354026))
			{
				if (this.passwordSource == null)
				{
					throw new PasswordException(StringPool.Lookup(-188353948));
				}
				char[] password2 = this.passwordSource.GetPassword();
				if (password2 == null)
				{
					throw new PasswordException(StringPool.Lookup(-188354011));
				}
				// This branch returns only a private key, not a KeyPair, after requiring a
				// password as the encrypted-header path does. The empty key type likewise returns
				// a single private key.
				result = PrivateKeyFactory.CreateKey(password2, IBinaryBlob.Create(elements));
			}
			else if (text == "")
			{
				result = PrivateKeyFactory.CreateKey(EncryptedDataInfo.FromObject(elements));
			}
			else
			{
				// This ArgumentException is raised inside the try, so the generic catch turns it
				// into a PemFormatException too.
				throw new ArgumentException(StringPool.Lookup(-188353858) + text, StringPool.Lookup(-187747941));
			}
		}
		catch (IOException ex)
		{
			throw ex;
		}
		catch (Exception ex2)
		{
			// IOException passes through unchanged. Every other exception is wrapped with the key
			// type and the original exception text.
			throw new PemFormatException(StringPool.Lookup(-188353903) + text + StringPool.Lookup(-188353175) + ex2.ToString());
		}
		return result;
	}

	private static KeyDescriptor LookupCurve(string text)
	{
		// The registry is tried first, then the catalog. A name that neither one knows throws.
		KeyDescriptor keyDescriptor = CurveRegistry.GetByName(text);
		if (keyDescriptor == null)
		{
			keyDescriptor = CurveCatalog.GetByName(text);
		}
		if (keyDescriptor == null)
		{
			throw new Exception(StringPool.Lookup(-188353212) + text);
		}
		return keyDescriptor;
	}

	private readonly IPasswordSource passwordSource;
}
