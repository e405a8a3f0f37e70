/*
 * Turns a decoded private-key container into a typed key object. Byte and stream inputs are parsed
 * into a CertificateSource. Password-protected inputs are first decrypted by RecordConverter. All
 * of them end in ReadKeyFromContainer. That method reads the algorithm pair and compares its
 * primary identifier against a fixed sequence of known identifiers. For the first match it builds
 * the key from the container's key data and the secondary parameters. Identifiers outside that
 * sequence are looked up in three registries, and one found in none of them raises
 * ProcessingException3.
 */
using System;
using System.IO;

internal static class KeyReader
{
	public static ItemResult ReadKey(byte[] d)
	{
		return KeyReader.ReadKeyFromContainer(CertificateSource.GetInstance(d));
	}

	public static ItemResult ReadKeyFromStream(Stream d)
	{
		Asn1Object content = Asn1Object.FromStream(d);
		return KeyReader.ReadKeyFromContainer(CertificateSource.GetInstance(content));
	}

	/// <summary>
	/// The secondary half of the algorithm pair carries the parameters. ParseKey yields the key
	/// data as an ASN.1 object, while GetKeyData gives an octet holder whose octets some branches
	/// use directly.
	/// </summary>
	public static ItemResult ReadKeyFromContainer(CertificateSource d)
	{
		PairedWrapper algorithm = d.GetAlgorithm();
		AlgorithmIdentifier2 left = algorithm.GetPrimary();
		// Four identifiers share the RSA path. The key data must parse as RsaPrivateKeyV2, and its
		// eight integers go into RsaPrivateKey in this order: modulus, public exponent, private
		// exponent, both primes, both exponents, coefficient.
		if (left.IsEqual(CertificateAlgorithmIds.RsaEncryption) || left.IsEqual(OidRegistry.RsaAlternate) || left.IsEqual(CertificateAlgorithmIds.RsaPss) || left.IsEqual(CertificateAlgorithmIds.RsaOaep))
		{
			RsaPrivateKeyV2 rsaKey = RsaPrivateKeyV2.GetInstance(d.ParseKey());
			return new RsaPrivateKey(rsaKey.GetModulus(), rsaKey.GetPublicExponent(), rsaKey.GetPrivateExponent(), rsaKey.GetPrime1(), rsaKey.GetPrime2(), rsaKey.GetExponent1(), rsaKey.GetExponent2(), rsaKey.GetCoefficient());
		}
		if (left.IsEqual(CertificateAlgorithmIds.DhKeyAgreement))
		{
			ValueTriplet parameters = ValueTriplet.FromObject(algorithm.GetSecondary());
			// This is a cast rather than GetInstance, so key data that is not an AlgorithmId
			// throws InvalidCastException here.
			AlgorithmId key = (AlgorithmId)d.ParseKey();
			// The optional third parameter value becomes the length, and 0 is used when it is
			// absent. For example, parameters holding only two values yield DhParameters(first,
			// second, null, 0).
			BigNumber lengthValue = parameters.OptionalValue();
			int length;
			if (lengthValue != null)
			{
				length = lengthValue.IntValue();
			}
			else
			{
				length = 0;
			}
			DhParameters dhParameters = new DhParameters(parameters.FirstValue(), parameters.SecondValue(), null, length);
			return new FormatTagKind(key.GetPositiveValue(), dhParameters, left);
		}
		if (left.IsEqual(KeyWrapAlgorithmIds.ElGamalAlgorithm))
		{
			ElGamalParameter elGamal = ElGamalParameter.GetInstance(algorithm.GetSecondary());
			// Prime and generator come from the secondary parameters. The key data is cast to
			// AlgorithmId, so any other object type throws.
			return new ElGamalPrivateKey(((AlgorithmId)d.ParseKey()).GetPositiveValue(), new ElGamalParameters(elGamal.GetPrime(), elGamal.GetGenerator()));
		}
		if (left.IsEqual(AlgorithmIds.DsaAlgorithm))
		{
			AlgorithmId key = (AlgorithmId)d.ParseKey();
			Asn1Encodable parametersObject = algorithm.GetSecondary();
			// DSA parameters are optional. When the secondary half is null, the key is returned
			// with null DsaParameters instead of failing.
			DsaParameters item = null;
			if (parametersObject != null)
			{
				KeyAgreementParameters values = KeyAgreementParameters.GetInstance(parametersObject.ToAsn1());
				item = new DsaParameters(values.GetP(), values.GetQ(), values.GetG());
			}
			return new DsaPrivateKeyInfo(key.GetPositiveValue(), item);
		}
		if (left.IsEqual(AlgorithmIds.EcPublicKey))
		{
			EcPrivateKeyInfo ecKey = EcPrivateKeyInfo.GetInstance(d.ParseKey());
			// The curve comes from the secondary parameters and the scalar from the parsed
			// EcPrivateKeyInfo. The first argument is a fixed name taken from the string table.
			CurveParameters curveParameters = CurveParameters.GetInstance(algorithm.GetSecondary());
			DomainParameters domain = DomainParameters.FromCurveParameters(curveParameters);
			return new EcPrivateKey(StringTable.Get(1246159850), ecKey.GetKey(), domain);
		}
		// Covers the GOST 2001 identifier and both 2012 key identifiers. A parameter sequence of
		// two or three elements names a registered curve by OID, and any other shape is read below
		// as explicit or implicit CurveParameters.
		if (left.IsEqual(KeyAgreementAlgorithmIds.Gost2001) || left.IsEqual(GostAlgorithmIds.Gost2012Key256) || left.IsEqual(GostAlgorithmIds.Gost2012Key512))
		{
			Asn1Object content = algorithm.GetSecondary().ToAsn1();
			GostKeyParameters gostParameters = GostKeyParameters.GetInstance(content);
			GostDomainParameters value = null;
			Asn1Sequence sequence = content as Asn1Sequence;
			if (sequence != null)
			{
				int count = sequence.Count;
				// Example: a three-element sequence naming an unregistered parameter set throws at
				// the null check and does not fall through to explicit parameters.
				if (count == 2 || count == 3)
				{
					ICurve curve = CurveRegistry.GetByOid(gostParameters.GetPublicKeyParamSet());
					if (curve == null)
					{
						throw new ArgumentException(StringTable.Get(1246229072));
					}
					value = new GostDomainParameters(new NamedDomainParameters(gostParameters.GetPublicKeyParamSet(), curve), gostParameters.GetPublicKeyParamSet(), gostParameters.GetDigestParamSet(), gostParameters.GetEncryptionParamSet());
					int keyLength = d.GetKeyLength();
					// Key data of length 32 or 64 is taken as raw scalar octets, read as a
					// positive magnitude. Any other length is parsed as either an ASN.1 integer or
					// an octet string.
					if (keyLength == 32 || keyLength == 64)
					{
						// The named-curve parameters built above are wrapped once more with the
						// same three parameter-set identifiers.
						return new EcPrivateKey(new BigNumber(1, d.GetKeyData().GetOctets(), false), new GostDomainParameters(value, gostParameters.GetPublicKeyParamSet(), gostParameters.GetDigestParamSet(), gostParameters.GetEncryptionParamSet()));
					}
					Asn1Object keyObject = d.ParseKey();
					AlgorithmId integer = keyObject as AlgorithmId;
					BigNumber keyValue;
					if (integer != null)
					{
						keyValue = integer.GetValue();
					}
					else
					{
						byte[] octets = Asn1Converter.GetInstance(keyObject).GetOctets();
						keyValue = new BigNumber(1, octets, false);
					}
					return new EcPrivateKey(keyValue, new GostDomainParameters(value, gostParameters.GetPublicKeyParamSet(), gostParameters.GetDigestParamSet(), gostParameters.GetEncryptionParamSet()));
				}
			}
			// This is reached for non-sequence parameters or sequences of other sizes. Implicit
			// parameters leave value null, so the key carries GostDomainParameters built around
			// null.
			CurveParameters curveParameters = CurveParameters.GetInstance(content);
			if (!curveParameters.IsImplicit())
			{
				value = new GostDomainParameters(DomainParameters.FromCurveParameters(curveParameters), gostParameters.GetPublicKeyParamSet(), gostParameters.GetDigestParamSet(), gostParameters.GetEncryptionParamSet());
			}
			// On this path an integer key goes through GetPositiveValue, and anything else must be
			// an EcPrivateKeyInfo structure, not an octet string as in the named-curve path.
			Asn1Object keyObject2 = d.ParseKey();
			AlgorithmId integer2 = keyObject2 as AlgorithmId;
			BigNumber keyValue2;
			if (integer2 != null)
			{
				keyValue2 = integer2.GetPositiveValue();
			}
			else
			{
				keyValue2 = EcPrivateKeyInfo.GetInstance(keyObject2).GetKey();
			}
			return new EcPrivateKey(keyValue2, new GostDomainParameters(value, gostParameters.GetPublicKeyParamSet(), gostParameters.GetDigestParamSet(), gostParameters.GetEncryptionParamSet()));
		}
		// GOST 94 keeps only the public-key parameter set. The key is either an integer or an
		// octet string read as a positive magnitude.
		if (left.IsEqual(KeyAgreementAlgorithmIds.Gost94))
		{
			GostKeyParameters gostParameters = GostKeyParameters.GetInstance(algorithm.GetSecondary());
			Asn1Object keyObject = d.ParseKey();
			BigNumber keyValue;
			if (keyObject is AlgorithmId)
			{
				keyValue = AlgorithmId.GetInstance(keyObject).GetValue();
			}
			else
			{
				keyValue = new BigNumber(1, Asn1Converter.GetInstance(keyObject).GetOctets(), false);
			}
			return new Gost94PrivateKey(keyValue, gostParameters.GetPublicKeyParamSet());
		}
		// X25519 is accepted under either identifier. Key data already of
		// X25519PrivateKey.KeyLength is used as is; otherwise it must parse as an octet string
		// whose contents become the key. X448 below follows the same rule with
		// KeyMaterial.KeyLength.
		if (left.IsEqual(EdwardsAlgorithmIds.X25519) || left.IsEqual(FontCatalog.tertiaryFont))
		{
			if (X25519PrivateKey.KeyLength == d.GetKeyLength())
			{
				return new X25519PrivateKey(d.GetKeyData().GetOctets());
			}
			return new X25519PrivateKey(KeyReader.ReadOctets(d));
		}
		else if (left.IsEqual(EdwardsAlgorithmIds.X448))
		{
			if (KeyMaterial.KeyLength == d.GetKeyLength())
			{
				return new KeyMaterial(d.GetKeyData().GetOctets());
			}
			return new KeyMaterial(KeyReader.ReadOctets(d));
		}
		else
		{
			// Ed25519 and Ed448 keys are always unwrapped from an octet string through ReadOctets,
			// with no raw-length shortcut.
			if (left.IsEqual(EdwardsAlgorithmIds.Ed25519) || left.IsEqual(CurveAlgorithmIds.Ed25519Alternate))
			{
				return new Encryptor2(KeyReader.ReadOctets(d));
			}
			if (left.IsEqual(EdwardsAlgorithmIds.Ed448))
			{
				return new CipherBlock(KeyReader.ReadOctets(d));
			}
			// Same named-curve and explicit-parameter handling as the earlier GOST branch, except
			// that the parameters are fetched again from the container and the key is decoded with
			// AlgorithmId.GetInstance instead of an as-cast.
			if (left.IsEqual(GostAlgorithmIds.Gost2012Key512) || left.IsEqual(GostAlgorithmIds.Gost2012Key256) || left.IsEqual(GostAlgorithmIds.Gost2012Agreement512) || left.IsEqual(GostAlgorithmIds.Gost2012Agreement256))
			{
				GostKeyParameters gostParameters = GostKeyParameters.GetInstance(d.GetAlgorithm().GetSecondary());
				GostDomainParameters value2 = null;
				Asn1Sequence sequence2 = d.GetAlgorithm().GetSecondary().ToAsn1() as Asn1Sequence;
				if (sequence2 != null)
				{
					int count2 = sequence2.Count;
					if (count2 == 2 || count2 == 3)
					{
						ICurve curve2 = CurveRegistry.GetByOid(gostParameters.GetPublicKeyParamSet());
						if (curve2 == null)
						{
							throw new ArgumentException(StringTable.Get(1246229072));
						}
						value2 = new GostDomainParameters(new NamedDomainParameters(gostParameters.GetPublicKeyParamSet(), curve2), gostParameters.GetPublicKeyParamSet(), gostParameters.GetDigestParamSet(), gostParameters.GetEncryptionParamSet());
						int keyLength = d.GetKeyLength();
						if (keyLength == 32 || keyLength == 64)
						{
							return new EcPrivateKey(new BigNumber(1, d.GetKeyData().GetOctets(), false), new GostDomainParameters(value2, gostParameters.GetPublicKeyParamSet(), gostParameters.GetDigestParamSet(), gostParameters.GetEncryptionParamSet()));
						}
						Asn1Encodable keyObject4 = d.ParseKey();
						AlgorithmId integer4 = AlgorithmId.GetInstance(keyObject4);
						BigNumber keyValue4;
						if (integer4 != null)
						{
							keyValue4 = integer4.GetValue();
						}
						else
						{
							byte[] octets = Asn1Converter.GetInstance(keyObject4).GetOctets();
							keyValue4 = new BigNumber(1, octets, false);
						}
						return new EcPrivateKey(keyValue4, new GostDomainParameters(value2, gostParameters.GetPublicKeyParamSet(), gostParameters.GetDigestParamSet(), gostParameters.GetEncryptionParamSet()));
					}
				}
				CurveParameters curveParameters = CurveParameters.GetInstance(d.GetAlgorithm().GetSecondary());
				if (!curveParameters.IsImplicit())
				{
					value2 = new GostDomainParameters(DomainParameters.FromCurveParameters(curveParameters), gostParameters.GetPublicKeyParamSet(), gostParameters.GetDigestParamSet(), gostParameters.GetEncryptionParamSet());
				}
				Asn1Encodable keyObject5 = d.ParseKey();
				AlgorithmId integer5 = AlgorithmId.GetInstance(keyObject5);
				BigNumber keyValue5;
				if (integer5 != null)
				{
					keyValue5 = integer5.GetPositiveValue();
				}
				else
				{
					keyValue5 = EcPrivateKeyInfo.GetInstance(keyObject5).GetKey();
				}
				return new EcPrivateKey(keyValue5, new GostDomainParameters(value2, gostParameters.GetPublicKeyParamSet(), gostParameters.GetDigestParamSet(), gostParameters.GetEncryptionParamSet()));
			}
			else
			{
				// Identifiers registered in CipherEngine2.ByOid accept four encodings, chosen by
				// the key data length or by its ASN.1 shape.
				CipherEngine2 engine;
				if (CipherEngine2.ByOid.TryGetValue(left, out engine))
				{
					Asn1Converter keyData = d.GetKeyData();
					int length = keyData.GetLength();
					KeySizes sizes = engine.GetSizes();
					// Lengths are compared before any parsing. A length equal to the seed length
					// is read as a seed, and one equal to the key length as a full encoding. If
					// both sizes were equal, the seed reading would win.
					if (length == sizes.GetSeedLength())
					{
						return CipherTransform.CreateFromSeed(engine, keyData.GetOctets());
					}
					if (length == sizes.GetKeyLength())
					{
						return CipherTransform.CreateFromEncoding(engine, keyData.GetOctets());
					}
					// Otherwise the octets are parsed. A tagged object with tag 0 holds a seed, a
					// bare octet string holds an encoding, and a two-element sequence holds both.
					// A tagged object with another tag, any other shape, or any exception inside
					// the try ends at the ArgumentException after the catch.
					try
					{
						Asn1Object content = Asn1Object.FromBytes(keyData.GetOctets());
						Source2 tagged = content as Source2;
						if (tagged != null)
						{
							if (tagged.HasTag(0))
							{
								byte[] seed = Asn1Converter.GetInstance(tagged, false).GetOctets();
								return CipherTransform.CreateFromSeed(engine, seed);
							}
						}
						else
						{
							Asn1Converter octets = content as Asn1Converter;
							if (octets != null)
							{
								return CipherTransform.CreateFromEncoding(engine, octets.GetOctets());
							}
							Asn1Sequence sequence = content as Asn1Sequence;
							if (sequence != null && sequence.Count == 2)
							{
								byte[] seed = Asn1Converter.GetInstance(sequence[0]).GetOctets();
								byte[] encoding = Asn1Converter.GetInstance(sequence[1]).GetOctets();
								// The seed is expanded and its encoding compared with the stored
								// one, so a seed-and-encoding pair is accepted only when the two
								// agree.
								CipherTransform key = CipherTransform.CreateFromSeed(engine, seed, CipherTransform.KeyFormat.SeedAndEncoding);
								if (!ArrayComparer.AreEqual(key.GetEncoded(), encoding))
								{
									throw new ArgumentException(StringTable.Get(1246229020) + engine.GetName() + StringTable.Get(1246108283));
								}
								return key;
							}
						}
					}
					catch
					{
					}
					throw new ArgumentException(StringTable.Get(1246108298) + engine.GetName() + StringTable.Get(1246108283));
				}
				KeyParameterSet parameterSet;
				// KeyParameterSet.ByOid identifiers go through the same length-then-ASN.1
				// selection, building ClientKey instead of CipherTransform.
				if (KeyParameterSet.ByOid.TryGetValue(left, out parameterSet))
				{
					Asn1Converter keyData = d.GetKeyData();
					int length = keyData.GetLength();
					KeySizeInfo sizes = parameterSet.GetSizes();
					if (length == sizes.GetSeedLength())
					{
						return ClientKey.CreateFromSeed(parameterSet, keyData.GetOctets());
					}
					if (length == sizes.GetKeyLength())
					{
						return ClientKey.CreateFromEncoding(parameterSet, keyData.GetOctets());
					}
					try
					{
						Asn1Object content = Asn1Object.FromBytes(keyData.GetOctets());
						Source2 tagged = content as Source2;
						if (tagged != null)
						{
							if (tagged.HasTag(0))
							{
								byte[] seed = Asn1Converter.GetInstance(tagged, false).GetOctets();
								return ClientKey.CreateFromSeed(parameterSet, seed);
							}
						}
						else
						{
							Asn1Converter octets = content as Asn1Converter;
							if (octets != null)
							{
								return ClientKey.CreateFromEncoding(parameterSet, octets.GetOctets());
							}
							Asn1Sequence sequence = content as Asn1Sequence;
							if (sequence != null && sequence.Count == 2)
							{
								byte[] seed = Asn1Converter.GetInstance(sequence[0]).GetOctets();
								byte[] encoding = Asn1Converter.GetInstance(sequence[1]).GetOctets();
								ClientKey key = ClientKey.CreateFromSeed(parameterSet, seed, ClientKey.KeyFormat.SeedAndEncoding);
								if (!ArrayComparer.AreEqual(key.GetEncoded(), encoding))
								{
									throw new ArgumentException(StringTable.Get(1246229020) + parameterSet.GetName() + StringTable.Get(1246108283));
								}
								return key;
							}
						}
					}
					catch
					{
					}
					throw new ArgumentException(StringTable.Get(1246108298) + parameterSet.GetName() + StringTable.Get(1246108283));
				}
				// This is the last registry: an identifier missing from TypeDescriptor2.ByKey
				// raises ProcessingException3.
				TypeDescriptor2 descriptor;
				if (!TypeDescriptor2.ByKey.TryGetValue(left, out descriptor))
				{
					throw new ProcessingException3(StringTable.Get(1246108264));
				}
				int privateKeyLength = descriptor.GetEncoding().GetPrivateKeyLength();
				Asn1Converter descriptorData = d.GetKeyData();
				int descriptorLength = descriptorData.GetLength();
				// Key data of exactly the descriptor's private key length is used raw, and longer
				// data is tried as a wrapping octet string. Shorter data, or longer data that does
				// not parse as an octet string, reaches the ArgumentException.
				if (descriptorLength == privateKeyLength)
				{
					return DescriptorKey.Create(descriptor, descriptorData.GetOctets());
				}
				if (descriptorLength > privateKeyLength)
				{
					try
					{
						Asn1Converter wrapped = Asn1Object.FromBytes(descriptorData.GetOctets()) as Asn1Converter;
						if (wrapped != null)
						{
							byte[] keyBytes = wrapped.GetOctets();
							return DescriptorKey.Create(descriptor, keyBytes);
						}
					}
					catch
					{
					}
				}
				throw new ArgumentException(StringTable.Get(1246108298) + descriptor.GetName() + StringTable.Get(1246108283));
			}
		}
	}

	/// <summary>
	/// Parses the key data and unwraps it as an octet string, returning that string's contents.
	/// </summary>
	private static byte[] ReadOctets(CertificateSource d)
	{
		return Asn1Converter.GetInstance(d.ParseKey()).GetOctets();
	}

	/// <summary>
	/// Decrypts the key info with the password characters via RecordConverter, then parses the
	/// recovered container like an unprotected one.
	/// </summary>
	public static ItemResult ReadProtectedKey(char[] d, EncryptedKeyInfo e)
	{
		return KeyReader.ReadKeyFromContainer(RecordConverter.DecryptKeyInfo(d, e));
	}

	public static ItemResult ReadProtectedKeyBytes(char[] d, byte[] e)
	{
		return KeyReader.ReadProtectedKey(d, EncryptedKeyInfo.GetInstance(e));
	}

	public static ItemResult ReadProtectedKeyStream(char[] d, Stream e)
	{
		Asn1Object content = Asn1Object.FromStream(e);
		return KeyReader.ReadProtectedKey(d, EncryptedKeyInfo.GetInstance(content));
	}

	/// <summary>
	/// Both derivation helpers pass their arguments unchanged to KeyDerivation.DeriveKey and return
	/// only the derived key bytes. One names the algorithm by identifier, the other by string.
	/// </summary>
	public static byte[] DeriveKeyBytes(AlgorithmIdentifier2 d, char[] e, byte[] x, int y, ItemResult @as)
	{
		return KeyDerivation.DeriveKey(d, e, x, y, @as).GetKeyBytes();
	}

	public static byte[] DeriveKeyBytesFromName(string d, char[] e, byte[] x, int y, ItemResult @as)
	{
		return KeyDerivation.DeriveKey(d, e, x, y, @as).GetKeyBytes();
	}
}
