/*
 * Assembles a signed attribute-certificate structure. Holder, issuer, serial, validity and
 * attributes go straight to a generator, and extensions collect in a separate registry. Build
 * turns these into a sequence and signs it. Build uses _signature, _signatureOid and
 * _signatureName, so SetSignatureType must come first. Reset replaces the generator and clears the
 * extensions but keeps the signature fields, and the new generator has not received SetSignature.
 */
using System;
using System.Collections;

internal sealed class CertificateRequestBuilder
{
	private AttributeCertificateV2Generator _generator;

	private ObjectIdentifier _signatureOid;

	private CssValueTerm _signature;

	private string _signatureName;

	private readonly ExtensionRegistry _extensions = new ExtensionRegistry();

	public CertificateRequestBuilder()
	{
		_generator = new AttributeCertificateV2Generator();
	}

	public void Reset()
	{
		_generator = new AttributeCertificateV2Generator();
		_extensions.Reset();
	}

	public void Add(CertificateHolder2 holder)
	{
		_generator.SetHolder(holder.innerHolder);
	}

	public void Add(CertificateFilter2 issuer)
	{
		_generator.SetIssuer(ObjectWrapper2.From((object)issuer.arxx));
	}

	public void Add(BigNumber serialNumber)
	{
		_generator.SetSerialNumber(new OctetStringWrapper(serialNumber));
	}

	public void Add(DateTime notBefore)
	{
		_generator.SetNotBefore(new Asn1GeneralizedTime(notBefore));
	}

	public void AddNotAfter(DateTime notAfter)
	{
		_generator.SetNotAfter(new Asn1GeneralizedTime(notAfter));
	}

	public void SetSignatureType(string signatureType)
	{
		_signatureName = signatureType;
		// Any failure to resolve the name becomes an ArgumentException. The resolved identifier
		// and the name then give the algorithm value, which goes both into the generator and into
		// the final sequence.
		try
		{
			_signatureOid = hoy.aybt(signatureType);
		}
		catch (Exception)
		{
			throw new ArgumentException("Unknown signature type requested");
		}
		_signature = hoy.aybt(_signatureOid, signatureType);
		_generator.SetSignature(_signature);
	}

	public void Add(NodeWrapper attribute)
	{
		_generator.AddAttribute(LabelledPair.FromObject(attribute.GetContent()));
	}

	public void SetIssuerUniqueId2(bool[] uniqueId)
	{
		throw EnvironmentHelpers.CreateNotImplemented("SetIssuerUniqueId()");
	}

	public void AddExtension(string oid, bool critical, AsnEncodable value)
	{
		_extensions.AddEncodedValue(new ObjectIdentifier(oid), critical, value);
	}

	public void AddExtension(string oid, bool critical, byte[] value)
	{
		_extensions.AddExtension(new ObjectIdentifier(oid), critical, value);
	}

	public IDateFieldSet Build(FlagHolder key)
	{
		return Build(key, null);
	}

	public IDateFieldSet Build(FlagHolder key, RandomSource2 random)
	{
		// Extensions are attached only when at least one was added.
		if (!_extensions.IsEmpty())
		{
			_generator.SetExtensions(_extensions.CreateSnapshot());
		}
		ObjectSequence2 certificateInfo = _generator.Build();
		ItemList items = new ItemList(new AsnEncodable[0]);
		items.AddRange(new AsnEncodable[2] { certificateInfo, _signature });
		try
		{
			// The signature is computed over certificateInfo. Random may be null, as Build(key)
			// passes it. Any exception here is rethrown as guu with the cause kept as inner
			// exception.
			items.AddRange(new AsnEncodable[1] { new DerBitString(hoy.aybt(_signatureOid, _signatureName, key, random, (AsnEncodable)certificateInfo)) });
			return new mpq(TripleValue.FromObject(new DerSequence(items)));
		}
		catch (Exception ex)
		{
			throw new guu("constructed invalid certificate", ex);
		}
	}

	public IEnumerable GetSupportedNames()
	{
		return hoy.aybt();
	}
}
