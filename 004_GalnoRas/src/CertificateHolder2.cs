/*
 * Identifies a certificate holder in one of three forms held in a ChoiceHolder: issuer names with
 * a serial number, a set of names alone, or a header with a version, name, alias and key bytes.
 * Each public constructor builds one form, and the getters read the form they need, returning null
 * (or -1 for the version) when it is absent. Matches tests a certificate against whichever form is
 * present, trying the first, then the second, then the third. Equality and hashing go through
 * innerHolder, and Clone rebuilds a holder from its content.
 */
using System;
using System.Diagnostics;

internal sealed class CertificateHolder2 : IEqualityHelper, ICloneable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal readonly ChoiceHolder innerHolder;

	internal CertificateHolder2(EncodableSequence sequence)
	{
		// Clone builds its copy through this constructor.
		this.innerHolder = ChoiceHolder.FromObject(sequence);
	}

	public CertificateHolder2(IssuerName issuer, BigNumber serialNumber)
	{
		this.innerHolder = new ChoiceHolder(new Envelope(this.CreateGeneralNames(issuer), new OctetStringWrapper(serialNumber)));
	}

	public CertificateHolder2(AttributeHolder certificate)
	{
		IssuerName issuer;
		try
		{
			issuer = CertificateNameExtractor.ExtractIssuer(certificate);
		}
		catch (Exception exception)
		{
			// Only the message of the extraction failure is kept, so its stack trace and type do
			// not reach the caller.
			throw new CertificateException2(exception.Message);
		}
		// The serial stored here comes from the same certificate member that Matches later
		// compares against the first form's serial.
		this.innerHolder = new ChoiceHolder(new Envelope(this.CreateGeneralNames(issuer), new OctetStringWrapper(certificate.__nb7a02f7638205a608c5d7378())));
	}

	public CertificateHolder2(IssuerName issuer)
	{
		this.innerHolder = new ChoiceHolder(this.CreateGeneralNames(issuer));
	}

	public CertificateHolder2(int version, string name, string alias, byte[] encodedKey)
	{
		this.innerHolder = new ChoiceHolder(new PackageHeader(version, alias, new CssValueTerm(name), ArrayUtilities.CloneBytes(encodedKey)));
	}

	public int GetVersion()
	{
		PackageHeader header = this.innerHolder.GetThirdItem();
		int result;
		if (header != null)
		{
			result = header.GetHeader().ayfa().ahaq();
		}
		else
		{
			// -1 marks a missing header, so it cannot be mistaken for version 0 or 1, the two
			// versions Matches handles.
			result = -1;
		}
		return result;
	}

	public string GetName()
	{
		PackageHeader header = this.innerHolder.GetThirdItem();
		string result;
		if (header != null)
		{
			result = header.GetMetadata().GetHead().afqf();
		}
		else
		{
			result = null;
		}
		return result;
	}

	public byte[] GetEncodedKey()
	{
		PackageHeader header = this.innerHolder.GetThirdItem();
		byte[] result;
		if (header != null)
		{
			result = header.GetChecksum().smo();
		}
		else
		{
			result = null;
		}
		return result;
	}

	public string GetAlias()
	{
		PackageHeader header = this.innerHolder.GetThirdItem();
		string result;
		if (header != null)
		{
			result = header.GetExtension().afqf();
		}
		else
		{
			result = null;
		}
		return result;
	}

	private GeneralNames CreateGeneralNames(IssuerName issuer)
	{
		return new GeneralNames(new GeneralName(issuer));
	}

	private bool MatchesName(IssuerName issuer, GeneralNames names)
	{
		// An entry is converted and compared only when its beng() is 4. Exceptions from either
		// step are swallowed, so an unusable entry just fails to match. An empty list gives false.
		foreach (GeneralName name in names.GetNames())
		{
			bool flag = name.beng() == 4;
			if (flag)
			{
				try
				{
					if (IssuerName.adnk((object)name.benh()).adnk(issuer))
					{
						return true;
					}
				}
				catch (Exception)
				{
				}
			}
		}
		return false;
	}

	private object[] GetDirectoryNames(GeneralName[] names)
	{
		// The first pass counts and the second pass fills, so the array has no empty slots. For
		// example, three names of which two have beng() 4 give a length of 2.
		int num = 0;
		for (int i = 0; i < names.Length; i++)
		{
			bool flag = names[i].beng() == 4;
			if (flag)
			{
				num++;
			}
		}
		object[] array = new object[num];
		int j = 0;
		for (int k = 0; k < names.Length; k++)
		{
			bool flag2 = names[k].beng() == 4;
			if (flag2)
			{
				array[j++] = IssuerName.adnk((object)names[k].benh());
			}
		}
		return array;
	}

	private IssuerName[] GetIssuerNames(GeneralNames names)
	{
		object[] array = this.GetDirectoryNames(names.GetNames());
		int num = 0;
		for (int i = 0; i < array.Length; i++)
		{
			// Keeps only the converted entries that really are IssuerName instances, again
			// counting first so the result is exactly sized.
			bool flag = array[i] is IssuerName;
			if (flag)
			{
				num++;
			}
		}
		IssuerName[] array2 = new IssuerName[num];
		int j = 0;
		for (int k = 0; k < array.Length; k++)
		{
			bool flag2 = array[k] is IssuerName;
			if (flag2)
			{
				array2[j++] = array[k] as IssuerName;
			}
		}
		return array2;
	}

	public IssuerName[] GetCertificates()
	{
		bool flag = this.innerHolder.GetSecondItem() != null;
		IssuerName[] result;
		if (flag)
		{
			result = this.GetIssuerNames(this.innerHolder.GetSecondItem());
		}
		else
		{
			// Null when there is no second form, versus an empty array when the form exists but
			// none of its names qualify.
			result = null;
		}
		return result;
	}

	public IssuerName[] GetChainCertificates()
	{
		bool flag = this.innerHolder.GetFirstItem() != null;
		IssuerName[] result;
		if (flag)
		{
			result = this.GetIssuerNames(this.innerHolder.GetFirstItem().GetAlgorithm());
		}
		else
		{
			result = null;
		}
		return result;
	}

	public BigNumber GetSerialNumber()
	{
		bool flag = this.innerHolder.GetFirstItem() != null;
		BigNumber result;
		if (flag)
		{
			result = this.innerHolder.GetFirstItem().GetParameters().ToBigInteger();
		}
		else
		{
			result = null;
		}
		return result;
	}

	public object Clone()
	{
		// Throws InvalidCastException if the content is not an EncodableSequence.
		CertificateHolder2 result = new CertificateHolder2((EncodableSequence)this.innerHolder.GetContent());
		return result;
	}

	public bool Matches(AttributeHolder certificate)
	{
		bool result;
		try
		{
			bool flag = this.innerHolder.GetFirstItem() != null;
			if (flag)
			{
				// Both the serial number and one of the stored issuer names must match the
				// certificate.
				result = (this.innerHolder.GetFirstItem().GetParameters().ToBigInteger().Equals(certificate.__nb7a02f7638205a608c5d7378()) && this.MatchesName(CertificateNameExtractor.ExtractIssuer(certificate), this.innerHolder.GetFirstItem().GetAlgorithm()));
			}
			else
			{
				// This form is compared with the certificate's subject, not its issuer.
				bool flag2 = this.innerHolder.GetSecondItem() != null && this.MatchesName(CertificateNameExtractor.ExtractSubject(certificate), this.innerHolder.GetSecondItem());
				if (flag2)
				{
					result = true;
				}
				else
				{
					bool flag3 = this.innerHolder.GetThirdItem() != null;
					if (flag3)
					{
						IByteStream digest = null;
						try
						{
							// The digest is created from the stored name. If that fails, the
							// certificate does not match.
							digest = ByteTransformer.aapx(this.GetName());
						}
						catch (Exception)
						{
							return false;
						}
						// Version 0 feeds the bytes of the parsed key, and version 1 feeds the
						// certificate's encoded form. Any other version adds no data before the
						// digest is finished.
						switch (this.GetVersion())
						{
							case 0:
								byte[] keyBytes = KeyParser.bpqh(certificate.__n3394decb08368be3f5c9ba55()).GetBytes();
								digest.WriteBytes(keyBytes, 0, keyBytes.Length);
								break;
							case 1:
								byte[] encoded = certificate.__ne69df94a26eea96aed1fe254();
								digest.WriteBytes(encoded, 0, encoded.Length);
								break;
						}
						// The finished digest must equal the stored key bytes byte for byte.
						if (!ArrayUtilities.ByteArraysEqual(ByteTransformer.aapw(digest), this.GetEncodedKey()))
						{
							return false;
						}
						return true;
					}
					result = false;
				}
			}
		}
		catch (guu)
		{
			result = false;
		}
		return result;
	}

	public override bool Equals(object obj)
	{
		bool result;
		if (obj == this)
		{
			result = true;
		}
		else if (!(obj is CertificateHolder2))
		{
			result = false;
		}
		else
		{
			CertificateHolder2 other = (CertificateHolder2)obj;
			// Equality and GetHashCode both delegate to innerHolder, so equal holders hash alike.
			result = this.innerHolder.Equals(other.innerHolder);
		}
		return result;
	}

	public override int GetHashCode()
	{
		return this.innerHolder.GetHashCode();
	}

	public bool Equals2(object obj)
	{
		// Here equality means matching: only an AttributeHolder can be equal, and only if Matches
		// accepts it.
		if (obj is AttributeHolder)
		{
			return this.Matches((AttributeHolder)obj);
		}
		return false;
	}
}
