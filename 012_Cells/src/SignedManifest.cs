/*
 * Wraps a data source that must be of one resource type and hold exactly one signed entry. It
 * decodes the source's signature data and takes the signer key reference from the entry's signed
 * attributes. Verify checks a certificate against that reference, then the certificate itself, its
 * validity at the signing time and the entry signature, raising VerificationException on any
 * failure. The remaining members hand back the source, the entry attributes, commands and byte
 * streams by name.
 */
using System;
using System.Collections;
using System.IO;

internal sealed partial class SignedManifest
{
	private readonly DataSourceInfo source;

	private readonly SignedEntry entry;

	private readonly SignatureData signature;

	private readonly SignedManifest.KeyHolder keyHolder;

	public SignedManifest(DataSourceInfo source)
	{
		this.source = source;
		// Any other source type is rejected before any record is read.
		if (!this.source.GetSourceType().Equals((object)ResourceKeys.ResourceKey076))
		{
			throw new ManifestException(StringPool.Lookup(-188453695));
		}
		ICollection entries = this.source.GetRecords().GetValues();
		if (entries.Count != 1)
		{
			int num = entries.Count;
			throw new ArgumentException(StringPool.Lookup(-188453706) + num.ToString() + StringPool.Lookup(-188453744));
		}
		IEnumerator enumerator = entries.GetEnumerator();
		enumerator.MoveNext();
		this.entry = (SignedEntry)enumerator.Current;
		try
		{
			ConnectionDefinition definition = this.source.GetConnectionDefinition();
			MemoryStream stream = new MemoryStream();
			definition.WriteTo((Stream)stream);
			// The connection definition is written to memory and parsed again as a signature
			// structure.
			this.signature = new SignatureData(SignatureStructure.GetInstance((object)Asn1Object.FromByteArray(stream.ToArray())));
			// The key reference comes from ResourceKey091 if present, otherwise from
			// ResourceKey092, and with neither the manifest is rejected. Each reads only the first
			// value.
			HeaderEntry header = this.entry.GetSignedAttributes()[ResourceKeys.ResourceKey091];
			if (header != null)
			{
				CallArguments arguments = CallArguments.FromObject((object)header.GetValues()[0]);
				this.keyHolder = new SignedManifest.KeyHolder(PairedValue2.FromObject((object)arguments.GetArguments()[0]));
			}
			else
			{
				header = this.entry.GetSignedAttributes()[ResourceKeys.ResourceKey092];
				if (header == null)
				{
					throw new ManifestException(StringPool.Lookup(-188453036));
				}
				ValuePair7 pair = ValuePair7.From((object)header.GetValues()[0]);
				this.keyHolder = new SignedManifest.KeyHolder(Expr.FromObject((object)pair.FirstValues()[0]));
			}
		}
		catch (PackageException ex2)
		{
			// Package errors surface as VerificationException, keeping their message and inner
			// exception.
			throw new VerificationException(ex2.Message, ex2.InnerException);
		}
	}

	public SignatureData Signature()
	{
		return this.signature;
	}

	public CompositeKey Identity()
	{
		return this.entry.GetSignerId();
	}

	public KeyReader PrimaryAttributes()
	{
		return this.entry.GetSignedAttributes();
	}

	public KeyReader SecondaryAttributes()
	{
		return this.entry.GetUnsignedAttributes();
	}

	public Command LookupSection(string name)
	{
		return this.source.GetInsertCommand(name);
	}

	public Command LookupPart(string name)
	{
		return this.source.GetUpdateCommand(name);
	}

	public Command LookupBlock(string name)
	{
		return this.source.GetSelectCommand(name);
	}

	public void Verify(CertificateData certificate)
	{
		try
		{
			// The certificate's source bytes must hash, with the holder's algorithm, to the
			// expected digest.
			byte[] b = Decryptor.ComputeDigest(this.keyHolder.GetDigestAlgorithm(), certificate.GetSourceBytes());
			if (!ByteUtil.AreEqual(this.keyHolder.GetExpectedDigest(), b))
			{
				throw new ManifestException(StringPool.Lookup(-188453098));
			}
			// With an issuer reference, its serial number must equal the certificate's key hash
			// value. At least one issuer name with tag 4 must also match the subject key taken
			// from the certificate.
			if (this.keyHolder.GetIssuer() != null)
			{
				if (!this.keyHolder.GetIssuer().GetSerialNumber().ToBigInteger().Equals((object)certificate.GetKeyHash()))
				{
					throw new ManifestException(StringPool.Lookup(-188452925));
				}
				AreaReference[] names = this.keyHolder.GetIssuer().GetIssuerNames().GetNames();
				AlternateKey subject = KeyExtractor.FromCertificate(certificate);
				bool flag = false;
				int num = 0;
				while (num != names.Length)
				{
					if (names[num].GetTagNo() == 4 && AlternateKey.GetInstance((object)names[num].GetName()).Matches(subject))
					{
						flag = true;
						break;
					}
					num++;
				}
				if (!flag)
				{
					throw new ManifestException(StringPool.Lookup(-188452978));
				}
			}
			// Only after those checks come the certificate check, its validity at the signing time
			// and the entry's signature, in that order.
			CertificateChecker.Check(certificate);
			certificate.ValidateAt(this.signature.GetSigningTime());
			if (!this.entry.Verify(certificate))
			{
				throw new ManifestException(StringPool.Lookup(-188453299));
			}
		}
		catch (PackageException ex)
		{
			// Wrapped package errors keep their inner cause; others are wrapped with their own
			// text appended.
			if (ex.InnerException != null)
			{
				throw new VerificationException(ex.Message, ex.InnerException);
			}
			throw new VerificationException(StringPool.Lookup(-188453327) + ex?.ToString(), ex);
		}
		catch (ReadError ex3)
		{
			throw new VerificationException(StringPool.Lookup(-188453361) + ex3?.ToString(), ex3);
		}
		catch (PayloadFormatException ex4)
		{
			throw new VerificationException(StringPool.Lookup(-188453132) + ex4.Message, ex4);
		}
	}

	public DataSourceInfo Archive()
	{
		return this.source;
	}

	public byte[] DefaultBytes()
	{
		return this.source.GetBytesFor(StringPool.Lookup(-188219456));
	}

	public byte[] ReadBytes(string name)
	{
		return this.source.GetBytesFor(name);
	}

	private sealed partial class KeyHolder
	{
		private PairedValue2 issuerKey;

		private Expr digestInfo;

		/// <summary>
		/// Exactly one of issuerKey and digestInfo is set, depending on which attribute was found.
		/// </summary>
		internal KeyHolder(PairedValue2 value)
		{
			this.issuerKey = value;
			this.digestInfo = null;
		}

		internal KeyHolder(Expr value)
		{
			this.digestInfo = value;
			this.issuerKey = null;
		}
	}
}
